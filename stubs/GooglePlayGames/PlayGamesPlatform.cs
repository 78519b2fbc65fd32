// Stand-in for the Google Play Games plugin for Unity (GooglePlayGames.PlayGamesPlatform, GooglePlayGames.BasicApi.Achievement):
// signs in a local player (Settings GPG_PLAYER, default "Player"); achievements, incremental steps, leaderboard scores
// and one cloud-save slot are kept in <persistentDataPath>/gpg.json; callbacks report success.
// An incremental achievement unlocks when its steps reach its "totalSteps" in that file (the value the Play Console
// would define; an achievement without one is never unlocked by steps).
using System;
using System.Collections.Generic;
using System.IO;
using GooglePlayGames.BasicApi;
using Newtonsoft.Json;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public class Achievement
    {
        public string Id { get; set; }
        public bool IsUnlocked { get; set; }
        public int CurrentSteps { get; set; }
        public int TotalSteps { get; set; }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private class Store
        {
            public Dictionary<string, Achievement> Achievements = new Dictionary<string, Achievement>();
            public Dictionary<string, long> Scores = new Dictionary<string, long>();
            public string CloudSave;
        }

        private static PlayGamesPlatform instance;
        private bool authenticated;

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        /// <summary>
        /// This only returns the instance; the plugin's Activate also makes it Unity's
        /// Social.Active platform.
        /// </summary>
        public static PlayGamesPlatform Activate() { return Instance; }

        private static string StorePath { get { return Path.Combine(Application.persistentDataPath, "gpg.json"); } }

        private static Store Load()
        {
            string path = StorePath;
            return (File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : null) ?? new Store();
        }

        // Loads the file, applies the change, writes the file back and reports success.
        private static void Change(Action<Store> change, Action<bool> callback)
        {
            Store store = Load();
            change(store);
            File.WriteAllText(StorePath, JsonConvert.SerializeObject(store, Formatting.Indented));
            if (callback != null)
                callback(true);
        }

        private static Achievement Get(Store store, string id)
        {
            Achievement achievement;
            if (!store.Achievements.TryGetValue(id, out achievement))
                store.Achievements[id] = achievement = new Achievement { Id = id };
            return achievement;
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("[PlayGames] signed in as " + GetUserDisplayName());
            if (callback != null)
                callback(true);
        }

        public void SignOut()
        {
            Console.WriteLine("[PlayGames] " + GetUserDisplayName() + " signed out");
            authenticated = false;
        }

        public bool IsAuthenticated() { return authenticated; }

        public string GetUserDisplayName() { return authenticated ? Settings.Get("GPG_PLAYER", "Player") : string.Empty; }

        public Achievement GetAchievement(string achievementId) { return Get(Load(), achievementId); }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            Change(store =>
            {
                Achievement achievement = Get(store, achievementID);
                achievement.CurrentSteps = achievement.TotalSteps > 0 ? Math.Min(achievement.TotalSteps, achievement.CurrentSteps + steps) : achievement.CurrentSteps + steps;
                if (achievement.TotalSteps > 0 && achievement.CurrentSteps >= achievement.TotalSteps)
                    achievement.IsUnlocked = true;
                Console.WriteLine("[PlayGames] achievement " + achievementID + " steps " + achievement.CurrentSteps + (achievement.IsUnlocked ? " (unlocked)" : string.Empty));
            }, callback);
        }

        /// <summary>Progress 100 unlocks the achievement; a lower progress reveals it.</summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Change(store =>
            {
                Achievement achievement = Get(store, achievementID);
                // Below 100, nothing is stored, not even a revealed state, and only a line is
                // printed; the plugin reveals the achievement at progress 0.
                if (progress >= 100d)
                {
                    achievement.IsUnlocked = true;
                    if (achievement.TotalSteps > 0)
                        achievement.CurrentSteps = achievement.TotalSteps;
                }
                Console.WriteLine("[PlayGames] achievement " + achievementID + (achievement.IsUnlocked ? " unlocked" : " revealed"));
            }, callback);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Change(store =>
            {
                long best;
                if (!store.Scores.TryGetValue(board, out best) || score > best)
                    store.Scores[board] = score;
                Console.WriteLine("[PlayGames] score " + score + " posted to " + board);
            }, callback);
        }

        /// <summary>
        /// This prints each stored achievement, whereas the plugin opens the Play Games
        /// achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            foreach (Achievement achievement in Load().Achievements.Values)
                Console.WriteLine("[PlayGames] achievement " + achievement.Id + (achievement.IsUnlocked ? " unlocked" : " steps " + achievement.CurrentSteps + "/" + achievement.TotalSteps));
        }

        /// <summary>
        /// This prints each stored best score, whereas the plugin opens the Play Games leaderboard
        /// screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, long> score in Load().Scores)
                Console.WriteLine("[PlayGames] leaderboard " + score.Key + ": " + GetUserDisplayName() + " " + score.Value);
        }

        public void SaveToCloud(byte[] data, Action<bool> callback)
        {
            Change(store => store.CloudSave = Convert.ToBase64String(data), callback);
        }

        public void LoadFromCloud(Action<bool, byte[]> callback)
        {
            string saved = Load().CloudSave;
            if (callback != null)
                callback(true, saved == null ? null : Convert.FromBase64String(saved));
        }
    }
}
