using UnityEngine;

/// <summary>
/// A robot device with a position, such as a motor's shaft angle.
/// </summary>
public abstract class PositionedDevice : RobotDevice
{
	/// <summary>
	/// The device's current position.
	/// </summary>
	public abstract float Position {
		get;
	}
}
