/*
 * Shows a timed progress bar over a cell and fires a callback when it finishes. Setup places the
 * bar, sizes the shadow and resets progress, and it must run before Update, which uses progressBar
 * and callback. When progress reaches the total, Update plays a sound, saves, calls the handler
 * and destroys its own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellProgressView : MonoBehaviour {

	[SerializeField]
	private SpriteRenderer preview;
	[SerializeField]
	private Image shadow;

	private float progress;
	private float totalProgress;

	System.Action callback;
	private SlicedProgressBar progressBar;

	public void Setup(float total, System.Action handler, int size = 1, string spriteName="") {
		SetPreview(spriteName);
		progressBar = DecorBuilder.Instance.PlaceView("progressBar", gameObject).GetComponentInChildren<SlicedProgressBar>();
		progressBar.transform.localPosition = Vector3.up * 0.16f;
		progressBar.Setup(new Vector2(32, 3), Color.white);
		// Shadow width follows the cell count: size 1 gives 1 × 0.4 × 100 − 4 = 36.
		shadow.rectTransform.sizeDelta = new Vector2(size * 0.4f * 100f  - 4, 36);

		totalProgress = total;
		progress = 0;
		callback = handler;
        AudioController.Play("Start", transform);
	}

	public void SetPreview(string spriteName) {
		preview.sprite = SpriteBase.GetSprite(spriteName);
	}

	void Update () {
		// Progress is counted in game days, so total is a length in days.
		progress += Time.deltaTime / TimeManager.gameDayLengthInSeconds;

		progressBar.SetProgress(progress / totalProgress);

		if (progress >= totalProgress) {
            AudioController.Play("Done", transform.position);
            PersistanceManager.Save();            
			callback();
			Destroy(gameObject);
		}
	}

}
