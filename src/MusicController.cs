/*
 * In-game music: after a half-second delay, saved volumes are applied and the playlist starts. The
 * static calls switch to the battle theme and back, and they need Instance set by Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicController : MonoBehaviour
{
	public static MusicController Instance;

	// Use this for initialization
	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		StartCoroutine(EnableAudio());
	}

	public static void PlayBattleTheme()
	{
		// The name and time are saved only if some music is playing. Otherwise the older saved
		// values stay, and BackToNormalTheme resumes that track or falls back to the playlist when
		// none was saved.
		var music = AudioController.GetCurrentMusic();
		if (music != null)
		{
			Instance.prevTrackName = music.audioID;
			Instance.prevTrackTime = music.audioTime;
		}
		AudioController.PlayMusic("battle_theme");
	}

	public static void BackToNormalTheme()
	{
		if (!string.IsNullOrEmpty(Instance.prevTrackName))
			AudioController.Instance.PlayRecentlyPlayedPlaylistTrack(Instance.prevTrackName, Instance.prevTrackTime);
		else
			AudioController.PlayMusicPlaylist();
	}

	IEnumerator EnableAudio()
	{
		yield return new WaitForSeconds(0.5f);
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
		AudioController.PlayMusicPlaylist();
		yield return null;
	}

	string prevTrackName;
	float prevTrackTime;
}
