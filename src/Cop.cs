/*
 * Makes the character a police fighter hostile to the player and lets a touch toggle its
 * selection; the selection marker is built hidden in Awake and later only shown or hidden by the
 * selection callbacks.
 */
using UnityEngine;

public class Cop : MonoBehaviour, ISelectable, ITouchable {

	private GameObject selection;
	private Fighter fighter;

	private void Awake() {
		fighter = GetComponent<Fighter>();
		fighter.SetFraction(DistrictAuthority.Police);
		fighter.SetEnemyFraction(DistrictAuthority.Player);

		selection = DecorBuilder.Instance.PlaceView("charSelection", gameObject);
		selection.SetActive(false);
	}

	public CharacterData GetCharacterData() {
		return GetComponent<Character>().GetData();
	}
	
	public void ProcessTouch() {
		// Touching the selected cop clears the selection, and touching any other cop clears the
		// old selection before registering this one.
		if (SelectionManager.GetCurrentSelection() != this) {
			SelectionManager.ResetCurrentSelection();
			SelectionManager.RegisterSelection(this);
		} else {
			SelectionManager.ResetCurrentSelection();
		}
	}

	public bool TryRespond(ITouchable touchable) {
		return false;
	}

	public void OnDeselect() {
		if (selection) {
			selection.SetActive(false);
		}
	}

	public void OnSelect() {
		selection.SetActive(true);
	}
}
