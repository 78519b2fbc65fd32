/*
 * Sends gameplay, ad, social, encounter and auction events to Firebase Analytics, with one static
 * method per event. Every public method first calls AreAnalyticsToBePosted, which blocks logging
 * inside the Unity editor and whenever OptionsService.AnalyticsConsent is not explicitly true.
 * Each method then packs its arguments into a Parameter array and passes it, under a fixed event
 * name, to FirebaseAnalytics.LogEvent; the session and new-game events send no parameters.
 * Free-text values from ReportError and Outcome are cut to 36 characters by
 * GetMaximumLenghtString. The class keeps no state of its own between calls.
 */
using UnityEngine;
using System.Text;
using Firebase.Analytics;

public class AnalyticsService {
    /// <summary>
    /// Each member's name is sent through ToString as the "type" parameter, so renaming a member
    /// changes the logged value.
    /// </summary>
    public enum AdType { I_BUY_SHOP = 0, I_END_DAY, R_ARTICLE, R_ARTICLE_2, R_AUCTION_BUY, R_AUCTION_BUY_2, R_AUCTION_SELL, R_AUCTION_SELL_2 };
    /// <summary>
    /// Member names become parameter keys in SocialIconClicked, so a new member also needs its own
    /// entry there to be reported.
    /// </summary>
    public enum SocialType { FB = 0, SITE, TWITTER, ROADMAP, PRIVACY, SHARE_GAME, SHARE_DEAL };

    /// <summary>
    /// Every member is static, so creating an instance is not needed to log anything.
    /// </summary>
    public AnalyticsService() {}

    // Wraps for string maximum truncation while logging
    private const int MAXIMUM_CHARS_PER_VALUE = 36;

    // Wraps for minimum age consent to use analytics
    private const int LOWEST_AGE_FOR_ANALYTICS_CONSENT = 16;

    /// <summary>
    /// Gate shared by every public method, read fresh on each call, so a change of consent applies
    /// to the next event.
    /// </summary>
    private static bool AreAnalyticsToBePosted() {
        if (UnityEngine.Application.isEditor) {
            return false;
        }

        // A null consent counts the same as a refusal, so only an explicit true lets events
        // through.
        if (OptionsService.AnalyticsConsent == null || OptionsService.AnalyticsConsent == false) {
            return false;
        }
        
        return true;
    }

    public static void WinGame(string victoryType, int day, int cash, int sumOfSkills, int shopId, int totalInvItems, float timePlayed) {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        // timePlayed is rounded up with Mathf.CeilToInt, so 12.1 is logged as 13; the other values
        // are sent as given.
        Parameter[] analyticParameters = {
            new Parameter ("victoryType", victoryType),
            new Parameter ("day", day),
            new Parameter ("cash", cash),
            new Parameter ("sumOfSkills", sumOfSkills),
            new Parameter ("shopId", shopId),
            new Parameter ("totalInvItems", totalInvItems),
            new Parameter ("timePlayed", Mathf.CeilToInt(timePlayed))
        };

        FirebaseAnalytics.LogEvent("WIN_GAME", analyticParameters);
    }

    /// <summary>
    /// Same fields as WinGame except timePlayed, which this event does not carry.
    /// </summary>
    public static void LoseGame(string loseType, int day, int cash, int sumOfSkills, int shopId, int totalInvItems) {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        Parameter[] analyticParameters = {
            new Parameter ("loseType", loseType),
            new Parameter ("day", day),
            new Parameter ("cash", cash),
            new Parameter ("sumOfSkills", sumOfSkills),
            new Parameter ("shopId", shopId),
            new Parameter ("totalInvItems", totalInvItems)
        };

        FirebaseAnalytics.LogEvent("LOSE_GAME", analyticParameters);
    }

    /// <summary>
    /// Empty or null inputs are dropped with a debug line rather than sent as blank parameters.
    /// </summary>
    public static void ReportError(string errorType, string errorMessage) {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        // Null check to avoid unity manual options to be null
        if (string.IsNullOrEmpty(errorType) || string.IsNullOrEmpty(errorMessage)) {
            Debug.Log("Null information for logging error");
            return;
        }

        // Only the message is truncated: a 50-character message keeps its first 36 characters,
        // while errorType is sent whole.
        Parameter[] analyticParameters = {
            new Parameter ("errorType", errorType),
            new Parameter ("errorMessage", GetMaximumLenghtString(errorMessage))
        };

        FirebaseAnalytics.LogEvent("ERROR", analyticParameters);
    }

    public static void StartNewGame() {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        FirebaseAnalytics.LogEvent("NEW_GAME");
    }

    /// <summary>
    /// Only eight milestone days produce an event, so daily calls for any other day log nothing.
    /// </summary>
    public static void DayStarted(int day, bool infiniteMode, int cash, int totalInvItems, int totalItemsSold, int totalItemsBought) {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        // Day filter to avoid spam (very useful when shortening target days)
        int day1 = 1;
        int day15 = 15;
        int day50 = 50;
        int day100 = 100;
        int day200 = 200;
        int day500 = 500;
        int day1000 = 1000;
        int day2000 = 2000;

        // Always append "DAY_" before numeration so
        // view of stats sorted by event name will be much more convenient
        StringBuilder sb = new StringBuilder("DAY_");
        
        // Builds the event name from the matched day: day 50 gives "DAY_50", and day 51 falls
        // through to the return below.
        if (day == day1) {
            sb.Append(day1);
        }
        else if (day == day15) {
            sb.Append(day15);
        }
        else if (day == day50) {
            sb.Append(day50);
        }
        else if (day == day100) {
            sb.Append(day100);
        }
        else if (day == day200) {
            sb.Append(day200);
        }
        else if (day == day500) {
            sb.Append(day500);
        }
        else if (day == day1000) {
            sb.Append(day1000);
        }
        else if (day == day2000) {
            sb.Append(day2000);
        }
        else {
            // Non-milestone days leave before any parameters are built.
            return;
        }

        // infiniteMode goes through Utils.BoolToString rather than as a raw bool.
        Parameter[] analyticParameters = {
            new Parameter ("day", day),
            new Parameter ("infiniteMode", Utils.BoolToString(infiniteMode)),
            new Parameter ("cash", cash),
            new Parameter ("totalInvItems", totalInvItems),
            new Parameter ("totalItemsSold", totalItemsSold),
            new Parameter ("totalItemsBought", totalItemsBought)
        };

        FirebaseAnalytics.LogEvent(sb.ToString(), analyticParameters);
    }

    public static void AdNotShown(AdType type, bool adsInitialized, bool adMobReady, bool internetAvailable) {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        // internetAvailable is not a parameter here; it only picks which of the two event names is
        // used.
        Parameter[] analyticParameters = {
            new Parameter ("type", type.ToString()),
            new Parameter ("adsInitialized", Utils.BoolToString(adsInitialized)),
            new Parameter ("adMobReady", Utils.BoolToString(adMobReady))
        };

        // Link to online / offline parameter if internet was available or not when ad was checked
        string eventName = internetAvailable ? "AD_MISS" : "AD_MISS_OFFLINE";

        FirebaseAnalytics.LogEvent(eventName, analyticParameters);
    }

    public static void AdShown(AdType type) {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        Parameter[] analyticParameters = {
            new Parameter ("type", type.ToString())
        };

        FirebaseAnalytics.LogEvent("AD_SHOWN", analyticParameters);
    }

    public static void PreFailHelp(int day, int cash, int totalInvItems, int totalItemsSold, int totalItemsBought) {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        Parameter[] analyticParameters = {
            new Parameter ("day", day),
            new Parameter ("cash", cash),
            new Parameter ("totalInvItems", totalInvItems),
            new Parameter ("totalItemsSold", totalItemsSold),
            new Parameter ("totalItemsBought", totalItemsBought)
        };

        FirebaseAnalytics.LogEvent("PREFAIL_HELP", analyticParameters);
    }

    /// <summary>
    /// Uses Firebase's predefined level-up event and level parameter names, with the PCLevel enum
    /// cast to its int value.
    /// </summary>
    public static void LevelUp(int day, PCLevel level) {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        Parameter[] analyticParameters = {
            new Parameter ("day", day),
            new Parameter (FirebaseAnalytics.ParameterLevel, (int)level)
        };

        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelUp, analyticParameters);
    }

    public static void GoPremium(string medium) {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        // A null or empty medium is logged as the literal text "null", so the parameter is always
        // present.
        Parameter[] analyticParameters = {
            // Null check to avoid unity manual options to be null
            new Parameter ("medium", !string.IsNullOrEmpty(medium) ? medium : "null")
        };

        FirebaseAnalytics.LogEvent("GO_PREMIUM", analyticParameters);
    }

    public static void SocialIconClicked(SocialType type) {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        // One-hot encoding: every SocialType name is a key, set to 1 for the clicked type and 0
        // for the rest, so TWITTER logs TWITTER=1 and six zeros.
        Parameter[] analyticParameters = {
            new Parameter (SocialType.FB.ToString(), type == SocialType.FB ? 1 : 0),
            new Parameter (SocialType.SITE.ToString(), type == SocialType.SITE ? 1 : 0),
            new Parameter (SocialType.TWITTER.ToString(), type == SocialType.TWITTER ? 1 : 0),
            new Parameter (SocialType.ROADMAP.ToString(), type == SocialType.ROADMAP ? 1 : 0),
            new Parameter (SocialType.PRIVACY.ToString(), type == SocialType.PRIVACY ? 1 : 0),
            new Parameter (SocialType.SHARE_DEAL.ToString(), type == SocialType.SHARE_DEAL ? 1 : 0),
            new Parameter (SocialType.SHARE_GAME.ToString(), type == SocialType.SHARE_GAME ? 1 : 0)
        };

        FirebaseAnalytics.LogEvent("GO_SOCIAL", analyticParameters);
    }

    public static void Outcome(string outcome, int day, int cash, int totalInvItems) {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        // The outcome text is truncated to 36 characters; a null or empty outcome passes through
        // unchanged.
        Parameter[] analyticParameters = {
            new Parameter ("outcome", GetMaximumLenghtString(outcome)),
            new Parameter ("day", day),
            new Parameter ("cash", cash),
            new Parameter ("totalInvItems", totalInvItems)
        };

        FirebaseAnalytics.LogEvent("OUTCOME", analyticParameters);
    }

    /// <summary>
    /// The count is sent as given, with no filtering, unlike the milestone filter in DayStarted.
    /// </summary>
    public static void AvailableEncounters(int numberAvailable) {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        Parameter[] analyticParameters = {
            new Parameter ("numberAvailable", numberAvailable)
        };

        FirebaseAnalytics.LogEvent("ENCOUNTERS_AVAIL", analyticParameters);
    }

    /// <summary>
    /// Logs the single available encounter's id together with the day it was seen.
    /// </summary>
    public static void OnlyOneAvailableEncounter(int day, int id) {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        Parameter[] analyticParameters = {
            new Parameter ("day", day),
            new Parameter ("id", id)
        };

        FirebaseAnalytics.LogEvent("ENCOUNTERS_AVAIL_ONLY1", analyticParameters);
    }

    /// <summary>
    /// Separate event name for the empty case, so it can be counted apart from ENCOUNTERS_AVAIL.
    /// </summary>
    public static void NoAvailableEncounters(int day) {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        Parameter[] analyticParameters = {
            new Parameter ("day", day)
        };

        FirebaseAnalytics.LogEvent("ENCOUNTERS_AVAIL_NONE", analyticParameters);
    }

    /// <summary>
    /// The auction session and single events carry only their names; the "B" and "S" in the names
    /// separate the buy and sell flows.
    /// </summary>
    public static void AuctionBuyStartSession() {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        FirebaseAnalytics.LogEvent("AUCTIONB_SESSION");
    }

    public static void AuctionSellStartSession() {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        FirebaseAnalytics.LogEvent("AUCTIONS_SESSION");
    }

    public static void AuctionBuyStartSingle() {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        FirebaseAnalytics.LogEvent("AUCTIONB_SINGLE");
    }

    /// <summary>
    /// The percentage is logged as the caller computed it, with no range check here.
    /// </summary>
    public static void AuctionBuyWin(int percentageOfFinalPrice) {
        if (!AreAnalyticsToBePosted()) {
            return;
        }

        Parameter[] analyticParameters = {
            new Parameter ("percentageOfFinalPrice", percentageOfFinalPrice)
        };

        FirebaseAnalytics.LogEvent("AUCTIONB_BOUGHT", analyticParameters);
    }

    // Auxiliary method to trunc too long strings
    private static string GetMaximumLenghtString(string value) {
        // Null, empty and strings of up to 36 characters are returned unchanged, which also keeps
        // Substring from failing on short input.
        if (string.IsNullOrEmpty(value) || value.Length <= MAXIMUM_CHARS_PER_VALUE) {
            return value;
        }

        // Keeps the first 36 characters: a 40-character value loses its last 4.
        return value.Substring(0, MAXIMUM_CHARS_PER_VALUE);
    }
}
