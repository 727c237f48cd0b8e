/*
 * Room behaviour for mod rooms that adds nothing beyond the base build step.
 */
using UnityEngine;

public class ModRoom : RoomBehaviour
{
    bool unlocked = false;

    protected override void OnRoomBuild()
    {
        base.OnRoomBuild();
    }
}
