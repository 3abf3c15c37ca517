/*
 * One spam-queue entry, written as an item element. Every field, including the date, is kept as
 * raw text with no parsing.
 */
using System;
using System.Xml.Serialization;

namespace RenriVel.Protocols.IceWarp.Classes;

[XmlRoot(ElementName = "item")]
public class TSpamQueueItemInfo
{
    /// <summary>
    /// Defaults to an empty string, unlike the other fields, so an itemid element is written even
    /// when the id is unset.
    /// </summary>
    [XmlElement(ElementName = "itemid")]
    public String ItemId { get; set; } = String.Empty;

    [XmlElement(ElementName = "sender")]
    public String Sender { get; set; } = null!;

    [XmlElement(ElementName = "date")]
    public String Date { get; set; }

    [XmlElement(ElementName = "owner")]
    public String Owner { get; set; } = null!;

    [XmlElement(ElementName = "domain")]
    public String Domain { get; set; } = null!;

    [XmlElement(ElementName = "subject")]
    public String Subject { get; set; } = null!;

    [XmlElement(ElementName = "queuetype")]
    public String QueueType { get; set; } = null!;

    [XmlElement(ElementName = "folder")]
    public String Folder { get; set; } = null!;
}
