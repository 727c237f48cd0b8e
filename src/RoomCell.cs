/*
 * Walkable cell that stores the Room it belongs to.
 */
using UnityEngine;


public class RoomCell : WalkableCell {

    /// <summary>
    /// PlaceDoors compares this to skip doors inside one room.
    /// </summary>
    Room room;

    public Room GetRoom() {
        return room;
    }

    public void SetRoom(Room r) {
        room = r;
    }
}
