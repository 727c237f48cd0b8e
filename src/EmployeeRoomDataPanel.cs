/*
 * Fills the panel for an employee room with its sprite, title and the employee slots it adds. It
 * sets the upgrade and demolish buttons from district ownership and free slots.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;
using System;

public class EmployeeRoomDataPanel : SimpleTypedPannelComposer 
{
	private EmployeeRoomData data = null;
	[SerializeField]
	private Image viewSprite = null;
	[SerializeField]
	private Text titleLabel = null;
	[SerializeField]
	private Text capacityLabel = null;
	[SerializeField]
	private Button demolishButton = null;
	[SerializeField]
	private Button upgradeButton = null;
	private Room room = null;

	public override void Setup (object obj, IUIContainer container) 
	{
		this.room = obj as Room;
		this.data = room.GetRoomData () as EmployeeRoomData;
		
		this.viewSprite.sprite = SpriteBase.GetSprite (data.squareSpriteName);
		this.titleLabel.text = data.name.Localize ();
		this.capacityLabel.text = " +" + data.employeeSlots;
		
		// Upgrade needs player ownership of the room's own district and a non-empty upgrade list.
		this.upgradeButton.interactable = (room.district.authority == DistrictAuthority.Player && data.availabaleUpgrades.Count > 0) ? true : false;
		
		// Mutability and authority here come from the city's current district, not room.district.
		// Demolition also needs free slots covering the ones this room provides, so 3 free slots
		// against a room of 5 keeps the button off.
		this.demolishButton.interactable = (City.GetCurrentDistrict ().isMutable && City.GetCurrentDistrict ().authority == DistrictAuthority.Player && (EmployeeManager.GetAvailableSlots () >= data.employeeSlots)) ? true : false;
	}

	public override Type GetDataType() 
	{
		return typeof(EmployeeRoomData);
	}
}
