/*
 * Counts down in game time. Each constructor subscribes Update to TimeManager.updateEvent, and
 * each update adds TimeManager.deltaTime to waitingProgress. Once waitingProgress reaches
 * waitTime, OnTimeout unsubscribes, runs the timeout callback and removes the notification. Close
 * unsubscribes and removes it without running the callback.
 */
using UnityEngine;

public class TimerInteractiveNotification : InteractiveNotification
{
	private System.Action timeoutCallback;

	public float waitTime;
	public float waitingProgress;

	public TimerInteractiveNotification(float waitTime, NotificationStyle style = NotificationStyle.Info, System.Action interactionCallback = null, System.Action timeoutCallback = null) : base(style, interactionCallback)
	{
		this.timeoutCallback = timeoutCallback;
		this.waitTime        = waitTime;
		this.waitingProgress = 0;
		TimeManager.updateEvent += Update;
	}

	public TimerInteractiveNotification(string spr, string desc, float waitTime, NotificationStyle style = NotificationStyle.Info, System.Action interactionCallback = null, System.Action timeoutCallback = null) : base(spr, desc, style, interactionCallback)
	{
		this.timeoutCallback = timeoutCallback;
		this.waitTime        = waitTime;
		this.waitingProgress = 0;
		TimeManager.updateEvent += Update;
	}

	public virtual void OnTimeout()
	{	
		// Unsubscribing first stops any further Update calls, so the timeout fires at most once.
		TimeManager.updateEvent -= Update;
		timeoutCallback?.Invoke();
		NotificationManager.RemoveInteractiveNotification(this);
	}

	public void Close()
	{
		TimeManager.updateEvent -= Update; 
		NotificationManager.RemoveInteractiveNotification(this);
	}
	
	private void Update()
	{
		// With waitTime 1 and deltaTime 0.25 per update, the fourth update reaches 1 and triggers
		// the timeout.
		waitingProgress += TimeManager.deltaTime;
		if (waitingProgress >= waitTime)
			OnTimeout();
	}
}
