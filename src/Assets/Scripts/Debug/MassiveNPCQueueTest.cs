/*
 * A debug MonoBehaviour that, when go is set, samples
 * NPCGeneratorService.GenerateCustomersQueueLength numberOfIterations times and logs the average
 * queue length along with every sampled value. The inputs are a player inventory built from the
 * inspector counts of rare, epic, legendary and mythic items, a luck bonus derived from
 * luckPoints, maxQueueSize and directEventQueueModifier. All inputs are built once before the loop
 * and shared by every sample.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MassiveNPCQueueTest : MonoBehaviour
{
    public bool go;

    public int numberOfIterations = 1000;
    public int maxQueueSize = 4;
    public int luckPoints;
    public float directEventQueueModifier;

    public int numberOfRareItemsInInventory = 1;
    public int numberOfEpicItemsInInventory;
    public int numberOfLegendaryItemsInInventory;
    public int numberOfMythicItemsInInventory;

    // Use this for initialization
    private void Start()
    {
        if (!go)
            return;

        var start = Environment.TickCount;

        int queueCount = 0;
        long queueSizeSum = 0;

        // Each inventory entry holds only a new Item with its FinalRarity set, and every other
        // field keeps its default value.
        List<InventoryItem> playerInventory = new List<InventoryItem>();
        for (int i = 0; i < numberOfRareItemsInInventory; i++)
        {
            InventoryItem inventoryItem = new InventoryItem();
            inventoryItem.Item = new Item();
            inventoryItem.Item.FinalRarity = Rarity.RARE;
            playerInventory.Add(inventoryItem);
        }

        for (int i = 0; i < numberOfEpicItemsInInventory; i++)
        {
            InventoryItem inventoryItem = new InventoryItem();
            inventoryItem.Item = new Item();
            inventoryItem.Item.FinalRarity = Rarity.EPIC;
            playerInventory.Add(inventoryItem);
        }

        for (int i = 0; i < numberOfLegendaryItemsInInventory; i++)
        {
            InventoryItem inventoryItem = new InventoryItem();
            inventoryItem.Item = new Item();
            inventoryItem.Item.FinalRarity = Rarity.LEGENDARY;
            playerInventory.Add(inventoryItem);
        }

        for (int i = 0; i < numberOfMythicItemsInInventory; i++)
        {
            InventoryItem inventoryItem = new InventoryItem();
            inventoryItem.Item = new Item();
            inventoryItem.Item.FinalRarity = Rarity.MYTHIC;
            playerInventory.Add(inventoryItem);
        }

        float customerBonusByLuck = GetCustomerBonusByLuck();
        Debug.Log("Luck modifier = " + customerBonusByLuck);

        // Every sampled length is appended with a trailing comma, for example 3,4,2, so the log
        // shows the full sequence as well as the average.
        string queueSingleComparison = "Queue lenght: ";
        for (int i = 1; i <= numberOfIterations; i++)
        {
            int queueLength = NPCGeneratorService.GenerateCustomersQueueLength(maxQueueSize, playerInventory, customerBonusByLuck, directEventQueueModifier);
            queueSizeSum += queueLength;
            queueCount++;
            queueSingleComparison += queueLength + ",";
        }

        // GetAverageString rounds the mean to a whole number, so 2650 customers over 1000 days
        // print 3; with zero iterations it prints 0.
        var logMessage = "Generated " + numberOfIterations + " days with average " + TestUtils.GetAverageString(queueSizeSum, queueCount) + " customers per day!\n" + queueSingleComparison + "\n\n";

        Debug.Log(logMessage);

        Debug.Log("Total time in ms: " + (Environment.TickCount - start));
    }

    /// <summary>
    /// Scales PCManager.CUSTOMER_BONUS_LUCK_MODIFIER linearly by luckPoints, so zero luck gives a
    /// bonus of zero.
    /// </summary>
    private float GetCustomerBonusByLuck()
    {
        return PCManager.CUSTOMER_BONUS_LUCK_MODIFIER * luckPoints;
    }
}
