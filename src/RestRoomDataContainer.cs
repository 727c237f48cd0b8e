/*
 * Exposes a serialized RestRoomData to callers as RoomData through GetData.
 */
using UnityEngine;

public class RestRoomDataContainer : DataContainer<RoomData>
{
    [SerializeField]
    RestRoomData roomData;

    public override RoomData GetData()
    {
        return roomData;
    }
}
