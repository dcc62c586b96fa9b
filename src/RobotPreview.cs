using System.Linq;
using UnityEngine;

/// <summary>
/// Shows the current robot in the main menu; with showPorts, also each of its motors and sensors
/// with the port it connects to on the current platform.
/// </summary>
public class RobotPreview : MonoBehaviour
{
	/// <summary>
	/// Whether the motors and sensors are listed with their ports (MainGUI sets it while its robot
	/// window is open).
	/// </summary>
	public bool showPorts;

	/// <summary>
	/// Where the preview is drawn.
	/// </summary>
	public Rect previewRect;

	void OnGUI()
	{
		RobotInfo robot = RobotInfo.current;
		GUILayout.BeginArea(previewRect);
		GUILayout.Label(robot.name);
		if (showPorts) {
			foreach (RobotInfo.Motor motor in robot.motors) {
				GUILayout.Label("MOTOR " + motor.name + ": " + PortOf(motor));
			}
			foreach (RobotInfo.Sensor sensor in robot.sensors) {
				GUILayout.Label("SENSOR " + sensor.name + ": " + PortOf(sensor));
			}
		}
		GUILayout.EndArea();
	}

	/// <summary>
	/// The port of the device on the current platform, or "none" where it has no connection there.
	/// </summary>
	private string PortOf(RobotInfo.Device device)
	{
		RobotInfo.Device.Connection connection = device.connections
			.FirstOrDefault(c => c.platform == PlatformInfo.current.id);
		return connection != null ? connection.port : "none";
	}
}
