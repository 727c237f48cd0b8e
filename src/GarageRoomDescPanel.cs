/*
 * Shows a garage room's truck slot count in the shop description as a plus sign followed by the
 * number, such as "+1". Setup stores the room data and fills the label at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;

public class GarageRoomDescPanel : MonoBehaviour, IUIContainerItem, IUITypedContainerItem {
    [SerializeField]
    private Text label;

    private GarageRoomData data;

    public System.Type GetDataType() {
        return typeof(GarageRoomData);
    }

    public void Setup(object itemData, IUIContainer container) {
        data = itemData as GarageRoomData;
        UpdateState();
    }

    public void UpdateState() {
        label.text = "+" + data.truckSlots.ToString();
    }

    public GameObject GetGameObject() {
        return gameObject;
    }
}
