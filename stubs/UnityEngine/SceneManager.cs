// Stand-in for UnityEngine.SceneManagement: LoadScene happens at the end of the frame: EngineHost clears every
// object, then SceneManager.sceneBuilder (set by the host) builds the named scene.
using System;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		/// <summary>-1: the stand-in keeps no build list.</summary>
		public int buildIndex { get; internal set; }

		public bool IsValid() { return name != null; }
	}

	public static class SceneManager
	{
		/// <summary>Host: builds the scene of the given name into the emptied world.</summary>
		public static Action<string> sceneBuilder;

		static Scene active = new Scene { name = "", buildIndex = -1 };

		public static Scene GetActiveScene() { return active; }

		/// <summary>Takes effect at the end of the current frame (EngineHost.Frame).</summary>
		public static void LoadScene(string sceneName) { EngineHost.pendingScene = sceneName; }

		internal static void Load(string sceneName)
		{
			EngineHost.Clear();
			active = new Scene { name = sceneName, buildIndex = -1 };
			if (sceneBuilder != null)
				sceneBuilder(sceneName);
		}
	}
}
