/*
 * Builds the "editmyrule" request, which sends a full rule definition together with the id of the
 * rule to replace.
 */
using System;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace RenriVel.Protocols.IceWarp.Classes;

[XmlRoot(Namespace = "admin:iq:rpc")]
public class EditMyRuleCommand : IceWarpAPICommand
{
    [XmlElement("commandparams")]
    public EditMyRuleCommandParams CommandParams { get; set; } = null!;

    public EditMyRuleCommand() : base("editmyrule")
    {
    }

    public EditMyRuleCommand(String sessionId, TRulesInfoList rule) : this()
    {
        SessionId     = sessionId;
        // The rule id is sent twice: once inside rulesettings and once as a separate ruleid
        // element, and both copies come from the same rule. A null rule throws
        // NullReferenceException at this point.
        CommandParams = new EditMyRuleCommandParams
        {
            RuleSettings = rule,
            RuleId       = rule.RuleId
        };
    }
}

public class EditMyRuleCommandParams
{
    [XmlElement(ElementName = "rulesettings")]
    public TRulesInfoList RuleSettings { get; set; } = null!;

    [XmlElement(ElementName = "ruleid")]
    public UInt64 RuleId { get; set; }
}
