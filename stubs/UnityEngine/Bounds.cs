// Part of the engine's plain stand-in: UnityEngine.Bounds.
namespace UnityEngine;

/// <summary>An axis-aligned box: centre and extents (half the size).</summary>
public struct Bounds
{
    public Vector3 center, extents;

    /// <summary>Makes a box of the given centre and full size.</summary>
    public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

    public Vector3 size => extents * 2;
    public Vector3 min => center - extents;
    public Vector3 max => center + extents;

    /// <summary>Grows the box to hold the point, or the other box.</summary>
    public void Encapsulate(Vector3 point)
    {
        Vector3 lo = Vector3.Min(min, point), hi = Vector3.Max(max, point);
        center = (lo + hi) * 0.5f;
        extents = (hi - lo) * 0.5f;
    }
    public void Encapsulate(Bounds other) { Encapsulate(other.min); Encapsulate(other.max); }

    /// <summary>Whether the boxes overlap (touching counts).</summary>
    public bool Intersects(Bounds other)
    {
        Vector3 a = min, b = max, c = other.min, d = other.max;
        return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
    }

    public override string ToString() => "Center: " + center + ", Extents: " + extents;
}
