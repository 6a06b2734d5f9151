// Stand-in for the Unity engine (UnityEngine.Random): a seedable generator over System.Random, no engine.
using System;

namespace UnityEngine
{
	// One shared generator, seeded with 0 at start so that runs repeat; InitState reseeds it.
	public static class Random
	{
		static System.Random generator = new System.Random(0);
		static readonly object gate = new object();

		public static void InitState(int seed)
		{
			lock (gate)
			{
				generator = new System.Random(seed);
			}
		}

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

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = NextDouble() * 2.0 * Math.PI;
				double radius = Math.Sqrt(NextDouble());
				return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				double z = NextDouble() * 2.0 - 1.0;
				double angle = NextDouble() * 2.0 * Math.PI;
				double r = Math.Sqrt(Math.Max(0.0, 1.0 - z * z));
				return new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z);
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				double radius = Math.Pow(NextDouble(), 1.0 / 3.0);
				return onUnitSphere * (float)radius;
			}
		}

		public static Quaternion rotation
		{
			get
			{
				// Uniform over rotations: a random point on the unit 4-sphere.
				double u1 = NextDouble();
				double u2 = NextDouble() * 2.0 * Math.PI;
				double u3 = NextDouble() * 2.0 * Math.PI;
				double a = Math.Sqrt(1.0 - u1);
				double b = Math.Sqrt(u1);
				return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
			}
		}
	}
}
