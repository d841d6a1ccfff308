/*
 * Drives one ball through a shot. Shot pushes the ball and parents it under BallManager's
 * MovingBalls, collisions then steer it, and landing on the bottom wall moves it to MovedBalls and
 * reports to BallManager.CheckMovedAll. The static firstDrop and firstDropPosition are shared by
 * all balls: after BallManager.Shot calls resetFirstDrop, the first ball to land fixes the
 * gathering point and later balls tween to it. Bonus balls take a separate trigger-driven path
 * from BonusBall to DropingBall to DropedBall, and SetGameBall returns both kinds to ReadyBalls.
 * Every physics step, CheckSpeed pulls the speed toward 1400 and recovers balls that leave the
 * play area.
 */
using UnityEngine;
using DG.Tweening;


public class Ball : MonoBehaviour
{

    /// <summary>
    /// The state mostly mirrors which BallManager container the ball is parented under, and
    /// SetState keeps the two in step.
    /// </summary>
    public enum BallState
    {
        ReadyBall = 0, MovingBall = 1, MovedBall = 2, BonusBall = 3, DropingBall = 4, DropedBall = 5, None = 6
    }

    /// <summary>
    /// Shared by all balls. It stays true until one ball lands after a shot, and resetFirstDrop
    /// sets it back.
    /// </summary>
    static private bool firstDrop = true;
    static private Vector3 firstDropPosition = new Vector3();
    public BallState ballState = BallState.None;

    /// <summary>
    /// Counts WallTop collisions since the last Shot; from 20 on, leaving the top wall starts
    /// tilting the bounce angle.
    /// </summary>
    private int HitCount = 0;
    /// <summary>
    /// Unit direction templates shared by all balls, filled once by Init and used to replace
    /// too-flat bounces off the side walls.
    /// </summary>
    private static Vector2 VectorTempletRightT;
    private static Vector2 VectorTempletRightB;
    private static Vector2 VectorTempletLetfT;
    private static Vector2 VectorTempletLetfB;
    private static Vector2 VectorTempletTopR;
    private static Vector2 VectorTempletTopL;

    static bool inited = false;
    private Rigidbody2D rigdbody;

    /// <summary>
    /// Seconds of continuous contact with a brick; it is reset on entering or leaving one.
    /// </summary>
    private float stayTime;

    // Use this for initialization
    public void Awake()
    {
        Init();
        rigdbody = GetComponent<Rigidbody2D>();
    }

    private void Init()
    {
        // The templates are static, so only the first Awake of any ball computes them.
        if (inited)
            return;

        inited = true;

        // Each template is (cos θ, sin θ) for an angle in degrees: ±GD.MinWallAngle for rightward
        // travel, ±165 for leftward travel, and -85 and -95 near straight down.
        float sinTheta = Mathf.Sin(BallManager.DegreeToRadian(GD.MinWallAngle));
        float cosTheta = Mathf.Cos(BallManager.DegreeToRadian(GD.MinWallAngle));
        VectorTempletRightT = new Vector2(cosTheta, sinTheta);

        sinTheta = Mathf.Sin(BallManager.DegreeToRadian(-GD.MinWallAngle));
        cosTheta = Mathf.Cos(BallManager.DegreeToRadian(-GD.MinWallAngle));
        VectorTempletRightB = new Vector2(cosTheta, sinTheta);

        sinTheta = Mathf.Sin(BallManager.DegreeToRadian(165));
        cosTheta = Mathf.Cos(BallManager.DegreeToRadian(165));
        VectorTempletLetfT = new Vector2(cosTheta, sinTheta);

        sinTheta = Mathf.Sin(BallManager.DegreeToRadian(-165));
        cosTheta = Mathf.Cos(BallManager.DegreeToRadian(-165));
        VectorTempletLetfB = new Vector2(cosTheta, sinTheta);

        sinTheta = Mathf.Sin(BallManager.DegreeToRadian(-95));
        cosTheta = Mathf.Cos(BallManager.DegreeToRadian(-95));
        VectorTempletTopL = new Vector2(cosTheta, sinTheta);

        sinTheta = Mathf.Sin(BallManager.DegreeToRadian(-85));
        cosTheta = Mathf.Cos(BallManager.DegreeToRadian(-85));
        VectorTempletTopR = new Vector2(cosTheta, sinTheta);
    }

    public void Shot(Vector2 forceVector)
    {
        HitCount = 0;
        // Clears the trigger flag that landing set, so the ball collides with walls and bricks
        // again.
        GetComponent<Collider2D>().isTrigger = false;
        // Reparents the ball under MovingBalls, which is what BallManager.CheckMoveDone counts.
        SetState(BallState.MovingBall);
        rigdbody.AddForce(forceVector);
    }

    public void DropBall(Vector2 forceVector)
    {
        rigdbody.AddForce(forceVector);
    }

    /// <summary>
    /// Reparents the ball under the matching BallManager container. BonusBall keeps its parent,
    /// DropingBall goes with landed balls into MovedBalls, and DropedBall and None leave the parent
    /// unchanged.
    /// </summary>
    void SetState(BallState state)
    {
        ballState = state;
        switch (ballState)
        {

            case BallState.ReadyBall:
                this.transform.SetParent(SingleTon<BallManager>.instance.ReadyBalls);
                break;
            case BallState.MovingBall:
                this.transform.SetParent(SingleTon<BallManager>.instance.MovingBalls);
                break;
            case BallState.MovedBall:
                this.transform.SetParent(SingleTon<BallManager>.instance.MovedBalls);
                break;
            case BallState.BonusBall:
                break;
            case BallState.DropingBall:
                this.transform.SetParent(SingleTon<BallManager>.instance.MovedBalls);
                break;
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {

        if (col.gameObject.tag.Equals("WallBottom"))
        {
            this.name = "Ball";
            rigdbody.velocity = new Vector2(0, 0);
            // Moving the ball out of MovingBalls has to happen before CheckMovedAll below;
            // otherwise this ball would still count as moving, and the last ball to land would not
            // trigger the Clean state.
            SetState(BallState.MovedBall);
            if (firstDrop)
            {
                // Only the first ball snaps to the y of the start row (14). Its x is kept, and the
                // resulting position becomes the gathering point.
                this.gameObject.transform.localPosition = new Vector2(this.gameObject.transform.localPosition.x, GD.CoordinateToPositionY(GD.StartPositionY));
                firstDrop = false;
                firstDropPosition = this.gameObject.transform.localPosition;
            }
            else
            {
                // Later balls keep their landing spot and slide to the first ball's position over
                // 0.3 s.
                this.transform.DOMove(firstDropPosition, 0.3f).SetEase(Ease.InOutQuart);
            }
            // As a trigger, the landed ball no longer physically blocks the balls still falling.
            GetComponent<Collider2D>().isTrigger = true;
            SingleTon<BallManager>.instance.CheckMovedAll();
        }
        else if (col.gameObject.tag.Equals("Brick"))
        {
            stayTime = 0;
        }
        else if (col.gameObject.tag.Equals("WallTop"))
        {
            HitCount++;
        }

    }
    void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.tag.Equals("Brick"))
        {
            // Stuck fires once contact lasts more than 0.2 s. For example, with 0.02 s physics
            // steps the 11th consecutive stay call reaches 0.22.
            stayTime += Time.deltaTime;
            if (stayTime > 0.2)
            {
                rigdbody.velocity = Vector2.zero;
                Stuck();
            }
        }
    }

    /// <summary>
    /// Frees a ball wedged against a brick: it moves the ball 10 units down and re-shoots it
    /// straight down through Shot, which also resets HitCount.
    /// </summary>
    private void Stuck()
    {
        stayTime = 0;
        this.transform.Translate(0, -10, 0);
        rigdbody.velocity = Vector2.zero;
        Shot(Vector2.down * GD.ShotFoccePower);
    }

    public void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("WallSide"))
        {
            // GetAngle from the origin gives the velocity's heading in degrees in (-180, 180],
            // with 0 pointing right and 90 up.
            Vector2 v1 = rigdbody.velocity;
            float angle = BallManager.GetAngle(Vector2.zero, v1);
            // Headings too close to horizontal are replaced with the template at the limit on the
            // same side. For example, a velocity of (-100, 5) gives about 177°, which is above
            // 165, so the ball restarts along 165°.
            if (angle < GD.MinWallAngle && angle >= 0)
            {
                // Velocity is zeroed first so that the new force alone sets the direction.
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                rigdbody.AddForce(VectorTempletRightT * GD.ShotFoccePower);
            }
            else if (angle > -GD.MinWallAngle && angle <= 0)
            {
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                rigdbody.AddForce(VectorTempletRightB * GD.ShotFoccePower);
            }
            else if (angle > 165)
            {
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                rigdbody.AddForce(VectorTempletLetfT * GD.ShotFoccePower);
            }
            else if (angle < -165)
            {
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                rigdbody.AddForce(VectorTempletLetfB * GD.ShotFoccePower);
            }
        }
        else if (collision.gameObject.tag.Equals("WallTop"))
        {
            // After 20 top-wall hits in one shot, each exit from the top wall turns the heading 1°
            // further from straight down (-90): -60 becomes -59 and -120 becomes -121.
            if (HitCount >= 20)
            {
                Vector2 v1 = rigdbody.velocity;
                float angle = BallManager.GetAngle(Vector2.zero, v1);
                if (angle > -90)
                {

                    angle++;
                    float sinTheta = Mathf.Sin(BallManager.DegreeToRadian(angle));
                    float cosTheta = Mathf.Cos(BallManager.DegreeToRadian(angle));
                    Vector2 addV = new Vector2(cosTheta, sinTheta);
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    rigdbody.AddForce(addV * GD.ShotFoccePower);
                }
                else
                {
                    angle += -1;
                    float sinTheta = Mathf.Sin(BallManager.DegreeToRadian(angle));
                    float cosTheta = Mathf.Cos(BallManager.DegreeToRadian(angle));
                    Vector2 addV = new Vector2(cosTheta, sinTheta);
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    rigdbody.AddForce(addV * GD.ShotFoccePower);
                }
            }

        }
        else if (collision.gameObject.tag.Equals("Brick"))
        {
            stayTime = 0;
        }
    }


    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Trigger events drive only bonus balls; other states ignore them.
        switch (ballState)
        {
            case BallState.BonusBall:
                if (collision.tag.Equals("Ball"))
                {
                    // A bonus ball touched by a ball falls with 1.5 times the shot force and joins
                    // MovedBalls as DropingBall.
                    DropBall(Vector2.down * GD.ShotFoccePower * 1.5f);
                    SetState(BallState.DropingBall);
                    this.gameObject.layer = 8;
                }
                break;
            case BallState.DropingBall:
                if (collision.tag.Equals("WallBottom"))
                {
                    // A dropped bonus ball becomes an ordinary "Ball" and waits on the start row
                    // as DropedBall until Clean calls SetGameBall.
                    this.name = "Ball";
                    this.gameObject.tag = "Ball";
                    rigdbody.velocity = new Vector2(0, 0);
                    this.gameObject.transform.localPosition = new Vector2(this.gameObject.transform.localPosition.x, GD.CoordinateToPositionY(GD.StartPositionY));
                    SetState(BallState.DropedBall);
                }
                break;

        }
    }

    /// <summary>
    /// Called by BallManager.Clean for each landed ball. Dropped or bonus balls are added to the
    /// game's balls here: they get layer 8, the "GameBall" animator flag, a tween to the gathering
    /// point and one more BallCount, which also updates the UI. Every ball is then stopped and
    /// parented under ReadyBalls.
    /// </summary>
    internal void SetGameBall()
    {
        if (this.ballState == BallState.DropedBall || this.ballState == BallState.BonusBall)
        {
            this.gameObject.layer = 8;
            this.GetComponent<Animator>().SetBool("GameBall", true);
            this.transform.DOMove(firstDropPosition, 0.3f).SetEase(Ease.InOutQuart);
            SingleTon<BallManager>.instance.BallCount++;
        }
        rigdbody.velocity = new Vector2(0, 0);
        SetState(BallState.ReadyBall);
    }

    /// <summary>
    /// Called from BallManager.Shot so that the next shot's first landing sets a new gathering
    /// point.
    /// </summary>
    internal static void resetFirstDrop()
    {
        firstDrop = true;
        firstDropPosition.Set(0, 0, 0);
    }

    void FixedUpdate()
    {
        CheckSpeed();
    }


    private void CheckSpeed()
    {
        // When speed is outside 1260–1540, a force of (1400 - speed)/100 along the heading pulls
        // it back toward 1400. For example, 1600 gives a push of -2 against travel and 1000 gives
        // +4. Only balls in MovingBall state with nonzero velocity are corrected.
        if ((rigdbody.velocity.magnitude < 1260) || (rigdbody.velocity.magnitude > 1540))
        {
            if ((rigdbody.velocity.magnitude != 0) && ballState == BallState.MovingBall)
            {
                rigdbody.AddForce((1400 - rigdbody.velocity.magnitude) * rigdbody.velocity.normalized / 100);
            }
        }
        // A ball beyond ±750 in x or ±900 in y is put back at the start coordinates, and an error
        // is logged.
        if (this.transform.position.x > 750 || this.transform.position.y > 900 || this.transform.position.x < -750 || this.transform.position.y < -900)
        {
            GD.SetLocation(this.gameObject, GD.StartPositionX, GD.StartPositionY);
            GD.E_Log("볼이 영역밖으로 나감");
        }
    }
}
