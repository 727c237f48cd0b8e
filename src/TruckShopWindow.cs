/*
 * A shop window listing delivery trucks from the truck settings and buying one into a garage room.
 * Open rebuilds the list each time, each item calls Buy, and SetGarage must run before a purchase
 * because Buy spawns the truck through that room's GarageRoom component.
 */
using DG.Tweening;
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public class TruckShopWindow : BlockInteractionWindow {

		public TruckShopWindowItem item;

    	public BaseContainer container;

        public Room room;

		public Transform moneyLabel;
		public Transform slotsLabel;

        private void PopulateList () {
            TruckSettings truckSettings = Settings.GetSettings<TruckSettings> ();

            foreach (var truck in truckSettings.GetDeliveryTrucks()) {
                container.CreateItem (truck, item.gameObject);
            }
        }

        public override void Open () {
            base.Open ();
            container.Clear ();
            PopulateList ();
        }

        public void SetGarage (Room garageRoom) {
            this.room = garageRoom;
        }

        public bool CanBuy (DeliveryTruck truck) {
            // Needs the price to be affordable and strictly more truck slots than active trucks,
            // e.g. 4 slots with 4 trucks refuses.
            return Profile.Instance.CanProcessTransaction (-truck.price) && City.Instance.GetAvailableTruckSlots() > City.GetActiveTrucks().Count;
        }

        public void Buy (DeliveryTruck truck) {
            // This global DOTween default makes later tweens ignore Time.timeScale, so the punch
            // feedback still plays while time is scaled to zero.
            DOTween.defaultTimeScaleIndependent = true;
		
            if (!CanBuy (truck)) {

                if (!Profile.Instance.CanProcessTransaction (-truck.price) ) {
					// The tween ID check keeps repeated clicks from starting overlapping punches
					// on the same label.
					if (!DOTween.IsTweening(1700)) {
						moneyLabel.DOPunchScale (Vector3.one * 0.1f, 0.5f).SetId(1700);
					}
				}

				if (City.Instance.GetAvailableTruckSlots() <= City.GetActiveTrucks().Count ) {
					if (!DOTween.IsTweening(1701)) {
						slotsLabel.DOPunchScale (Vector3.one * 0.1f, 0.5f).SetId(1701);
					}
				}

					AudioController.Play ("Selection negative");

                return;
            }


            if (Profile.Instance.TryProcessTransaction (-truck.price)) {
                TruckView tv = room.GetComponent<GarageRoom> ().SpawnTruck (truck);
                tv.GetTruck ().state = TruckState.Idle;
                City.Instance.TrackTruckCount();
               	// Toggling the open shop window closes it after a successful purchase.
               	UIManager.Instance.ToggleWindow<TruckShopWindow> ();
            }
        }


}
