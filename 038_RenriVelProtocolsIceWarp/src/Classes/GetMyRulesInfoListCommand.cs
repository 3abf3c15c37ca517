/*
 * Builds the "getmyrulesinfolist" request, which asks for the account's rule list.
 */
using System;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace RenriVel.Protocols.IceWarp.Classes;

[XmlRoot(Namespace = "admin:iq:rpc")]
public class GetMyRulesInfoListCommand : IceWarpAPICommand
{
    [XmlElement("commandparams")]
    public GetMyRulesInfoListCommandParams CommandParams { get; set; } = null!;

    public GetMyRulesInfoListCommand() : base("getmyrulesinfolist")
    {
    }

    public GetMyRulesInfoListCommand(String sessionId) : this()
    {
        SessionId     = sessionId;
        CommandParams = new GetMyRulesInfoListCommandParams();
    }
}

public class GetMyRulesInfoListCommandParams
{
    /// <summary>
    /// Defaults to Int32.MaxValue (2147483647). A command built with the session constructor
    /// therefore asks for as many rules as the count field can express.
    /// </summary>
    [XmlElement(ElementName = "count")]
    public Int32 Count { get; set; } = Int32.MaxValue;
}
