/*
 * Progress bar whose value is stored by SetProgress and copied into a Slider each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlicedProgressBar : MonoBehaviour {

	private float progress = 0.0f;

	private Slider slider;
	[SerializeField]
	private Image fill;

	public void Setup(Vector2 size, Color color)
	{
		// The slider is looked up only here, so Setup must run before Update.
		slider = GetComponent<Slider>();
		progress = 0.0f;
		GetComponent<RectTransform>().sizeDelta = size;
		fill.color = color;
	}

	public void SetProgress (float prog) 
	{
		progress = prog;
	}
	
	public float GetProgress()
	{
		return progress;
	}

	private void Update () 
	{
		slider.value = progress;
	}
}
