/*
 * Shows floating text notifications and manages interactive notifications, all through static
 * methods that forward to the single scene instance set in Awake. World notifications are placed
 * under the world UI canvas, and UI notifications under the screen canvas. Each one is a new
 * prefab instance set up with its text and colour. Interactive notifications are passed to the
 * notification bar to create or remove their views.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationManager : MonoBehaviour {

    public Camera uiCamera;

    public GameObject worldUICanvas;

    public GameObject notificationPrefab;

    public GameObject UINotificationPrefab;

    [SerializeField]
    private NotificationPanel notificationBar;

    [SerializeField]
    private Canvas canvas;

    [SerializeField]
    private NotificationStyleDesc[] notificationStyles;

    /// <summary>
    /// Set in Awake, and the latest instance to wake replaces any earlier one. The static methods
    /// depend on it, so they must not be called before Awake.
    /// </summary>
    private static NotificationManager instance;

    private void Awake() {
        instance = this;
    }

    public static NotificationStyleDesc GetNotificationStyle(NotificationStyle style) {
        foreach (NotificationStyleDesc notificationStyle in instance.notificationStyles) {
            if (notificationStyle.style == style) {
                return notificationStyle;
            }
        }

        // Returned when no configured style matches. The first match wins if a style appears more
        // than once.
        return null;
    }

    public static void ShowNotification(string text, Vector3 pos) {
        ShowNotification(text, pos, Color.white);
    }

    public static void ShowNotification(string text, Vector3 pos, Color textColor, bool onUICamera = false) {
        // Converts a world position from the main camera to the same screen point as seen by the
        // UI camera, so the notification appears over the object.
        if (onUICamera) {
            pos = Camera.main.WorldToScreenPoint(pos);
            pos = instance.uiCamera.ScreenToWorldPoint(pos);
        }

        var newNotification = Instantiate(instance.notificationPrefab, pos, Quaternion.identity);
        newNotification.GetComponent<Notification>().Setup(text, textColor);
        newNotification.transform.SetParent(instance.worldUICanvas.transform);
    }

    public static void ShowUINotification(string text, Vector3 pos, Color textColor) {
        var newNotification = Instantiate(instance.UINotificationPrefab, pos, Quaternion.identity);
        // Setting parent this way keeps the world position given to Instantiate. Setup runs after
        // parenting.
        newNotification.transform.parent = instance.canvas.transform;
        newNotification.GetComponent<UINotification>().Setup(text, textColor);
    }

    public static void AddInteractiveNotification(InteractiveNotification notification) {
        instance.notificationBar.CreateView(notification);
    }

    public static void RemoveInteractiveNotification(InteractiveNotification notification) {
        instance.notificationBar.RemoveView(notification);
    }
}
