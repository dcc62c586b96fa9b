using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// An asset named by its resource path in a data file, e.g. &lt;model resource="Robots/Rover" /&gt;.
/// </summary>
public class ResourceReference
{
    /// <summary>
    /// Resource path of the asset.
    /// </summary>
    [XmlAttribute]
    public string resource;

    /// <summary>
    /// Loads the asset from the resources.
    /// </summary>
    public Object Load()
    {
        return Resources.Load(resource);
    }
}
