using UnityEngine;

/// <summary>
/// Base of the level's triggers that react to the robot.
/// </summary>
public class RobotCollisionBehaviour : MonoBehaviour
{
	/// <summary>
	/// Whether the collider belongs to a robot, that is, its root carries RobotControl.
	/// </summary>
	protected bool IsRobotCollision(Collider other)
	{
		return other.transform.root.GetComponent<RobotControl>() != null;
	}
}
