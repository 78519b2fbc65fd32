/*
 * Plays whole game days through the host and checks the money, stock, statistics, scene and
 * newspaper ads that result. Each step is driven by opening the shop, serving the customer queue
 * and pressing the end-of-day buttons. Every test starts from GameHost.NewGame and keeps the
 * result in the static game field, which ServeQueue and PlainDeal read, so NewGame or EndFirstDay
 * must run before those helpers. The helpers follow each step with EngineLoop frames and then call
 * Popped, because the balloon buttons only move on when their pop animation event arrives, and the
 * test delivers that event by hand. ServeQueue loops at the counter until the phase leaves
 * MainGame, and PlainDeal walks one look, deal and accept exchange and asserts the cash and item
 * count it causes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The day cycle (issue 6): newspaper, hire and rent, the shop open to the customers, end of day and week, end of game.
/// The host delivers the animation events: StartDayCanvass.OpenShop and the balloon buttons' Popped.
/// </summary>
public class DayCycleTests
{
    /// <summary>
    /// Shared by the helpers and reassigned by each test after booting; the tests run one at a
    /// time, so no two of them use it at once.
    /// </summary>
    private static Game game;

    private static void Popped()
    {
        // Sends the Popped animation event to every balloon button alive at this moment, then
        // gives two frames for whatever follows it to run.
        foreach (NPCBaloonButton button in Scenes.Live<NPCBaloonButton>()) button.Popped();
        EngineLoop.Frames(2);
    }

    private static void Press(string label)
    {
        // Looks among Button0, Button1 and Button2 for the one whose text equals the label; First
        // throws if none of the three shows it, so pressing a choice that is not on screen fails
        // the test.
        int index = Enumerable.Range(0, 3).First(i => GameObject.Find("NPCBaloonButtons/Button" + i).GetComponentInChildren<Text>().text == label);
        // Presses by index, as the button itself would, then lets two frames pass and pops the
        // balloons so the next line of dialogue can appear.
        NPCBaloon.Instance.ButtonPressed(index);
        EngineLoop.Frames(2);
        Popped();
    }

    private static void OpenShop()
    {
        // The open button comes first, then one frame, then the OpenShop animation event that the
        // host would deliver; three frames let the scene settle before the balloons are popped.
        GameHost.Call<StartDayCanvass>("OpenButton");
        EngineLoop.Frame();
        GameHost.Call<StartDayCanvass>("OpenShop");
        EngineLoop.Frames(3);
        Popped();
    }

    // Customers come to the counter one at a time; each one is sent away unless deal says otherwise. Returns at the end of day.
    private static void ServeQueue(System.Func<NPCAssetInfo, bool> deal)
    {
        // At most 20 rounds are played, so a day that never ends fails on the phase check below
        // instead of looping forever; the loop stops as soon as the phase leaves MainGame.
        for (int i = 0; i < 20 && game.GamePhase == GamePhase.MainGame; i++)
        {
            // Exactly one visible customer must stand at position 0, and he must be the head of
            // the total queue; Single fails on none or on two.
            NPCAsset atCounter = NPCQueue.Instance.VisibleCustomerQueue.Single(c => c.ActualPosition == 0);
            Assert.Same(NPCQueue.Instance.TotalCustomerQueue[0], atCounter.Info);
            // Customers picked by the predicate get a full deal; everyone else is refused with the
            // not-interested answer.
            if (deal(atCounter.Info)) PlainDeal(atCounter.Info.Npc);
            else Press(TextManager.NotInterested());
            // Waits before popping so that the next balloon is up for the next round.
            EngineLoop.Wait(3);
            Popped();
        }
        // Ending the loop in any phase but EndDay fails the test, for example after 20 customers
        // with the shop still open.
        Assert.Equal(GamePhase.EndDay, game.GamePhase);
    }

    // Look, deal, accept the customer's price (his final price if he asks for an offer), then the two taps to the end
    private static void PlainDeal(NPC npc)
    {
        Press(TextManager.LetsSee());
        // The scan window's OK closes the look at the item before the deal is asked for.
        GameHost.Call<ScanWindowCanvas>("OkButton");
        Popped();
        Press(TextManager.LetsDeal());
        Trade trade = TradeManager.Instance.TradeService.Trade;
        // An Offer above -1 is the customer's own price; -1 means he asked for an offer, so his
        // final price is used. Offer 120 gives 120; Offer -1 with FinalPrice 95 gives 95.
        int price = trade.Offer > -1 ? trade.Offer : npc.FinalPrice;
        // Read before the deal button, so the asserts below measure only this trade.
        int cash = game.Cash, items = game.Shop.InventoryList.Count;
        // The counter offer is set to exactly that price, and the asserts below expect the trade
        // to go through.
        Object.FindObjectOfType<TradeControls>().CounterOffer = price;
        GameHost.Call<TradeControls>("DealButton");
        Popped();
        Press(TextManager.Continue());
        Press(TextManager.Continue());
        // Buying from a seller lowers cash by the price and adds one item; selling to a buyer
        // raises cash and removes one. With cash 500 and price 120, a seller leaves 380 and a
        // buyer 620.
        Assert.Equal(cash + (npc.isSeller ? -price : price), game.Cash);
        Assert.Equal(items + (npc.isSeller ? 1 : -1), game.Shop.InventoryList.Count);
    }

    private static NPCAssetInfo Customer(NPCType type)
    {
        // Generates a customer of the given type at the player's level and sets his sprite
        // positions, ready to be appended to the queue by hand.
        NPC npc = NPCGeneratorService.generateNewNPC(game.Level, type);
        NPCRenderer.Instance.setSpritePositions(npc);
        return new NPCAssetInfo(npc, true);
    }

    private static string Figure(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    private static bool WeeklyStatsShown
    {
        // GameObject.Find skips inactive objects, so the panel is looked up by name in AllObjects
        // and activeSelf tells whether it is shown; First throws if no object has that name.
        get { return EngineLoop.AllObjects.First(go => go.name == "WeeklyStats").activeSelf; }
    }

    private static void EndDayContinue()
    {
        // The end-of-day continue button, followed by a wait for the next day or the end scene to
        // load.
        GameHost.Call<EndDayManager>("ContinueButton");
        EngineLoop.Wait(2);
    }

    private static int AdsAt(Transform position)
    {
        // Counts ads of all six kinds under one newspaper position.
        return position.GetComponentsInChildren<EmployeeAdAsset>().Length + position.GetComponentsInChildren<ShopForRentAdAsset>().Length
            + position.GetComponentsInChildren<EventAdAsset>().Length + position.GetComponentsInChildren<RewardAdAsset>().Length
            + position.GetComponentsInChildren<AuctionAdAsset>().Length + position.GetComponentsInChildren<DummyAdAsset>().Length;
    }

    [Fact]
    public void ANewDayFillsTheNewspaperThatOpeningTheShopClears()
    {
        game = GameHost.NewGame();

        // Each of the ten newspaper positions holds exactly one ad of some kind.
        for (int i = 1; i <= 10; i++)
            Assert.Equal(1, AdsAt(AdList.Instance.transform.Find("AdPosition" + i)));
        // Two to four job ads, and each one in the game's list has a live ad asset; the same holds
        // for the shops to rent.
        Assert.InRange(game.EmployeeAdList.Count, 2, 4);
        Assert.Equal(game.EmployeeAdList.Count, Scenes.Live<EmployeeAdAsset>().Count);
        Assert.Equal(game.ShopAdList.Count, Scenes.Live<ShopForRentAdAsset>().Count);
        // Every filler ad carries a non-empty title.
        Assert.All(Scenes.Live<DummyAdAsset>(), ad => Assert.False(string.IsNullOrEmpty(ad.transform.Find("Title").GetComponent<Text>().text)));

        OpenShop();

        // Opening the shop removes the job and filler ads from the scene and moves the game into
        // MainGame.
        Assert.Empty(Scenes.Live<EmployeeAdAsset>());
        Assert.Empty(Scenes.Live<DummyAdAsset>());
        Assert.Equal(GamePhase.MainGame, game.GamePhase);
    }

    [Fact]
    public void HireAndRentChangeTheShopButPremiumOnlyOnesStayClosed()
    {
        game = GameHost.NewGame();
        EmployeeAdAsset employeeAd = GameHost.Live<EmployeeAdAsset>();
        // At level 1 the hire window offers its OK button; later the test sets level 3 to reach a
        // premium-only employee.
        employeeAd.Employee.Level = 1;
        employeeAd.AdButton();
        Transform hireWindow = GameHost.Live<EmployeeHireWindowCanvas>().transform;
        Assert.True(hireWindow.Find("GenericWindow/OkButton").gameObject.activeSelf);
        GameHost.Call<EmployeeHireWindowCanvas>("OkButton");
        EngineLoop.Frame();
        // Hiring adds the employee to the staff, takes his cost from the easy starting money and
        // shows the ad's X mark.
        Assert.Contains(employeeAd.Employee, ShopManager.Instance.TotalEmployeeList());
        Assert.Equal(DifficultyLevelMethods.getStartingMoney(DifficultyLevel.EASY) - employeeAd.Employee.Cost, game.Cash);
        Assert.True(employeeAd.XText.activeSelf);

        // A bigger shop of the lite version, affordable and with room for the employee and the items
        BaseShop newShop = DatabaseManager.Instance.GetDataService().GetAllBaseShop().First(s => !s.PremiumOnly && s.FamePoints > game.Shop.BaseShop.FamePoints
            && s.Price <= game.Cash && s.WorkingLocations >= 1 && s.InventorySize >= game.Shop.InventoryList.Count);
        int cash = game.Cash;
        ShopForRentAdAsset shopAd = GameHost.Live<ShopForRentAdAsset>();
        // The ad is pointed at the chosen shop before it is opened, so the rent window offers that
        // one.
        shopAd.NewShop = newShop;
        shopAd.AdButton();
        GameHost.Call<ShopRentWindowCanvas>("OkButton");
        EngineLoop.Frames(2);
        Assert.Same(newShop, game.Shop.BaseShop);
        Assert.Equal(cash - newShop.Price, game.Cash);
        // Renting closes the rent window.
        Assert.Null(GameHost.Live<ShopRentWindowCanvas>());

        // Premium only: no OK button, and the shop manager refuses the move all the same
        employeeAd = Scenes.Live<EmployeeAdAsset>().First(ad => !ad.XText.activeSelf);
        employeeAd.Employee.Level = 3; // the highest experience
        employeeAd.AdButton();
        Assert.False(GameHost.Live<EmployeeHireWindowCanvas>().transform.Find("GenericWindow/OkButton").gameObject.activeSelf);
        BaseShop premiumShop = DatabaseManager.Instance.GetDataService().GetAllBaseShop().First(s => s.PremiumOnly);
        shopAd.NewShop = premiumShop;
        shopAd.AdButton();
        Assert.False(GameHost.Live<ShopRentWindowCanvas>().transform.Find("GenericWindow/OkButton").gameObject.activeSelf);
        // Money for the premium shop is added first so that cash cannot be the reason UpdateShop
        // returns false; the shop and the cash stay as they were.
        game.Earn(premiumShop.Price);
        cash = game.Cash;
        Assert.False(ShopManager.Instance.UpdateShop(premiumShop));
        Assert.Same(newShop, game.Shop.BaseShop);
        Assert.Equal(cash, game.Cash);
    }

    [Fact]
    public void AnEmployeeWithNoFreePlaceOrAnUnaffordableEmployeeOrShopIsRefused()
    {
        game = GameHost.NewGame();
        EmployeeAdAsset employeeAd = GameHost.Live<EmployeeAdAsset>();
        // A generated employee is hired directly, with the negation of the ad employee's
        // IsEmployeeActive as its first argument; afterwards the ad's hire window reports no free
        // working location.
        ShopManager.Instance.Hire(NPCGeneratorService.generateNewEmployee(!employeeAd.Employee.EmployeeType.IsEmployeeActive(), game.Level), true);
        employeeAd.Employee.Level = 1;
        employeeAd.AdButton();
        Transform ok = GameHost.Live<EmployeeHireWindowCanvas>().transform.Find("GenericWindow/OkButton");
        Assert.False(ok.GetComponent<Button>().interactable);
        Assert.Equal(TextManager.NoFreeWorkingLocations(), ok.GetComponentInChildren<Text>().text);
        // The window is destroyed by hand, two parents up from its OK button, so the next Live
        // lookup finds the new window.
        Object.Destroy(ok.parent.parent.gameObject);

        // Leaves exactly 1 in cash, so any employee or shop that costs more is out of reach.
        game.Pay(game.Cash - 1);
        employeeAd.AdButton();
        EngineLoop.Frame();
        ok = GameHost.Live<EmployeeHireWindowCanvas>().transform.Find("GenericWindow/OkButton");
        Assert.False(ok.GetComponent<Button>().interactable);
        Assert.Equal(TextManager.NotEnoughMoney(), ok.GetComponentInChildren<Text>().text);

        ShopForRentAdAsset shopAd = GameHost.Live<ShopForRentAdAsset>();
        // Any non-premium shop priced above 1 cannot be afforded with the 1 that is left.
        shopAd.NewShop = DatabaseManager.Instance.GetDataService().GetAllBaseShop().First(s => !s.PremiumOnly && s.Price > 1);
        shopAd.AdButton();
        ok = GameHost.Live<ShopRentWindowCanvas>().transform.Find("GenericWindow/OkButton");
        Assert.False(ok.GetComponent<Button>().interactable);
        BaseShop shop = game.Shop.BaseShop;
        // UpdateShop refuses on its own as well, keeping the shop and the 1 in cash.
        Assert.False(ShopManager.Instance.UpdateShop(shopAd.NewShop));
        Assert.Same(shop, game.Shop.BaseShop);
        Assert.Equal(1, game.Cash);
    }

    [Fact]
    public void ADayFromOpenToEndThenTheLastDayOfTheWeekPaysTheWeeklyCosts()
    {
        game = GameHost.NewGame();
        foreach (InventoryItem item in game.Shop.InventoryList) item.Item.Authentic = true; // no buyer spots a fake
        OpenShop();
        // Both customers are appended at the end of the total queue after opening, and ServeQueue
        // deals only with these two, matched by reference.
        NPCAssetInfo buyer = Customer(NPCType.BUYER), seller = Customer(NPCType.SELLER);
        NPCQueue.Instance.TotalCustomerQueue.Add(buyer);
        NPCQueue.Instance.TotalCustomerQueue.Add(seller);

        ServeQueue(info => info == buyer || info == seller);

        GameStats stats = game.GameStats;
        // One sale to the buyer and one purchase from the seller, with two customers served.
        Assert.Equal(1, stats.GetStats(GameStatType.ITEMS_SOLD).DailyTotal);
        Assert.Equal(1, stats.GetStats(GameStatType.ITEMS_BOUGHT).DailyTotal);
        Assert.Equal("Items sold: 1", Figure("dailySellsText"));
        Assert.Equal("Customers served: 2", Figure("dailyCustomersText"));
        Assert.Equal("Expenses: " + Utils.GetLocalizedStringForMoney(stats.GetStats(GameStatType.ITEMS_BOUGHT_EXPENSES).DailyTotal), Figure("dailyExpenseText"));
        // Day 1 does not end a week, so the weekly panel stays hidden.
        Assert.False(WeeklyStatsShown);

        EndDayContinue();
        Assert.Equal(2, game.Day);
        Assert.Equal(GamePhase.StartDay, game.GamePhase);
        // The daily totals restart at zero and the newspaper is filled again.
        Assert.Equal(0, stats.GetStats(GameStatType.ITEMS_SOLD).DailyTotal);
        Assert.NotEmpty(Scenes.Live<DummyAdAsset>());

        while (game.Day < 7) game.IncrementDay(); // the last day of the week; everyone is sent away
        OpenShop();
        // Read after opening; with no deals made, the weekly costs are the only change by the end
        // of the day.
        int cash = game.Cash, items = game.Shop.InventoryList.Count;
        ServeQueue(info => false);
        Assert.Equal(cash - game.Shop.WeeklyCosts(), game.Cash);
        Assert.Equal(items, game.Shop.InventoryList.Count);
        Assert.True(WeeklyStatsShown);
        // The week's single sale from day 1 is still counted.
        Assert.Equal("Items sold: 1", Figure("weeklySellsText"));
        Assert.Contains(Utils.GetLocalizedStringForMoney(game.Shop.WeeklyCosts()), Figure("weeklyCostsText"));

        EndDayContinue();
        // Day 7 is followed by day 8, the weekly totals reset and the calendar shows week 2.
        Assert.Equal(8, game.Day);
        Assert.Equal(0, stats.GetStats(GameStatType.ITEMS_SOLD).WeeklyTotal);
        Assert.Equal("2", GameObject.Find("StartDayCanvass/DailyJournal/CalendarWeekValue").GetComponent<Text>().text);
    }

    private static void EndFirstDay()
    {
        // A new game whose first day is played to its end with every customer sent away, leaving
        // it in EndDay.
        game = GameHost.NewGame();
        OpenShop();
        ServeQueue(info => false);
    }

    [Fact]
    public void WinningReachesTheWinScreenAndContinuingRunsInfiniteMode()
    {
        EndFirstDay();
        // CASH_TO_WIN is added on top of the current cash, so ending the day leads to the win
        // scene.
        game.Earn(GameManager.CASH_TO_WIN);
        EndDayContinue();
        Assert.Equal("DA_EndGameWin", SceneManager.GetActiveScene().name);
        Assert.Equal(TextManager.WinConditionCashDescription(), GameHost.Live<EndGameWinCanvas>().transform.Find("Description").GetComponent<Text>().text);

        GameHost.Call<EndGameLinks>("ContinueGame", false); // first the infinite mode tip
        EngineLoop.Frames(2);
        Assert.Equal("DA_EndGameWin", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameHost.Live<InfiniteModeWindowCanvas>()); // its window, with its OK button and hide toggle
        // With true the game goes on in the game scene, where GameManager holds the Game, so the
        // field is read again from it.
        GameHost.Call<EndGameLinks>("ContinueGame", true);
        EngineLoop.Wait(2);
        game = GameManager.Instance.Game;
        Assert.Equal("BA_Game", SceneManager.GetActiveScene().name);
        Assert.True(game.InfiniteMode);
        Assert.Equal(2, game.Day);
        Assert.Equal(GamePhase.StartDay, game.GamePhase);

        // Still a millionaire at the end of the next day: no new win, the next day begins
        OpenShop();
        ServeQueue(info => false);
        EndDayContinue();
        Assert.Equal("BA_Game", SceneManager.GetActiveScene().name);
        Assert.Equal(3, game.Day);
    }

    [Fact]
    public void RunningOutOfCashIsBailedOutThreeTimesThenReachesTheLoseScreen()
    {
        EndFirstDay();
        game.Pay(game.Cash);
        EndDayContinue();
        // The first time, the bail-out sets cash to PRE_FAIL_HELP_CASH_AMOUNT, uses one charge and
        // still starts the next day.
        Assert.Equal(GameManager.PRE_FAIL_HELP_CASH_AMOUNT, game.Cash);
        Assert.Equal(GameManager.PRE_FAIL_HELP_STARTING_CHARGES_NUMBER - 1, game.PreFailCashTimesAvailable);
        Assert.Equal(2, game.Day);

        while (game.PreFailCashAvailable) game.PreFailHelp();
        OpenShop();
        ServeQueue(info => false);
        // With every charge spent, zero cash at the end of the day reaches the lose scene.
        game.Pay(game.Cash);
        EndDayContinue();
        Assert.Equal("DB_EndGameLose", SceneManager.GetActiveScene().name);
        Assert.Equal(TextManager.LoseConditionCashDescription(), GameHost.Live<EndGameLoseCanvas>().transform.Find("Description").GetComponent<Text>().text);
    }
}
