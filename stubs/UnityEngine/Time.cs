// Stand-in for UnityEngine.Time: the clock that EngineHost.Frame advances. realtimeSinceStartup is the sum of the
// frames' unscaled dt (host time, not the wall clock), so runs are repeatable.
namespace UnityEngine
{
	public static class Time
	{
		static double time_, unscaledTime_, levelStart;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }

		public static float time { get { return (float)time_; } }
		public static double timeAsDouble { get { return time_; } }
		public static float realtimeSinceStartup { get { return (float)unscaledTime_; } }
		public static float timeSinceLevelLoad { get { return (float)(time_ - levelStart); } }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt;
			unscaledTime_ += dt;
			time_ += deltaTime;
		}

		internal static void ResetLevelTime() { levelStart = time_; }
	}
}
