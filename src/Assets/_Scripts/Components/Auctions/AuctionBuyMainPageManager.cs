/*
 * Runs the buy side of an auction as a series of items, each contested by one generated rival.
 * Initialize stores the item count and calls NextItem, which makes the item and rival, sets the
 * opening bid and refreshes the labels. BidButton raises the bid until it passes the rival's
 * hidden maximum; the PC then pays and receives the item. StopBiddingButton leaves the item to the
 * rival. Both end in EndItemAuction, whose popup on the parent AuctionCanvasManager leads to the
 * next item or, after the last one, closes the auction.
 */
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class AuctionBuyMainPageManager : MonoBehaviour
{
    [SerializeField] private GameObject itemAsset;
    [SerializeField] private Text currentBidText;
    [SerializeField] private Text currentBidderText;
    [SerializeField] private GameObject bidButton;
    [SerializeField] private GameObject stopBiddingButton;

    AuctionCanvasManager auctionManager;

    /// <summary>
    /// NextItem increments itemsAuctioned before generating the item, so it equals itemsNumber
    /// while the final item is on sale.
    /// </summary>
    private int itemsNumber;
    private int itemsAuctioned;

    private Item item;
    private string npcName; // the rival bidder
    /// <summary>
    /// The highest bid the rival still answers. A PC bid equal to it keeps the rival in; only a bid
    /// above it wins.
    /// </summary>
    private int npcMaxBid;
    private int estimatedPrice;

    private int currentBid;
    private string currentBidder;
    /// <summary>
    /// Starts equal to currentBid, so the PC's first bid is the starting bid itself.
    /// </summary>
    private int nextBid;

    public void Initialize(AuctionEvent auctionEvent)
    {
        auctionManager = GetComponentInParent<AuctionCanvasManager>();
        itemsNumber = auctionEvent.ItemsNumber;
        itemsAuctioned = 0;
        stopBiddingButton.GetComponentInChildren<Text>().text = TextManager.NotInterested();
        NextItem();
    }

    // The next item of the auction, with its rival: bidding opens at the starting bid
    public void NextItem()
    {
        itemsAuctioned++;
        AnalyticsService.AuctionBuyStartSingle();

        PCLevel level = GameManager.Instance.Game.Level;
        item = GenerateNewAuctionItem(level);
        NPC npc = GenerateNewAuctionNPC(level, item);
        npcName = npc.Generality.getFullName();
        npcMaxBid = AuctionPageManager.GetNpcMaxBid(npc.FinalPrice);
        estimatedPrice = PCManager.Instance.EstimatePriceForItem(item, PCManager.Instance.GetCurrentSkill(PCSkill.COMPETENCE), true);

        currentBid = AuctionPageManager.GetStartingBid(item.FinalPrice);
        // Stays null until someone bids, and UpdateBids hides the bidder label while it is null.
        currentBidder = null;
        nextBid = currentBid;

        itemAsset.transform.Find("Image").GetComponent<Image>().sprite = AssetBundleManager.Instance.GetItemSprite(item.BaseItem.SpriteName);
        itemAsset.transform.Find("Text").GetComponent<Text>().text = TextManager.ScannedItemDescription(item, estimatedPrice, 0);
        itemAsset.transform.Find("Rival").GetComponent<Text>().text = npcName;
        UpdateBids();
    }

    private void UpdateBids()
    {
        currentBidText.text = Utils.GetLocalizedStringForMoney(currentBid);
        currentBidderText.gameObject.SetActive(currentBidder != null);
        currentBidderText.text = TextManager.GetAuctionBidder(currentBidder);
        bidButton.GetComponentInChildren<Text>().text = TextManager.BidText(nextBid);
    }

    // The PC bids as a purchase from a customer: not on credit, and only with room in the inventory
    public void BidButton()
    {
        if (GameManager.Instance.Game.Cash < nextBid)
        {
            auctionManager.BidRefusedPopup(TextManager.NotEnoughMoney());
            return;
        }
        if (ShopManager.Instance.IsInventoryFull())
        {
            auctionManager.BidRefusedPopup(TextManager.NotEnoughInventory());
            return;
        }

        // Worked case: opening bid 100 and rival maximum 120. Bidding 100 leaves the rival
        // leading, and nextBid becomes 100 + 10 = 110 before Utils rounding. Bidding 110 does the
        // same. The next bid, about 121, exceeds 120 and wins.
        currentBid = nextBid;
        if (currentBid <= npcMaxBid)
        {
            // The rival keeps bidding
            currentBidder = npcName;
            nextBid = AuctionPageManager.GetNextBid(currentBid);
            UpdateBids();
            return;
        }

        // The rival stops: the PC bids for the shop
        currentBidder = LocalizationService.Instance.GetTextByKey("shopName" + GameManager.Instance.Game.Shop.BaseShop.Id);
        GameManager.Instance.Game.Pay(currentBid);
        ShopManager.Instance.AddItem(item, currentBid, estimatedPrice, false);
        GameManager.Instance.Game.GameStats.IncrementItemsBought(currentBid, item.FinalRarity, false, false);
        // Analytics gets the winning bid as a percentage of the item's value, rounded up. For
        // example, 121 on an item worth 200 reports 61.
        AnalyticsService.AuctionBuyWin(Mathf.CeilToInt(currentBid * 100f / item.FinalPrice));
        EndItemAuction();
    }

    // The PC stops bidding: the rival takes the item
    public void StopBiddingButton()
    {
        // The bid stays as it was and only the winner changes, so the end popup shows the rival at
        // the current bid.
        currentBidder = npcName;
        EndItemAuction();
    }

    private void EndItemAuction()
    {
        UpdateBids();
        // The last-item flag makes the popup's OK close the auction; otherwise OK calls NextItem.
        auctionManager.AuctionEndedPopup(currentBid, currentBidder, itemsAuctioned == itemsNumber);
    }

    public void CloseAuctionBuyPage()
    {
        auctionManager.QuitAuctionBuyPagePopup();
    }

    public static Item GenerateNewAuctionItem(PCLevel progressionLevel)
    {
        return ItemGeneratorService.generateNewItem(progressionLevel);
    }

    // The rival bidder: a buyer who wants the item on auction
    public static NPC GenerateNewAuctionNPC(PCLevel progressionLevel, Item item)
    {
        // Rivals come from the same generator the sell page uses.
        return AuctionSellMainPageManager.GenerateNewAuctionNPC(progressionLevel, item);
    }
}
