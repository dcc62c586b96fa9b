using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A controller platform and its ports, read from the resource "Platforms".
/// </summary>
[XmlType("platform")]
public class PlatformInfo
{
    /// <summary>
    /// All platforms.
    /// </summary>
    static List<PlatformInfo> platforms = XmlResource.Load<List<PlatformInfo>>("Platforms", "platforms");

    /// <summary>
    /// The platform the emulated controller runs (BinderData.PlatformType).
    /// </summary>
    public static PlatformInfo current
    {
        get { return platforms.Find(p => p.id == BinderData.PlatformType); }
    }

    /// <summary>
    /// The platform's type.
    /// </summary>
    [XmlAttribute]
    public TPlatformType id;

    /// <summary>
    /// The platform's ports.
    /// </summary>
    [XmlArrayItem("port")]
    public List<Port> ports;

    /// <summary>
    /// A port of the controller, linked to a binder channel.
    /// </summary>
    public class Port : NamedEntity
    {
        /// <summary>
        /// The port's name.
        /// </summary>
        [XmlAttribute]
        public string name { get; set; }

        /// <summary>
        /// Whether a motor or a sensor plugs in here.
        /// </summary>
        [XmlAttribute]
        public RobotInfo.Device.Type type;

        /// <summary>
        /// The binder channel of the port; negative when it has none.
        /// </summary>
        [XmlAttribute]
        public int binderChannel;
    }
}
