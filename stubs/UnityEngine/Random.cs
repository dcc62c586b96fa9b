// Part of the engine's plain stand-in: UnityEngine.Random.
namespace UnityEngine;

/// <summary>Random numbers; setting seed gives a repeatable sequence (tests).</summary>
public static class Random
{
    static System.Random generator = new();
    static int currentSeed;

    /// <summary>The seed; setting it restarts the sequence.</summary>
    public static int seed { get => currentSeed; set { currentSeed = value; generator = new System.Random(value); } }

    public static float value => (float)generator.NextDouble();

    public static float Range(float min, float max) => min + value * (max - min);

    /// <summary>An integer in [min, max), max excluded; min when max is not above it.</summary>
    public static int Range(int min, int max) => max > min ? min + generator.Next(max - min) : min;
}
