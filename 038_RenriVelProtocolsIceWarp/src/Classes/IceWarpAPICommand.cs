/*
 * Base shape of every request: each command serializes as a query element in the admin:iq:rpc
 * namespace that contains a commandname element, plus whatever elements a subclass adds.
 */
using System.Xml.Serialization;

namespace RenriVel.Protocols.IceWarp.Classes;

/// <summary>
/// The XmlInclude list lets an XmlSerializer built for this abstract type handle each listed
/// subclass. A new command type needs an entry here, or serializing it through the base type fails.
/// </summary>
[XmlRoot(ElementName = "query", Namespace = "admin:iq:rpc")]
[XmlInclude(typeof(GetServerPropertiesCommand))]
[XmlInclude(typeof(AuthenticateCommand))]
[XmlInclude(typeof(AuthenticateSSOCommand))]
[XmlInclude(typeof(GetMyPropertiesCommand))]
[XmlInclude(typeof(LogoutCommand))]
[XmlInclude(typeof(SetMyPropertiesCommand))]
[XmlInclude(typeof(GetMyRulesInfoListCommand))]
[XmlInclude(typeof(AddMyRuleCommand))]
[XmlInclude(typeof(EditMyRuleCommand))]
[XmlInclude(typeof(DeleteMyRuleCommand))]
[XmlInclude(typeof(MoveMyRuleCommand))]
[XmlInclude(typeof(GetSpamQueueInfoListCommand))]
[XmlInclude(typeof(DeleteSpamQueueInfoListCommand))]
[XmlInclude(typeof(AddSpamQueueInfoListCommand))]
public abstract class IceWarpAPICommand
{
    /// <summary>
    /// Held only on the object and never written into the serialized query.
    /// </summary>
    [XmlIgnore]
    public string SessionId { get; set; } = null!;

    [XmlElement("commandname")]
    public string CommandName { get; set; }
    
    /// <summary>
    /// Each subclass passes its fixed command name from its parameterless constructor, which
    /// XmlSerializer also needs.
    /// </summary>
    protected IceWarpAPICommand(string commandName)
    {
        CommandName = commandName;
    }
}
