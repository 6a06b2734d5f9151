// Stand-in for the Unity engine (UnityEngine.Time): a simulated clock, advanced one fixed step a frame.
namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void BeginFrame(float step)
		{
			unscaledDeltaTime = step;
			deltaTime = step * scale;
			unscaledTime += step;
			// This advances by the simulated step, not by wall-clock time as in Unity.
			realtimeSinceStartup += step;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
			scale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
