/*
 * Populates the scene once at start with numberOfFish random spawns placed relative to the robot
 * that CM reports. Each spawn draws a random position within the configured x, height and z
 * ranges, then a random category picks a spawn method that clones a prefab from the matching array
 * and attaches a movement script. A school is a parent clone with child clones lined up along its
 * local x, a special fish gets a script chosen by its clone name, and terrain animals are placed
 * in a row ahead of the robot at growing spacing.
 */
using UnityEngine;

public class RandomFishGenerator : MonoBehaviour {
	
	public int numberOfFish = 30;
	public bool terrainAnimals = true;
	public float speedOfFish = 5f;
	public float directionChangeInterval = 1.0f;
	public float maxHeadingChange = 30;
	
	//changeable variables in the inspector tab of the obj fishTank
	public float distanceFromObject = 20f;
	public float degreeOfChange = 75f;
	public float swimUp = 20f;
	public float tanLine = 0.5f;
	public float fishTankMinX = -40.0f;
	public float fishTankMaxX = 40.0f;
	public float fishTankMinZ = -20.0f;
	public float fishTankMaxZ = 50.0f;
	public float fishSpawnMinZ = 0.0f;
	public float fishSpawnMaxZ = 10f;
	public float fishSpawnMaxX = 30.0f;
	public float fishSpawnMinX = -20.0f;
	public float fishHeightMax = 50f;
	public float fishHeightMin = 43f;
	public float stingrayHeaight = 40.5f;
	public float schoolOfFish = 20f;
	public float largeSchool = 35f;
	
	// Prefabs of the objects we instantiate into the game
	public GameObject[] SchoolList;
	public GameObject[] LargeList;
	public GameObject[] SingleList;
	public GameObject[] SpecialList;
	public GameObject[] TerrainList;
	
	public bool storm;
	
	//stores the location of the fish
	Vector3 location;
	
	//store the robot
	GameObject robot;
	
	//store the tank
	Vector3 tank;
	
	//for loop counter
	int i;
	
	//store the robot/tank's x and z values
	float tankX;
	float tankZ;
	
	//The checker that checks what challenge is active
	public ChallengeManager CM;
	
	//terrain count
	float count;
	
	void Awake () {
		if (!CM) {
			CM = GameObject.Find("BrainCube").GetComponent<ChallengeManager>();
		}
		
		count = 0f;
	}
	
	// Use this for initialization
	void Start()
	{
		//get the robot
		GameObject robot = CM.currentRobot;
		
		//store the x and z locations of the fish tank
		tank = robot.transform.position;
		// The x and z offsets start from the robot's local position, while terrain animals use its
		// world position stored in tank.
		tankX = robot.transform.localPosition.x;
		tankZ = robot.transform.localPosition.z;
		
		//run for how many fish you would like to spawn
		for(i = 0; i < numberOfFish; i++)
		{
			location = new Vector3(tankX + Random.Range(fishSpawnMinX, fishSpawnMaxX), Random.Range(fishHeightMin, fishHeightMax), tankZ + Random.Range(fishSpawnMinZ, fishSpawnMaxZ));
			
			//choose a random fish to spawn. The number in the end is the length of the fish list.
			//if terrain animals are off, then minue 1 to keep from getting an error (original was 5, terrain animals false then is 4)
			int fish;
			
			if(terrainAnimals)
			{
				// The integer overload excludes the upper bound, so this yields 0 to 4 with
				// terrain animals and 0 to 3 without, and TerrainFish is never reached when
				// terrainAnimals is false.
				fish = Random.Range(0, 5);
			}
			
			else
			{
				fish = Random.Range(0, 4);
			}
				
		//school fish are all the small school fish. They take one object and create over twenty more from it.
		//To change the speed and direction, change it in FishAnimation.cs.
			if(fish == 0)
			{
				SchoolFish();
			}
		
		//calls a large school of fish that follow other general directions as the school fish do.
			if(fish == 1)
			{
				LargeFish();
			}
			
		//single fish take a single fish and spawns it. The speed and direction of these fish can be changed also in FishAnimation.cs
			if(fish == 2)
			{
				SingleFish();
			}
			
		//these are the special fish, such as the jellyfish and the stingray
			if(fish == 3)
			{
				SpecialFish();
			}
			
		//these are the terrain animals placed along the robot's path
			if(fish == 4)
			{
				TerrainFish();
			}
		}
}






//this is where the scripts are located for the moving fish.

	// Spawn a school of fish
	void SchoolFish()
	{
		GameObject source = SchoolList[Random.Range(0,SchoolList.Length)];
		GameObject fishSchool =Instantiate(source) as GameObject;
		fishSchool.AddComponent<FishAnimation>();
		fishSchool.transform.localPosition = location;
		fishSchool.transform.rotation = Quaternion.identity;
		
		
		//creates more fish and constant distance from eachother to make it look like a school
		for( int x = 1; x <= schoolOfFish; x++)
		{
			GameObject fish = Instantiate(source) as GameObject;
			fish.transform.parent = fishSchool.transform;
			fish.transform.localRotation = Quaternion.identity;
			fish.transform.localPosition = new Vector3(x * 1, Random.Range(-5f, 5f), 0);
		}
	}
	
	//spawn a large school of fish
	void LargeFish()
	{
		GameObject source = LargeList[Random.Range(0,LargeList.Length)];
		GameObject fishSchool =Instantiate(source) as GameObject;
		fishSchool.AddComponent<FishAnimation>();
		fishSchool.transform.localPosition = location;
		fishSchool.transform.rotation = Quaternion.identity;
		
		
		//creates more fish and constant distance from eachother to make it look like a school
		for( int x = 1; x <= largeSchool; x++)
		{
			GameObject fish = Instantiate(source) as GameObject;
			fish.transform.parent = fishSchool.transform;
			fish.transform.localRotation = Quaternion.identity;
			fish.transform.localPosition = new Vector3(x * .5f, Random.Range(-5f, 5f), 0);
		}
	}
	
	
	//spawn a single fish
	void SingleFish()
	{
		GameObject source = SingleList[Random.Range(0,SingleList.Length)];
		GameObject singleFish =Instantiate(source) as GameObject;
		singleFish.AddComponent<FishAnimation>();
		// A freshly instantiated object has no parent, so setting position here matches the
		// localPosition used for schools.
		singleFish.transform.position = location;
	}
	
	//spawns the few fish that need the unqiue qualities
	void SpecialFish()
	{
		GameObject source = SpecialList[Random.Range(0, SpecialList.Length)];
		GameObject specialFish = Instantiate(source) as GameObject;
		specialFish.transform.position = location;
		
		
		// Instantiate appends "(Clone)" to the prefab name, so the checks below match prefab names
		// with that suffix; any other special prefab gets no movement script.
		string name = specialFish.transform.name;
		
		//adds the right script to the right fish
		if(name == "p_jellyfishcluster(Clone)" || name == "p_black_sea_nettle(Clone)")
		{
			specialFish.AddComponent<JellyFishAnimation>();
		}
		
		if(name == "p_stingray(Clone)")
		{
			specialFish.AddComponent<FishAnimation>();
		}
	}
	
	void TerrainFish()
	{
		// count rises with each terrain spawn, so successive animals sit 20, 40, 60 units ahead of
		// the robot on x, each placed 5 units to one side on z with an even chance of either side.
		float terrainSpacing = count * 20;
		GameObject source = TerrainList[Random.Range(0, TerrainList.Length)];
		GameObject terrainFish = Instantiate(source) as GameObject;
		terrainFish.AddComponent<TerrainAnimation>();
		
		if(Random.Range(0,2) == 1)
		{
			terrainFish.transform.position = tank + new Vector3(20 + terrainSpacing, 0 , 5);
		}
		
		else
		{
			terrainFish.transform.position = tank + new Vector3(20 + terrainSpacing, 0 , -5);
		}
		count++;
	}
}
