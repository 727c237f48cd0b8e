/*
 * Scrollbar that treats a press like a drag, so the value jumps straight to the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NavScrollbar : Scrollbar
{
    public override void OnPointerDown (PointerEventData eventData) 
    {
        base.OnPointerDown (eventData);
        OnDrag (eventData);
    }
}
