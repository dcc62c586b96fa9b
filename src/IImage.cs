using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// An image named by its resource path in a data file, e.g. &lt;icon resource="BadgeIcons/..." /&gt;.
/// </summary>
public class IImage
{
    /// <summary>
    /// Resource path of the image.
    /// </summary>
    [XmlAttribute]
    public string resource;

    /// <summary>
    /// Loads the image from the resources.
    /// </summary>
    public Texture2D GetImage()
    {
        return Resources.Load<Texture2D>(resource);
    }
}
