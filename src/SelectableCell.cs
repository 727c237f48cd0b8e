using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds a selection frame and a box collider to a visible cell, and toggles selection through
/// SelectionManager on touch.
/// </summary>
public class SelectableCell : VisibleCell, ISelectable, ITouchable
{
	Image selection;

	public override void Init() {
		base.Init();
		selection = DecorBuilder.Instance.PlaceView("roomSelection", gameObject).GetComponent<Image>();
		Vector3 size = new Vector3(0.4f, 0.4f, 0f);
		BoxCollider coll = gameObject.AddComponent<BoxCollider>();
		coll.size = size;
		// 0.4 world units × 100 gives a 40 × 40 UI frame.
		selection.rectTransform.sizeDelta = size * 100;
	}

	public virtual void OnDeselect() {
		// Guards against the frame having already been destroyed.
		if (selection && selection.gameObject) selection.gameObject.SetActive(false);
	}

	public virtual void OnSelect() {
		selection.gameObject.SetActive(true);
	}

	public virtual bool TryRespond(ITouchable touchable) {
		SelectionManager.ResetCurrentSelection();
		return false;
	}

	public virtual void ProcessTouch() {
		// The current selection gets the first chance to respond; otherwise a touch toggles this
		// cell's selection.
		if (!SelectionManager.TryGetResponse(this)) {
			if (SelectionManager.GetCurrentSelection() != this) {
				SelectionManager.RegisterSelection(this);
			} else {
				SelectionManager.ResetCurrentSelection();
			}
		}
	}
}
