/*
 * Selectable entrance cell that owns an entrance door view and forwards ToggleDoor to it.
 */
using UnityEngine;

public class EntranceCell : SelectableCell {

    EntranceDoor door;

	public override void Init() {
		base.Init();
		spriteView.sprite = SpriteBase.GetSprite("entrance_room");
        door = DecorBuilder.Instance.PlaceView("entranceDoor", gameObject).GetComponent<EntranceDoor>();
    }

    public void ToggleDoor() {
        door.ToogleDoor();
    }
}
