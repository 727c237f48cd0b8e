/*
 * Fills the panel for a training room with its sprite, title, training time and stamina and
 * electricity use. It then enables upgrade from the room's district and demolition from the city's
 * current district.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;
using System;

public class TrainingRoomDataPanel : SimpleTypedPannelComposer
{
	
	private TrainingRoomData data = null;
	[SerializeField]
	private Image viewSprite = null;
	[SerializeField]
	private Text titleLabel = null;
	[SerializeField]
	private Text energyConsumptionLabel = null;
	[SerializeField]
	private Text staminaConsumptionLabel = null;
	[SerializeField]
	private Text trainingTimeLabel = null;
	[SerializeField]
	private Button demolishButton = null;
	[SerializeField]
	private Button upgradeButton = null;
	private Room room = null;
	
	public override void Setup (object obj, IUIContainer container)
	{
		this.room = obj as Room;
		this.data = room.GetRoomData () as TrainingRoomData;
		
		this.viewSprite.sprite = SpriteBase.GetSprite (data.squareSpriteName);
		this.titleLabel.text = data.name.Localize();
		// The time gets a "d" suffix, so a trainingTime of 3 shows as "3d".
		this.trainingTimeLabel.text = (data.trainingTime) + "d";
		this.staminaConsumptionLabel.text = " " + data.staminaConsumption;
		this.energyConsumptionLabel.text = " " + data.electricityConsumption;
		
		// Upgrade needs player ownership of the room's own district and a non-empty upgrade list.
		this.upgradeButton.interactable = (this.room.district.authority == DistrictAuthority.Player && data.availabaleUpgrades.Count > 0) ? true : false;
		
		// Demolition needs the current district to be mutable and player-owned; no resource check
		// applies.
		this.demolishButton.interactable = (City.GetCurrentDistrict ().isMutable && City.GetCurrentDistrict ().authority == DistrictAuthority.Player) ? true : false;
	}

	public override Type GetDataType()
	{ 
		return typeof(TrainingRoomData);
	}
}
