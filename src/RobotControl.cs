using UnityEngine;

/// <summary>
/// Marks the root object of a robot; the level's triggers and the physics settings find the
/// robot by it.
/// </summary>
public class RobotControl : MonoBehaviour
{
}
