/*
 * Fills the panel for a storage room and wires its clean button. Setup fetches the StorageRoom
 * component and its storage data, then shows sprite, title and capacity. Demolition and cleaning
 * are enabled from the current district, and OnCleanButtonClicked then acts on the stored room.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;
using System;

public class StorageRoomDataPanel : SimpleTypedPannelComposer {
	
	private StorageRoomData data = null;
	[SerializeField]
	private Image viewSprite = null;
	[SerializeField]
	private Text titleLabel = null;
	[SerializeField]
	private Text capacityLabel = null;
	[SerializeField]
	private Button demolishButton = null;
	[SerializeField]
	private Button cleanButton = null;
	private StorageRoom room = null;
	
	public override void Setup (object obj, IUIContainer container) {
		this.room = (obj as Room).GetComponent<StorageRoom>();
		// Data comes from the StorageRoom component, not from Room.GetRoomData.
		this.data = room.GetStorageData();
		
		this.viewSprite.sprite = SpriteBase.GetSprite (data.squareSpriteName);
		this.titleLabel.text = data.name.Localize();
		this.capacityLabel.text = " " + data.storage.settings.GetCapacity();
		
		this.demolishButton.interactable = (City.GetCurrentDistrict ().isMutable && City.GetCurrentDistrict ().authority == DistrictAuthority.Player) ? true : false;
		
		// Cleaning needs only player authority; mutability does not matter here.
		this.cleanButton.interactable = (City.GetCurrentDistrict ().authority == DistrictAuthority.Player) ? true : false;
	}
	
	public void OnCleanButtonClicked () {
		// Acts on the room captured by the last Setup call, so Setup must have run first.
		this.room.CleanLighterRack();
	}
	
	public override Type GetDataType() {
		return typeof(StorageRoomData);
	}
}
