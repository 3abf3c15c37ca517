/*
 * Builds the "deletespamqueueitem" request, which identifies one queued item by its string id
 * inside commandparams.
 */
using System;
using System.Xml.Serialization;

namespace RenriVel.Protocols.IceWarp.Classes;

[XmlRoot(Namespace = "admin:iq:rpc")]
public class DeleteSpamQueueInfoListCommand : IceWarpAPICommand
{
    [XmlElement("commandparams")]
    public DeleteSpamQueueInfoListCommandParams CommandParams { get; set; } = null!;

    public DeleteSpamQueueInfoListCommand() : base("deletespamqueueitem")
    {
    }

    public DeleteSpamQueueInfoListCommand(String sessionId, String itemId) : this()
    {
        SessionId     = sessionId;
        CommandParams = new DeleteSpamQueueInfoListCommandParams
        {
            ItemId = itemId
        };
    }
}

public class DeleteSpamQueueInfoListCommandParams
{
    /// <summary>
    /// Defaults to an empty string rather than null. A parameter object built without the
    /// constructor therefore still writes an itemid element instead of dropping it.
    /// </summary>
    [XmlElement(ElementName = "itemid")]
    public String ItemId { get; set; } = String.Empty;
}
