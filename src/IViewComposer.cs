using System;

/// <summary>
/// A context view for one type of selected object; ComposedViewContainer picks it by GetDataType.
/// </summary>
public interface IViewComposer
{
	Type GetDataType();
	void CreateView(object c);
	void Hide();
}
