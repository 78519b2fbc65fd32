// Google Play Games resource ids of the game's leaderboards (same id scheme as the achievement ids in AchievementService).
public static class GPGSIds
{
    public const string leaderboard_earnings____1_month = "CgkIj5e2jrQaEAIQMQ";
    public const string leaderboard_earnings____4_months = "CgkIj5e2jrQaEAIQMg";
    public const string leaderboard_earnings____all_time = "CgkIj5e2jrQaEAIQMw";
    public const string leaderboard_best_item_sold___daily = "CgkIj5e2jrQaEAIQNA";
    public const string leaderboard_quickest_to_win_days____daily = "CgkIj5e2jrQaEAIQNQ";
    public const string leaderboard_quickest_to_win_time____weekly = "CgkIj5e2jrQaEAIQNg";
}
