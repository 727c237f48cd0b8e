/*
 * Row view for a timed notification. Each frame, unless game time is frozen, it shows the
 * remaining seconds and fills a progress image from empty toward full as time runs out.
 */
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public class TimerNotification : BasicNotification
{
	[SerializeField] private Text timerLabel;
	[SerializeField] private Image progress;
	
	private float startSeconds;

	private TimerInteractiveNotification notification;

	public override void Setup(object notificationData, IUIContainer container)
	{
		base.Setup(notificationData, container);
		notification = notificationData as TimerInteractiveNotification;
		// waitTime is in game days, so it is scaled by the day length to get the full countdown in
		// seconds.
		startSeconds = notification.waitTime * TimeManager.gameDayLengthInSeconds;
	}

	private void Update()
	{
		if (!TimeManager.IsTimeFrozen())
		{
			// With a 60-second day and 0.5 days left, seconds is 30 and the label reads 30
			// followed by the localized seconds suffix.
			float seconds = (notification.waitTime - notification.waitingProgress) * TimeManager.gameDayLengthInSeconds;
			timerLabel.text = seconds.ToString("0.") + "s".Localize();
			// InverseLerp from startSeconds down to 0 gives 0 at the start and 1 at zero; 30 of 60
			// seconds left gives 0.5.
			progress.fillAmount = Mathf.InverseLerp(startSeconds, 0f, seconds);
		}
	}
}
