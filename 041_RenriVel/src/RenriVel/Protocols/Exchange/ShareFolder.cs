using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RenriVel.Protocols.Exchange;

/// <summary>
/// Represents the share config data for a folder.
/// </summary>
public class ShareFolder : IXmlSerializable
{
    /// <summary>
    /// The folder id.
    /// </summary>
    public string Id { get; set; } = string.Empty;

    /// <summary>
    /// Gets a value stating if the folder specified is attached to the same account
    /// as the delegate.
    /// </summary>
    public bool Attached { get; set; }

    /// <summary>
    /// For XmlSerializer.
    /// </summary>
    public XmlSchema? GetSchema()
    {
        return null;
    }

    /// <summary>
    /// Reads from the node.
    /// </summary>
    /// <param name="reader">The XmlReader.</param>
    public void ReadXml(XmlReader reader)
    {
        Id = reader.GetAttribute("Id") ?? string.Empty;
        // A missing or unparsable value reads as false; "True" and "true" both parse as true.
        Attached = bool.TryParse(reader.GetAttribute("Attached"), out bool output) && output;

        // Both a self-closing and an open-close Folder are accepted; either branch leaves the
        // reader just past the element.
        if (reader.IsEmptyElement)
        {
            reader.Read();
        }
        else
        {
            reader.ReadStartElement("Folder"); // <Folder>
            // Content inside a Folder makes this throw XmlException, which Deserialize turns into
            // an empty configuration.
            reader.ReadEndElement(); // </Folder>
        }
    }

    /// <summary>
    /// Writes to the node.
    /// </summary>
    /// <param name="writer">The XmlWriter.</param>
    public void WriteXml(XmlWriter writer)
    {
        writer.WriteStartElement("Folder");
        writer.WriteAttributeString("Id", Id);
        writer.WriteAttributeString("Attached", Attached ? "true" : "false");
        writer.WriteEndElement();
    }
}
