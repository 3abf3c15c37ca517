/*
 * Property value holding a single string in a val element, tagged with its class name.
 */
using System.Xml.Serialization;

namespace RenriVel.Protocols.IceWarp.Classes;

public class TPropertyString: PropertyValue
{
    [XmlElement(ElementName = "val")]
    public string Value { get; set; } = null!;

    [XmlElement(ElementName = "classname")]
    public string ClassName { get; set; } = "TPropertyString";
}
