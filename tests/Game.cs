using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the host's scenes as a player would: a fresh engine and data folder per test, frames,
/// and the GUI's controls found by their text.
/// </summary>
static class Game
{
    static bool registered;

    /// <summary>The loopback port of the CS2N stand-in; CS2N.cs reads CS2N_SERVER once, at first use.</summary>
    public static readonly int Port = FreePort();

    static Game() => Environment.SetEnvironmentVariable("CS2N_SERVER", "http://127.0.0.1:" + Port);

    static int FreePort()
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Resets the engine and the game's statics, then loads the scene.</summary>
    public static void Start(string scene = "Main Menu")
    {
        PlayerLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Session.current = new NullSession();
        PlayIntroMovie.hasIntroVideoPlayed = false;
        CS2N.showBadges = true;
        RobotInfo.current = RobotInfo.List[0];
        LevelInfo.currentStartingPoint = LevelInfo.current.startpoints[0];
        Binder.RobotCControl.state = Binder.TEmulatorState.Running;
        BinderData.PlatformType = TPlatformType.VexCortex;
        Debug.log.Clear();
        Application.openedURLs.Clear();
        if (!registered) Scenes.Register();
        registered = true;
        PlayerLoop.LoadLevelNow(scene);
        Frames(2);
    }

    /// <summary>Runs n frames.</summary>
    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) PlayerLoop.Frame();
    }

    /// <summary>Runs frames, paced to real time, until the condition holds (fails after 10 s).</summary>
    public static void Until(Func<bool> condition)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 10, "timed out; screen:\n" + Screen);
            PlayerLoop.Frame();
            System.Threading.Thread.Sleep(5);
        }
    }

    /// <summary>The index of the first control of the last GUI pass with this text.</summary>
    public static int Find(string text)
    {
        int n = GUIPass.controls.FindIndex(c => c.text == text);
        Assert.True(n >= 0, "no control \"" + text + "\" on screen:\n" + Screen);
        return n;
    }

    /// <summary>The control with this text.</summary>
    public static GUIPass.Control Control(string text) => GUIPass.controls[Find(text)];

    /// <summary>Clicks the control with this text and runs two frames.</summary>
    public static void Click(string text)
    {
        GUIPass.Click(Find(text));
        Frames(2);
    }

    /// <summary>Types into the text fields following the control with this text, in order.</summary>
    public static void Type(string after, params string[] texts)
    {
        int n = Find(after);
        foreach (string text in texts)
        {
            n = GUIPass.controls.FindIndex(n + 1, c => c.kind.EndsWith("Field"));
            GUIPass.Type(n, text);
        }
        Frames(2);
    }

    /// <summary>The last GUI pass as text, one control a line.</summary>
    public static string Screen => string.Join("\n", GUIPass.controls);

    /// <summary>The current robot of the loaded level.</summary>
    public static GameObject Robot => GameObject.Find("BrainCube").GetComponent<ChallengeManager>().currentRobot;
}
