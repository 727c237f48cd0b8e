/*
 * Hides the door view for doorOpenTime seconds after each toggle, then shows it again and plays a
 * closing sound once. Progress also starts at 0, so right after spawn the door is hidden for a
 * second and then closes with a sound.
 */
using UnityEngine;

public class EntranceDoor : MonoBehaviour {

	[SerializeField]
	GameObject doorView;

	float doorOpenProgress = 0;
	float doorOpenTime = 1;

	public void ToogleDoor() {
		AudioController.Play("door_opening", transform.position);
		doorOpenProgress = 0;
	}

	void Update() {
		if (doorOpenProgress > doorOpenTime) {
            if (!doorView.activeSelf)
            {
                AudioController.Play("door_closing", transform.position);
            }
            doorView.SetActive(true);
		} else {
			doorOpenProgress += Time.deltaTime;
			doorView.SetActive(false);
		} 
	}

}
