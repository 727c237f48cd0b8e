/*
 * Room data carrying a count of electricity slots; setting up a room attaches ElectricityRoom to
 * it.
 */
using UnityEngine;

[System.Serializable]
public class ElectricityRoomData : RoomData
{
	public int electricitySlots;

    public override void SetupComponents(Room r)
    {
        base.SetupComponents(r);
        r.gameObject.AddComponent<ElectricityRoom>();
    }
}
