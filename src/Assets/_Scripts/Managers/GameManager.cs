/*
 * Keeps the running Game in a singleton that survives scene loads and applies the rules that
 * change it, from setting up a new game with the lowest-fame shop and its starting items to
 * saving, selling, reputation, encounters and direct event modifiers. The first instance to wake
 * becomes Instance and later copies destroy themselves. Time played grows each frame only while a
 * game exists and MainGameDirector is alive. The win and lose checks only return a condition; the
 * matching GoTo method then reports results, saves or deletes the game and hands the scene change
 * to MainGameDirector.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Reaching any one of cash, days or level wins, checked in that order by
    /// WinConditionTriggered.
    /// </summary>
    public const int CASH_TO_WIN = 1000000;
    public const int DAYS_TO_WIN = 364;
    public const int PRE_FAIL_HELP_CASH_AMOUNT = 1000;
    public const int PRE_FAIL_HELP_STARTING_CHARGES_NUMBER = 3;

    private static GameManager instance;
    private Game game;
    private string endGameDescription;
    /// <summary>
    /// Null when no win has happened since the last new game or loss.
    /// </summary>
    private WinCondition? victoryType;

    public static GameManager Instance { get { return instance; } }

    private void Awake()
    {
        // A duplicate returns before touching instance, so the first manager and its game stay in
        // place.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        instance = this;
    }

    private void Update()
    {
        // Time is played while the game scene (its director) is alive
        if (game != null && MainGameDirector.Instance != null)
        {
            // Time.deltaTime is scaled, so frames at a time scale of 0 add nothing.
            game.IncrementTimePlayed(Time.deltaTime);
        }
    }

    public Game Game
    {
        get { return game; }
        set { game = value; }
    }

    public string EndGameDescription
    {
        get { return endGameDescription; }
    }

    public WinCondition? VictoryType
    {
        get { return victoryType; }
    }

    public void StartNewGame()
    {
        game = new Game();
        game.InitializeCash();
        // The starting shop is the least famous one
        game.Shop.BaseShop = DatabaseManager.Instance.GetDataService().GetAllBaseShop().OrderBy(x => x.FamePoints).ThenBy(x => x.Id).First();

        List<Item> startingItems = ItemGeneratorService.generateStartingItems();
        if (GlobalConstants.IS_PAID_VERSION)
        {
            // The premium reward item joins the starting items only in the paid build.
            startingItems.Add(ItemGeneratorService.generatePremiumRewardStartingItem());
        }
        foreach (Item item in startingItems)
        {
            // Items are added at a cost of 0, priced by the PC's estimate.
            ShopManager.Instance.AddItem(item, 0, PCManager.Instance.EstimatePriceForItem(item), false);
        }

        // The manager outlives scenes, so a previous ending's data is cleared here.
        endGameDescription = null;
        victoryType = null;
        AnalyticsService.StartNewGame();
        // With showError false, a failed first save opens no window.
        SaveGame(false);
    }

    public bool SaveGame(bool showError = true)
    {
        // The end of day save also refreshes the backup
        bool saved = SaveService.SaveGame(game, game.GamePhase == GamePhase.EndDay);
        if (!saved && showError)
        {
            PrintErrorWindow(TextManager.GetSavegameIssueDescription(), "ALERT_NO_SAVE");
        }
        return saved;
    }

    public static void PrintErrorWindow(string description, string errorCode)
    {
        // Logged and reported before the window opens; the code is shown in brackets after the
        // description.
        Debug.LogError("Error " + errorCode + ": " + description);
        AnalyticsService.ReportError(errorCode, description);

        GameObject window = Instantiate(AssetBundleManager.Instance.GetGenericWindow());
        window.GetComponent<GenericWindow>().PrintOnWindow(TextManager.Warning(), description + "\n(" + errorCode + ")", false, false);
    }

    public void ChangeReputation(int value)
    {
        // Clamps the new total into the reputation bounds, so large gains or losses stop at the
        // limits.
        game.Reputation = Mathf.Max(PCReputationMethods.MINIMUM_REPUTATION_POINTS, Mathf.Min(PCReputationMethods.MAXIMUM_REPUTATION_POINTS, game.Reputation + value));
    }

    // A brainwash is the task of the brainwasher
    public void ConsumeBrainwash()
    {
        game.BrainwashAvailable--;
        game.GameStats.IncrementEmployeeCompletedTask(EmployeeType.BRAINWASHER);
    }

    // Sum of the values of the ongoing events with this effect (percentages)
    public int GetDirectEventModifier(EventEffect effect)
    {
        if (game == null)
        {
            // Without a game there is no modifier.
            return 0;
        }
        // ValueMax of each matching event is summed: events of 10 and 15 give 25; none gives 0.
        return game.DirectEventList.Where(x => x.Effect == effect).Sum(x => x.ValueMax);
    }

    public float GetDirectEventQueueModifierPercentage()
    {
        // Divides by 100f to turn a percentage into a fraction: 25 becomes 0.25.
        return GetDirectEventModifier(EventEffect.QUEUE_MOD) / 100f;
    }

    public void Sell(InventoryItem inventoryItem, int price, bool isIdentifiedAsFake, bool customerServed)
    {
        // Cash and stats are updated before the item leaves the inventory.
        game.Earn(price);
        game.GameStats.IncrementItemsSold(price, inventoryItem.Item.FinalRarity, isIdentifiedAsFake, customerServed);
        ShopManager.Instance.RemoveItem(inventoryItem);
    }

    // The encounter of the day: it starts from its first dialogue and will not be proposed again
    public void SetEncounterValues(Encounter encounter)
    {
        game.ActiveEncounterId = encounter.Id;
        game.ActiveDialogueId = encounter.GetStartingDialogue().Id;
        // The encounter counts as completed as soon as it starts.
        game.AddCompletedEncounter(encounter.Id);
    }

    public void ResetEncounterValues()
    {
        // -1 marks no active encounter or dialogue.
        game.ActiveEncounterId = -1;
        game.ActiveDialogueId = -1;
    }

    // The encounter can be proposed again
    public void ResetEncounter(int encounterId)
    {
        game.RemoveCompletedEncounter(encounterId);
    }

    public WinCondition? WinConditionTriggered()
    {
        // Once won, the game goes on in infinite mode
        if (game.InfiniteMode)
        {
            return null;
        }
        // Checked in order, so if cash and days both qualify, CASH is reported.
        if (game.Cash >= CASH_TO_WIN)
        {
            return WinCondition.CASH;
        }
        // Day 364 itself already wins.
        if (game.Day >= DAYS_TO_WIN)
        {
            return WinCondition.DAYS;
        }
        // Master or above (a shop move can skip from Expert to Grandmaster)
        if (game.Level >= PCLevel.MASTER)
        {
            return WinCondition.LEVEL;
        }
        return null;
    }

    public LoseCondition? LoseConditionTriggered()
    {
        // Any positive cash ends the check; help and loss apply only otherwise.
        if (game.IsCashPositive())
        {
            return null;
        }
        if (game.PreFailHelpIsNeeded())
        {
            // The help is applied, announced with the remaining charges and saved at once, and the
            // game goes on.
            game.PreFailHelp();
            GameObject window = Instantiate(AssetBundleManager.Instance.GetGenericWindow());
            window.GetComponent<GenericWindow>().PrintOnWindow(TextManager.PreFailHelpTitle(), TextManager.PreFailHelpDescription(game.PreFailCashTimesAvailable), true, false);
            SaveGame(false);
            return null;
        }
        // With no help left, non-positive cash loses.
        return LoseCondition.CASH;
    }

    public void GoToWinGame(WinCondition winCondition, bool weekEnded)
    {
        // Kept on the manager, which survives the scene change, for readers after it.
        victoryType = winCondition;
        switch (winCondition)
        {
            case WinCondition.CASH:
                endGameDescription = TextManager.WinConditionCashDescription();
                break;
            case WinCondition.DAYS:
                endGameDescription = TextManager.WinConditionDayDescription();
                break;
            case WinCondition.LEVEL:
                endGameDescription = TextManager.WinConditionLevelDescription();
                break;
        }

        // Runs before InfiniteMode is set below, so weekly achievements see the flag as it was
        // during play.
        ReportEndOfWeek(weekEnded);
        AchievementService.UpdateEndGameAchievements(winCondition);
        LeaderboardService.UpdateWinGameLeaderboards(game.Day, game.TimePlayed, game.InfiniteMode, game.Pc.Nickname);
        AnalyticsService.WinGame(winCondition.ToString(), game.Day, game.Cash, game.Pc.SumOfCharacteristics, game.Shop.BaseShop.Id, game.Shop.InventoryList.Count, game.TimePlayed);

        // Continuing after the win (EndGameLinks.ContinueGame) loads this save: infinite mode, from the next day
        game.InfiniteMode = true;
        // With InfiniteMode saved as true, WinConditionTriggered returns null for the rest of this
        // game.
        game.GamePhase = GamePhase.NULL;
        SaveGame(false);

        MainGameDirector.Instance.GoToEndGameWin();
    }

    public void GoToLoseGame(LoseCondition loseCondition, bool weekEnded)
    {
        // Clears any earlier win type, since a loss has none.
        victoryType = null;
        // CASH is the only lose condition
        endGameDescription = TextManager.LoseConditionCashDescription();

        ReportEndOfWeek(weekEnded);
        AnalyticsService.LoseGame(loseCondition.ToString(), game.Day, game.Cash, game.Pc.SumOfCharacteristics, game.Shop.BaseShop.Id, game.Shop.InventoryList.Count);
        // A lost game cannot be continued
        SaveService.DeleteSavegame();

        MainGameDirector.Instance.GoToEndGameLose();
    }

    // The game ends in the middle of a week: its weekly results count all the same
    private void ReportEndOfWeek(bool weekEnded)
    {
        // Only a game ending mid-week updates weekly achievements here.
        if (!weekEnded)
        {
            AchievementService.UpdateWeeklyAchievements(game.InfiniteMode);
        }
    }
}
