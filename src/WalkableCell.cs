/*
 * Adds a fog view to cells below the upper floor and rebuilds the door group on each connection
 * update.
 */
using UnityEngine;

public class WalkableCell : Cell
{
	protected SpriteRenderer fogView;
	protected GameObject doorGroup;

	public override void Init() {
		base.Init();
        if (!district.basement.IsInUpperFloor(id)) {
            fogView = DecorBuilder.Instance.PlaceView("fogView", gameObject).GetComponent<SpriteRenderer>();
            // Fog starts hidden unless authority is Player.
            if (district.authority != DistrictAuthority.Player) DisableFog();
        }
    }

	public override void UpdateConnection() {
		base.UpdateConnection();
        // The door group is replaced on each update so the doors match the current neighbours.
        GameObject newDoorGroup = DecorBuilder.Instance.PlaceDoors(this);
        if (doorGroup != null) {
            Destroy(doorGroup);
            doorGroup = null;
        }
        doorGroup = newDoorGroup;
	}

	public void EnableFog() {
		// Upper-floor cells never get a fog view, so this guard keeps both methods off an unset
		// field.
		if (!district.basement.IsInUpperFloor(id)) {
			fogView.gameObject.SetActive(true);
		}
	}

	public void DisableFog() {
		if (!district.basement.IsInUpperFloor(id)) {
			fogView.gameObject.SetActive(false);
		}
	}
}
