/*
 * Shows notifications as items in a UI container. CreateView plays a sound and picks the timer
 * prefab for timed notifications and the basic prefab for other interactive ones. AddView
 * instantiates that prefab, sets it up, adds it to the container and records it under its
 * notification object, so RemoveView can find it later. When the count reaches
 * maxViewedNotifications, the mask and its image are switched on; they go off again once the count
 * drops below it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NotificationPanel : MonoBehaviour
{
    [SerializeField] private GameObject basicNotification;
    [SerializeField] private GameObject timerNotification;
    [SerializeField] private Torretix.UI.BaseContainer container;

    [SerializeField] private Mask mask;
    [SerializeField] private Image maskImage;

    [SerializeField] private int maxViewedNotifications;

	private Dictionary<object, Torretix.UI.IUIContainerItem> notifications = new Dictionary<object, Torretix.UI.IUIContainerItem>();

    public void CreateView(object notification)
    {
        AudioController.Play("Notification");

        // The timed check must come first because TimerInteractiveNotification derives from
        // InteractiveNotification; any other object gets no view.
        if (notification is TimerInteractiveNotification)
            AddView(timerNotification, notification);
        else if (notification is InteractiveNotification)
            AddView(basicNotification, notification);
    }


    public void AddView(GameObject prefab, object notification)
    {
        var item = GameobjectHelpers.GetComponentOrInterface<Torretix.UI.IUIContainerItem>(Instantiate(prefab));
		item.Setup(notification, container);
		container.AddItem(item);
        // Dictionary.Add throws if the same notification object is added a second time.
        notifications.Add(notification, item);
        if (notifications.Count >= maxViewedNotifications)
        {
            mask.enabled = true;
            maskImage.enabled = true;
        }
    }

    public void RemoveNotification(Torretix.UI.IUIContainerItem notification)
    {
        container.RemoveItem(notification);
    }

    public void RemoveView(object notification)
    {
        if (notifications.ContainsKey(notification))
        {
            RemoveNotification(notifications[notification]);
            notifications.Remove(notification);
            if (notifications.Count < maxViewedNotifications)
            {
                mask.enabled = false;
                maskImage.enabled = false;
            }
        }     
    }

    public void Hide()
    {
        container.Clear();
    }
}
