/*
 * One row of the truck shop, filled from a DeliveryTruck by Setup, whose buy button hands that
 * truck to TruckShopWindow.Buy.
 */
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public class TruckShopWindowItem : MonoBehaviour, IUIContainerItem {

		[SerializeField] Image truckImage;
		[SerializeField] Text speed;
		[SerializeField] Text capacity;
		[SerializeField] Text price;
		[SerializeField] Text description;

		DeliveryTruck deliveryTruck;

        public void Setup (object itemData, IUIContainer container) {
            deliveryTruck = itemData as DeliveryTruck;
            // The preview uses the first skin's name plus a fixed frame suffix, so each truck
            // needs at least one entry in truckSkins.
            truckImage.sprite = SpriteBase.GetSprite (deliveryTruck.truckSkins[0] + "_move_00");
            truckImage.SetNativeSize ();
            speed.text = "speed_full".Localize() + ": " + deliveryTruck.speed.ToString ();
            capacity.text = "capacity".Localize() + ": " + deliveryTruck.storageViewConfig.storageSettings.GetCapacity ().ToString ();
            price.text = "$" + deliveryTruck.price.ToString ();
            description.text = deliveryTruck.descriptionText.Localize() ;
        }

        /// <summary>
        /// Left empty; nothing in the row changes after Setup.
        /// </summary>
        public void UpdateState () {
        }

        public GameObject GetGameObject () {
            return this.gameObject;
        }

        public void Buy () {
            UIManager.Instance.GetWindow<TruckShopWindow> ().Buy (deliveryTruck);
        }

}
