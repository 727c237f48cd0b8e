using UnityEngine;
using Torretix;
using Torretix.UI;

/// <summary>
/// Undug cell that shows a price tag when it borders active cells in a mutable player district, and
/// turns into an empty room or ladder when bought. UpdateView runs on connection updates and on
/// authority changes, through a handler added in Start and removed in OnDestroy. Touching the tag
/// registers this cell as the selection. OnSelect then offers a button that charges the price and
/// picks the upgrade from which neighbours are walkable.
/// </summary>
public class GroundCell : Cell, ISelectable
{
    GroundCellView groundCellView;

    int price {
        get {
            // Integer division gives the row index: id 23 with width 10 gives row 2, so the price
            // is 2 × the default. Row 0 costs nothing.
            return id / district.basement.GetHorizontalSize() * Settings.GetSettings<GameSettings>().defaultCellPrice;
        }
    }

    bool HasActiveNeighbours() {
        // Above, only empty rooms and ladders count; to the sides, any walkable cell; below, only
        // empty rooms.
        return 
            topNeighbour is EmptyRoomCell ||
            topNeighbour is LadderCell ||
            leftNeighbour is WalkableCell ||
            rightNeighbour is WalkableCell ||
        bottomNeighbour is EmptyRoomCell;
    }

    private void OnDestroy() {
        district.OnAuthorityChanged -= UpdateView;
    }

    public void Start() {
        district.OnAuthorityChanged += UpdateView;
    }

    public override void UpdateConnection() {
        base.UpdateConnection();
        UpdateView();
    }

    /// <summary>
    /// Rebuilds the price view and clears the selection if this cell held it. The view appears only
    /// in mutable player districts and below the upper floor.
    /// </summary>
    private void UpdateView() {
        if (SelectionManager.GetCurrentSelection() == this) {
            SelectionManager.ResetCurrentSelection();
        }
        if (district.isMutable && district.authority == DistrictAuthority.Player) {
            if (groundCellView != null) {
                Destroy(groundCellView.gameObject);
            }
            if (HasActiveNeighbours() && !district.basement.IsInUpperFloor(id)) {
                groundCellView = DecorBuilder.Instance.PlaceView("groundCell", gameObject).GetComponent<GroundCellView>();
                groundCellView.Setup(price, OnTouch);
                // The ladder icon shows when neither side neighbour is walkable and the top is
                // neither ground nor room, hinting at the ladder branch in OnSelect.
                groundCellView.ToggleLadderView(!HasActiveHorizontalNeighbours() && !(topNeighbour is GroundCell || topNeighbour is RoomCell));
            }
        } else
        if (groundCellView != null) {
            Destroy(groundCellView.gameObject);
            groundCellView = null;
        }
    }

    bool HasActiveHorizontalNeighbours() {
        return leftNeighbour is WalkableCell || rightNeighbour is WalkableCell;
    }

    /// <summary>
    /// Indices i and (i + 2) % 4 are opposite sides, so both links between this cell and that
    /// neighbour are cut and the neighbour's doors are refreshed.
    /// </summary>
    void ClearActiveNeighbour(int i) {
        if (neighbours[i] is WalkableCell) {
            neighbours[i].neighbours[(i + 2) % 4] = null;
            neighbours[i].UpdateConnection();
            neighbours[i] = null;
        }
    }

    #region ISelectable implementation
    public virtual void OnDeselect() {
        
    }
	public virtual void OnSelect() {
		// Same conditions as the price tag, checked again when selected.
		if (HasActiveNeighbours() && !district.basement.IsInUpperFloor(id) && district.isMutable && district.authority == DistrictAuthority.Player) {
			RoomActionButton.Instance.SetButton(delegate {
				// On a failed transaction only a negative sound plays and nothing changes.
				if (Profile.Instance.TryProcessTransaction(-price)) {
					// Walkable sides: cut links at indices 0 and 2 and become an empty room. Else
					// a top that is not ground or room: become a ladder. Else, if the bottom is
					// not ground or room: become an empty room and turn the bottom cell into a
					// ladder.
					if (HasActiveHorizontalNeighbours()) {
						ClearActiveNeighbour(0);
						ClearActiveNeighbour(2);
						CellFactory.UpgradeCell<EmptyRoomCell>(this);
					} else if (topNeighbour && !(topNeighbour is GroundCell) && !(topNeighbour is RoomCell)) {
						CellFactory.UpgradeCell<LadderCell>(this);
					} else if (!(bottomNeighbour is GroundCell) && !(bottomNeighbour is RoomCell)) {
						Debug.Log("Building from bottm");
						ClearActiveNeighbour(0);
						CellFactory.UpgradeCell<EmptyRoomCell>(this);
						CellFactory.UpgradeCell<LadderCell>(bottomNeighbour);
						NavigationBar.Instance.OnRoomBuild(bottomNeighbour);
					}
					NavigationBar.Instance.OnRoomBuild(this);
				} else {
					AudioController.Play("Negative");
				}
			}, "dig_out".Localize(), transform.position + Vector3.up * 0.22f);			
		}
	}

    public virtual bool TryRespond(ITouchable touchable) {
        // Any touch response clears the selection and declines.
        SelectionManager.ResetCurrentSelection();
        return false;
    }
    #endregion

    #region ITouchable implementation
    void OnTouch() {
        SelectionManager.RegisterSelection(this);
    }
    #endregion
}
