// The rules the jobs rest on, grouped.
using System.Linq;
using System.Net;
using System.Net.Http;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks single rules. Some tests build bricks and balls directly instead of going through the
/// menus.
/// </summary>
public class RuleTests : Play
{
    /// <summary>
    /// Needs at least one launched ball, so callers wait briefly after shooting.
    /// </summary>
    static Vector2 FirstBallVelocity() { return Of<BallManager>().MovingBalls.GetChild(0).GetComponent<Rigidbody2D>().velocity; }

    [Fact]
    public void AimIsHeldBetween20And160Degrees()
    {
        StartGame(1);
        // Screen (100, 100) lies far to the lower left, so the aim is held at 160 degrees and the
        // arrow shows 160 − 90 = 70. The ball then leaves at speed 1400.
        Shoot(-440, -860);
        Assert.Equal(70, Of<GameStateManager>().follow.transform.eulerAngles.z, 3);
        Player.Wait(0.1f);
        Assert.Equal(160, BallManager.GetAngle(Vector2.zero, FirstBallVelocity()), 2);
        Assert.Equal(1400, FirstBallVelocity().magnitude, 0);

        WaitFor(() => State == GameStateManager.G_State.Idel, 60);
        // A drag to the lower right is held at 20 degrees, so the arrow shows 20 − 90 = −70.
        Shoot(440, -700);
        Assert.Equal(-70, Of<GameStateManager>().follow.transform.eulerAngles.z, 3);
        Player.Wait(0.1f);
        Assert.Equal(20, BallManager.GetAngle(Vector2.zero, FirstBallVelocity()), 2);
    }

    [Fact]
    public void LevelIsHeldBetween1And999()
    {
        // An empty field and "0" both start at level 1 with one ball and log no exception.
        foreach (string text in new[] { "", "0" })
        {
            Run("type InputField_Level " + text, "click Button_Start");
            WaitFor(() => State == GameStateManager.G_State.Idel);
            Assert.DoesNotContain("Exception", Printed());
            Assert.Contains("Text_Level: 1", Commands.Show());
            Assert.Equal(1, Of<BallManager>().ReadyBalls.childCount);
            // Returns to the menu so the next pass can type into the level field again.
            Run("click Button_Pause", "click Button_Home");
        }

        // 1500 is lowered to 999, and the ball count follows the level.
        StartGame(1500);
        Assert.Contains("Text_Level: 999", Commands.Show());
        Assert.Equal(999, Of<BallManager>().ReadyBalls.childCount);
    }

    static Brick PlaceBrick(int life)
    {
        // Making the brick a child of BricksManager lets Bricks and GetComponentsInChildren find
        // it.
        GameObject brick = Object.Instantiate(Of<BricksManager>().BrickType[(int)Brick.Type.Type18]);
        brick.transform.position = new Vector3(0, 0, 0);
        brick.transform.SetParent(Of<BricksManager>().transform);
        brick.GetComponent<Brick>().Init(life);
        return brick.GetComponent<Brick>();
    }

    static Ball ShootBallAt(Vector2 from, float force = 7)
    {
        GameObject ball = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Ball"));
        ball.transform.position = from;
        // A positive force shoots upward and a negative one downward.
        ball.GetComponent<Ball>().Shot(new Vector2(0, force));
        return ball.GetComponent<Ball>();
    }

    static string[] Digits(Brick brick)
    {
        // Reads the sprite names of the three digit children, hundreds first.
        return new[] { "Num1", "Num2", "Num3" }.Select(n => brick.transform.FindChild("Text").FindChild(n).GetComponent<SpriteRenderer>().sprite.name).ToArray();
    }

    [Fact]
    public void HitsCountLifeDownAndABrickBurstsOnce()
    {
        Brick brick = PlaceBrick(3);
        Assert.Equal(new[] { "0", "0", "3" }, Digits(brick));
        // A ball fired from 300 below reaches the brick within 0.4 seconds, and one hit takes its
        // life from 3 to 2.
        ShootBallAt(new Vector2(0, -300));
        Player.Wait(0.4f);
        Assert.Equal(2, brick.life);
        Assert.Equal(new[] { "0", "0", "2" }, Digits(brick));

        Brick last = PlaceBrick(1);
        // Sits at x = 192 so its balls do not touch the first brick.
        last.transform.position = new Vector3(192, 0, 0);
        Printed();
        ShootBallAt(new Vector2(192, -300));
        // Two balls hit a brick with one life, yet the score rises by only 10 and only one
        // BrokenBlock appears, so a brick bursts once.
        ShootBallAt(new Vector2(192, -300));
        Player.Wait(0.4f);
        Assert.Equal(10, Of<GameStateManager>().GameScore);
        Assert.Single(Of<BricksManager>().GetComponentsInChildren<BrokenBlock>());
        // A destroyed Unity object compares as false, so this shows the brick was removed while
        // the first one survived.
        Assert.False(last);
        Assert.True(brick);
        string played = Printed();
        Assert.Equal(2, played.Split("[audio] ball").Length - 1);
        Assert.Contains("[audio] block", played);
    }

    [Fact]
    public void FirstBallDownFixesTheGatheringPoint()
    {
        // Clears the static first-drop point that earlier tests may have left behind.
        Ball.resetFirstDrop();
        // Starting lower, the first ball lands first and fixes the point at x = −200 on row 14.
        // The second ball is then moved to that same point.
        Ball first = ShootBallAt(new Vector2(-200, -400), -7);
        Ball second = ShootBallAt(new Vector2(200, 0), -7);
        Player.Wait(1.5f);
        Assert.Equal(new Vector3(-200, GD.CoordinateToPositionY(14), 0), first.transform.position);
        Assert.Equal(first.transform.position, second.transform.position);
    }

    [Fact]
    public void NumberShowsThreeDigitsCappedAt999()
    {
        Brick brick = PlaceBrick(42);
        Assert.Equal(new[] { "0", "4", "2" }, Digits(brick));
        // Any value above 999 shows as three nines.
        brick.text.Set(1234);
        Assert.Equal(new[] { "9", "9", "9" }, Digits(brick));
    }

    [Fact]
    public void NewBricksStayInsideTheGridWithoutOverlap()
    {
        for (int i = 0; i < 8; i++)
        {
            // Eight level starts, 0.8 seconds apart, build many rows. Every cell must stay within
            // ±480.5 in x, and no two cells may round to the same point.
            Of<BricksManager>().LevelStart(1);
            Player.Wait(0.8f);
        }
        Vector2[] cells = Of<BricksManager>().GetComponentsInChildren<Block>().Select(b => (Vector2)b.transform.position).ToArray();
        Assert.True(cells.Length > 20);
        Assert.All(cells, c => Assert.InRange(c.x, -480.5f, 480.5f));
        Assert.Equal(cells.Length, cells.Select(c => (System.Math.Round(c.x), System.Math.Round(c.y))).Distinct().Count());
    }

    [Fact]
    public void BonusBallHitInAVolleyBecomesAGameBall()
    {
        StartGame(1);
        Ball bonus = Of<BricksManager>().GetComponentsInChildren<Ball>().Single();
        // Moves the bonus ball onto the straight-up path of the next volley.
        bonus.transform.position = new Vector3(0, -400, 0);
        Volley();
        Assert.Contains("Text_Balls: 2", Commands.Show());
        Assert.Equal(2, Of<BallManager>().ReadyBalls.childCount);
        // Once hit, the bonus ball is tagged as a game ball, and the count rises from 1 to 2.
        Assert.Equal("Ball", bonus.tag);
    }

    [Fact]
    public void StarsFillByTwentyLevels()
    {
        FillStar stars = Find("Star_bar").GetComponent<FillStar>();
        Image[] fills = stars.GetComponentsInChildren<Image>();
        Printed();
        // Each star covers 20 levels, so 30 fills the first star and half of the second. Reaching
        // 30 plays no star sound.
        stars.SetLevel(30);
        Assert.Equal(new[] { 1f, 0.5f, 0, 0, 0 }, fills.Select(f => f.fillAmount));
        Assert.DoesNotContain("[audio] star", Printed());
        stars.SetLevel(40);
        // Reaching 40 fills the second star and plays a sound. That star grows briefly and is back
        // at scale 1 after a second.
        Assert.Contains("[audio] star", Printed());
        Player.Wait(0.05f);
        Assert.True(fills[1].transform.localScale.x > 1);
        Player.Wait(1);
        Assert.Equal(1, fills[1].transform.localScale.x, 3);
        // Jumping to 120 plays no star sound.
        stars.SetLevel(120);
        Assert.DoesNotContain("[audio] star", Printed());
    }

    [Fact]
    public void ScoreReplySetsRankAsArrayOrObject()
    {
        GameStateManager game = Of<GameStateManager>();
        // A reply as an object sets the rank with thousands separators and hides the off-rank
        // image.
        game.CallBackScore(JsonMapper.ToObject("{\"Rank\":1234567,\"CouponOn\":\"N\",\"Score\":70}"));
        Assert.Contains("Text_Rank: 1,234,567\n  Fill", Commands.Show());
        Assert.False(Find("Image_OffRank").GetComponent<Image>().enabled);
        // The same fields wrapped in an array are read too, and a rank of 0 shows the off-rank
        // image again.
        game.CallBackScore(JsonMapper.ToObject("[{\"Rank\":0,\"CouponOn\":\"N\",\"Score\":0}]"));
        Assert.Contains("Text_Rank: 0\n  Image_OffRank: image none fill 1", Commands.Show());
        // A null reply leaves the rank at 0 and throws nothing.
        game.CallBackScore(null);
        Assert.Contains("Text_Rank: 0", Commands.Show());
        Printed();
        Run("click Button_Rank");
        Assert.Matches(@"LEADERBOARD_SCORE_ID \d+", Printed());
    }

    [Fact]
    public void FailedScoreRequestIsPrintedAndTheGameGoesOn()
    {
        // Points requests at loopback port 9 instead of the test server, so the score request
        // fails.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
        StartGame(1);
        Assert.Contains("Warning: ERROR!! : ", Printed());
        Assert.Contains("Text_Rank: 0", Commands.Show());
        Volley();
        Assert.Equal(GameStateManager.G_State.Idel, State);
    }

    [Fact]
    public void OneMessageBoxAtATime()
    {
        // Two Escapes still leave a single box.
        Run("key Escape", "key Escape", "wait 1");
        // A result popup asked for while the exit box is open adds no second box, and its panel
        // stays inactive.
        MessageBox.ShowResultPopup(3, 40, 2);
        Assert.Single(Player.Objects, go => go.GetComponent<MessageBox>() != null);
        Assert.False(Find("Panel_ResultBox").activeSelf);
        Run("click Button_Exit", "wait 1");
        Assert.False(MessageBox.IsEnable);
        MessageBox.ShowResultPopup(3, 40, 2);
        // With the exit box closed the popup opens, and its home button returns to the menu.
        Run("wait 1", "click Button_ResultHome", "wait 1");
        Assert.False(MessageBox.IsEnable);
        Assert.Contains("Canvas_Main", Commands.Show());
    }

    [Fact]
    public void AtTimeScaleZeroTheBoxOpensAndClosesAtOnceWithoutTheAd()
    {
        // At a time scale of zero the box is at full size at once and closes at once. It shows no
        // interstitial and plays no ending sound, unlike a normal game over.
        Of<GameStateManager>().Pause(true);
        Printed();
        MessageBox.ShowResultPopup(3, 40, 2);
        Run("wait 1");
        Assert.Equal(1, Find("Panel_ResultBox").transform.localScale.x);
        Assert.Contains("Text_Score: 40\n  Text: 3\n  Text: 2\n", Commands.Show());
        Run("click Button_ResultHome");
        Assert.False(MessageBox.IsEnable);
        string printed = Printed();
        Assert.DoesNotContain("[ads] interstitial", printed);
        Assert.DoesNotContain("[audio] ending", printed);
        // Restores time so Dispose's one-second wait runs at normal speed.
        Of<GameStateManager>().Pause(false);
    }
}
