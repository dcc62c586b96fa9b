using UnityEngine;

/// <summary>
/// A sensor that casts a fan of rays over its beam around its forward direction and reads what
/// they hit.
/// </summary>
public abstract class ProximitySensor : RobotSensor
{
	/// <summary>
	/// The range of the rays in metres.
	/// </summary>
	public float maxDistance;

	/// <summary>
	/// The width of the beam in degrees.
	/// </summary>
	public float beamWidth;

	/// <summary>
	/// The number of rays cast over the beam.
	/// </summary>
	public int numRays;

	/// <summary>
	/// Casts the rays, spread evenly from one edge of the beam to the other around the sensor's
	/// up axis, and gives one hit per ray. A ray that hits nothing within maxDistance gives a hit
	/// with no collider.
	/// </summary>
	public RaycastHit[] GetReading()
	{
		RaycastHit[] hits = new RaycastHit[numRays];
		for (int i = 0; i < numRays; i++) {
			// The rays sit at the centres of numRays equal slices of the beam, so a single ray
			// points straight ahead.
			float angle = beamWidth * ((i + 0.5f) / numRays - 0.5f);
			Vector3 direction = transform.rotation * Quaternion.AngleAxis(angle, Vector3.up) * Vector3.forward;
			// A miss leaves the hit empty, with no collider.
			Physics.Raycast(transform.position, direction, out hits[i], maxDistance);
		}
		return hits;
	}
}
