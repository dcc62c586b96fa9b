using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A level and its start points, read from the resource "Levels".
/// </summary>
[XmlType("level")]
public class LevelInfo
{
    /// <summary>
    /// The level played: "Atlantis Path".
    /// </summary>
    public static LevelInfo current = XmlResource.Load<List<LevelInfo>>("Levels", "levels").Find(l => l.name == "Atlantis Path");

    /// <summary>
    /// Where the robot starts; the level's first start point until one is chosen.
    /// </summary>
    public static StartPoint currentStartingPoint = current.startpoints[0];

    /// <summary>
    /// The level's name, as its scene's.
    /// </summary>
    [XmlAttribute]
    public string name;

    /// <summary>
    /// The places the robot can start from, first one first.
    /// </summary>
    [XmlArrayItem("startpoint")]
    public List<StartPoint> startpoints;
}
