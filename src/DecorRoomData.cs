/*
 * Room data with a decor style; setting up a room attaches DecorRoom to it.
 */
using UnityEngine;

[System.Serializable]
public class DecorRoomData : RoomData
{
	public int styleId;

	public override void SetupComponents(Room r)
	{
		base.SetupComponents(r);
		r.gameObject.AddComponent<DecorRoom>();
    }
}
