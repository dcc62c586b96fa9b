/*
 * Keeps a jellyfish drifting just ahead of the robot. Awake finds the robot through CM, Start
 * places the jellyfish near it and begins a looping vertical drift, and Update measures the height
 * above the ground by raycast and respawns the jellyfish once the robot is more than 10 units past
 * it on x. The drift coroutine nudges it up while it is under 1 unit from the ground and down
 * while it is over 2, using the distance Update last measured. When CM raises RobotLoaded, the new
 * transform replaces the tracked robot.
 */
using UnityEngine;
using System.Collections;

public class JellyFishAnimation : MonoBehaviour {
	
	//Transforms a variable to a location (becomes a coordinate), seperate
	Transform jelly;
	Vector3 jellyLoc;
	Transform robot;
	Vector3 robotPos;
	float robotX;
	float robotZ;
	float spawnX;
	float randomx;
	float randomz;
	public float Speed;
	float deltaY;
	float distanceToGround;
	//current contact with the challenge manager
	public ChallengeManager CM;
	
	/// <summary>
	/// Awake this instance. This function is called when the script is loaded.
	/// </summary>
	void Awake () {
		if(Speed == 0)
		{
			// A Speed of zero from the inspector is treated as unset, so a random speed between
			// 0.25 and 1 is picked instead.
			Speed = Random.Range(.25f, 1f);
		}
		
		if (!CM) {
			CM = GameObject.Find("BrainCube").GetComponent<ChallengeManager>();
		}
		
		robot = CM.currentRobot.transform;
		CM.RobotLoaded += OnRobotLoaded;
	}
	
	
	// Use this for initialization
	void Start () 
	{
		//Add rigidbody to jelly so doesn't go through fish tank
		gameObject.AddComponent<Rigidbody>().isKinematic = true;
		
		//seperated setting the position of the jelly to another method that will be used after the jelly animation is done
		Spawn();
		
		//set depth and start jelly movement
		StartCoroutine(moveAnimation());
	}
	
	
	// Update is called once per frame
	void Update () {
		
		//actively check the jellyfish's distance to the ground
		RaycastHit hit;
		
		 if (Physics.Raycast(transform.position, Vector3.down, out hit)) {
                distanceToGround = hit.distance;
        }
		
		//actively check the robots position
		robotPos = robot.transform.position;
		
		//grab the x position of the robot actively so jellyfish can respawn if behind robot
		robotX = robotPos.x;
		
		//if the robot has passed the jellyfish, respawn and start again
		if(robotPos.x > (transform.position.x +10))
		{
			Spawn();
		}
		
	}
	
	
	//spawn the jellyfish using the robot and a random number to determine spawn location
	void Spawn()
	{
		
		jelly = transform;
		robotPos = robot.transform.position;
		robotX = robotPos.x;
		robotZ = robotPos.z;
		
		// Both bounds are ints, so the integer overload is used and the spawn lands a whole 1 to 9
		// units ahead of the robot on x.
		randomx = Random.Range(1,10);
		// The z pick falls between one unit below the robot's z and 3, and is then pushed half a
		// unit further to its side of the robot; for robot z 0, a pick of -0.4 becomes -0.9.
		randomz = Random.Range(robotZ -1, 3);
		
		//makes the jellyfish not spawn to close in multiple spots
		if(randomz <= robotZ)
		{
			randomz = randomz - .5f;
		}
		
		else
		{
			randomz = randomz+.5f;
		}
		
		jelly.position = new Vector3(robotX + randomx, robot.transform.position.y + Random.Range (0, .5f), randomz );
	}
	
	
	IEnumerator moveAnimation()
	{
		
		deltaY = 0;
		
		//let the jellyfish bump up against the floor until it finds a good level again
		while(distanceToGround < 1)
		{
							// Each pass waits one frame and then starts a moveStep, which moves
							// the jellyfish up by Speed times deltaTime before its first yield.
							yield return 1;
					StartCoroutine(moveStep("up"));
		}
		
		deltaY = 0;
		
		//bring the jellyfish back down if it drifts too far above the floor
		while(distanceToGround > 2)
		{
					yield return 10;
					StartCoroutine(moveStep("down"));
		}
		
		yield return null;
		
		//restart the movement
		StartCoroutine(moveAnimation());
	}
	
	
	IEnumerator moveStep(string side) {
		switch (side) {
			
		//if the jellyfish is too high, move down
		case "down":
			transform.position -= transform.TransformDirection(Vector3.up) * Speed * Time.deltaTime;
			yield return 5;
			break;
			
		//if the jellyfish is too low, move up
		case "up":
			transform.position += transform.TransformDirection(Vector3.up) * Speed * Time.deltaTime;
			yield return 5;
			break;
		default:
			break;
		}
	}
	
	void OnRobotLoaded(Transform robotNew) {
		robot = robotNew;
	}
}
