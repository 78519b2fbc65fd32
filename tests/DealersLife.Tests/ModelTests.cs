/*
 * Each test starts a fresh game through GameHost and checks the model's rules on the shared
 * singletons (GameManager, ShopManager, PCManager). The rules covered are that a save that cannot
 * be written shows an alert, that each win condition leads to the win scene and then to infinite
 * mode, that a shop change needs both the cash and an inventory that fits, and that price
 * estimates stay inside bounds set by the competence skill.
 */
using System;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The game model and its rules (issue 3): saving, the end of the game, shop changes, estimates.</summary>
public class ModelTests
{
    // The day ends (director) and the player presses Continue on the end of day stats.
    private static void EndTheDay()
    {
        // Frames are run after GoToEndDay so the end of day stats exist before Continue is called
        // on them.
        MainGameDirector.Instance.GoToEndDay();
        EngineLoop.Frames(3);
        GameHost.Call<EndDayManager>("ContinueButton");
    }

    [Fact]
    public void ASaveThatFailsShowsTheErrorWindow()
    {
        GameHost.NewGame();
        // With the save file gone and a directory created at its path, writing the save has to
        // fail.
        File.Delete(SaveService.GetPersistentFilePath("savegame.dat"));
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "savegame.dat"));

        Assert.False(GameManager.Instance.SaveGame());
        Assert.Contains(Scenes.Live<Text>(), t => t.text.Contains("(ALERT_NO_SAVE)"));
    }

    [Theory]
    [InlineData(WinCondition.DAYS)]
    [InlineData(WinCondition.LEVEL)]
    public void EachWinConditionEndsTheGameWon(WinCondition condition)
    {
        Game game = GameHost.NewGame();
        switch (condition)
        {
            case WinCondition.DAYS:
                while (game.Day < GameManager.DAYS_TO_WIN) game.IncrementDay();
                break;
            case WinCondition.LEVEL:
                // Every skill at its maximum gives EXPERT; the move to base shop 4 then adds
                // enough fame to reach GRANDMASTER.
                foreach (PCSkill skill in Enum.GetValues(typeof(PCSkill)))
                    PCManager.Instance.SetSkill(skill, PCManager.SKILL_MAXIMUM_POINTS);
                Assert.Equal(PCLevel.EXPERT, game.Level);
                game.Earn(10000);
                // UpdateShop returns true here as the level rises; at the corner shop below it
                // returns false even though the move happens.
                Assert.True(ShopManager.Instance.UpdateShop(DatabaseManager.Instance.GetDataService().FindBaseShop(4))); // past Master at once
                Assert.Equal(PCLevel.GRANDMASTER, game.Level);
                break;
        }
        Assert.Equal(condition, GameManager.Instance.WinConditionTriggered());

        EndTheDay();
        // These frames give the end game scene time to load.
        EngineLoop.Frames(5);

        Assert.Equal("DA_EndGameWin", SceneManager.GetActiveScene().name);
        Assert.Equal(condition, GameManager.Instance.VictoryType);
        Assert.False(string.IsNullOrEmpty(GameManager.Instance.EndGameDescription));
        // Won once: the game may go on in infinite mode, never won again
        Assert.True(SaveService.LoadGame().InfiniteMode);
        // After a win, WinConditionTriggered reports nothing although the condition still holds.
        Assert.Null(GameManager.Instance.WinConditionTriggered());
    }

    [Fact]
    public void ShopChangeIsRefusedWhenUnpaidOrTooSmallOtherwisePaid()
    {
        Game game = GameHost.NewGame();
        BaseShop start = game.Shop.BaseShop;
        BaseShop corner = DatabaseManager.Instance.GetDataService().FindBaseShop(2);

        // This payment leaves cash one below the price: with cash 1000 and price 300 it pays 701
        // and leaves 299.
        game.Pay(game.Cash - corner.Price + 1);
        Assert.False(ShopManager.Instance.UpdateShop(corner));
        game.Earn(1);
        // Copies of the first item are added until the inventory holds more items than the corner
        // shop has room for.
        while (game.Shop.InventoryList.Count <= corner.InventorySize)
            ShopManager.Instance.AddItem(game.Shop.InventoryList[0].Item, 0, 0, false);
        Assert.False(ShopManager.Instance.UpdateShop(corner));
        Assert.Same(start, game.Shop.BaseShop);
        // The refused change has left cash exactly at the price.
        Assert.Equal(corner.Price, game.Cash);

        // Only the surplus is removed, so the item count now equals the shop's InventorySize.
        ShopManager.Instance.RemoveRandomItem(game.Shop.InventoryList.Count - corner.InventorySize);
        Assert.False(ShopManager.Instance.UpdateShop(corner)); // moved: 3 fame points are no new level
        Assert.Same(corner, game.Shop.BaseShop);
        Assert.Equal(0, game.Cash);
    }

    [Fact]
    public void PriceEstimatesStayWithinTheCompetenceError()
    {
        Game game = GameHost.NewGame();
        // The most expensive item gives the widest absolute bounds.
        Item item = game.Shop.InventoryList.OrderByDescending(i => i.Item.FinalPrice).First().Item;
        int price = item.FinalPrice;
        // Half a counter offer step is added on top of the upper bounds as room for rounding up.
        int rounding = Utils.GetCounterOfferIncrement(2 * price);

        PCManager.Instance.SetSkill(PCSkill.COMPETENCE, PCManager.SKILL_MAXIMUM_POINTS);
        for (int i = 0; i < 100; i++)
            Assert.InRange(PCManager.Instance.EstimatePriceForItem(item), price * 0.97 - 1, price * 1.03 + rounding);

        PCManager.Instance.SetSkill(PCSkill.COMPETENCE, 0);
        int failed = 0;
        for (int i = 0; i < 100; i++)
        {
            int estimate = PCManager.Instance.EstimatePriceForItem(item);
            // With no competence an estimate of 0 counts as a failed estimate; any other estimate
            // must be within 30%.
            if (estimate == 0) failed++;
            else Assert.InRange(estimate, price * 0.7 - 1, price * 1.3 + rounding);
        }
        // Across 100 tries at least one estimate must fail and at least one must succeed.
        Assert.InRange(failed, 1, 99);
    }
}
