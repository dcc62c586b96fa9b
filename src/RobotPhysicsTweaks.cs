using UnityEngine;
using System.Linq;

/// Centralized settings for adjusting various aspects of robot physics
/// from the editor watch window.
///
/// This should go on each individual robot prefab.
[RequireComponent(typeof(Rigidbody))]
public class RobotPhysicsTweaks : MonoBehaviour
{
    /// <summary>
    /// This is in the robot's local space and applied to the Rigidbody in Awake.
    /// </summary>
    public Vector3 centerOfMass;

    private void Reset() {
        // Set center of mass
        var bounds = GetComponent<RobotControl>().CalculateBounds();
        // The default is the centre of the robot's bounds, converted from world space to local
        // space.
        centerOfMass = transform.InverseTransformPoint(bounds.center);
    }

    private void Awake() {
        Debug.Log("RobotPhysicsTweaks active on " + gameObject.name);

        // Set center of mass
        rigidbody.centerOfMass = centerOfMass;
    }

    private void OnDrawGizmosSelected() {
        if (enabled) {
            Gizmos.color = Color.yellow;
            Gizmos.DrawCube(
                transform.position
                    + transform.TransformDirection(Application.isPlaying
                        ? rigidbody.centerOfMass : centerOfMass),
                Vector3.one * 0.02f);
        }
    }
}
