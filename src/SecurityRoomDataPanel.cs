using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;
using System;

public class SecurityRoomDataPanel : SimpleTypedPannelComposer 
{
	private SecurityRoomData data = null;
	[SerializeField]
	private Image viewSprite = null;
	[SerializeField]
	private Text titleLabel = null;
	[SerializeField]
	private Text energyConsumptionLabel = null;
	[SerializeField]
	private Button demolishButton = null;
	private Room room = null;

	public override void Setup (object obj, IUIContainer container)
	{
		this.room = obj as Room;
		data = room.GetRoomData () as SecurityRoomData;
		
		this.viewSprite.sprite = SpriteBase.GetSprite (data.squareSpriteName);
		this.titleLabel.text = data.name.Localize ();
		this.energyConsumptionLabel.text = " " + data.electricityConsumption;
		
		// No upgrade button; only demolish is gated.
		this.demolishButton.interactable = (City.GetCurrentDistrict ().isMutable && City.GetCurrentDistrict ().authority == DistrictAuthority.Player) ? true : false;
	}

	public override Type GetDataType() 
	{
		return typeof(SecurityRoomData);
	}
}
