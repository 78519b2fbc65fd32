/*
 * Drives AdMob interstitial and rewarded video ads from a persistent singleton, then hands control
 * back to game windows once an ad finishes or is skipped. Show methods either attach per-show
 * close or reward handlers and show a loaded ad, or else set a completion flag or tell the calling
 * window the ad failed. Ad handlers only set one of four flags. A coroutine started in Start waits
 * for any flag, clears it and calls the matching scene object, so those calls run in Unity's frame
 * loop rather than inside the ad events. After each show or failed load the ad is requested again,
 * with a 60-second delay after a failure, and end-day interstitials are spaced by a four-minute
 * timer.
 */
using GoogleMobileAds.Api;
using System.Collections;
using UnityEngine;

/// <summary>
/// Manager to manage ads.
/// </summary>
/// <seealso cref="UnityEngine.MonoBehaviour" />
public class AdsManager : MonoBehaviour {
    #region Fields

    /// <summary>
    /// AdsManager singleton instance.
    /// </summary>
    private static AdsManager instance;

    /// <summary>
    /// App and ad unit IDs per platform. GetAppId and GetAdId choose the Android set when the
    /// platform or build target is Android, and the iOS set when it is iOS.
    /// </summary>
    private const string ADMOB_ANDROID_APP_ID = "YOUR_ADMOB_ANDROID_APP_ID";
    private const string ADMOB_ANDROID_INTERSTITIAL_AD_ID = "YOUR_ADMOB_ANDROID_INTERSTITIAL_AD_ID";
    private const string ADMOB_ANDROID_REWARDED_AD_ID = "YOUR_ADMOB_ANDROID_REWARDED_AD_ID";

    private const string ADMOB_IOS_APP_ID = "YOUR_ADMOB_IOS_APP_ID";
    private const string ADMOB_IOS_INTERSTITIAL_AD_ID = "YOUR_ADMOB_IOS_INTERSTITIAL_AD_ID";
    private const string ADMOB_IOS_REWARDED_AD_ID = "YOUR_ADMOB_IOS_REWARDED_AD_ID";

    private const string ADMOB_ANDROID_PREMIUM_APP_ID = "YOUR_ADMOB_ANDROID_PREMIUM_APP_ID";
    private const string ADMOB_ANDROID_PREMIUM_REWARDED_AD_ID = "YOUR_ADMOB_ANDROID_PREMIUM_REWARDED_AD_ID";

    private const string ADMOB_IOS_PREMIUM_APP_ID = "YOUR_ADMOB_IOS_PREMIUM_APP_ID";
    private const string ADMOB_IOS_PREMIUM_REWARDED_AD_ID = "YOUR_ADMOB_IOS_PREMIUM_REWARDED_AD_ID";

    private const string IOS_TEST_DEVICE = "YOUR_IOS_TEST_DEVICE_ID";

    /// <summary>
    /// 4 × 60 = 240 seconds, compared against a Time.time difference, so it counts scaled game time
    /// since Start or since the last completed end-day ad.
    /// </summary>
    private const float END_DAY_AD_WAIT_SECONDS = 4f * 60f;
    /// <summary>
    /// Delay used only when retrying after a failed load; first requests and post-show requests
    /// load at once.
    /// </summary>
    private const float ADMOB_LOAD_FAILED_WAIT_SECONDS = 60f;

    /// <summary>
    /// Whether ads have been initialized.
    /// </summary>
    private bool isInitialized = false;

    /// <summary>
    /// AdMob rewarded video manager instance.
    /// </summary>
    private RewardBasedVideoAd adMobRewardedVideo;

    /// <summary>
    /// Whether the AdMob rewarded video is loaded.
    /// </summary>
    private bool adMobRewardedVideoIsReady = false;

    /// <summary>
    /// AdMob interstitial video manager instance.
    /// </summary>
    private InterstitialAd adMobInterstitialVideo;

    /// <summary>
    /// Whether the AdMob interstitial video is loaded.
    /// </summary>
    private bool adMobInterstitialVideoIsReady = false;

    /// <summary>
    /// Completion flags are set by ad handlers or skip paths and read by ContinueAfterAd, which
    /// clears and handles one per pass. If several are set together, the order is rent shop, end
    /// day, free gift, auction, and the rest are handled on later passes.
    /// </summary>
    private bool interstitialRentShopShown = false;
    private bool interstitialEndDayShown = false;
    private bool rewardedFreeGiftShown = false;
    private bool rewardedAuctionShown = false;

    /// <summary>
    /// Holds Time.time from Start or from the last completed end-day ad. SerializeField exposes it
    /// in the Inspector.
    /// </summary>
    [SerializeField]
    private float lastSeenEndDayAdTime;

    #endregion

    #region Static properties

    /// <summary>
    /// instance property.
    /// </summary>
    public static AdsManager Instance {
        get { return instance;  }
    }

    #endregion

    #region Non-static properties

    /// <summary>
    /// isInitialized property.
    /// </summary>
    public bool IsInitialized {
        get { return isInitialized; }
    }

    /// <summary>
    /// Interstitial video ad ready property.
    /// </summary>
    public bool IsInterstitialAdReady {
        // Delegates to AdMobAdIsReady, so in the editor off mobile this reports true even with no
        // ad loaded.
        get { return AdMobAdIsReady(true); }
    }

    /// <summary>
    /// Rewarded video ad ready property.
    /// </summary>
    public bool IsRewardedAdReady {
        get { return AdMobAdIsReady(false); }
    }

    #endregion

    #region Non-static methods

    private void ResetLastSeenEndDayAd() {
        lastSeenEndDayAdTime = Time.time;
    }

    /// <summary>
    /// Example: with a reset at 100 s, at 339 s the difference is 239 &lt; 240 and returns false,
    /// while at 340 s it returns true.
    /// </summary>
    private bool IsPassedEnoughTimeForEndDayAd() {
        return ((Time.time - Instance.lastSeenEndDayAdTime) >= END_DAY_AD_WAIT_SECONDS);
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake() {
        // A second manager, for example one from a reloaded scene, destroys its own GameObject and
        // returns, so the first instance keeps its loaded ads, flags and running coroutine.
        if (instance != null && instance != this) {
            Destroy(gameObject);
            return;
        }

        // Survives scene loads so the static Instance and the ContinueAfterAd loop stay alive
        // across windows.
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start() {
        // Resetting the timer here means the first end-day interstitial needs 240 s of game time
        // after start. The loop must be running before any show method sets a flag.
        InitializeAds();
        ResetLastSeenEndDayAd();
        StartCoroutine(ContinueAfterAd());
    }

    /// <summary>
    /// OnDestroy this instance.
    /// </summary>
    private void OnDestroy() {
        StopCoroutine(LoadAdMobInterstitialVideo());
        StopCoroutine(LoadAdMobRewardedVideo());
        StopCoroutine(ContinueAfterAd());
        Debug.Log("AdsManager Coroutines stopped");
    }

    /// <summary>
    /// Runs for the lifetime of the manager. Each pass blocks until a flag is set, clears that flag
    /// first, then resumes the game flow that asked for the ad.
    /// </summary>
    private IEnumerator ContinueAfterAd() {
        while (true) {
            yield return new WaitUntil(() => interstitialRentShopShown ||
                                             interstitialEndDayShown ||
                                             rewardedFreeGiftShown ||
                                             rewardedAuctionShown);

            if (interstitialRentShopShown) {
                interstitialRentShopShown = false;
                // The window is looked up when the ad completes, because this manager outlives
                // scenes and holds no reference to it.
                FindObjectOfType<ShopRentWindowCanvas>().RentShop();
            } else if (interstitialEndDayShown) {
                interstitialEndDayShown = false;
                // The end-day timer restarts when the ad completes or is skipped, so the next
                // end-day interstitial again needs 240 s.
                ResetLastSeenEndDayAd();
                FindObjectOfType<EndDayManager>().ExecuteContinueEndDay(true);
            } else if (rewardedFreeGiftShown) {
                rewardedFreeGiftShown = false;
                FindObjectOfType<RewardAdWindowCanvas>().RewardEventAdIsOK(false);
            } else if (rewardedAuctionShown) {
                rewardedAuctionShown = false;
                FindObjectOfType<AuctionAdWindowCanvas>().AuctionEventAdIsOK(false);
            } else {
                string errorMessage = "Don't know what to do in ContinueAfterAd";
                Debug.LogError(errorMessage);
                throw new UnityException(errorMessage);
            }            
        }
    }

    #endregion

    #region Static methods

    /// <summary>
    /// Whether interstitial ads are shown in current platform.
    /// </summary>
    public static bool InterstitialAdsAreShown() {
        // True only when the platform or build target is Android or iOS; everywhere else
        // interstitial flows are skipped.
        if (Utils.IsAndroidPlatformOrTarget() || Utils.IsIOSPlatformOrTarget()) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Requires Android/iOS and at least 240 s since the last reset. It does not check whether an
    /// interstitial is loaded, so the show call may still skip the ad.
    /// </summary>
    public static bool EndDayInterstitialAdWillBeShown() {
        if (!InterstitialAdsAreShown())
            return false;

        if (Instance.IsPassedEnoughTimeForEndDayAd())
            return true;

        return false;
    }

    #endregion

    #region Admob ADS

    /// <summary>
    /// Initializes all Ads.
    /// </summary>
    public void InitializeAds() {
        // One-time setup guarded by isInitialized, which is set before the SDK calls, so repeated
        // calls do nothing. On non-mobile platforms the flag stays false, and analytics calls
        // report it that way.
        if (Utils.IsMobilePlatform()) {
            if (!IsInitialized) {
                isInitialized = true;
                MobileAds.SetiOSAppPauseOnBackground(true);
                MobileAds.Initialize(GetAppId());
                InitializeAdMobRewardedVideo();
                InitializeAdMobInterstitial();
            }
        } else {
            Debug.Log("This platform does not require ads initialization.");
        }
    }

    /// <summary>
    /// Get platform depending app id.
    /// </summary>
    /// <returns>app id.</returns>
    private string GetAppId() {
        // Android is checked first. Any other platform throws UnityException, so callers must run
        // on Android or iOS or target one of them.
        if (Utils.IsAndroidPlatformOrTarget()) {
            return ADMOB_ANDROID_APP_ID;
        } else if (Utils.IsIOSPlatformOrTarget()) {
            return ADMOB_IOS_APP_ID;
        }

        string errorMessage = "Trying to retrieve Admob appId for invalid platform!";
        Debug.LogError(errorMessage);
        throw new UnityException(errorMessage);
    }

    /// <summary>
    /// Get platform depending ad id.
    /// </summary>
    /// <returns>ad id.</returns>
    private string GetAdId(bool isInterstitial) {
        // isInterstitial picks the interstitial or rewarded unit for the same platform. Other
        // platforms throw like GetAppId.
        if (Utils.IsAndroidPlatformOrTarget()) {
            return (isInterstitial) ? (ADMOB_ANDROID_INTERSTITIAL_AD_ID) : (ADMOB_ANDROID_REWARDED_AD_ID);
        } else if (Utils.IsIOSPlatformOrTarget()) {
            return (isInterstitial) ? (ADMOB_IOS_INTERSTITIAL_AD_ID) : (ADMOB_IOS_REWARDED_AD_ID);
        }

        string errorMessage = "Trying to retrieve Admob adId for invalid platform!";
        Debug.LogError(errorMessage);
        throw new UnityException(errorMessage);
    }

    /// <summary>
    /// Builds the ad request.
    /// </summary>
    private AdRequest BuildAdRequest() {
        // A fresh default request with no extra targeting is built for every load.
        return new AdRequest.Builder().Build();
    }

    /// <summary>
    /// Initializes the admob interstitial ad.
    /// </summary>
    private void InitializeAdMobInterstitial() {
        // Off Android/iOS no interstitial object is created, so adMobInterstitialVideo stays null
        // and the readiness check returns false.
        if (!InterstitialAdsAreShown()) {
            Debug.Log("This app does not require interstitial ads initialization.");
            return;
        }

        Debug.Log("AdMob Interstitial initialization started...");
        RequestAdMobInterstitialVideo(waitBeforeRetry: false);
    }

    /// <summary>
    /// Requests the admob interstitial video.
    /// </summary>
    private void RequestAdMobInterstitialVideo(bool waitBeforeRetry = false) {
        Debug.Log("Requesting AdMob Interstitial...");
        // Readiness is cleared first, so IsInterstitialAdReady reports false until the new ad's
        // OnAdLoaded fires.
        adMobInterstitialVideoIsReady = false;

        // The InterstitialAd object is one-use, so the previous one loses its close handlers and
        // is destroyed before a new object is created for the next load.
        if (adMobInterstitialVideo != null) {
            adMobInterstitialVideo.OnAdClosed -= HandleAdMobInterstitialClosedForRentShop;
            adMobInterstitialVideo.OnAdClosed -= HandleAdMobInterstitialClosedForEndDay;
            adMobInterstitialVideo.Destroy();
        }

        adMobInterstitialVideo = new InterstitialAd(GetAdId(isInterstitial: true));
        // Load handlers are attached to each new object here. Close handlers are attached only by
        // the show methods, right before Show.
        adMobInterstitialVideo.OnAdLoaded += HandleAdMobInterstitialLoaded;
        adMobInterstitialVideo.OnAdFailedToLoad += HandleAdMobInterstitialFailedToLoad;
        // Loading runs in a coroutine so the optional retry delay does not block the caller.
        StartCoroutine(LoadAdMobInterstitialVideo(waitBeforeRetry));
    }

    /// <summary>
    /// Off mobile it yields one frame and loads nothing.
    /// </summary>
    private IEnumerator LoadAdMobInterstitialVideo(bool waitBeforeRetry = false) {
        if (Utils.IsMobilePlatform()) {
            if (waitBeforeRetry) {
                Debug.Log("Waiting for " + ADMOB_LOAD_FAILED_WAIT_SECONDS + " seconds before loading AdMob Interstitial...");
                yield return new WaitForSeconds(ADMOB_LOAD_FAILED_WAIT_SECONDS);
            }

            Debug.Log("Loading AdMob Interstitial...");
            adMobInterstitialVideo.LoadAd(BuildAdRequest());
        } else {
            yield return null;
        }        
    }

    /// <summary>
    /// AdMob interstitial video loaded. Set ready to true.
    /// </summary>
    public void HandleAdMobInterstitialLoaded(object sender, System.EventArgs args) {
        Debug.Log("AdMob Interstitial loaded!");
        adMobInterstitialVideoIsReady = true;
    }

    /// <summary>
    /// AdMob interstitial video failed to load. Try to load again.
    /// </summary>
    public void HandleAdMobInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        // Each failure schedules a new request with the 60 s delay, so retries continue at that
        // interval while loads keep failing.
        Debug.Log("AdMob Interstitial failed to load (reason: " + ((args != null) ? (args.Message) : (string.Empty)) + "), requesting again!");
        RequestAdMobInterstitialVideo(waitBeforeRetry: true);
    }

    /// <summary>
    /// Initializes the admob rewarded ad.
    /// </summary>
    private void InitializeAdMobRewardedVideo() {
        // Get singleton RewardBasedVideoAd instance
        adMobRewardedVideo = RewardBasedVideoAd.Instance;
        // Set callbacks to methods
        adMobRewardedVideo.OnAdLoaded += HandleRewardedVideoLoaded;
        // The rewarded ad is the SDK singleton, so load handlers are attached once here and the
        // same object is reused for every load.
        adMobRewardedVideo.OnAdFailedToLoad += HandleRewardedVideoFailedToLoad;

        Debug.Log("AdMob Free Gift RewardedVideo initialized!");

        // Request first ad
        RequestAdMobRewardedVideo();
    }

    /// <summary>
    /// Requests the admob rewarded video.
    /// </summary>
    private void RequestAdMobRewardedVideo(bool waitBeforeRetry = false) {
        Debug.Log("Requesting AdMob Free Gift RewardedVideo...");
        // Readiness is cleared before a reload, and the per-show reward and close handlers from
        // the last show are removed. Removing a handler that was never added has no effect, so
        // this works whichever show method ran.
        adMobRewardedVideoIsReady = false;

        // Remove callbacks
        adMobRewardedVideo.OnAdRewarded -= HandleFreeGiftVideoRewarded;
        adMobRewardedVideo.OnAdClosed -= HandleFreeGiftVideoClosed;
        adMobRewardedVideo.OnAdRewarded -= HandleAuctionBuyVideoRewarded;
        adMobRewardedVideo.OnAdRewarded -= HandleAuctionSellVideoRewarded;
        adMobRewardedVideo.OnAdClosed -= HandleAuctionVideoClosed;

        StartCoroutine(LoadAdMobRewardedVideo(waitBeforeRetry));
    }

    private IEnumerator LoadAdMobRewardedVideo(bool waitBeforeRetry = false) {
        if (Utils.IsMobilePlatform()) {
            if (waitBeforeRetry) {
                Debug.Log("Waiting for " + ADMOB_LOAD_FAILED_WAIT_SECONDS + " seconds before loading AdMob Free Gift RewardedVideo...");
                yield return new WaitForSeconds(ADMOB_LOAD_FAILED_WAIT_SECONDS);
            }

            // Load the rewarded video ad
            if (adMobRewardedVideo != null) {
                // Unlike the interstitial, the rewarded ad takes its unit ID with every load
                // request rather than at construction.
                adMobRewardedVideo.LoadAd(BuildAdRequest(), GetAdId(isInterstitial: false));
            }
        } else {
            yield return null;
        }
    }

    /// <summary>
    /// AdMob rewarded video loaded. Sets ready to true.
    /// </summary>
    public void HandleRewardedVideoLoaded(object sender, System.EventArgs args) {
        // Set on the SDK load event. AdMobAdIsReady also requires IsLoaded, so both must agree
        // before a show.
        adMobRewardedVideoIsReady = true;
        Debug.Log("AdMob RewardedVideo loaded!");
    }

    /// <summary>
    /// AdMob rewarded video failed to load. Tries to load again.
    /// </summary>
    public void HandleRewardedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        // Clears readiness and retries after 60 s through the same request path that strips stale
        // per-show handlers.
        adMobRewardedVideoIsReady = false;
        Debug.Log("AdMob RewardedVideo failed to load (reason: " + ((args != null) ? (args.Message) : (string.Empty)) + "), requesting again!");
        RequestAdMobRewardedVideo(waitBeforeRetry: true);
    }

    /// <summary>
    /// Returns whether the ad of the given type is ready to be shown.
    /// </summary>
    /// <param name="isInterstitial">Boolean for interstitial (true) or rewarded ad (false).</param>
    /// <returns>Whether the admob ad is ready to be shown.</returns>
    private bool AdMobAdIsReady(bool isInterstitial) {
        // On mobile, the cached flag, a non-null ad and the SDK's IsLoaded must all hold. Off
        // mobile, the editor counts as ready and any other platform as not ready.
        if (Utils.IsMobilePlatform()) {
            if (isInterstitial) {
                return (adMobInterstitialVideoIsReady && (adMobInterstitialVideo != null) && (adMobInterstitialVideo.IsLoaded()));
            } else {
                return (adMobRewardedVideoIsReady && (adMobRewardedVideo != null) && (adMobRewardedVideo.IsLoaded()));
            }
        } else if (Application.isEditor) {
            return true;
        } else {
            // Unsupported platform for admob, return false
            return false;
        }
    }

    #region Interstitial rental shop

    public void ShowInterstitialAdToRentShop() {
        // Off Android/iOS or in the editor no ad is shown, and the flag lets ContinueAfterAd rent
        // the shop on its next pass.
        if (!InterstitialAdsAreShown() || Application.isEditor) {
            interstitialRentShopShown = true;
            return;
        }

        // When no ad is loaded and the connectivity checker reports internet, the ad is skipped,
        // the shop is rented and the connection is tested again. Offline, the window is told
        // through AdNotShown and the shop is not rented here.
        if (AdMobAdIsReady(isInterstitial: true)) {
            adMobInterstitialVideo.OnAdClosed += HandleAdMobInterstitialClosedForRentShop;
            adMobInterstitialVideo.Show();
        } else {
            // Skip ad if there is connection
            if (ConnectivityCheckerManager.Instance.InternetIsAvailable) {
                interstitialRentShopShown = true;
                ConnectivityCheckerManager.Instance.TestConnection();
            } else {
                FindObjectOfType<ShopRentWindowCanvas>().AdNotShown();
            }
            // The missed ad is logged with the initialization and connectivity state, and a new
            // load starts without delay.
            AnalyticsService.AdNotShown(AnalyticsService.AdType.I_BUY_SHOP, isInitialized, false, ConnectivityCheckerManager.Instance.InternetIsAvailable);
            RequestAdMobInterstitialVideo();
        }
    }

    /// <summary>
    /// Closing counts as a completed ad. The new request also removes this handler, so it fires for
    /// only one showing.
    /// </summary>
    public void HandleAdMobInterstitialClosedForRentShop(object sender, System.EventArgs args) {
        AnalyticsService.AdShown(AnalyticsService.AdType.I_BUY_SHOP);
        interstitialRentShopShown = true;
        RequestAdMobInterstitialVideo();
    }

    #endregion

    #region Interstitial end day

    /// <summary>
    /// Same flow as the rent-shop interstitial, but completion leads to ExecuteContinueEndDay and
    /// an end-day timer reset.
    /// </summary>
    public void ShowInterstitialAdForEndDay() {
        if (!InterstitialAdsAreShown() || Application.isEditor) {
            interstitialEndDayShown = true;
            return;
        }

        if (AdMobAdIsReady(isInterstitial: true)) {
            adMobInterstitialVideo.OnAdClosed += HandleAdMobInterstitialClosedForEndDay;
            adMobInterstitialVideo.Show();
        } else {
            // Skip ad if there is connection
            if (ConnectivityCheckerManager.Instance.InternetIsAvailable) {
                // Skipping also counts as completion, so the end-day timer restarts and the day
                // continues.
                interstitialEndDayShown = true;
                ConnectivityCheckerManager.Instance.TestConnection();
            } else {
                FindObjectOfType<EndDayManager>().AdNotShown();
            }
            AnalyticsService.AdNotShown(AnalyticsService.AdType.I_END_DAY, isInitialized, false, ConnectivityCheckerManager.Instance.InternetIsAvailable);
            RequestAdMobInterstitialVideo();
        }
    }

    /// <summary>
    /// Completion is logged, the end-day flag is set and the next interstitial is requested, which
    /// also removes this handler.
    /// </summary>
    public void HandleAdMobInterstitialClosedForEndDay(object sender, System.EventArgs args) {
        AnalyticsService.AdShown(AnalyticsService.AdType.I_END_DAY);
        interstitialEndDayShown = true;
        RequestAdMobInterstitialVideo();
    }

    #endregion

    #region Rewarded free gift

    public void ShowRewardedAdForFreeGift() {
        // Skipped only in the editor or a Windows 64 build. Other non-mobile platforms fail the
        // readiness check and take the not-OK path.
        if (Application.isEditor || Utils.IsWindows64PlatformOrTarget()) {
            rewardedFreeGiftShown = true;
            return;
        }

        // Check if ad is ready
        if (AdMobAdIsReady(isInterstitial: false) && (adMobRewardedVideo != null) && (adMobRewardedVideo.IsLoaded())) {
            // Show reward-based video ad
            adMobRewardedVideo.OnAdRewarded += HandleFreeGiftVideoRewarded;
            // The reward and close handlers are separate. The completion flag is set only on
            // OnAdRewarded, so closing the ad early without a reward only reloads the ad and does
            // not resume the window from here.
            adMobRewardedVideo.OnAdClosed += HandleFreeGiftVideoClosed;
            adMobRewardedVideo.Show();
        } else {
            // Warn the user that the video couldn't be shown and keep current window
            FindObjectOfType<RewardAdWindowCanvas>().RewardEventAdIsNotOK();
            // The failure is logged as R_ARTICLE along with the initialization and connectivity
            // state. No reload is started here.
            AnalyticsService.AdNotShown(AnalyticsService.AdType.R_ARTICLE, isInitialized, false, ConnectivityCheckerManager.Instance.InternetIsAvailable);
        }
    }

    /// <summary>
    /// Grants completion. ContinueAfterAd then calls RewardEventAdIsOK on the free-gift window.
    /// </summary>
    public void HandleFreeGiftVideoRewarded(object sender, Reward args) {
        AnalyticsService.AdShown(AnalyticsService.AdType.R_ARTICLE);
        rewardedFreeGiftShown = true;
    }

    /// <summary>
    /// Reloading strips both free-gift handlers from the shared rewarded singleton before the next
    /// show.
    /// </summary>
    public void HandleFreeGiftVideoClosed(object sender, System.EventArgs args) {
        Debug.Log("FreeGift - AdMob rewarded closed!");

        // Request free gift ad again
        RequestAdMobRewardedVideo();
    }

    #endregion

    #region Rewarded auction

    public void ShowRewardedAdForAuction(AuctionType auctionType) {
        if (Application.isEditor || Utils.IsWindows64PlatformOrTarget()) {
            rewardedAuctionShown = true;
            return;
        }

        // Check if ad is ready
        if (AdMobAdIsReady(isInterstitial: false) && (adMobRewardedVideo != null) && (adMobRewardedVideo.IsLoaded())) {
            // The auction type picks which reward handler is attached, and that handler decides
            // the analytics type. An unknown type logs an error but still shows the ad with only
            // the close handler, so no reward flag is ever set.
            switch (auctionType) {
                case AuctionType.TO_BUY:
                    adMobRewardedVideo.OnAdRewarded += HandleAuctionBuyVideoRewarded;
                    break;
                case AuctionType.TO_SELL:
                    adMobRewardedVideo.OnAdRewarded += HandleAuctionSellVideoRewarded;
                    break;
                default:
                    Debug.LogError("Showing ad for unknown AuctionType " + auctionType.ToString());
                    break;
            }

            // Show reward-based video ad
            adMobRewardedVideo.OnAdClosed += HandleAuctionVideoClosed;
            adMobRewardedVideo.Show();
        } else {
            // Defaults to R_AUCTION_BUY, which is also what an unknown auction type reports.
            AnalyticsService.AdType adType = AnalyticsService.AdType.R_AUCTION_BUY;
            switch (auctionType) {
                case AuctionType.TO_BUY:
                    adType = AnalyticsService.AdType.R_AUCTION_BUY;
                    break;
                case AuctionType.TO_SELL:
                    adType = AnalyticsService.AdType.R_AUCTION_SELL;
                    break;
                default:
                    Debug.LogError("Ad was not ready for unknown AuctionType " + auctionType.ToString());
                    break;
            }

            // Warn the user that the video couldn't be shown and keep current window
            FindObjectOfType<AuctionAdWindowCanvas>().AuctionEventAdIsNotOK();
            AnalyticsService.AdNotShown(adType, isInitialized, false, ConnectivityCheckerManager.Instance.InternetIsAvailable);
        }
    }

    /// <summary>
    /// Buy and sell handlers differ only in analytics type. Both set the same flag that resumes the
    /// auction window.
    /// </summary>
    public void HandleAuctionBuyVideoRewarded(object sender, Reward args) {
        AnalyticsService.AdShown(AnalyticsService.AdType.R_AUCTION_BUY);
        rewardedAuctionShown = true;
    }

    public void HandleAuctionSellVideoRewarded(object sender, Reward args) {
        AnalyticsService.AdShown(AnalyticsService.AdType.R_AUCTION_SELL);
        rewardedAuctionShown = true;
    }

    /// <summary>
    /// Reloading removes both auction reward handlers and this close handler from the shared
    /// rewarded singleton.
    /// </summary>
    public void HandleAuctionVideoClosed(object sender, System.EventArgs args) {
        Debug.Log("Auction - AdMob rewarded closed!");

        // Request auction ad again
        RequestAdMobRewardedVideo();
    }

    #endregion

    #endregion
}
