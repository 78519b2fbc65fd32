/*
 * Each test boots the game as a fresh Android install with extra settings, then checks the
 * platform services through their console lines and window states. Ads print "[Ads] showing …",
 * opened links print "[OpenURL] …" and analytics events print "[Analytics] …", and CaptureOutput
 * collects these lines for one action. NewGame boots the game and starts a game; OpenShopAndEndDay
 * and ContinueToNextDay then move it one day forward. Being offline is simulated through the
 * PING_HOST setting, and the connectivity checker's result decides whether ads and the connection
 * window appear. The remote config test writes a config file into StreamingAssets and deletes it
 * again before its last boot.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Platform services (issue 10): ads, connection problems, Play Games, remote config, analytics.</summary>
public class PlatformTests
{
    /// <summary>
    /// Names under the reserved .invalid domain never resolve, so a connectivity ping to this host
    /// always fails.
    /// </summary>
    private const string OFFLINE = "PING_HOST=no-such-host.invalid";

    // A new install on Android
    private static void Boot(params string[] settings)
    {
        // The Android setting comes first and the test's own settings follow it.
        GameHost.Boot(new[] { "UNITY_PLATFORM=Android" }.Concat(settings).ToArray());
    }

    private static Game NewGame(params string[] settings)
    {
        Boot(settings);
        // The frames let the game scene load before GameManager.Instance.Game is read.
        GameHost.Call<MainMenuManager>("StartGame", false);
        EngineLoop.Frames(5);
        return GameManager.Instance.Game;
    }

    private static void OpenShopAndEndDay()
    {
        GameHost.Call<StartDayCanvass>("OpenButton");
        GameHost.Call<StartDayCanvass>("OpenShop");
        EngineLoop.Frames(3);
        MainGameDirector.Instance.GoToEndDay();
        EngineLoop.Frames(3);
    }

    private static void ContinueToNextDay()
    {
        GameHost.Call<EndDayManager>("ContinueButton");
        EngineLoop.Wait(1f);
    }

    private static ShopRentWindowCanvas OpenShopForRent(Game game)
    {
        // The extra cash makes sure the rent is never refused for lack of money.
        game.Earn(50000);
        ShopForRentAdAsset ad = GameHost.Live<ShopForRentAdAsset>();
        // The ad's shop is replaced, so the window always offers the same rentable shop.
        ad.NewShop = DatabaseManager.Instance.GetDataService().FindBaseShop(2); // the corner shop, not premium-only
        ad.AdButton();
        EngineLoop.Frame();
        return GameHost.Live<ShopRentWindowCanvas>();
    }

    private static string Text(Component window, string path)
    {
        return window.transform.Find(path).GetComponent<Text>().text;
    }

    private static string CaptureOutput(Action action)
    {
        // Console.Out is swapped for a StringWriter and put back in the finally block, so a
        // failing assertion inside the action cannot leave later output captured.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void ConnectivityCheckPingsAndReportsTheNetwork()
    {
        Boot();
        EngineLoop.Wait(1f);
        // A second after boot the first ping to the default host has answered.
        Assert.True(ConnectivityCheckerManager.Instance.InternetIsAvailable);

        Boot(OFFLINE);
        EngineLoop.Wait(1f);
        Assert.False(ConnectivityCheckerManager.Instance.InternetIsAvailable);
    }

    [Fact]
    public void RentingAShopShowsItsInterstitialThenRents()
    {
        Game game = NewGame();
        ShopRentWindowCanvas window = OpenShopForRent(game);
        int cash = game.Cash;
        string output = CaptureOutput(() =>
        {
            // The Ok press and the frames after it run inside the capture, so the ad line lands in
            // the output.
            window.OkButton();
            EngineLoop.Frames(3);
        });

        Assert.Contains("[Ads] showing InterstitialAd", output);
        Assert.True(game.Cash < cash);
        Assert.Null(GameHost.Live<ShopRentWindowCanvas>());
    }

    [Fact]
    public void APremiumOnlyShopOnlyLinksToThePaidVersion()
    {
        Game game = NewGame();
        game.Earn(50000);
        ShopForRentAdAsset ad = GameHost.Live<ShopForRentAdAsset>();
        ad.NewShop = DatabaseManager.Instance.GetDataService().GetAllBaseShop().First(s => s.PremiumOnly);
        ad.AdButton();
        ShopRentWindowCanvas window = GameHost.Live<ShopRentWindowCanvas>();

        // The button's link is expected to be the premium store URL with the SHOP_RENT medium, and
        // the shop must still be the starting shop, id 1.
        string output = CaptureOutput(() => window.transform.Find("GenericWindow/BuyFullButton").GetComponent<GetPaidVersionButton>().GoPremiumShopRent());
        Assert.Contains("[OpenURL] " + GlobalConstants.GetPremiumStoreURLWithMedium("SHOP_RENT"), output);
        Assert.Equal(1, game.Shop.BaseShop.Id);
    }

    [Fact]
    public void WithoutAdsAndOfflineTheConnectionWindowWaitsRetriesAndGoesOn()
    {
        // With no ad fill and no network, renting shows the connection problem window instead of
        // an ad.
        Game game = NewGame("ADS_NO_FILL=1", OFFLINE);
        ShopRentWindowCanvas rent = OpenShopForRent(game);
        int shopId = game.Shop.BaseShop.Id;
        // The wait lets the connectivity check report offline before Ok is pressed.
        EngineLoop.Wait(1f);
        rent.OkButton();
        EngineLoop.Frame();

        ConnectionProblemWindowCanvas window = GameHost.Live<ConnectionProblemWindowCanvas>();
        Button close = window.transform.Find("GenericWindow/CloseButton").GetComponent<Button>();
        // At first the window cannot be closed; a retry while still offline leaves its text
        // unchanged and the shop not yet rented.
        Assert.False(close.interactable);
        window.RetryButton();
        EngineLoop.Wait(4f);
        Assert.Equal(TextManager.ConnectionProblemDescription(), Text(window, "GenericWindow/Description"));
        Assert.Equal(shopId, game.Shop.BaseShop.Id);

        // After 30 more seconds the close button turns on, and closing the window completes the
        // rent without the ad.
        EngineLoop.Wait(30f);
        Assert.True(close.interactable);
        window.CloseButton();
        EngineLoop.Frame();
        Assert.Null(GameHost.Live<ConnectionProblemWindowCanvas>());
        Assert.NotEqual(shopId, game.Shop.BaseShop.Id);
    }

    [Fact]
    public void RetryWithTheNetworkBackGoesOnAtOnce()
    {
        Game game = NewGame("ADS_NO_FILL=1", OFFLINE);
        ShopRentWindowCanvas rent = OpenShopForRent(game);
        int shopId = game.Shop.BaseShop.Id;
        EngineLoop.Wait(1f);
        rent.OkButton();
        EngineLoop.Frame();

        // Pointing the ping at the loopback address brings the network back, so the next retry
        // closes the window and the rent completes.
        Settings.Set("PING_HOST", "127.0.0.1");
        GameHost.Live<ConnectionProblemWindowCanvas>().RetryButton();
        EngineLoop.Wait(4f);
        Assert.Null(GameHost.Live<ConnectionProblemWindowCanvas>());
        Assert.NotEqual(shopId, game.Shop.BaseShop.Id);
    }

    [Fact]
    public void TheEndDayInterstitialComesOnlyFourMinutesAfterTheLast()
    {
        Game game = NewGame();
        OpenShopAndEndDay();
        // At the first end of day no interstitial is due, so the video icon is hidden.
        Assert.False(GameHost.Live<EndDayManager>().transform.Find("videoIcon").gameObject.activeSelf);
        ContinueToNextDay();
        Assert.Equal(2, game.Day);

        // 240 seconds is the four minute gap that has to pass since the last interstitial.
        EngineLoop.Wait(240f);
        OpenShopAndEndDay();
        string output = CaptureOutput(() =>
        {
            GameHost.Call<EndDayManager>("ContinueButton");
            // Right after Continue the day has not changed yet; it advances to 3 only after the ad
            // and a one second wait.
            Assert.Equal(2, game.Day);
            EngineLoop.Wait(1f);
        });
        Assert.Contains("[Ads] showing InterstitialAd", output);
        Assert.Equal(3, game.Day);

        // This next end of day falls within four minutes of the ad, so none is shown.
        OpenShopAndEndDay();
        output = CaptureOutput(ContinueToNextDay);
        Assert.DoesNotContain("[Ads] showing", output);
        Assert.Equal(4, game.Day);
    }

    [Fact]
    public void RateUsComesOnDaySixtyAndOpensTheStore()
    {
        Game game = NewGame();
        OptionsService.SetTutorialTipHidden(TutorialTip.END_DAY, true);
        // Days are skipped by incrementing the counter, without playing them.
        while (game.Day < 59)
            game.IncrementDay();
        OpenShopAndEndDay();
        // The rate us window does not appear at the end of day 59, only at the end of day 60.
        Assert.Null(GameHost.Live<RateUsWindowCanvas>());
        ContinueToNextDay();

        OpenShopAndEndDay();
        Assert.Equal(60, game.Day);
        string output = CaptureOutput(() => GameHost.Live<RateUsWindowCanvas>().RateUsButton());
        Assert.Contains("[OpenURL] " + GlobalConstants.StoreURL, output);
        Assert.True(OptionsService.RateUsDisplayed);
    }

    [Fact]
    public void AchievementsAreUnlockedAtTheEndOfADay()
    {
        Game game = NewGame();
        game.Earn(9000); // Business is Buzzin'
        OpenShopAndEndDay();
        ContinueToNextDay();

        // The unlock reaches both the Play Games platform and the game's own record, while an
        // achievement whose goal is not met stays locked.
        Assert.True(PlayGamesPlatform.Instance.GetAchievement("CgkIj5e2jrQaEAIQAw").IsUnlocked);
        Assert.True(game.IsAchievementUnlocked("CgkIj5e2jrQaEAIQAw"));
        Assert.False(PlayGamesPlatform.Instance.GetAchievement("CgkIj5e2jrQaEAIQBA").IsUnlocked);
    }

    [Fact]
    public void TheEndOfTheWeekPostsLeaderboardScoresAndCanSaveToTheCloud()
    {
        Game game = NewGame();
        game.Earn(1000);
        // Days are played until day 7, whose end of day shows the weekly stats with the
        // leaderboard and cloud save buttons.
        while (game.Day < 7)
        {
            OpenShopAndEndDay();
            ContinueToNextDay();
        }
        OpenShopAndEndDay();
        Assert.True(GameObject.Find("WeeklyStats/LeaderboardsButton").activeSelf);
        string board = CaptureOutput(() => GameHost.Call<EndDayManager>("GPGLeaderboardsButton"));

        // The monthly earnings board receives the total earnings from GameStats.
        Assert.Contains("leaderboard " + GPGSIds.leaderboard_earnings____1_month + ": Player " + game.GameStats.GetStats(GameStatType.EARNINGS).GameTotal, board);
        Assert.Contains("leaderboard " + GPGSIds.leaderboard_earnings____all_time + ": ", board);

        Assert.True(GameObject.Find("WeeklyStats/CloudSaveButton").activeSelf);
        GameHost.Call<EndDayManager>("UploadToCloud");
        // The newest GenericWindow shows the completed operation text.
        Assert.Equal(TextManager.OperationCompleted(), Text(Scenes.Live<GenericWindow>().Last(), "GenericWindow/Description"));
    }

    [Fact]
    public void TheFreeGiftShowsItsRewardedAdThenTheGift()
    {
        Game game = NewGame();
        // Days are played until the free gift appears; this fails after day 19, and no reward ad
        // may exist up to day 7.
        while (GameHost.Live<RewardAdAsset>() == null)
        {
            Assert.True(game.Day < 20);
            Assert.True(game.Day > 7 || game.RewardAdList.Count == 0);
            OpenShopAndEndDay();
            ContinueToNextDay();
        }
        GameHost.Live<RewardAdAsset>().AdButton();
        EngineLoop.Frame();
        int cash = game.Cash;
        string output = CaptureOutput(() =>
        {
            GameHost.Live<RewardAdWindowCanvas>().OkButton();
            // Cash is unchanged right after Ok: the gift is paid only after the rewarded ad.
            Assert.Equal(cash, game.Cash);
            EngineLoop.Frames(3);
        });

        Assert.Contains("[Ads] showing RewardBasedVideoAd", output);
        Assert.True(game.Cash > cash);
        Assert.Null(GameHost.Live<RewardAdWindowCanvas>());
    }

    [Fact]
    public void SignedOutNothingIsReported()
    {
        Boot();
        // After the login button the title still shows the not logged in text, so the game goes on
        // signed out.
        GameHost.Call<GPGWindowCanvas>("GPGLoginButton");
        EngineLoop.Frame();
        Assert.Equal(TextManager.GPGWindowNotLoggedIn(), Text(GameHost.Live<GPGWindowCanvas>(), "GenericWindow/Title"));
        GameHost.Call<MainMenuManager>("StartGame", false);
        EngineLoop.Frames(5);
        Game game = GameManager.Instance.Game;
        game.Earn(9000);
        OpenShopAndEndDay();
        ContinueToNextDay();

        // While signed out the achievement is unlocked neither on the platform nor in the game.
        Assert.False(PlayGamesPlatform.Instance.GetAchievement("CgkIj5e2jrQaEAIQAw").IsUnlocked);
        Assert.False(game.IsAchievementUnlocked("CgkIj5e2jrQaEAIQAw"));
    }

    [Fact]
    public void CloudSaveUploadsAndDownloadsBackIntoTheGame()
    {
        Game uploaded = NewGame();
        LevelManager.Instance.LoadMainMenu(false);
        EngineLoop.Frames(3);
        GameHost.Call<GPGWindowCanvas>("UploadToCloud");
        EngineLoop.Frame();

        GameHost.Call<MainMenuManager>("StartGame", true); // a new game overrides the local save
        EngineLoop.Frames(5);
        // The local save then holds 1234 more cash than the uploaded copy.
        GameManager.Instance.Game.Earn(1234);
        GameManager.Instance.SaveGame(false);
        LevelManager.Instance.LoadMainMenu(false);
        EngineLoop.Frames(3);

        GameHost.Call<GPGWindowCanvas>("DownloadFromCloud", false);
        // Of the confirmation windows in the scenes, the one whose name ends in "(Clone)" is the
        // one spawned for the download.
        Scenes.Live<GenericOkCancelWindowCanvas>().Single(w => w.name.EndsWith("(Clone)")).OkButton();
        EngineLoop.Frame();
        Assert.Equal(TextManager.OperationCompleted(), Text(Scenes.Live<GenericWindow>().Last(), "GenericWindow/Description"));

        GameHost.Call<MainMenuManager>("ContinueGame", false);
        EngineLoop.Frames(5);
        // Continuing loads the downloaded game, so cash matches the uploaded game and not the
        // later local save.
        Assert.Equal(uploaded.Cash, GameManager.Instance.Game.Cash);
    }

    [Fact]
    public void RemoteConfigTurnsTheBannersAndAHolidayOn()
    {
        string file = Path.Combine(GameHost.SrcDir, "Assets", "StreamingAssets", "remote_config.json");
        try
        {
            // The JSON turns on the sale, sets a build number high enough for an update to show,
            // and turns on the Christmas holiday.
            File.WriteAllText(file, "{\"premium_on_sale\": true, \"android_latest_build_number\": 999999, \"holiday_xmas\": true}");
            Boot();
            // the fetched values are activated by a task continuation (another thread)
            Assert.True(SpinWait.SpinUntil(() => RemoteConfigManager.Instance.IsPremiumOnSale, 2000));
            EngineLoop.Frames(2);
            // An alpha of 1 means the sale and new version labels are shown.
            Assert.Equal(1f, GameHost.Live<NowOnSale>().GetComponent<Text>().color.a);
            Assert.Equal(1f, GameHost.Live<NewVersionAvailable>().GetComponent<Text>().color.a);
            Assert.True(RemoteConfigManager.Instance.IsHolidayXmas);
            Assert.False(RemoteConfigManager.Instance.IsHolidayEaster);
        }
        finally
        {
            File.Delete(file);
        }
        // Without the file, a new boot falls back to no sale, no update and no holiday.
        Boot();
        Assert.True(SpinWait.SpinUntil(() => !RemoteConfigManager.Instance.IsPremiumOnSale, 2000));
        Assert.False(RemoteConfigManager.Instance.IsUpdateAvailable);
        Assert.False(RemoteConfigManager.Instance.IsHolidayXmas);
    }

    // Options, its privacy settings, then the window's button
    private static void PrivacySettings(string button)
    {
        GameHost.Call<GameOptionsButton>("OpenOptionsWindow");
        EngineLoop.Frame();
        GameHost.Call<OptionsWindow>("PrivacySettingsButton");
        GameHost.Call<PrivacySettingsWindowCanvas>(button);
        EngineLoop.Frame();
        // Either button closes the privacy window.
        Assert.Null(GameHost.Live<PrivacySettingsWindowCanvas>());
    }

    [Fact]
    public void AnalyticsAreLoggedOnlyWithTheConsentGivenInThePrivacySettingsAndNotInTheEditor()
    {
        Boot();
        // Before any consent is given, no analytics line is written.
        Assert.DoesNotContain("[Analytics]", CaptureOutput(() => GameHost.Call<SocialButton>("OpenTwitterProfile")));

        PrivacySettings("AcceptButton");
        Assert.Contains("[Analytics] GO_SOCIAL FB=0 SITE=0 TWITTER=1 ", CaptureOutput(() => GameHost.Call<SocialButton>("OpenTwitterProfile")));
        PrivacySettings("RefuseButton");
        Assert.DoesNotContain("[Analytics]", CaptureOutput(() => GameHost.Call<SocialButton>("OpenTwitterProfile")));

        // In an editor boot no analytics line is written, even with consent set directly.
        Boot("UNITY_EDITOR=1");
        OptionsService.AnalyticsConsent = true;
        Assert.DoesNotContain("[Analytics]", CaptureOutput(() => GameHost.Call<SocialButton>("OpenTwitterProfile")));
    }
}
