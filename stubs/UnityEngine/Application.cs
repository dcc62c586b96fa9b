// Part of the engine's plain stand-in: UnityEngine.Time, Application, Debug, Input and QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;
namespace UnityEngine;

/// <summary>Engine time, advanced by PlayerLoop.Frame.</summary>
public static class Time
{
    /// <summary>1/frameRate, or fixedDeltaTime inside a fixed step.</summary>
    public static float deltaTime => PlayerLoop.inFixedStep ? fixedDeltaTime : 1f / PlayerLoop.frameRate;
    public static float fixedDeltaTime => 0.02f;
    public static float fixedTime => (float)PlayerLoop.fixedTime;
    public static float timeSinceLevelLoad => (float)(PlayerLoop.time - PlayerLoop.levelLoadTime);
}

/// <summary>The running program.</summary>
public class Application
{
    /// <summary>The data folder (default: the program's folder + "/Data").</summary>
    public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
    /// <summary>Where saved data goes (default: env PERSISTENT_DATA_PATH, else local application data + "/GameData").</summary>
    public static string persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") is { Length: > 0 } path
        ? path : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameData");
    public static bool isPlaying => true;
    public static int targetFrameRate = -1;
    public static string loadedLevelName { get; internal set; } = "";
    /// <summary>Every address OpenURL was given.</summary>
    public static List<string> openedURLs = new();

    /// <summary>Prints the address and notes it in openedURLs.</summary>
    public static void OpenURL(string url)
    {
        openedURLs.Add(url);
        Console.WriteLine("Open URL: " + url);
    }

    /// <summary>Loads the level at the end of this frame (see PlayerLoop.LoadLevelNow).</summary>
    public static void LoadLevel(string name) => PlayerLoop.pendingLevel = name;
}

/// <summary>Logging to the console; each line is also kept in log.</summary>
public static class Debug
{
    public static List<string> log = new();
    public static void Log(object message) => Write(message, "");
    public static void LogWarning(object message) => Write(message, "Warning: ");
    public static void LogError(object message) => Write(message, "Error: ");

    static void Write(object message, string kind)
    {
        string text = message == null ? "Null" : message.ToString();
        log.Add(text);
        Console.WriteLine(kind + text);
    }
}

/// <summary>Input axes, as the host sets them (0 when never set).</summary>
public static class Input
{
    internal static readonly Dictionary<string, float> axes = new();
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    public static void SetAxis(string name, float value) => axes[name] = value;
}

/// <summary>The quality levels and the current one.</summary>
public sealed class QualitySettings
{
    static int level = 3;
    public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
    public static int GetQualityLevel() => level;
    public static void SetQualityLevel(int index) => level = Mathf.Clamp(index, 0, names.Length - 1);
}
