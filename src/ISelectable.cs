/// <summary>
/// Something the player can select; while selected it may answer a touch on another object.
/// </summary>
public interface ISelectable
{
	/// <summary> Returns true when the selection handled the touch itself. </summary>
	bool TryRespond(ITouchable touchable);
	void OnSelect();
	void OnDeselect();
}
