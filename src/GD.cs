/*
 * Holds constants and helpers shared by the other scripts: screen and grid sizes, object names,
 * switchable debug logging, the per-device hash sent with score posts, and the mapping from grid
 * cells to world positions. Grid cells are 96 units wide, and cell (5,14), the start position,
 * lands at world (0,-672).
 */
using DG.Tweening;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class GD
{
    internal const string cPost = "http://www.score-server.example/Breaker/PSbreaker.asp";
    public const string md5key = "YOUR_SECURE_KEY_SALT";

    public static readonly Vector2 ScreenSize = new Vector2(1080, 1920);
    public static readonly float fps = 60;

    /// <summary>
    /// Stays false here, so Log prints nothing, while E_Log always prints.
    /// </summary>
    private static bool isShowLog = false;


    public const int MapWidth = 11;
    public const int MapHeight = 15;

    public const int StartPositionX = 5;
    public const int StartPositionY = 14;

    public const int BlockSize = 96;

    public const float MinStartAngle = 20;
    public const float MinWallAngle = 15;
    public const float MinTopWallAngle = 5;

    public const float ShotTime = 0.06f;
    public const float ShotFoccePower = 7;

    public static class StringDef
    {
        public const string ParticleObjName = "Gold";
        public const string BallGroupObjName = "Balls";
        /// <summary>
        /// FollowObjName is the child name that GameStateManager.Start looks up under its own
        /// transform.
        /// </summary>
        public const string FollowObjName = "Follow";

        public const string Ball = "Ball";
        public const string MoveBall = "moveBall";
        public const string FallBall = "fallBall";
        public const string WallSide = "WallSide";
        public const string WallBottom = "WallBottom";
        public const string WallTop = "WallTop";
        public const string Brick = "Brick";

        public const string BonusBall = "BonusBall";
    }

    internal static bool IsShowLog()
    {
        if (isShowLog) return true;
        return false;
    }

    internal static void Log(string msg)
    {
        if (IsShowLog())
        {
            Debug.Log(msg);
        }
    }

    internal static void E_Log(string msg)
    {
        Debug.LogWarning("ERROR!! : " + msg);
    }

    /// <summary>
    /// Hashes the device identifier concatenated with md5key. The result is fixed per device and
    /// changes if either part changes.
    /// </summary>
    internal static string GetSecureKey()
    {
        return MD5HashFunc(GetAndroidID() + md5key);

    }
    internal static string GetAndroidID()
    {
        // Returns SystemInfo.deviceUniqueIdentifier on every platform, not only Android.
        return GetDeviceID();
    }
    internal static string GetDeviceID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
    internal static string MD5HashFunc(string input)
    {
        MD5 md5 = MD5.Create();
        byte[] hash = md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(input));

        StringBuilder sb = new StringBuilder();
        // Each of the 16 digest bytes becomes two lowercase hex digits, giving a 32-character
        // string.
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("x2"));
        }

        return sb.ToString();
    }

    /// <summary>
    /// Only x and y are replaced; the object's z is kept.
    /// </summary>
    public static void SetLocation(GameObject obj, int x, int y)
    {
        Vector3 vec = obj.transform.position;
        vec.x = CoordinateToPositionX(x);
        vec.y = CoordinateToPositionY(y);
        obj.transform.position = vec;
    }
    public static float CoordinateToPositionX(int x)
    {
        // Column 0 maps to -480 and column 10, the last of MapWidth 11, maps to 480, so column 5
        // sits at 0.
        return x * BlockSize - 480;
    }

    public static float CoordinateToPositionY(int y)
    {
        // Y is negated so row numbers grow downward: row 0 is at 672 and row 14 at -672.
        return (y * BlockSize - 672) * -1;
    }


}
