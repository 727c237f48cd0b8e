/*
 * A window for installing and removing upgrades on one room. SetRoom fills the container with an
 * item per available upgrade, and container actions reach OnSelect, which shows the description
 * and requirement colours; OnBuy and OnRemove change money, rewrite the room's upgrade list, save
 * and close. Installed upgrades are tracked as indices into the room's available upgrade list, so
 * that list must keep its order. Close resets the per-room state so SetRoom can serve the next
 * room.
 */
using System.Collections.Generic;
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public class RoomUpgradesWindow : BlockInteractionWindow {

    [SerializeField] GameObject containerObject;
    [SerializeField] GameObject roomUpgradesItem;

    /// <summary>
    /// Indices into roomData.availabaleUpgrades of installed upgrades; its count is taken from
    /// roomData.upgradeSlots to get the free slots.
    /// </summary>
    List<int> selectedUpgrades = null;
    IUIContainer container = null;
    RoomData roomData = null;
    Room room = null;
    RoomUpgrade selectedUpgrade = null;

    [SerializeField] GameObject upgradePropertyView;
    /// <summary>
    /// Property rows made for the shown upgrade, destroyed whenever the description is rebuilt.
    /// </summary>
    List<GameObject> upgradedPropertyViews = null;

    [SerializeField] GameObject descriptionView;
    [SerializeField] Text upgradeNameLabel;
    [SerializeField] Text moneyLabel;
    [SerializeField] Image moneyBacking;
    [SerializeField] Text electricityLabel;
    [SerializeField] Image electricityBacking;
    [SerializeField] Text upgradeDescLabel;
    [SerializeField] Text availableSlotsLabel;
    [SerializeField] Image slotsBacking;

    [SerializeField] Button installButton;
    [SerializeField] Button removeButton;

    public Material unavailableItemMaterial;
    RoomUpgradeShopItem currentItem = null;

    void Awake () {
        container = containerObject.GetComponent<IUIContainer> ();
        // Subscribed once here, so every container action on an item reaches OnSelect.
        container.OnItemAction += OnSelect;
        selectedUpgrades = new List<int> ();
        upgradedPropertyViews = new List<GameObject> ();
    }


        /// <summary>
        /// Clicking the first item selects it, so the description shows as soon as the window
        /// opens. The installed upgrades are counted first, so every item sees the free slots.
        /// </summary>
        public void SetRoom (Room r) {
            this.room = r;
            this.roomData = room.GetRoomData ();
            // Close must run before the next SetRoom, since this appends to the list and Close is
            // what empties it.
            selectedUpgrades.AddRange (roomData.currentUpgrades);

            for (int i = 0; i < roomData.availabaleUpgrades.Count; ++i) {
                var itemOfUpgrade = container.CreateItem (roomData.availabaleUpgrades[i], roomUpgradesItem) as RoomUpgradeShopItem;
                if (i == 0) {
                    itemOfUpgrade.OnClick ();
                }
                if (roomData.currentUpgrades.Contains (i)) {
                    itemOfUpgrade.SetInstalled (true);
                }
            }
            // With 3 slots and 1 installed upgrade the label ends in 2 and the backing stays
            // normal; at 0 free slots it turns to the danger colour.
            availableSlotsLabel.text = "available_slots".Localize () + (roomData.upgradeSlots - selectedUpgrades.Count);

            slotsBacking.color = (roomData.upgradeSlots - selectedUpgrades.Count > 0) ? UIManager.Instance.normalLevelBackingColor : UIManager.Instance.dangerLevelBackingColor;
        }
        public override void Close () {
            base.Close ();
            container.Clear ();
            selectedUpgrades.Clear ();
            roomData = null;
            selectedUpgrade = null;
            SelectionManager.ReregisterSelection ();
        }

        public void OnSelect (object item) {
			
            // Selecting the item that is already current acts as a buy request.
            if (currentItem == (item as RoomUpgradeShopItem)) {
                OnBuy ();
            } else {
                // The previous item is deselected first so only one selection frame shows.
                if (currentItem != null)
                    currentItem.ToggleSelection ();
                currentItem = item as RoomUpgradeShopItem;
                currentItem.ToggleSelection ();

                selectedUpgrade = currentItem.GetData ();
                descriptionView.SetActive (true);
                removeButton.gameObject.SetActive (true);
                installButton.gameObject.SetActive (true);

                AudioController.Play ("Selection");
                UpdateDescription ();
            }

        }

        private void UpdateDescription () {
            for (int i = 0; i < upgradedPropertyViews.Count; ++i) {
                // Old rows are destroyed before new ones are added, so switching items does not
                // stack property rows.
                Destroy (upgradedPropertyViews [i]);
            }
            upgradedPropertyViews.Clear ();

            upgradeNameLabel.text = selectedUpgrade.name.Localize ();
            moneyLabel.text = "$" + selectedUpgrade.price;
            electricityLabel.text = string.Empty + selectedUpgrade.electricityConsumption;

            // IndexOf maps the upgrade back to its index; an installed one gets only the remove
            // button, otherwise install is shown and enabled only when MeetsReq holds.
            if (roomData.currentUpgrades.Contains (roomData.availabaleUpgrades.IndexOf (selectedUpgrade))) {
                installButton.gameObject.SetActive (false);
                removeButton.gameObject.SetActive (true);
            } else {
                installButton.gameObject.SetActive (true);
                installButton.interactable = MeetsReq(selectedUpgrade);
                removeButton.gameObject.SetActive (false);
            }

            electricityBacking.color = room.district.resourceManager.GetElectricityFreeSlots () >= selectedUpgrade.electricityConsumption ? UIManager.Instance.normalLevelBackingColor : UIManager.Instance.dangerLevelBackingColor;
            // Payments are passed as negative amounts, so this checks whether the price can be
            // spent.
            moneyBacking.color = Profile.Instance.CanProcessTransaction (-selectedUpgrade.price) ? UIManager.Instance.normalLevelBackingColor : UIManager.Instance.dangerLevelBackingColor;
            slotsBacking.color = (roomData.upgradeSlots - selectedUpgrades.Count > 0) ? UIManager.Instance.normalLevelBackingColor : UIManager.Instance.dangerLevelBackingColor;

            foreach (var propChange in selectedUpgrade.propertyChanges) {
                var changeView = Instantiate (upgradePropertyView).GetComponent<UpgradedPropertyView> ();
                changeView.Setup (propChange);
                changeView.GetComponent<RectTransform>().SetParent(descriptionView.transform);
                changeView.transform.localScale = Vector3.one;
                upgradedPropertyViews.Add (changeView.gameObject);
            }

            upgradeDescLabel.text = selectedUpgrade.description.Localize ();
        }

        public bool MeetsReq (RoomUpgrade upgrade) {
            // All four must hold: a non-null upgrade, enough money, at least one free slot and
            // free electricity of at least its consumption; e.g. consumption 5 with 4 free fails.
            return (upgrade != null && Profile.Instance.CanProcessTransaction (-upgrade.price) && roomData.upgradeSlots - selectedUpgrades.Count > 0 && !(room.district.resourceManager.GetElectricityFreeSlots () < upgrade.electricityConsumption));
        }

        /// <summary>
        /// The whole index list is written back to roomData, then saved before closing; an
        /// installed upgrade is not bought again.
        /// </summary>
        public void OnBuy () {
            if (selectedUpgrade != null && MeetsReq(selectedUpgrade) && !selectedUpgrades.Contains (roomData.availabaleUpgrades.IndexOf (selectedUpgrade))) {
                // The negative amount deducts the price, and the new index is appended before the
                // whole list is written back.
                Profile.Instance.TryProcessTransaction (-selectedUpgrade.price);
                selectedUpgrades.Add (roomData.availabaleUpgrades.IndexOf (selectedUpgrade));
                roomData.UpdateUpgrades (selectedUpgrades.ToArray ());
                PersistanceManager.Save ();
                Close ();
            }
        }

        public void OnRemove () {
            // A positive amount credits half the price back; the index is removed and the room
            // saved only when that transaction succeeds.
            if (Profile.Instance.TryProcessTransaction (selectedUpgrade.price / 2)) {
                selectedUpgrades.Remove (roomData.availabaleUpgrades.IndexOf (selectedUpgrade));
                roomData.UpdateUpgrades (selectedUpgrades.ToArray ());
                PersistanceManager.Save ();
                Close ();
            }
        }

}
