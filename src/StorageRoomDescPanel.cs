/*
 * Shows a storage room's capacity in the shop description. The capacity is read through the room's
 * storage view config and settings. Setup stores the data and fills the label at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;

public class StorageRoomDescPanel : MonoBehaviour, IUIContainerItem, IUITypedContainerItem {
    [SerializeField]
    private Text label;

    private StorageRoomData data;

    public System.Type GetDataType() {
        return typeof(StorageRoomData);
    }

    public void Setup(object itemData, IUIContainer container) {
        data = itemData as StorageRoomData;
        UpdateState();
    }

    public void UpdateState() {
        // Adding string.Empty turns the capacity into its plain text form.
        label.text = string.Empty + data.storageViewConfig.storageSettings.GetCapacity();
    }

    public GameObject GetGameObject() {
        return gameObject;
    }
}
