/*
 * Exposes a serialized StorageRoomData to callers as RoomData through GetData.
 */
using UnityEngine;
public class StorageRoomDataContainer : DataContainer<RoomData>
{
    [SerializeField]
    StorageRoomData roomData;
    public override RoomData GetData()
    {
        return roomData;
    }
}
