/*
 * Room data with an employee slot count; setting up a room attaches EmployeeRoom to it.
 */
using UnityEngine;

[System.Serializable]
public class EmployeeRoomData : RoomData
{
	public int employeeSlots;

    public override void SetupComponents(Room r)
    {
        r.gameObject.AddComponent<EmployeeRoom>();
    }
}
