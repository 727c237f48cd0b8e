/*
 * Data for an unlock room, holding its unlock name; setting it up attaches UnlockRoom.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class UnlockRoomData : RoomData
{
    public string unlockName;

    public override void SetupComponents(Room r)
    {
        base.SetupComponents(r);
        r.gameObject.AddComponent<UnlockRoom>();
    }
}
