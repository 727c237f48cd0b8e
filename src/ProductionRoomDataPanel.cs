/*
 * Fills the panel for a production room with its sprite, title, electricity and stamina use,
 * production rate and an icon for what it produces. It then sets the upgrade and demolish buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;
using System;

public class ProductionRoomDataPanel : SimpleTypedPannelComposer
{
	private ProductionRoomData data = null;
	[SerializeField]
	private Image viewSprite = null;
	[SerializeField]
	private Text titleLabel = null;
	[SerializeField]
	private Text productionLabel = null;
	[SerializeField]
	private Text energyConsumptionLabel = null;
	[SerializeField]
	private Text staminaConsumptionLabel = null;
	[SerializeField]
	private Image productionSprite = null;
	[SerializeField]
	private Sprite[] productionSprites = null;
	[SerializeField]
	private Button demolishButton = null;
	[SerializeField]
	private Button upgradeButton = null;
	private Room room = null;

	public override void Setup (object obj, IUIContainer container) 
	{
		this.room = obj as Room;
		this.data = room.GetRoomData () as ProductionRoomData;
		
		this.viewSprite.sprite = SpriteBase.GetSprite (data.squareSpriteName);
		this.titleLabel.text = data.name.Localize ();
		this.energyConsumptionLabel.text = " " + data.electricityConsumption;
		this.staminaConsumptionLabel.text = " " + data.staminaConsumption;
		this.productionLabel.text = " " + data.productionRate;
		// Enum values are offset by one into the sprite array: a productionType of value 1 shows
		// productionSprites[0], and value 2 shows productionSprites[1].
		this.productionSprite.sprite = productionSprites[((int)data.productionType) - 1];
		
		// Upgrade follows the room's own district ownership and a non-empty upgrade list.
		this.upgradeButton.interactable = (room.district.authority == DistrictAuthority.Player && data.availabaleUpgrades.Count > 0) ? true : false;
		
		// Demolition checks the city's current district for mutability and player authority, with
		// no resource condition.
		this.demolishButton.interactable = (City.GetCurrentDistrict ().isMutable && City.GetCurrentDistrict ().authority == DistrictAuthority.Player) ? true : false;
	}

	public override Type GetDataType() 
	{
		return typeof(ProductionRoomData);
	}
}
