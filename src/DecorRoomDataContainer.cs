/*
 * Holds a serialized DecorRoomData and hands it out as plain RoomData.
 */
using UnityEngine;

public class DecorRoomDataContainer : DataContainer<RoomData>
{
    [SerializeField]
    DecorRoomData roomData;

    public override RoomData GetData() => roomData;
}
