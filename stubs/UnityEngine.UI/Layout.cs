// Stand-ins for UnityEngine.UI layout and masking components: settings only, no layout pass runs.
namespace UnityEngine.UI
{
	public class LayoutElement : Behaviour
	{
		public float minWidth = -1f;
		public float preferredWidth = -1f;
	}

	public abstract class LayoutGroup : Behaviour
	{
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing;
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	public class Mask : Behaviour
	{
	}
}
