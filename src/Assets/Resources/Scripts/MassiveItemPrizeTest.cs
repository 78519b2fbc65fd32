/*
 * Compares generated item prices with cash stakes for each PCLevel value when the go flag is set.
 * Each iteration draws one item with maximum rarity RARE and one with rarity from RARE to EPIC.
 * The first is compared with a level cash cap and the second with three times a per-level average
 * price. The RARE-capped items are also grouped in threes against a triple cap. For each
 * comparison the test counts wins and sums the amounts won above the stake and lost below it, then
 * logs a labelled report and a list of values with one per line.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MassiveItemPrizeTest : MonoBehaviour
{
    public int numberOfIterations=1000;
    public bool go = false;
    /// <summary>
    /// Multiplier applied to the per-level average price together with the factor 3.
    /// </summary>
    private const float AVERAGE_INVENTORY_BOOST = 1.1f;
	/// <summary>
	/// Indexed by (int)pcLevel - 1, so the nine entries cover level values 1 to 9; any other level
	/// value throws IndexOutOfRangeException.
	/// </summary>
	private int[] AVERAGE_PRICE_PER_ITEM = {559,2327,6323,12660,22682,43361,72510,114135,176543};

	
	void Start()
	{
		if (!go)
			return;

        // Reset for each level below; as counters they start at numberOfIterations and go down by
        // one for each counterfeit.
        var authenticCount = 0;
        var authenticRareCount = 0;
		int startTime = System.Environment.TickCount;

        // Holds the RARE-capped items until three have been collected.
        var itemStackAcceptableLenght = new List<Item>();

        foreach (PCLevel pcLevel in System.Enum.GetValues(typeof(PCLevel)))
        {
            
            // authenticCount ends as numberOfIterations minus counterfeitCount.
            authenticCount = numberOfIterations;
            authenticRareCount = numberOfIterations;
            var counter = 0;
            var counterfeitCount = 0;
            var counterfeitRareCount = 0;
            // Stake for the single-item comparison, derived by Utils.GetCashByLevel from 1000 for
            // this level.
            var minPrizeCap = Utils.GetCashByLevel(1000,pcLevel);
            var totalValue = 0L;
            var underAverageValue = 0;
            var winningGamblesLevelCashToOne = 0;
            var gamble1toOneValueInTotal = 0L;
            var gamble1toOneValueOutTotal = 0L;
            //groupTest
            var totalGroupValue = 0L;
            var groupUnderAverageValue = 0;
            var winningGamblesThreeToOneRare = 0;
            var gambleThree1toOneValueInTotal = 0L;
            var gambleThree1toOneValueOutTotal = 0L;
            // set to 3 times cash
            var minPrizeCapThree = Utils.GetCashByLevel(3000,pcLevel);
            // aggregated props
            itemStackAcceptableLenght.Clear();
            // These fields track groups of three RARE-capped items, while totalGroupValue and the
            // ThreeToOneRare counters above track the RARE-to-EPIC item.
            var totalGroupOfThreeCount = 0;
            var totalGroupOfThreeValue = 0L;
            var totalGroupOver = 0;
            var totalGroupOverInValue=0L;
            var totalGroupOverOutValue=0L;
            while(counter < numberOfIterations){

                // Drawn from ItemGeneratorService with maximum rarity RARE; it feeds the
                // single-item and group-of-three comparisons.
                var result = ItemGeneratorService.generateNewItemOfMaxRarity(pcLevel,Rarity.RARE);
                // Drawn with rarity from RARE to EPIC; it feeds only the per-level average
                // comparison.
                var resultGroup = ItemGeneratorService.generateNewItemOfMinAndMaxRarity(pcLevel,Rarity.RARE,Rarity.EPIC);

                // A null from either generator stops the whole test.
                if (result == null || resultGroup == null) {
                    throw new UnityException("Porcoddue test con un item null!");
                }

                counter++;
                if (!result.Authentic)
                {
                    counterfeitCount++;
                    authenticCount--;
                }
                if (!resultGroup.Authentic)
                {
                    counterfeitRareCount++;
                    authenticRareCount--;
                }
                // Counterfeit items are still added to the value totals.
                totalValue += result.FinalPrice;
                // Ties count as wins; the won and lost sums keep only the margin from the stake.
                if (result.FinalPrice >= minPrizeCap){
                    winningGamblesLevelCashToOne++;
                    gamble1toOneValueInTotal += result.FinalPrice-minPrizeCap;
                    
                }
                else {
                    gamble1toOneValueOutTotal += minPrizeCap - result.FinalPrice;
                }

                totalGroupValue += resultGroup.FinalPrice;
                // Rounded up to an int; for the first table entry, 559 * 3 * 1.1 = 1844.7, which
                // becomes 1845.
                int averagePriceExtimate = Mathf.CeilToInt(AVERAGE_PRICE_PER_ITEM[(int)pcLevel-1] * 3 * AVERAGE_INVENTORY_BOOST); //average treshold for that progLevel times 3 and an average inventory boost
                if (resultGroup.FinalPrice >= averagePriceExtimate){
                    winningGamblesThreeToOneRare++;
                    gambleThree1toOneValueInTotal += resultGroup.FinalPrice-averagePriceExtimate;
                    
                }
                else {
                    gambleThree1toOneValueOutTotal += averagePriceExtimate - resultGroup.FinalPrice;
                }

                // Items are grouped in order of generation, so each group is three consecutive
                // draws.
                itemStackAcceptableLenght.Add(result);

                // After a group is scored the list is cleared, so groups never overlap; with 1000
                // iterations that gives 333 groups, and the one leftover item is dropped by the
                // Clear at the start of the next level.
                if (itemStackAcceptableLenght.Count == 3) {
                    
                    totalGroupOfThreeCount++;

                    int totalPrice = 0;

                    // calculate item stack
                    foreach (var itemStackPiece in itemStackAcceptableLenght)
                    {
                        totalPrice += itemStackPiece.FinalPrice;
                    }

                    totalGroupOfThreeValue += totalPrice;

                    if (totalPrice >= minPrizeCapThree)
                    {
                        totalGroupOver++;
                        totalGroupOverInValue += totalPrice - minPrizeCapThree;
                    }
                    else
                    {
                        totalGroupOverOutValue +=  minPrizeCapThree - totalPrice;
                    }
                    
                    // Starts the next group of three.
                    itemStackAcceptableLenght.Clear();
                }


            }

            // Loss averages divide by the iterations that did not win, so wins and losses split
            // counter.
            string debugString = "Generated " + counter + " prizes for progressionLevel " + pcLevel.ToString() + " ("+(int)pcLevel+")!\n\n";
            debugString += "counterfeitItemCount " + counterfeitCount + " - ( " + TestUtils.GetPercentage(counterfeitCount, numberOfIterations) + " )\n";
            debugString += "numberOfRealItem " + authenticCount + "\n";
            debugString += "averageItemPrice " + TestUtils.GetAverageString(totalValue, counter) + "\n";
            debugString += "winningGamblesLevelCashToOne " + winningGamblesLevelCashToOne + " - ( " + TestUtils.GetPercentage(winningGamblesLevelCashToOne, numberOfIterations) + " )\n";
            debugString += "averageMoneyWonInGamblesLevelCashToOne " + TestUtils.GetAverageString(gamble1toOneValueInTotal, winningGamblesLevelCashToOne)	+ " \n";;
            // The lost amounts are averaged over counter minus the wins.
            debugString += "averageMoneyLostInGamblesLevelCashToOne " + TestUtils.GetAverageString(gamble1toOneValueOutTotal, counter - winningGamblesLevelCashToOne)	+ " \n\n";;

            // The "Rare" figures here come from the RARE-to-EPIC item.
            debugString += "counterfeitRareItemCount " + counterfeitRareCount + " - ( " + TestUtils.GetPercentage(counterfeitRareCount, numberOfIterations) + " )\n";
            debugString += "numberOfRealRareItem " + authenticRareCount + "\n";
            debugString += "averageRareItemPrice " + TestUtils.GetAverageString(totalGroupValue, counter) + "\n";
            debugString += "winningGamblesThreeToOneRare " + winningGamblesThreeToOneRare + " - ( " + TestUtils.GetPercentage(winningGamblesThreeToOneRare, numberOfIterations) + " )\n";
            debugString += "averageMoneyWonInGamblesThreeToOneRare " + TestUtils.GetAverageString(gambleThree1toOneValueInTotal, winningGamblesThreeToOneRare)	+ " \n";;
            debugString += "averageMoneyLostInGamblesThreeToOneRare " + TestUtils.GetAverageString(gambleThree1toOneValueOutTotal, counter - winningGamblesThreeToOneRare)	+ " \n\n";;            

            // Group figures divide by the number of complete groups, not by counter.
            debugString += "generatedThreeItemsGroup " + totalGroupOfThreeCount + "\n";
            debugString += "averageThreeItemsGroupPrice " + TestUtils.GetAverageString(totalGroupOfThreeValue, totalGroupOfThreeCount) + "\n";

            debugString += "winningGambleLevelCashHighToThree " + totalGroupOver + " - ( " + TestUtils.GetPercentage(totalGroupOver, totalGroupOfThreeCount) + " )\n";
            debugString += "averageMoneyWonInGamblesLevelCashHighToThree " + TestUtils.GetAverageString(totalGroupOverInValue, totalGroupOver)	+ " \n";;
            debugString += "averageMoneyLostInGamblesLevelCashHighToThree " + TestUtils.GetAverageString(totalGroupOverOutValue, totalGroupOfThreeCount - totalGroupOver)	+ " \n";;            

            //log results
            Debug.Log(debugString);
            
            // Same figures in the same order as the labelled report, one per line, without labels.
            string excelString = counterfeitCount+"\n";
            excelString += TestUtils.GetPercentage(counterfeitCount, numberOfIterations)+"\n";
            excelString += authenticCount+"\n";
            excelString += TestUtils.GetAverageString(totalValue, counter)+"\n";
            excelString += winningGamblesLevelCashToOne+"\n";
            excelString += TestUtils.GetPercentage(winningGamblesLevelCashToOne, numberOfIterations)+"\n";
            excelString += TestUtils.GetAverageString(gamble1toOneValueInTotal, winningGamblesLevelCashToOne)+" \n";
            excelString += TestUtils.GetAverageString(gamble1toOneValueOutTotal, counter - winningGamblesLevelCashToOne)+" \n";
            excelString += counterfeitRareCount+"\n";
            excelString += TestUtils.GetPercentage(counterfeitRareCount, numberOfIterations)+"\n";
            excelString += authenticRareCount+"\n";
            excelString += TestUtils.GetAverageString(totalGroupValue, counter) +"\n";
            excelString += winningGamblesThreeToOneRare+"\n";
            excelString += TestUtils.GetPercentage(winningGamblesThreeToOneRare, numberOfIterations)+"\n";
            excelString += TestUtils.GetAverageString(gambleThree1toOneValueInTotal, winningGamblesThreeToOneRare)+" \n";
            excelString += TestUtils.GetAverageString(gambleThree1toOneValueOutTotal, counter - winningGamblesThreeToOneRare)	+ " \n";
            excelString += totalGroupOfThreeCount+"\n";
            excelString += TestUtils.GetAverageString(totalGroupOfThreeValue, totalGroupOfThreeCount)+"\n";
            excelString += totalGroupOver+"\n";
            excelString += TestUtils.GetPercentage(totalGroupOver, totalGroupOfThreeCount)+"\n";
            excelString += TestUtils.GetAverageString(totalGroupOverInValue, totalGroupOver)	+ " \n";
            excelString += TestUtils.GetAverageString(totalGroupOverOutValue, totalGroupOfThreeCount - totalGroupOver)	+ " \n";
            
            Debug.Log(excelString);
    
        }


        //end
        Debug.Log("Total time in ms: " + (System.Environment.TickCount - startTime));
    
    }


}
