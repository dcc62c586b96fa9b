/*
 * Spawns a single batch of animated sea creatures beside the current robot. Update first needs a
 * ChallengeManager, found on the object named BrainCube if none was assigned. On the first frame
 * that has one, it sets the shared location next to the robot and rolls numberOfFish times among
 * four spawn methods. Each method takes a random prefab from its list and instantiates it at
 * location as a child of this object. The schooling methods also parent a row of copies under the
 * leader, so the copies follow the leader's animated movement.
 */
using UnityEngine;
using System;

public class Ch4RFG : MonoBehaviour
{
	public int numberOfFish = 30;
	public bool terrainAnimals = true;
	
	//FishSwim
	public float speedOfFish = 5.0f;	
	public float directionChangeInterval = 1.0f;	
	public float maxHeadingChange = 30.0f;
	
	//Animation
	public float distanceFromObject = 10f;
	public float degreeOfChange = 75f;
	public float swimUp = 20.0f;
	
	//Old FIshSwim
	public float tanLine = 0.5f;
	
	//Ch 4 controller
	//Tank Side constant
	public float fishTankMinX = -100;
	public float fishTankMaxX = 100;
	public float fishTankMinZ = -100;
	public float fishTankMaxZ = 100;
	
	//Fish height
	public float fishHeightMax = 20;
	public float fishHeightMin = 43;
	public float stingrayHeaight = 40.5f;
	
	//Start position
	public float fishSpawnMaxX = 90;
	public float fishSpawnMinX = -90;
	public float fishSpawnMaxZ = 90;
	public float fishSpawnMinZ = -90;
	
	
	//Schooling fish numbers
	public float schoolOfFish  = 20;
	public float largeSchool = 35;
	
	//Prefab and location arrays
	public GameObject[] SchoolList;
	public GameObject[] LargeList;
	public GameObject[] SingleList;
	public GameObject[] SpecialList;
	public GameObject[] TerrainList;
	/// <summary>
	/// Spawn point shared with the spawn methods; Update sets it before each call.
	/// </summary>
	Vector3 location;
	
	//Spawn
	GameObject robot;
	Vector3 tank;
	int i;	
	float tankX;
	float tankZ;
	
	/// <summary>
	/// Assigned in the Inspector or looked up by the BrainCube name; spawning reads currentRobot
	/// from it.
	/// </summary>
	public ChallengeManager CM;
	float count;
	/// <summary>
	/// Guards the spawn batch so it runs on one frame only.
	/// </summary>
	bool bFishSpawned;

	void Awake()
	{
		if(!CM)
		{
			CM = GameObject.Find("BrainCube").GetComponent<ChallengeManager>();
		}
		count = 0;
		bFishSpawned = false;	
	}

	 void Update () 
	{		 
		// On a frame where CM is missing, only the lookup runs. Spawning happens on a frame where
		// CM is already set, which is the first Update if Awake found it.
		if(!CM)
		{
			CM = GameObject.Find("BrainCube").GetComponent<ChallengeManager>();
		}
		else
		{
			// Spawning
			if (!bFishSpawned)
			{
				// This is set before the loop, so a spawn that throws is not retried on later
				// frames.
				bFishSpawned = true;
				GameObject goRobot = CM.currentRobot;
				tank = goRobot.transform.position;
				tankX = goRobot.transform.localPosition.x;
				tankZ = goRobot.transform.localPosition.z;
				
				for (i = 0; i < numberOfFish; i++) 
				{
		            	// Integer Random.Range excludes its maximum, so Range(1, 2) yields 1. Each
		            	// creature starts one unit above the robot and one unit further along z.
		            	location = new Vector3 (
						goRobot.transform.position.x,
						goRobot.transform.position.y + UnityEngine.Random.Range(1, 2),
						goRobot.transform.position.z + UnityEngine.Random.Range(1, 2));
		          
					int randomFish;
		
					if(terrainAnimals)
					{
						// Range(0, 4) gives 0 to 3, one value for each spawn method below.
						randomFish = UnityEngine.Random.Range(0, 4);
					}
					else
					{
						randomFish = UnityEngine.Random.Range(0, 4);
					}
					
					if (randomFish == 0)
					{
						SchoolFish();
					}
					if (randomFish == 1)
					{
						LargeFish();
					}
					if (randomFish == 2)
					{
						SingleFish();
					}
					if (randomFish == 3)
					{
						SpecialFish();
					}
				}
			}
		}
	}		
	
	/// <summary>
	/// Makes one leader with FishAnimation plus schoolOfFish followers of the same prefab parented under
	/// it.
	/// </summary>
	void SchoolFish()
	{
		//Create the schooling fish prefab
		GameObject school = SchoolList[UnityEngine.Random.Range(0, SchoolList.Length)];
		GameObject spawnFish = Instantiate(school) as GameObject;
		
		spawnFish.AddComponent<FishAnimation>();
		//Set Spawn Position
		spawnFish.transform.position = location; 
		spawnFish.transform.rotation = Quaternion.identity;			
		spawnFish.transform.parent = transform; 
		
		for (int i = 1; i <= schoolOfFish; i++) 
		{
         GameObject aFish = Instantiate(school) as GameObject; 
         aFish.transform.parent = spawnFish.transform;
			aFish.transform.rotation = Quaternion.identity;
			// With the default schoolOfFish of 20, followers sit one unit apart along the leader's
			// local x, from 1 to 20. Each has a random local height between -5 and 5.
			aFish.transform.localPosition = new Vector3(i*1, UnityEngine.Random.Range(-5f, 5f),0);
		}
	}
	
	void LargeFish()
	{
		//Create the large schooling fish prefab
		GameObject largeSchool = LargeList[UnityEngine.Random.Range(0, LargeList.Length)];
		GameObject spawnFish = Instantiate(largeSchool) as GameObject;
		
		spawnFish.AddComponent<FishAnimation>();
		//Set Spawn Position
		spawnFish.transform.position = location;
		spawnFish.transform.rotation = Quaternion.identity;	
		spawnFish.transform.parent = transform;
		
		// Reads the largeSchool count field through this, because the local prefab variable has
		// the same name.
		for (int i=1 ; i <= this.largeSchool; i++) 
		{
         GameObject aFish = Instantiate(largeSchool) as GameObject;	
         aFish.transform.parent = spawnFish.transform;
			aFish.transform.rotation = Quaternion.identity;
			// Half-unit spacing along x: 35 followers span x from 0.5 to 17.5 beside the leader.
			aFish.transform.localPosition = new Vector3(i*0.5f, UnityEngine.Random.Range(-5f, 5f),0);
		}
	}
	
	void SingleFish()
	{
		//Create the single fish prefab
		GameObject singleFish = SingleList[UnityEngine.Random.Range(0, SingleList.Length)];
		GameObject spawnFish = Instantiate(singleFish) as GameObject;

		// A lone creature with no followers; its rotation is the one the prefab instantiates with.
		spawnFish.AddComponent<FishAnimation>();
		//Set Spawn Position
		spawnFish.transform.position = location;	
		spawnFish.transform.parent = transform;
	}
	
	void SpecialFish()
	{
		//Create the special fish prefab
		GameObject specialFish = SpecialList[UnityEngine.Random.Range(0, SpecialList.Length)];
		// Special prefabs get animation by name only. Instantiate adds "(Clone)" to the name, so
		// the checks compare against the prefab name plus that suffix. Any other special prefab is
		// spawned with no animation component.
		GameObject spawnFish = Instantiate(specialFish) as GameObject;

	//Set Spawn Position
		spawnFish.transform.position = location;
		spawnFish.transform.parent = transform; 
		
		string thisFishIs;
		thisFishIs = spawnFish.transform.name;

		if (thisFishIs == "p_jellyfishcluster(Clone)" || thisFishIs == "p_black_sea_nettle(Clone)")
		{
		// Both jellyfish variants use the jellyfish motion rather than FishAnimation.
		spawnFish.AddComponent<JellyFishAnimation>();
		}
		if (thisFishIs == "p_stingray(Clone)") //Allow Rotation
		{
    	spawnFish.AddComponent<FishAnimation>();
		}	
	}
}
