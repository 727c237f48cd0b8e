/// <summary>
/// A world object that reacts to a click on it.
/// </summary>
public interface ITouchable
{
	void ProcessTouch();
}
