/*
 * Data for a security room; setting it up attaches SecurityRoom to the room.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class SecurityRoomData : RoomData
{
    public override void SetupComponents(Room r)
    {
        base.SetupComponents(r);
        r.gameObject.AddComponent<SecurityRoom>();
    }
}
