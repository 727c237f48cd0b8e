/*
 * Dug-out cell that places random decor and picks its sprite by floor. When selected in a player
 * district that is not fighting, it shows a build button that opens the room shop for this cell.
 */
using Torretix.UI;
using UnityEngine;
using Torretix;

public class EmptyRoomCell : HollowedCell
{
	public override void Init() {
		base.Init();
		DecorBuilder.Instance.PlaceDecor(gameObject);
        if (district.basement.IsInUpperFloor(id)) {
            spriteView.sprite = SpriteBase.GetSprite("empty_upper_room");
        } else {
            spriteView.sprite = SpriteBase.GetSprite("empty_room");
        }
    }

    public override void OnSelect()
    {
        base.OnSelect();
        // Without Player authority, or during a fight, the cell still selects but shows no build
        // button.
        if (!(district.authority == DistrictAuthority.Player 
			&& !district.fightingManager.IsFighting())) {
            return;
        }
        // The button sits 0.22 above the cell and hands this cell to the shop window as the
        // building site.
        RoomActionButton.Instance.SetButton(() => UIManager.Instance.ToggleWindow<RoomShopWindow>().SetBuildingCell(this), "build".Localize(), transform.position + Vector3.up * 0.22f);
    }
}
