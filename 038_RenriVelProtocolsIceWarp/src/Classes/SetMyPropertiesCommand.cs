/*
 * Builds the "setmyproperties" request. Each Property pairs a PropName with a PropertyValue
 * subclass and is written as an item in propertyvaluelist. The concrete value type decides which
 * fields appear inside propertyval.
 */
using System.Xml.Serialization;

namespace RenriVel.Protocols.IceWarp.Classes;

[XmlRoot(Namespace = "admin:iq:rpc")]
public class SetMyPropertiesCommand : IceWarpAPICommand
{
    [XmlElement("commandparams")]
    public SetMyPropertiesCommandParams CommandParams { get; set; } = null!;

    public SetMyPropertiesCommand() : base("setmyproperties")
    {
    }

    public SetMyPropertiesCommand(string sessionId, Property[] properties) : this()
    {
        SessionId = sessionId;

        CommandParams = new SetMyPropertiesCommandParams
        {
            Properties = properties
        };
    }
}

public class SetMyPropertiesCommandParams
{
    [XmlArray("propertyvaluelist")]
    [XmlArrayItem("item")]
    public Property[] Properties { get; set; } = null!;
}

/// <summary>
/// One name/value pair: apiproperty holds a propname child, and propertyval holds the fields of
/// whichever PropertyValue subclass is assigned.
/// </summary>
public class Property
{
    [XmlElement(ElementName = "apiproperty")]
    public PropName ApiProperty { get; set; } = null!;

    [XmlElement(ElementName = "propertyval")]
    public PropertyValue PropertyValue { get; set; } = null!;
}

/// <summary>
/// Abstract, so a concrete value must be one of the three included subclasses. XmlSerializer then
/// marks propertyval with an xsi:type naming that subclass.
/// </summary>
[XmlInclude(typeof(TPropertyString))]
[XmlInclude(typeof(TAccountResponder))]
[XmlInclude(typeof(TAccountResponderMessage))]
public abstract class PropertyValue
{
}
