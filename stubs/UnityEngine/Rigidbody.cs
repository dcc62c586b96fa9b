// Part of the engine's plain stand-in: UnityEngine.Rigidbody.
namespace UnityEngine;

/// <summary>A body's physical values (SI units); nothing moves it, velocity feeds Collision.relativeVelocity.</summary>
public class Rigidbody : Component
{
    public float mass = 1;
    public Vector3 centerOfMass, velocity;
    public bool isKinematic, freezeRotation;
}
