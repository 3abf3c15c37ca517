/*
 * Carries the queue type and paging window, serialized as queuetype, offset and count XML
 * elements.
 */
using System.Xml.Serialization;

namespace RenriVel.Protocols.IceWarp.Classes;

public class GetSpamQueueInfoListCommandParams
{
    [XmlElement(ElementName = "queuetype")]
    public int QueueType { get; set; }

    [XmlElement(ElementName = "offset")]
    public int Offset { get; set; }

    /// <summary>
    /// Without an explicit value, each request asks for 500 entries.
    /// </summary>
    [XmlElement(ElementName = "count")]
    public int Count { get; set; } = 500;
}
