/*
 * Cell being dug out. Unless the basement is in immediate mode, Init attaches a progress view that
 * counts the hollowing time and then calls OnHollowingDone. The dust effect plays either way.
 * Touches are ignored while the progress view exists, and that view destroys its own object when
 * done. Subclasses override the start and done hooks. TryPlaceCollectorCell can turn a side ground
 * neighbour into a collector cell.
 */
using UnityEngine;
using System;
using Torretix.UI;
using Torretix;

public class HollowedCell : SelectableCell
{
	protected CellProgressView cellProgressView;

	public override void Init() {
		base.Init();
		if (!district.basement.IsImmediateModeActive()) {
			OnStartHollowing();
		}
        EffectsManager.InstantiateDustFX(transform.position);
    }

    public bool IsHollowing() {
        // Unity's null check turns this false once the progress view has destroyed itself.
        return cellProgressView != null;
    }

	public override void ProcessTouch() {
        if (IsHollowing()) return;
        base.ProcessTouch();
    }

	protected virtual void OnStartHollowing() {
		cellProgressView = DecorBuilder.Instance.PlaceView("buildingProgress", gameObject).GetComponent<CellProgressView>();
		// Uses size 1 and the "empty_room" preview; LadderCell swaps the preview afterwards.
		cellProgressView.Setup(Settings.GetSettings<GameSettings>().cellHollowingTime, OnHollowingDone, 1, "empty_room");
		
    }

	protected virtual void OnHollowingDone() {
        EffectsManager.Highlight(spriteView);
        NavigationBar.Instance.UpdateCell(this);
        StatisticsTracker.TrackEvent(BasementEventType.IllegalLandOccupation);
	}
    

	protected void TryPlaceCollectorCell() {
        // A single roll, with the left ground neighbour tried before the right. That neighbour's
        // vertical links are cut on both sides first, so the collector is linked only
        // horizontally.
        if (UnityEngine.Random.Range(0f, 1f) < Settings.GetSettings<GameSettings>().collectorSpawnChance) {
            if (leftNeighbour && leftNeighbour is GroundCell) {
                if (leftNeighbour.topNeighbour) {
                    leftNeighbour.topNeighbour.bottomNeighbour = null;
                    leftNeighbour.topNeighbour = null;
                }
                if (leftNeighbour.bottomNeighbour) {
                    leftNeighbour.bottomNeighbour.topNeighbour = null;
                    leftNeighbour.bottomNeighbour = null;
                }
                CellFactory.UpgradeCell<CollectorCell>(leftNeighbour);
            } else if (rightNeighbour && rightNeighbour is GroundCell) {
                if (rightNeighbour.topNeighbour) {
                    rightNeighbour.topNeighbour.bottomNeighbour = null;
                    rightNeighbour.topNeighbour = null;
                }
                if (rightNeighbour.bottomNeighbour) {
                    rightNeighbour.bottomNeighbour.topNeighbour = null;
                    rightNeighbour.bottomNeighbour = null;
                }
                CellFactory.UpgradeCell<CollectorCell>(rightNeighbour);
            }
        }
    }
    
}
