/*
 * Drives MatrixClient against LoopbackHttp, a local server that is handed its canned replies in
 * the order the client's calls are expected, and whose Requests list keeps the raw text of each
 * request. The first test logs in, lists joined rooms and sends an HTML message in a thread, then
 * checks each request's method, path, Authorization header and JSON fields. The second test checks
 * that error replies surface as MatrixException: a JSON error body gives its errcode, message and
 * status, and a non-JSON body is kept as raw text.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using RenriVel.Protocols.Matrix;
using Xunit;

namespace RenriVel.Tests;

// Job H2: the Matrix client against a loopback homeserver: password login, the joined rooms, a message sent as plain
// body plus HTML (in a thread), and a refused login carrying the server's errcode.
public class MatrixClientTests
{
    /// <summary>
    /// Wraps a JSON body as an HTTP reply with an application/json content type, defaulting to 200
    /// OK.
    /// </summary>
    static string Json(string body, string status = "200 OK") => LoopbackHttp.Reply(status, "application/json", body);

    [Fact]
    public async Task LoginListRoomsAndSendAnHtmlMessageInAThread()
    {
        // Three replies, one for each of the three calls below: login, joined rooms, send.
        using var server = new LoopbackHttp(
            Json("{\"user_id\":\"@anna:example.org\",\"access_token\":\"tok1\",\"device_id\":\"DEV1\"}"),
            Json("{\"joined_rooms\":[\"!a:example.org\",\"!b:example.org\"]}"),
            Json("{\"event_id\":\"$e1\"}"));
        var http = new HttpClient { BaseAddress = server.Root };
        using var client = new MatrixClient(http);

        var login = await client.Authenticate("anna", "pw", CancellationToken.None);
        // The test puts the returned access token on the HttpClient's default headers itself; that
        // is why the second request carries "Bearer tok1".
        http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", login.AccessToken);
        var rooms = await client.GetJoinedRooms(CancellationToken.None);
        // Passing true sends the text as HTML with "$root" as the thread root. The request body
        // then holds the text with its tags removed as the plain body, along with the HTML format
        // and an m.thread relation.
        var sent = await client.SendMessage("!a:example.org", "<p>Hi <b>Bob</b></p>", true, "$root", CancellationToken.None);

        Assert.Equal(("@anna:example.org", "tok1", "DEV1"), (login.UserId, login.AccessToken, login.DeviceId));
        Assert.Equal(new[] { "!a:example.org", "!b:example.org" }, rooms.JoinedRooms);
        Assert.Equal("$e1", sent.EventId);
        var r = server.Requests;
        // The space after the path pins the request line's path exactly, ruling out a query string
        // or a longer path.
        Assert.StartsWith("POST /_matrix/client/v3/login ", r[0]);
        Assert.Contains("\"m.login.password\"", r[0]);
        Assert.Contains("\"user\":\"anna\"", r[0]);
        Assert.StartsWith("GET /_matrix/client/v3/joined_rooms ", r[1]);
        Assert.Contains("Authorization: Bearer tok1", r[1]);
        // The room id appears in the path as given, not percent-encoded.
        Assert.StartsWith("POST /_matrix/client/v3/rooms/!a:example.org/send/m.room.message ", r[2]);
        Assert.Contains("\"body\":\"Hi Bob\"", r[2]);
        Assert.Contains("\"format\":\"org.matrix.custom.html\"", r[2]);
        Assert.Contains("\"rel_type\":\"m.thread\"", r[2]);
    }

    [Fact]
    public async Task ARefusedRequestCarriesTheServersErrorCode()
    {
        // The first reply is a Matrix error body with status 403; the second is an HTML page with
        // status 502.
        using var server = new LoopbackHttp(
            Json("{\"errcode\":\"M_FORBIDDEN\",\"error\":\"Invalid password\"}", "403 Forbidden"),
            LoopbackHttp.Reply("502 Bad Gateway", "text/html", "<html>gateway</html>"));
        using var client = new MatrixClient(new HttpClient { BaseAddress = server.Root });

        var refused = await Assert.ThrowsAsync<MatrixException>(() => client.Authenticate("anna", "bad", CancellationToken.None));
        Assert.Equal("M_FORBIDDEN", refused.ErrorCode);
        Assert.Equal("Invalid password", refused.ServerMessage);
        Assert.Equal(HttpStatusCode.Forbidden, refused.StatusCode);

        var gateway = await Assert.ThrowsAsync<MatrixException>(() => client.GetJoinedRooms(CancellationToken.None));
        // When the body is not JSON, ErrorCode stays null and the raw body is kept in
        // JsonResponse.
        Assert.Null(gateway.ErrorCode);
        Assert.Equal("<html>gateway</html>", gateway.JsonResponse);
    }
}
