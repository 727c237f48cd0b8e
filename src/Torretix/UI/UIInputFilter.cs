/*
 * Reports whether the pointer is over a UI object of the current EventSystem.
 */
using UnityEngine.EventSystems;

namespace Torretix.UI
{
    public static class UIInputFilter
    {
        public static bool IsPointerOverUI()
        {
            return EventSystem.current.IsPointerOverGameObject();
        }
    }
}
