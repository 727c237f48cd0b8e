/*
 * Room behaviour for electricity rooms that adds nothing beyond the base build, lock and unlock
 * handling.
 */
using UnityEngine;

public class ElectricityRoom : RoomBehaviour
{
    protected override void OnRoomBuild()
    {
        base.OnRoomBuild();
    }
}
