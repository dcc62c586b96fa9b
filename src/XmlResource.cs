using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads the game's data classes from the XML text resources under Resources.
/// </summary>
public static class XmlResource
{
    /// <summary>
    /// Reads the text resource at path as a T whose XML root element is named root.
    /// </summary>
    public static T Load<T>(string path, string root)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        XmlSerializer serializer = new XmlSerializer(typeof(T), new XmlRootAttribute(root));
        using (StringReader reader = new StringReader(asset.text))
        {
            return (T)serializer.Deserialize(reader);
        }
    }
}
