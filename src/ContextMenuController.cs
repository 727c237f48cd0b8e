/*
 * Wires ComposedViewContainer's Show and Hide to SelectionManager's selection events while the
 * object is enabled; unsubscribing in OnDisable stops a disabled or destroyed panel from receiving
 * them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContextMenuController : ComposedViewContainer
{
    private void OnEnable()
    {
        SelectionManager.selectedEvent += Show;
        SelectionManager.deselectedEvent += Hide;
    }

    private void OnDisable()
    {
        SelectionManager.selectedEvent -= Show;
        SelectionManager.deselectedEvent -= Hide;
    }
}
