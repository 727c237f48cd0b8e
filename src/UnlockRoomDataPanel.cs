/*
 * Panel for unlock rooms. Setup reads the room's UnlockRoomData and sets only the square sprite,
 * leaving the type, title, price and sell-rate fields as the prefab has them.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;
using System;

public class UnlockRoomDataPanel : SimpleTypedPannelComposer 
{
	[SerializeField]
	private Sprite[] allTypeSprites = null;
	private UnlockRoomData data = null;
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
		data = room.GetRoomData () as UnlockRoomData;

		this.viewSprite.sprite = SpriteBase.GetSprite (data.squareSpriteName);
	}

	public override Type GetDataType () 
	{
		return typeof(UnlockRoomData);
	}
}
