using UnityEngine;

/// <summary>
/// Sits on the level's "BrainCube". Loads the current robot's prefab at the current starting point
/// when the level loads, so that the level's scripts can follow it.
/// </summary>
public class ChallengeManager : MonoBehaviour
{
	/// <summary>
	/// The robot placed in the level.
	/// </summary>
	public GameObject currentRobot;

	/// <summary>
	/// Raised with the robot's transform once it has been placed.
	/// </summary>
	public event System.Action<Transform> RobotLoaded;

	void Awake()
	{
		StartPoint start = LevelInfo.currentStartingPoint;
		GameObject model = (GameObject) RobotInfo.current.model.Load();
		currentRobot = (GameObject) Instantiate(model, start.position, Quaternion.Euler(start.rotation));
		if (RobotLoaded != null)
		{
			RobotLoaded(currentRobot.transform);
		}
	}
}
