using UnityEngine;

/// <summary>
/// A place in a level where the robot can start.
/// </summary>
public class StartPoint
{
    /// <summary>
    /// The robot's position.
    /// </summary>
    public Vector3 position;

    /// <summary>
    /// The robot's rotation, as Euler angles in degrees.
    /// </summary>
    public Vector3 rotation;
}
