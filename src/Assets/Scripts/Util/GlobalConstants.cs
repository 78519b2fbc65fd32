/*
 * Holds build-wide constants and resolves platform-specific values. Each platform member checks
 * Android, then iOS, then Windows 64 through Utils, and returns that platform's store link, build
 * letter or build number. When none matches, it logs an error and falls back to a default. VERSION
 * joins the application version with the build letter and number once, when the class is first
 * used.
 */
using UnityEngine;
using System;

public class GlobalConstants
{

    public const bool IS_PAID_VERSION = false;

    /// <summary>
    /// Built as "V. " + application version + "_" + platform letter + build number; e.g. version
    /// 1.2 on Android with build number 40 gives "V. 1.2_A40".
    /// </summary>
    [NonSerialized]
    public static readonly string VERSION = "V. " + Application.version +"_" + BuildCodePerCurrentPlatform + BuildNumberPerCurrentPlatform;

    /// <summary>
    /// Built from the running application's own identifier, so it points at the store page for this
    /// app's package id.
    /// </summary>
    private static readonly string ANDROID_STORE_URL = "https://play.google.com/store/apps/details?id="+ Application.identifier;

    private const string BUILD_CODE_ANDROID = "A";
    private const string BUILD_CODE_IOS = "I";
    private const string BUILD_CODE_WINDOWS = "W";

    /// <summary>
    /// The first matching platform wins. iOS gets the lite store link and Windows 64 gets
    /// STEAM_STORE_URL; any other platform logs an error and gets an empty string.
    /// </summary>
    public static string StoreURL
    {
        get
        {
            if (Utils.IsAndroidPlatformOrTarget())
            {
                return ANDROID_STORE_URL;
            }

            if (Utils.IsIOSPlatformOrTarget())
            {
                return IOS_LITE_STORE_URL;
            }

            if (Utils.IsWindows64PlatformOrTarget())
            {
                return STEAM_STORE_URL;
            }

            Debug.LogError("Trying to extract store URL for an unknown platform");
            return string.Empty;
        }
    }

    /// <summary>
    /// One letter per platform, used inside VERSION; an unknown platform logs an error and gets
    /// "X".
    /// </summary>
    private static string BuildCodePerCurrentPlatform
    {
        get
        {
            if (Utils.IsAndroidPlatformOrTarget())
            {
                return BUILD_CODE_ANDROID;
            }

            if (Utils.IsIOSPlatformOrTarget())
            {
                return BUILD_CODE_IOS;
            }

            if (Utils.IsWindows64PlatformOrTarget())
            {
                return BUILD_CODE_WINDOWS;
            }

            Debug.LogError("Trying to extract build code for an unknown platform");
            return "X";
        }
    }

    /// <summary>
    /// Reads the matching number from BuildNumbers; an unknown platform logs an error and gets 1.
    /// </summary>
    public static int BuildNumberPerCurrentPlatform
    {
        get
        {
            if (Utils.IsAndroidPlatformOrTarget())
            {
                return BuildNumbers.ANDROID_BUILD_NUMBER;
            }

            if (Utils.IsIOSPlatformOrTarget())
            {
                return BuildNumbers.IOS_BUILD_NUMBER;
            }

            if (Utils.IsWindows64PlatformOrTarget())
            {
                return BuildNumbers.WIN_BUILD_NUMBER;
            }

            Debug.LogError("Trying to extract build number for an unknown platform");
            return 1;
        }
    }

    // ---- STORE LINKS ----
    private const string ANDROID_PREMIUM_STORE_URL_WITHOUT_MEDIUM = "https://play.google.com/store/apps/details?id=YOUR_PREMIUM_PACKAGE_ID&referrer=utm_source%3Dingame%26utm_medium%3D";

    private const string IOS_LITE_STORE_URL = "https://itunes.apple.com/app/idYOUR_LITE_APP_ID";
    private const string IOS_PREMIUM_STORE_URL = "https://itunes.apple.com/app/idYOUR_PREMIUM_APP_ID";

    private const string ITCH_IO_STORE_URL = "https://games-studio-store.example/dealers-life";
    private const string STEAM_STORE_URL = "https://store.steampowered.com/app/YOUR_STEAM_APP_ID";

    public const string ROADMAP_URL = "https://trello.com/b/YOUR_BOARD_ID";
    public const string PRIVACY_URL = "https://games-studio.example/privacy-policy";
    public const string FACEBOOK_PAGE_URL = "https://www.facebook.com/DealersLife/";
    public const string TWITTER_PROFILE_URL = "https://twitter.com/DealersLife";
    public const string DRABELOR_WEBSITE_URL = "https://games-studio.example";

    /// <summary>
    /// On Android, medium is appended unencoded to the end of the referrer query, so it becomes the
    /// value of utm_medium. iOS ignores medium. Every other platform, Windows included, logs an
    /// error and gets an empty string.
    /// </summary>
    public static string GetPremiumStoreURLWithMedium(string medium)
    {
        if (Utils.IsAndroidPlatformOrTarget())
        {
            return ANDROID_PREMIUM_STORE_URL_WITHOUT_MEDIUM+medium;
        }

        if (Utils.IsIOSPlatformOrTarget())
        {
            return IOS_PREMIUM_STORE_URL;
        }

        Debug.LogError("Trying to extract premium store URL for an unknown platform");
        return string.Empty;
    }

    public const float DEFAULT_RESOLUTION_X = 1600.0f;
    public const float DEFAULT_RESOLUTION_Y = 900.0f;

    /// <summary>
    /// Matches DEFAULT_RESOLUTION_X / DEFAULT_RESOLUTION_Y, i.e. 1600 / 900.
    /// </summary>
    public const float DEFAULT_ASPECT_RATIO = 16.0f / 9.0f;

    public const string TEST_NICK_ONE = "IDDQD";
    public const string TEST_NICK_TWO = "IDKFA";

    public static string[] TEST_NICK_LIST = { TEST_NICK_ONE, TEST_NICK_TWO };
}
