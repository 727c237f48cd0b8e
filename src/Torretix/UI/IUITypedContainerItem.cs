using System;

namespace Torretix.UI
{
	/// <summary>
	/// A panel that shows one kind of data; windows pick the panel prefab by GetDataType.
	/// </summary>
	public interface IUITypedContainerItem
	{
		Type GetDataType();
	}
}
