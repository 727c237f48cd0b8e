/*
 * Tints the attached Image from a gradient that follows a slider's value, easing toward it at a
 * fixed rate instead of jumping.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class GradientProgress : MonoBehaviour {

    [SerializeField]
    private Slider slider;
    [SerializeField]
    private Gradient progressGradient;
    [SerializeField]
    private float speed;

    private Image image;

    private float currentProgress;
    private float targetProgress;

	private void Awake () {
        image = GetComponent<Image>();
	}

    public void SetProgress(float progress)
    {
        targetProgress = progress;
    }

	private void Update () {
        // The target is reread from the slider every frame, so it always tracks the slider.
        SetProgress(slider.value);

	    // Closer than 0.01 snaps; otherwise it moves speed units per second, e.g. speed 0.5 at
	    // 0.02 s per frame steps 0.01.
	    if (Mathf.Abs(currentProgress - targetProgress) < 0.01f)
        {
            currentProgress = targetProgress;
        }
        else if(currentProgress > targetProgress)
        {
            currentProgress -= speed * Time.deltaTime;
        }
        else
        {
            currentProgress += speed * Time.deltaTime;
        }

        image.color = progressGradient.Evaluate(currentProgress);
	}
}
