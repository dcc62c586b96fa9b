/*
 * Keeps a terrain animal ahead of the robot by jumping it 100 units forward on x once the robot is
 * 10 or more units past it. For example, with the robot at x 60, an animal at x 50 or less moves
 * forward by 100.
 */
using UnityEngine;

public class TerrainAnimation : MonoBehaviour {
	
	public ChallengeManager CM;
	
	Transform urch;
	Vector3 urchLoc;

	// Use this for initialization
	void Start () {
		
		if (!CM) {
			CM = GameObject.Find("BrainCube").GetComponent<ChallengeManager>();
		}
		
		urch = transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		Vector3 robotPos = CM.currentRobot.transform.position;
		
		//response can be changed to show when the terrain animals behind the robot are moved ahead. The higher the response, the earlier they move.
		float response = robotPos.x - 10;
		
		urchLoc = urch.position;
		
		//check to see if robot is past the terrain animals. If so, they move ahead of it, if not they stay their ground.
		if(urchLoc.x <= response)
		{
			urch.position = urchLoc + new Vector3(100, 0, 0);
		}
	}
}
