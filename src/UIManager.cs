using Torretix.UI;
using UnityEngine;

/// <summary>
/// Opens and closes the windows under its GameObject, one at a time. A window's own Open and Close
/// never show or hide it: the manager activates its GameObject before Open and deactivates it after
/// Close.
/// </summary>
public class UIManager : SingletonMonoBehaviour<UIManager>
{
    public Gradient healthGradient;
    public Color normalLevelBackingColor;
    public Color dangerLevelBackingColor;

    private Window activeWindow;

    /// <summary>
    /// Looks the window up among the children, inactive ones included, so a closed window is found
    /// too. Gives null when there is no window of that type.
    /// </summary>
    public T GetWindow<T>() where T : Window
    {
        foreach (var window in gameObject.GetComponentsInChildren<Window>(true))
        {
            if (window is T)
            {
                return (T) window;
            }
        }
        return null;
    }

    /// <summary>
    /// Closes the window if it is the open one, otherwise opens it in place of the open one.
    /// Returns the window either way, so callers can set it up.
    /// </summary>
    public T ToggleWindow<T>() where T : Window
    {
        T window = GetWindow<T>();
        if (IsWindowOpen(window))
        {
            CloseActiveWindow();
        }
        else
        {
            OpenWindow(window);
        }
        return window;
    }

    /// <summary>
    /// Closes the open window first. The GameObject is activated before Open, so the window has
    /// woken up when Open runs. Opening the open window again does nothing.
    /// </summary>
    public void OpenWindow(Window window)
    {
        if (activeWindow == window)
        {
            return;
        }
        CloseActiveWindow();
        activeWindow = window;
        window.gameObject.SetActive(true);
        window.Open();
    }

    /// <summary>
    /// Runs the open window's Close and hides it. Window.Close calls back here: called from here,
    /// the window is no longer the active one, so that nested call does nothing; a window closing
    /// itself gets its Close run once more, where the base ignores it, and is hidden.
    /// </summary>
    public void CloseActiveWindow()
    {
        if (activeWindow == null)
        {
            return;
        }
        Window window = activeWindow;
        activeWindow = null;
        window.Close();
        window.gameObject.SetActive(false);
    }

    public bool IsAnyWindowOpen()
    {
        return activeWindow != null;
    }

    public bool IsWindowOpen(Window window)
    {
        return activeWindow != null && activeWindow == window;
    }
}
