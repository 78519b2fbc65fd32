using UnityEngine;

public class AuctionBuyMainPageManager : MonoBehaviour
{
    public static Item GenerateNewAuctionItem(PCLevel progressionLevel)
    {
        return ItemGeneratorService.generateNewItem(progressionLevel);
    }

    // The rival bidder: a buyer who wants the item on auction
    public static NPC GenerateNewAuctionNPC(PCLevel progressionLevel, Item item)
    {
        return AuctionSellMainPageManager.GenerateNewAuctionNPC(progressionLevel, item);
    }
}
