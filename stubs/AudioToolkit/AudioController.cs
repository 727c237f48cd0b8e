// Stand-in for the Audio Toolkit's AudioController: no sound. Sounds become AudioObjects (one-shot ones last
// until the end of the frame), the current music and the category volumes are kept for reading back.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : SingletonMonoBehaviour<AudioController>
{
	/// <summary>Host: the music ids PlayMusicPlaylist cycles through, in order.</summary>
	public List<string> musicPlaylist = new List<string>();

	readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
	AudioObject currentMusic;
	int playlistIndex = -1;

	public static AudioObject Play(string audioID)
	{
		return Instance.PlaySound(audioID, Vector3.zero, null);
	}

	public static AudioObject Play(string audioID, Transform parentObj)
	{
		return Instance.PlaySound(audioID, parentObj.position, parentObj);
	}

	public static AudioObject Play(string audioID, Vector3 worldPosition, Transform parentObj = null)
	{
		return Instance.PlaySound(audioID, worldPosition, parentObj);
	}

	/// <summary>Replaces the current music with audioID.</summary>
	public static AudioObject PlayMusic(string audioID)
	{
		return Instance.StartMusic(audioID, 0f);
	}

	/// <summary>Plays the next playlist track; with an empty playlist, logs a warning and returns null.</summary>
	public static AudioObject PlayMusicPlaylist()
	{
		var controller = Instance;
		if (controller.musicPlaylist.Count == 0) {
			Debug.LogWarning("AudioController: the music playlist is empty");
			return null;
		}
		controller.playlistIndex = (controller.playlistIndex + 1) % controller.musicPlaylist.Count;
		return controller.StartMusic(controller.musicPlaylist[controller.playlistIndex], 0f);
	}

	/// <summary>Resumes a playlist track as the current music from startTime seconds.</summary>
	public AudioObject PlayRecentlyPlayedPlaylistTrack(string audioID, float startTime)
	{
		int index = musicPlaylist.IndexOf(audioID);
		if (index >= 0)
			playlistIndex = index;
		return StartMusic(audioID, startTime);
	}

	/// <summary>The music playing now, or null.</summary>
	public static AudioObject GetCurrentMusic()
	{
		var music = Instance.currentMusic;
		return music != null ? music : null;
	}

	public static void SetCategoryVolume(string name, float volume)
	{
		Instance.categoryVolumes[name] = volume;
	}

	/// <summary>The category's volume (1 until set).</summary>
	public static float GetCategoryVolume(string name)
	{
		return Instance.categoryVolumes.TryGetValue(name, out var volume) ? volume : 1f;
	}

	AudioObject PlaySound(string audioID, Vector3 worldPosition, Transform parentObj)
	{
		var sound = CreateAudioObject(audioID, 0f);
		sound.transform.position = worldPosition;
		if (parentObj != null)
			sound.transform.SetParent(parentObj, true);
		Destroy(sound.gameObject);
		return sound;
	}

	AudioObject StartMusic(string audioID, float startTime)
	{
		if (currentMusic != null)
			currentMusic.Stop();
		currentMusic = CreateAudioObject(audioID, startTime);
		currentMusic.transform.SetParent(transform, false);
		return currentMusic;
	}

	static AudioObject CreateAudioObject(string audioID, float startTime)
	{
		var sound = new GameObject("AudioObject " + audioID).AddComponent<AudioObject>();
		sound.audioID = audioID;
		sound.audioTime = startTime;
		return sound;
	}
}
