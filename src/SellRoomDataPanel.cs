using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;
using System;

public class SellRoomDataPanel : SimpleTypedPannelComposer 
{
	private SellRoomData data = null;
	[SerializeField]
	private Image viewSprite = null;
	[SerializeField]
	private Text titleLabel = null;
	[SerializeField]
	private Text energyConsumptionLabel = null;
	[SerializeField]
	private Text staminaConsumptionLabel = null;
	[SerializeField]
	private Text[] sellRates = null;
	[SerializeField]
	private Text sellability = null;
	[SerializeField]
	private Text junkieLabel = null;
	[SerializeField]
	private Button demolishButton = null;
	[SerializeField]
	private Button upgradeButton = null;
	private Room room = null;

	public override void Setup (object obj, IUIContainer container) 
	{
		this.room = obj as Room;
		this.data = room.GetRoomData () as SellRoomData;

		this.viewSprite.sprite = SpriteBase.GetSprite (data.squareSpriteName);
		this.titleLabel.text = data.name.Localize ();
		// Driven by sellRates.Length, so sellPrice needs at least as many entries as there are
		// labels.
		for (int i = 0; i < sellRates.Length; i++) 
		{
			this.sellRates[i].text = "$" + data.sellPrice[i];
		}
		this.sellability.text = data.sellability.ToString();
		this.junkieLabel.text = data.junkieCount.ToString();
		this.energyConsumptionLabel.text = " " + data.electricityConsumption;
		this.staminaConsumptionLabel.text = " " + data.staminaConsumption;
		
		this.upgradeButton.interactable = (this.room.district.authority == DistrictAuthority.Player && data.availabaleUpgrades.Count > 0) ? true : false;
		
		// Current-district rule, as in the other panels.
		this.demolishButton.interactable = (City.GetCurrentDistrict ().isMutable && City.GetCurrentDistrict ().authority == DistrictAuthority.Player) ? true : false;
	}

	public override Type GetDataType()
	{ 
		return typeof(SellRoomData);
	}
}
