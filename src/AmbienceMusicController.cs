/*
 * Plays the night city ambient sound through the audio controller when the component starts.
 */
using UnityEngine;

public class AmbienceMusicController : MonoBehaviour
{
	void Start ()
	{
        AudioController.Play("night_city_ambient");
	}
}
