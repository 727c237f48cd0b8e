/*
 * Shows an employee room's slot count in the shop description as a plus sign followed by the
 * number, such as "+2". Setup stores the room data and fills the label at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;

public class EmployeeRoomDescPanel : MonoBehaviour, IUIContainerItem, IUITypedContainerItem {
    [SerializeField]
    private Text label;

    private EmployeeRoomData data;

    public System.Type GetDataType() {
        return typeof(EmployeeRoomData);
    }

    public void Setup(object itemData, IUIContainer container) {
        data = itemData as EmployeeRoomData;
        UpdateState();
    }

    public void UpdateState() {
        label.text = "+" + data.employeeSlots.ToString();
    }

    public GameObject GetGameObject() {
        return gameObject;
    }
}
