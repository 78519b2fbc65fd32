/*
 * Holds the whole state of a running game: phase, language, time played, the PC, difficulty, shop,
 * stats, day, cash, reputation, helper charges, the ad and event lists, encounter progress,
 * reached outcomes and unlocked achievements. ToJson turns it into a string with JsonUtility.
 * Money changes go through Pay and Earn, which also feed GameStats. IncrementDay advances the day
 * and ages direct events, and AddCompletedEncounter records an encounter and stamps the current
 * day as the last encounter day.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[System.Serializable]
public class Game
{
    [SerializeField] private GamePhase gamePhase = GamePhase.NULL;
    [SerializeField] string language;
    [SerializeField] float timePlayed = 0;

    [SerializeField] private PC pc = new PC();
    [SerializeField] private DifficultyLevel difficulty = DifficultyLevel.EASY;
    [SerializeField] private Shop shop = new Shop();
    [SerializeField] GameStats gameStats = new GameStats();

    [SerializeField] private List<StartDayWindowData> windowList = new List<StartDayWindowData>();
    [SerializeField] private List<Employee> employeeAdList = new List<Employee>();
    [SerializeField] private List<BaseShop> shopAdList = new List<BaseShop>();
    [SerializeField] private List<DirectEvent> eventAdList = new List<DirectEvent>();
    [SerializeField] private List<RewardEvent> rewardAdList = new List<RewardEvent>();
    [SerializeField] private List<AuctionEvent> auctionAdList = new List<AuctionEvent>();
    [SerializeField] private List<Article> dummyAdList = new List<Article>();
    [SerializeField] private AuctionSell currentAuctionSell = null;
    [SerializeField] int nextAuctionBuyDay = -1;
    [SerializeField] private int lastEncounterDay = 0;

    [SerializeField] private List<DirectEvent> directEventList = new List<DirectEvent>();
    [SerializeField] private List<NPCAssetInfo> npcAssetInfoList = new List<NPCAssetInfo>();

    [SerializeField] int activeEncounterId = -1;
    [SerializeField] int activeDialogueId = -1;
    [SerializeField] private List<int> completedEncounterIdList = new List<int>();
    [SerializeField] private int nextEncounterDay = -1;

    /// <summary>
    /// AddEncounterOuctome keeps this list free of duplicates, but EncounterOutcomeList hands out
    /// the live list, so code that adds to it directly bypasses that check.
    /// </summary>
    [SerializeField] private List<EncounterOutcome> encounterOutcomeList = new List<EncounterOutcome>();
    
    /// <summary>
    /// Duplicates are not checked on add; IsAchievementUnlocked only asks whether the id is
    /// present.
    /// </summary>
    [SerializeField] private List<String> unlockedAchievementList = new List<String>();

    public Game()
    {

    }

    public GamePhase GamePhase
    {
        set { gamePhase = value; }
        get { return gamePhase; }
    }

    public string Language
    {
        set { language = value; }
        get { return language; }
    }

    public PC Pc
    {
        get { return pc; }
    }

    public Shop Shop
    {
        get { return shop; }
    }

    public GameStats GameStats
    {
        get { return gameStats; }
    }

    public List<StartDayWindowData> WindowList
    {
        set { windowList = value; }
        get { return windowList; }
    }

    public List<Employee> EmployeeAdList
    {
        set { employeeAdList = value; }
        get { return employeeAdList; }
    }

    public List<BaseShop> ShopAdList
    {
        set { shopAdList = value; }
        get { return shopAdList; }
    }

    public List<DirectEvent> EventAdList
    {
        set { eventAdList = value; }
        get { return eventAdList; }
    }

    public List<Article> DummyAdList
    {
        set { dummyAdList = value; }
        get { return dummyAdList; }
    }
    
    public int NextAuctionBuyDay {
        get { return nextAuctionBuyDay; }
        set { nextAuctionBuyDay = value; }
    }
    
    public AuctionSell CurrentAuctionSell 
    {
        set { currentAuctionSell = value; }
        get { return currentAuctionSell; }
    }
    
    public List<NPCAssetInfo> NpcAssetInfoList {
        set { npcAssetInfoList = value; }
        get { return npcAssetInfoList; }
    }
    public DifficultyLevel Difficulty
    {
        get { return difficulty; }
    }

    /// <summary>
    /// Day and Cash have no setters. The day moves only through IncrementDay, and cash only through
    /// InitializeCash, Pay, Earn and PreFailHelp.
    /// </summary>
    public int Day
    {
        get { return day; }
    }

    public int Cash
    {
        get { return cash; }
    }
    
    public List<DirectEvent> DirectEventList {
        set { directEventList = value; }
        get { return directEventList; }
    }
    
    public List<RewardEvent> RewardAdList
    {
        set { rewardAdList = value; }
        get { return rewardAdList; }
    }
    
    public List<AuctionEvent> AuctionAdList
    {
        set { auctionAdList = value; }
        get { return auctionAdList; }
    }

    /// <summary>
    /// True while at least one pre-fail charge is left; PreFailHelp spends one per call.
    /// </summary>
    public bool PreFailCashAvailable {
        get { return preFailCashTimesAvailable > 0; }
    }

    public int PreFailCashTimesAvailable {
        get { return preFailCashTimesAvailable; }
    }

    /// <summary>
    /// Recomputed on every read as the PC's characteristics sum plus the base shop's fame points,
    /// with the shop term 0 when there is no shop or base shop. For example, characteristics of 14
    /// and a base shop worth 6 give 20, and Level below is derived from that figure each time.
    /// </summary>
    public int FamePoints
    {
        get
        {
            int shopPoints = 0;
            if (Shop != null && Shop.BaseShop != null)
            {
                shopPoints = Shop.BaseShop.FamePoints;
            }
            return Pc.SumOfCharacteristics + shopPoints;
        }
    }

    public PCLevel Level
    {
        get { return PCLevelMethods.GetLevel(FamePoints); }
    }
    
    /// <summary>
    /// The setter does not clamp; ReputationLevel maps whatever value is stored each time it is
    /// read.
    /// </summary>
    [SerializeField] int reputation = PCReputationMethods.STARTING_REPUTATION_POINTS;

    public int Reputation
    {
        get { return reputation; }
        set {  reputation = value; }
    }

    public PCReputation ReputationLevel
    {
        get { return PCReputationMethods.GetReputationLevel(reputation); }
    }

    [SerializeField] private int day;
    [SerializeField] private int cash;
    [SerializeField] private int callExpertAvailable = 0;
    [SerializeField] private int brainwashAvailable = 0;
    [SerializeField] private int preFailCashTimesAvailable = GameManager.PRE_FAIL_HELP_STARTING_CHARGES_NUMBER;
    [SerializeField] private bool infiniteMode = false;

    public int CallExpertAvailable
    {
        get { return callExpertAvailable; }
        set { callExpertAvailable = value; }
    }

    public int BrainwashAvailable
    {
        get { return brainwashAvailable; }
        set { brainwashAvailable = value; }
    }

    public bool InfiniteMode
    {
        set { infiniteMode = value; }
        get { return infiniteMode; }
    }

    public int ActiveEncounterId
    {
        set { activeEncounterId = value; }
        get { return activeEncounterId; }
    }

    public int LastEncounterDay
    {
        get { return lastEncounterDay; }
    }

    public int NextEncounterDay
    {
        set { nextEncounterDay = value; }
        get { return nextEncounterDay; }
    }
    
    public int ActiveDialogueId {
        set { activeDialogueId = value; }
        get { return activeDialogueId; }
    }
    
    public float TimePlayed {
        get { return timePlayed; }
    }
    
    public List<EncounterOutcome> EncounterOutcomeList {
       get { return encounterOutcomeList; }
    }
    
    public void AddUnlockedAchievement(String achievementId) {
        unlockedAchievementList.Add(achievementId);
    }
    
    public bool IsAchievementUnlocked(String achievementId) {
        return unlockedAchievementList.Contains(achievementId);
    }

    public void IncrementTimePlayed(float amountPlayed) {
        this.timePlayed = this.timePlayed + amountPlayed;
    }

    /// <summary>
    /// Events with positive Life lose one per day and are dropped when they reach exactly 0, so an
    /// event with Life 1 disappears on the next call. An event with Life 0 is removed without being
    /// decremented. A negative Life is neither decremented nor removed, so that event stays in the
    /// list.
    /// </summary>
    public void IncrementDay() {
        day++;
        // Updating events
        foreach (DirectEvent directEvent in DirectEventList) {
            if (directEvent.Life > 0) {
                directEvent.Life--;
            }
        }
        DirectEventList.RemoveAll(x => x.Life == 0);
    }

    /// <summary>
    /// Zero counts as not positive, so a balance of exactly 0 already qualifies for pre-fail help.
    /// </summary>
    public bool IsCashPositive()
    {
        return cash > 0;
    }

    /// <summary>
    /// 0 is the marker for using the difficulty's starting money, so this cannot set exactly 0
    /// cash. For example, InitializeCash(500) sets 500, while InitializeCash() with the default
    /// difficulty uses EASY's starting money. Stats are not touched.
    /// </summary>
    public void InitializeCash(int manualCash = 0)
    {
        if (manualCash == 0) 
        {
            cash = DifficultyLevelMethods.getStartingMoney(Difficulty);
        }
        else {
            cash = manualCash;
        }
    }

    /// <summary>
    /// Cash has no lower bound here and may reach zero or below, which is what PreFailHelpIsNeeded
    /// looks for. The stats record the same amount as an expense.
    /// </summary>
    public void Pay(int amount)
    {
        cash -= amount;
        gameStats.Pay(amount);
    }

    /// <summary>
    /// The sum is taken in long so it cannot wrap; if it would reach int.MaxValue or more, cash is
    /// set to int.MaxValue. With cash at int.MaxValue - 5, Earn(3) adds normally, while Earn(5)
    /// logs and caps. GameStats still receives the full amount, even when cash is capped.
    /// </summary>
    public void Earn(int amount)
    {
        if (((long)this.cash) + amount < int.MaxValue) {
            this.cash += amount;
        }
        else {
            Debug.LogError("Capping cash to int.MaxValue!");
            this.cash = int.MaxValue;
        }
        gameStats.Earn(amount);
    }

    public bool PreFailHelpIsNeeded()
    {
        return !IsCashPositive() && PreFailCashAvailable;
    }

    /// <summary>
    /// Does not check for a remaining charge itself, so callers should test PreFailHelpIsNeeded
    /// first or the count goes below zero. The charge is spent before Earn. The analytics call then
    /// reports the cash after the help was added, along with inventory size from ShopManager and
    /// the game totals for items sold and bought.
    /// </summary>
    public void PreFailHelp()
    {
        preFailCashTimesAvailable--;
        Earn(GameManager.PRE_FAIL_HELP_CASH_AMOUNT);
        AnalyticsService.PreFailHelp(day, cash, ShopManager.Instance.GetNumberOfItemsInInventory(), gameStats.GetStats(GameStatType.ITEMS_SOLD).GameTotal, gameStats.GetStats(GameStatType.ITEMS_BOUGHT).GameTotal);
    }

    public void AddEncounterOuctome(EncounterOutcome encounterOutcome)
    {
        if (!encounterOutcomeList.Contains(encounterOutcome)) {
            encounterOutcomeList.Add(encounterOutcome);
        }
    }

    public void RemoveEncounterOuctome(EncounterOutcome encounterOutcome) {
        encounterOutcomeList.Remove(encounterOutcome);
    }

    public void RemoveCompletedEncounter(int encounterId) {
        completedEncounterIdList.Remove(encounterId);
    }

    public bool HasEncounterOutcome(EncounterOutcome encounterOutcome)
    {
        if (encounterOutcomeList == null || encounterOutcomeList.Count == 0)
        {
            return false;
        }
        return encounterOutcomeList.Contains(encounterOutcome);
    }

    /// <summary>
    /// Builds a new list on each call and keeps the stored order; an outcome with no visibility
    /// rule makes IsVisibleToPlayer throw here.
    /// </summary>
    public List<EncounterOutcome> GetVisibleEncounterOutcomeList()
    {
        List<EncounterOutcome> visibleEncounterOutcomeList = new List<EncounterOutcome>();

        foreach (EncounterOutcome encounterOutcome in encounterOutcomeList)
        {
            if (encounterOutcome.IsVisibleToPlayer())
            {
              visibleEncounterOutcomeList.Add(encounterOutcome);
            }
        }
        return visibleEncounterOutcomeList;
    }

    public int GetVisibleEncounterOutcomeListCount()
    {
        return GetVisibleEncounterOutcomeList().Count;
    }

    /// <summary>
    /// Ids are not deduplicated, and RemoveCompletedEncounter takes out a single occurrence, so an
    /// id added twice still counts as completed after one removal.
    /// </summary>
    public void AddCompletedEncounter(int encounterId)
    {
        completedEncounterIdList.Add(encounterId);
        lastEncounterDay = day;
        nextEncounterDay = -1; // An encounter has been completed, so there is no pending next encounter day
    }

    public bool HasCompletedEncounter(int encounterId)
    {
        if (completedEncounterIdList == null || completedEncounterIdList.Count == 0)
        {
            return false;
        }
        return completedEncounterIdList.Contains(encounterId);
    }
    
    public override string ToString()
    {
        return "[GAME: Pc=" + pc.ToString() + ", Difficulty=" + difficulty.ToString() + ", Day=" + day + ", Shop=" + shop.ToString()
            + ", Stats=" + gameStats.ToString() + "]";
    }

    /// <summary>
    /// Returns null instead of throwing when serialization fails, after logging and reporting the
    /// error, so callers must handle null.
    /// </summary>
    public string ToJson()
    {
        string jsonString = null;
        try
        {
            jsonString = JsonUtility.ToJson(this);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            AnalyticsService.ReportError("JSON", e.Message);
        }
        return jsonString;
    }

    public byte[] ToJsonBytes()
    {
        byte[] jsonStringBytes = null;
        try
        {
            // If ToJson returned null, GetBytes throws, and the catch turns that into a null
            // result as well. The bytes use Encoding.Default, so they must be decoded with the
            // same encoding.
            jsonStringBytes = Encoding.Default.GetBytes(ToJson());
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            AnalyticsService.ReportError("JSON_B", e.Message);
        }
        return jsonStringBytes;
    }
}
