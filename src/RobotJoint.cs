using UnityEngine;

/// <summary>
/// A joint that a motor drives through the motor of its hinge.
/// </summary>
[RequireComponent(typeof(HingeJoint))]
public class RobotJoint : MonoBehaviour
{
	/// <summary>
	/// Drives the hinge towards speed (degrees per second) in the direction of the torque, with at
	/// most the torque's magnitude as force.
	/// </summary>
	public void DriveJoint(float torque, float speed)
	{
		JointMotor motor = hingeJoint.motor;
		motor.targetVelocity = Mathf.Sign(torque) * speed;
		motor.force = Mathf.Abs(torque);
		hingeJoint.motor = motor;
		hingeJoint.useMotor = true;
	}

	/// <summary>
	/// The hinge's angular velocity in degrees per second.
	/// </summary>
	public float Velocity {
		get { return hingeJoint.velocity; }
	}

	/// <summary>
	/// The hinge's angle in degrees.
	/// </summary>
	public float Position {
		get { return hingeJoint.angle; }
	}
}
