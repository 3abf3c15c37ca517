/*
 * Builds the "getserverproperties" request. It has the same shape as the account property query,
 * but the names go in a serverpropertylist element.
 */
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace RenriVel.Protocols.IceWarp.Classes;

[XmlRoot(Namespace = "admin:iq:rpc")]
public class GetServerPropertiesCommand : IceWarpAPICommand
{
    [XmlElement("commandparams")]
    public GetServerPropertiesCommandParams CommandParams { get; set; } = null!;

    public GetServerPropertiesCommand() : base("getserverproperties")
    {
    }

    /// <summary>
    /// Each name ends up as an item element holding a propname child. Because PropName converts
    /// implicitly, callers can pass names as plain strings in a PropName[] initializer.
    /// </summary>
    public GetServerPropertiesCommand(string sessionId, PropName[] propertyNames) : this()
    {
        SessionId = sessionId;

        CommandParams = new GetServerPropertiesCommandParams
        {
            PropertyNames = propertyNames
        };
    }
}

public class GetServerPropertiesCommandParams
{
    [XmlArray("serverpropertylist")]
    [XmlArrayItem("item")]
    public PropName[] PropertyNames { get; set; } = null!;
}
