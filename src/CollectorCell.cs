/*
 * Selectable cell that highlights its sprite once initialised.
 */
using UnityEngine;

public class CollectorCell : SelectableCell
{

	public override void Init() {
        base.Init();
        EffectsManager.Highlight(spriteView);
    }
}
