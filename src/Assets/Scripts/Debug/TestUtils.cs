/*
 * Extension helpers that turn counts and sums into the averages and percentage strings the debug
 * tests log.
 */
using UnityEngine;

public static class TestUtils
{
    public static string GetAverageString(this long totalSumOfOccurrencies, int totalNumberOfEntries)
    {
        return string.Empty + GetAverage(totalSumOfOccurrencies, totalNumberOfEntries, true);
    }

    /// <summary>
    /// Zero entries return 0 when the sum is also 0 and throw otherwise. Rounded mode gives a whole
    /// number, so 10 over 3 is 3 rather than 3.3333333.
    /// </summary>
    public static float GetAverage(this long totalSumOfOccurrencies, int totalNumberOfEntries, bool rounded = false)
    {
        if (totalNumberOfEntries == 0)
        {
            if (totalSumOfOccurrencies != 0)
            {
                throw new UnityException("Average error");
            }
            return 0;
        }
        if (rounded)
        {
            return Mathf.RoundToInt((float)totalSumOfOccurrencies / totalNumberOfEntries);
        }
        return (float)totalSumOfOccurrencies / totalNumberOfEntries;
    }

    public static float GetAverage(this int totalSumOfOccurrencies, int totalNumberOfEntries, bool rounded = false)
    {
        return GetAverage((long)totalSumOfOccurrencies, totalNumberOfEntries, rounded);
    }

    /// <summary>
    /// Float division keeps fractions, so 25 of 1000 gives 2.5%; a zero total yields NaN or
    /// Infinity instead of an exception.
    /// </summary>
    public static string GetPercentage(this int occurrencies, int totalNumberOfEntries)
    {
        return string.Empty + ((float)occurrencies / totalNumberOfEntries * 100) + "%";
    }

    public static string GetPercentage(this long occurrencies, long totalNumberOfEntries)
    {
        return string.Empty + ((float)occurrencies / totalNumberOfEntries * 100) + "%";
    }
}
