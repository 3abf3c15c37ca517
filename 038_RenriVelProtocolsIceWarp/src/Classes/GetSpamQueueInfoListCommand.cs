/*
 * Builds the "getspamqueueinfolist" request for a session, with a fresh default parameter object
 * under commandparams.
 */
using System;
using System.Xml.Serialization;

namespace RenriVel.Protocols.IceWarp.Classes;

[XmlRoot(Namespace = "admin:iq:rpc")]
public class GetSpamQueueInfoListCommand : IceWarpAPICommand
{
    [XmlElement("commandparams")]
    public GetSpamQueueInfoListCommandParams CommandParams { get; set; } = null!;

    public GetSpamQueueInfoListCommand() : base("getspamqueueinfolist")
    {
    }

    public GetSpamQueueInfoListCommand(String sessionId) : this()
    {
        SessionId     = sessionId;
        CommandParams = new GetSpamQueueInfoListCommandParams();
    }
}
