using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Игровые часы. deltaTime — игровое время текущего кадра в игровых днях (0, пока время заморожено);
/// один игровой день длится GameSettings.gameDayLengthInSeconds секунд.
/// Часы ведёт Driver, который создаётся при первом обращении и уходит вместе со сценой,
/// так что в каждой сцене часы, события и заморозка начинаются заново.
/// </summary>
public static class TimeManager
{
	private static Driver driver;
	private static bool frozen;
	private static DateTime currentDate;
	private static float timeSinceBeginning;
	private static List<DateTimeEvent> events = new List<DateTimeEvent>();
	private static Action onUpdate;

	/// <summary> Раз в кадр, после того как часы продвинулись. </summary>
	public static event Action updateEvent
	{
		add { EnsureClock(); onUpdate += value; }
		remove { onUpdate -= value; }
	}

	/// <summary> Игровое время этого кадра в игровых днях. </summary>
	public static float deltaTime
	{
		get
		{
			EnsureClock();
			return frozen ? 0 : Time.deltaTime / gameDayLengthInSeconds;
		}
	}

	public static float gameDayLengthInSeconds
	{
		get { return Settings.GetSettings<GameSettings>().gameDayLengthInSeconds; }
	}

	public static void FreezeTime()
	{
		EnsureClock();
		frozen = true;
	}

	public static void UnfreezeTime()
	{
		EnsureClock();
		frozen = false;
	}

	public static bool IsTimeFrozen()
	{
		EnsureClock();
		return frozen;
	}

	/// <summary>
	/// Real seconds since the clock of this scene started, frozen time included.
	/// </summary>
	public static float getTimeSinceBeginning()
	{
		EnsureClock();
		return timeSinceBeginning;
	}

	/// <summary>
	/// The event first runs one period (e.deltaTime) of game time from now, then every period
	/// while it repeats; a one-off event is dropped after it ran.
	/// </summary>
	public static void RegisterDateTimeEvent(DateTimeEvent e)
	{
		EnsureClock();
		e.nextOccurancy = currentDate + e.deltaTime;
		events.Add(e);
	}

	private static void EnsureClock()
	{
		if (driver != null)
			return;

		// The previous scene's clock went with its objects: start afresh.
		frozen = false;
		currentDate = new DateTime(2000, 1, 1);
		timeSinceBeginning = 0;
		events.Clear();
		onUpdate = null;

		driver = new GameObject("TimeManager").AddComponent<Driver>();
	}

	private static void Tick()
	{
		timeSinceBeginning += Time.deltaTime;
		currentDate = currentDate.AddTicks((long)(deltaTime * TimeSpan.TicksPerDay));

		// A copy, since an action may register new events.
		foreach (var e in events.ToArray())
		{
			// A long frame may pass several occurrences; each one runs.
			while (e.nextOccurancy <= currentDate)
			{
				e.action();
				if (!e.repeat)
				{
					events.Remove(e);
					break;
				}
				e.nextOccurancy += e.deltaTime;
			}
		}

		if (onUpdate != null)
			onUpdate();
	}

	/// <summary>
	/// Advances the clock once a frame.
	/// </summary>
	private class Driver : MonoBehaviour
	{
		private void Update()
		{
			Tick();
		}
	}
}
