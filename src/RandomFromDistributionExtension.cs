/*
 * Folds a normal draw so results cluster near min and max instead of the middle.
 */
using UnityEngine;

public static class RandomFromDistributionExtension
{
  public static float RandomRangeInverseNormalDistribution(float min, float max, RandomFromDistribution.ConfidenceLevel_e confidence_level)
  {
    float x = RandomFromDistribution.RandomRangeNormalDistribution(0.0f, 1.0f, confidence_level);

    // Example: 0.4 becomes 0.1 and 0.6 becomes 0.9, while 0 and 1 both become 0.5.
    x -= 0.5f;
    if (x < 0.0f)
    {
      x = -0.5f - x;
    }
    else
    {
      x = 0.5f - x;
    }
    x += 0.5f;
    return Mathf.Lerp(min, max, x);
  }
}
