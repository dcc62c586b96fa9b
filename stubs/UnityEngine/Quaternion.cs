// Part of the engine's plain stand-in: UnityEngine.Quaternion.
namespace UnityEngine;

/// <summary>A rotation. Euler angles are degrees, applied z, then x, then y, as the engine does.
/// A zero quaternion (new Quaternion(0,0,0,0), as some scripts write) acts as identity.</summary>
public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    // q at unit length; a zero quaternion becomes identity.
    internal static Quaternion Normalize(Quaternion q)
    {
        float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
        return m < 1E-06f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
    }

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        Vector3 n = axis.normalized * Mathf.Sin(angle * Mathf.Deg2Rad / 2);
        return new Quaternion(n.x, n.y, n.z, Mathf.Cos(angle * Mathf.Deg2Rad / 2));
    }

    /// <summary>Rotation of z degrees about z, then x about x, then y about y.</summary>
    public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    /// <summary>The Euler angles, each in [0, 360).</summary>
    public Vector3 eulerAngles
    {
        get
        {
            Quaternion q = Normalize(this);
            float sinX = -2 * (q.y * q.z - q.x * q.w), y, z = 0;
            if (Mathf.Abs(sinX) < 0.99999f)
            {
                y = Mathf.Atan2(2 * (q.x * q.z + q.y * q.w), 1 - 2 * (q.x * q.x + q.y * q.y));
                z = Mathf.Atan2(2 * (q.x * q.y + q.z * q.w), 1 - 2 * (q.x * q.x + q.z * q.z));
            }
            else y = Mathf.Atan2(2 * (q.y * q.w - q.x * q.z), 1 - 2 * (q.y * q.y + q.z * q.z));
            return new Vector3(Degrees(Mathf.Asin(Mathf.Clamp(sinX, -1, 1))), Degrees(y), Degrees(z));
        }
    }

    static float Degrees(float radians) => Mathf.Repeat(radians * Mathf.Rad2Deg, 360);

    public static Quaternion Inverse(Quaternion q) { q = Normalize(q); return new Quaternion(-q.x, -q.y, -q.z, q.w); }

    /// <summary>Rotation b followed by rotation a.</summary>
    public static Quaternion operator *(Quaternion a, Quaternion b)
    {
        a = Normalize(a);
        b = Normalize(b);
        return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        q = Normalize(q);
        Vector3 u = new Vector3(q.x, q.y, q.z), t = 2 * Vector3.Cross(u, v);
        return v + q.w * t + Vector3.Cross(u, t);
    }

    /// <summary>Exact equality and hash of the components.</summary>
    public override bool Equals(object other) => other is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w;
    public override int GetHashCode() => (x, y, z, w).GetHashCode();
}
