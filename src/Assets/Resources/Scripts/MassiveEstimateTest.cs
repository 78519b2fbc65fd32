/*
 * Measures the spread of expert price estimates for one item when the go flag is set. Start builds
 * an authentic item with an empty BaseItem and the inspector's finalPrice. EstimateItem calls
 * PCManager.EstimatePriceForItemByExpert numberOfIterations times and counts how often each
 * estimate appears. LogResults prints those counts, most frequent first, with their percentages.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MassiveEstimateTest : MonoBehaviour
{
    /// <summary>
    /// The price the estimates are made for; it is echoed in the log header.
    /// </summary>
    public int finalPrice = 1500;
    public int numberOfIterations=1000;
    public bool go = false;
	
	void Start()
	{
		if (!go)
			return;

		int startTime = System.Environment.TickCount;

		//simulate the creation of a test item
        var item = new Item();
        var baseItem = new BaseItem();
        item.BaseItem = baseItem;
        item.Authentic = true;
        item.FinalPrice = finalPrice;
        // The same item instance is passed to every estimate.
        EstimateItem(item);
        
        //end
        Debug.Log("Total time in ms: " + (System.Environment.TickCount - startTime));
    
    }

				

    private void EstimateItem(Item item)
    {
	
	//start year loop

		var counter = 0;
		// Maps each distinct estimated price to how many times it was returned.
		var estimatesOccurrencies = new Dictionary<int, int>();
        
		while(counter < numberOfIterations){

            // Each call is independent, so only the value distribution is recorded.
            var estimatedPrice = PCManager.EstimatePriceForItemByExpert(item);

           
			// register!
			if (estimatesOccurrencies.ContainsKey(estimatedPrice))
			{
				estimatesOccurrencies[estimatedPrice] = estimatesOccurrencies[estimatedPrice] + 1;
			}
			else{
				
				// first time - add it
				estimatesOccurrencies[estimatedPrice] = 1;

			}

			counter++;

		}//end while

		//log result
		LogResults(item, estimatesOccurrencies);


	}
    
    private void LogResults(Item item, Dictionary<int, int> estimatesOccurrencies){
		
		//sort
		var myList = estimatesOccurrencies.OrderByDescending(entry => entry.Value);

		//print sort result
		string debugString = "Generated " + numberOfIterations + " estimates for item price " + item.FinalPrice + "!\n\n";
		foreach (KeyValuePair<int, int> entry in myList)
		{		
			// Percentages use numberOfIterations, which matches the total count after the loop for
			// non-negative settings.
			debugString += "Estimate " + entry.Key + " occurred " + entry.Value + " times (" + TestUtils.GetPercentage(entry.Value, numberOfIterations) + ")\n";
		}
		
		Debug.Log(debugString);
		
	}
	

}
