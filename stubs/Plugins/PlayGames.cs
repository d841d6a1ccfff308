// Stand-in for the Google Play Games plug-in: sign-in succeeds as a local player; the best score a
// leaderboard and the highest progress an achievement are kept in memory, and the UI calls print
// them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get { return instance ??= new PlayGamesPlatform(); } }

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        internal readonly Dictionary<string, long> boards = new Dictionary<string, long>();
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        public void SignOut() { user.authenticated = false; }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            // Progress is kept in memory, is only ever raised, and the callback always gets true.
            // The real plug-in sends progress to the Play Games service, where the report can
            // fail.
            if (!achievements.TryGetValue(achievementID, out double old) || progress > old) achievements[achievementID] = progress;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!boards.TryGetValue(board, out long old) || score > old) boards[board] = score;
            callback(true);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("[play games] achievements" + (achievements.Count == 0 ? ": none" : ""));
            foreach (KeyValuePair<string, double> a in achievements) Console.WriteLine("[play games] " + a.Key + " " + a.Value.ToString("0.##") + "%");
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("[play games] leaderboards" + (boards.Count == 0 ? ": none" : ""));
            foreach (string board in boards.Keys) ShowLeaderboardUI(board);
        }

        public void ShowLeaderboardUI(string board)
        {
            Console.WriteLine("[play games] " + board + " " + (boards.TryGetValue(board, out long score) ? score.ToString() : "no score"));
        }

        public ILeaderboard CreateLeaderboard() { return new Leaderboard(); }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public int rank { get; set; }
        }

        /// <summary>The player's stored score with rank 1, or rank 0 and no score when none is stored.</summary>
        class Leaderboard : ILeaderboard
        {
            public string id { get; set; }
            public IScore localUserScore { get; private set; }
            public IScore[] scores { get; private set; } = new IScore[0];

            public void LoadScores(Action<bool> callback)
            {
                bool stored = Instance.boards.TryGetValue(id, out long best);
                localUserScore = new Score { userID = PlayGamesLocalUser.Id, value = best, rank = stored ? 1 : 0 };
                scores = stored ? new[] { localUserScore } : new IScore[0];
                callback(true);
            }
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        internal const string Id = "local";
        public bool authenticated { get; internal set; }

        /// <summary>
        /// Always signs in at once and reports true, unlike the real plug-in, which shows a Google
        /// sign-in and can fail.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public class PlayerStats { }
    }

    public class TokenClient { }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}
