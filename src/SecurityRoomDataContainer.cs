/*
 * Exposes a serialized SecurityRoomData to callers as RoomData through GetData.
 */
using UnityEngine;

public class SecurityRoomDataContainer : DataContainer<RoomData>
{
    [SerializeField]
    SecurityRoomData roomData;

    public override RoomData GetData()
    {
        return roomData;
    }
}
