using UnityEngine;

/// <summary>
/// An image named by its resource path in a data file, e.g. &lt;icon resource="BadgeIcons/..." /&gt;.
/// </summary>
public class IImage : ResourceReference
{
    /// <summary>
    /// Loads the image from the resources.
    /// </summary>
    public Texture2D GetImage()
    {
        return Load() as Texture2D;
    }
}
