/*
 * Builds bare game objects in place of scenes to test three things: UIManager window switching,
 * SelectionManager touch handling on cells, and TouchController clicks and hovers. These are
 * driven through Input setters and EngineHost frames. Private fields that the game normally fills
 * are set by reflection. Dispose undoes the static state that tests share: the deselection
 * handler, the current selection, the UI pointer flag and the mouse button, and then it clears the
 * engine host.
 */
using System;
using System.Reflection;
using Torretix.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UiSelectionTests : IDisposable
{
	/// <summary>
	/// Counts deselectedEvent calls made after the handler is attached.
	/// </summary>
	int deselections;

	void CountDeselection() { deselections++; }

	public void Dispose()
	{
		// The static event and the selection outlive this instance, so anything left set here
		// would carry into the next test.
		SelectionManager.deselectedEvent -= CountDeselection;
		SelectionManager.ResetCurrentSelection();
		EventSystem.current.pointerOverUI = false;
		Input.SetMouseButton(0, false);
		EngineHost.Clear();
	}

	/// <summary> Sets a field that the game fills in Init or in the inspector. </summary>
	static void SetField(object target, string name, object value)
	{
		// Only non-public instance fields are found. A wrong name makes GetField return null, and
		// the call then throws.
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	static Window AddWindow(UIManager manager, string name)
	{
		var windowObject = new GameObject(name);
		windowObject.transform.SetParent(manager.transform);
		// The window starts inactive, so its activeSelf shows whether it has been opened.
		windowObject.SetActive(false);
		return windowObject.AddComponent<Window>();
	}

	/// <summary> A cell with its selection frame and its collider, as SelectableCell.Init makes it. </summary>
	static SelectableCell AddCell(Vector3 position, out GameObject frame)
	{
		var cellObject = new GameObject("cell");
		cellObject.transform.position = position;
		var cell = cellObject.AddComponent<SelectableCell>();
		frame = new GameObject("roomSelection");
		frame.transform.SetParent(cellObject.transform);
		frame.SetActive(false);
		SetField(cell, "selection", frame.AddComponent<Image>());
		// The flat 0.4 by 0.4 box means a ray from the camera hits the cell only near its centre.
		cellObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0f);
		return cell;
	}

	static void Click(Vector3 down, Vector3 up)
	{
		// Press and release happen on separate frames so that the controller sees a down and then
		// an up, and a different up position turns the click into a drag.
		Input.SetMousePosition(down);
		Input.SetMouseButton(0, true);
		EngineHost.Frame(0.02f);
		Input.SetMousePosition(up);
		Input.SetMouseButton(0, false);
		EngineHost.Frame(0.02f);
	}

	[Fact]
	public void WindowTogglesOpenAndClosed()
	{
		var manager = new GameObject("UI").AddComponent<UIManager>();
		var window = AddWindow(manager, "window");

		// ToggleWindow returns the window it opened.
		Assert.Same(window, manager.ToggleWindow<Window>());
		Assert.True(window.gameObject.activeSelf);
		Assert.True(manager.IsWindowOpen(window));

		manager.ToggleWindow<Window>();
		Assert.False(window.gameObject.activeSelf);
		Assert.False(manager.IsAnyWindowOpen());
	}

	[Fact]
	public void OpeningAWindowClosesTheOpenOneAndAWindowClosingItselfIsHidden()
	{
		var manager = new GameObject("UI").AddComponent<UIManager>();
		var first = AddWindow(manager, "first");
		var second = AddWindow(manager, "second");

		manager.OpenWindow(first);
		manager.OpenWindow(second);
		Assert.False(first.gameObject.activeSelf);
		Assert.True(manager.IsWindowOpen(second));

		// A close button calls the window's own Close.
		second.Close();
		Assert.False(second.gameObject.activeSelf);
		Assert.False(manager.IsAnyWindowOpen());
	}

	[Fact]
	public void TouchGoesToTheSelectionFirstAndTouchingTheSelectionAgainDeselectsIt()
	{
		var first = AddCell(Vector3.zero, out var firstFrame);
		var second = AddCell(Vector3.right, out var secondFrame);
		// The first cell is selected before the handler is attached, so only the later deselection
		// is counted.
		first.ProcessTouch();
		SelectionManager.deselectedEvent += CountDeselection;

		// The selected cell is asked first; it lets the selection go, so the touched cell is selected.
		second.ProcessTouch();
		Assert.Same(second, SelectionManager.GetCurrentSelection());
		Assert.False(firstFrame.activeSelf);
		Assert.True(secondFrame.activeSelf);
		Assert.Equal(1, deselections);

		// Touching the selected cell again clears the selection and hides its frame.
		second.ProcessTouch();
		Assert.Null(SelectionManager.GetCurrentSelection());
		Assert.False(secondFrame.activeSelf);
	}

	[Fact]
	public void ClickOnTheWorldTouchesWhatIsUnderThePointerButNotOverTheUIOrAfterADrag()
	{
		var cameraObject = new GameObject("camera");
		// A camera 10 units back from the origin puts the cell at the centre of the screen.
		cameraObject.transform.position = new Vector3(0, 0, -10);
		cameraObject.AddComponent<Camera>();
		new GameObject("touch").AddComponent<TouchController>();
		var cell = AddCell(Vector3.zero, out _);
		var center = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

		// A camera drag that ends on the cell.
		Click(center - new Vector3(100, 0, 0), center);
		Assert.Null(SelectionManager.GetCurrentSelection());

		// The UI pointer flag blocks world touches even when the pointer does not move.
		EventSystem.current.pointerOverUI = true;
		Click(center, center);
		Assert.Null(SelectionManager.GetCurrentSelection());

		EventSystem.current.pointerOverUI = false;
		Click(center, center);
		Assert.Same(cell, SelectionManager.GetCurrentSelection());
	}

	[Fact]
	public void PointerMovingOntoAndOffAHoverableShowsAndHidesItsHover()
	{
		var cameraObject = new GameObject("camera");
		cameraObject.transform.position = new Vector3(0, 0, -10);
		cameraObject.AddComponent<Camera>();
		new GameObject("touch").AddComponent<TouchController>();
		var viewObject = new GameObject("groundCell");
		viewObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0f);
		var hover = new GameObject("hover");
		hover.SetActive(false);
		SetField(viewObject.AddComponent<GroundCellView>(), "hoverView", hover);

		// With the pointer at the centre over the ground cell's box, one frame shows the hover.
		// Moving to the screen corner at (0, 0) misses the box and hides it.
		Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
		EngineHost.Frame(0.02f);
		Assert.True(hover.activeSelf);

		Input.SetMousePosition(Vector3.zero);
		EngineHost.Frame(0.02f);
		Assert.False(hover.activeSelf);
	}
}
