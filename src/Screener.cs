/*
 * Saves a PNG of this object's camera at twice the screen size. It renders into a temporary render
 * texture, reads that back into a texture, encodes it and writes it under persistent data.
 */
using System.IO;
using UnityEngine;

public class Screener : MonoBehaviour
{
	public void SaveCameraToPNG()
	{
		int resWidth = Screen.width * 2;
		int resHeight = Screen.height * 2;
		RenderTexture img = new RenderTexture(resWidth, resHeight, 24, RenderTextureFormat.ARGB32);
        img.filterMode = FilterMode.Trilinear;
		GetComponent<Camera>().targetTexture = img;
		GetComponent<Camera>().Render();
		// ReadPixels copies from the active render texture, so it is set just before reading and
		// cleared afterwards.
		RenderTexture.active = img;
		var screenShot = new Texture2D(resWidth, resHeight, TextureFormat.ARGB32, false);
		screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
		RenderTexture.active = null;
		GetComponent<Camera>().targetTexture = null;
		byte[] bytes = screenShot.EncodeToPNG();
		// Both textures are made anew for each shot, so they go once it is encoded.
		Destroy(img);
		Destroy(screenShot);
		File.WriteAllBytes(GetScreenshotFileName(), bytes);
	}

	private string GetScreenshotFileName()
	{
		// The file name is fixed, so each shot overwrites the last one.
		return Application.persistentDataPath + "/screenshot.png";
	}
}
