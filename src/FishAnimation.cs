using UnityEngine;

/// <summary>
/// Makes a fish swim forward, turning to a new heading, at most maxHeadingChange degrees away
/// from the last one, every directionChangeInterval seconds.
/// </summary>
public class FishAnimation : MonoBehaviour
{
	/// <summary>
	/// Swimming speed in units per second.
	/// </summary>
	public float speed = 5f;

	/// <summary>
	/// Seconds between two changes of heading.
	/// </summary>
	public float directionChangeInterval = 1f;

	/// <summary>
	/// The largest change of heading in degrees.
	/// </summary>
	public float maxHeadingChange = 30f;

	private float heading;
	private float targetHeading;
	private float timeToChange;

	void Start()
	{
		// Each spawned fish picks its own heading, so they do not all swim one way.
		heading = Random.Range(0f, 360f);
		targetHeading = heading;
		timeToChange = directionChangeInterval;
	}

	void Update()
	{
		timeToChange -= Time.deltaTime;
		if (timeToChange <= 0) {
			timeToChange += directionChangeInterval;
			targetHeading = heading + Random.Range(-maxHeadingChange, maxHeadingChange);
		}
		// The turn takes one interval, so the fish reaches each heading before the next change.
		heading = Mathf.MoveTowardsAngle(heading, targetHeading, maxHeadingChange / directionChangeInterval * Time.deltaTime);
		transform.rotation = Quaternion.Euler(0, heading, 0);
		transform.position += transform.rotation * Vector3.forward * speed * Time.deltaTime;
	}
}
