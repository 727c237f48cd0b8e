/*
 * Panel for mod rooms. Setup only reads the room's ModRoomData and sets the square sprite; the
 * type, title, price and sell-rate fields keep whatever the prefab holds.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;
using System;

public class ModRoomDataPanel : SimpleTypedPannelComposer 
{
	[SerializeField]
	private Sprite[] allTypeSprites = null;
	private ModRoomData data = null;
	[SerializeField]
	private Image viewSprite = null;
	[SerializeField]
	private Image typeSprite = null;
	[SerializeField]
	private Text typeName = null;
	[SerializeField]
	private Text titleLabel = null;
	[SerializeField]
	private Text price = null;
	[SerializeField]
	private Text sellrate = null;
	private Room room = null;

	public override void Setup (object obj, IUIContainer container) 
	{
		this.room = obj as Room;
		// The cast gives null when the room's data is of any other type.
		data = room.GetRoomData () as ModRoomData;

		this.viewSprite.sprite = SpriteBase.GetSprite (data.squareSpriteName);
	}

	public override Type GetDataType () 
	{
		return typeof(ModRoomData);
	}
}
