/*
 * Simulates numberOfIterations auctions for each progression level above NOVICE and logs price and
 * bid statistics for each level. Each auction generates an item and an NPC, then asks
 * AuctionPageManager for the starting bid, the NPC's max bid and each next bid. It steps the bid
 * up until it passes the NPC's max, and that bid is the price paid. The totals are reset per level
 * and printed twice: once as a labelled report and once as bare values, one per line. The
 * competence passed to the price estimate starts at STARTING_COMPETENCE and rises by one per level
 * processed.
 */
#pragma warning disable 0219
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class MassiveAuctionTest : MonoBehaviour
{
    public bool go;
    /// <summary>
    /// Auctions simulated per level. It is also the divisor for several of the percentages logged
    /// below.
    /// </summary>
    public int numberOfIterations = 1000;
    /// <summary>
    /// Competence used for the first level processed; each later level uses one more.
    /// </summary>
    public int STARTING_COMPETENCE = 3;
    /// <summary>
    /// A paid-to-FinalPrice percentage at or below this counts as below the low threshold. At or
    /// above the high threshold it counts as above. Anything strictly between counts as between.
    /// </summary>
    public int PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD = 90;
    public int PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD = 110;
    /// <summary>
    /// When false, one extra bid step is taken past the first bid above the NPC's max.
    /// </summary>
    public bool CONSIDER_MAX_BID = true;
    /// <summary>
    /// Auctions with this many bids or fewer, the limit included, are counted as low-bid auctions.
    /// </summary>
    public int LOW_NUMBER_OF_BID_THRESHOLD = 3;

	// Use this for initialization
	void Start ()
    {
        if (!go)
            return;

        // Local copy, so the inspector value is left unchanged while the counter rises per level.
        int competenceFixed = STARTING_COMPETENCE;
        int currentTime = System.Environment.TickCount;
        
        // for each progression level
        foreach (PCLevel progressionLevel in Enum.GetValues(typeof(PCLevel)))
        {
            if (progressionLevel <= PCLevel.NOVICE)
                continue;

            // STATS
            // professionalism based
            int actualNumberOfItem = 0;
            // Counts auctions whose estimated price is non-zero. It is logged as
            // numberOfEstimatedItem.
            int actualNumberOfItemPaidFinalPrice = 0;
            int totalCost = 0;
            // Starts at Int32.MaxValue so the first auction always sets it. minPricePaid and
            // minimumPercentagePerItem use the same start. The max trackers start at 0 instead.
            int lowestNumberOfBids = Int32.MaxValue;
            // Info strings keep the details of the auction that first reached the current extreme.
            // Comparisons are strict, so a later tie does not replace it.
            string lowestNumberOfBidsInfo = string.Empty;
            int highestNumberOfBids = 0;
            string highestNumberOfBidsInfo = string.Empty;
            int lowNumberOfBidsOccurrencies = 0;
            int rarityCommonCount = 0;
            int rarityUncommonCount = 0;
            int rarityRareCount = 0;
            int rarityEpicCount = 0;
            int rarityLegendaryCount = 0;
            int rarityMythicCount = 0;
            long totalCommonCost = 0;
            long totalUncommonCost = 0;
            long totalRareCost = 0;
            long totalEpicCost = 0;
            long totalLegendaryCost = 0;
            long totalMythicCost = 0;
            long totalPaidResults = 0;
            long totalEstimatedCosts = 0;
            int itemJunkCount = 0;
            int itemVeryCheapCount = 0;
            int itemCheapCount = 0;
            int itemPriceyCount = 0;
            int itemExpensiveCount = 0;
            int itemVeryExpensiveCount = 0;
            int itemPorcoddueExpensiveCount = 0;
            int minPricePaid = Int32.MaxValue;
            int maxPricePaid = 0;

            // price per item based
            int minimumPercentagePerItem = Int32.MaxValue;
            string minimumPercentagePerItemInfo = string.Empty;
            int maximumPercentagePerItem = 0;
            string maximumPercentagePerItemInfo = string.Empty;
            int percentagePricePerItemBelowLowThresholdOccurrencies = 0;
            int percentagePricePerItemBetweenThresholdsOccurrencies = 0;
            int percentagePricePerItemAboveHighThresholdOccurrencies = 0;
            long totalPriceBelowThreshold = 0;
            long estimatedPriceBelowThreshold = 0;
            int countPercentagePricePerItemBelowThreshold = 0;

            // actualNumberOfItem is incremented at the top of the body, so it ends equal to
            // numberOfIterations for any positive setting.
            while (actualNumberOfItem < numberOfIterations)
            {
                actualNumberOfItem++;

                Item item = AuctionBuyMainPageManager.GenerateNewAuctionItem(progressionLevel);

                // A null item or NPC throws and aborts the whole run, including the levels not yet
                // processed.
                if (item == null)
                    throw new UnityException("Porcoddue test con un item null!");

                NPC newAuctionNPC = AuctionBuyMainPageManager.GenerateNewAuctionNPC(progressionLevel, item);

                if (newAuctionNPC == null)
                    throw new UnityException("Porcoddue test con newAuctionNPC null!");

                // Uses competenceFixed, so the estimate for each level reflects that level's
                // competence.
                int estimatedPrice = PCManager.Instance.EstimatePriceForItem(item, competenceFixed, true);
                // The NPC's ceiling is taken from the NPC's FinalPrice, while the opening bid is
                // taken from its item's FinalPrice.
                int maxBid = AuctionPageManager.GetNpcMaxBid(newAuctionNPC.FinalPrice);
                int startingBid = AuctionPageManager.GetStartingBid(newAuctionNPC.Item.FinalPrice);

                // The starting bid counts as the first bid.
                int numberOfBids = 1;
                int bidPriceNumberOfBids = startingBid;
                // Steps up while the bid is still within the NPC's max, so the loop ends on the
                // first bid above it. Example: start 100, max 150, next bids 120, 140, 160 gives 4
                // bids and a price of 160. If the start already exceeds the max, it stays at 1 bid
                // at the start price.
                while (bidPriceNumberOfBids <= maxBid)
                {
                    numberOfBids++;
                    bidPriceNumberOfBids = AuctionPageManager.GetNextBid(bidPriceNumberOfBids);
                }

                // The extra step adds one to the bid count and moves the price one more GetNextBid
                // above the stop point.
                if (!CONSIDER_MAX_BID)
                {
                    numberOfBids++;
                    bidPriceNumberOfBids = AuctionPageManager.GetNextBid(bidPriceNumberOfBids);
                }

                int pricePayed = bidPriceNumberOfBids;

                if (estimatedPrice != 0)
                    actualNumberOfItemPaidFinalPrice++;

                // Sums bid counts, not prices. It is averaged later as averageNumberOfBids.
                totalCost += numberOfBids;

                if (numberOfBids < lowestNumberOfBids)
                {
                    lowestNumberOfBids = numberOfBids;
                    lowestNumberOfBidsInfo = "lowestNumberOfBids " + numberOfBids + " - startingBid " + startingBid + " - maxBid " + maxBid + " - pricePaid " + pricePayed + " - finalPrice " + item.FinalPrice + "\n";
                }
                if (numberOfBids > highestNumberOfBids)
                {
                    highestNumberOfBids = numberOfBids;
                    highestNumberOfBidsInfo = "highestNumberOfBids " + numberOfBids + " - startingBid " + startingBid + " - maxBid " + maxBid + " - pricePaid " + pricePayed + " - finalPrice " + item.FinalPrice + "\n";
                }

                if (numberOfBids <= LOW_NUMBER_OF_BID_THRESHOLD)
                    lowNumberOfBidsOccurrencies++;

                // Rarity buckets count items and sum the price paid, so each rarity's average
                // price can be derived from its own count.
                switch (item.FinalRarity)
                {
                    case Rarity.COMMON:
                        rarityCommonCount++;
                        totalCommonCost += pricePayed;
                        break;
                    case Rarity.UNCOMMON:
                        rarityUncommonCount++;
                        totalUncommonCost += pricePayed;
                        break;
                    case Rarity.RARE:
                        rarityRareCount++;
                        totalRareCost += pricePayed;
                        break;
                    case Rarity.EPIC:
                        rarityEpicCount++;
                        totalEpicCost += pricePayed;
                        break;
                    case Rarity.LEGENDARY:
                        rarityLegendaryCount++;
                        totalLegendaryCost += pricePayed;
                        break;
                    case Rarity.MYTHIC:
                        rarityMythicCount++;
                        totalMythicCost += pricePayed;
                        break;
                    default:
                        // An unknown rarity throws, which ends the whole run rather than skipping
                        // the item.
                        throw new UnityException("Don't know what to do with rarity " + item.FinalRarity);
                }

                totalPaidResults += pricePayed;
                // Sums each item's FinalPrice, not estimatedPrice. It is the base for the overall
                // paid percentage.
                totalEstimatedCosts += item.FinalPrice;

                // Bands are tested in order and the first threshold the price does not exceed
                // wins. A price above every threshold lands in the last bucket.
                if (pricePayed <= MassiveItemTest.JUNK_ITEM_THRESHOLD)
                    itemJunkCount++;
                else if (pricePayed <= MassiveItemTest.VERY_CHEAP_ITEM_THRESHOLD)
                    itemVeryCheapCount++;
                else if (pricePayed <= MassiveItemTest.CHEAP_ITEM_THRESHOLD)
                    itemCheapCount++;
                else if (pricePayed <= MassiveItemTest.PRICEY_ITEM_THRESHOLD)
                    itemPriceyCount++;
                else if (pricePayed <= MassiveItemTest.EXPENSIVE_ITEM_THRESHOLD)
                    itemExpensiveCount++;
                else if (pricePayed <= MassiveItemTest.VERY_EXPENSIVE_ITEM_THRESHOLD)
                    itemVeryExpensiveCount++;
                else
                    itemPorcoddueExpensiveCount++;

                if (pricePayed < minPricePaid)
                    minPricePaid = pricePayed;
                if (pricePayed > maxPricePaid)
                    maxPricePaid = pricePayed;

                // Price paid as a percent of FinalPrice, rounded up. For example, 160 paid on a
                // FinalPrice of 150 is 106.67, which gives 107. With the default 90 and 110
                // thresholds, that falls between them.
                int percentagePricePerItem = Mathf.CeilToInt(pricePayed * 100f / item.FinalPrice);

                if (percentagePricePerItem < minimumPercentagePerItem)
                {
                    minimumPercentagePerItem = percentagePricePerItem;
                    minimumPercentagePerItemInfo = "minimumPercentagePerItem " + percentagePricePerItem + " - numberOfBids " + numberOfBids + " - startingBid " + startingBid + " - maxBid " + maxBid + " - pricePaid " + pricePayed + " - finalPrice " + item.FinalPrice + "\n";
                }
                if (percentagePricePerItem > maximumPercentagePerItem)
                {
                    maximumPercentagePerItem = percentagePricePerItem;
                    maximumPercentagePerItemInfo = "maximumPercentagePerItem " + percentagePricePerItem + " - numberOfBids " + numberOfBids + " - startingBid " + startingBid + " - maxBid " + maxBid + " - pricePaid " + pricePayed + " - finalPrice " + item.FinalPrice + "\n";
                }

                // Only below-threshold auctions add their paid and FinalPrice amounts to separate
                // sums. This gives a price-weighted percentage for that group alone.
                if (percentagePricePerItem <= PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD)
                {
                    percentagePricePerItemBelowLowThresholdOccurrencies++;
                    totalPriceBelowThreshold += pricePayed;
                    estimatedPriceBelowThreshold += item.FinalPrice;
                    countPercentagePricePerItemBelowThreshold++;
                }
                else if (percentagePricePerItem >= PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD)
                    percentagePricePerItemAboveHighThresholdOccurrencies++;
                else
                    percentagePricePerItemBetweenThresholdsOccurrencies++;
            }

            #region LOGGING

            // LOG
            string complexLog = "Generated " + actualNumberOfItem + " auctions for progressionLevel " + progressionLevel.ToString() + " (" + (int)progressionLevel + "), competence " + competenceFixed + ", low threshold " + PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD + ", high threshold " + PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD + " and considerMaxBid " + CONSIDER_MAX_BID + "!\n\n";

            // GetPercentage relates each count to a total. Most calls use actualNumberOfItem, and
            // some use numberOfIterations; both equal the number of auctions run for a positive
            // setting.
            complexLog += "numberOfEstimatedItem " + actualNumberOfItemPaidFinalPrice + " - ( " + actualNumberOfItemPaidFinalPrice.GetPercentage(actualNumberOfItem) + " )\n";
            // GetAverage's result is rounded to a whole number before logging.
            complexLog += "averageNumberOfBids " + Mathf.RoundToInt(totalCost.GetAverage(actualNumberOfItem, false)) + "\n";
            complexLog += lowestNumberOfBidsInfo;
            complexLog += highestNumberOfBidsInfo;
            complexLog += "lowNumberOfBidsOccurrencies " + lowNumberOfBidsOccurrencies + " - ( " + lowNumberOfBidsOccurrencies.GetPercentage(actualNumberOfItem) + " )\n\n";

            complexLog += "minimumPricePaid " + minPricePaid + "\n";
            complexLog += "maximumPricePaid " + maxPricePaid + "\n";
            complexLog += "averagePricePaid " + Mathf.RoundToInt(totalPaidResults.GetAverage(actualNumberOfItem, false)) + "\n";

            // LOG
            complexLog += minimumPercentagePerItemInfo;
            complexLog += maximumPercentagePerItemInfo;
            // This is total paid over total FinalPrice, so costly items weigh more than in a plain
            // mean of the per-item percentages.
            complexLog += "averagePercentagePricePerItem " + totalPaidResults.GetPercentage(totalEstimatedCosts) + "\n";
            complexLog += "averagePercentagePricePerItemBelowThreshold " + totalPriceBelowThreshold.GetPercentage(estimatedPriceBelowThreshold) + "\n";
            complexLog += "percentagePricePerItemBelowLowThresholdOccurrencies " + percentagePricePerItemBelowLowThresholdOccurrencies + " ( " + percentagePricePerItemBelowLowThresholdOccurrencies.GetPercentage(actualNumberOfItem) + " )\n";
            complexLog += "percentagePricePerItemBetweenThresholdsOccurrencies " + percentagePricePerItemBetweenThresholdsOccurrencies + " ( " + percentagePricePerItemBetweenThresholdsOccurrencies.GetPercentage(actualNumberOfItem) + " )\n";
            complexLog += "percentagePricePerItemAboveHighThresholdOccurrencies " + percentagePricePerItemAboveHighThresholdOccurrencies + " ( " + percentagePricePerItemAboveHighThresholdOccurrencies.GetPercentage(actualNumberOfItem) + " )\n\n";

            // GetAverageString handles each rarity's average, and a rarity may have a count of
            // zero.
            complexLog += "commonItemCount " + rarityCommonCount + " - ( " + rarityCommonCount.GetPercentage(actualNumberOfItem) + " ) - averageCommonPrice " + totalCommonCost.GetAverageString(rarityCommonCount) + "\n";
            complexLog += "uncommonItemCount " + rarityUncommonCount + " - ( " + rarityUncommonCount.GetPercentage(actualNumberOfItem) + " ) - averageUncommonPrice " + totalUncommonCost.GetAverageString(rarityUncommonCount) + "\n";
            complexLog += "rareItemCount " + rarityRareCount + " - ( " + rarityRareCount.GetPercentage(actualNumberOfItem) + " ) - averageRarePrice " + totalRareCost.GetAverageString(rarityRareCount) + "\n";
            complexLog += "epicItemCount " + rarityEpicCount + " - ( " + rarityEpicCount.GetPercentage(numberOfIterations) + " ) - averageEpicPrice " + totalEpicCost.GetAverageString(rarityEpicCount) + "\n";
            complexLog += "legendaryItemCount " + rarityLegendaryCount + " - ( " + rarityLegendaryCount.GetPercentage(actualNumberOfItem) + " ) - averageLegendaryPrice " + totalLegendaryCost.GetAverageString(rarityLegendaryCount) + "\n";
            complexLog += "mythicItemCount " + rarityMythicCount + " - ( " + rarityMythicCount.GetPercentage(actualNumberOfItem) + " ) - averageMythicPrice " + totalMythicCost.GetAverageString(rarityMythicCount) + "\n\n";

            complexLog += "junkItemCount " + itemJunkCount + " - ( " + itemJunkCount.GetPercentage(actualNumberOfItem) + " )\n";
            complexLog += "veryCheapItemCount " + itemVeryCheapCount + " - ( " + itemVeryCheapCount.GetPercentage(actualNumberOfItem) + " )\n";
            complexLog += "cheapItemCount " + itemCheapCount + " - ( " + itemCheapCount.GetPercentage(actualNumberOfItem) + " )\n";
            complexLog += "priceyItemCount " + itemPriceyCount + " - ( " + itemPriceyCount.GetPercentage(actualNumberOfItem) + " )\n";
            complexLog += "expensiveItemCount " + itemExpensiveCount + " - ( " + itemExpensiveCount.GetPercentage(actualNumberOfItem) + " )\n";
            complexLog += "veryExpensiveItemCount " + itemVeryExpensiveCount + " - ( " + itemVeryExpensiveCount.GetPercentage(actualNumberOfItem) + " )\n";
            complexLog += "porcoddueExpensiveItemCount " + itemPorcoddueExpensiveCount + " - ( " + itemPorcoddueExpensiveCount.GetPercentage(actualNumberOfItem) + " )\n\n";

            // One Debug.Log per report keeps each level's figures together in the console.
            Debug.Log(complexLog);

            // simple
            string simpleLog = actualNumberOfItemPaidFinalPrice.GetPercentage(actualNumberOfItem) + "\n";
            // The simple log has no labels. The line order is the only way to tell which figure is
            // which, so inserting or moving a line shifts every figure after it.
            simpleLog += Mathf.RoundToInt(totalCost.GetAverage(actualNumberOfItem, false)) + "\n";
            simpleLog += lowNumberOfBidsOccurrencies.GetPercentage(actualNumberOfItem) + "\n";

            simpleLog += minPricePaid + "\n";
            simpleLog += maxPricePaid + "\n";
            simpleLog += Mathf.RoundToInt(totalPaidResults.GetAverage(actualNumberOfItem, false)) + "\n";
            simpleLog += totalPaidResults.GetPercentage(totalEstimatedCosts) + "\n";
            simpleLog += totalPriceBelowThreshold.GetPercentage(estimatedPriceBelowThreshold) + "\n";
            simpleLog += percentagePricePerItemBelowLowThresholdOccurrencies.GetPercentage(actualNumberOfItem) + "\n";
            simpleLog += percentagePricePerItemBetweenThresholdsOccurrencies.GetPercentage(actualNumberOfItem) + "\n";
            simpleLog += percentagePricePerItemAboveHighThresholdOccurrencies.GetPercentage(actualNumberOfItem) + "\n";

            // Each rarity and price band prints count, percentage and, for rarities, average
            // price, in the same order as the labelled report.
            simpleLog += rarityCommonCount + "\n";
            simpleLog += rarityCommonCount.GetPercentage(numberOfIterations) + "\n";
            simpleLog += totalCommonCost.GetAverageString(rarityCommonCount) + "\n";
            simpleLog += rarityUncommonCount + "\n";
            simpleLog += rarityUncommonCount.GetPercentage(numberOfIterations) + "\n";
            simpleLog += totalUncommonCost.GetAverageString(rarityUncommonCount) + "\n";
            simpleLog += rarityRareCount + "\n";
            simpleLog += rarityRareCount.GetPercentage(numberOfIterations) + "\n";
            simpleLog += totalRareCost.GetAverageString(rarityRareCount) + "\n";
            simpleLog += rarityEpicCount + "\n";
            simpleLog += rarityEpicCount.GetPercentage(numberOfIterations) + "\n";
            simpleLog += totalEpicCost.GetAverageString(rarityEpicCount) + "\n";
            simpleLog += rarityLegendaryCount + "\n";
            simpleLog += rarityLegendaryCount.GetPercentage(numberOfIterations) + "\n";
            simpleLog += totalLegendaryCost.GetAverageString(rarityLegendaryCount) + "\n";
            simpleLog += rarityMythicCount + "\n";
            simpleLog += rarityMythicCount.GetPercentage(numberOfIterations) + "\n";
            simpleLog += totalMythicCost.GetAverageString(rarityMythicCount) + "\n";

            simpleLog += itemJunkCount + "\n";
            simpleLog += itemJunkCount.GetPercentage(numberOfIterations) + "\n";
            simpleLog += itemVeryCheapCount + "\n";
            simpleLog += itemVeryCheapCount.GetPercentage(numberOfIterations) + "\n";
            simpleLog += itemCheapCount + "\n";
            simpleLog += itemCheapCount.GetPercentage(numberOfIterations) + "\n";
            simpleLog += itemPriceyCount + "\n";
            simpleLog += itemPriceyCount.GetPercentage(numberOfIterations) + "\n";
            simpleLog += itemExpensiveCount + "\n";
            simpleLog += itemExpensiveCount.GetPercentage(numberOfIterations) + "\n";
            simpleLog += itemVeryExpensiveCount + "\n";
            simpleLog += itemVeryExpensiveCount.GetPercentage(numberOfIterations) + "\n";
            simpleLog += itemPorcoddueExpensiveCount + "\n";
            simpleLog += itemPorcoddueExpensiveCount.GetPercentage(numberOfIterations) + "\n";

            Debug.Log(simpleLog);

            #endregion

            // Raised only after the level's logs, so the values logged match the competence used
            // for that level.
            competenceFixed++;
        }

        // Covers every level, including all logging.
        Debug.Log("Total time in ms: " + (System.Environment.TickCount - currentTime));
    }

}
