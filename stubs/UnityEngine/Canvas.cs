// Stand-ins for UnityEngine.Canvas and CanvasGroup: UI containers with no rendering.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
	}

	public class CanvasGroup : Behaviour
	{
		public bool blocksRaycasts = true;
	}
}
