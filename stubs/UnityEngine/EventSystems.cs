// Stand-in for UnityEngine.EventSystems: EventSystem.current always exists and reports the host-set pointerOverUI;
// PointerEventData carries a screen position.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		static EventSystem currentSystem;

		/// <summary>The last EventSystem that woke, or a detached default one.</summary>
		public static EventSystem current {
			get { return currentSystem ?? (currentSystem = new EventSystem()); }
		}

		/// <summary>Host: whether the pointer is over a UI element.</summary>
		public bool pointerOverUI;

		void Awake() { currentSystem = this; }

		public bool IsPointerOverGameObject() { return pointerOverUI; }
	}

	public class PointerEventData
	{
		public enum InputButton { Left, Right, Middle }

		public Vector2 position;
		public InputButton button;
	}
}
