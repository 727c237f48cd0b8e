/*
 * Colours level images from the end of the array backwards: with five images and level 2, only the
 * last two show complete.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelingViewControl : MonoBehaviour {

	public Image[] levels;
	public Color complete;
	public Color incomplete;

	public void SetLevel(int level)
	{
		for (int i = 0; i < levels.Length; i++)
		{
			levels[levels.Length - i - 1].color = (i < level) ? complete : incomplete;
		}
	}
}
