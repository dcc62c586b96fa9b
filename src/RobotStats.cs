/*
 * Measures a robot model once, at construction. Mass and center of mass come from the loaded
 * prefab. Bounds come from a temporary copy placed at the origin with no rotation, so they are in
 * the model's own frame. Wheels are found by name in the prefab and sized from their colliders,
 * and the copy is destroyed at the end.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

/// Determines the robot's statistics automatically, such as mass,
/// wheel radius and bounds.
public class RobotStats
{
	public readonly RobotInfo info;
    public readonly float mass;
    public readonly Vector3 centerofmass;
    public readonly Bounds bounds;
    public readonly List<Wheel> wheels;

    public RobotStats(RobotInfo info) {
        this.info = info;
        var globalRobotModel = (GameObject) info.model.Load();
        var localRobotModel = (GameObject)Component.Instantiate(globalRobotModel);
        
		mass = globalRobotModel.rigidbody.mass;
		// Requires a RobotPhysicsTweaks component on the prefab.
		centerofmass = globalRobotModel.GetComponent<RobotPhysicsTweaks>().centerOfMass;
		// Reset so the bounds do not depend on the prefab's saved placement.
		localRobotModel.transform.position = Vector3.zero;
		localRobotModel.transform.rotation = Quaternion.identity;
		bounds = localRobotModel.CalculateBounds();
		Debug.Log(bounds);

		// Find wheels
        wheels = globalRobotModel
			.FindComponentsInDescendents<Transform>(g => g.name.ToLower().EndsWith(" wheel") || g.name.ToLower().Equals("wheel"))
            .Select(w => {
				// Wheel radius
				var radius = 0f;
				// The radius comes from a sphere collider first, then a capsule collider, then the
				// largest half-extent of any collider's bounding box.
				var sphere = w.FindComponentInDescendents<SphereCollider>();
				var capsule = w.FindComponentInDescendents<CapsuleCollider>();
				Collider collider;
				if (sphere != null) {
					radius = sphere.radius;
					collider = sphere;
				} else if (capsule != null) {
					radius = capsule.radius;
					collider = capsule;
				} else {
					collider = w.FindComponentInDescendents<Collider>();
					if (collider != null) {
						Vector3 size = collider.bounds.extents;
						radius = Mathf.Max(size.x, size.y, size.z);
						Debug.LogWarning("Using AABB to calculate radius for " + w.name + "(" + collider.name + ")");
					}
				}
				// A zero radius (no usable collider) drops the wheel from the list.
				if (Mathf.Approximately(radius, 0)) {
					Debug.LogWarning("Wheel " + w.name + " does not have appropriate collider attached");
					return (Wheel?)null;
				}
				// A sphere or capsule radius is local, so it is scaled by the collider's world Y
				// scale; the bounding box is already in world space.
				return new Wheel(w.name, sphere != null || capsule != null ? radius * collider.transform.lossyScale.y : radius);
            })
            .Where(w => w.HasValue)
            .Cast<Wheel>()
            .ToList();

        Component.Destroy(localRobotModel);
    }

	public struct Wheel {
		public readonly string name;
		public readonly float radius;
		
		public Wheel(string name, float radius) {
			this.name = name;
			this.radius = radius;
		}
	}
}
