/*
 * Builds the "addspamqueueitem" request, which wraps exactly one spam-queue item under
 * commandparams/info.
 */
using System;
using System.Xml.Serialization;

namespace RenriVel.Protocols.IceWarp.Classes;

[XmlRoot(Namespace = "admin:iq:rpc")]
public class AddSpamQueueInfoListCommand : IceWarpAPICommand
{
    [XmlElement("commandparams")]
    public AddSpamQueueInfoListCommandParams CommandParams { get; set; } = null!;

    public AddSpamQueueInfoListCommand() : base("addspamqueueitem")
    {
    }

    /// <summary>
    /// Chaining to this() sets the command name first. The session identifier is kept on the
    /// object, but the base class marks it ignored, so it never appears in the XML.
    /// </summary>
    public AddSpamQueueInfoListCommand(
        String         sessionId,
        TSpamQueueItemInfo info): this()
    {
        SessionId     = sessionId;
        CommandParams = new AddSpamQueueInfoListCommandParams()
        {
            Info = info,
        };
    }
}

public class AddSpamQueueInfoListCommandParams
{
    [XmlElement(ElementName = "info")]
    public TSpamQueueItemInfo Info { get; set; } = null!;
}
