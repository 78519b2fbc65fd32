/*
 * Runs the end-of-day screen. It fills the daily statistic labels and saves the game, and on the
 * last day of the week it also charges weekly costs, shows weekly statistics and updates the
 * leaderboards. When an interstitial ad is due, pressing continue only shows the ad, and the rest
 * of the flow runs once ExecuteContinueEndDay is called again with continueFlow true. That flow
 * updates achievements and moves on to a win, a loss or the next day. The screen also hosts cloud
 * upload and leaderboard buttons, and shows a wait window during an upload that
 * GPGOperationSuccesful closes when the result arrives.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Localization;

public class EndDayManager : MonoBehaviour
{
    public static EndDayManager Instance { get { return instance; } }

    private GameObject weeklyStats;
    [SerializeField] private GameObject videoIcon;
    [SerializeField] private GameObject connectionProblemWindowPrefab;
    [SerializeField] private GenericWindow completedWindow;
    private GenericWindow processingWindow;

    /// <summary>
    /// Localized label prefixes, loaded once in Awake and reused for every label on the screen.
    /// </summary>
    private string profits;
    private string expenses;
    private string balance;

    private string itemsSold;
    private string itemsBought;
    private string customersServed;

    private string totalEarnings;

    private string weeklyCosts;
    private string weeklyShop;
    private string weeklyEmployees;

    /// <summary>
    /// Makes ContinueButton run the flow only once per end-day screen; Initialize clears it.
    /// </summary>
    private bool continueButtonPressed;

    // DAILY STATS SECTION
    [SerializeField] private GameObject dailyProfitText;
    [SerializeField] private GameObject dailyExpenseText;
    [SerializeField] private GameObject dailyBalanceText;

    [SerializeField] private GameObject dailySellsText;
    [SerializeField] private GameObject dailyPurchasesText;
    [SerializeField] private GameObject dailyCustomersText;

    [SerializeField] private GameObject totalEarningsText;

    // WEEKLY STATS SECTION
    [SerializeField] private GameObject weeklyProfitText;
    [SerializeField] private GameObject weeklyExpenseText;
    [SerializeField] private GameObject weeklyBalanceText;

    [SerializeField] private GameObject weeklySellsText;
    [SerializeField] private GameObject weeklyPurchasesText;
    [SerializeField] private GameObject weeklyCustomersText;

    [SerializeField] private GameObject weeklyCostsText;

    [SerializeField] private GameObject goPremiumNoAdsButton;

    // STATICS
    private static EndDayManager instance;
    private void Awake()
    {
        instance = this;
        // GameObject.Find only returns active objects, so WeeklyStats must be active when Awake
        // runs.
        weeklyStats = GameObject.Find("WeeklyStats");
        profits = LocalizationService.Instance.GetTextByKey("endDayProfit");
        expenses = LocalizationService.Instance.GetTextByKey("endDayExpense");
        balance = LocalizationService.Instance.GetTextByKey("endDayBalance");
        itemsSold = LocalizationService.Instance.GetTextByKey("endDayItemSold");
        itemsBought = LocalizationService.Instance.GetTextByKey("endDayItemBought");
        customersServed = LocalizationService.Instance.GetTextByKey("endDayCustomers");
        totalEarnings = LocalizationService.Instance.GetTextByKey("endDayTotalEarnings");
        weeklyCosts = LocalizationService.Instance.GetTextByKey("endDayWeeklyCosts");
        weeklyShop = LocalizationService.Instance.GetTextByKey("endDayWeeklyShop");
        weeklyEmployees = LocalizationService.Instance.GetTextByKey("endDayWeeklyEmployees");
    }

    void OnDestroy()
    {
        StopCoroutine(IEGoToStartDay());
    }

    public void Initialize()
    {
        continueButtonPressed = false;

        dailyProfitText.GetComponent<Text>().text = profits + ": " + Utils.GetLocalizedStringForMoney(GameManager.Instance.Game.GameStats.GetStats(GameStatType.EARNINGS).DailyTotal);
        dailyExpenseText.GetComponent<Text>().text = expenses + ": " + Utils.GetLocalizedStringForMoney(GameManager.Instance.Game.GameStats.GetStats(GameStatType.EXPENSES).DailyTotal);
        dailyBalanceText.GetComponent<Text>().text = balance + ": " + Utils.GetLocalizedStringForMoney(GameManager.Instance.Game.GameStats.GetStats(GameStatType.BALANCE).DailyTotal);

        dailySellsText.GetComponent<Text>().text = itemsSold + ": " + Utils.GetLocalizedStringForNumber(GameManager.Instance.Game.GameStats.GetStats(GameStatType.ITEMS_SOLD).DailyTotal);
        dailyPurchasesText.GetComponent<Text>().text = itemsBought + ": " + Utils.GetLocalizedStringForNumber(GameManager.Instance.Game.GameStats.GetStats(GameStatType.ITEMS_BOUGHT).DailyTotal);
        dailyCustomersText.GetComponent<Text>().text = customersServed + ": " + Utils.GetLocalizedStringForNumber(GameManager.Instance.Game.GameStats.GetStats(GameStatType.CUSTOMERS).DailyTotal);

        totalEarningsText.GetComponent<Text>().text = totalEarnings + ":\n" + Utils.GetLocalizedStringForMoney(GameManager.Instance.Game.GameStats.GetStats(GameStatType.EARNINGS).GameTotal);

        // One flag drives both the video icon and the premium button, and the icon's active state
        // later decides whether continuing shows an ad.
        bool adBoardVisible = AdsManager.EndDayInterstitialAdWillBeShown();
        videoIcon.SetActive(adBoardVisible);
        goPremiumNoAdsButton.SetActive(adBoardVisible);
        this.gameObject.GetComponent<Animator>().SetBool("MoveIn", true);

        // A failed save only raises an error window; the end-day screen carries on.
        bool savegameFailed = !GameManager.Instance.SaveGame(false);
        if (savegameFailed)
        {
            GameManager.PrintErrorWindow(TextManager.GetSavegameIssueDescription(), "ALERT_ENDDAY_NO_SAVE");
        }

        if (Utils.IsLastDayOfWeek(GameManager.Instance.Game.Day))
        {
            weeklyStats.SetActive(true);
            // The cloud and leaderboard buttons live inside the weekly panel, so they can appear
            // only at the end of a week.
            weeklyStats.transform.Find("CloudSaveButton").gameObject.SetActive(GPGManager.Instance.UploadCloudButtonIsOk());
            weeklyStats.transform.Find("LeaderboardsButton").gameObject.SetActive(Utils.IsMobilePlatformOrTarget() && GPGManager.Instance.Authenticated);
            EndWeek();
        }
        else
        {
            weeklyStats.SetActive(false);
        }
    }

    private void EndWeek()
    {
        // Weekly costs are charged when the screen is initialized, not when the player continues.
        GameManager.Instance.Game.Pay(GameManager.Instance.Game.Shop.WeeklyCosts());

        weeklyProfitText.GetComponent<Text>().text = profits + ": " + Utils.GetLocalizedStringForMoney(GameManager.Instance.Game.GameStats.GetStats(GameStatType.EARNINGS).WeeklyTotal);
        weeklyExpenseText.GetComponent<Text>().text = expenses + ": " + Utils.GetLocalizedStringForMoney(GameManager.Instance.Game.GameStats.GetStats(GameStatType.EXPENSES).WeeklyTotal);
        weeklyBalanceText.GetComponent<Text>().text = balance + ": " + Utils.GetLocalizedStringForMoney(GameManager.Instance.Game.GameStats.GetStats(GameStatType.BALANCE).WeeklyTotal);

        weeklySellsText.GetComponent<Text>().text = itemsSold + ": " + Utils.GetLocalizedStringForNumber(GameManager.Instance.Game.GameStats.GetStats(GameStatType.ITEMS_SOLD).WeeklyTotal);
        weeklyPurchasesText.GetComponent<Text>().text = itemsBought + ": " + Utils.GetLocalizedStringForNumber(GameManager.Instance.Game.GameStats.GetStats(GameStatType.ITEMS_BOUGHT).WeeklyTotal);
        weeklyCustomersText.GetComponent<Text>().text = customersServed + ": " + Utils.GetLocalizedStringForNumber(GameManager.Instance.Game.GameStats.GetStats(GameStatType.CUSTOMERS).WeeklyTotal);

        weeklyCostsText.GetComponent<Text>().text = "     " + weeklyCosts + ": " + Utils.GetLocalizedStringForMoney(GameManager.Instance.Game.Shop.WeeklyCosts());

        // Sends the game-total earnings together with the highest single sale price of the week.
        LeaderboardService.UpdateWeeklyLeaderboards(
                GameManager.Instance.Game.Day,
                GameManager.Instance.Game.InfiniteMode,
                GameManager.Instance.Game.GameStats.GetStats(GameStatType.EARNINGS).GameTotal,
                GameManager.Instance.Game.GameStats.GetStats(GameStatType.ITEMS_SOLD_MAX_PRICE).WeeklyTotal,
                GameManager.Instance.Game.Pc.Nickname
            );
    }

    public void ContinueButton()
    {
        if (!continueButtonPressed)
        {
            continueButtonPressed = true;
            ExecuteContinueEndDay();
        }
    }

    public void ExecuteContinueEndDay(bool continueFlow = false)
    {
        //Ad Check
        if (!continueFlow && videoIcon.activeSelf)
        {
            AdsManager.Instance.ShowInterstitialAdForEndDay();
            return;
        }

        // Daily achievements are updated before the weekly ones and before the win and lose
        // checks.
        AchievementService.UpdateDailyAchievements(GameManager.Instance.Game.InfiniteMode);

        bool weekEnded = false;
        if (Utils.IsLastDayOfWeek(GameManager.Instance.Game.Day))
        {
            AchievementService.UpdateWeeklyAchievements(GameManager.Instance.Game.InfiniteMode);
            weekEnded = true;
        }

        // A win is checked first, so a day that meets both a win and a lose condition ends as a
        // win.
        WinCondition? winCondition = GameManager.Instance.WinConditionTriggered();
        if (winCondition.HasValue)
        {
            GameManager.Instance.GoToWinGame(winCondition.Value, weekEnded);
        }
        else
        {
            LoseCondition? loseCondition = GameManager.Instance.LoseConditionTriggered();
            if (loseCondition.HasValue)
            {
                GameManager.Instance.GoToLoseGame(loseCondition.Value, weekEnded);
            }
            else
            {
                StartCoroutine(IEGoToStartDay());
            }
        }
    }

    private IEnumerator IEGoToStartDay()
    {
        this.gameObject.GetComponent<Animator>().SetBool("MoveIn", false);
        GameObject.Find("FadingPanelCanvas").GetComponent<Animator>().SetTrigger("Play");

        // A realtime wait lets the half-second fade finish even when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(0.5f);

        MainGameDirector.Instance.GoToStartDay();
    }

    public void AdNotShown()
    {
        GameObject window = Instantiate(connectionProblemWindowPrefab);
        window.GetComponent<ConnectionProblemWindowCanvas>().Initialize(ConnectionGamePhase.END_DAY_AD);
    }

    public void UploadToCloud()
    {
        if (!GPGManager.Instance.UploadCloudButtonIsOk()) { return; }

        // Kept in a field so GPGOperationSuccesful can close it when the upload reports its
        // result.
        processingWindow = Instantiate(completedWindow);
        processingWindow.PrintOnWindow(TextManager.Wait(), TextManager.OperationInProgress(), false, false);
        processingWindow.DisableOkButton();

        //Google: Upload to Cloud
        GPGManager.Instance.UploadToCloud();
    }

    public void GPGLeaderboardsButton()
    {
        if (!GPGManager.Instance.Authenticated) { return; }

        GPGManager.Instance.ShowLeaderboards();
    }

    public void GPGOperationSuccesful(bool isOk)
    {
        // Expects UploadToCloud to have created processingWindow before this runs.
        processingWindow.OkButton();

        if (isOk)
        {
            GenericWindow newWindow = Instantiate(completedWindow);
            newWindow.PrintOnWindow(TextManager.Ok(), TextManager.OperationCompleted(), false, false);
        }
        else
        {
            GenericWindow newWindow = Instantiate(completedWindow);
            newWindow.PrintOnWindow(TextManager.Warning(), TextManager.OperationFailed(), false, false);
        }
    }
}
