/*
 * Main menu music: on start, any volumes saved in PlayerPrefs are applied to the Music and SFX
 * categories, then the main theme plays. Awake publishes the latest instance as the static
 * Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MainMenuMusicController : MonoBehaviour
{
    public static MainMenuMusicController Instance;

    private void Awake()
    {
        Instance = this;
    }	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(EnableAudio());
	}

	IEnumerator EnableAudio()
	{
		if (PlayerPrefs.HasKey("music_volume"))
		{
			var music_volume = PlayerPrefs.GetFloat("music_volume");
			AudioController.SetCategoryVolume("Music", music_volume);
		}
		if (PlayerPrefs.HasKey("sounds_volume"))
		{
			var sounds_volume = PlayerPrefs.GetFloat("sounds_volume");
			AudioController.SetCategoryVolume("SFX", sounds_volume);
		}
		AudioController.PlayMusic("main_theme");
		yield return null;
	}
}
