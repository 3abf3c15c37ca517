using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RenriVel.Protocols.Exchange;

/// <summary>
/// Represents the share config data.
/// </summary>
public class SharesConfiguration : IXmlSerializable
{
    /// <summary>
    /// Represents the list of delegators with their email and folders id.
    /// </summary>
    public List<ShareDelegator> Delegators { get; set; } = [];

    /// <summary>
    /// For XmlSerializer.
    /// </summary>
    public XmlSchema? GetSchema()
    {
        return null;
    }

    /// <summary>
    /// Reads from the XmlReader.
    /// </summary>
    /// <param name="reader">The XmlReader.</param>
    public void ReadXml(XmlReader reader)
    {
        // Clearing first makes a read replace the current delegators instead of appending to them.
        Delegators.Clear();

        reader.MoveToContent();

        // IsEmptyElement must be read before ReadStartElement moves past the element; a
        // self-closing <Shares/> has no end tag to consume.
        var isEmpty = reader.IsEmptyElement;
        reader.ReadStartElement("Shares"); // <Shares>

        if (!isEmpty)
        {
            // Read delegators
            while (reader.IsStartElement("Delegator"))
            {
                var delegator = new ShareDelegator();
                delegator.ReadXml(reader);
                Delegators.Add(delegator);
            }

            // Any element that is not a Delegator stops the loop, and ReadEndElement then throws
            // XmlException if it is not </Shares>.
            reader.ReadEndElement(); // </Shares>
        }
    }

    /// <summary>
    /// Writes to the XmlWriter.
    /// </summary>
    /// <param name="writer">The XmlWriter.</param>
    public void WriteXml(XmlWriter writer)
    {
        writer.WriteStartElement("Shares");

        foreach (ShareDelegator delegator in Delegators)
        {
            delegator.WriteXml(writer);
        }

        // The full end tag writes <Shares></Shares> even with no delegators, and ReadXml accepts
        // either form.
        writer.WriteFullEndElement();
    }

    /// <summary>
    /// Deserialize data to a SharesConfiguration instance.
    /// </summary>
    /// <param name="xmlData">The xml content.</param>
    public static SharesConfiguration Deserialize(byte[] xmlData)
    {
        // Null or empty input yields an empty configuration rather than an exception.
        if (xmlData == null || xmlData.Length == 0)
        {
            return new SharesConfiguration();
        }

        // Remove BOM if present
        string xmlString = Encoding.UTF8.GetString(xmlData).Trim('\uFEFF');

        try
        {
            using var stringReader = new StringReader(xmlString);
            using var reader = XmlReader.Create(stringReader);

            var config = new SharesConfiguration();

            reader.MoveToContent();

            // A root element other than Shares gives an empty configuration instead of a read
            // error.
            if (!reader.IsStartElement("Shares")) // <Shares>
            {
                return config;
            }

            config.ReadXml(reader);
            return config;
        }
        catch (XmlException)
        {
            // Malformed XML, return empty configuration
            return new SharesConfiguration();
        }
    }

    /// <summary>
    /// Serializes a SharesConfiguration instance to a byte array.
    /// </summary>
    public byte[] Serialize()
    {
        using var stream = new MemoryStream();
        var settings = new XmlWriterSettings
        {
            Indent = true,
            OmitXmlDeclaration = true
        };

        using (var writer = XmlWriter.Create(stream, settings))
        {
            WriteXml(writer);
        }

        // The stream is copied only after the writer is disposed, because disposal flushes the
        // buffered XML into it.
        return stream.ToArray();
    }
}
