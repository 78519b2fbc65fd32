using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static entry point for platform achievements. Every public update first checks
/// AreAchievementsToBeUnlocked, so nothing is reported while signed out or in infinite mode.
/// </summary>
public static class AchievementService {
    // Wraps for iOS achievement ids: iOS GP requires an explicit and arbitrary list of ids
    private const string IOS_ACHIEVEMENT_PREFIX = "grp.";

    /// <summary>
    /// Each completion list is checked against GetThresholdValueForCompletionAchievement. Every id
    /// here needs a case there, or the daily update throws partway through.
    /// </summary>
    private static string[] DAYS_COMPLETION_ACHIEVEMENT_LIST = new string[] {
        "CgkIj5e2jrQaEAIQAg", // Starting to make the M.E.R.T., unlocked at day 7
        "CgkIj5e2jrQaEAIQDA", // Mr. Green, unlocked at day 28
        "CgkIj5e2jrQaEAIQDQ"  // Moneymaker, unlocked at day 364
    };

    private static string[] EARNINGS_COMPLETION_ACHIEVEMENT_LIST = new string[] {
        "CgkIj5e2jrQaEAIQAw", // Business is Buzzin', unlocked at 9k earnings
        "CgkIj5e2jrQaEAIQBA", // We're Cattin' Money!, unlocked at 100k earnings
        "CgkIj5e2jrQaEAIQBQ"  // Temp Gets a Raise!, unlocked at 1M earnings
    };

    private static string[] LEVEL_COMPLETION_ACHIEVEMENT_LIST = new string[] {
        "CgkIj5e2jrQaEAIQCA", // Lower Level Dealer, level 2
        "CgkIj5e2jrQaEAIQCQ", // Investigator, level 5
        "CgkIj5e2jrQaEAIQCg", // Shifty Trader, level 8
        "CgkIj5e2jrQaEAIQCw"  // Retail God, level 9
    };

    /// <summary>
    /// Checked with exactValue set, so these unlock only while the reputation level equals the
    /// threshold exactly, not when it is above it.
    /// </summary>
    private static string[] REPUTATION__COMPLETION_ACHIEVEMENT_LIST = new string[] {
        "CgkIj5e2jrQaEAIQEQ", // Internet's Best Employee, unlocked at Feedback 1
        "CgkIj5e2jrQaEAIQEg"  // Pillar of the Community, unlocked at Feedback 5
    };

    /// <summary>
    /// Thresholds here are shop ids compared with &gt;=, so any shop id at or above a threshold
    /// unlocks that entry.
    /// </summary>
    private static string[] SHOP_COMPLETION_ACHIEVEMENT_LIST = new string[] {
        "CgkIj5e2jrQaEAIQGA", // Kickin' it Old School, reached the final shop
        "CgkIj5e2jrQaEAIQLA"  // Tiniest Shop in Space, reached the initial shop
    };

    private static string[] ITEM_SOLD_MAX_PRICE_COMPLETION_ACHIEVEMENT_LIST = new string[] {
        "CgkIj5e2jrQaEAIQHA", // The Deadmen, unlocked after deal with max selling price of 10k
        "CgkIj5e2jrQaEAIQHQ", // The Sinners, unlocked after deal with max selling price of 100k
        "CgkIj5e2jrQaEAIQHg", // The Fallen Angels, unlocked after deal with max selling price of 1M
    };

    private static string[] ITEM_BOUGHT_MAX_PRICE_COMPLETION_ACHIEVEMENT_LIST = new string[] {
        "CgkIj5e2jrQaEAIQHw", // What a Deal! The Good Ole Days, unlocked after max buying price of 10k
        "CgkIj5e2jrQaEAIQIA", // What a Deal! The Fun Times, unlocked after max buying price of 100k
        "CgkIj5e2jrQaEAIQIQ", // What a Deal! The Future is Now, unlocked after max buying price of 1M
    };

    /// <summary>
    /// Each id needs a case in GetOutcomeValueForEncounterCompletionAchievement. The order of the
    /// list does not affect which ids unlock.
    /// </summary>
    private static string[] ENCOUNTER_COMPLETION_ACHIEVEMENT_LIST = new string[] {
        "CgkIj5e2jrQaEAIQJA", // Cheapskates, police encounter 3 lawyer
        "CgkIj5e2jrQaEAIQJQ", // Be Prepared, police encounter 4 ok
        "CgkIj5e2jrQaEAIQJg", // Faking it | Fake Agreement!, police encounter fake agreement ok
        "CgkIj5e2jrQaEAIQJw", // Boss-Slappin', new encounter launched after lvl 3
        "CgkIj5e2jrQaEAIQKA", // The Headliner, new encounter boss in jail description
        "CgkIj5e2jrQaEAIQKw", // Oz but in New Jersey, new encounter boss no more in jail
        "CgkIj5e2jrQaEAIQKQ", // The Clocktower Caper, mafia encounter 13 ok, the fake traffic
        "CgkIj5e2jrQaEAIQKg", // Pisa Pal, police encounter 5 ok
        "CgkIj5e2jrQaEAIQMA", // Can Opener, Randal level 2 prize
        "CgkIj5e2jrQaEAIQLQ", // What a Coverup!, Randal encounter Randal turrets installed
        "CgkIj5e2jrQaEAIQLg", // One Street Rat Savior, Randal level 9 prize
        "CgkIj5e2jrQaEAIQLw", // Cat Protection Agency, police encounter 6 ok
    };

    /// <summary>
    /// Incremental lists get the same step count added to every entry, so all tiers of a list
    /// advance together.
    /// </summary>
    private static string[] CUSTOMERS_INCREMENTAL_ACHIEVEMENT_LIST = new string[] {
        "CgkIj5e2jrQaEAIQDg", // Decent Client, unlocked at 10 weeks
        "CgkIj5e2jrQaEAIQDw", // Extraordinary Client, unlocked at 20 weeks
        "CgkIj5e2jrQaEAIQEA", // Grocers Are Jealous, unlocked at 40 weeks
        "CgkIj5e2jrQaEAIQEw"  // Poised to Play Pro, unlocked at 80 weeks
    };

    private static string[] ITEM_SOLD_FAKE_IDENTIFIED_INCREMENTAL_ACHIEVEMENT_LIST = new string[] {
        "CgkIj5e2jrQaEAIQFA", // You can Fool Some of the People, unlock at 2 weeks
        "CgkIj5e2jrQaEAIQFg"  // Fooling all the People, unlock at 5 weeks
    };

    private static string[] ITEM_BOUGHT_FAKE_IDENTIFIED_INCREMENTAL_ACHIEVEMENT_LIST = new string[] {
        "CgkIj5e2jrQaEAIQFQ", // Low Quality Sellers are my New BFF, unlock at 2 weeks
        "CgkIj5e2jrQaEAIQFw"  // Forging an Army, unlock at 5 weeks
    };

    private static string[] WIN_GAME_INCREMENTAL_ACHIEVEMENT_LIST = new string[] {
        "CgkIj5e2jrQaEAIQIg", // Fair and Square, won a game
        "CgkIj5e2jrQaEAIQIw"  // Fair and Bully, won a game or lost by cash
    };

    private static Dictionary<string, int> guidToStepsMapAndroid;
    private static Dictionary<string, int> guidToStepsMapIos;

    /// <summary>
    /// Infinite-mode games never count toward achievements, and a missing or unauthenticated
    /// GPGManager blocks all reporting.
    /// </summary>
    private static bool AreAchievementsToBeUnlocked(bool infiniteMode) {
        if (GPGManager.Instance == null || !GPGManager.Instance.Authenticated) {
            return false;
        }

        // Check infinite mode flag for achievement exclusion
        if (infiniteMode) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A win unlocks the achievement for its own condition and re-reveals the other two. An unknown
    /// condition throws before the win increment, so it is never counted.
    /// </summary>
    private static void UnlockWinGameAchievement(WinCondition winCondition) {
        switch (winCondition) {
            case WinCondition.DAYS:
                // Time Security unlocked
                UnlockCompletionAchievement("CgkIj5e2jrQaEAIQGQ");

                // Risk-Free Startup & Solid Growth can be revealed again
                RevealCompletionAchievement("CgkIj5e2jrQaEAIQGg");
                RevealCompletionAchievement("CgkIj5e2jrQaEAIQGw");
                break;
            case WinCondition.CASH:
                // Riches unlocked
                UnlockCompletionAchievement("CgkIj5e2jrQaEAIQGg");

                // Time Security & Solid Growth can be revealed again
                RevealCompletionAchievement("CgkIj5e2jrQaEAIQGQ");
                RevealCompletionAchievement("CgkIj5e2jrQaEAIQGw");
                break;
            // LEVEL unlocks nothing here, yet it still falls through to the win increment below.
            case WinCondition.LEVEL:
                // level not used!

                // All win achievements can be revealed again
                RevealCompletionAchievement("CgkIj5e2jrQaEAIQGw");
                RevealCompletionAchievement("CgkIj5e2jrQaEAIQGQ");
                RevealCompletionAchievement("CgkIj5e2jrQaEAIQGg");
                break;
            default:
                throw new UnityException("No end game achievement for winCondition: " + winCondition);
        }

        // Every handled win adds one step to both win achievements. On iOS the increment is
        // dropped.
        IncrementIncrementalAchievementList(WIN_GAME_INCREMENTAL_ACHIEVEMENT_LIST, 1);
    }

    public static void UpdateDailyAchievements(bool infiniteMode) {
        // Check game status for achievement readiness, faster eject if not ready
        if (!AreAchievementsToBeUnlocked(infiniteMode)) {
            return;
        }

        // Completion achievements that should be updated daily
        CheckCompletionAchievementList(DAYS_COMPLETION_ACHIEVEMENT_LIST, GameManager.Instance.Game.Day);
        // Earnings use the game-wide total, so this fires again every day once crossed. Ids
        // already recorded locally are skipped in UnlockOrRevealCompletionAchievement.
        CheckCompletionAchievementList(EARNINGS_COMPLETION_ACHIEVEMENT_LIST, GameManager.Instance.Game.GameStats.GetStats(GameStatType.EARNINGS).GameTotal);
        // Level is an enum cast to int. Its numeric values must line up with the thresholds 2, 5,
        // 8 and 9.
        CheckCompletionAchievementList(LEVEL_COMPLETION_ACHIEVEMENT_LIST, (int)GameManager.Instance.Game.Level);
        CheckCompletionAchievementList(REPUTATION__COMPLETION_ACHIEVEMENT_LIST, (int)GameManager.Instance.Game.ReputationLevel, true);
        CheckCompletionAchievementList(SHOP_COMPLETION_ACHIEVEMENT_LIST, GameManager.Instance.Game.Shop.BaseShop.Id);
        CheckCompletionAchievementList(ITEM_SOLD_MAX_PRICE_COMPLETION_ACHIEVEMENT_LIST, GameManager.Instance.Game.GameStats.GetStats(GameStatType.ITEMS_SOLD_MAX_PRICE).GameTotal);
        CheckCompletionAchievementList(ITEM_BOUGHT_MAX_PRICE_COMPLETION_ACHIEVEMENT_LIST, GameManager.Instance.Game.GameStats.GetStats(GameStatType.ITEMS_BOUGHT_MAX_PRICE).GameTotal);

        // Encounter completion achievements from list
        CheckCompletionEncounterAchievementList(GameManager.Instance.Game.EncounterOutcomeList);
    }

    public static void UpdateWeeklyAchievements(bool infiniteMode) {
        // Check game status for achievement readiness, faster eject if not ready
        if (!AreAchievementsToBeUnlocked(infiniteMode)) {
            return;
        }

        // Incremental achievements relying on weekly stat updates
        IncrementIncrementalAchievementList(CUSTOMERS_INCREMENTAL_ACHIEVEMENT_LIST, GameManager.Instance.Game.GameStats.GetStats(GameStatType.CUSTOMERS).WeeklyTotal);
        IncrementIncrementalAchievementList(ITEM_SOLD_FAKE_IDENTIFIED_INCREMENTAL_ACHIEVEMENT_LIST, GameManager.Instance.Game.GameStats.GetStats(GameStatType.ITEMS_SOLD_FAKE_IDENTIFIED).WeeklyTotal);
        IncrementIncrementalAchievementList(ITEM_BOUGHT_FAKE_IDENTIFIED_INCREMENTAL_ACHIEVEMENT_LIST, GameManager.Instance.Game.GameStats.GetStats(GameStatType.ITEMS_BOUGHT_FAKE_IDENTIFIED).WeeklyTotal);
    }

    public static void UpdateEndGameAchievements(WinCondition winCondition) {
        // Check game status for achievement readiness, faster eject if not ready
        if (!AreAchievementsToBeUnlocked(GameManager.Instance.Game.InfiniteMode)) {
            return;
        }

        // Win game achievements
        UnlockWinGameAchievement(winCondition);
    }

    /// <summary>
    /// With the default &gt;= comparison, day 30 unlocks the 7- and 28-day entries but not the
    /// 364-day one.
    /// </summary>
    private static void CheckCompletionAchievementList(string[] achievementIdList, int currentValue, bool exactValue = false) {
        if (!exactValue) {
            // For completion achievement with at least current value
            for (int achievementIndex = 0; achievementIndex < achievementIdList.Length; achievementIndex++) {
                if (currentValue >= GetThresholdValueForCompletionAchievement(achievementIdList[achievementIndex])) {
                    UnlockCompletionAchievement(achievementIdList[achievementIndex]);
                }
            }
        }
        else {
            // Completion achievement with exact value is required (secret achievement)
            for (int achievementIndex = 0; achievementIndex < achievementIdList.Length; achievementIndex++) {
                if (currentValue == GetThresholdValueForCompletionAchievement(achievementIdList[achievementIndex])) {
                    UnlockCompletionAchievement(achievementIdList[achievementIndex]);
                }
            }
        }
    }

    /// <summary>
    /// A null or empty outcome list is skipped. Otherwise each encounter id is mapped to its
    /// outcome and looked up in the list.
    /// </summary>
    private static void CheckCompletionEncounterAchievementList(List<EncounterOutcome> outcomeList) {
        // End faster if no encounter outcomes exist
        if (outcomeList == null || outcomeList.Count == 0) {
            return;
        }

        // Loop encounter achievement lists and unlock associated achievements
        for (int achievementIndex = 0; achievementIndex < ENCOUNTER_COMPLETION_ACHIEVEMENT_LIST.Length; achievementIndex++) {
            if (outcomeList.Contains(GetOutcomeValueForEncounterCompletionAchievement(ENCOUNTER_COMPLETION_ACHIEVEMENT_LIST[achievementIndex]))) {
                UnlockCompletionAchievement(ENCOUNTER_COMPLETION_ACHIEVEMENT_LIST[achievementIndex]);
            }
        }
    }

    /// <summary>
    /// A zero or negative increment is ignored so the service is not called for nothing.
    /// </summary>
    private static void IncrementIncrementalAchievementList(string[] achievementIdList, int increment) {
        if (increment <= 0) {
            return;
        }

        // Loop achievement lists for increment
        for (int achievementIndex = 0; achievementIndex < achievementIdList.Length; achievementIndex++) {
            IncrementIncrementalAchievement(achievementIdList[achievementIndex], increment);
        }
    }

    private static void UnlockCompletionAchievement(string achievementId) {
        UnlockOrRevealCompletionAchievement(achievementId, true);
    }

    private static void RevealCompletionAchievement(string achievementId) {
        UnlockOrRevealCompletionAchievement(achievementId, false);
    }

    /// <summary>
    /// The local unlocked set short-circuits both unlock and reveal, so an achievement already
    /// unlocked is never revealed again. The local record always stores the unprefixed id, so it is
    /// the same on both platforms.
    /// </summary>
    private static void UnlockOrRevealCompletionAchievement(string achievementId, bool unlock) {
        // Check whether achievement was already unlocked locally
        if (GameManager.Instance.Game.IsAchievementUnlocked(achievementId)) {
            return;
        }

        // Wrap achievement id if platform is iOS
        string serviceAchievementId = achievementId;
        // iOS expects the prefixed id. The prefix is added only for the service call.
        if (Utils.IsIOSPlatformOrTarget()) {
            serviceAchievementId = IOS_ACHIEVEMENT_PREFIX + achievementId;
        }

        // Force report progress for achievements, independently of platform state and platform achievement status
        Social.ReportProgress(serviceAchievementId, unlock ? 100f : 0f, (bool success) => {
            if (success) {
                if (unlock) {
                    // Only a successful unlock is recorded locally. After a failure the next daily
                    // check tries again.
                    GameManager.Instance.Game.AddUnlockedAchievement(achievementId);
                    Debug.Log("Unlocked " + serviceAchievementId);
                }
                else {
                    Debug.Log("Revealed " + serviceAchievementId);
                }
            }
            else {
                // This was NOT added as local achievement and will not be added, there are not any exception to this (play service issue failure)
                Debug.LogError("Failed to " + (unlock ? "unlock " : "reveal ") + serviceAchievementId);
            }
        });
    }

    /// <summary>
    /// Incremental achievements use the Play Games platform directly and are skipped entirely on
    /// iOS, so they never progress there.
    /// </summary>
    private static void IncrementIncrementalAchievement(string achievementId, int incrementalSteps) {
        // iOS platform not supported, return
        if (Utils.IsIOSPlatformOrTarget()) {
            return;
        }

        // Check steps before connecting to game center
        if (incrementalSteps <= 0) {
            return;
        }

        // Check whether achievement was already unlocked locally
        if (GameManager.Instance.Game.IsAchievementUnlocked(achievementId)) {
            return;
        }

        // Increment achievement steps and check whether it was unlocked to add to local achievements
        GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(achievementId, incrementalSteps, (bool success) => {
            if (success) {
                Debug.Log("Incremental achievement " + achievementId + " incremented by " + incrementalSteps);

                // The local record is added only once the service itself reports the achievement
                // unlocked after this increment.
                if (GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement(achievementId).IsUnlocked) {
                    GameManager.Instance.Game.AddUnlockedAchievement(achievementId);
                    Debug.Log("Unlocked incremental " + achievementId);
                }
            }
            else {
                // This was NOT added as local achievement and will not be added, there are not any exception to this (play service issue failure)
                Debug.LogError("Failed to increment " + achievementId);
            }
         });
    }

    /// <summary>
    /// Thresholds must match the list comments above. The sold and bought price tiers share the
    /// values 10k, 100k and 1M.
    /// </summary>
    private static int GetThresholdValueForCompletionAchievement(string gpgId) {
        switch (gpgId) {
            // Days achievements
            case "CgkIj5e2jrQaEAIQAg": return 7;
            case "CgkIj5e2jrQaEAIQDA": return 28;
            case "CgkIj5e2jrQaEAIQDQ": return 364;

            // Earnings achievements
            case "CgkIj5e2jrQaEAIQAw": return 9000;
            case "CgkIj5e2jrQaEAIQBA": return 100000;
            case "CgkIj5e2jrQaEAIQBQ": return 1000000;

            // Level achievements
            case "CgkIj5e2jrQaEAIQCA": return 2;
            case "CgkIj5e2jrQaEAIQCQ": return 5;
            case "CgkIj5e2jrQaEAIQCg": return 8;
            case "CgkIj5e2jrQaEAIQCw": return 9;

            // Reputation achievements
            case "CgkIj5e2jrQaEAIQEQ": return 1;
            case "CgkIj5e2jrQaEAIQEg": return 5;

            // Shop achievements
            case "CgkIj5e2jrQaEAIQGA": return 16;
            case "CgkIj5e2jrQaEAIQLA": return 2;

            // Item price achievements
            case "CgkIj5e2jrQaEAIQHA": return 10000;
            case "CgkIj5e2jrQaEAIQHQ": return 100000;
            case "CgkIj5e2jrQaEAIQHg": return 1000000;
            case "CgkIj5e2jrQaEAIQHw": return 10000;
            case "CgkIj5e2jrQaEAIQIA": return 100000;
            case "CgkIj5e2jrQaEAIQIQ": return 1000000;

            // Reaching this aborts the rest of the daily update. Unlocks already sent earlier in
            // the update still stand.
            default:
                throw new UnityException("No threshold value for achievement id: " + gpgId);
        }
    }

    /// <summary>
    /// Maps each encounter achievement to the outcome that must appear in the game's outcome list
    /// for it to unlock.
    /// </summary>
    private static EncounterOutcome GetOutcomeValueForEncounterCompletionAchievement(string gpgId) {
        switch (gpgId) {
            // Police encounters achievements
            case "CgkIj5e2jrQaEAIQJA": return EncounterOutcome.POLICE3_LAWYER;
            case "CgkIj5e2jrQaEAIQJQ": return EncounterOutcome.POLICE4_OK;
            case "CgkIj5e2jrQaEAIQJg": return EncounterOutcome.POLICE_FAKE_AGREEMENT_OK;
            case "CgkIj5e2jrQaEAIQLw": return EncounterOutcome.POLICE_PATROL_OK;
            case "CgkIj5e2jrQaEAIQKg": return EncounterOutcome.POLICE_PROTECTION_OK;

            // Boss encounters achievements
            case "CgkIj5e2jrQaEAIQJw": return EncounterOutcome.FIGHT_DA_BOSS;
            case "CgkIj5e2jrQaEAIQKA": return EncounterOutcome.BOSS_IN_JAIL_DESCRIPTION;
            case "CgkIj5e2jrQaEAIQKw": return EncounterOutcome.BOSS_NO_MORE_IN_JAIL;

            // Mafia encounters achievements
            case "CgkIj5e2jrQaEAIQKQ": return EncounterOutcome.MAFIA_FAKE_TRAFFIC_OK;

            // Randal encounters achievements
            case "CgkIj5e2jrQaEAIQLQ": return EncounterOutcome.RANDAL_TURRETS_INSTALLED;
            case "CgkIj5e2jrQaEAIQLg": return EncounterOutcome.RANDAL_LEVEL9_PRIZE;
            case "CgkIj5e2jrQaEAIQMA": return EncounterOutcome.RANDAL_LEVEL2_PRIZE;

            // Any id added to the encounter list without a case here throws on the first day that
            // has any outcomes.
            default:
                throw new UnityException("No EncounterOutcome value for achievement id: " + gpgId);
        }
    }
}
