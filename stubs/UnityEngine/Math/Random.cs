// Stand-in for the Unity engine (UnityEngine.Random): a seedable generator over System.Random, no engine.
using System;

namespace UnityEngine
{
	// One shared generator, seeded with 0 at start so that runs repeat.
	public static class Random
	{
		static System.Random generator = new System.Random(0);
		static readonly object gate = new object();

		static double NextDouble()
		{
			lock (gate)
			{
				return generator.NextDouble();
			}
		}

		static long NextLong(long minInclusive, long maxExclusive)
		{
			lock (gate)
			{
				return generator.NextInt64(minInclusive, maxExclusive);
			}
		}

		// A float in [0, 1].
		public static float value { get { return (float)NextDouble(); } }

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * (float)NextDouble();
		}

		// Max is exclusive; with min > max the range runs down from min, max excluded.
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive == maxExclusive)
				return minInclusive;
			if (minInclusive < maxExclusive)
				return (int)NextLong(minInclusive, maxExclusive);
			return (int)(minInclusive - NextLong(0, (long)minInclusive - maxExclusive));
		}
	}
}
