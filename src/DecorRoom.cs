/*
 * When the room finishes building, places decor of the data's styleId on each of the room's first
 * size cells.
 */
using UnityEngine;
using DG.Tweening;

public class DecorRoom : RoomBehaviour
{
    DecorRoomData decorRoomData;

    protected override void OnRoomBuild()
    {
        base.OnRoomBuild();

        decorRoomData = room.GetRoomData() as DecorRoomData;
        for (int i = 0; i < decorRoomData.size; i++)
        {
            DecorBuilder.Instance.PlaceDecor(room.GetRoomCell(i).gameObject, decorRoomData.styleId);
        }
    }
}
