/*
 * Exposes a serialized SellRoomData to callers as RoomData through GetData.
 */
using UnityEngine;

public class SellRoomDataContainer : DataContainer<RoomData>
{
    [SerializeField]
    SellRoomData roomData;

    public override RoomData GetData()
    {
        return roomData;
    }
}
