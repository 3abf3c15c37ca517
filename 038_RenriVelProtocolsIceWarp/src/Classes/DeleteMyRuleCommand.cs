/*
 * Builds the "deletemyrule" request, which names the rule to remove by its numeric id inside
 * commandparams.
 */
using System;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace RenriVel.Protocols.IceWarp.Classes;

[XmlRoot(Namespace = "admin:iq:rpc")]
public class DeleteMyRuleCommand : IceWarpAPICommand
{
    [XmlElement("commandparams")]
    public DeleteMyRuleCommandParams CommandParams { get; set; } = null!;

    public DeleteMyRuleCommand() : base("deletemyrule")
    {
    }

    /// <summary>
    /// The id is written as a ruleid element. It is the same UInt64 value that TRulesInfoList
    /// carries in its own ruleid.
    /// </summary>
    public DeleteMyRuleCommand(String sessionId, UInt64 id) : this()
    {
        SessionId     = sessionId;
        CommandParams = new DeleteMyRuleCommandParams {RuleId = id};
    }
}

public class DeleteMyRuleCommandParams
{
    [XmlElement(ElementName = "ruleid")]
    public UInt64 RuleId { get; set; }
}
