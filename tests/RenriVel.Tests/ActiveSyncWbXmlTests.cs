/*
 * Writes a small ActiveSync Sync request with WbXmlWriter over ActiveSyncCodePages, compares the
 * exact bytes, then reads the same stream back with WbXmlReader and checks the element names,
 * namespaces and texts. Elements written without a namespace come back in AirSync:, the namespace
 * of the first start element, as the read-back shows.
 */
using System.Xml;
using RenriVel.Protocols.AirSync.Protocol;
using WbXml;
using Xunit;

namespace RenriVel.Tests;

public class ActiveSyncWbXmlTests
{
    [Fact]
    public void A_sync_request_is_written_with_the_protocol_tokens_and_read_back()
    {
        var stream = new MemoryStream();
        using (var writer = new WbXmlWriter(stream, ActiveSyncCodePages.CodePages, false))
        {
            writer.WriteStartElement("Sync", "AirSync:");
            writer.WriteStartElement("Collections");
            writer.WriteStartElement("Collection");
            writer.WriteElementString("SyncKey", "0");
            writer.WriteElementString("CollectionId", "1");
            writer.WriteStartElement("ApplicationData");
            writer.WriteElementString("FileAs", "Contacts:", "Nova");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.Flush();
        }

        // Header, Sync, Collections, Collection, SyncKey "0", CollectionId "1", ApplicationData, then a switch to the
        // Contacts page for FileAs "Nova" and the four ends.
        Assert.Equal(new byte[] { 0x03, 0x01, 0x6A, 0x00, 0x45, 0x5C, 0x4F, 0x4B, 0x03, (byte)'0', 0x00, 0x01, 0x52, 0x03, (byte)'1', 0x00, 0x01,
            0x5D, 0x00, 0x01, 0x5E, 0x03, (byte)'N', (byte)'o', (byte)'v', (byte)'a', 0x00, 0x01, 0x01, 0x01, 0x01, 0x01 }, stream.ToArray());

        // The writer left the position at the end of the stream, so it is rewound here; reading
        // from the end would find nothing.
        stream.Position = 0;
        var reader = new WbXmlReader(stream, ActiveSyncCodePages.CodePages);
        var names = new List<string>();
        var texts = new List<string>();
        // Read visits every node, but only element and text nodes are collected, so end elements
        // add no entries.
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element) names.Add(reader.LocalName + "@" + reader.NamespaceURI);
            else if (reader.NodeType == XmlNodeType.Text) texts.Add(reader.Value);
        }
        // FileAs is the only element in another namespace, Contacts:, matching the namespace it
        // was written with.
        Assert.Equal(new[] { "Sync@AirSync:", "Collections@AirSync:", "Collection@AirSync:", "SyncKey@AirSync:", "CollectionId@AirSync:",
            "ApplicationData@AirSync:", "FileAs@Contacts:" }, names);
        Assert.Equal(new[] { "0", "1", "Nova" }, texts);
    }
}
