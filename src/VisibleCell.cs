/*
 * Adds the sprite, shadow and lamp views, plus a building decor on the upper floor. Subclasses set
 * the sprite after calling base.Init.
 */
using UnityEngine;
using Torretix.UI;

public class VisibleCell : WalkableCell
{
	protected SpriteRenderer spriteView;
    protected GameObject lamp, shadow;

	public override void Init() {
		base.Init();
		spriteView = DecorBuilder.Instance.PlaceView("visibleCell", gameObject).GetComponent<SpriteRenderer>();
		spriteView.sortingLayerName = "Basement";
        shadow = DecorBuilder.Instance.PlaceView("roomShadow1", gameObject);
        lamp = DecorBuilder.Instance.PlaceView("roomLamp1", gameObject);

        if (district.basement.IsInUpperFloor(id)) {
            DecorBuilder.Instance.PlaceView("buildingDecor", gameObject);
        }
    }

    public Sprite GetSprite() {
        return spriteView.sprite;
    }
}
