/*
 * Holds a serialized EmployeeRoomData and hands it out as plain RoomData.
 */
using UnityEngine;

public class EmployeeRoomDataContainer : DataContainer<RoomData>
{
    [SerializeField]
    EmployeeRoomData roomData;

    public override RoomData GetData() => roomData;
}
