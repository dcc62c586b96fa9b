// Part of the engine's plain stand-in: UnityEngine.Mathf.
using M = System.Math;

namespace UnityEngine;

/// <summary>Float maths as the engine gives it.</summary>
public static class Mathf
{
    public const float PI = 3.14159274f, Infinity = float.PositiveInfinity, Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;

    /// <summary>Radians.</summary>
    public static float Sin(float f) => (float)M.Sin(f);
    public static float Cos(float f) => (float)M.Cos(f);
    public static float Asin(float f) => (float)M.Asin(f);
    public static float Atan2(float y, float x) => (float)M.Atan2(y, x);
    public static float Sqrt(float f) => (float)M.Sqrt(f);
    public static float Pow(float f, float p) => (float)M.Pow(f, p);

    /// <summary>Sign is 1 for zero, as the engine's.</summary>
    public static float Abs(float f) => M.Abs(f);
    public static float Sign(float f) => f >= 0 ? 1f : -1f;

    public static float Min(float a, float b) => a < b ? a : b;
    public static int Min(int a, int b) => a < b ? a : b;
    public static float Max(float a, float b) => a > b ? a : b;
    public static float Max(params float[] values)
    {
        float m = values.Length == 0 ? 0 : values[0];
        foreach (float v in values) m = Max(m, v);
        return m;
    }

    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
    public static float Clamp01(float value) => Clamp(value, 0, 1);

    /// <summary>Halves to even, as the engine's.</summary>
    public static int RoundToInt(float f) => (int)M.Round(f);

    /// <summary>t wrapped into [0, length).</summary>
    public static float Repeat(float t, float length) => t - (float)M.Floor(t / length) * length;

    public static float MoveTowards(float current, float target, float maxDelta) =>
        Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;

    /// <summary>Shortest difference of two angles, degrees in (-180, 180].</summary>
    public static float DeltaAngle(float current, float target)
    {
        // Unlike Unity's, this Repeat does not clamp into [0, length].
        float d = Repeat(target - current, 360);
        return d > 180 ? d - 360 : d;
    }

    /// <summary>
    /// Unity returns target when within maxDelta; this gives current plus the difference: 350 to 10
    /// by 30 gives 370 here, 10 in Unity.
    /// </summary>
    public static float MoveTowardsAngle(float current, float target, float maxDelta) => MoveTowards(current, current + DeltaAngle(current, target), maxDelta);

    /// <summary>Equal within a small relative tolerance.</summary>
    public static bool Approximately(float a, float b) => Abs(b - a) < Max(1E-06f * Max(Abs(a), Abs(b)), float.Epsilon * 8);
}
