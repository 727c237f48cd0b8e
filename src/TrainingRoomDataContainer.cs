/*
 * Exposes a serialized TrainingRoomData to callers as RoomData through GetData.
 */
using UnityEngine;
public class TrainingRoomDataContainer : DataContainer<RoomData>
{
    [SerializeField]
    TrainingRoomData roomData;
    public override RoomData GetData()
    {
        return roomData;
    }
}
