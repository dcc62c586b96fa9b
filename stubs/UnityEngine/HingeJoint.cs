// Part of the engine's plain stand-in: UnityEngine.HingeJoint and JointMotor.
namespace UnityEngine;

/// <summary>A hinge's motor: it drives toward targetVelocity (degrees/s) with force (0: off).</summary>
public struct JointMotor
{
    public float targetVelocity, force;
}

/// <summary>A hinge about axis (local).</summary>
[RequireComponent(typeof(Rigidbody))]
public class HingeJoint : Component
{
    public Vector3 axis = Vector3.right;
    public JointMotor motor;
    public bool useMotor;
    public float velocity, angle;

    // One fixed step: with useMotor and force, velocity (degrees/s) is the motor's target; angle (not wrapped) advances by it.
    internal void Step(float dt)
    {
        if (useMotor && motor.force > 0) velocity = motor.targetVelocity;
        angle += velocity * dt;
    }
}
