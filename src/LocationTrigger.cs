/*
 * Unlocks starting point triggerIndex + 1 when the robot enters, then destroys itself. On load, it
 * destroys itself if that point is already unlocked.
 */
using UnityEngine;

public class LocationTrigger : RobotCollisionBehaviour
{
	public int triggerIndex;
	
	void Awake()
	{
		if (AtlantisPathLogic.getStartingPointUnlocked(triggerIndex + 1))
		{
			// The point is already unlocked, so the trigger is removed before it can fire again.
			Destroy (gameObject);
		} 
	}

    void OnTriggerEnter(Collider other)
    {
        if (IsRobotCollision(other))
        {
			AtlantisPathLogic.setStartingPointUnlocked(triggerIndex + 1);
			Destroy ( gameObject );
        }
    }
}
