using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A driver control: the input axes that feed it.
/// </summary>
public class InputMapping
{
    /// <summary>
    /// The input axes.
    /// </summary>
    [XmlArrayItem("axis")]
    public List<Axis> axes;

    /// <summary>
    /// An input axis and the factor its value is multiplied by.
    /// </summary>
    public class Axis
    {
        /// <summary>
        /// The input axis name.
        /// </summary>
        [XmlAttribute]
        public string name;

        /// <summary>
        /// The factor; -1 reverses the axis.
        /// </summary>
        [XmlAttribute]
        public float scale = 1;

        /// <summary>
        /// The axis name.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }
}
