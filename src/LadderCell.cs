/*
 * Hollowed cell drawn as a ladder that stores a target cell id and previews the ladder sprite
 * while hollowing.
 */
using UnityEngine;

public class LadderCell : HollowedCell
{

	/// <summary>
	/// Set by CellFactory.UpgradeCell: either the id of the ladder below or this id minus the row
	/// width.
	/// </summary>
	int targetId;

	public override void Init() {
		base.Init();
        spriteView.sprite = SpriteBase.GetSprite("ladder_room");
    }

    public void SetTarget(int tID) {
    	targetId = tID;
    }

    public int GetTarget() {
    	return targetId;
    }

	protected override void OnStartHollowing() {
    	base.OnStartHollowing();
        cellProgressView.SetPreview("ladder_room");
    }

}
