/*
 * Resolves the pending auction sale on week day 6. IsTimeForAuctionSellResult checks the day and
 * that a pending sale exists with a positive base item id. GenerateAuctionSellResultEvent relies
 * on that check having passed; it applies the outcome, builds the result window and clears the
 * pending sale.
 */
using UnityEngine;

public class AuctionSellResultService
{
    public static int AUCTION_SELL_RESULT_DAY = 6;

    public AuctionSellResultService()
    {
    }

    public static bool IsTimeForAuctionSellResult()
    {
        if (Utils.GetDayOfWeekNumber(GameManager.Instance.Game.Day) == AUCTION_SELL_RESULT_DAY && GameManager.Instance.Game.CurrentAuctionSell != null && GameManager.Instance.Game.CurrentAuctionSell.ItemOnAuction.Item.BaseItem.Id > 0)
        {
            return true;
        }
        return false;
    }

    public static StartDayWindowData GenerateAuctionSellResultEvent()
    {
        EventEffect eventEffect;
        int value = 0;
        WindowAudioType windowAudioType;
        // An authentic item is sold at the auction's stored price through ResolveEventEffect. A
        // fake one instead changes reputation by REP_CHANGE_AUCTION_SELL_FAKE.
        if (GameManager.Instance.Game.CurrentAuctionSell.ItemOnAuction.Item.Authentic)
        {
            eventEffect = EventEffect.SELL_FROM_AUCTION;
            windowAudioType = WindowAudioType.POSITIVE_EVENT;
        }
        else
        {
            eventEffect = EventEffect.CHANGE_REP;
            value = PCReputationMethods.REP_CHANGE_AUCTION_SELL_FAKE;
            windowAudioType = WindowAudioType.NEGATIVE_EVENT;
        }
        DirectEventService.ResolveEventEffect(eventEffect, value);
        // The window text is built before CurrentAuctionSell is cleared, because both the sale
        // effect and the description read it.
        StartDayWindowData windowData = new StartDayWindowData(TextManager.AuctionSellResultTitle(), TextManager.AuctionSellResultDescription(GameManager.Instance.Game.CurrentAuctionSell), windowAudioType);
        GameManager.Instance.Game.CurrentAuctionSell = null;
        return windowData;
    }
}
