/*
 * Samples free gift events for every PCLevel value when the go flag is set. For each level it
 * generates numberOfIterations events with ArticleGeneratorService.GenerateFreeGiftEvent. It adds
 * up the prize value by effect, taking cash from EffectValue and item prizes from a fresh item of
 * DirectEventService. Every prize also goes into one price band set by the MassiveItemTest
 * thresholds. Two logs are written per level, a labelled report and a bare list of values with one
 * per line.
 */
using UnityEngine;
using UnityEngine.UI;

public class MassiveFreeGiftTest : MonoBehaviour
{
    public int numberOfIterations=1000;
    public bool go = false;
	
	void Start()
	{
		if (!go)
			return;

		int startTime = System.Environment.TickCount;

        // All counters are declared inside this loop, so each level starts from zero.
        foreach (PCLevel pcLevel in System.Enum.GetValues(typeof(PCLevel)))
        {
            
            var counter = 0;
            var winCashCount = 0;
            // Value totals are long so that the sum of many prices does not wrap as an int total
            // would.
            var winCashValue = 0L;
            var winItemCount = 0;
            var winItemValue = 0L;
            var winRareItemCount = 0;
            var winRareItemValue = 0L;
            var junkPrizeCount = 0;
            var veryCheapPrizeCount = 0;        
            var cheapPrizeCount = 0;        
            var priceyPrizeCount = 0;        
            var expensivePrizeCount = 0;        
            var veryExpensivePrizeCount = 0;        
            var porcoddueExpensivePrizeCount = 0;
            // counter is also the number of events generated for the level.
            while(counter < numberOfIterations){

                // generate a set of free gift
                var result = ArticleGeneratorService.GenerateFreeGiftEvent(0,pcLevel,true);
                counter++;

                switch (result.Effect)
                {
                    case EventEffect.WIN_CASH:
                        winCashCount++;
                        // For cash prizes EffectValue is itself the prize value.
                        var prizeCashValue = result.EffectValue;
                        winCashValue += prizeCashValue;
                        // Bands are checked from lowest to highest and the first threshold not
                        // exceeded wins, with inclusive bounds; a value equal to
                        // VERY_CHEAP_ITEM_THRESHOLD counts as very cheap, and anything above
                        // VERY_EXPENSIVE_ITEM_THRESHOLD goes to the last band.
                        if (prizeCashValue <= MassiveItemTest.JUNK_ITEM_THRESHOLD) junkPrizeCount++;
                        else if (prizeCashValue <= MassiveItemTest.VERY_CHEAP_ITEM_THRESHOLD) veryCheapPrizeCount++;
                        else if (prizeCashValue <= MassiveItemTest.CHEAP_ITEM_THRESHOLD) cheapPrizeCount++;
                        else if (prizeCashValue <= MassiveItemTest.PRICEY_ITEM_THRESHOLD) priceyPrizeCount++;
                        else if (prizeCashValue <= MassiveItemTest.EXPENSIVE_ITEM_THRESHOLD) expensivePrizeCount++;
                        else if (prizeCashValue <= MassiveItemTest.VERY_EXPENSIVE_ITEM_THRESHOLD) veryExpensivePrizeCount++;
                        else porcoddueExpensivePrizeCount++;
                        break;
                    case EventEffect.WIN_ITEM:
                        winItemCount++;
                        // The item is generated independently of the event, using only the level;
                        // its FinalPrice is the value used.
                        Item itemPrize = DirectEventService.GenerateNewWinItem(pcLevel);
                        if (itemPrize == null) {
                            throw new UnityException("Porcoddue test con un item null!");
                        }
                        var prizeItemValue = itemPrize.FinalPrice;
                        winItemValue += prizeItemValue;

                        if (prizeItemValue <= MassiveItemTest.JUNK_ITEM_THRESHOLD) junkPrizeCount++;
                        else if (prizeItemValue <= MassiveItemTest.VERY_CHEAP_ITEM_THRESHOLD) veryCheapPrizeCount++;
                        else if (prizeItemValue <= MassiveItemTest.CHEAP_ITEM_THRESHOLD) cheapPrizeCount++;
                        else if (prizeItemValue <= MassiveItemTest.PRICEY_ITEM_THRESHOLD) priceyPrizeCount++;
                        else if (prizeItemValue <= MassiveItemTest.EXPENSIVE_ITEM_THRESHOLD) expensivePrizeCount++;
                        else if (prizeItemValue <= MassiveItemTest.VERY_EXPENSIVE_ITEM_THRESHOLD) veryExpensivePrizeCount++;
                        else porcoddueExpensivePrizeCount++;
                        break;
                    case EventEffect.WIN_RARE_ITEM:
                        winRareItemCount++;

                        Item rareItemPrize = DirectEventService.GenerateNewWinRareItem(pcLevel);
                        if (rareItemPrize == null) {
                            throw new UnityException("Porcoddue test con un rare item null!");
                        }
                        
                        var rareItemPrizeValue = rareItemPrize.FinalPrice;
                        winRareItemValue += rareItemPrizeValue;

                        if (rareItemPrizeValue <= MassiveItemTest.JUNK_ITEM_THRESHOLD) junkPrizeCount++;
                        else if (rareItemPrizeValue <= MassiveItemTest.VERY_CHEAP_ITEM_THRESHOLD) veryCheapPrizeCount++;
                        else if (rareItemPrizeValue <= MassiveItemTest.CHEAP_ITEM_THRESHOLD) cheapPrizeCount++;
                        else if (rareItemPrizeValue <= MassiveItemTest.PRICEY_ITEM_THRESHOLD) priceyPrizeCount++;
                        else if (rareItemPrizeValue <= MassiveItemTest.EXPENSIVE_ITEM_THRESHOLD) expensivePrizeCount++;
                        else if (rareItemPrizeValue <= MassiveItemTest.VERY_EXPENSIVE_ITEM_THRESHOLD) veryExpensivePrizeCount++;
                        else porcoddueExpensivePrizeCount++;
                        
                        break;
                    // Any other effect stops the whole test.
                    default:
                        throw new UnityException("Unknown FreeGift Effect " + result.Effect);
                }

            }

            // log results
            string debugString = "Generated " + counter + " free gift for progressionLevel " + pcLevel.ToString() + " ("+(int)pcLevel+")!\n\n";

            // The overall average divides the value of all three kinds by every event, while the
            // per-kind averages below divide by that kind's count only.
            debugString += "averagePrizeValueWon " + Mathf.RoundToInt(TestUtils.GetAverage(winCashValue+winItemValue+winRareItemValue, counter))	+ "\n";;
            debugString += "winCashEvent " + winCashCount + " - ( " + TestUtils.GetPercentage(winCashCount, counter) + " )\n";
            debugString += "averageCashWon " + Mathf.RoundToInt(TestUtils.GetAverage(winCashValue, winCashCount)) + "\n";
            debugString += "winItemEvent " + winItemCount + " - ( " + TestUtils.GetPercentage(winItemCount, counter) + " )\n";
            debugString += "averageItemCashWon " + Mathf.RoundToInt(TestUtils.GetAverage(winItemValue, winItemCount)) + "\n";
            debugString += "percentageOfWinRareItemEvent " + winRareItemCount + " - ( " + TestUtils.GetPercentage(winRareItemCount, counter) + " )\n";
            debugString += "averageRareItemCashWon " + Mathf.RoundToInt(TestUtils.GetAverage(winRareItemValue, winRareItemCount)) + "\n";
            debugString += "junkPrizeCount " + junkPrizeCount + " - ( " + TestUtils.GetPercentage(junkPrizeCount, counter) + " )\n";
            debugString += "veryCheapPrizeCount " + veryCheapPrizeCount + " - ( " + TestUtils.GetPercentage(veryCheapPrizeCount, counter) + " )\n";        
            debugString += "cheapPrizeCount " + cheapPrizeCount + " - ( " + TestUtils.GetPercentage(cheapPrizeCount, counter) + " )\n";        
            debugString += "priceyPrizeCount " + priceyPrizeCount + " - ( " + TestUtils.GetPercentage(priceyPrizeCount, counter) + " )\n";        
            debugString += "expensivePrizeCount " + expensivePrizeCount + " - ( " + TestUtils.GetPercentage(expensivePrizeCount, counter) + " )\n";        
            debugString += "veryExpensivePrizeCount " + veryExpensivePrizeCount + " - ( " + TestUtils.GetPercentage(veryExpensivePrizeCount, counter) + " )\n";        
            debugString += "porcoddueExpensivePrizeCount " + porcoddueExpensivePrizeCount + " - ( " + TestUtils.GetPercentage(porcoddueExpensivePrizeCount, counter) + " )\n\n";        

            Debug.Log(debugString);

            // Same figures in a fixed order, one per line, without labels; the band lines give the
            // count and then its percentage.
            string excelString = TestUtils.GetAverageString(winCashValue+winItemValue+winRareItemValue, counter) + "\n";
            excelString += TestUtils.GetPercentage(winCashCount, counter) + "\n"; 
            excelString += TestUtils.GetAverageString(winCashValue, winCashCount) + "\n"; 
            excelString += TestUtils.GetPercentage(winItemCount, counter) + "\n"; 
            excelString += TestUtils.GetAverageString(winItemValue, winItemCount) + "\n"; 
            excelString += TestUtils.GetPercentage(winRareItemCount, counter) + "\n"; 
            excelString += TestUtils.GetAverageString(winRareItemValue, winRareItemCount) + "\n"; 
            excelString += junkPrizeCount + "\n"; 
            // Band percentages here use numberOfIterations, which is equal to counter once the
            // loop has finished.
            excelString += TestUtils.GetPercentage(junkPrizeCount, numberOfIterations) + "\n";
            excelString += veryCheapPrizeCount + "\n";
            excelString += TestUtils.GetPercentage(veryCheapPrizeCount, numberOfIterations) + "\n"; 
            excelString += cheapPrizeCount + "\n";
            excelString += TestUtils.GetPercentage(cheapPrizeCount, numberOfIterations) + "\n"; 
            excelString += priceyPrizeCount + "\n";
            excelString += TestUtils.GetPercentage(priceyPrizeCount, numberOfIterations) + "\n"; 
            excelString += expensivePrizeCount + "\n";
            excelString += TestUtils.GetPercentage(expensivePrizeCount, numberOfIterations) + "\n"; 
            excelString += veryExpensivePrizeCount + "\n";
            excelString += TestUtils.GetPercentage(veryExpensivePrizeCount, numberOfIterations) + "\n"; 
            excelString += porcoddueExpensivePrizeCount + "\n"; 
            excelString += TestUtils.GetPercentage(porcoddueExpensivePrizeCount, numberOfIterations) + "\n"; 
        
            Debug.Log(excelString);
    
        }


        //end
        Debug.Log("Total time in ms: " + (System.Environment.TickCount - startTime));
    
    }



}
