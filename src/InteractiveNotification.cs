/*
 * Holds a clickable notification's sprite key, description text, style and optional callback. On
 * interaction it plays the selection sound, runs the callback and removes itself from the
 * notification manager. Subclasses override OnInteraction and call this base.
 */
using Torretix.UI;
using UnityEngine;

public class InteractiveNotification
{
	protected System.Action interactionCallback;

	public string          sprite;
	public string          description;
	public NotificationStyle style;

	public InteractiveNotification(NotificationStyle notificationStyle = NotificationStyle.Info, System.Action callback = null)
	{
		interactionCallback = callback;
		style = notificationStyle;
	}
	
	public InteractiveNotification(string spr, string desc, NotificationStyle notificationStyle = NotificationStyle.Info, System.Action callback = null)
	{
		interactionCallback = callback;
		sprite              = spr;
		description         = desc;
		style = notificationStyle;
	}

	public virtual void OnInteraction()
	{
		AudioController.Play("Selection");
		interactionCallback?.Invoke();
		NotificationManager.RemoveInteractiveNotification(this);
	}
}
