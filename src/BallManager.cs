/*
 * Runs the shot cycle for all balls, using four child containers whose membership stands for a
 * ball's state. Drag aims from the first ready ball toward the pointer, clamps the angle, stores
 * the shot force and rotates GameStateManager's follow indicator. Shot then lets FixedUpdate
 * release one ready ball every GD.ShotTime. Landing balls call CheckMovedAll, which switches the
 * game to Clean once MovingBalls is empty, and Clean hands every landed ball back to ReadyBalls.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class BallManager : SingleTon<BallManager>
{
    public Transform ReadyBalls;
    public Transform MovingBalls;
    public Transform MovedBalls;
    public Transform BounsBalls;

    private int ballCount = 0;
    private const float minAngle = GD.MinStartAngle;
    Vector2 addForceVector;
    bool shoting = false;
    float time = 0;
    int index = 0;

    /// <summary>
    /// The setter pushes each new value to GameUIManager; Reset writes the backing field directly
    /// and skips that update.
    /// </summary>
    internal int BallCount
    {
        get
        {
            return ballCount;
        }
        set
        {
            ballCount = value;
            SingleTon<GameUIManager>.instance.SetBallCount(ballCount);
        }
    }

    void Awake()
    {
        ReadyBalls = this.transform.FindChild("ReadyBalls");
        MovingBalls = this.transform.FindChild("MovingBalls");
        MovedBalls = this.transform.FindChild("MovedBalls");
        BounsBalls = this.transform.FindChild("BounsBalls");
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Requires at least one child under ReadyBalls, since the aim starts from child 0.
    /// </summary>
    public void Drag(Vector2 _ended)
    {
        if (!SingleTon<GameStateManager>.instance.follow.activeSelf)
        {
            SingleTon<GameStateManager>.instance.follow.SetActive(true);
        }
        Vector2 _startPos = SingleTon<BallManager>.instance.GetBall().transform.position;

        SingleTon<GameStateManager>.instance.follow.transform.position = _startPos;

        Vector3 _targetRot = SingleTon<GameStateManager>.instance.follow.transform.eulerAngles;

        // Headings from -90 up to just below minAngle snap to minAngle, and headings above 160 or
        // at or below -90 snap to 160. For example, a pointer at -120° below-left of the ball aims
        // at 160°.
        float angle = GetAngle(_startPos, _ended);
        if (angle < minAngle && angle >= -90)
        {

            angle = minAngle;
            float sinTheta = Mathf.Sin(DegreeToRadian(minAngle));
            float cosTheta = Mathf.Cos(DegreeToRadian(minAngle));
            addForceVector = new Vector2(cosTheta, sinTheta);

        }
        else if (angle > 160 || angle <= -90)
        {
            angle = 160;
            float sinTheta = Mathf.Sin(DegreeToRadian(160));
            float cosTheta = Mathf.Cos(DegreeToRadian(160));
            addForceVector = new Vector2(cosTheta, sinTheta);

        }
        else
        {
            addForceVector = _ended - _startPos;
        }
        addForceVector.Normalize();
        addForceVector = addForceVector * GD.ShotFoccePower;
        // The indicator's z rotation is the heading minus 90, so aiming at 160° gives 70.
        _targetRot.z = angle - 90;
        SingleTon<GameStateManager>.instance.follow.transform.eulerAngles = _targetRot;
    }

    internal void LevelStart(int gameLevel)
    {
        CreateGameBall(gameLevel);
    }

    /// <summary>
    /// Adds gameLevel new balls under ReadyBalls and raises BallCount once per ball, updating the
    /// UI each time.
    /// </summary>
    private void CreateGameBall(int gameLevel)
    {
        for (int i = 0; i < gameLevel; i++)
        {
            GameObject _ball = Instantiate(Resources.Load<GameObject>("Prefabs/Ball"));
            _ball.transform.SetParent(ReadyBalls);
            BallCount++;
        }
    }

    private GameObject GetBall()
    {
        return ReadyBalls.GetChild(0).gameObject;
    }

    /// <summary>
    /// Same result as GetAngle for 3D inputs, with z ignored: degrees in (-180, 180] from v1 to v2.
    /// </summary>
    public static float ContAngle(Vector3 v1, Vector3 v2)
    {
        float Dx = v2.x - v1.x;
        float Dy = v2.y - v1.y;
        float radian = Mathf.Atan2(Dy, Dx);
        float degree = RadianToDegree(radian);
        return degree;
    }

    /// <summary>
    /// Destroys every ball under the containers. Unity destroys them at the end of the frame, so
    /// childCount still includes them until then.
    /// </summary>
    internal void Reset()
    {
        shoting = false;
        ballCount = 0;
        foreach (Transform childTransform in this.transform)
        {
            foreach (Transform grandChildTransform in childTransform)
            {
                Destroy(grandChildTransform.gameObject);
            }
        }
    }

    /// <summary>
    /// Places one ball at the start coordinates without changing BallCount.
    /// </summary>
    internal void CreateBall()
    {
        GameObject _newBall = Instantiate(Resources.Load<GameObject>("Prefabs/Ball"));
        GD.SetLocation(_newBall, GD.StartPositionX, GD.StartPositionY);
        _newBall.SetActive(true);
        _newBall.transform.SetParent(ReadyBalls);
    }

    /// <summary>
    /// Takes Atan2 of the difference, in degrees: from (0,0), the point (0,1) gives 90 and (-1,0)
    /// gives 180.
    /// </summary>
    public static float GetAngle(Vector2 v1, Vector2 v2)
    {
        float Dx = v2.x - v1.x;
        float Dy = v2.y - v1.y;
        float radian = Mathf.Atan2(Dy, Dx);
        float degree = RadianToDegree(radian);
        return degree;
    }

    public static float RadianToDegree(float rad)
    {
        return rad * Mathf.Rad2Deg;
    }

    public static float DegreeToRadian(float de)
    {
        return de / Mathf.Rad2Deg;
    }

    void FixedUpdate()
    {
        if (shoting)
        {
            // Subtracting GD.ShotTime instead of zeroing keeps the leftover time, so release
            // spacing does not drift with step length.
            time += Time.fixedDeltaTime;
            if (time >= GD.ShotTime)
            {
                time -= GD.ShotTime;
                // index stays 0 here: each released ball leaves ReadyBalls, so the next one moves
                // up to child 0.
                Ball _childBall = ReadyBalls.GetChild(index).GetComponent<Ball>();
                _childBall.Shot(addForceVector);
                _childBall.transform.SetParent(MovingBalls);
                // Shooting stops once the container is empty after a release.
                if (ReadyBalls.childCount == 0)
                {
                    shoting = false;
                    time = 0;
                    index = 0;
                }
            }
        }
    }

    internal void Shot()
    {
        SingleTon<GameStateManager>.instance.follow.SetActive(false);
        SingleTon<GameStateManager>.instance.GameAddScore = 0;
        shoting = true;
        time = 0;
        index = 0;
        // Lets the first ball to land in this shot define the gathering point.
        Ball.resetFirstDrop();
    }

    internal void CheckMovedAll()
    {
        if (CheckMoveDone())
        {
            SingleTon<GameStateManager>.instance.SetState(GameStateManager.G_State.Clean);
        }
    }

    private bool CheckMoveDone()
    {
        return MovingBalls.childCount == 0;
    }

    internal void Clean()
    {
        // Walks backwards because SetGameBall moves each ball out of MovedBalls, shrinking the
        // child list as it goes.
        for (int i = MovedBalls.childCount - 1; i >= 0; i--)
        {
            Ball _movedBall = MovedBalls.GetChild(i).GetComponent<Ball>();
            _movedBall.SetGameBall();
        }
    }
}
