/*
 * Keeps the in-game scoreboard and the pause overlay in step with game state. Awake caches the
 * score, level, rank, ball-count and star-bar widgets by their child paths, and the Set methods
 * write new values into those widgets. The click handlers forward pause and home requests to the
 * GameStateManager singleton while showing or hiding the pause canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUIManager :  SingleTon < GameUIManager >
{

    Text GameScore;
    Text GameLevel;
    Text GameRank;
    Text BallCount;
    Image RankOff;

    FillStar fillStar;

    public Canvas canvasPause;
	
	/// <summary>
	/// Every lookup goes by child name, so a renamed child makes the chained GetComponent call
	/// fail; the pause canvas is looked up under the parent instead.
	/// </summary>
	void Awake () {
        GameLevel = transform.FindChild("Panel_ScoreBoard").FindChild("Text_Level").GetComponent<Text>();
        GameScore = transform.FindChild("Panel_ScoreBoard").FindChild("Text_Score").GetComponent<Text>();
        GameRank = transform.FindChild("Panel_ScoreBoard").FindChild("Text_Rank").GetComponent<Text>();
        RankOff = transform.FindChild("Panel_ScoreBoard").FindChild("Text_Rank").FindChild("Image_OffRank").GetComponent<Image>();

        fillStar = transform.FindChild("Panel_ScoreBoard").FindChild("Star_bar").GetComponent<FillStar>();
        BallCount = transform.FindChild("Text_Balls").GetComponent<Text>();

        canvasPause = transform.parent.FindChild("Canvas_Pause").GetComponent<Canvas>();
	}

    /// <summary>
    /// Groups thousands with the current culture's separator, so 1234567 becomes 1,234,567 and 0
    /// stays 0.
    /// </summary>
    private static string CommaNum(int num)
    {
        return string.Format("{0:#,##0}", num);
    }
 
    internal void SetBallCount(int ballCount)
    {
        BallCount.text = ballCount.ToString();
    }

    internal void SetGameScore(int score)
    {
        GameScore.text = CommaNum(score);
    }

    internal void SetGameLevel(int level)
    {
        GameLevel.text = level.ToString();
        // Keeps the star bar in step with the level text.
        fillStar.SetLevel(level);
    }

    internal void SetGameRank(int rank)
    {
        GameRank.text = CommaNum(rank);
        // A rank of 0 is still written as text but also turns on the off-rank image; any other
        // rank hides that image.
        if(rank == 0)
        {
            RankOff.enabled = true;
        }else
        {
            RankOff.enabled = false;
        }
    }

    /// <summary>
    /// Resets the game and goes home first, then hides the pause overlay and lifts the pause set by
    /// OnClickPause.
    /// </summary>
    public void OnClickHome()
    {
        SingleTon<GameStateManager>.instance.ResetGame();
        SingleTon<GameStateManager>.instance.GoHome();

        canvasPause.enabled = false;
        SingleTon<GameStateManager>.instance.Pause(false);
    }

    public void OnClickPause()
    {
        SingleTon<GameStateManager>.instance.Pause(true);
        canvasPause.enabled = true;
    }

    public void OnClickResume()
    {
        SingleTon<GameStateManager>.instance.Pause(false);
        canvasPause.enabled = false;
    }
}
