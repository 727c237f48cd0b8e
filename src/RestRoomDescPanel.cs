/*
 * Shows a rest room's heal speed and rest speed in two labels. Setup stores the room data and
 * fills both labels at once, and UpdateState reads them again from the same stored data.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;

public class RestRoomDescPanel : MonoBehaviour, IUIContainerItem, IUITypedContainerItem {
    [SerializeField]
    private Text healLabel;
    [SerializeField]
    private Text restLabel;

    private RestRoomData data;

    public System.Type GetDataType() {
        return typeof(RestRoomData);
    }

    public void Setup(object itemData, IUIContainer container) {
        data = itemData as RestRoomData;
        UpdateState();
    }

    public void UpdateState() {
        healLabel.text = data.healSpeed.ToString();
        restLabel.text = data.restSpeed.ToString();
    }

    public GameObject GetGameObject() {
        return gameObject;
    }
}
