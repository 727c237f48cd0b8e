/*
 * Garage data: truck slots, an optional starting truck with names to pick from, and a flag set
 * once that truck is released.
 */
using UnityEngine;

[System.Serializable]
public class GarageRoomData : RoomData
{
	public int truckSlots;
	public bool spawnsTruck = false;
	[HideInInspector]
	public bool unlocked = false;
	public string[] truckName;

	public override void SetupComponents(Room r)
	{
		base.SetupComponents(r);
		r.gameObject.AddComponent<GarageRoom>();
	}
}
