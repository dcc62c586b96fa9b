/*
 * Contract for an entity with a name, serialised as an XML attribute.
 */
using UnityEngine;
using System.Xml.Serialization;

public interface NamedEntity
{
    [XmlAttribute]
    string name { get; }
}
