// Part of the engine's plain stand-in: UnityEngine.Collision, ContactPoint and RaycastHit.
namespace UnityEngine;

/// <summary>Where two colliders touch.</summary>
public struct ContactPoint { public Vector3 point; }

/// <summary>What OnCollisionEnter receives: how the colliders met.</summary>
public class Collision
{
    /// <summary>The receiver's body velocity minus the other's (no body: still).</summary>
    public Vector3 relativeVelocity;
    public ContactPoint[] contacts;
}

/// <summary>What Physics.Raycast found (collider null on a miss) and its distance from the origin.</summary>
public struct RaycastHit
{
    public Collider collider;
    public float distance;

    /// <summary>The hit collider's body (or null) and transform.</summary>
    public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    public Transform transform => collider != null ? collider.transform : null;
}
