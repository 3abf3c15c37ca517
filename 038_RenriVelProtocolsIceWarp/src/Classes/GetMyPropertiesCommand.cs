/*
 * Builds the "getmyproperties" request, which lists the account property names whose values should
 * be returned.
 */
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace RenriVel.Protocols.IceWarp.Classes;

[XmlRoot(Namespace = "admin:iq:rpc")]
public class GetMyPropertiesCommand : IceWarpAPICommand
{
    [XmlElement("commandparams")]
    public GetMyPropertiesCommandParams CommandParams { get; set; } = null!;

    public GetMyPropertiesCommand() : base("getmyproperties")
    {
    }

    public GetMyPropertiesCommand(string sessionId, PropName[] propertyNames) : this()
    {
        SessionId = sessionId;

        CommandParams = new GetMyPropertiesCommandParams
        {
            PropertyNames = propertyNames
        };
    }
}

public class GetMyPropertiesCommandParams
{
    /// <summary>
    /// Writes an accountpropertylist element with one item per name, each holding a propname child.
    /// For example, two names produce two item elements in array order.
    /// </summary>
    [XmlArray("accountpropertylist")]
    [XmlArrayItem("item")]
    public PropName[] PropertyNames { get; set; } = null!;
}
