/*
 * Round-trips the mailbox settings payloads (automatic reply and forwarding) through their own
 * WriteXml and ReadXml. Write renders a payload as an indented fragment with no declaration. Read
 * positions a reader on the root element before the payload reads itself. Each test also reads XML
 * shaped the way the server sends it, with a different element order, letter case, extra elements
 * and comments.
 */
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using RenriVel.Protocols.GarviLix.Classes;
using Xunit;

namespace RenriVel.Tests;

public class ServerMailboxSettingsTests
{
    // As the MDaemon settings account splices the payload into its UpdateUser request.
    static string Write(IXmlSerializable payload)
    {
        using var text = new StringWriter();
        using (var writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
            payload.WriteXml(writer);
        return text.ToString();
    }

    static T Read<T>(string xml) where T : IXmlSerializable, new()
    {
        var payload = new T();
        using var reader = XmlReader.Create(new StringReader(xml));
        // MoveToContent skips anything before the root element, so ReadXml starts on the payload's
        // own element.
        reader.MoveToContent();
        payload.ReadXml(reader);
        return payload;
    }

    [Fact]
    public void AutomaticReplyGoesOutWithUtcDatesAndReadsBack()
    {
        var start = new DateTime(2026, 7, 1, 9, 30, 0, DateTimeKind.Local);
        var xml = Write(new AutoResponder { Enabled = true, Start = start, End = null, Response = "Away until July 14 & back" });

        Assert.Contains("<Enabled>yes</Enabled>", xml);
        // The expected text is built from start.ToUniversalTime(), so the check holds in any local
        // time zone. A local 09:30 goes out as UTC with a .000Z suffix.
        Assert.Contains($"<Start>{start.ToUniversalTime():yyyy-MM-dd'T'HH:mm:ss}.000Z</Start>", xml);
        // A null End goes out as the all-zero date, and it reads back as null.
        Assert.Contains("<End>0000-00-00T00:00:00.000Z</End>", xml);

        var read = Read<AutoResponder>(xml);
        Assert.True(read.Enabled);
        // Comparing the "s" forms checks the instant to the second without depending on the
        // DateTime's Kind.
        Assert.Equal(start.ToUniversalTime().ToString("s"), read.Start!.Value.ToString("s"));
        Assert.Null(read.End);
        Assert.Equal("Away until July 14 & back", read.Response);

        // The server's own order, letter case and extra elements.
        var server = Read<AutoResponder>("<AutoResponder>\n  <Response>Gone</Response>\n  <Mode>2</Mode>\n  <Enabled>NO</Enabled>\n  <Start>0000-00-00T00:00:00.000Z</Start>\n</AutoResponder>");
        // "NO" in capitals reads as false, the unknown Mode element is skipped, and the zero Start
        // reads as null.
        Assert.Equal((false, (DateTime?)null, "Gone"), (server.Enabled, server.Start, server.Response));
    }

    [Fact]
    public void ForwardingTargetsReadBackAndAnEmptyListStaysEmpty()
    {
        // The collection initializer adds to the Addresses list the payload already holds; the two
        // addresses read back in the same order.
        var xml = Write(new Forwarding { Enabled = true, RetainMail = true, Addresses = { "bob@example.org", "carol@example.org" } });
        var read = Read<Forwarding>(xml);
        Assert.Equal((true, true), (read.Enabled, read.RetainMail));
        Assert.Equal(new[] { "bob@example.org", "carol@example.org" }, read.Addresses);

        var none = Read<Forwarding>(Write(new Forwarding { Enabled = false }));
        Assert.Equal((false, false), (none.Enabled, none.RetainMail));
        Assert.Empty(none.Addresses);

        // The comment and whitespace inside Addresses are skipped, "Yes" reads as true, and Mode
        // is ignored.
        var server = Read<Forwarding>("<Forwarding><Addresses><!-- primary --><Address>dan@example.org</Address>\n  </Addresses><Mode>1</Mode><Enabled>Yes</Enabled></Forwarding>");
        Assert.True(server.Enabled);
        Assert.Equal(new[] { "dan@example.org" }, server.Addresses);
    }
}
