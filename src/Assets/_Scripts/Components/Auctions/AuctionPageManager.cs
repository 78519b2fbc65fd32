using UnityEngine;

public class AuctionPageManager : MonoBehaviour
{
    private const float STARTING_BID_PERCENTAGE = 0.5f; // bidding opens at half the item's value
    private const float NEXT_BID_PERCENTAGE = 0.1f; // each bid raises the current one by a tenth

    public static int GetNpcMaxBid(int npcFinalPrice)
    {
        return AuctionSellMainPageManager.GetNpcMaxBid(npcFinalPrice);
    }

    public static int GetStartingBid(int itemFinalPrice)
    {
        return Utils.GetPriceRoundedByIncrement(Mathf.CeilToInt(itemFinalPrice * STARTING_BID_PERCENTAGE));
    }

    public static int GetNextBid(int currentBid)
    {
        return Utils.GetPriceRoundedByIncrement(currentBid + Mathf.CeilToInt(currentBid * NEXT_BID_PERCENTAGE));
    }
}
