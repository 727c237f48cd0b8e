using UnityEngine;

namespace Torretix.UI
{
	/// <summary>
	/// One row of an IUIContainer: built from its data, refreshed on demand.
	/// </summary>
	public interface IUIContainerItem
	{
		void Setup(object itemData, IUIContainer parent);
		void UpdateState();
		GameObject GetGameObject();
	}
}
