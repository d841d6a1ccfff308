/*
 * Builds each new row and decides what follows. LevelStart places a bonus ball and random bricks,
 * lowers every child by one block, and after one second CreateDone checks row GD.StartPositionY. A
 * brick there ends the game; a ball there is claimed and the next state follows a second later;
 * otherwise the next state follows at once.
 */
using UnityEngine;
using DG.Tweening;

public class BricksManager : SingleTon<BricksManager>
{
    public Transform[] CreatePosition;
    public GameObject[] BrickType;

    // Use this for initialization
    void Start()
    {
        // Loads the broken-piece sprites before any brick can break.
        BrokenBlock.Init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The bonus ball comes first and the multi-cell bricks before the single-cell ones, so each
    /// overlap test runs after the earlier objects exist. CreateDone is called by name as a string,
    /// so renaming it breaks the Invoke call.
    /// </summary>
    internal void LevelStart(int level = 0) {
        CreateBonusBall();
        CreateBricks(level);
        CreateBricks2(level);
        MoveDown();
        Invoke("CreateDone",1f);
    }

    private void CreateDone() {
        if (CheckGameOver()) {
            print("Game Over");
            GameOver();
        } else if (CheckBonusBall()) {
            Invoke("NextState", 1f);
        }
        else {
            NextState();
        }
    }

    public void GameOver() {
        SingleTon<GameStateManager>.instance.SetState(GameStateManager.G_State.GameOver);
    }

    public void NextState() {
        SingleTon<GameStateManager>.instance.NextState();
    }

    /// <summary>
    /// Only the first ball found on that row is made a game ball.
    /// </summary>
    private bool CheckBonusBall() {
        for (int i = 0; i < GD.MapWidth; i++) {
            Vector2 vec = new Vector2(GD.CoordinateToPositionX(i), GD.CoordinateToPositionY(GD.StartPositionY));

            foreach (Transform obj in transform) {
                Ball ball = obj.GetComponent<Ball>();
                if (ball != null) {
                    bool isOverlap = ball.GetComponent<Collider2D>().OverlapPoint(vec);
                    if (isOverlap) {
                        ball.SetGameBall();
                        return true;
                    }
                }
            }
        }

        return false;
    }

    private bool CheckGameOver() {

        for (int i = 0; i < GD.MapWidth; i++) {
            Vector2 vec = new Vector2(GD.CoordinateToPositionX(i), GD.CoordinateToPositionY(GD.StartPositionY));

            foreach (Transform obj in transform) {
                Brick brick = obj.GetComponent<Brick>();
                if (brick != null) {
                    bool isOverlap = brick.ChechkOverLap(vec);
                    if (isOverlap) {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the children still count in scans made in
    /// the same frame.
    /// </summary>
    internal void Reset() {
        foreach (Transform obj in transform) {
            Destroy(obj.gameObject);
        }
    }

    /// <summary>
    /// Lowers y by GD.BlockSize over 0.7 s; the one-second wait for CreateDone lets the tween
    /// finish first.
    /// </summary>
    private void MoveDown() {
        foreach (Transform obj in transform) {
            obj.DOMoveY(obj.transform.position.y - GD.BlockSize, 0.7f).SetEase(Ease.InOutCirc);
        }
    }

    private void CreateBonusBall() {

        int i = Random.Range(0, CreatePosition.Length);
        GameObject obj = Instantiate(Resources.Load<GameObject>("Prefabs/BonusBall"));
        GD.SetLocation(obj, i, 0);
        obj.SetActive(true);
        obj.transform.SetParent(transform);

        SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();

        if (sprite != null) {
            sprite.DOFade(0, 1).From();
        }
        obj.transform.DOScale(0, 0.7f).From();
    }

    /// <summary>
    /// Rows 0 and 1 give each column a 50% chance of an attempt, and a shape that overlaps or runs
    /// off the right edge is skipped.
    /// </summary>
    private void CreateBricks(int level = 0) {
        for (int k = 0; k <= 1; k++) {
            for (int i = 0; i < CreatePosition.Length; i++) {
                int j = Random.Range(0, 2);
                if (j == 1) {
                    CreateBrick(i, k, level);
                }
            }
        }
    }
    /// <summary>
    /// Integer division sets the chance: level 12 gives 20 + 2 = 22 of 100 values, or 22%.
    /// </summary>
    private void CreateBricks2(int level = 0) {

        int k = 0;
        for (int i = 0; i < CreatePosition.Length; i++) {
            int j = Random.Range(0, 100);
            if (j < 20 + level/5) {
                CreateBrick2(i, k, level);
            }
        }
    }

    private void CreateBrick(int x, int y, int level = 0) {

        // j runs from 0 to BrickType.Length - 2 and serves as both a Brick.Type and a prefab
        // index.
        int j = Random.Range(0, BrickType.Length - 1);

        int[,] map = Brick.GetMap((Brick.Type)j);
        if (!CheckOverLap(map, x, y)) {
            GameObject obj = Instantiate(BrickType[j]);
            GD.SetLocation(obj, x, y);
            obj.SetActive(true);
            obj.GetComponent<Brick>().Init(level);
            obj.transform.SetParent(transform);
            foreach (Transform go in obj.transform) {
                SpriteRenderer sprite = go.gameObject.GetComponent<SpriteRenderer>();

                if (sprite != null) {
                    sprite.DOFade(0, 1).From();
                }
                go.transform.DOScale(0, 0.7f).From();
            }
        }
    }

    private void CreateBrick2(int x, int y, int level = 0) {

        // Type18 is the single-cell shape.
        int j = (int)Brick.Type.Type18;

        int[,] map = Brick.GetMap((Brick.Type)j);
        if (!CheckOverLap(map, x, y)) {
            GameObject obj = Instantiate(BrickType[j]);
            GD.SetLocation(obj, x, y);
            obj.SetActive(true);
            obj.GetComponent<Brick>().Init(level);
            obj.transform.SetParent(transform);
            foreach (Transform go in obj.transform) {
                SpriteRenderer sprite = go.gameObject.GetComponent<SpriteRenderer>();

                if (sprite != null) {
                    sprite.DOFade(0, 1).From();
                }
                go.transform.DOScale(0, 0.7f).From();
            }
        }
    }

    /// <summary>
    /// Each filled cell is tested at column x + k and row y + i. The right edge is checked first:
    /// if GD.MapWidth were 7, Type1 at x = 4 gives 4 + 3 + 1 = 8 &gt; 7. After that, any collider
    /// tagged Brick or BonusBall at the cell's point blocks placement.
    /// </summary>
    private bool CheckOverLap(int[,] map, int x, int y) {
        for (int i = 0; i < map.GetLength(0); i++) {
            for (int k = 0; k < map.GetLength(1); k++) {

                if (map[i, k] == 1) {
                    if (x + k + 1 > GD.MapWidth) {
                        return true;
                    }
                    Vector2 v2 = new Vector2(GD.CoordinateToPositionX(x + k), GD.CoordinateToPositionY(y + i));

                    Collider2D[] col = Physics2D.OverlapPointAll(v2);

                    foreach (Collider2D obj in col) {
                        if (obj.tag.Equals("Brick") || obj.tag.Equals("BonusBall")) {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }


}
