// The Unity editor's part of the game, built in code: the scene (Main Camera, managers, field, walls,
// UI) and the prefabs it loads from Resources (Ball, BonusBall, MessageBox, the 18 bricks).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Builds an empty object and places it at the given coordinates relative to its parent, or in
    /// world space when parent is null. localPosition is set after SetParent, because SetParent
    /// keeps the world position; setting it before would leave the new object offset by the
    /// parent's position.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Adds a Button and an OnClickSound that holds the click's target object and the name of the
    /// method to call on it. The method name is a plain string, so nothing here checks that target
    /// has such a method.
    /// </summary>
    static GameObject MakeButton(string name, Transform parent, GameObject target, string callback)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Button>();
        OnClickSound sound = go.AddComponent<OnClickSound>();
        sound.OnClickTarget = target;
        sound.OnClickCallBack = callback;
        return go;
    }

    /// <summary>
    /// Returns the Text component rather than its object, so callers that need the object reach it
    /// through the Text's transform.
    /// </summary>
    static Text Label(string name, Transform parent, string text)
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Makes a root object with no parent and a single component of type T. BGMManager and
    /// SoundManager get an AudioSource this way, and their own script is added afterwards.
    /// </summary>
    static GameObject Manager<T>(string name) where T : Component
    {
        GameObject go = Make(name, null);
        go.AddComponent<T>();
        return go;
    }

    /// <summary>
    /// The tag also becomes the name, so both side walls share the name and tag WallSide. The box
    /// is a solid collider centred on (x, y): the top wall, at y 830 with height 200, reaches down
    /// to y 730.
    /// </summary>
    static GameObject Wall(string tag, float x, float y, float width, float height)
    {
        GameObject go = Make(tag, null, x, y);
        go.tag = tag;
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return go;
    }

    /// <summary>
    /// Builds the Ball and BonusBall prefabs. They differ only in name, tag, starting BallState and
    /// whether the circle is a trigger: the BonusBall's trigger reports overlaps without a physical
    /// collision, while the Ball's solid circle collides.
    /// </summary>
    static GameObject BallPrefab(string name, string tag, Ball.BallState state, bool trigger)
    {
        GameObject go = Make(name, null, GD.CoordinateToPositionX(GD.StartPositionX), GD.CoordinateToPositionY(GD.StartPositionY));
        go.tag = tag;
        go.layer = 8;
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = 16;
        circle.isTrigger = trigger;
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.mass = 0.0001f;
        // Gravity is off, so with no other forces acting the ball travels in a straight line.
        body.gravityScale = 0;
        go.AddComponent<Animator>();
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Ball>().ballState = state;
        return go;
    }

    /// <summary>
    /// Gives the brick one child cell for each 1 in Brick.GetMap(type). Columns step right and rows
    /// step down, each by GD.BlockSize, so row 0 lies at y 0 and row 1 at y -BlockSize.
    /// </summary>
    static GameObject BrickPrefab(Brick.Type type, Sprite[] digits)
    {
        GameObject go = Make("Brick_" + type, null);
        go.tag = "Brick";
        go.AddComponent<Brick>().brickType = type;
        int[,] map = Brick.GetMap(type);
        int cells = 0;
        for (int row = 0; row < map.GetLength(0); row++)
            for (int column = 0; column < map.GetLength(1); column++)
                if (map[row, column] == 1)
                {
                    // Cell names count only filled cells. For a map {{1,0},{0,1}} the cells are
                    // Blcok0 at (0, 0) and Block1 at (BlockSize, -BlockSize).
                    GameObject cell = Make(cells == 0 ? "Blcok0" : "Block" + cells, go.transform, GD.BlockSize * column, -GD.BlockSize * row);
                    cell.AddComponent<SpriteRenderer>();
                    // Each cell has a Glow child, with its own SpriteRenderer, at the cell's
                    // position.
                    Make("Glow", cell.transform).AddComponent<SpriteRenderer>();
                    cell.AddComponent<Block>();
                    cells++;
                }
        GameObject text = Make("Text", go.transform);
        text.AddComponent<NumberText>().spriteNum = digits;
        // There are three Num sprite slots at x -24, 0 and 24, spaced by the 24-unit width of the
        // digit sprites. They sit at z -0.1, nearer the camera at z -10 than the cells at z 0.
        for (int i = 1; i <= 3; i++) Make("Num" + i, text.transform, 24 * (i - 2), 0, -0.1f).AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>
    /// Builds the message box prefab: a disabled Canvas over two panels under Panel_BG, an exit
    /// prompt and a result screen. Every button targets the box object itself, whose only script is
    /// MessageBox.
    /// </summary>
    static GameObject MessageBoxPrefab()
    {
        GameObject box = Make("MessageBox", null);
        box.AddComponent<Canvas>().enabled = false;
        box.AddComponent<MessageBox>();
        Transform bg = Make("Panel_BG", box.transform).transform;

        Transform exit = Make("Panel_ExitBox", bg).transform;
        // Both panels have a child named Panel_Inbox that holds an Image_Banner, so a lookup by
        // name must start from the correct panel.
        Transform inbox = Make("Panel_Inbox", exit).transform;
        // The banner image is itself a button, and it calls OnClickAD.
        MakeButton("Image_Banner", inbox, box, "OnClickAD").AddComponent<Image>();
        MakeButton("Button_Quit", inbox, box, "OnClickButtonQuit");
        MakeButton("Button_Exit", inbox, box, "OnClickExit");

        Transform result = Make("Panel_ResultBox", bg).transform;
        inbox = Make("Panel_Inbox", result).transform;
        MakeButton("Image_Banner", inbox, box, "OnClickAD").AddComponent<Image>();
        Label("Text_Score", inbox, "0");
        // Level and rank each get a Text named Text under a holder object, whereas Text_Score is a
        // Text placed directly in the inbox.
        Label("Text", Make("Number_Level", inbox).transform, "0");
        Label("Text", Make("Number_Rank", inbox).transform, "0");
        MakeButton("Button_ResultHome", inbox, box, "OnClickButtonHome");
        MakeButton("Button_Replay", inbox, box, "OnClickButtonReplay");
        // Both panels start inactive; they are turned off only after their children are built.
        exit.gameObject.SetActive(false);
        result.gameObject.SetActive(false);
        return box;
    }

    /// <summary>
    /// Builds three canvases under one UI root: the main menu with MainUIManager, the in-game board
    /// with GameUIManager, and a pause canvas that starts disabled and has no script of its own.
    /// </summary>
    static GameObject UI()
    {
        GameObject ui = Make("UI", null);

        GameObject main = Make("Canvas_Main", ui.transform);
        main.AddComponent<Canvas>();
        MainUIManager menu = main.AddComponent<MainUIManager>();
        Transform panel = Make("Panel", main.transform).transform;
        Label("Text", Make("Panel_Rank", Make("Panel_LineMenu", panel).transform).transform, "Rank :0");
        // The level input is handed to MainUIManager through its input field and starts at 1.
        menu.input = Make("InputField_Level", main.transform).AddComponent<InputField>();
        menu.input.text = "1";
        // Each row pairs a button name with the callback it sends to the main canvas. The rank
        // button's callback is ShowLeaderBoard, not an OnClick name.
        string[,] buttons = {
            { "Button_Start", "OnClickGameStart" }, { "Button_TV", "OnClickTV" }, { "Button_Gift", "OnClickGift" },
            { "Button_Star", "OnClickStar" }, { "Button_Facebook", "OnClickFacebook" }, { "Button_Share", "OnClickShare" },
            { "Button_Achi", "OnClickAchi" }, { "Button_Rank", "ShowLeaderBoard" } };
        for (int i = 0; i < buttons.GetLength(0); i++) MakeButton(buttons[i, 0], panel, main, buttons[i, 1]);

        GameObject game = Make("Canvas_Game", ui.transform);
        game.AddComponent<Canvas>();
        game.AddComponent<GameUIManager>();
        Transform board = Make("Panel_ScoreBoard", game.transform).transform;
        Label("Text_Level", board, "1");
        Label("Text_Score", board, "0");
        // Image_OffRank is a child of the rank label, so it moves with the label.
        Make("Image_OffRank", Label("Text_Rank", board, "0").transform).AddComponent<Image>();
        GameObject stars = Make("Star_bar", board);
        stars.AddComponent<FillStar>();
        // Five stars each get a Fill image with fillAmount 0, so every star starts empty.
        for (int i = 1; i <= 5; i++) Make("Fill", Make("Star" + i, stars.transform).transform).AddComponent<Image>().fillAmount = 0;
        Label("Text_Balls", game.transform, "0");
        MakeButton("Button_Pause", game.transform, game, "OnClickPause");

        GameObject pause = Make("Canvas_Pause", ui.transform);
        pause.AddComponent<Canvas>().enabled = false;
        // The pause buttons target the game canvas, not the pause canvas, so Resume and Home go to
        // GameUIManager.
        MakeButton("Button_Resume", pause.transform, game, "OnClickResume");
        MakeButton("Button_Home", pause.transform, game, "OnClickHome");
        return ui;
    }

    /// <summary>
    /// Returns the scene's root objects in creation order. The brick, ball and message box prefabs
    /// are built before the scene objects; the brick array is then handed to BricksManager.
    /// </summary>
    static GameObject[] Build()
    {
        // Makes ten blank 24 by 32 sprites named 0 to 9, so digits[n] is the sprite for the digit
        // n.
        Sprite[] digits = new Sprite[10];
        for (int i = 0; i < 10; i++)
        {
            digits[i] = Sprite.Create(new Texture2D(24, 32), new Rect(0, 0, 24, 32), new Vector2());
            digits[i].name = i.ToString();
        }
        // Builds one prefab for each Brick.Type below MAX, so bricks[i] is the prefab for
        // (Brick.Type)i.
        GameObject[] bricks = new GameObject[(int)Brick.Type.MAX];
        for (int i = 0; i < bricks.Length; i++) bricks[i] = BrickPrefab((Brick.Type)i, digits);
        // Any code that loads these prefabs from Resources must use these exact path strings.
        Resources.Register("Prefabs/Ball", BallPrefab("Ball", "Ball", Ball.BallState.None, false));
        Resources.Register("Prefabs/BonusBall", BallPrefab("BonusBall", "BonusBall", Ball.BallState.BonusBall, true));
        Resources.Register("Prefabs/Common/MessageBox", MessageBoxPrefab());

        List<GameObject> roots = new List<GameObject>();
        // Orthographic size 960 is half the visible height, so the view is 1920 units tall around
        // the origin. At z -10, the camera has the scene objects, which lie at z -1 to 0, in front
        // of it.
        GameObject camera = Make("Main Camera", null, 0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = 960;
        roots.Add(camera);

        GameObject state = Manager<GameStateManager>("GameStateManager");
        Make("Follow", state.transform).AddComponent<SpriteRenderer>();
        roots.Add(state);

        GameObject balls = Manager<BallManager>("BallManager");
        // Adds empty holders under BallManager, named exactly as given, including BounsBalls.
        foreach (string name in new[] { "ReadyBalls", "MovingBalls", "MovedBalls", "BounsBalls" }) Make(name, balls.transform);
        roots.Add(balls);

        GameObject bricksManager = Make("BricksManager", null);
        BricksManager manager = bricksManager.AddComponent<BricksManager>();
        manager.BrickType = bricks;
        GameObject positions = Make("CreatePosition", null);
        // Creates one spawn point per map column: CreatePosition[i] sits at column i, row 0, and
        // all of them share one CreatePosition root.
        manager.CreatePosition = new Transform[GD.MapWidth];
        for (int i = 0; i < GD.MapWidth; i++)
            manager.CreatePosition[i] = Make("CreatePosition" + i, positions.transform, GD.CoordinateToPositionX(i), GD.CoordinateToPositionY(0)).transform;
        roots.Add(bricksManager);
        roots.Add(positions);

        // The swipe area is a trigger box 1076 by 1430 centred at (0, 15), so it spans x -538 to
        // 538 and y -700 to 730.
        GameObject swipe = Manager<SwipeDrag>("SwipeDrag");
        swipe.transform.localPosition = new Vector3(0, 15, -1);
        BoxCollider2D field = swipe.AddComponent<BoxCollider2D>();
        field.size = new Vector2(1076, 1430);
        field.isTrigger = true;
        roots.Add(swipe);
        // Each wall's inner face meets an edge of the swipe area. The top wall spans y 730 to 930
        // and the bottom wall y -900 to -700; the side walls, centred at x ±638 with width 200,
        // start at ±538.
        roots.Add(Wall("WallTop", 0, 830, 1400, 200));
        roots.Add(Wall("WallBottom", 0, -800, 1400, 200));
        roots.Add(Wall("WallSide", -638, 0, 200, 2200));
        roots.Add(Wall("WallSide", 638, 0, 200, 2200));

        GameObject pool = Manager<BrokenBlockPool>("BrokenBlockPool");
        GameObject broken = Make("BrokenBlock", pool.transform);
        // Scaling the block by 116 turns the pieces' small local offsets into world distances.
        broken.transform.localScale = new Vector3(116, 116, 1);
        for (int i = 0; i < 16; i++)
        {
            // Places the 16 pieces on a 4 by 4 grid of local offsets -0.36, -0.12, 0.12 and 0.36,
            // which become 27.84 units apart after scaling. Piece 5 (column 1, row 1) therefore
            // sits at (-13.92, 13.92) from the block's centre.
            GameObject piece = Make("Piece" + i, broken.transform, -0.36f + 0.24f * (i % 4), 0.36f - 0.24f * (i / 4));
            piece.AddComponent<SpriteRenderer>();
            // The pieces are kinematic, so gravity and collisions do not move them.
            piece.AddComponent<Rigidbody2D>().isKinematic = true;
        }
        broken.AddComponent<BrokenBlock>();
        roots.Add(pool);

        // Manager adds the AudioSource, and the script is then added to that same object, which is
        // the last entry in roots.
        roots.Add(Manager<AudioSource>("BGMManager"));
        roots[roots.Count - 1].AddComponent<BGMManager>();
        roots.Add(Manager<AudioSource>("SoundManager"));
        roots[roots.Count - 1].AddComponent<SoundManager>();
        roots.Add(Manager<ADManager>("ADManager"));
        roots.Add(Manager<GPSManager>("GPSManager"));
        roots.Add(Manager<FaceBookManager>("FaceBookManager"));
        roots.Add(Manager<NetworkManager>("NetworkManager"));
        roots.Add(Manager<AndroidManager>("AndroidManager"));
        roots.Add(Manager<FPSDisplay>("FPSDisplay"));
        roots.Add(Manager<EventSystem>("EventSystem"));
        roots.Add(UI());
        return roots.ToArray();
    }

    /// <summary>Loads the scene into the player, with Resources pointed at the placeholder art.</summary>
    public static void Load()
    {
        // Resources.root is set before the scene loads. Build is passed as a delegate, for Player
        // to run when it loads the scene.
        Resources.root = Path.Combine(AppContext.BaseDirectory, "Resources");
        Player.LoadScene(Build);
    }
}
