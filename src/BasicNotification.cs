/*
 * Draws one InteractiveNotification as a row in the notification panel. Setup copies the
 * notification's sprite, description and style colours into the images and text, and a click
 * forwards to the notification's own OnInteraction.
 */
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public class BasicNotification : MonoBehaviour, IUIContainerItem
{
	[SerializeField] private Image notificationImage;
	[SerializeField] private Image notificationImageBack;
	[SerializeField] private Image notificationBack;
	[SerializeField] private Text  notificationDescription;
	
	private InteractiveNotification notification;

	public virtual void Setup(object obj, IUIContainer container)
	{
		// Setup expects an InteractiveNotification; for any other object the cast gives null and
		// the next lines would dereference it.
		notification = obj as InteractiveNotification;
		notificationImage.sprite       = SpriteBase.GetSprite(notification.sprite);
		notificationDescription.text   = notification.description;
		// Sizing runs after the sprite is assigned, so the image takes the new sprite's pixel
		// size.
		notificationImage.SetNativeSize(); 
		NotificationStyleDesc style = NotificationManager.GetNotificationStyle(notification.style);
		notificationBack.color = style.back;
		notificationImageBack.color = style.imgBack;
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	public void OnInteraction()
	{
		notification.OnInteraction();
	}

	public void UpdateState()
	{

	}
}
