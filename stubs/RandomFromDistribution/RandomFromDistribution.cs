// Stand-in for the Asset Store package "Random From Distributions" (RandomFromDistribution), written from its callers:
// a normally distributed value whose mean is the middle of [min, max] and whose range spans as many standard
// deviations either side as the confidence level covers; draws outside the range are clamped to it. Randomness
// comes from UnityEngine.Random, so a seeded run repeats.
using System;

public class RandomFromDistribution
{
	// The share of draws that fall inside [min, max] before clamping: 80 %, 90 %, ..., 99.9 % (_999).
	public enum ConfidenceLevel_e
	{
		_80,
		_90,
		_95,
		_98,
		_99,
		_999
	}

	public static float RandomRangeNormalDistribution(float min, float max, ConfidenceLevel_e confidence_level)
	{
		float mean = (min + max) * 0.5f;
		float sigma = (max - min) * 0.5f / StandardDeviations(confidence_level);
		float x = mean + sigma * StandardNormal();
		return Math.Clamp(x, Math.Min(min, max), Math.Max(min, max));
	}

	// Two-sided z-scores: half the range is this many standard deviations.
	static float StandardDeviations(ConfidenceLevel_e level)
	{
		switch (level)
		{
		case ConfidenceLevel_e._80: return 1.2816f;
		case ConfidenceLevel_e._90: return 1.6449f;
		case ConfidenceLevel_e._95: return 1.9600f;
		case ConfidenceLevel_e._98: return 2.3263f;
		case ConfidenceLevel_e._99: return 2.5758f;
		case ConfidenceLevel_e._999: return 3.2905f;
		default: return 1.9600f;
		}
	}

	// Box-Muller over two uniform draws.
	static float StandardNormal()
	{
		double u1 = Math.Max(1.0 - UnityEngine.Random.value, 1e-12);
		double u2 = UnityEngine.Random.value;
		return (float)(Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2));
	}
}
