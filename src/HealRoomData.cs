/*
 * Configuration for a healing room, holding heal and rest rates; SetupComponents attaches HealRoom
 * to the built room.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class HealRoomData : RoomData
{
    public float healSpeed;
    public float restSpeed;

    public override void SetupComponents(Room r)
    {
        base.SetupComponents(r);
        r.gameObject.AddComponent<HealRoom>();
    }
}
