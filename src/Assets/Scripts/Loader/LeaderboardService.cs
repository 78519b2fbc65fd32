/*
 * Posts end-of-week and end-of-game scores to platform leaderboards through Unity's Social API.
 * Both public entry points pass the same gate first, which requires an authenticated GPGManager
 * and rejects infinite mode and test nicknames. Every post drops non-positive values and adds the
 * iOS prefix when needed. Earnings boards are additionally filtered by the current day against
 * per-board thresholds.
 */
using System;
using UnityEngine;
 
public static class LeaderboardService
{
    private const string IOS_LEADERBOARDS_PREFIX = "grp.";

    /// <summary>
    /// Every id here must have a case in GetThresholdDaysForLeaderboards, or
    /// UpdateEarningsLeaderboards throws.
    /// </summary>
    private static string[] EARNINGS_LEADERBOARDS_LIST = new[]
    {
        GPGSIds.leaderboard_earnings____1_month, 
        GPGSIds.leaderboard_earnings____4_months, 
        GPGSIds.leaderboard_earnings____all_time
    };
  
    // -----------------
    // Leaderboards
    // -----------------

    private static bool AreLeaderboardsToBePosted(bool infiniteMode, string nickName)
    {
        // A missing manager is treated the same as an unauthenticated one.
        if (GPGManager.Instance == null || !GPGManager.Instance.Authenticated)
        {
            return false;
        }

        if (infiniteMode)
        {
            return false;
        }

        if (Utils.IsTestNickname(nickName))
        {
            Debug.Log("Test nick " + nickName + ", not posting leaderboards");
            return false;
        }

        return true;
    }

    public static void UpdateWeeklyLeaderboards(int day, bool infiniteMode, int earnings, int maxPriceItemSold, string nickName)
    {
        if (!AreLeaderboardsToBePosted(infiniteMode, nickName))
        {
            return;
        }

        UpdateEarningsLeaderboards(day, earnings);

        UpdateBestItemSoldLeaderboard(maxPriceItemSold);
    }

    public static void UpdateWinGameLeaderboards(int day, float timePlayed, bool infiniteMode, string nickName)
    {
        if (!AreLeaderboardsToBePosted(infiniteMode, nickName))
        {
            return;
        }

        //Milliseconds con tre decimali
        UpdateQuickestToWinLeaderboards(day, Convert.ToInt64(timePlayed * 1000));
    }

    private static void UpdateEarningsLeaderboards(int day, int earnings)
    {
        foreach (string leaderboardId in EARNINGS_LEADERBOARDS_LIST)
        {
            // Example: on day 30 the one-month board is skipped (30 > 28), while the four-month
            // and all-time boards receive the score.
            if (day <= GetThresholdDaysForLeaderboards(leaderboardId))
            {
                PostLeaderboardScore(leaderboardId, earnings);
            }
        }
    }

    private static void UpdateBestItemSoldLeaderboard(int maxPriceItemSold)
    {
        PostLeaderboardScore(GPGSIds.leaderboard_best_item_sold___daily, maxPriceItemSold);
    }

    private static void UpdateQuickestToWinLeaderboards(int days, long timePlayedInMillis)
    {
        PostLeaderboardScore(GPGSIds.leaderboard_quickest_to_win_days____daily, days);
        PostLeaderboardScore(GPGSIds.leaderboard_quickest_to_win_time____weekly, timePlayedInMillis);
    }

    // Pubblica un punteggio nelle leaderboard. Cprrisponde alle varie classifiche TOP 100.
    private static void PostLeaderboardScore(string leaderboardId, int value)
    {
        PostLeaderboardScore(leaderboardId, Convert.ToInt64(value));
    }

    private static void PostLeaderboardScore(string leaderboardId, long value)
    {
        // Zero or negative values, such as a week with no item sold, are never posted.
        if (value <= 0)
        {
            Debug.Log("Value " + value + " not positive, not posting leaderboards");
            return;
        }

        string serviceLeaderboardId = leaderboardId;
        // Gestione dei LeaderboardsIDs di iOS: l'ID inizia sempre con "grp."
        if (Utils.IsIOSPlatformOrTarget())
        {
            serviceLeaderboardId = IOS_LEADERBOARDS_PREFIX + leaderboardId;
        }

        // Reporting is asynchronous. The callback only logs the outcome and does not retry.
        Social.ReportScore(value, serviceLeaderboardId, (bool success) => {

            if (success)
            {
                Debug.Log("Score " + value + " posted in leaderboard " + serviceLeaderboardId + " !");
            }
            else
            {
                Debug.LogError("Failed to post score " + value + " in leaderboard "  + serviceLeaderboardId);
            }
        });
    }

    // Gestiamo manualmente in base alla leaderboard a che giorni corrisponde
    private static int GetThresholdDaysForLeaderboards(string leaderboardId)
    {
        switch (leaderboardId)
        {
            // 28 and 112 days are 4 and 16 weeks. int.MaxValue lets every day pass for the
            // all-time board.
            case GPGSIds.leaderboard_earnings____1_month: return 28;
            case GPGSIds.leaderboard_earnings____4_months: return 112;
            case GPGSIds.leaderboard_earnings____all_time: return int.MaxValue;
            default: throw new UnityException("No threshold value for leaderboard id: " + leaderboardId);
        }
    }

}
