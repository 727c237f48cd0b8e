/*
 * Panel for decor rooms; Setup fills in nothing, and GetDataType lets RoomContextView match
 * DecorRoomData to this prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using Torretix.UI;
using System;

public class DecorRoomDataPanel : SimpleTypedPannelComposer 
{
	public override void Setup (object obj, IUIContainer container) 
	{
	}

	public override Type GetDataType() 
	{
		return typeof(DecorRoomData);
	}
}
