// Part of the engine's plain stand-in: UnityEngine.Collider and its box, sphere and capsule shapes.
namespace UnityEngine;

/// <summary>A shape that touches others (see Physics.Simulate) and is hit by rays.</summary>
public abstract class Collider : Component
{
    /// <summary>Whether it only reports overlaps (OnTriggerEnter) and is not hit by rays.</summary>
    public bool isTrigger;

    /// <summary>World bounds; a shape without its own is a point at its object's position.</summary>
    public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

    /// <summary>The nearest Rigidbody on this object or a parent, or null.</summary>
    public Rigidbody attachedRigidbody
    {
        get
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() is Rigidbody body) return body;
            return null;
        }
    }

    // Distance where a ray (unit direction) from outside enters; false on a miss.
    internal virtual bool Cast(Vector3 origin, Vector3 direction, out float distance)
    {
        distance = 0;
        return false;
    }
}

/// <summary>A box collider: full size in local space, centred on its object.</summary>
public class BoxCollider : Collider
{
    public Vector3 size = Vector3.one;

    /// <summary>World bounds around the box's eight corners.</summary>
    public override Bounds bounds
    {
        get
        {
            Bounds box = new Bounds(transform.position, Vector3.zero);
            for (int i = 0; i < 8; i++)
                box.Encapsulate(transform.TransformPoint(Vector3.Scale(size * 0.5f,
                    new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
            return box;
        }
    }

    internal override bool Cast(Vector3 origin, Vector3 direction, out float distance)
    {
        // Slabs in local space, where the box is axis-aligned; t is the world distance.
        Vector3 o = transform.InverseTransformPoint(origin), d = transform.InverseTransformPoint(origin + direction) - o;
        Vector3 lo = size * -0.5f, hi = size * 0.5f;
        float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
        for (int i = 0; i < 3; i++)
        {
            if (Mathf.Abs(d[i]) < 1E-09f) { if (o[i] < lo[i] || o[i] > hi[i]) exit = -1; continue; }
            float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
            if (Mathf.Min(t1, t2) > enter) enter = Mathf.Min(t1, t2);
            exit = Mathf.Min(exit, Mathf.Max(t1, t2));
        }
        distance = enter;
        return enter >= 0 && enter <= exit;
    }
}

/// <summary>A sphere collider centred on its object: radius (scaled by the largest world scale).</summary>
public class SphereCollider : Collider
{
    public float radius = 0.5f;

    float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }

    public override Bounds bounds => new Bounds(transform.position, Vector3.one * 2 * worldRadius);

    internal override bool Cast(Vector3 origin, Vector3 direction, out float distance)
    {
        Vector3 oc = origin - transform.position;
        float r = worldRadius, b = Vector3.Dot(oc, direction), disc = b * b - oc.sqrMagnitude + r * r;
        distance = -b - Mathf.Sqrt(Mathf.Max(disc, 0));
        return oc.sqrMagnitude > r * r && disc >= 0 && distance >= 0;
    }
}

/// <summary>A capsule collider: its radius. Rays do not hit it.</summary>
public class CapsuleCollider : Collider
{
    public float radius = 0.5f;
}
