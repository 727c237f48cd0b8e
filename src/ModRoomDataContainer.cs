/*
 * Exposes a serialized ModRoomData to callers as RoomData through GetData.
 */
using UnityEngine;

public class ModRoomDataContainer : DataContainer<RoomData>
{
    [SerializeField]
    ModRoomData roomData;

    public override RoomData GetData()
    {
        return roomData;
    }
}
