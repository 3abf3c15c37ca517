using System;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace RenriVel.Protocols.IceWarp.Classes;

/// <summary>
/// The numeric values are what go over the wire: Up sends movetype 0 and Down sends movetype 1.
/// </summary>
public enum MoveMyRuleDirection
{
    Up = 0,
    Down = 1,
}

[XmlRoot(Namespace = "admin:iq:rpc")]
public class MoveMyRuleCommand : IceWarpAPICommand
{
    [XmlElement("commandparams")]
    public MoveMyRuleCommandParams CommandParams { get; set; } = null!;

    public MoveMyRuleCommand() : base("movemyrule")
    {
    }

    public MoveMyRuleCommand(String sessionId, UInt64 id, MoveMyRuleDirection direction) : this()
    {
        SessionId     = sessionId;
        // The enum is cast to Int32, so the element holds a number rather than the member name. A
        // value outside the enum passes through unchanged.
        CommandParams = new MoveMyRuleCommandParams {RuleId = id, Direction = (Int32) direction};
    }
}

public class MoveMyRuleCommandParams
{
    [XmlElement(ElementName = "ruleid")]
    public UInt64 RuleId { get; set; }
    
    [XmlElement(ElementName = "movetype")]
    public Int32 Direction { get; set; }
}
