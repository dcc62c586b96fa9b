// Part of the engine's plain stand-in: UnityEngine.Physics, rays and overlap messages without dynamics.
using System.Collections.Generic;
namespace UnityEngine;

/// <summary>Ray casts against box and sphere colliders; the fixed step's joints and overlap messages.</summary>
public static class Physics
{
    // Collider pairs overlapping at the last step, so Enter is sent only when an overlap starts.
    static HashSet<(Collider, Collider)> touching = new();

    /// <summary>The nearest non-trigger collider hit within maxDistance; a ray starting inside a collider misses it.</summary>
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
    {
        hitInfo = new RaycastHit();
        direction = direction.normalized;
        foreach (Collider c in Object.FindObjectsOfType<Collider>())
        {
            if (c.isTrigger || !c.Cast(origin, direction, out float distance) || distance > maxDistance) continue;
            if (hitInfo.collider == null || distance < hitInfo.distance) hitInfo = new RaycastHit { collider = c, distance = distance };
        }
        return hitInfo.collider != null;
    }

    /// <summary>Steps hinge joints; colliders of different bodies whose world boxes start to overlap get OnTriggerEnter or OnCollisionEnter.</summary>
    public static void Simulate(float dt)
    {
        foreach (HingeJoint joint in Object.FindObjectsOfType<HingeJoint>()) joint.Step(dt);

        Collider[] colliders = Object.FindObjectsOfType<Collider>();
        Bounds[] boxes = new Bounds[colliders.Length];
        Rigidbody[] bodies = new Rigidbody[colliders.Length];
        for (int i = 0; i < colliders.Length; i++)
        {
            boxes[i] = colliders[i].bounds;
            bodies[i] = colliders[i].attachedRigidbody;
        }
        var now = new HashSet<(Collider, Collider)>();
        var started = new List<(int, int)>();
        for (int i = 0; i < colliders.Length; i++)
            for (int j = i + 1; j < colliders.Length; j++)
            {
                Collider a = colliders[i], b = colliders[j];
                if (bodies[i] == bodies[j] || !boxes[i].Intersects(boxes[j])) continue;
                now.Add((a, b));
                if (!touching.Contains((a, b)) && !touching.Contains((b, a))) started.Add((i, j));
            }
        touching = now;

        // The collision as s sees it: one contact at the centre of the overlap box.
        Collision Meet(int s, int o) => new Collision
        {
            relativeVelocity = (bodies[s] != null ? bodies[s].velocity : Vector3.zero) - (bodies[o] != null ? bodies[o].velocity : Vector3.zero),
            contacts = new[] { new ContactPoint { point = (Vector3.Max(boxes[s].min, boxes[o].min) + Vector3.Min(boxes[s].max, boxes[o].max)) * 0.5f } }
        };
        foreach (var (i, j) in started)
        {
            bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
            Send(colliders[i], trigger ? colliders[j] : Meet(i, j));
            Send(colliders[j], trigger ? colliders[i] : Meet(j, i));
        }
    }

    // To the collider's object and, when it differs, its body's object.
    static void Send(Collider c, object value)
    {
        string message = value is Collision ? "OnCollisionEnter" : "OnTriggerEnter";
        c.gameObject.SendMessage(message, value);
        Rigidbody body = c.attachedRigidbody;
        if (body != null && body.gameObject != c.gameObject) body.gameObject.SendMessage(message, value);
    }
}
