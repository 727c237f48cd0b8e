using Torretix.UI;
using UnityEngine;

/// <summary>
/// Turns a click on the world into ProcessTouch on the touchable under the pointer, and the pointer
/// moving onto or off a hoverable into OnHoverIn / OnHoverOut. The object is found by a ray from
/// the main camera through the pointer; the nearest collider hit wins (trigger volumes, such as a
/// fighter's, never take a click), and its GameObject must carry the ITouchable. Clicks and
/// hovering over the UI never reach the world.
/// </summary>
public class TouchController : MonoBehaviour
{
    /// <summary>
    /// The left button must come up within this many pixels of where it went down, so a camera
    /// drag is not a click.
    /// </summary>
    [SerializeField] private float maxClickDistance = 5f;

    private Vector3 pressPosition;
    private bool pressed;
    private IHoverable hovered;

    private void Update()
    {
        bool isOverUI = UIInputFilter.IsPointerOverUI();

        UpdateHover(isOverUI ? null : GetUnderPointer<IHoverable>());

        if (Input.GetMouseButtonDown(0))
        {
            // A press that starts on the UI never becomes a world click.
            pressed = !isOverUI;
            pressPosition = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (pressed && !isOverUI && Vector3.Distance(pressPosition, Input.mousePosition) <= maxClickDistance)
            {
                ITouchable touchable = GetUnderPointer<ITouchable>();
                if (touchable != null)
                {
                    touchable.ProcessTouch();
                }
            }
            pressed = false;
        }
    }

    /// <summary>
    /// The hover handlers run only when the object under the pointer changes. The previous one is
    /// skipped when it has been destroyed meanwhile.
    /// </summary>
    private void UpdateHover(IHoverable underPointer)
    {
        if (underPointer == hovered)
        {
            return;
        }
        if ((hovered as Object) != null)
        {
            hovered.OnHoverOut();
        }
        hovered = underPointer;
        if (hovered != null)
        {
            hovered.OnHoverIn();
        }
    }

    /// <summary>
    /// Null when the ray hits nothing or the nearest hit carries no T.
    /// </summary>
    private T GetUnderPointer<T>() where T : class
    {
        RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
        {
            return hit.collider.GetComponent<T>();
        }
        return null;
    }
}
