// Drives example's scene as the start command does, with the server stand-in on a loopback port.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The base for all tests. The constructor relaunches the scene and routes console output into a
/// buffer. Dispose closes any open message box, runs one more second and restores the console.
/// </summary>
public abstract class Play : IDisposable
{
    /// <summary>
    /// Static fields start in the order they appear, so Port is chosen before the server below is
    /// started on it, once per process.
    /// </summary>
    public static readonly int Port = FreePort();
    static readonly Microsoft.AspNetCore.Builder.WebApplication server = Server.Start(Port);
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    static int FreePort()
    {
        // Port 0 lets the OS pick a free loopback port. The listener is stopped at once so the
        // server can bind that port.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>A fresh launch: the game's statics stay, as in one Unity process.</summary>
    protected Play(int seed = 1)
    {
        // All HttpClient requests go through the loopback server as a proxy. A test can repoint
        // this after construction, as the failed-score test does.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + Port);
        Console.SetOut(output);
        // A fixed seed makes brick layouts repeat from run to run.
        UnityEngine.Random.InitState(seed);
        // An earlier test may have paused or quit, and these statics outlive it.
        Time.timeScale = 1;
        Application.isQuitting = false;
        Scene.Load();
        Player.Frame();
    }

    public void Dispose()
    {
        // A box left open would carry into the next test's launch.
        if (MessageBox.IsEnable) MessageBox.CloseBox();
        Player.Wait(1);
        Console.SetOut(console);
    }

    /// <summary>What was printed since the last call.</summary>
    protected string Printed()
    {
        string text = output.ToString();
        // Emptying the buffer makes the next call return only newer text.
        output.GetStringBuilder().Clear();
        return text;
    }

    protected static void Run(params string[] commands)
    {
        foreach (string c in commands) Commands.Run(c);
    }

    protected static GameObject Find(string name) { return Player.Objects.First(go => go.name == name); }

    protected static T Of<T>() where T : MonoBehaviour { return SingleTon<T>.instance; }

    protected static GameStateManager.G_State State { get { return Of<GameStateManager>().state; } }

    protected static void StartGame(int level)
    {
        // Returns once the state reaches Idel, so callers see a built board with balls ready to
        // aim.
        Run("type InputField_Level " + level, "click Button_Start");
        WaitFor(() => State == GameStateManager.G_State.Idel);
    }

    protected static void WaitFor(Func<bool> done, float seconds = 30)
    {
        // Runs at most seconds / FrameTime frames and checks done before each one; at 1/60 s a
        // frame, 30 seconds is 1800 frames. If done is still false after that, the assert fails
        // with "timed out".
        for (int i = 0; i < seconds / Player.FrameTime && !done(); i++) Player.Frame();
        Assert.True(done(), "timed out");
    }

    /// <summary>Drags from the field's bottom to a world point and lets go.</summary>
    protected static void Shoot(float x, float y)
    {
        // Adds the offset of (540, 960), so world (0, 500) becomes screen "540 1460". The press is
        // always at screen (540, 300).
        string at = (x + 540) + " " + (y + 960);
        Run("press 540 300", "move " + at, "release " + at);
    }

    protected static void ShootLowestBrick()
    {
        Brick target = Bricks().OrderBy(b => b.transform.position.y).First();
        Shoot(target.transform.position.x, target.transform.position.y);
    }

    /// <summary>Shoots straight up and waits for the next aim.</summary>
    protected static void Volley()
    {
        Shoot(0, 500);
        // The longer limit allows for slow volleys with many balls. Accepting GameOver lets loops
        // of volleys stop at the end of a game.
        WaitFor(() => State == GameStateManager.G_State.Idel || State == GameStateManager.G_State.GameOver, 120);
    }

    protected static Brick[] Bricks() { return Of<BricksManager>().GetComponentsInChildren<Brick>(); }
}
