/*
 * Fills the room info panel for an electricity room from its ElectricityRoomData: sprite,
 * localized title and the electricity slots it adds. It then decides whether the upgrade and
 * demolish buttons can be pressed. Setup expects a Room whose data is of this type.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;
using System;

public class ElectricityRoomDataPanel : SimpleTypedPannelComposer 
{
	private ElectricityRoomData data = null;
	[SerializeField]
	private Image viewSprite = null;
	[SerializeField]
	private Text titleLabel = null;
	[SerializeField]
	private Text energyLabel = null;
	[SerializeField]
	private Button demolishButton = null;
	[SerializeField]
	private Button upgradeButton = null;
	private Room room = null;

	public override void Setup (object obj, IUIContainer container) 
	{
		this.room = obj as Room;
		this.data = room.GetRoomData () as ElectricityRoomData;
		
		this.viewSprite.sprite = SpriteBase.GetSprite (data.squareSpriteName);
		this.titleLabel.text = data.name.Localize ();
		this.energyLabel.text = " +" + data.electricitySlots;
		
		// Upgrade is allowed only when the player owns the room's district and the data lists at
		// least one upgrade.
		this.upgradeButton.interactable = (room.district.authority == DistrictAuthority.Player && data.availabaleUpgrades.Count > 0) ? true : false;
		
		// Demolition also needs a mutable district and enough capacity left after removal:
		// capacity 10, this room 4 and consumption 6 give 6 >= 6, which enables it, while
		// consumption 7 disables it.
		this.demolishButton.interactable = (room.district.isMutable && room.district.authority == DistrictAuthority.Player && (room.district.resourceManager.GetElectricityCapacity() - data.electricitySlots >= room.district.resourceManager.GetElectricityConsumption())) ? true : false;
	}

	public override Type GetDataType() 
	{
		return typeof(ElectricityRoomData);
	}
}
