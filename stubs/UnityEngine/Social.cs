// Stand-in for UnityEngine.Social: the active social platform is the Google Play Games stand-in.
using System;

namespace UnityEngine
{
    public static class Social
    {
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, board, callback);
        }
    }
}
