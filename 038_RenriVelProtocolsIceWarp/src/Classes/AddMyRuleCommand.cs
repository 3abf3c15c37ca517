/*
 * Models the "addmyrule" request: a query element with the command name and a commandparams
 * element that wraps one rule under rulesettings. The session constructor chains to the
 * parameterless one, so the command name is set before the session and rule are filled in.
 */
using System;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace RenriVel.Protocols.IceWarp.Classes;

[XmlRoot(Namespace = "admin:iq:rpc")]
public class AddMyRuleCommand : IceWarpAPICommand
{
    [XmlElement("commandparams")]
    public AddMyRuleCommandParams CommandParams { get; set; } = null!;

    public AddMyRuleCommand() : base("addmyrule")
    {
    }

    public AddMyRuleCommand(String sessionId, TRulesInfoList rule) : this()
    {
        SessionId     = sessionId;
        CommandParams = new AddMyRuleCommandParams {RuleSettings = rule};
    }
}

public class AddMyRuleCommandParams
{
    [XmlElement(ElementName = "rulesettings")]
    public TRulesInfoList RuleSettings { get; set; } = null!;
}
