// One short test a job (J1..J13), through example's scene.
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from the fresh launch that Play's constructor makes. It drives the scene with
/// text commands and then checks two things: the log returned by Printed and the screen dump from
/// Commands.Show.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void J1_LaunchShowsTheMenuWithRank()
    {
        // Nothing has been read since the constructor, so this holds everything the launch logged:
        // the music, the banner, the cached ad and the activation line.
        string launch = Printed();
        Assert.Contains("[audio] bgm", launch);
        Assert.Contains("[ads] banner YOUR_ADMOB_BANNER_UNIT_ID at Bottom", launch);
        Assert.Contains("***AdTapsy cached interstitial ad***", launch);
        Assert.Contains("[facebook] activate", launch);
        Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
        // The pattern needs the menu canvas followed directly by its first text, indented two
        // spaces and ending in digits, so the rank line must be the canvas's first child.
        Assert.Matches(@"Canvas_Main\n  Text: Rank :\d+\n", Commands.Show());
    }

    [Fact]
    public void J2_StartGameAtTypedLevel()
    {
        StartGame(3);
        string screen = Commands.Show();
        Assert.DoesNotContain("Canvas_Main", screen);
        Assert.Contains("Text_Balls: 3", screen);
        Assert.Contains("Text_Level: 3", screen);
        Assert.Equal(3, Of<BallManager>().ReadyBalls.childCount);
        Assert.NotEmpty(Bricks());
        // A level-3 start gives every brick a life of 3, and no brick sits more than 0.01 above
        // the row-1 height.
        Assert.All(Bricks(), b => Assert.Equal(3, b.life));
        Assert.All(Bricks(), b => Assert.True(b.transform.position.y <= GD.CoordinateToPositionY(1) + 0.01f));
        // Exactly one bonus Ball lies among the bricks at the start.
        Assert.Single(Of<BricksManager>().GetComponentsInChildren<Ball>());
    }

    [Fact]
    public void J3_AimTurnsTheArrowAndBallsLeaveInTurn()
    {
        StartGame(3);
        // Screen (700, 1500) is world (160, 540) under Play.Shoot's offset of (540, 960). The aim
        // is measured from (0, -672), not from the press point.
        Run("press 540 300", "move 700 1500");
        GameObject follow = Of<GameStateManager>().follow;
        Assert.True(follow.activeSelf);
        float angle = BallManager.GetAngle(new Vector2(0, -672), new Vector2(160, 540));
        // The arrow's z rotation is the aim angle minus 90.
        Assert.Equal(angle - 90, follow.transform.eulerAngles.z, 3);
        Run("release 700 1500");
        Assert.False(follow.activeSelf);
        Transform ready = Of<BallManager>().ReadyBalls;
        int left = ready.childCount;
        // Each 0.06-second step takes exactly one ball out of ReadyBalls, so balls leave one at a
        // time, not all together.
        Player.Wait(0.06f);
        Assert.Equal(left - 1, ready.childCount);
        Player.Wait(0.06f);
        Assert.Equal(left - 2, ready.childCount);
    }

    [Fact]
    public void J4_BallsHitAndBreakBricks()
    {
        StartGame(1);
        // Clears the start-up output, so the log read after the volley holds only its own sounds.
        Printed();
        ShootLowestBrick();
        WaitFor(() => State == GameStateManager.G_State.Clean);
        string played = Printed();
        Assert.Contains("[audio] ball", played);
        Assert.Contains("[audio] block", played);
        Assert.True(Of<GameStateManager>().GameScore >= 10);
        // Together these mean at least one brick broke and the score moved only in multiples of
        // 10.
        Assert.Equal(0, Of<GameStateManager>().GameScore % 10);
    }

    [Fact]
    public void J5_VolleyEndGathersBallsAndRaisesLevel()
    {
        StartGame(3);
        int bricks = Bricks().Length;
        Volley();
        // The extra half second lets the last balls reach the gathering point before positions are
        // compared.
        Player.Wait(0.5f);
        Transform ready = Of<BallManager>().ReadyBalls;
        Assert.Equal(3, ready.childCount);
        // The third argument rounds both x values to one decimal, so every ready ball shares the
        // first ball's x.
        Assert.All(ready.Cast<Transform>(), b => Assert.Equal(ready.GetChild(0).position.x, b.position.x, 1));
        Assert.Contains("Text_Level: 4", Commands.Show());
        Assert.Equal(0, Of<BallManager>().MovingBalls.childCount);
        Assert.Equal(GameStateManager.G_State.Idel, State);
    }

    [Fact]
    public void J6_ScoreServerSetsTheRank()
    {
        StartGame(1);
        // Before any score reply arrives, the rank reads 0 and the off-rank image is present.
        Assert.Contains("Text_Rank: 0\n  Image_OffRank: image", Commands.Show());
        ShootLowestBrick();
        // By CreateTarget the volley is over and the reply from Play's loopback server has set a
        // nonzero rank.
        WaitFor(() => State == GameStateManager.G_State.CreateTarget);
        string screen = Commands.Show();
        Assert.Matches(@"Text_Rank: [1-9]", screen);
        Assert.DoesNotContain("Image_OffRank", screen);
        Run("click Button_Pause", "click Button_Home", "click Button_Rank");
        Assert.Matches(@"\[play games\] LEADERBOARD_SCORE_ID [1-9]", Printed());
    }

    [Fact]
    public void J7_PlayGamesProgressAtVolleyEnd()
    {
        StartGame(1);
        // PlayerPrefs keeps its values across tests in the same process, so the count is compared
        // with its value before this volley instead of with zero.
        int before = PlayerPrefs.GetInt("TotalBrackBricks", 0);
        ShootLowestBrick();
        WaitFor(() => State == GameStateManager.G_State.CreateTarget);
        Assert.True(PlayerPrefs.GetInt("TotalBrackBricks", 0) > before);
        Run("click Button_Pause", "click Button_Home");
        // Drops the output of going home, so the next log read holds only the achievement and rank
        // buttons' lines.
        Printed();
        Run("click Button_Achi", "click Button_Rank");
        string shown = Printed();
        Assert.Matches(@"\[play games\] ACHIEVEMENT_50_LEVEL_ID \d+%", shown);
        Assert.Contains("[play games] ACHIEVEMENT_10_BRICKS_ID", shown);
        Assert.Matches(@"\[play games\] LEADERBOARD_LEVEL_ID \d", shown);
    }

    [Fact]
    public void J8_BrickOnBottomRowEndsTheGame()
    {
        StartGame(1);
        // Each volley repeats until GameOver appears. The cap of 40 volleys keeps a board that
        // never fills from hanging the run, and the asserts below then fail instead.
        for (int i = 0; i < 40 && State != GameStateManager.G_State.GameOver; i++) Volley();
        Player.Wait(1);
        string printed = Printed();
        Assert.Contains("Game Over", printed);
        Assert.Contains("[ads] interstitial shown", printed);
        Assert.Contains("[audio] ending", printed);
        // The result box shows the score and then two plain number texts, in that order.
        Assert.Matches(@"MessageBox\(Clone\)\n(.*\n)*  Text_Score: \d+\n  Text: \d+\n  Text: \d+\n", Commands.Show());
        Run("click Button_Replay");
        Player.Wait(1);
        Assert.False(MessageBox.IsEnable);
        Assert.Equal(GameStateManager.G_State.CreateTarget, State);
        // Replay goes back to level 1 with one ball, whatever level the lost game had reached.
        Assert.Equal(1, Of<BallManager>().ReadyBalls.childCount);
        Assert.Contains("Text_Level: 1\n", Commands.Show());
    }

    [Fact]
    public void J9_PauseStopsTimeAndHomeGoesToMenu()
    {
        StartGame(3);
        Shoot(0, 500);
        Player.Wait(0.3f);
        Run("click Button_Pause");
        Assert.Contains("Canvas_Pause", Commands.Show());
        Vector3 at = Of<BallManager>().MovingBalls.GetChild(0).position;
        // While paused, two seconds of frames leave the ball where it was.
        Run("wait 2");
        Assert.Equal(at, Of<BallManager>().MovingBalls.GetChild(0).position);
        Run("click Button_Resume");
        Assert.Equal(1, Time.timeScale);
        Player.Wait(0.1f);
        Assert.NotEqual(at, Of<BallManager>().MovingBalls.GetChild(0).position);
        Run("click Button_Pause", "click Button_Home");
        string screen = Commands.Show();
        Assert.Contains("Canvas_Main", screen);
        Assert.DoesNotContain("Canvas_Pause", screen);
        // Going home clears the moving balls and the bricks as well as switching canvases.
        Assert.Equal(0, Of<BallManager>().MovingBalls.childCount);
        Assert.Empty(Bricks());
    }

    [Fact]
    public void J10_EscapeOpensTheExitBoxWithTheAdBanner()
    {
        Run("key Escape", "wait 1");
        // The exit box's first child is the 320x50 banner image.
        Assert.Contains("MessageBox(Clone)\n  Image_Banner: image 320x50 fill 1", Commands.Show());
        Printed();
        Run("click Image_Banner");
        Assert.Contains("[browser] http://www.zenravan.example/breaker/ad", Printed());
        Run("click Button_Exit", "wait 1");
        Assert.False(MessageBox.IsEnable);
        Assert.DoesNotContain("MessageBox", Commands.Show());
        // A second Escape opens the box again after it closed. Quit then sets
        // Application.isQuitting.
        Run("key Escape", "wait 1", "click Button_Quit");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void J11_MenuLinks()
    {
        Printed();
        // All five buttons are clicked in one run, so the asserts below check that each line
        // appears, not the order they appear in.
        Run("click Button_TV", "click Button_Gift", "click Button_Star", "click Button_Facebook", "click Button_Share");
        string printed = Printed();
        Assert.Contains("[ads] interstitial shown", printed);
        Assert.Contains("[browser] https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID", printed);
        Assert.Contains("[browser] https://play.google.com/store/apps/details?id=com.cytalia.breaker", printed);
        Assert.Contains("[browser] https://www.facebook.com/Ralsano/", printed);
        Assert.Contains("[android] android.content.Intent.setAction(android.content.Intent.ACTION_SEND)", printed);
        Assert.Contains("startActivity(android.content.Intent.createChooser())", printed);
    }

    [Fact]
    public void J12_FpsInTheCorner()
    {
        Run("wait 3");
        // After three seconds of frames, the frame counter is the last line of the dump. 16.7 ms
        // is 1000 / 60.
        Assert.EndsWith("GUI: 16.7 ms (60 fps)\n", Commands.Show());
    }

    [Fact]
    public void J13_ButtonClickPlaysSoundThenHandler()
    {
        Printed();
        Run("click Button_Facebook");
        // Exact equality proves the order: the button sound is logged before the handler's own
        // line, and nothing else is logged.
        Assert.Equal("[audio] button\n[browser] https://www.facebook.com/Ralsano/\n", Printed());
    }
}
