/*
 * Checks TimeManager's daily events against simulated half-second frames, and checks that
 * EngineHost.Clear, called around each test, drops both the events and the freeze.
 */
using System;
using UnityEngine;
using Xunit;

public class TimeTests : IDisposable
{
	public TimeTests() { EngineHost.Clear(); }

	public void Dispose() { EngineHost.Clear(); }

	static void RunSeconds(float seconds)
	{
		// The 0.01 margin keeps float drift from adding an extra half-second frame.
		for (float t = 0; t < seconds - 0.01f; t += 0.5f)
			EngineHost.Frame(0.5f);
	}

	[Fact]
	public void DailyEventRunsOnceAGameDayAndNotWhileFrozen()
	{
		int days = 0;
		float day = TimeManager.gameDayLengthInSeconds;
		TimeManager.RegisterDateTimeEvent(new DateTimeEvent(TimeSpan.FromDays(1), () => days++, true));

		// One second short of a day fires nothing, and two more seconds cross the day.
		RunSeconds(day - 1);
		Assert.Equal(0, days);
		RunSeconds(2);
		Assert.Equal(1, days);

		TimeManager.FreezeTime();
		RunSeconds(day * 2);
		Assert.Equal(1, days);
		Assert.Equal(0, TimeManager.deltaTime);

		TimeManager.UnfreezeTime();
		// Two more days after unfreezing bring the count from 1 to 3.
		RunSeconds(day * 2);
		Assert.Equal(3, days);
	}

	[Fact]
	public void TheNextSceneDropsTheEventsOfTheLastOne()
	{
		int oldDays = 0, newDays = 0;
		TimeManager.RegisterDateTimeEvent(new DateTimeEvent(TimeSpan.FromDays(1), () => oldDays++, true));
		TimeManager.FreezeTime();

		EngineHost.Clear();
		// The old event was registered and frozen before Clear, so only the new one may fire.
		TimeManager.RegisterDateTimeEvent(new DateTimeEvent(TimeSpan.FromDays(1), () => newDays++, true));
		RunSeconds(TimeManager.gameDayLengthInSeconds + 1);

		Assert.Equal(0, oldDays);
		Assert.Equal(1, newDays);
	}
}
