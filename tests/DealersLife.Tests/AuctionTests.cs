using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AuctionTests
{
    // Continue of a game saved on the evening before that day (its day and phase set in the save), played into
    // that day's morning. A random window event (7% a day) would add its own effects: the day is replayed while one shows.
    private static Game MorningOf(Game game, int day, int windows)
    {
        // Regex.Replace rewrites every "day" and "gamePhase" field in the JSON, not just the
        // game's own, so a nested field with the same name would change too.
        string json = Regex.Replace(game.ToJson(), "\"day\":\\d+", "\"day\":" + (day - 1));
        json = Regex.Replace(json, "\"gamePhase\":\\d+", "\"gamePhase\":" + (int)GamePhase.NULL);
        // The first pass always loads; later passes run only while the window count is off. After
        // ten tries the assert below fails.
        for (int i = 0; i < 10 && (i == 0 || GameManager.Instance.Game.WindowList.Count != windows); i++)
        {
            LevelManager.Instance.LoadGame(JsonUtility.FromJson<Game>(json));
            EngineLoop.Frames(5);
        }
        Assert.Equal(windows, GameManager.Instance.Game.WindowList.Count);
        return GameManager.Instance.Game;
    }

    // Day 15 is the first sell auction day (weekday 1), day 16 a buy auction day (weekday 2) when it is the one due:
    // the newspaper ad, its rewarded ad (Android), the auction page.
    private static T OpenAuctionPage<T>(AuctionType type, System.Action<Game> beforeTheDay = null) where T : Component
    {
        Game game = GameHost.NewGame("UNITY_PLATFORM=Android");
        // The hook runs before the game is saved to JSON and reloaded, so it must change only what
        // the save carries.
        if (beforeTheDay != null) beforeTheDay(game);
        // Pins the next buy auction to day 16, so that day is a buy auction day whatever schedule
        // the new game drew.
        game.NextAuctionBuyDay = 16;
        MorningOf(game, type == AuctionType.TO_SELL ? 15 : 16, 0);
        Assert.Equal(type, GameHost.Live<AuctionAdAsset>().AuctionEvent.AuctionType);
        GameHost.Call<AuctionAdAsset>("AdButton");
        EngineLoop.Frames(1);
        GameHost.Call<AuctionAdWindowCanvas>("OkButton");
        EngineLoop.Frames(10);
        return GameHost.Live<T>();
    }

    // Puts the second item of the page up for auction and plays to the result day (weekday 6), whose window tells the result.
    private static AuctionSell SellSecondItemAndWaitForResult(Game game)
    {
        // Index 1 here must match the index passed to SellItemButton, so that the asserts follow
        // the item actually put up.
        InventoryItem item = ShopManager.Instance.GetSellableItemsList(true)[1];
        GameHost.Call<AuctionSellMainPageManager>("SellItemButton", 1);
        GameHost.Call<AuctionCanvasManager>("PopupOkButton");
        Assert.DoesNotContain(item, game.Shop.InventoryList);
        Assert.Same(item, game.CurrentAuctionSell.ItemOnAuction);
        // The first OK puts the item up and takes it out of the inventory; this second OK, one
        // frame later, closes the auction canvas.
        GameHost.Call<AuctionCanvasManager>("PopupOkButton");
        EngineLoop.Frames(1);
        Assert.Null(GameHost.Live<AuctionCanvasManager>());

        // Kept now because CurrentAuctionSell is null after the result day, and the expected text
        // is built from the sale as it was.
        AuctionSell sale = game.CurrentAuctionSell;
        string description = TextManager.AuctionSellResultDescription(sale);
        // Day 20 is five days after 15; exactly one window, the result, is expected.
        game = MorningOf(game, 20, 1);
        Assert.Null(game.CurrentAuctionSell);
        Assert.Contains(Scenes.Live<Text>(), t => t.text == description);
        return sale;
    }

    [Fact]
    public void AnItemPutUpAtTheSellAuctionIsPaidOnTheResultDay()
    {
        OpenAuctionPage<AuctionSellMainPageManager>(AuctionType.TO_SELL);
        Game game = GameManager.Instance.Game;
        int cash = game.Cash;

        AuctionSell sale = SellSecondItemAndWaitForResult(game);

        game = GameManager.Instance.Game;
        Assert.True(sale.ItemOnAcutionSellingPrice > 0);
        Assert.Equal(cash + sale.ItemOnAcutionSellingPrice, game.Cash);
        Assert.Equal(sale.ItemOnAcutionSellingPrice, game.GameStats.GetStats(GameStatType.ITEMS_SOLD_EARNINGS).DailyTotal);
    }

    [Fact]
    public void AFakeKnownAsFakeCannotBePutUp()
    {
        AuctionSellMainPageManager page = OpenAuctionPage<AuctionSellMainPageManager>(AuctionType.TO_SELL, game => game.Shop.InventoryList[0].IdentifiedAsCounterfeit = true);

        Assert.False(page.transform.Find("itemAsset0").GetComponent<Button>().interactable);
        Assert.True(page.transform.Find("itemAsset0/StampFake").gameObject.activeSelf);
        Assert.True(page.transform.Find("itemAsset1").GetComponent<Button>().interactable);
    }

    [Fact]
    public void AnUnknownFakeSoldAtAuctionCostsReputationInsteadOfPaying()
    {
        // Item 1 is the one SellSecondItemAndWaitForResult puts up, so the unknown fake is what
        // gets sold.
        OpenAuctionPage<AuctionSellMainPageManager>(AuctionType.TO_SELL, game => game.Shop.InventoryList[1].Item.Authentic = false);
        Game game = GameManager.Instance.Game;
        int cash = game.Cash;
        int reputation = game.Reputation;

        SellSecondItemAndWaitForResult(game);

        game = GameManager.Instance.Game;
        Assert.Equal(reputation - 15, game.Reputation);
        Assert.Equal(cash, game.Cash);
    }

    private static string PopupText(string name)
    {
        return GameHost.Live<AuctionCanvasManager>().transform.Find("Popup/" + name).GetComponent<Text>().text;
    }

    [Fact]
    public void AtTheBuyAuctionTheLastBidTakesTheItemAndStoppingLeavesItToTheRival()
    {
        // A million in cash, so no bid in the loop is refused for lack of money.
        AuctionBuyMainPageManager page = OpenAuctionPage<AuctionBuyMainPageManager>(AuctionType.TO_BUY, game => game.Earn(1000000));
        Game game = GameManager.Instance.Game;
        int cash = game.Cash, items = game.Shop.InventoryList.Count;
        string shop = Localization.LocalizationService.Instance.GetTextByKey("shopName" + game.Shop.BaseShop.Id);
        Text bidder = page.transform.Find("currentBidderText").GetComponent<Text>();
        Text bidButton = page.transform.Find("bidButton").GetComponentInChildren<Text>();
        string rival = page.transform.Find("itemAsset/Rival").GetComponent<Text>().text;
        // The bidder line stays hidden until the first bid.
        Assert.False(bidder.gameObject.activeSelf);

        // The rival answers each bid until the bid is above its maximum: that bid buys the item
        int bids = 0;
        string lastBid = null;
        while (!GameHost.Live<AuctionCanvasManager>().transform.Find("Popup").gameObject.activeSelf)
        {
            if (bids > 0) Assert.Equal(TextManager.GetAuctionBidder(rival), bidder.text);
            // The button shows the bid that the next press makes, so its text before the winning
            // press is the price paid.
            lastBid = bidButton.text;
            GameHost.Call<AuctionBuyMainPageManager>("BidButton");
            bids++;
            // Caps the loop at 100 bids in case the rival never stops answering.
            Assert.True(bids < 100);
        }
        // The winning bid is the only payment, so the drop in cash is the price.
        int price = cash - game.Cash;
        Assert.Equal(TextManager.BidText(price), lastBid);
        Assert.Equal(TextManager.GetAuctionBidder(shop), bidder.text);
        Assert.Equal(TextManager.AuctionEndedDescription(price, shop), PopupText("Description"));
        Assert.Equal(items + 1, game.Shop.InventoryList.Count);
        Assert.Equal(price, game.Shop.InventoryList.Last().Payed);
        Assert.Equal(1, game.GameStats.GetStats(GameStatType.ITEMS_BOUGHT).DailyTotal);

        // The next item: a bid; leaving asks first; then the PC stops and the rival takes it at that bid
        GameHost.Call<AuctionCanvasManager>("PopupOkButton");
        rival = page.transform.Find("itemAsset/Rival").GetComponent<Text>().text;
        string firstBid = bidButton.text;
        // The rival answers this one bid, and the button moves on to a higher bid.
        GameHost.Call<AuctionBuyMainPageManager>("BidButton");
        Assert.Equal(TextManager.GetAuctionBidder(rival), bidder.text);
        Assert.NotEqual(firstBid, bidButton.text);
        // Leaving mid-item asks first; Cancel stays on the page.
        GameHost.Call<AuctionBuyMainPageManager>("CloseAuctionBuyPage");
        Assert.Equal(TextManager.AuctionSureToExitDescription(), PopupText("Description"));
        GameHost.Call<AuctionCanvasManager>("PopupCancelButton");
        GameHost.Call<AuctionBuyMainPageManager>("StopBiddingButton");
        Assert.Contains(rival, PopupText("Description"));
        // Cash and item count are unchanged since the first item: stopping pays nothing.
        Assert.Equal(cash - price, game.Cash);
        Assert.Equal(items + 1, game.Shop.InventoryList.Count);

        // After the last item the auction closes
        for (int item = 2; GameHost.Live<AuctionCanvasManager>() != null; item++)
        {
            Assert.True(item <= 4);
            if (item > 2) GameHost.Call<AuctionBuyMainPageManager>("StopBiddingButton");
            GameHost.Call<AuctionCanvasManager>("PopupOkButton");
            EngineLoop.Frames(1);
        }
    }

    [Fact]
    public void ABidTheCashCannotCoverOrWithAFullInventoryIsRefused()
    {
        AuctionBuyMainPageManager page = OpenAuctionPage<AuctionBuyMainPageManager>(AuctionType.TO_BUY);
        Game game = GameManager.Instance.Game;
        Text bidButton = page.transform.Find("bidButton").GetComponentInChildren<Text>();
        string bid = bidButton.text;
        // With the cash at zero, any bid is refused for lack of money.
        game.Pay(game.Cash);

        GameHost.Call<AuctionBuyMainPageManager>("BidButton");
        Assert.Equal(TextManager.NotEnoughMoney(), PopupText("Description"));
        GameHost.Call<AuctionCanvasManager>("PopupOkButton");
        // A refused bid leaves the bid the button offers unchanged.
        Assert.Equal(bid, bidButton.text);

        game.Earn(1000000);
        // The cash stays at exactly a million, as the last assert checks, so this refusal is for
        // lack of space, not money.
        while (!ShopManager.Instance.IsInventoryFull())
            ShopManager.Instance.AddItem(game.Shop.InventoryList[0].Item, 0, 0, false);
        GameHost.Call<AuctionBuyMainPageManager>("BidButton");
        Assert.Equal(TextManager.NotEnoughInventory(), PopupText("Description"));
        Assert.Equal(bid, bidButton.text);
        Assert.Equal(1000000, game.Cash);
    }
}
