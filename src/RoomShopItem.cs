using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;

/// <summary>
/// One room entry in the room shop. Setup stores the container and room data and shows the room's
/// square sprite. The item is greyed out with the shop's unavailable material when the room cannot
/// be bought. A single click reports the item to its container, and a second click within the
/// shop's timeout places the selected room.
/// </summary>
[RequireComponent(typeof(Button))]
public class RoomShopItem : ShopItem, IUIContainerItem {
    [SerializeField]
    private GameObject selection;

    private bool isSelected;
    private RoomData roomData;
    private IUIContainer container;

    public RoomData GetRoomData() {
        return roomData;
    }

    public void Setup(object data, IUIContainer c) {
        container = c;
        button = GetComponent<Button>();
        roomData = data as RoomData;
        button.image.sprite = SpriteBase.GetSprite(roomData.squareSpriteName);

        UpdateState();
    }

    public void UpdateState() {
        button.image.material = IsAvailableForPurchase()
            ? button.image.defaultMaterial
            : UIManager.Instance.GetWindow<RoomShopWindow>().unavailableItemMaterial;
    }

    public GameObject GetGameObject() {
        return gameObject;
    }

    public bool IsAvailableForPurchase() {
        // The player must be able to pay. Electricity is also required unless the room is an
        // electricity room or uses none. For example, with 2 free slots, a room that uses 3 is
        // unavailable.
        return Profile.Instance.CanProcessTransaction(-roomData.price)
               && (UIManager.Instance.GetWindow<RoomShopWindow>().GetBuildingDistrict().resourceManager.GetElectricityFreeSlots() >= roomData.electricityConsumption
                   || roomData is ElectricityRoomData
                   || roomData.electricityConsumption == 0);
    }

    public void ToggleSelection() {
        isSelected = !isSelected;
        selection.SetActive(isSelected);
    }

    public void OnClick() {
        // Real time is used, so double clicks still register while game time is scaled or stopped.
        if (Time.realtimeSinceStartup - lastClickTime < ShopWindow.doubleClickTimeout) {
            OnDoubleClick();
        } else {
            container.MarkItemClicked(this);
        }

        lastClickTime = Time.realtimeSinceStartup;
    }

    private void OnDoubleClick() {
        UIManager.Instance.GetWindow<RoomShopWindow>().PlaceSelectedRoom();
    }
}
