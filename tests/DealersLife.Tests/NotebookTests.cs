using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 19: the notebook's pages, the employees' tasks, firing, locking and trashing items, raising a PC skill.</summary>
public class NotebookTests
{
    // A new game at the start of the first day with the employees given (at the highest level: the shortest tasks)
    private static Game NewGameWith(params EmployeeType[] employeeTypes)
    {
        Game game = GameHost.NewGame();
        foreach (EmployeeType type in employeeTypes)
        {
            Employee employee = NPCGeneratorService.generateNewEmployee(type.IsEmployeeActive(), game.Level, type);
            employee.Level = 3;
            ShopManager.Instance.Hire(employee, true);
        }
        return game;
    }

    // A notebook page from the start of day's buttons (1 employees, 2 inventory, 3 PC, 4 world)
    private static void OpenNotebook(string button)
    {
        GameHost.Call<GameInfo>(button);
        EngineLoop.Wait(1f);
    }

    // A notebook button, then a frame (as between two taps: what a page clears is gone)
    private static void Click(string button)
    {
        GameHost.Call<TaccuinoWindowCanvas>(button);
        EngineLoop.Frames(1);
    }

    // The day ends and the next one starts (tasks go on at the start of each day)
    private static void NextDay()
    {
        GameHost.Call<MainGameDirector>("GoToEndDay");
        EngineLoop.Frames(2);
        GameHost.Call<EndDayManager>("ContinueButton");
        EngineLoop.Wait(1f);
    }

    // Gives the task to the employee of that type on the item of the inventory page's first record
    private static void AssignTask(string employeeType)
    {
        OpenNotebook("InventoryButton");
        Scenes.Live<InventoryItemRecord>()[0].TaskButton(employeeType);
        EngineLoop.Frames(1);
        Scenes.Live<TaskWindow>().Single().TaskButton();
        EngineLoop.Frames(1);
    }

    // The shop opens: the customers' queue of the day is made
    private static void OpenShop()
    {
        GameHost.Call<StartDayCanvass>("OpenButton");
        GameHost.Call<StartDayCanvass>("OpenShop");
        EngineLoop.Frames(3);
    }

    private static void CompleteTasks(Game game)
    {
        // At most 6 days pass, so a task that never ends fails the assertion instead of looping
        // forever.
        for (int day = 0; day < 6 && game.Shop.EmployeeTasks.Count > 0; day++)
            NextDay();
        Assert.Empty(game.Shop.EmployeeTasks);
    }

    /// <summary>
    /// AssignTask works on the first record, so the item is moved to index 0.
    /// </summary>
    private static void PutFirst(Game game, InventoryItem item)
    {
        game.Shop.InventoryList.Remove(item);
        game.Shop.InventoryList.Insert(0, item);
    }

    [Fact]
    public void TheFourPagesOpenAndPageThrough()
    {
        NewGameWith(EmployeeType.EXPERT);
        OpenNotebook("InventoryButton");
        List<InventoryItemRecord> page1 = Scenes.Live<InventoryItemRecord>();
        // Two records to a page.
        Assert.Equal(2, page1.Count);
        Click("NextPage");
        Click("NextPage");
        Assert.Single(Scenes.Live<InventoryItemRecord>()); // 5 items, 2 a page: the third page has the last one
        // The third page shows a record other than those of the first page.
        Assert.DoesNotContain(Scenes.Live<InventoryItemRecord>()[0], page1);
        Click("PrevPage");
        Assert.Equal(2, Scenes.Live<InventoryItemRecord>().Count);

        Click("EmployeeButton");
        Assert.Single(Scenes.Live<EmployeeRecord>());
        // Switching pages clears the previous page's records.
        Assert.Empty(Scenes.Live<InventoryItemRecord>());
        Click("PCButton");
        Assert.Single(Scenes.Live<PCInfo>());
        Assert.Single(Scenes.Live<PCSkillsManager>());
        Click("WorldButton");
        Assert.Single(Scenes.Live<ShopWorldDetails>());
        Assert.Single(Scenes.Live<EventsWorldDetails>());

        Click("ExitWindow");
        EngineLoop.Wait(1f);
        Assert.Null(GameHost.Live<TaccuinoWindowCanvas>());
    }

    [Fact]
    public void AnExpertTaskCostsItsPriceAndDaysLaterTheItemHasAnExpertEstimate()
    {
        Game game = NewGameWith(EmployeeType.EXPERT);
        InventoryItem item = game.Shop.InventoryList[0];
        // The cost is read before assigning, from the same employee the task goes to.
        int cost = ShopManager.Instance.GetTaskableEmployeeList(EmployeeType.EXPERT)[0].GetTaskCost(item.Item);
        int cash = game.Cash, payed = item.Payed;

        AssignTask("EXPERT");

        Assert.Equal(cash - cost, game.Cash);
        // The task cost counts towards what was paid for the item.
        Assert.Equal(payed + cost, item.Payed);
        Assert.False(item.EstimatedByExpert);
        CompleteTasks(game);
        Assert.True(item.EstimatedByExpert);
        Assert.Equal(3, game.CallExpertAvailable); // and each day as many quick estimates as his level
        Assert.Equal(1, game.GameStats.GetStats(GameStatType.EXPERT_TASKS_COMPLETED).GameTotal);
    }

    [Fact]
    public void ARestorerImprovesAnItemAndAForgerMakesATreasureOfOne()
    {
        Game game = NewGameWith(EmployeeType.RESTORER, EmployeeType.FORGER, EmployeeType.BRAINWASHER);
        // The item must be below VERY_GOOD, since its quality is expected to rise by one step.
        InventoryItem restored = game.Shop.InventoryList.First(x => x.Item.Quality != Quality.VERY_GOOD);
        PutFirst(game, restored);
        Quality quality = restored.Item.Quality;
        AssignTask("RESTORER");

        // The forged item must be one without a task already, as the restorer's item has one.
        InventoryItem forged = game.Shop.InventoryList.First(x => x.CanBeForged && ShopManager.Instance.GetTaskByItem(x) == null);
        PutFirst(game, forged);
        int price = forged.Item.FinalPrice, cash = game.Cash;
        AssignTask("FORGER");
        Assert.Equal(cash, game.Cash); // the forger asks for his share when the job is done

        CompleteTasks(game);
        Assert.Equal(quality + 1, restored.Item.Quality);
        // A forgery adds context or personality, is no longer authentic and sells for more.
        Assert.True(forged.Item.HasContext || forged.Item.HasPersonality);
        Assert.False(forged.Item.Authentic);
        Assert.True(forged.Item.FinalPrice > price);
        Assert.Equal(1, game.GameStats.GetStats(GameStatType.RESTORER_TASKS_COMPLETED).GameTotal);
        Assert.Equal(1, game.GameStats.GetStats(GameStatType.FORGER_TASKS_COMPLETED).GameTotal);
        Assert.Equal(3, game.BrainwashAvailable); // the brainwasher has no task: his brainwashes come each day
    }

    [Fact]
    public void ATaskIsStoppedAndAnEmployeeFiredOnlyWhereTheCodeAllows()
    {
        Game game = NewGameWith(EmployeeType.EXPERT);
        AssignTask("EXPERT");
        // One employee busy out of one hired.
        Assert.Equal("1/1", GameHost.Live<InventoryEmployees>().GetComponent<Text>().text);
        OpenShop();

        // In the shop's day no task is given, a task can be stopped, an employee without a task is not fired
        GameHost.Call<TableGameInfo>("InventoryButton");
        EngineLoop.Wait(1f);
        // The record in second place has no task, and its estimate button is disabled while the
        // shop is open.
        Assert.False(Scenes.Live<InventoryItemRecord>()[1].transform.Find("estimateButton").GetComponent<Button>().interactable);
        Click("EmployeeButton");
        EmployeeRecord record = Scenes.Live<EmployeeRecord>().Single();
        Assert.True(record.transform.Find("EmployeeButton").GetComponent<Button>().interactable);
        record.EmployeeButton();
        EngineLoop.Frames(1);
        Scenes.Live<EmployeeStopTaskWindowCanvas>().Single().OkButton();
        EngineLoop.Frames(1);
        Assert.Empty(game.Shop.EmployeeTasks);
        // With the task stopped, the employee cannot be fired during the shop's day. This holds on
        // the redrawn page too.
        Assert.False(record.transform.Find("EmployeeButton").GetComponent<Button>().interactable);
        Click("EmployeeButton");
        Assert.False(Scenes.Live<EmployeeRecord>().Single().transform.Find("EmployeeButton").GetComponent<Button>().interactable);

        // In the morning he can be fired
        NextDay();
        OpenNotebook("EmployeeButton");
        record = Scenes.Live<EmployeeRecord>().Single();
        Assert.True(record.transform.Find("EmployeeButton").GetComponent<Button>().interactable);
        record.EmployeeButton();
        EngineLoop.Frames(1);
        Scenes.Live<EmployeeFireWindowCanvas>().Single().OkButton();
        EngineLoop.Frames(1);
        Assert.Equal(0, ShopManager.Instance.TotalEmployeeCount());
        Assert.Empty(Scenes.Live<EmployeeRecord>());
        Assert.Equal("0/1", GameHost.Live<InventoryEmployees>().GetComponent<Text>().text);
    }

    [Fact]
    public void ALockedItemIsNotWhatABuyerAsksFor()
    {
        Game game = GameHost.NewGame();
        InventoryItem unlocked = game.Shop.InventoryList[0];
        OpenNotebook("InventoryButton");
        // All items but the first are locked across the three pages (2, 2 and 1 records).
        for (int page = 0; page < 3; page++)
        {
            foreach (InventoryItemRecord record in Scenes.Live<InventoryItemRecord>().Skip(page == 0 ? 1 : 0))
                record.LockItemButton();
            Click("NextPage");
        }
        Assert.Equal(4, game.Shop.InventoryList.Count(x => x.Locked));
        Click("ExitWindow");
        EngineLoop.Wait(1f);

        OpenShop();
        // Every queued buyer, and any newly generated one, asks for the single unlocked item.
        Assert.All(game.NpcAssetInfoList.Where(x => x.Npc.Type == NPCType.BUYER), x => Assert.Equal(unlocked.Id, x.Npc.InventoryId));
        for (int i = 0; i < 10; i++)
            Assert.Equal(unlocked.Id, NPCGeneratorService.generateNewNPC(game.Level, NPCType.BUYER).InventoryId);

        // All locked: no event asks for a rare item, and a buyer comes in as a seller, at a seller's prices
        unlocked.Item.FinalRarity = Rarity.RARE;
        unlocked.Locked = true;
        Assert.DoesNotContain(EventCondition.RARE_ITEM, DirectEventService.GetValidDirectEventConditions());
        for (int i = 0; i < 10; i++)
        {
            NPC seller = NPCGeneratorService.generateNewNPC(game.Level, NPCType.BUYER);
            Assert.Equal(NPCType.SELLER, seller.Type);
            // A buyer turned seller never asks more than the estimate.
            Assert.True(seller.FinalPrice <= seller.EstimatedPrice);
        }
    }

    [Fact]
    public void ATrashedItemLeavesTheInventoryButNotTheItemTheBuyerWants()
    {
        Game game = GameHost.NewGame();
        InventoryItem trashed = game.Shop.InventoryList[0];
        OpenNotebook("InventoryButton");
        Scenes.Live<InventoryItemRecord>()[0].TrashItemButton();
        EngineLoop.Frames(1);
        Scenes.Live<TrashItemWindowCanvas>().Single().OkButton();
        EngineLoop.Frames(1);
        Assert.Equal(4, game.Shop.InventoryList.Count);
        Assert.DoesNotContain(trashed, game.Shop.InventoryList);

        // The first customer of the shop's day wants the first item: that one cannot be trashed, the next one can
        OpenShop();
        // The first customer is forced to be a buyer of the first item, so that item is held back
        // from trashing.
        NPC first = NPCQueue.Instance.VisibleCustomerQueue[0].Info.Npc;
        first.Type = NPCType.BUYER;
        first.InventoryId = game.Shop.InventoryList[0].Id;
        GameHost.Call<TableGameInfo>("InventoryButton");
        EngineLoop.Wait(1f);
        List<InventoryItemRecord> records = Scenes.Live<InventoryItemRecord>();
        Assert.False(records[0].transform.Find("trashItemButton").GetComponent<Button>().interactable);
        Assert.True(records[1].transform.Find("trashItemButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void RaisingASkillCostsItsPriceAndChangesThePCOnlyInTheMorning()
    {
        Game game = GameHost.NewGame();
        int charisma = game.Pc.GetPCSkillValue(PCSkill.CHARISMA), cash = game.Cash;
        // The raise price depends on the skill's current value, so it is read before the raise.
        int price = PCManager.Instance.GetSkillIncrementPrice(charisma);
        OpenNotebook("PCButton");

        Scenes.Live<PCSkillsManager>().Single().SkillIncrementButton("charisma");
        EngineLoop.Frames(1);
        Scenes.Live<ConfirmSkillIncrementWindowCanvas>().Single().OkButton();
        EngineLoop.Frames(1);
        Assert.Equal(charisma + 1, game.Pc.GetPCSkillValue(PCSkill.CHARISMA));
        Assert.Equal(cash - price, game.Cash);

        // At the maximum, without the cash, or once the shop is open, no raise is offered
        PCManager.Instance.SetSkill(PCSkill.LUCK, PCManager.SKILL_MAXIMUM_POINTS);
        Scenes.Live<PCSkillsManager>().Single().SkillIncrementButton("luck");
        EngineLoop.Frames(1);
        Assert.Empty(Scenes.Live<ConfirmSkillIncrementWindowCanvas>());
        Assert.Contains(TextManager.MaxPCSkillLevelReached(), Scenes.Live<Text>().Select(x => x.text));
        int competence = game.Pc.GetPCSkillValue(PCSkill.COMPETENCE);
        // Cash is left one short of the competence raise.
        game.Pay(game.Cash - PCManager.Instance.GetSkillIncrementPrice(competence) + 1);
        cash = game.Cash;
        Scenes.Live<PCSkillsManager>().Single().SkillIncrementButton("competence");
        EngineLoop.Frames(1);
        Assert.Empty(Scenes.Live<ConfirmSkillIncrementWindowCanvas>());
        Assert.Contains(TextManager.NotEnoughMoney(), Scenes.Live<Text>().Select(x => x.text));
        // Once the shop is open, the notebook comes from the table. No confirmation appears and
        // neither cash nor skill changes.
        OpenShop();
        GameHost.Call<TableGameInfo>("InventoryButton");
        EngineLoop.Wait(1f);
        Click("PCButton");
        Scenes.Live<PCSkillsManager>().Single().SkillIncrementButton("competence");
        EngineLoop.Frames(1);
        Assert.Empty(Scenes.Live<ConfirmSkillIncrementWindowCanvas>());
        Assert.Equal(cash, game.Cash);
        Assert.Equal(competence, game.Pc.GetPCSkillValue(PCSkill.COMPETENCE));
    }
}
