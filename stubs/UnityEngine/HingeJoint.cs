// Part of the engine's plain stand-in: UnityEngine.HingeJoint and JointMotor.
namespace UnityEngine
{
    /// <summary>A hinge's motor: it drives toward targetVelocity (degrees/s) with force (0: off).</summary>
    public struct JointMotor
    {
        public float targetVelocity, force;
        public bool freeSpin;
    }

    /// <summary>
    /// A hinge about axis (local), joining this body to connectedBody (null: the world). Each fixed step
    /// its velocity becomes the motor's target velocity when useMotor is on and the motor has force,
    /// and angle advances by velocity * dt (degrees, not wrapped; velocity in degrees/s).
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class HingeJoint : Component
    {
        public Vector3 axis = Vector3.right, anchor;
        public Rigidbody connectedBody;
        public JointMotor motor;
        public bool useMotor;
        public float velocity, angle;

        /// <summary>One fixed step of dt seconds (Physics.Simulate).</summary>
        internal void Step(float dt)
        {
            if (useMotor && motor.force > 0) velocity = motor.targetVelocity;
            angle += velocity * dt;
        }
    }
}
