using UnityEngine;

/// <summary>
/// Base of a robot's parts that connect to a port of the controller: its motors and sensors.
/// </summary>
public abstract class RobotDevice : MonoBehaviour
{
}
