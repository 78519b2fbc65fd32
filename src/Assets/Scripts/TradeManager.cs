/*
 * Runs one haggling session with the customer at the counter. Initialize builds a TradeService
 * from the NPC and the PC's estimated price, and the counteroffer, deal and no-deal handlers
 * change its Trade. ShowNegotiationResult then turns that Trade into the NPC's balloon text.
 * ExecuteDeal moves money and item depending on whether the NPC sells or buys, and always calls
 * the next customer. ExecuteNoDeal calls the next customer only when asked. Initialize must run
 * before the other methods, because they all read tradeService.
 */
using UnityEngine;
using UnityEngine.UI;

public class TradeManager : MonoBehaviour
{
    private static TradeManager instance;
    public static TradeManager Instance { get { return instance; } }

    private TradeService tradeService;
    private int estimatedPrice;
    /// <summary>
    /// Records whether the PC marked the customer's item as fake. It is set from outside through
    /// IdentifiedAsFake, cleared by Initialize, and passed on only when the PC buys.
    /// </summary>
    private bool identifiedAsFake;

    private void Awake()
    {
        instance = this;
    }

    // A new negotiation with the customer at the counter
    public void Initialize(NPCAsset npcAsset)
    {
        identifiedAsFake = false;
        estimatedPrice = npcAsset.Info.PcItemEstimatedPrice;
        tradeService = new TradeService(npcAsset.Info.Npc, estimatedPrice);
    }

    public void CounterOffer(int counterOffer)
    {
        Trade trade = tradeService.Trade;
        if (trade.LastCall)
        {
            // After his final offer the customer does not haggle any more
            trade.NoDeal = true;
        }
        else
        {
            // TradeService answers the counteroffer by updating the same Trade object, which
            // ShowNegotiationResult reads next.
            tradeService.counterOffer(counterOffer);
        }
        ShowNegotiationResult();
    }

    // The PC accepts the customer's offer
    public void DealButton()
    {
        Trade trade = tradeService.Trade;
        if (trade.LastCall)
        {
            trade.Deal = true;
        }
        else
        {
            // Before the last call, accepting does not close the deal here. It is sent as a
            // counteroffer equal to the customer's own offer, so TradeService decides the outcome.
            tradeService.counterOffer(trade.Offer);
        }
        ShowNegotiationResult();
    }

    public void NoDealButton()
    {
        tradeService.Trade.NoDeal = true;
        ShowNegotiationResult();
    }

    private void ShowNegotiationResult()
    {
        Trade trade = tradeService.Trade;
        // The order of checks matters: a fake finding wins over Deal and NoDeal, and the
        // counteroffer speech appears only while the Trade is still open.
        if (trade.IdentifiedAsFake)
        {
            NPCBaloon.Instance.SetFakeSpeech(TextManager.IdentifiedAsFakeByNPC());
        }
        else if (trade.Deal)
        {
            NPCBaloon.Instance.SetFinalSpeech(tradeService.getSpeechForAcceptedOffer(identifiedAsFake));
        }
        else if (trade.NoDeal)
        {
            NPCBaloon.Instance.SetFinalSpeech(TextManager.GetRisolutiveSpeech(false));
        }
        else
        {
            string speech = TextManager.CounterOffer(trade.Offer, trade.PcOffer, trade.WtfAreUKiddingMe);
            if (trade.LastCall)
            {
                speech += " " + TextManager.ThisIsMyFinalOffer();
            }
            // While the negotiation is open, the speech goes straight into the balloon's Text
            // child instead of through SetFinalSpeech, and ItemDetails then resets its current
            // price.
            NPCBaloon.Instance.transform.Find("Text").GetComponent<Text>().text = speech;
            FindObjectOfType<ItemDetails>().CurrentPriceInitialize();
        }
    }

    // Seller: the PC pays and takes the item; buyer: the PC sells the item
    public void ExecuteDeal()
    {
        NPC npc = tradeService.Npc;
        int price = tradeService.Trade.Offer;
        ShopAsset shopAsset = FindObjectOfType<ShopAsset>();
        if (npc.isSeller)
        {
            GameManager.Instance.Game.Pay(price);
            ShopManager.Instance.AddItem(npc.Item, price, estimatedPrice, identifiedAsFake);
            GameManager.Instance.Game.GameStats.IncrementItemsBought(price, npc.Item.FinalRarity, identifiedAsFake, true);
            shopAsset.AddSprite(npc.Item);
        }
        else
        {
            // A buying NPC points to a shop inventory entry by id. That entry's own counterfeit
            // mark goes to the sale, not this session's identifiedAsFake.
            InventoryItem inventoryItem = ShopManager.Instance.GetInventoryItem(npc.InventoryId);
            GameManager.Instance.Sell(inventoryItem, price, inventoryItem.IdentifiedAsCounterfeit, true);
            shopAsset.RemoveSprite(inventoryItem.Item);
        }
        NPCQueue.Instance.ExecuteNextPlease();
    }

    public void ExecuteNoDeal(bool nextPlease)
    {
        GameManager.Instance.Game.GameStats.IncrementNoDeals();
        if (nextPlease)
        {
            NPCQueue.Instance.ExecuteNextPlease();
        }
    }

    public TradeService TradeService
    {
        get { return tradeService; }
        set { tradeService = value; }
    }

    public int EstimatedPrice
    {
        get { return estimatedPrice; }
        set { estimatedPrice = value; }
    }

    public bool IdentifiedAsFake
    {
        get { return identifiedAsFake; }
        set { identifiedAsFake = value; }
    }
}
