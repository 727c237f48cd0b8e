using System;

/// <summary>
/// Holds the one selected object. Selecting calls its OnSelect and raises selectedEvent;
/// deselecting calls OnDeselect and raises deselectedEvent, which the context views and buttons
/// close on.
/// </summary>
public static class SelectionManager
{
    public static event Action<ISelectable> selectedEvent;
    public static event Action deselectedEvent;

    private static ISelectable currentSelection;

    public static ISelectable GetCurrentSelection()
    {
        return currentSelection;
    }

    /// <summary>
    /// The previous selection is deselected first, even when it is the same object.
    /// </summary>
    public static void RegisterSelection(ISelectable selectable)
    {
        ResetCurrentSelection();
        currentSelection = selectable;
        selectable.OnSelect();
        selectedEvent?.Invoke(selectable);
    }

    /// <summary>
    /// Selects the current selection again without deselecting it, so its views are rebuilt, e.g.
    /// a room's context view after its upgrades changed.
    /// </summary>
    public static void ReregisterSelection()
    {
        if (currentSelection == null)
        {
            return;
        }
        currentSelection.OnSelect();
        selectedEvent?.Invoke(currentSelection);
    }

    /// <summary>
    /// Does nothing when nothing is selected. The selection is cleared before OnDeselect runs, and
    /// OnDeselect may run on an object that is already destroyed.
    /// </summary>
    public static void ResetCurrentSelection()
    {
        if (currentSelection == null)
        {
            return;
        }
        ISelectable previous = currentSelection;
        currentSelection = null;
        previous.OnDeselect();
        deselectedEvent?.Invoke();
    }

    /// <summary>
    /// Offers a touch to the current selection, e.g. a selected employee sent to the touched room.
    /// A touch on the selection itself is not offered, so that touching it again deselects it.
    /// Returns true when the selection handled the touch.
    /// </summary>
    public static bool TryGetResponse(ITouchable touchable)
    {
        if (currentSelection == null || currentSelection == touchable)
        {
            return false;
        }
        return currentSelection.TryRespond(touchable);
    }
}
