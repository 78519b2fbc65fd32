/*
 * Draws an item quality from four levels whose shares shift toward better results as player
 * progression rises, optionally bounded by a minimum and a maximum. GenerateItemQuality walks the
 * qualities in enum order, checking one random value against a running cumulative total. Each
 * share comes from getProbabilityRange, which adds a level-scaled modifier to a base value, and
 * logQualityRanges prints the same cumulative thresholds.
 */
using System;
using UnityEngine;

public class QualityGeneratorService
{
    public QualityGeneratorService()
    {
    }

    public static Quality GenerateItemQuality(PCLevel progressionLevel, Quality? minimumQuality = null, Quality? maximumQuality = null)
    {
        // Equal bounds return that quality directly; a minimum above the maximum is logged and
        // resolves to the maximum.
        if (minimumQuality != null && maximumQuality != null)
        {
            if (minimumQuality == maximumQuality)
            {
                return minimumQuality.Value;
            }
            else if (minimumQuality.Value > maximumQuality)
            {
                Debug.LogError("GenerateItemQuality, cannot generate quality: minimumQuality (" + minimumQuality + ") is higher than maximumQuality (" + maximumQuality + ")");
                return maximumQuality.Value;
            }
        }

        float chance = UnityEngine.Random.value;

        float totProbability = 0;
        // Qualities below the minimum still add their share to the total before being skipped, so
        // the first allowed quality absorbs their range; the maximum is returned as soon as it is
        // reached, absorbing the ranges above it. At level 1 the cumulative thresholds are 0.30,
        // 0.75, 0.95 and 1.00.
        foreach (Quality quality in Enum.GetValues(typeof(Quality)))
        {
            float partialProbability = getProbabilityRange(quality, progressionLevel);
            totProbability += partialProbability;

            if (minimumQuality != null && (int)quality < (int)minimumQuality)
            {
                continue;
            }

            if (maximumQuality != null && quality == maximumQuality.Value)
            {
                return maximumQuality.Value;
            }

            if (Utils.probabilityCheck(chance, totProbability))
            {
                return quality;
            }
        }

        // Reached if no cumulative check passes for the drawn value.
        throw new UnityException("The random value " + chance + " has no quality equivalent");
    }

    private static float getProbabilityRange(Quality quality, PCLevel progressionLevel)
    {
        return getBaseProbabilityRange(quality) + getProgressionModifier(quality, progressionLevel);
    }

    private static float getBaseProbabilityRange(Quality quality)
    {
        switch (quality)
        {
            case Quality.TERRIBLE: return 0.30f;
            case Quality.BAD: return 0.45f;
            case Quality.GOOD: return 0.2f;
            case Quality.VERY_GOOD: return 0.05f;
        }

        throw new UnityException("Quality " + quality + " has no base probability range");
    }

    /// <summary>
    /// The modifiers sum to zero, so the four shares keep totalling 1; at level 5 (multiplier 4)
    /// they are TERRIBLE 0.16, BAD 0.27, GOOD 0.38 and VERY_GOOD 0.19.
    /// </summary>
    private static float getProgressionModifier(Quality quality, PCLevel progressionLevel)
    {
        float modifier = 0;

        switch (quality)
        {
            case Quality.TERRIBLE:
                {
                    modifier = -0.035f;
                    break;
                }
            case Quality.BAD:
                {
                    modifier = -0.045f;
                    break;
                }
            case Quality.GOOD:
                {
                    modifier = 0.045f;
                    break;
                }
            case Quality.VERY_GOOD:
                {
                    modifier = 0.035f;
                    break;
                }
            default:
                {
                    throw new UnityException("Quality " + quality + " has no progression modifier");
                }
        }

        modifier = modifier * ((int)progressionLevel - 1);

        return modifier;
    }

    public static void logQualityRanges(bool isStartingItem, PCLevel progressionLevel)
    {
        float terribleRange = getProbabilityRange(Quality.TERRIBLE, progressionLevel);
        float badRange = terribleRange + getProbabilityRange(Quality.BAD, progressionLevel);
        float goodRange = badRange + getProbabilityRange(Quality.GOOD, progressionLevel);
        float veryGoodRange = goodRange + getProbabilityRange(Quality.VERY_GOOD, progressionLevel);

        Debug.Log("Probability for level " + progressionLevel + ":\nterribleProbability = " + terribleRange + "\nbadProbability = " + badRange + "\ngoodProbability = " + goodRange + "\nveryGoodProbability = " + veryGoodRange);
    }
}
