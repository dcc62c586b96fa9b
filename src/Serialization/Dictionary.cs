using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Serialization
{
    /// <summary>
    /// A dictionary that XmlSerializer reads and writes: one &lt;item&gt; per entry holding its
    /// &lt;key&gt; and &lt;value&gt;.
    /// </summary>
    public class Dictionary<TKey, TValue> : System.Collections.Generic.Dictionary<TKey, TValue>, IXmlSerializable
    {
        private static readonly XmlSerializer keySerializer = new XmlSerializer(typeof(TKey), new XmlRootAttribute("key"));
        private static readonly XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue), new XmlRootAttribute("value"));
        private static readonly XmlSerializerNamespaces noNamespaces = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });

        /// <summary>
        /// No schema.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the entries inside the element at <paramref name="reader"/>.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            bool empty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (empty) return;
            while (reader.MoveToContent() == XmlNodeType.Element)
            {
                reader.ReadStartElement("item");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                this[key] = value;
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes the entries into the element open at <paramref name="writer"/>.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            foreach (var entry in this)
            {
                writer.WriteStartElement("item");
                keySerializer.Serialize(writer, entry.Key, noNamespaces);
                valueSerializer.Serialize(writer, entry.Value, noNamespaces);
                writer.WriteEndElement();
            }
        }
    }
}
