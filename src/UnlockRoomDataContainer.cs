/*
 * Exposes a serialized UnlockRoomData to callers as RoomData through GetData.
 */
using UnityEngine;

public class UnlockRoomDataContainer : DataContainer<RoomData>
{
    [SerializeField]
    UnlockRoomData roomData;

    public override RoomData GetData()
    {
        return roomData;
    }
}
