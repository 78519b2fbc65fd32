/*
 * Exposes Firebase Remote Config flags to the game: holiday switches, a premium sale, and the
 * latest build number for each platform. Awake registers defaults and Start fetches and activates
 * remote values in the background. Every property reads the current value on each call, so results
 * can change once activation completes. IsUpdateAvailable compares the running platform's remote
 * build number with this build's own number.
 */
using System.Collections.Generic;
using Firebase.RemoteConfig;
using UnityEngine;

public class RemoteConfigManager : MonoBehaviour
{
    /// <summary>
    /// Parameter keys; each property reads exactly one of them.
    /// </summary>
    private const string HOLIDAY_XMAS = "holiday_xmas";
    private const string HOLIDAY_EASTER = "holiday_easter";
    private const string HOLIDAY_SUMMER = "holiday_summer";
    private const string HOLIDAY_HALLOWEEN = "holiday_halloween";
    private const string PREMIUM_ON_SALE = "premium_on_sale";
    private const string ANDROID_LATEST_BUILD_NUMBER = "android_latest_build_number";
    private const string IOS_LATEST_BUILD_NUMBER = "ios_latest_build_number";
    private const string WIN_LATEST_BUILD_NUMBER = "win_latest_build_number";

    private static RemoteConfigManager instance;

    public static RemoteConfigManager Instance { get { return instance; } }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        instance = this;

        // Until the fetched values are active: no holiday, no sale, this build is the latest
        FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object>
        {
            { HOLIDAY_XMAS, false },
            { HOLIDAY_EASTER, false },
            { HOLIDAY_SUMMER, false },
            { HOLIDAY_HALLOWEEN, false },
            { PREMIUM_ON_SALE, false },
            { ANDROID_LATEST_BUILD_NUMBER, BuildNumbers.ANDROID_BUILD_NUMBER },
            { IOS_LATEST_BUILD_NUMBER, BuildNumbers.IOS_BUILD_NUMBER },
            { WIN_LATEST_BUILD_NUMBER, BuildNumbers.WIN_BUILD_NUMBER }
        });
    }

    private void Start()
    {
        // ContinueWith runs ActivateFetched whether the fetch succeeded or failed. Until then, the
        // properties return the defaults.
        FirebaseRemoteConfig.FetchAsync().ContinueWith(task => FirebaseRemoteConfig.ActivateFetched());
    }

    public bool IsHolidayXmas { get { return FirebaseRemoteConfig.GetValue(HOLIDAY_XMAS).BooleanValue; } }

    public bool IsHolidayEaster { get { return FirebaseRemoteConfig.GetValue(HOLIDAY_EASTER).BooleanValue; } }

    public bool IsHolidaySummer { get { return FirebaseRemoteConfig.GetValue(HOLIDAY_SUMMER).BooleanValue; } }

    public bool IsHolidayHalloween { get { return FirebaseRemoteConfig.GetValue(HOLIDAY_HALLOWEEN).BooleanValue; } }

    public bool IsPremiumOnSale { get { return FirebaseRemoteConfig.GetValue(PREMIUM_ON_SALE).BooleanValue; } }

    // A newer build of this platform is in its store
    public bool IsUpdateAvailable
    {
        get
        {
            if (Utils.IsAndroidPlatformOrTarget())
            {
                // Example: an Android build numbered 40 against a remote value of 41 gives true.
                // An equal or lower remote value, including the default, gives false.
                return FirebaseRemoteConfig.GetValue(ANDROID_LATEST_BUILD_NUMBER).LongValue > BuildNumbers.ANDROID_BUILD_NUMBER;
            }
            if (Utils.IsIOSPlatformOrTarget())
            {
                return FirebaseRemoteConfig.GetValue(IOS_LATEST_BUILD_NUMBER).LongValue > BuildNumbers.IOS_BUILD_NUMBER;
            }
            if (Utils.IsWindows64PlatformOrTarget())
            {
                return FirebaseRemoteConfig.GetValue(WIN_LATEST_BUILD_NUMBER).LongValue > BuildNumbers.WIN_BUILD_NUMBER;
            }
            // Any other platform never reports an update.
            return false;
        }
    }
}
