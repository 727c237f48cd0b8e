/*
 * Holds a serialized ElectricityRoomData and hands it out as plain RoomData.
 */
using UnityEngine;

public class ElectricityRoomDataContainer : DataContainer<RoomData>
{
    [SerializeField]
    ElectricityRoomData roomData;

    public override RoomData GetData() => roomData;
}
