using System;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The game model and its rules (issue 3): new game, save and continue, trading, the end of the game.</summary>
public class ModelTests
{
    // The day ends (director) and the player presses Continue on the end of day stats.
    private static void EndTheDay()
    {
        MainGameDirector.Instance.GoToEndDay();
        EngineLoop.Frames(3);
        GameHost.Call<EndDayManager>("ContinueButton");
    }

    [Fact]
    public void ANewGameHasItsStartingCashPcShopAndItems()
    {
        GameHost.Boot();
        GameHost.Call<MainMenuManager>("StartGame", false); // checked before the first day's events
        Game game = GameManager.Instance.Game;

        Assert.Equal(DifficultyLevelMethods.getStartingMoney(DifficultyLevel.EASY), game.Cash);
        Assert.Equal(0, game.Pc.SumOfCharacteristics);
        Assert.Equal(PCLevel.NOVICE, game.Level);
        Assert.Equal(0, game.Shop.BaseShop.FamePoints);
        Assert.Equal(new[] { Rarity.COMMON, Rarity.COMMON, Rarity.UNCOMMON, Rarity.UNCOMMON, Rarity.UNCOMMON },
            game.Shop.InventoryList.Select(i => i.Item.FinalRarity).OrderBy(r => r));
        Assert.All(game.Shop.InventoryList, i => Assert.True(i.Item.FinalPrice > 0 && i.Payed == 0));
    }

    [Fact]
    public void SaveThenContinueGivesBackTheSameGame()
    {
        Game game = GameHost.NewGame();
        PCManager.Instance.SetSkill(PCSkill.LUCK, 3);
        game.Pay(123);
        Assert.True(GameManager.Instance.SaveGame());

        Game loaded = SaveService.LoadGame();
        Assert.NotSame(game, loaded);
        Assert.Equal(JsonUtility.ToJson(game), JsonUtility.ToJson(loaded));
        Assert.Equal(3, loaded.Pc.Luck);
        Assert.Equal(game.Shop.BaseShop.Id, loaded.Shop.BaseShop.Id);
        Assert.Equal(game.Shop.InventoryList.Select(i => i.Item.FinalPrice), loaded.Shop.InventoryList.Select(i => i.Item.FinalPrice));
        Assert.Equal(game.EmployeeAdList.Select(e => e.Cost), loaded.EmployeeAdList.Select(e => e.Cost));
        Assert.NotEmpty(loaded.EmployeeAdList);

        // The player starts the game again and continues from the main menu
        DataTests.Restart(GameHost.SrcDir);
        GameHost.Call<MainMenuManager>("ContinueGame", false);
        EngineLoop.Frames(5);
        Assert.Equal("BA_Game", SceneManager.GetActiveScene().name);
        Assert.Equal(game.Cash, GameManager.Instance.Game.Cash);
        Assert.Equal(game.Day, GameManager.Instance.Game.Day);
        Assert.Equal(game.Shop.InventoryList.Count, GameManager.Instance.Game.Shop.InventoryList.Count);
    }

    [Fact]
    public void APurchaseAndASaleChangeCashInventoryAndStats()
    {
        Game game = GameHost.NewGame();
        GameHost.Call<StartDayCanvass>("OpenButton");
        GameHost.Call<StartDayCanvass>("OpenShop");
        EngineLoop.Wait(3); // the first customer walks to the counter

        bool bought = false, sold = false;
        for (int visit = 0; visit < 40 && !(bought && sold); visit++)
        {
            if (game.GamePhase != GamePhase.MainGame)
            {
                EndTheDay();
                EngineLoop.Frames(10);
                GameHost.Call<StartDayCanvass>("OpenButton");
                GameHost.Call<StartDayCanvass>("OpenShop");
                EngineLoop.Wait(3);
                continue;
            }
            NPC npc = NPCQueue.Instance.VisibleCustomerQueue.ElementAt(0).Info.Npc;
            if (npc.Type == NPCType.RECURRENT || (npc.isSeller ? bought : sold))
            {
                NPCQueue.Instance.ExecuteNextPlease();
                EngineLoop.Wait(3);
                continue;
            }
            int cash = game.Cash, items = game.Shop.InventoryList.Count;
            int boughtCount = game.GameStats.GetStats(GameStatType.ITEMS_BOUGHT).GameTotal;
            int soldCount = game.GameStats.GetStats(GameStatType.ITEMS_SOLD).GameTotal;
            GameHost.Call<NPCBaloon>("LetsDeal");
            Trade trade = TradeManager.Instance.TradeService.Trade;
            for (int offer = 0; offer < 10 && !trade.Deal && !trade.NoDeal; offer++)
                TradeManager.Instance.CounterOffer(npc.FinalPrice);
            GameHost.Call<NPCBaloon>("TapToContinueSuspance");
            GameHost.Call<NPCBaloon>("TapToContinueSuspance");
            EngineLoop.Wait(3);
            if (!trade.Deal)
                continue;
            if (npc.isSeller)
            {
                bought = true;
                Assert.Equal(cash - trade.Offer, game.Cash);
                Assert.Equal(items + 1, game.Shop.InventoryList.Count);
                Assert.Contains(game.Shop.InventoryList, i => i.Item == npc.Item && i.Payed == trade.Offer);
                Assert.Equal(boughtCount + 1, game.GameStats.GetStats(GameStatType.ITEMS_BOUGHT).GameTotal);
            }
            else
            {
                sold = true;
                Assert.Equal(cash + trade.Offer, game.Cash);
                Assert.Equal(items - 1, game.Shop.InventoryList.Count);
                Assert.Null(ShopManager.Instance.GetInventoryItem(npc.InventoryId));
                Assert.Equal(soldCount + 1, game.GameStats.GetStats(GameStatType.ITEMS_SOLD).GameTotal);
            }
        }
        Assert.True(bought && sold);
    }

    [Fact]
    public void ASaveThatFailsShowsTheErrorWindow()
    {
        GameHost.NewGame();
        File.Delete(SaveService.GetPersistentFilePath("savegame.dat"));
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "savegame.dat"));

        Assert.False(GameManager.Instance.SaveGame());
        Assert.Contains(Scenes.Live<Text>(), t => t.text.Contains("(ALERT_NO_SAVE)"));
    }

    [Theory]
    [InlineData(WinCondition.CASH)]
    [InlineData(WinCondition.DAYS)]
    [InlineData(WinCondition.LEVEL)]
    public void EachWinConditionEndsTheGameWon(WinCondition condition)
    {
        Game game = GameHost.NewGame();
        switch (condition)
        {
            case WinCondition.CASH:
                game.Earn(GameManager.CASH_TO_WIN);
                break;
            case WinCondition.DAYS:
                while (game.Day < GameManager.DAYS_TO_WIN) game.IncrementDay();
                break;
            case WinCondition.LEVEL:
                foreach (PCSkill skill in Enum.GetValues(typeof(PCSkill)))
                    PCManager.Instance.SetSkill(skill, PCManager.SKILL_MAXIMUM_POINTS);
                Assert.Equal(PCLevel.EXPERT, game.Level);
                Assert.True(ShopManager.Instance.UpdateShop(DatabaseManager.Instance.GetDataService().FindBaseShop(2)));
                break;
        }
        Assert.Equal(condition, GameManager.Instance.WinConditionTriggered());

        EndTheDay();
        EngineLoop.Frames(5);

        Assert.Equal("DA_EndGameWin", SceneManager.GetActiveScene().name);
        Assert.Equal(condition, GameManager.Instance.VictoryType);
        Assert.False(string.IsNullOrEmpty(GameManager.Instance.EndGameDescription));
        // Won once: the game may go on in infinite mode, never won again
        Assert.True(SaveService.LoadGame().InfiniteMode);
        Assert.Null(GameManager.Instance.WinConditionTriggered());
    }

    [Fact]
    public void WithoutCashThePreFailHelpComesThreeTimesThenTheGameIsLost()
    {
        Game game = GameHost.NewGame();
        Assert.Null(GameManager.Instance.LoseConditionTriggered());
        for (int help = GameManager.PRE_FAIL_HELP_STARTING_CHARGES_NUMBER - 1; help >= 0; help--)
        {
            game.Pay(game.Cash);
            EndTheDay();
            Assert.Equal(GameManager.PRE_FAIL_HELP_CASH_AMOUNT, game.Cash);
            Assert.Equal(help, game.PreFailCashTimesAvailable);
            Assert.Contains(TextManager.PreFailHelpTitle(), Scenes.Live<Text>().Select(t => t.text));
            EngineLoop.Frames(10);
            Assert.Equal("BA_Game", SceneManager.GetActiveScene().name);
            Assert.Equal(GamePhase.StartDay, game.GamePhase);
        }

        game.Pay(game.Cash);
        EndTheDay();
        EngineLoop.Frames(5);

        Assert.Equal("DB_EndGameLose", SceneManager.GetActiveScene().name);
        Assert.Null(GameManager.Instance.VictoryType);
        Assert.False(string.IsNullOrEmpty(GameManager.Instance.EndGameDescription));
    }

    [Fact]
    public void ShopChangeIsRefusedWhenPremiumOnlyUnpaidOrTooSmallOtherwisePaid()
    {
        Game game = GameHost.NewGame();
        DataService data = DatabaseManager.Instance.GetDataService();
        BaseShop start = game.Shop.BaseShop;
        BaseShop premium = data.GetAllBaseShop().First(s => s.PremiumOnly);
        BaseShop corner = data.FindBaseShop(2);

        game.Earn(premium.Price);
        Assert.False(ShopManager.Instance.UpdateShop(premium));
        game.Pay(game.Cash - corner.Price + 1);
        Assert.False(ShopManager.Instance.UpdateShop(corner));
        game.Earn(1);
        while (game.Shop.InventoryList.Count <= corner.InventorySize)
            ShopManager.Instance.AddItem(game.Shop.InventoryList[0].Item, 0, 0, false);
        Assert.False(ShopManager.Instance.UpdateShop(corner));
        Assert.Same(start, game.Shop.BaseShop);
        Assert.Equal(corner.Price, game.Cash);

        ShopManager.Instance.RemoveRandomItem(game.Shop.InventoryList.Count - corner.InventorySize);
        Assert.False(ShopManager.Instance.UpdateShop(corner)); // moved: 3 fame points are no new level
        Assert.Same(corner, game.Shop.BaseShop);
        Assert.Equal(0, game.Cash);
    }

    [Fact]
    public void PriceEstimatesStayWithinTheCompetenceError()
    {
        Game game = GameHost.NewGame();
        Item item = game.Shop.InventoryList.OrderByDescending(i => i.Item.FinalPrice).First().Item;
        int price = item.FinalPrice;
        int rounding = Utils.GetCounterOfferIncrement(2 * price);

        PCManager.Instance.SetSkill(PCSkill.COMPETENCE, PCManager.SKILL_MAXIMUM_POINTS);
        for (int i = 0; i < 100; i++)
            Assert.InRange(PCManager.Instance.EstimatePriceForItem(item), price * 0.97 - 1, price * 1.03 + rounding);

        PCManager.Instance.SetSkill(PCSkill.COMPETENCE, 0);
        int failed = 0;
        for (int i = 0; i < 100; i++)
        {
            int estimate = PCManager.Instance.EstimatePriceForItem(item);
            if (estimate == 0) failed++;
            else Assert.InRange(estimate, price * 0.7 - 1, price * 1.3 + rounding);
        }
        Assert.InRange(failed, 1, 99);
    }
}
