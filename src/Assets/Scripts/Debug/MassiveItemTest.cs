/*
 * A debug MonoBehaviour that, when its go flag is set, generates numberOfIterations random items
 * for every PCLevel value in turn and logs statistics about them. For each level it draws items
 * from ItemGeneratorService and tallies authenticity, age band by Dating, rarity with per-rarity
 * price totals, price band, number of special features, and the cheapest and dearest item. It then
 * writes two logs: a labelled report, and the same figures one per line. All counters are locals
 * reset for each level; only numberOfRealItem is a field, and it is also reset per level. A final
 * log gives the elapsed time over all levels.
 */
using System;
using UnityEngine;

public class MassiveItemTest : MonoBehaviour
{
    /// <summary>
    /// Dating thresholds are checked from the highest down, and an item lands in the first band
    /// whose lower bound its Dating reaches: 1850 counts as in1800, 1900 as modern and 999 as
    /// ancient.
    /// </summary>
    private static int MODERN_ITEM_THRESHOLD = 1900;
    private static int IN_1800_ITEM_THRESHOLD = 1800;
    private static int IN_1600_ITEM_THRESHOLD = 1600;
    private static int IN_1000_ITEM_THRESHOLD = 1000;

    /// <summary>
    /// Price thresholds are inclusive upper bounds checked from the lowest up: a price of 5000
    /// counts as very cheap, 5001 as cheap, and anything above VERY_EXPENSIVE_ITEM_THRESHOLD goes
    /// to porcoddueExpensiveItemCount. Being public static, they can be read or reassigned from
    /// other code.
    /// </summary>
    public static int JUNK_ITEM_THRESHOLD = 1000;
    public static int VERY_CHEAP_ITEM_THRESHOLD = 5000;
    public static int CHEAP_ITEM_THRESHOLD = 20000;
    public static int PRICEY_ITEM_THRESHOLD = 100000;
    public static int EXPENSIVE_ITEM_THRESHOLD = 1000000;
    public static int VERY_EXPENSIVE_ITEM_THRESHOLD = 10000000;

    /// <summary>
    /// Nothing runs unless this is set before Start; numberOfIterations is the sample size per
    /// level and the denominator of every percentage.
    /// </summary>
    public bool go;
    public int numberOfIterations = 1000;

    /// <summary>
    /// Starts each level at numberOfIterations and drops by one per counterfeit, so after the loop
    /// it equals the count of authentic items.
    /// </summary>
    private int numberOfRealItem;

    // Use this for initialization
    private void Start()
    {
        // The whole test runs synchronously inside Start, within a single frame.
        if (!go)
            return;

        // Environment.TickCount is in milliseconds; the difference taken at the very end spans all
        // levels.
        var start = Environment.TickCount;

        // Enum.GetValues returns the PCLevel members sorted by their underlying values, so the
        // levels are reported in that order.
        var progressionLevels = Enum.GetValues(typeof(PCLevel));
        foreach (PCLevel progressionLevel in progressionLevels)
        {
            numberOfRealItem = numberOfIterations;

            var counter = 0;

            var counterfeitItemCount = 0;
            var modernItemCount = 0;
            var in1800ItemCount = 0;
            var in1600ItemCount = 0;
            var in1000ItemCount = 0;
            var ancientItemCount = 0;

            var commonItemCount = 0;
            var uncommonItemCount = 0;
            var rareItemCount = 0;
            var epicItemCount = 0;
            var legendaryItemCount = 0;
            var mythicItemCount = 0;

            // Price totals are long because a thousand items priced above ten million each already
            // sum past int's limit of about 2.1 billion.
            long totalPriceCommonItemCount = 0;
            long totalPriceuncommonItemCount = 0;
            long totalPriceRareItemCount = 0;
            long totalPriceEpicItemCount = 0;
            long totalPriceLegendaryItemCount = 0;
            long totalPriceMythicItemCount = 0;

            var junkItemCount = 0;
            var veryCheapItemCount = 0;
            var cheapItemCount = 0;
            var priceyItemCount = 0;
            var expensiveItemCount = 0;
            var veryExpensiveItemCount = 0;
            var porcoddueExpensiveItemCount = 0;

            var zeroSpecialFeaturesItemCount = 0;
            var oneSpecialFeaturesItemCount = 0;
            var twoSpecialFeaturesItemCount = 0;

            // A minimumPrice of 0 means nothing is recorded yet, so the first item always sets it;
            // maximumPrice starting at 0 is overtaken by the first positive price.
            string minimumPriceItemDescription = string.Empty;
            int minimumPrice = 0;

            string maximumPriceItemDescription = string.Empty;
            int maximumPrice = 0;

            long totalBaseItemPrice = 0;

            while (counter < numberOfIterations)
            {
                // One fresh item is drawn per pass; a null result stops the whole test with an
                // exception instead of skewing the counts.
                var item = ItemGeneratorService.generateNewItem(progressionLevel);

                if (item == null)
                    throw new UnityException("Porcoddue test con un item null!");

                // counter counts every generated item, counterfeit or not, so the age, rarity,
                // price band and feature groupings below each sum to counter.
                counter++;
                // A counterfeit still passes through every grouping below; only
                // counterfeitItemCount and numberOfRealItem treat it differently.
                if (!item.Authentic)
                {
                    counterfeitItemCount++;
                    numberOfRealItem--;
                }

                if (item.Dating >= MODERN_ITEM_THRESHOLD)
                    modernItemCount++;
                else if (item.Dating >= IN_1800_ITEM_THRESHOLD)
                    in1800ItemCount++;
                else if (item.Dating >= IN_1600_ITEM_THRESHOLD)
                    in1600ItemCount++;
                else if (item.Dating >= IN_1000_ITEM_THRESHOLD)
                    in1000ItemCount++;
                else
                    ancientItemCount++;

                // The same FinalPrice drives the rarity totals, the price band, the overall total
                // and the minimum and maximum.
                int price = item.FinalPrice;
                // FinalRarity chooses both the count and the price total to add to, and those
                // totals feed the per-rarity averages. Any rarity without a case throws, so a new
                // Rarity member needs a case here.
                switch (item.FinalRarity)
                {
                    case Rarity.COMMON:
                        commonItemCount++;
                        totalPriceCommonItemCount += price;
                        break;
                    case Rarity.UNCOMMON:
                        uncommonItemCount++;
                        totalPriceuncommonItemCount += price;
                        break;
                    case Rarity.RARE:
                        rareItemCount++;
                        totalPriceRareItemCount += price;
                        break;
                    case Rarity.EPIC:
                        epicItemCount++;
                        totalPriceEpicItemCount += price;
                        break;
                    case Rarity.LEGENDARY:
                        legendaryItemCount++;
                        totalPriceLegendaryItemCount += price;
                        break;
                    case Rarity.MYTHIC:
                        mythicItemCount++;
                        totalPriceMythicItemCount += price;
                        break;
                    default:
                        throw new UnityException("Don't know what to do with rarity " + item.FinalRarity);
                }

                // The grand total covers every item and yields the overall average price logged
                // below.
                totalBaseItemPrice += price;

                if (price <= JUNK_ITEM_THRESHOLD)
                    junkItemCount++;
                else if (price <= VERY_CHEAP_ITEM_THRESHOLD)
                    veryCheapItemCount++;
                else if (price <= CHEAP_ITEM_THRESHOLD)
                    cheapItemCount++;
                else if (price <= PRICEY_ITEM_THRESHOLD)
                    priceyItemCount++;
                else if (price <= EXPENSIVE_ITEM_THRESHOLD)
                    expensiveItemCount++;
                else if (price <= VERY_EXPENSIVE_ITEM_THRESHOLD)
                    veryExpensiveItemCount++;
                else
                    porcoddueExpensiveItemCount++;

                if (item.HasPersonality && item.HasContext)
                    twoSpecialFeaturesItemCount++;
                else if (item.HasPersonality || item.HasContext)
                    oneSpecialFeaturesItemCount++;
                else
                    zeroSpecialFeaturesItemCount++;

                // The strict comparisons keep the first item seen on a tie, so each description
                // belongs to the earliest item generated at that price.
                if (minimumPrice == 0 || price < minimumPrice)
                {
                    minimumPrice = price;
                    minimumPriceItemDescription = item.ToString();
                }

                if (price > maximumPrice)
                {
                    maximumPrice = price;
                    maximumPriceItemDescription = item.ToString();
                }
            }

            // In the labelled report each count is followed by its share of numberOfIterations, so
            // 25 counterfeits in 1000 print 2.5%. Each rarity line also adds its average price
            // rounded to a whole number, or 0 when that rarity never appeared.
            string logMessage = "Generated " + counter + " items for progressionLevel " + progressionLevel.ToString() + " (" + (int)progressionLevel + ")!\n\n";

            logMessage += "counterfeitItemCount " + counterfeitItemCount + " - ( " + TestUtils.GetPercentage(counterfeitItemCount, numberOfIterations) + ")\n\n";

            logMessage += "modernItemCount " + modernItemCount + " - ( " + TestUtils.GetPercentage(modernItemCount, numberOfIterations) + " )\n";
            logMessage += "in1800ItemCount " + in1800ItemCount + " - ( " + TestUtils.GetPercentage(in1800ItemCount, numberOfIterations) + " )\n";
            logMessage += "in1600ItemCount " + in1600ItemCount + " - ( " + TestUtils.GetPercentage(in1600ItemCount, numberOfIterations) + " )\n";
            logMessage += "in1000ItemCount " + in1000ItemCount + " - ( " + TestUtils.GetPercentage(in1000ItemCount, numberOfIterations) + " )\n";
            logMessage += "ancientItemCount " + ancientItemCount + " - ( " + TestUtils.GetPercentage(ancientItemCount, numberOfIterations) + " )\n\n";

            logMessage += "commonItemCount " + commonItemCount + " - ( " + TestUtils.GetPercentage(commonItemCount, numberOfIterations) + " ) - averageCommonPrice " + TestUtils.GetAverageString(totalPriceCommonItemCount, commonItemCount) + "\n";
            logMessage += "uncommonItemCount " + uncommonItemCount + " - ( " + TestUtils.GetPercentage(uncommonItemCount, numberOfIterations) + " ) - averageUncommonPrice " + TestUtils.GetAverageString(totalPriceuncommonItemCount, uncommonItemCount) + "\n";
            logMessage += "rareItemCount " + rareItemCount + " - ( " + TestUtils.GetPercentage(rareItemCount, numberOfIterations) + " ) - averageRarePrice " + TestUtils.GetAverageString(totalPriceRareItemCount, rareItemCount) + "\n";
            logMessage += "epicItemCount " + epicItemCount + " - ( " + TestUtils.GetPercentage(epicItemCount, numberOfIterations) + " ) - averageEpicPrice " + TestUtils.GetAverageString(totalPriceEpicItemCount, epicItemCount) + "\n";
            logMessage += "legendaryItemCount " + legendaryItemCount + " - ( " + TestUtils.GetPercentage(legendaryItemCount, numberOfIterations) + " ) - averageLegendaryPrice " + TestUtils.GetAverageString(totalPriceLegendaryItemCount, legendaryItemCount) + "\n";
            logMessage += "mythicItemCount " + mythicItemCount + " - ( " + TestUtils.GetPercentage(mythicItemCount, numberOfIterations) + " ) - averageMythicPrice " + TestUtils.GetAverageString(totalPriceMythicItemCount, mythicItemCount) + "\n\n";

            logMessage += "junkItemCount " + junkItemCount + " - ( " + TestUtils.GetPercentage(junkItemCount, numberOfIterations) + " )\n";
            logMessage += "veryCheapItemCount " + veryCheapItemCount + " - ( " + TestUtils.GetPercentage(veryCheapItemCount, numberOfIterations) + " )\n";
            logMessage += "cheapItemCount " + cheapItemCount + " - ( " + TestUtils.GetPercentage(cheapItemCount, numberOfIterations) + " )\n";
            logMessage += "priceyItemCount " + priceyItemCount + " - ( " + TestUtils.GetPercentage(priceyItemCount, numberOfIterations) + " )\n";
            logMessage += "expensiveItemCount " + expensiveItemCount + " - ( " + TestUtils.GetPercentage(expensiveItemCount, numberOfIterations) + " )\n";
            logMessage += "veryExpensiveItemCount " + veryExpensiveItemCount + " - ( " + TestUtils.GetPercentage(veryExpensiveItemCount, numberOfIterations) + " )\n";
            logMessage += "porcoddueExpensiveItemCount " + porcoddueExpensiveItemCount + " - ( " + TestUtils.GetPercentage(porcoddueExpensiveItemCount, numberOfIterations) + " )\n\n";

            logMessage += "zeroSpecialFeaturesItemCount " + zeroSpecialFeaturesItemCount + " - ( " + TestUtils.GetPercentage(zeroSpecialFeaturesItemCount, numberOfIterations) + " )\n";
            logMessage += "oneSpecialFeaturesItemCount " + oneSpecialFeaturesItemCount + " - ( " + TestUtils.GetPercentage(oneSpecialFeaturesItemCount, numberOfIterations) + " )\n";
            logMessage += "twoSpecialFeaturesItemCount " + twoSpecialFeaturesItemCount + " - ( " + TestUtils.GetPercentage(twoSpecialFeaturesItemCount, numberOfIterations) + " )\n";

            logMessage += "minimumPrice " + minimumPrice + "\n";
            logMessage += "minimumPriceItemDescription " + minimumPriceItemDescription + "\n";

            logMessage += "maximumPrice " + maximumPrice + "\n";
            logMessage += "maximumPriceItemDescription " + maximumPriceItemDescription + "\n";

            // GetAverage returns the unrounded mean here and Mathf.RoundToInt rounds it, giving a
            // whole-number average over all items.
            logMessage += "averagePrice " + Mathf.RoundToInt(TestUtils.GetAverage(totalBaseItemPrice, counter, false)) + "\n";

            // numberOfRealItem plus counterfeitItemCount equals numberOfIterations.
            logMessage += "numberOfRealItem " + numberOfRealItem + "\n";
            Debug.Log(logMessage);

            // The second log repeats the figures one per line with no labels, in a fixed order.
            // Position is the only way to tell the rows apart, so inserting a stat shifts the
            // meaning of every row after it.
            string excel = counterfeitItemCount + "\n";
            excel += TestUtils.GetPercentage(counterfeitItemCount, numberOfIterations) + "\n";

            excel += modernItemCount + "\n";
            excel += TestUtils.GetPercentage(modernItemCount, numberOfIterations) + "\n";

            excel += in1800ItemCount + "\n";
            excel += TestUtils.GetPercentage(in1800ItemCount, numberOfIterations) + "\n";

            excel += in1600ItemCount + "\n";
            excel += TestUtils.GetPercentage(in1600ItemCount, numberOfIterations) + "\n";

            excel += in1000ItemCount + "\n";
            excel += TestUtils.GetPercentage(in1000ItemCount, numberOfIterations) + "\n";

            excel += ancientItemCount + "\n";
            excel += TestUtils.GetPercentage(ancientItemCount, numberOfIterations) + "\n";

            excel += commonItemCount + "\n";
            excel += TestUtils.GetPercentage(commonItemCount, numberOfIterations) + "\n";
            excel += TestUtils.GetAverageString(totalPriceCommonItemCount, commonItemCount) + "\n";

            excel += uncommonItemCount + "\n";
            excel += TestUtils.GetPercentage(uncommonItemCount, numberOfIterations) + "\n";
            excel += TestUtils.GetAverageString(totalPriceuncommonItemCount, uncommonItemCount) + "\n";

            excel += rareItemCount + "\n";
            excel += TestUtils.GetPercentage(rareItemCount, numberOfIterations) + "\n";
            excel += TestUtils.GetAverageString(totalPriceRareItemCount, rareItemCount) + "\n";

            excel += epicItemCount + "\n";
            excel += TestUtils.GetPercentage(epicItemCount, numberOfIterations) + "\n";
            excel += TestUtils.GetAverageString(totalPriceEpicItemCount, epicItemCount) + "\n";

            excel += legendaryItemCount + "\n";
            excel += TestUtils.GetPercentage(legendaryItemCount, numberOfIterations) + "\n";
            excel += TestUtils.GetAverageString(totalPriceLegendaryItemCount, legendaryItemCount) + "\n";

            excel += mythicItemCount + "\n";
            excel += TestUtils.GetPercentage(mythicItemCount, numberOfIterations) + "\n";
            excel += TestUtils.GetAverageString(totalPriceMythicItemCount, mythicItemCount) + "\n";

            excel += junkItemCount + "\n";
            excel += TestUtils.GetPercentage(junkItemCount, numberOfIterations) + "\n";

            excel += veryCheapItemCount + "\n";
            excel += TestUtils.GetPercentage(veryCheapItemCount, numberOfIterations) + "\n";

            excel += cheapItemCount + "\n";
            excel += TestUtils.GetPercentage(cheapItemCount, numberOfIterations) + "\n";

            excel += priceyItemCount + "\n";
            excel += TestUtils.GetPercentage(priceyItemCount, numberOfIterations) + "\n";

            excel += expensiveItemCount + "\n";
            excel += TestUtils.GetPercentage(expensiveItemCount, numberOfIterations) + "\n";

            excel += veryExpensiveItemCount + "\n";
            excel += TestUtils.GetPercentage(veryExpensiveItemCount, numberOfIterations) + "\n";

            excel += porcoddueExpensiveItemCount + "\n";
            excel += TestUtils.GetPercentage(porcoddueExpensiveItemCount, numberOfIterations) + "\n";

            excel += zeroSpecialFeaturesItemCount + "\n";
            excel += TestUtils.GetPercentage(zeroSpecialFeaturesItemCount, numberOfIterations) + "\n";

            excel += oneSpecialFeaturesItemCount + "\n";
            excel += TestUtils.GetPercentage(oneSpecialFeaturesItemCount, numberOfIterations) + "\n";

            excel += twoSpecialFeaturesItemCount + "\n";
            excel += TestUtils.GetPercentage(twoSpecialFeaturesItemCount, numberOfIterations) + "\n";

            excel += minimumPrice + "\n";
            excel += maximumPrice + "\n";
            excel += Mathf.RoundToInt(TestUtils.GetAverage(totalBaseItemPrice, counter, false)) + "\n";

            excel += numberOfRealItem + "\n";

            Debug.Log(excel);
        }

        // Elapsed milliseconds for all levels together, including the time spent building the log
        // strings.
        Debug.Log("Total time in ms: " + (Environment.TickCount - start));
    }

}
