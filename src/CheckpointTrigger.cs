/*
 * When a robot collider first enters, it records this trigger's checkpoint index as passed in
 * AtlantisPathLogic.
 */
using UnityEngine;

public class CheckpointTrigger : RobotCollisionBehaviour
{
	public int checkPointIndex;

    void OnTriggerEnter(Collider other)
    {
        if (IsRobotCollision(other) && !AtlantisPathLogic.GetCheckPointPassed(checkPointIndex))
        {
			AtlantisPathLogic.SetCheckPointPassed ( checkPointIndex );
        }
	}
}
