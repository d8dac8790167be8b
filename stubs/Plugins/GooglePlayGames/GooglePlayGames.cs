// Plain stand-in for the Google Play Games sign-in, leaderboard and achievement service, written for this project from its callers.
// A local player signs in; reported scores (best per board) and achievement progress are kept in memory and printed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        PlayGamesClientConfiguration() { }
        public class Builder { public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); } }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        internal PlayGamesLocalUser() { }
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in succeeds at once, with no dialog, while the real Play Games sign-in can show
            // its own screens and can fail.
            authenticated = true;
            Debug.Log("[social] signed in as Player");
            callback?.Invoke(true);
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
        static PlayGamesPlatform() { UnityEngine.PlayerLoop.onReset += instance.Reset; }

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        PlayGamesPlatform() { }

        public static PlayGamesPlatform Instance { get { return instance; } }
        public static PlayGamesPlatform Activate()
        {
            Social.Active = instance;
            return instance;
        }

        public ILocalUser localUser { get { return user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!scores.TryGetValue(board, out best) || score > best) scores[board] = score;
            Debug.Log("[social] score " + score + " reported to board " + board);
            callback?.Invoke(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            double kept;
            if (!achievements.TryGetValue(achievementID, out kept) || progress > kept) achievements[achievementID] = progress;
            Debug.Log("[social] achievement " + achievementID + " progress " + progress);
            callback?.Invoke(true);
        }

        /// <summary>
        /// This logs the best kept scores, while the real service opens its native leaderboard
        /// screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            if (scores.Count == 0) Debug.Log("[social] leaderboard: no scores");
            foreach (KeyValuePair<string, long> s in scores) Debug.Log("[social] leaderboard " + s.Key + ": " + s.Value);
        }

        public void ShowAchievementsUI()
        {
            // This logs the kept progress, while the real service opens its native achievements
            // screen.
            if (achievements.Count == 0) Debug.Log("[social] achievements: none");
            foreach (KeyValuePair<string, double> a in achievements) Debug.Log("[social] achievement " + a.Key + ": " + a.Value);
        }

        void Reset()
        {
            user.authenticated = false;
            scores.Clear();
            achievements.Clear();
        }
    }
}
