// Stand-in for the Audio Toolkit's AudioObject: one playing sound; silent, its play time advances with real time.
using UnityEngine;

public class AudioObject : MonoBehaviour
{
	/// <summary>The id the sound was played with.</summary>
	public string audioID;

	/// <summary>Seconds played so far (unaffected by Time.timeScale, like audio).</summary>
	public float audioTime;

	void Update()
	{
		audioTime += Time.unscaledDeltaTime;
	}

	public void Stop()
	{
		Destroy(gameObject);
	}
}
