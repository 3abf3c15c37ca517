/*
 * Property value carrying an auto-responder's subject and body text, tagged with its own class
 * name element.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace RenriVel.Protocols.IceWarp.Classes;

public class TAccountResponderMessage : PropertyValue
{
    [XmlElement(ElementName = "classname")]
    public string ClassName { get; set; } = "TAccountResponderMessage";

    [XmlElement(ElementName = "subject")]
    public string Subject { get; set; } = null!;

    [XmlElement(ElementName = "text")]
    public string Text { get; set; } = null!;    
}
