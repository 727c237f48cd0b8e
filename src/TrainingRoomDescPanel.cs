/*
 * Shows a training room's training time and stamina use in the shop description. Setup stores the
 * room data and fills both labels at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;

public class TrainingRoomDescPanel : MonoBehaviour, IUIContainerItem, IUITypedContainerItem {
    [SerializeField]
    private Text trainLabel;
    [SerializeField]
    private Text staminaLabel;

    private TrainingRoomData data;

    public System.Type GetDataType() {
        return typeof(TrainingRoomData);
    }

    public void Setup(object itemData, IUIContainer container) {
        data = itemData as TrainingRoomData;
        UpdateState();
    }

    public void UpdateState() {
        // The time is followed by "d", so a training time of 3 is shown as "3d".
        trainLabel.text = data.trainingTime + "d";
        staminaLabel.text = data.staminaConsumption.ToString();
    }

    public GameObject GetGameObject() {
        return gameObject;
    }
}
