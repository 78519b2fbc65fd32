/*
 * A debug MonoBehaviour that, when go is set, builds one fixed item from itemId and measures how
 * ItemGeneratorService.AddSpecialFeature changes its price for employee levels 1, 2 and 3. For
 * each level it applies a feature numberOfIterations times to the same item. It tracks the
 * average, lowest and highest resulting price and an average forging cost, then logs one report
 * per level.
 */
using System;
using UnityEngine;

public class MassiveTreasureItemTest : MonoBehaviour
{
    public bool go;

    public int numberOfIterations = 1000;
    public int itemId = 1;

    // Use this for initialization
    private void Start()
    {
        if (!go)
            return;

        var start = Environment.TickCount;

        Item item = ItemGeneratorService.generateFixedItem(itemId, Quality.GOOD, 0, 0, 0, true, 0);
        // Captured before any feature is added, so this price is the reference for every forging
        // cost computed below.
        var basePrice = item.FinalPrice;

        var employeeLevelsArray = new[] { 1, 2, 3 };
        foreach (int employeeLevel in employeeLevelsArray)
        {
            var counterIterations = 0;

            // Starting at int.MaxValue guarantees the first sample becomes the minimum.
            var minimumTreasurePrice = int.MaxValue;
            string minimumTreasurePriceItemDescription = string.Empty;
            var maximumTreasurePrice = 0;
            string maximumTreasurePriceItemDescription = string.Empty;
            long totalTreasurePrice = 0;
            long totalCostOfForging = 0;

            while (counterIterations < numberOfIterations)
            {
                ItemGeneratorService.AddSpecialFeature(item, employeeLevel);
                totalTreasurePrice += item.FinalPrice;
                if (item.FinalPrice > maximumTreasurePrice)
                {
                    maximumTreasurePrice = item.FinalPrice;
                    maximumTreasurePriceItemDescription = item.ToString();
                }
                if (item.FinalPrice < minimumTreasurePrice)
                {
                    minimumTreasurePrice = item.FinalPrice;
                    minimumTreasurePriceItemDescription = item.ToString();
                }
                // Forging cost is 30% of the price gain, rounded up: a price of 1500 over a base
                // of 1000 costs 150, and a gain of 5 costs 2.
                totalCostOfForging += Mathf.CeilToInt((item.FinalPrice - basePrice) * 0.3f);
                // The same item instance is reused on every pass, so its Context and Personality
                // are cleared before the next feature is added.
                item.Context = null;
                item.Personality = null;
                counterIterations++;
            }

            var logMessage = "Generated " + numberOfIterations + " treasures for item id " + itemId + ", item price " + basePrice + " and employeeLevel " + employeeLevel + "!\n\n";
            logMessage += "Average price of treasures: " + TestUtils.GetAverageString(totalTreasurePrice, numberOfIterations) + "\n";
            logMessage += "Average cost of forging: " + TestUtils.GetAverageString(totalCostOfForging, numberOfIterations) + "\n";
            logMessage += "Lowest treasure price: " + minimumTreasurePrice + ": " + minimumTreasurePriceItemDescription + "\n";
            logMessage += "Highest treasure price: " + maximumTreasurePrice + ": " + maximumTreasurePriceItemDescription + "\n";

            Debug.Log(logMessage);
        }

        Debug.Log("Total time in ms: " + (Environment.TickCount - start));
    }
}
