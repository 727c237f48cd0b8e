// Stand-in for UnityEngine.Screen and Resolution: a screen size the host sets (1280x720 by default).
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static bool fullScreen { get; set; }

		public static Resolution currentResolution {
			get { return new Resolution { width = width, height = height, refreshRate = 60 }; }
		}

		/// <summary>The resolutions the (pretend) monitor supports.</summary>
		public static Resolution[] resolutions { get; } = {
			new Resolution { width = 1024, height = 768, refreshRate = 60 },
			new Resolution { width = 1280, height = 720, refreshRate = 60 },
			new Resolution { width = 1600, height = 900, refreshRate = 60 },
			new Resolution { width = 1920, height = 1080, refreshRate = 60 },
		};

		/// <summary>
		/// Sets the size at once in this stub, while Unity applies a SetResolution change only when
		/// the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}
}
