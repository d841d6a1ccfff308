/*
 * Signs the player in to Google Play Games at Start, then reports leaderboard scores and
 * achievement progress and fetches the player's score rank for the main menu. The Play Games
 * platform is activated before sign-in, and the rank request runs from the sign-in callback, so it
 * waits for authentication to finish. Level achievements come from the current level. Brick
 * achievements use a running total kept in PlayerPrefs across sessions. Report callbacks ignore
 * their success flag.
 */
using UnityEngine.SocialPlatforms;

using System.Collections;
using GooglePlayGames;
using System.Collections.Generic;
using UnityEngine;

public class GPSManager : SingleTon<GPSManager>
{
    /// <summary>
    /// These ids are passed as they stand to Social.ReportProgress.
    /// </summary>
    string achi50lv = "ACHIEVEMENT_50_LEVEL_ID";
    string achi100lv = "ACHIEVEMENT_100_LEVEL_ID";
    string achi200lv = "ACHIEVEMENT_200_LEVEL_ID";
    string achi500lv = "ACHIEVEMENT_500_LEVEL_ID";
    string achi10bricks = "ACHIEVEMENT_10_BRICKS_ID";
    string achi100000bricks = "ACHIEVEMENT_100000_BRICKS_ID";
    string achi1000000bricks = "ACHIEVEMENT_1000000_BRICKS_ID";

    void Start()
    {
        InitGooglePlayServices();
    }

    void Update()
    {

    }

    void InitGooglePlayServices()
    {
 
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;

      
        // Activate must run before the Social calls below so that they go through the Play Games
        // platform.
        GooglePlayGames.PlayGamesPlatform.Activate();

        GoogleSingin();
    }

    internal void GoogleSingin()
    {
        // authenticate user:
        if (!Social.localUser.authenticated)
        {
            // LoadRank is called even when success is false; it then returns at its own
            // authentication check.
            Social.localUser.Authenticate((bool success) =>
            {
                GD.Log("GPS Sign in " + success);
                LoadRank();
            });
        }
    }

    internal void LogoutGPS()
    {
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
        StartCoroutine(LogoutCheck());
       
    }

    IEnumerator LogoutCheck()
    {
        yield return new WaitForSeconds(0.5f);
        if (GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
        {
            //failed
            yield return null;
        }
    }

    internal void ShowAchi()
    {
        Social.ShowAchievementsUI();
    }

    internal void AddAchiLevel(int value)
    {
        // Progress is a percentage capped at 100, scaled to each achievement's target. At level
        // 25, the 50-level achievement reports 50, the 100-level 25, the 200-level 12.5 and the
        // 500-level 5.
        Social.ReportProgress(achi50lv, Mathf.Min(value * 2f, 100f), (bool success) => { });
        Social.ReportProgress(achi100lv, Mathf.Min(value, 100), (bool success) => { });
        Social.ReportProgress(achi200lv, Mathf.Min(value / 2.0f, 100), (bool success) => { });
        Social.ReportProgress(achi500lv, Mathf.Min(value / 5.0f, 100), (bool success) => { });
    }

    internal void AddAchiBricks(int value)
    {
        // The total persists in PlayerPrefs, so brick progress accumulates across runs and
        // sessions.
        int total = PlayerPrefs.GetInt("TotalBrackBricks", 0);
        total += value;
        PlayerPrefs.SetInt("TotalBrackBricks", total);
        // Scaled so that 10, 100000 and 1000000 total bricks each reach 100. A total of 50000
        // reports 100, 50 and 5.
        Social.ReportProgress(achi10bricks, Mathf.Min(total * 10f, 100f), (bool success) => { });
        Social.ReportProgress(achi100000bricks, Mathf.Min(total / 1000.0f, 100), (bool success) => { });
        Social.ReportProgress(achi1000000bricks, Mathf.Min(total / 10000.0f, 100), (bool success) => { });
    }

    internal void ShowLeaderBoard()
    {
        // Opens the platform's general leaderboard list, then asks Play Games directly for the
        // score board.
        Social.ShowLeaderboardUI();
        PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_SCORE_ID");
    }

    internal void ReportScore(int value)
    {
       
        Social.ReportScore(value, "LEADERBOARD_SCORE_ID", (bool success) =>
        {
        });
    }

    internal void ReportLevel(int value)
    {


        // Levels go to a separate leaderboard from scores.
        Social.ReportScore(value, "LEADERBOARD_LEVEL_ID", (bool success) =>
        {
        });
    }



    internal void LoadRank()
    {
        if (!PlayGamesPlatform.Instance.localUser.authenticated) return;

        // create and retrieve a reference to the leaderboard we want
        ILeaderboard lb = PlayGamesPlatform.Instance.CreateLeaderboard();
        lb.id = "LEADERBOARD_SCORE_ID";
        // LoadScores is asynchronous. The lambda captures lb, so localUserScore is read only after
        // loading completes.
        lb.LoadScores(ok =>
        {
            if (ok)
            {
                SingleTon<MainUIManager>.instance.SetRank(lb.localUserScore.rank);
            }
            else
            {
                Debug.Log("Error retrieving leaderboardi");
            }
        });
    }

    /// <summary>
    /// Prints every entry already loaded into lb; it fetches nothing itself.
    /// </summary>
    internal void LoadUsersAndDisplay(ILeaderboard lb)
    {
        foreach (IScore score in lb.scores)
        {
            print("id :"+score.userID+"  score :" + score.value+ "  rank :" + score.rank);
        }
    }
}
