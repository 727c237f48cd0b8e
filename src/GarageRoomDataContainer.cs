/*
 * Holds a serialized GarageRoomData and hands it out as plain RoomData.
 */
using UnityEngine;

public class GarageRoomDataContainer : DataContainer<RoomData>
{
    [SerializeField]
    GarageRoomData roomData;

    public override RoomData GetData() => roomData;
}
