using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RenriVel.Protocols.Exchange;

/// <summary>
/// Represents the share config data for a delegator.
/// </summary>
public class ShareDelegator : IXmlSerializable
{
    /// <summary>
    /// The delegator email address.
    /// </summary>
    public string Email { get; set; } = string.Empty;

    /// <summary>
    /// List of folder ids that has been shared with the delegator.
    /// </summary>
    public List<ShareFolder> Folders { get; set; } = [];

    /// <summary>
    /// For XmlSerializer.
    /// </summary>
    public XmlSchema? GetSchema()
    {
        return null;
    }

    /// <summary>
    /// Reads from the delegator node.
    /// </summary>
    /// <param name="reader">The XmlReader.</param>
    public void ReadXml(XmlReader reader)
    {
        // Clearing first makes a reread replace the folders rather than append to them.
        Folders.Clear();

        // A missing Email attribute becomes an empty string, never null.
        Email = reader.GetAttribute("Email") ?? string.Empty;

        // The empty flag must be taken before ReadStartElement, since a self-closing <Delegator/>
        // has no end tag to read.
        var isEmpty = reader.IsEmptyElement;
        reader.ReadStartElement("Delegator"); // <Delegator>

        if (!isEmpty)
        {
            while (reader.IsStartElement("Folder"))
            {
                var folder = new ShareFolder();
                folder.ReadXml(reader);
                Folders.Add(folder);
            }

            // The loop stops at the first non-Folder element, so anything other than </Delegator>
            // there throws XmlException.
            reader.ReadEndElement(); // </Delegator>
        }
    }

    /// <summary>
    /// Writes to the delegator node.
    /// </summary>
    /// <param name="writer">The XmlWriter.</param>
    public void WriteXml(XmlWriter writer)
    {
        writer.WriteStartElement("Delegator");
        writer.WriteAttributeString("Email", Email);

        foreach (ShareFolder folder in Folders)
        {
            folder.WriteXml(writer);
        }

        writer.WriteFullEndElement();
    }
}
