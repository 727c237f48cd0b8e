/*
 * Fills one row describing an upgrade's effect on a property, choosing the value text and a
 * backing colour by change type.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradedPropertyView : MonoBehaviour {

	[SerializeField] Text descLabel;
	[SerializeField] Text valueLabel;

	[SerializeField] Color below0;
	[SerializeField] Color above0;

	[SerializeField] Image backing;
	
	public void Setup (UpgradePropertyChange propChange) {
		descLabel.text = propChange.key.Localize ();

		switch (propChange.type) {
		    case UpgradePropertyChangeType.Adding:

	            // Adding shows a signed value, e.g. 5 gives "+5" and -5 gives "-5".
	            valueLabel.text = string.Empty + ((propChange.val > 0) ? "+" : string.Empty) + propChange.val;

		        // swappedSign flips which direction gets the below0 colour; a value of 0 gets
		        // above0 either way, while -5 unswapped gives below0.
		        if (propChange.swappedSign) {
				    backing.color = propChange.val > 0 ? below0 : above0;
				} else {
					backing.color = propChange.val < 0 ? below0 : above0;
				}
			break;
		     case UpgradePropertyChangeType.Multiplying:

	            // Multiplying shows the factor as a percentage, cut toward zero, e.g. 1.25 gives "125%".
	            valueLabel.text = string.Empty + ((int) (propChange.val * 100)) + "%";

		        // Factors compare against 1 instead of 0, so 1 itself gets above0 either way and
		        // 0.8 unswapped gives below0.
		        if (propChange.swappedSign) {
				    backing.color = propChange.val > 1 ? below0 : above0;
				} else {
					backing.color = propChange.val < 1 ? below0 : above0;
				}
			break;
		}
		
		
	}
}
