using System;
using UnityEngine;

namespace Torretix.UI
{
	/// <summary>
	/// A UI list that spawns, holds and removes IUIContainerItem rows and passes item clicks on to
	/// OnItemAction.
	/// </summary>
	public interface IUIContainer
	{
		event Action<object> OnItemAction;

		IUIContainerItem CreateItem(object itemData, GameObject itemPrefab);
		void AddItem(IUIContainerItem item);
		void RemoveItem(IUIContainerItem item);
		void Clear();
		GameObject GetGameObject();
		/// <summary> Reports a click on the item holding obj to OnItemAction. </summary>
		void MarkItemClicked(object obj);
	}
}
