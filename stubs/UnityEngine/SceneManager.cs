// Stand-in for UnityEngine.SceneManagement: LoadScene happens at the end of the frame: EngineHost clears every
// object, then SceneManager.sceneBuilder (set by the host) builds the named scene.
using System;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>Host: builds the scene of the given name into the emptied world.</summary>
		public static Action<string> sceneBuilder;

		static Scene active = new Scene { name = "" };

		public static Scene GetActiveScene() { return active; }

		/// <summary>Takes effect at the end of the current frame (EngineHost.Frame).</summary>
		public static void LoadScene(string sceneName) { EngineHost.pendingScene = sceneName; }

		internal static void Load(string sceneName)
		{
			EngineHost.Clear();
			active = new Scene { name = sceneName };
			if (sceneBuilder != null)
				sceneBuilder(sceneName);
		}
	}
}
