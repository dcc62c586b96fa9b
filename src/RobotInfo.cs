using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A robot the player can choose, read from the resource "Robots": its model and how its motors and
/// sensors connect to each platform's ports.
/// </summary>
[XmlType("robot")]
public class RobotInfo : NamedEntity
{
    /// <summary>
    /// All robots.
    /// </summary>
    public static List<RobotInfo> List = XmlResource.Load<List<RobotInfo>>("Robots", "robots");

    /// <summary>
    /// The chosen robot; the first robot until one is chosen.
    /// </summary>
    public static RobotInfo current = List[0];

    /// <summary>
    /// The robot's name.
    /// </summary>
    [XmlAttribute]
    public string name { get; set; }

    /// <summary>
    /// The robot's prefab.
    /// </summary>
    public ResourceReference model;

    /// <summary>
    /// The robot's motors.
    /// </summary>
    [XmlArrayItem("motor")]
    public List<Motor> motors;

    /// <summary>
    /// The robot's sensors.
    /// </summary>
    [XmlArrayItem("sensor")]
    public List<Sensor> sensors;

    /// <summary>
    /// Settings for playing a level with this robot.
    /// </summary>
    public LevelSettings levelsettings;

    /// <summary>
    /// A motor or sensor of the robot, named as its object in the prefab.
    /// </summary>
    public abstract class Device : NamedEntity
    {
        /// <summary>
        /// The device's name.
        /// </summary>
        [XmlAttribute]
        public string name { get; set; }

        /// <summary>
        /// The port the device is plugged into on each platform.
        /// </summary>
        [XmlArrayItem("connection")]
        public List<Connection> connections;

        /// <summary>
        /// The port of a device on one platform.
        /// </summary>
        public class Connection
        {
            /// <summary>
            /// The platform.
            /// </summary>
            [XmlAttribute]
            public TPlatformType platform;

            /// <summary>
            /// The name of the platform's port.
            /// </summary>
            [XmlAttribute]
            public string port;
        }

        /// <summary>
        /// Kinds of device, and of port.
        /// </summary>
        public enum Type { motor, sensor }
    }

    /// <summary>
    /// A motor of the robot.
    /// </summary>
    public class Motor : Device {}

    /// <summary>
    /// A sensor of the robot.
    /// </summary>
    public class Sensor : Device {}

    /// <summary>
    /// Settings for playing a level with the robot.
    /// </summary>
    public class LevelSettings
    {
        /// <summary>
        /// The input axes that drive the robot.
        /// </summary>
        [XmlArrayItem("mapping")]
        public List<InputMapping> driverControls;
    }
}
