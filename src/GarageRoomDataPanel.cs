/*
 * Fills the panel for a garage with its sprite, title and truck slot count. It enables upgrade and
 * demolish from ownership and city-wide truck numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;
using System;

public class GarageRoomDataPanel : SimpleTypedPannelComposer
{
	private GarageRoomData data = null;
	[SerializeField]
	private Image viewSprite = null;
	[SerializeField]
	private Text titleLabel = null;
	[SerializeField]
	private Text slotsLabel = null;
	[SerializeField]
	private Button upgradeButton = null;
	[SerializeField]
	private Button demolishGarageButton = null;
	private Room room = null;

	public override void Setup (object obj, IUIContainer container) 
	{
		this.room = (obj as Room);
		this.data = (room.GetRoomData () as GarageRoomData);
			
		this.viewSprite.sprite = SpriteBase.GetSprite (data.squareSpriteName);
		this.titleLabel.text = data.name.Localize ();
		this.slotsLabel.text = "" + data.truckSlots;

		// Upgrade follows the room's district ownership and a non-empty upgrade list.
		this.upgradeButton.interactable = (room.district.authority == DistrictAuthority.Player && data.availabaleUpgrades.Count > 0) ? true : false;
		
		// Only authority and truck count gate demolition: with 6 city slots, 2 here and 4 active
		// trucks, 6 - 2 = 4 >= 4 keeps it enabled, and a fifth active truck disables it.
		this.demolishGarageButton.interactable = (room.district.authority == DistrictAuthority.Player && (City.Instance.truckSlots - data.truckSlots >= City.GetActiveTrucks ().Count)) ? true : false;
	}

	public override Type GetDataType() 
	{
		return typeof(GarageRoomData);
	}
}
