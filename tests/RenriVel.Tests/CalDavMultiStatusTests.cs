/*
 * Sends PROPFIND requests built by PropfindCommand to a loopback HTTP server and reads canned
 * replies into a MultiStatusResponse. Propfind makes three calls: Prepare on a blank request
 * message, a plain HttpClient send, and CreateResponse. It checks the request line, the Depth
 * header and the requested properties before returning the parsed result. The tests cover a 207
 * reply with prefixed namespaces, a refused request, two malformed bodies, and a reply in the
 * default namespace.
 */
using System.Net;
using System.Net.Http;
using System.Xml;
using RenriVel.Protocols.CalDav.ProtocolCommands;
using Xunit;

namespace RenriVel.Tests;

// Job C2: a PROPFIND is sent as the Connector sends it (Prepare, SendAsync, CreateResponse) and the 207 multistatus
// reply is read into items keyed by absolute URI, with etags, properties, propstat statuses and the sync token.
public class CalDavMultiStatusTests
{
    static MultiStatusResponse Propfind(string reply, bool fetchNamespaces = false)
    {
        using var server = new LoopbackHttp(reply);
        // Depth 1 asks for the collection and its direct members, and getetag and displayname are
        // the only properties requested.
        var command = new PropfindCommand(new Uri(server.Root, "cal/"), 1,
            new PropertyDefinition("DAV:", "getetag"), new PropertyDefinition("DAV:", "displayname")) { FetchNamespaces = fetchNamespaces };
        var message = new HttpRequestMessage { RequestUri = command.Uri };
        command.Prepare(message);
        using var client = new HttpClient();
        // GetResult blocks on the send, because these tests and CreateResponse are synchronous.
        var response = client.SendAsync(message).GetAwaiter().GetResult();
        var result = (MultiStatusResponse)command.CreateResponse(response, CancellationToken.None);
        // Requests[0] is the raw text the server received, so the method, header and XML body are
        // checked as they were sent.
        Assert.StartsWith("PROPFIND /cal/ HTTP/1.1", server.Requests[0]);
        Assert.Contains("Depth: 1", server.Requests[0]);
        Assert.Contains("<D:getetag", server.Requests[0]);
        return result;
    }

    /// <summary>
    /// The collection has an absolute href and the item a relative one. The item's displayname
    /// comes back in a second propstat with 404, and the sync token sits at the end of the
    /// multistatus.
    /// </summary>
    const string Body =
        "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<D:multistatus xmlns:D=\"DAV:\" xmlns:C=\"urn:ietf:params:xml:ns:caldav\">" +
        "<D:response><D:href>/cal/</D:href><D:propstat><D:prop><D:displayname>Work</D:displayname>" +
        "<D:resourcetype><D:collection/><C:calendar/></D:resourcetype></D:prop><D:status>HTTP/1.1 200 OK</D:status></D:propstat></D:response>" +
        "<D:response><D:href>a.ics</D:href><D:propstat><D:prop><D:getetag>\"e1\"</D:getetag></D:prop>" +
        "<D:status>HTTP/1.1 200 OK</D:status></D:propstat><D:propstat><D:prop><D:displayname/></D:prop>" +
        "<D:status>HTTP/1.1 404 Not Found</D:status></D:propstat></D:response>" +
        "<D:sync-token>http://example.org/sync/7</D:sync-token></D:multistatus>";

    [Fact]
    public void PropfindReplyIsReadIntoItems()
    {
        // FetchNamespaces makes the response record the prefixes declared in the body, so D maps
        // to DAV:.
        using var response = Propfind(LoopbackHttp.Reply("207 Multi-Status", "application/xml; charset=utf-8", Body), true);

        Assert.True(response.Success);
        Assert.Equal("DAV:", response.Namespaces["D"]);
        Assert.Equal("http://example.org/sync/7", response.SyncToken);
        var root = response.ResponseUri.GetLeftPart(UriPartial.Authority);
        var collection = response.Items.Values.Single(i => i.Uri.OriginalString == "/cal/");
        Assert.Equal("Work", collection.Properties["displayname"].Value);
        Assert.Contains("calendar", collection.Properties["resourcetype"].Value);
        Assert.Equal(HttpStatusCode.OK, collection.Properties["displayname"].PropertyStatus.Status);

        // The relative href a.ics is resolved against the request URI ending in /cal/. The
        // resulting key ends in /cal/a.ics and starts with the server's scheme and authority.
        var item = response.Items.Single(p => p.Key.EndsWith("/cal/a.ics")).Value;
        Assert.StartsWith(root, response.Items.Single(p => p.Key.EndsWith("/cal/a.ics")).Key);
        Assert.Equal("\"e1\"", item.Etag);
        // A property reported under 404 is still present in Properties, with an empty value and
        // the 404 status.
        Assert.Equal("", item.Properties["displayname"].Value);
        Assert.Equal(HttpStatusCode.NotFound, item.Properties["displayname"].PropertyStatus.Status);
    }

    [Fact]
    public void OtherStatusesAndBrokenBodiesAreNotTakenForItems()
    {
        // A 403 is not read as a multistatus. Success is false, the status and the plain body are
        // kept, and there are no items.
        using (var denied = Propfind(LoopbackHttp.Reply("403 Forbidden", "text/plain", "no access")))
        {
            Assert.False(denied.Success);
            Assert.Equal(HttpStatusCode.Forbidden, denied.StatusCode);
            Assert.Equal("no access", denied.StatusAdditionalMessage);
            Assert.Empty(denied.Items);
        }

        // An unclosed response element makes the XML reader throw XmlException out of
        // CreateResponse.
        var broken = Assert.Throws<XmlException>(() => Propfind(LoopbackHttp.Reply("207 Multi-Status", "text/xml",
            "<D:multistatus xmlns:D=\"DAV:\"><D:response><D:href>/x</D:href></D:multistatus>")));
        Assert.NotNull(broken);

        // A response with a status but no href throws FormatException, so no item without a URI is
        // produced.
        Assert.Throws<FormatException>(() => Propfind(LoopbackHttp.Reply("207 Multi-Status", "text/xml",
            "<D:multistatus xmlns:D=\"DAV:\"><D:response><D:status>HTTP/1.1 200 OK</D:status></D:response></D:multistatus>")));
    }

    // Radicale (Debian) answers in the default namespace, with an empty resourcetype for an item: the item sync takes
    // the .ics as an item with its etag (kept in Etag, not among the properties), and the calendar as a collection.
    [Fact]
    public void RadicaleItemListingNamesTheItemAndItsEtag()
    {
        const string reply = "<?xml version='1.0' encoding='utf-8'?>\n<multistatus xmlns=\"DAV:\" xmlns:C=\"urn:ietf:params:xml:ns:caldav\">" +
            "<response><href>/cal/</href><propstat><prop><getetag>\"c1\"</getetag><resourcetype><C:calendar /><collection /></resourcetype></prop>" +
            "<status>HTTP/1.1 200 OK</status></propstat></response><response><href>/cal/srv1.ics</href><propstat><prop><getetag>\"e9\"</getetag>" +
            "<resourcetype /></prop><status>HTTP/1.1 200 OK</status></propstat></response></multistatus>";
        using var response = Propfind(LoopbackHttp.Reply("207 Multi-Status", "text/xml; charset=utf-8", reply));

        // Entries whose resourcetype includes collection are filtered out, which leaves srv1.ics
        // with its empty resourcetype.
        var items = response.Items.Values.Where(i => !RenriVel.Protocols.CalDav.CalDavXml.GetResourceTypes(i.Properties["resourcetype"].Value).Contains("collection"));
        var item = Assert.Single(items);
        Assert.EndsWith("/cal/srv1.ics", item.Uri.OriginalString);
        // The etag is read from getetag in the default namespace, with its quotes kept.
        Assert.Equal("\"e9\"", item.Etag);
    }
}
