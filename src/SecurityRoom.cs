/*
 * Security room behaviour that forwards build and unlock to the base, while its lock hook has an
 * empty body.
 */
using UnityEngine;

public class SecurityRoom : RoomBehaviour
{

    protected override void OnRoomBuild()
    {
        base.OnRoomBuild();

    }

    protected override void OnRoomUnlock()
    {
        base.OnRoomUnlock();
    }

    protected override void OnRoomLock()
    {
        
    }
}
