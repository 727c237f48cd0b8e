using UnityEngine;

/// <summary>
/// A selection that places a chosen room on the next touched cell in the current district's
/// basement. Creating it highlights the free spots that fit the room's size. Any response, success
/// or failure, clears the highlight and the selection.
/// </summary>
public class RoomBuildingIntent : ISelectable {
    private RoomData data;

    public RoomBuildingIntent(RoomData roomData) {
        data = roomData;
        City.GetCurrentDistrict().basement.HighlightFreeRooms(roomData.size);
    }

    public bool TryRespond(ITouchable touchable) {
        // A touch on anything that is not an EmptyRoomCell is passed to TryPlaceRoom as null. The
        // price is charged only after the room is placed.
        if (City.GetCurrentDistrict().basement.TryPlaceRoom(touchable as EmptyRoomCell, data)) {
            Profile.Instance.TryProcessTransaction(-data.price);
            City.GetCurrentDistrict().basement.DehighlightFreeRooms();
            SelectionManager.ResetCurrentSelection();
            return true;
        } else {
            AudioController.Play("Negative");
            City.GetCurrentDistrict().basement.DehighlightFreeRooms();
            SelectionManager.ResetCurrentSelection();
            return false;
        }
    }

    public void OnDeselect() {
    }

    public void OnSelect() {
    }
}
