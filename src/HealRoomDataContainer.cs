/*
 * Exposes a serialized HealRoomData to callers as RoomData through GetData.
 */
using UnityEngine;
public class HealRoomDataContainer : DataContainer<RoomData>
{
    [SerializeField]
    HealRoomData roomData;
    public override RoomData GetData()
    {
        return roomData;
    }
}
