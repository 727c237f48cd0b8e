/// <summary>
/// A touchable world object that also reacts to the pointer moving onto it and off it.
/// </summary>
public interface IHoverable : ITouchable
{
	void OnHoverIn();
	void OnHoverOut();
}
