/*
 * Wraps a property name so that it serializes as a propname element inside each list item.
 */
using System.Xml.Serialization;

namespace RenriVel.Protocols.IceWarp.Classes;

public class PropName
{
    [XmlElement(ElementName = "propname")]
    public string PropertyName { get; set; }

    public PropName()
    {
    }

    public PropName(string value)
    {
        PropertyName = value;
    }

    /// <summary>
    /// Lets string arrays stand in for PropName arrays. A null string gives a PropName whose
    /// PropertyName is null.
    /// </summary>
    public static implicit operator PropName(string property)
    {
        return new PropName(property);
    }
}
