/*
 * Shows an electricity room's slot count in the shop description as a plus sign followed by the
 * number, such as "+3". Setup stores the room data and fills the label at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;

public class ElectricityRoomDescPanel : MonoBehaviour, IUIContainerItem, IUITypedContainerItem {
    [SerializeField]
    private Text label;

    private ElectricityRoomData data;

    public System.Type GetDataType() {
        return typeof(ElectricityRoomData);
    }

    public void Setup(object itemData, IUIContainer container) {
        data = itemData as ElectricityRoomData;
        UpdateState();
    }

    public void UpdateState() {
        label.text = "+" + data.electricitySlots.ToString();
    }

    public GameObject GetGameObject() {
        return gameObject;
    }
}
