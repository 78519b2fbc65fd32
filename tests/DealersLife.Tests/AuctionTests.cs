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
        string json = Regex.Replace(game.ToJson(), "\"day\":\\d+", "\"day\":" + (day - 1));
        json = Regex.Replace(json, "\"gamePhase\":\\d+", "\"gamePhase\":" + (int)GamePhase.NULL);
        for (int i = 0; i < 10 && (i == 0 || GameManager.Instance.Game.WindowList.Count != windows); i++)
        {
            LevelManager.Instance.LoadGame(JsonUtility.FromJson<Game>(json));
            EngineLoop.Frames(5);
        }
        Assert.Equal(windows, GameManager.Instance.Game.WindowList.Count);
        return GameManager.Instance.Game;
    }

    // Day 15 is the first sell auction day (weekday 1): the newspaper ad, its rewarded ad (Android), the auction page.
    private static AuctionSellMainPageManager OpenAuctionPage(System.Action<Game> beforeTheDay = null)
    {
        Game game = GameHost.NewGame("UNITY_PLATFORM=Android");
        if (beforeTheDay != null) beforeTheDay(game);
        MorningOf(game, 15, 0);
        Assert.Equal(AuctionType.TO_SELL, GameHost.Live<AuctionAdAsset>().AuctionEvent.AuctionType);
        GameHost.Call<AuctionAdAsset>("AdButton");
        EngineLoop.Frames(1);
        GameHost.Call<AuctionAdWindowCanvas>("OkButton");
        EngineLoop.Frames(10);
        return GameHost.Live<AuctionSellMainPageManager>();
    }

    // Puts the second item of the page up for auction and plays to the result day (weekday 6), whose window tells the result.
    private static AuctionSell SellSecondItemAndWaitForResult(Game game)
    {
        InventoryItem item = ShopManager.Instance.GetSellableItemsList(true)[1];
        GameHost.Call<AuctionSellMainPageManager>("SellItemButton", 1);
        GameHost.Call<AuctionCanvasManager>("PopupOkButton");
        Assert.DoesNotContain(item, game.Shop.InventoryList);
        Assert.Same(item, game.CurrentAuctionSell.ItemOnAuction);
        GameHost.Call<AuctionCanvasManager>("PopupOkButton");
        EngineLoop.Frames(1);
        Assert.Null(GameHost.Live<AuctionCanvasManager>());

        AuctionSell sale = game.CurrentAuctionSell;
        string description = TextManager.AuctionSellResultDescription(sale);
        game = MorningOf(game, 20, 1);
        Assert.Null(game.CurrentAuctionSell);
        Assert.Contains(Scenes.Live<Text>(), t => t.text == description);
        return sale;
    }

    [Fact]
    public void AnItemPutUpAtTheSellAuctionIsPaidOnTheResultDay()
    {
        OpenAuctionPage();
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
        AuctionSellMainPageManager page = OpenAuctionPage(game => game.Shop.InventoryList[0].IdentifiedAsCounterfeit = true);

        Assert.False(page.transform.Find("itemAsset0").GetComponent<Button>().interactable);
        Assert.True(page.transform.Find("itemAsset0/StampFake").gameObject.activeSelf);
        Assert.True(page.transform.Find("itemAsset1").GetComponent<Button>().interactable);
    }

    [Fact]
    public void AnUnknownFakeSoldAtAuctionCostsReputationInsteadOfPaying()
    {
        OpenAuctionPage(game => game.Shop.InventoryList[1].Item.Authentic = false);
        Game game = GameManager.Instance.Game;
        int cash = game.Cash;
        int reputation = game.Reputation;

        SellSecondItemAndWaitForResult(game);

        game = GameManager.Instance.Game;
        Assert.Equal(reputation - 15, game.Reputation);
        Assert.Equal(cash, game.Cash);
    }
}
