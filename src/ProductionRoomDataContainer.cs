/*
 * Exposes a serialized ProductionRoomData to callers as RoomData through GetData.
 */
using UnityEngine;

public class ProductionRoomDataContainer : DataContainer<RoomData>
{
    [SerializeField]
    ProductionRoomData roomData;

    public override RoomData GetData()
    {
        return roomData;
    }
}
