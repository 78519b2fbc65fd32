// Stand-in for the RandomFromDistribution script (a standalone public script the game uses): a normal sample inside a
// range and a weighted index, drawn with UnityEngine.Random.
using System;
using System.Collections.Generic;

public static class RandomFromDistribution
{
    public enum ConfidenceLevel_e { _80, _90, _95, _98, _99, _998, _999 }

    // Two-sided z-scores of the confidence levels, in enum order.
    private static readonly float[] zScores = { 1.28f, 1.645f, 1.96f, 2.33f, 2.575f, 3.08f, 3.27f };

    /// <summary>A normal sample centred in [min, max] whose confidence interval spans the range, redrawn until inside it.</summary>
    public static float RandomRangeNormalDistribution(float min, float max, ConfidenceLevel_e confidence_level_cutoff)
    {
        if (max <= min)
            return min;
        float mean = (min + max) / 2f;
        float sigma = (max - mean) / zScores[(int)confidence_level_cutoff];
        float sample;
        do
        {
            // Box-Muller transform
            double u1 = 1.0 - UnityEngine.Random.value * (1.0 - 1e-7);
            double u2 = UnityEngine.Random.value;
            sample = mean + sigma * (float)(Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2));
        } while (sample < min || sample > max);
        return sample;
    }

    /// <summary>An index chosen with probability proportional to its weight.</summary>
    public static int RandomChoiceFollowingDistribution(List<float> probabilities)
    {
        float total = 0f;
        foreach (float p in probabilities)
            total += p;
        float pick = UnityEngine.Random.Range(0f, total);
        for (int i = 0; i < probabilities.Count; i++)
        {
            if (pick < probabilities[i])
                return i;
            pick -= probabilities[i];
        }
        for (int i = probabilities.Count - 1; i >= 0; i--)
            if (probabilities[i] > 0f)
                return i;
        return 0;
    }
}
