using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Torretix.UI;
using JetBrains.Annotations;

/// <summary>
/// Shop for building rooms in a chosen empty cell. Awake lists every room offered in the shop and
/// maps each room data type to its description panel prefab. Selecting an item shows its name,
/// price, electricity and type panel, and marks which costs cannot be met. Selecting the same item
/// again, pressing place, or double-clicking tries to build it in buildingCell. Building charges
/// the price and closes the window, while an unaffordable room makes the unmet costs shake.
/// </summary>
public class RoomShopWindow : ShopWindow {
    [SerializeField]
    private Text descRoomName, descRoomDescription;
    [SerializeField]
    private Text descPriceText;
    [SerializeField]
    private Image descPriceBacking;
    [SerializeField]
    private Text descElcText;
    [SerializeField]
    private Image descElcBacking;
    [SerializeField]
    private Color descBackNormalColor;
    [SerializeField]
    private Color descBackUnavailableColor;

    [SerializeField]
    private GameObject descriptionView;
    [SerializeField]
    private GameObject[] roomDataComposers;
    [SerializeField]
    private BaseContainer descContainer;

    /// <summary>
    /// Keyed by each panel's GetDataType. Lookup uses the room data's exact runtime type, so a
    /// subclass without its own panel shows none.
    /// </summary>
    private Dictionary<Type, GameObject> roomDataComposerBase;

    [UsedImplicitly]
    private void Awake() {
        roomDataComposerBase = new Dictionary<Type, GameObject>();

        foreach (var composer in roomDataComposers) {
            // Dictionary.Add throws if two panels report the same data type.
            roomDataComposerBase.Add(composer.GetComponent<IUITypedContainerItem>().GetDataType(), composer);
        }

        PopulateItemList();
        container.OnItemAction += OnSelect;
    }

    private void ShowDesc() {
        // Rebuilt on every display, so it holds only the costs that are unmet for the current
        // selection and district.
        unsatisfiedResourceViews.Clear();
        descRoomName.text = selectedRoomData.name.Localize();
        descRoomDescription.text = selectedRoomData.description.Localize();
        descPriceText.text = "$" + selectedRoomData.price;

        if (Profile.Instance.CanProcessTransaction(-selectedRoomData.price)) {
            descPriceBacking.color = descBackNormalColor;
        } else {
            descPriceBacking.color = descBackUnavailableColor;
            unsatisfiedResourceViews.Add(descPriceBacking);
        }

        // The electricity section is hidden for rooms that use none, but its colour and text are
        // still set.
        descElcBacking.gameObject.SetActive(selectedRoomData.electricityConsumption != 0);
        if (GetBuildingDistrict().resourceManager.GetElectricityFreeSlots() >= selectedRoomData.electricityConsumption
            || selectedRoomData.electricityConsumption == 0) {
            descElcBacking.color = descBackNormalColor;
        } else {
            descElcBacking.color = descBackUnavailableColor;
            unsatisfiedResourceViews.Add(descElcBacking);
        }

        descElcText.text = selectedRoomData.electricityConsumption.ToString();

        descriptionView.SetActive(true);

        // The previous room's panel is removed before the panel for the new type is added.
        descContainer.Clear();

        if (roomDataComposerBase.ContainsKey(selectedRoomData.GetType())) {
            var newComposer =
                Instantiate(roomDataComposerBase[selectedRoomData.GetType()]).GetComponent(typeof(IUIContainerItem)) as
                    IUIContainerItem;
            newComposer.Setup(selectedRoomData, descContainer);
            descContainer.AddItem(newComposer);
        }
    }

    private void HideDesc() {
        descContainer.Clear();
        descriptionView.SetActive(false);
    }

    public void SetBuildingCell(EmptyRoomCell cell) {
        buildingCell = cell;
        // The window opens before the cell is set: its checks are made again for the cell's district.
        UpdateElementsState();
    }

    /// <summary>
    /// The district of the cell the room is bought for; the viewed one until a cell is set.
    /// </summary>
    public District GetBuildingDistrict() {
        return buildingCell ? buildingCell.district : City.GetCurrentDistrict();
    }

    private RoomData selectedRoomData;
    private RoomShopItem selectedRoomItem;

    private EmptyRoomCell buildingCell;

    /// <summary>
    /// The backgrounds that shake when a purchase is refused.
    /// </summary>
    List<Image> unsatisfiedResourceViews = new List<Image>();

    public override void Open() {
        base.Open();

        // Selects the first listed item each time the window opens, so the shop must contain at
        // least one item.
        OnSelect(container.items[0] as RoomShopItem);
        UpdateElementsState();
    }

    public void OnSelect(object item) {
        // A repeat selection of the current item counts as confirmation and tries to build it.
        if (selectedRoomItem == item as RoomShopItem) {
            PlaceSelectedRoom();
        } else {
            if (selectedRoomItem != null) {
                selectedRoomItem.ToggleSelection();
            }
            selectedRoomItem = item as RoomShopItem;
            selectedRoomData = selectedRoomItem.GetRoomData();
            selectedRoomItem.ToggleSelection();

            AudioController.Play("Selection");

            ShowDesc();
        }
    }


    public void PlaceSelectedRoom() {
        // Nothing happens until both a room and a target cell are set.
        if (selectedRoomData != null && buildingCell) {
            if (selectedRoomItem.IsAvailableForPurchase()) {
                if (!(selectedRoomData is SellRoomData || selectedRoomData is GarageRoomData)
                    || buildingCell.id < buildingCell.district.districtSettings.horizontalSize) {
                    if (buildingCell.district.basement.TryPlaceRoom(buildingCell, selectedRoomData)) {
                        Profile.Instance.TryProcessTransaction(-selectedRoomData.price);
                        SelectionManager.ResetCurrentSelection();

                        Close();
                    }
                }
            } else {
                foreach (var img in unsatisfiedResourceViews) {
                    // This global setting makes tweens created from here on run independently of
                    // time scale, so the shake plays while the game is paused.
                    DOTween.defaultTimeScaleIndependent = true;
                    // The shared id stops a new shake from starting while one with that id is
                    // still running.
                    if (!DOTween.IsTweening(14678)) {
                        img.transform.DOPunchScale(Vector3.one * 0.1f, 0.5f, 0, 0f).SetId(14678);
                    }
                }

                AudioController.Play("Selection negative");
            }
        }
    }

    private void PopulateItemList() {
        foreach (RoomData newRoomData in RoomSettings.GetAllRoomData()) {
            if (newRoomData.isAvailableInShop) {
                container.CreateItem(newRoomData, itemPrefab);
            }
        }
    }

    private void UpdateElementsState() {
        if (selectedRoomItem != null) {
            ShowDesc();
        }

        foreach (IUIContainerItem shopItem in container.items) {
            shopItem.UpdateState();
        }
    }

    /// <summary>
    /// Clears the selection highlight and the description so that the next Open starts from the
    /// first item.
    /// </summary>
    public override void Close() {
        base.Close();
        if (selectedRoomItem != null) {
            selectedRoomItem.ToggleSelection();
        }
        selectedRoomItem = null;
        selectedRoomData = null;
        HideDesc();
    }

}
