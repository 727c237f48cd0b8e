/*
 * Base window that plays open and close sounds; the private IsOpened flag turns repeated Open or
 * Close calls into no-ops. Close also asks UIManager to close the active window.
 */
using UnityEngine;
namespace Torretix.UI
{
    public class Window : MonoBehaviour
    {
        public virtual void Open()
        {
            if (IsOpened)
            {
                return;
            }
            IsOpened = true;
            AudioController.Play("Open");
        }

        public virtual void Close()
        {
            if (!IsOpened)
            {
                return;
            }
            IsOpened = false;
            AudioController.Play("Close");
            UIManager.Instance.CloseActiveWindow();
        }
        private bool IsOpened { get; set; }
    }
}
