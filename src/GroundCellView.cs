/*
 * Price tag for a ground cell: shows the price, toggles the hover highlight and ladder icon, and
 * forwards touches to the handler set in Setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class GroundCellView : MonoBehaviour, IHoverable {

    [SerializeField]
    private GameObject hoverView;
    [SerializeField]
    private Text priceLabel;
    [SerializeField]
    private SpriteRenderer ladderView;

    System.Action callback;
    

    public void Setup(int price, System.Action clickHandler) {
        // A price of 30 shows "$30".
        priceLabel.text = "$" + price;
        callback = clickHandler;
    }

    public void ToggleLadderView(bool enable) {
        ladderView.enabled = enable;
    }

    #region IHoverable implementation
	
    public void OnHoverIn() {
		if (hoverView != null) hoverView.SetActive(true);
	}
	
	public void OnHoverOut() {
		if (hoverView != null) hoverView.SetActive(false);
	}
	
	public void ProcessTouch() {
		// Before Setup the callback is null and touches do nothing.
		if (callback != null) callback();
	}

    #endregion	
}
