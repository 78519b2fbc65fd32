/*
 * Draws an item rarity from six tiers, using the same cumulative walk as the quality generator.
 * One random value is checked, in enum order, against running totals of base shares plus
 * level-scaled modifiers, with optional minimum and maximum bounds. generateSpecialFeatureRarity
 * reuses this draw but never returns MYTHIC, and LogRarityRanges prints the cumulative thresholds.
 */
using System;
using UnityEngine;

public class RarityGeneratorService
{
    public RarityGeneratorService()
    {
    }

    /// <summary>
    /// MYTHIC is folded into LEGENDARY, even when minimumRarity is MYTHIC.
    /// </summary>
    public static Rarity generateSpecialFeatureRarity(PCLevel progressionLevel, Rarity? minimumRarity = null, Rarity? maximumRarity = null)
    {
        Rarity rarity = generateItemRarity(progressionLevel, minimumRarity, maximumRarity);
        if (rarity == Rarity.MYTHIC)
        {
            return Rarity.LEGENDARY;
        }
        else
        {
            return rarity;
        }
    }

    public static Rarity generateItemRarity(PCLevel progressionLevel, Rarity? minimumRarity = null, Rarity? maximumRarity = null)
    {
        // Bound handling matches the quality generator: equal bounds return directly, and an
        // inverted pair is logged and returns the maximum.
        if (minimumRarity != null && maximumRarity != null)
        {
            if (minimumRarity == maximumRarity)
            {
                return minimumRarity.Value;
            }
            else if (minimumRarity.Value > maximumRarity)
            {
                Debug.LogError("GenerateItemRarity, cannot generate rarity: minimumRarity (" + minimumRarity + ") is higher than maximum rarity (" + maximumRarity + ")");
                return maximumRarity.Value;
            }
        }

        float chance = UnityEngine.Random.value;

        float totProbability = 0;
        // Tiers skipped below the minimum still grow the running total, so the first allowed tier
        // takes their range; reaching the maximum returns it unconditionally.
        foreach (Rarity rarity in Enum.GetValues(typeof(Rarity)))
        {
            float partialProbability = getProbabilityRange(rarity, progressionLevel);
            totProbability += partialProbability;

            if (minimumRarity != null && (int)rarity < (int)minimumRarity)
            {
                continue;
            }

            if (maximumRarity != null && rarity == maximumRarity.Value)
            {
                return maximumRarity.Value;
            }

            if (Utils.probabilityCheck(chance, totProbability))
            {
                return rarity;
            }
        }

        throw new UnityException("The random value " + chance + " has no rarity equivalent");
    }

    private static float getProbabilityRange(Rarity rarity, PCLevel progressionLevel)
    {
        return getBaseProbabilityRange(rarity) + getProgressionModifier(rarity, progressionLevel);
    }

    /// <summary>
    /// At level 1 only COMMON, UNCOMMON and RARE have a share; the top three start at zero and grow
    /// only through the progression modifier.
    /// </summary>
    private static float getBaseProbabilityRange(Rarity rarity)
    {
        switch (rarity)
        {
            case Rarity.COMMON: return 0.64f;
            case Rarity.UNCOMMON: return 0.32f;
            case Rarity.RARE: return 0.04f;
            case Rarity.EPIC:
            case Rarity.LEGENDARY:
            case Rarity.MYTHIC:
                return 0;
        }

        throw new UnityException("Rarity " + rarity + " has no base probability range");
    }

    /// <summary>
    /// The modifiers sum to zero, keeping the total at 1. At level 5 (multiplier 4) the shares are
    /// COMMON 0.32, UNCOMMON 0.16, RARE 0.332, EPIC 0.14, LEGENDARY 0.04 and MYTHIC 0.008; at level
    /// 9, COMMON and UNCOMMON reach zero.
    /// </summary>
    private static float getProgressionModifier(Rarity rarity, PCLevel progressionLevel)
    {
        float modifier = 0;
        switch (rarity)
        {
            case Rarity.COMMON:
                {
                    modifier = -0.080f;
                    break;
                }
            case Rarity.UNCOMMON:
                {
                    modifier = -0.040f;
                    break;
                }
            case Rarity.RARE:
                {
                    modifier = 0.073f;
                    break;
                }
            case Rarity.EPIC:
                {
                    modifier = 0.035f;
                    break;
                }
            case Rarity.LEGENDARY:
                {
                    modifier = 0.010f;
                    break;
                }
            case Rarity.MYTHIC:
                {
                    modifier = 0.002f;
                    break;
                }
            default:
                {
                    throw new UnityException("Rarity " + rarity + " has no progression modifier");
                }
        }

        modifier = modifier * ((int)progressionLevel - 1);

        return modifier;
    }

    public static void LogRarityRanges(PCLevel progressionLevel)
    {
        float commonRange = getProbabilityRange(Rarity.COMMON, progressionLevel);
        float uncommonRange = commonRange + getProbabilityRange(Rarity.UNCOMMON, progressionLevel);
        float rareRange = uncommonRange + getProbabilityRange(Rarity.RARE, progressionLevel);
        float epicRange = rareRange + getProbabilityRange(Rarity.EPIC, progressionLevel);
        float legendaryRange = epicRange + getProbabilityRange(Rarity.LEGENDARY, progressionLevel);
        float mythicRange = legendaryRange + getProbabilityRange(Rarity.MYTHIC, progressionLevel);

        Debug.Log("Probability for level " + progressionLevel + ":\ncommonProbability = " + commonRange + "\nuncommonProbability = " + uncommonRange + "\nrareProbability = " + rareRange + "\nepicProbability = " + epicRange + "\nlegendaryProbability = " + legendaryRange + "\nmythicProbability = " + mythicRange);
    }
}
