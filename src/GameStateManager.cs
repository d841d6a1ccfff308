/*
 * Runs the game's round cycle as a state machine and owns the level, score and rank shown by the
 * game UI. SetState stores the new state and runs its entry actions at once: GameStart prepares
 * balls and posts an opening score, CreateTarget builds the level's bricks, and Idel enables
 * aiming. SwipeDrag switches to Moving on a shot. Clean posts the round, advances the level and
 * schedules the next CreateTarget, and GameOver clears the board and shows the result. Balls,
 * bricks, networking and Play Games are reached through their singletons, and the server's reply
 * comes back through CallBackScore.
 */
using UnityEngine;
using System;
using LitJson;

public class GameStateManager : SingleTon<GameStateManager>
{
    private const int startGameLevel = 1;

    public enum G_State
    {
        MainMenu,
        GameStart,
        CreateTarget,
        Idel,
        Moving,
        Clean,
        GameOver,
        None,
    }

    /*       Idel    -->  Moving  --> Clean     -->  CreateTarget
     *          GameStart -->-->-->-->-->--> CreateTarget
     */


    public G_State state = G_State.None;


    /// <summary>
    /// Starts at startGameLevel and returns to it after GameOver.
    /// </summary>
    int gameLevel = startGameLevel;
    int gameAddScore = 0;
    int gameScore = 0;
    int gameRank = 0;
    bool isPause = false;
    public GameObject follow;

    /// <summary>
    /// Set from DateTime.Now.Ticks when a run starts and sent with every score post, so all posts
    /// of one run carry the same key.
    /// </summary>
    long gamekey;

    public bool IsPause
    {
        get { return isPause; }
        private set { isPause = value; }
    }

    /// <summary>
    /// A timeScale of 0 also holds back the 0.6 s Invoke delays below, since Invoke runs on scaled
    /// time.
    /// </summary>
    internal void Pause(bool b)
    {
        IsPause = b;
        if (b)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Setting through the property also updates the game UI. ResetGame writes the field directly,
    /// which leaves the UI unchanged.
    /// </summary>
    internal int GameLevel
    {
        get { return gameLevel; }
        set
        {
            gameLevel = value;
            SingleTon<GameUIManager>.instance.SetGameLevel(value);
        }
    }

    /// <summary>
    /// Counts AddScore calls in the current round. It is cleared at GameStart and again at each
    /// CreateTarget.
    /// </summary>
    internal int GameAddScore
    {
        get { return gameAddScore; }
        set
        {
            gameAddScore = value;
        }
    }

    internal int GameRank
    {
        get { return gameRank; }
        set
        {
            gameRank = value;
            SingleTon<GameUIManager>.instance.SetGameRank(value);
        }
    }

    public int GameScore
    {
        get { return gameScore; }
        set
        {
            gameScore = value;
            SingleTon<GameUIManager>.instance.SetGameScore(value);
        }
    }

    void Start()
    {
        Screen.SetResolution((int)GD.ScreenSize.x, (int)GD.ScreenSize.y, true);
        Application.targetFrameRate = (int)GD.fps;
        // A child named by FollowObjName must exist under this object.
        follow = transform.FindChild(GD.StringDef.FollowObjName).gameObject;
        follow.SetActive(false);

        SingleTon<GameStateManager>.instance.SetState(G_State.MainMenu);
    }

    internal void ResetGame()
    {
        SingleTon<BallManager>.instance.Reset();
        SingleTon<BricksManager>.instance.Reset();

        gameLevel = startGameLevel;
    }

    void Update()
    {
        if (!MessageBox.IsEnable && Input.GetKeyDown(KeyCode.Escape))
        {
            MessageBox.ShowExitPopup();
        }
    }

    public void SetState(G_State _type)
    {
        state = _type;
        StateStart();
    }

    void StateStart()
    {
        switch (state)
        {

            case G_State.MainMenu:
                {
                    SingleTon<MainUIManager>.instance.Show();

                    break;
                }
            case G_State.GameStart:
                {
                    // Ticks give each run, including a replay, a new key.
                    gamekey = DateTime.Now.Ticks;
                    BrokenBlock.Init();

                    SingleTon<BallManager>.instance.LevelStart(gameLevel);

                    // Resetting through the properties refreshes the UI. The opening post then
                    // sends a count of 0 under the new key, and its reply sets GameRank.
                    GameScore = 0;
                    GameAddScore = 0;
                    SingleTon<NetworkManager>.instance.PostGameScore(gameAddScore, gamekey, CallBackScore);
                    // CreateTargetStage runs 0.6 s later to start the brick stage.
                    Invoke("CreateTargetStage", 0.6f);

                    break;
                }
            case G_State.CreateTarget:
                {

                    GameAddScore = 0;
                    SingleTon<BricksManager>.instance.LevelStart(gameLevel);

                    break;
                }
            case G_State.Idel:
                {

                    // Enabling the collider lets SwipeDrag receive the press that starts a shot.
                    SingleTon<SwipeDrag>.instance.TouchOn(true);
                 
                    break;
                }
            case G_State.Clean:
                {

                    SingleTon<SwipeDrag>.instance.TouchOn(true);

                    SingleTon<BallManager>.instance.Clean();
                    // Posts this round's count before GameLevel++ and before CreateTarget clears
                    // it.
                    SingleTon<NetworkManager>.instance.PostGameScore(gameAddScore, gamekey, CallBackScore);

                    // The level is raised before reporting, so clearing level 3 reports 4 to the
                    // level leaderboard and the achievements.
                    GameLevel++;
                    SingleTon<GPSManager>.instance.ReportLevel(GameLevel);

                    SingleTon<GPSManager>.instance.AddAchiLevel(GameLevel);
                    SingleTon<GPSManager>.instance.AddAchiBricks(GameAddScore);

                    Invoke("CreateTargetStage", 0.6f);

                    break;
                }
            case G_State.GameOver:
                {
                    SingleTon<BallManager>.instance.Reset();
                    SingleTon<BricksManager>.instance.Reset();

                    // The popup gets the level reached before it is reset to startGameLevel below.
                    MessageBox.ShowResultPopup(GameLevel, GameScore, GameRank);

                    GameLevel = startGameLevel;
                    break;
                }
        }
    }

    public void CallBackScore(JsonData json)
    {
        if (json == null)
            return;

        // An array reply is reduced to its first element before the fields are read.
        if (json.IsArray)
            json = JsonMapper.ToObject(json[0].ToJson());

        // A non-numeric Rank or Score makes int.Parse throw. PostCorutine catches and logs that
        // exception without calling back a second time.
        SingleTon<GameStateManager>.instance.GameRank = int.Parse(json["Rank"].ToString());
        string coupon = json["CouponOn"].ToString();
        int score = int.Parse(json["Score"].ToString());
        SingleTon<GPSManager>.instance.ReportScore(score);
    }

    void CreateTargetStage()
    {
        // The delayed call is dropped if the state changed during the 0.6 s, for example when the
        // player went home.
        if (state == G_State.Clean || state == G_State.GameStart)
            SetState(G_State.CreateTarget);
    }

    void GameStartStage()
    {
        SetState(G_State.GameStart);
    }

    internal void NextState()
    {
        // Only CreateTarget has a successor here; in any other state the call does nothing.
        switch (state)
        {
            case G_State.CreateTarget:
                {
                    SetState(G_State.Idel);
                    break;
                }
        }
    }

    /// <summary>
    /// Each call adds one to the round count and 10 to the score, so 3 calls give 30 points.
    /// </summary>
    internal void AddScore()
    {
        GameAddScore++;
        GameScore += 10;
    }

    internal void GoHome()
    {
        SetState(G_State.MainMenu);
    }

    /// <summary>
    /// Restarts from the current level field, which is startGameLevel after GameOver.
    /// </summary>
    internal void RePlay()
    {
        SetState(G_State.GameStart);
    }
}
