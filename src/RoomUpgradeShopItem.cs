/*
 * A list item for one room upgrade, showing its sprite, an installed mark, a selection frame and
 * an unavailable overlay. Single clicks go to the owning container, while a quick second click
 * buys through RoomUpgradesWindow, whose MeetsReq also decides whether the overlay shows.
 */
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public class RoomUpgradeShopItem : ShopItem, IUIContainerItem {

    [SerializeField] Image view;
    [SerializeField] GameObject installedCheck;
    [SerializeField] GameObject selection;
    [SerializeField] GameObject unavailableView;

        bool isInstalled = false;
            bool isSelected = false;
            RoomUpgrade upgrade = null;
            
            IUIContainer parentContainer = null;

        public RoomUpgrade GetData () {
            return upgrade;
        }

        public void SetInstalled (bool installed) {
            this.isInstalled = installed;
            UpdateState ();
        }
        public void Setup (object itemData, IUIContainer container) {
            // Data of another type leaves upgrade null, and the sprite lookup below then throws.
            upgrade = itemData as RoomUpgrade;
            parentContainer = container;

            view.sprite = SpriteBase.GetSprite (upgrade.viewName);
            view.SetNativeSize ();
            UpdateState ();
        }


        public void UpdateState () {
            installedCheck.SetActive (isInstalled);

            // An installed item never shows the overlay, whatever the current requirements.
            unavailableView.SetActive (!isInstalled && !UIManager.Instance.GetWindow<RoomUpgradesWindow> ().MeetsReq (upgrade));

        }

        public GameObject GetGameObject () {
            return this.gameObject;
        }


        public void ToggleSelection () {
            isSelected = !isSelected;
            selection.SetActive (isSelected);
        }

        public void OnClick () {

            // Two clicks closer together than the shop timeout count as a double click and skip
            // MarkItemClicked; lastClickTime is updated either way.
            if (Time.realtimeSinceStartup - lastClickTime < ShopWindow.doubleClickTimeout) {
                OnDoubleClick ();
            } else {
                parentContainer.MarkItemClicked (this);
            }

            lastClickTime = Time.realtimeSinceStartup;
        }

        private void OnDoubleClick () {
            UIManager.Instance.GetWindow<RoomUpgradesWindow> ().OnBuy ();
        }
}
