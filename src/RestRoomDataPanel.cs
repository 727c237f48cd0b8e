/*
 * Fills the panel for a rest room with its sprite, title, electricity use, heal speed and rest
 * speed, then sets the upgrade and demolish buttons. Setup expects a Room carrying RestRoomData.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;
using System;

public class RestRoomDataPanel : SimpleTypedPannelComposer {
	
	private RestRoomData data = null;
	[SerializeField]
	private Image viewSprite = null;
	[SerializeField]
	private Text titleLabel = null;
	[SerializeField]
	private Text energyConsumptionLabel = null;
	[SerializeField]
	private Text healSpeedLabel = null;
	[SerializeField]
	private Text restSpeedLabel = null;
	[SerializeField]
	private Button demolishButton = null;
	[SerializeField]
	private Button upgradeButton = null;
	private Room room = null;

	public override void Setup (object obj, IUIContainer container) {
		this.room = obj as Room;
		this.data = room.GetRoomData () as RestRoomData;
		
		this.viewSprite.sprite = SpriteBase.GetSprite (data.squareSpriteName);
		this.titleLabel.text = data.name.Localize ();
		// Each number gets a leading space, so a rest speed of 2 shows as " 2".
		this.energyConsumptionLabel.text = " " + data.electricityConsumption;
		this.healSpeedLabel.text = " " + data.healSpeed;
		this.restSpeedLabel.text = " " + data.restSpeed;
		
		// Upgrade needs player ownership of the room's district and at least one listed upgrade.
		this.upgradeButton.interactable = (room.district.authority == DistrictAuthority.Player && data.availabaleUpgrades.Count > 0) ? true : false;
		
		// Demolition depends on the city's current district being mutable and player-owned, not on
		// room.district.
		this.demolishButton.interactable = (City.GetCurrentDistrict ().isMutable && City.GetCurrentDistrict ().authority == DistrictAuthority.Player) ? true : false;
	}

	public override Type GetDataType () {
		return typeof(RestRoomData);
	}
}
