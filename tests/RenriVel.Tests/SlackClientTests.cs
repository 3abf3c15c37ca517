/*
 * Drives SlackClient against LoopbackHttp, which is built with the replies it should give and
 * records each request as text. The assertions therefore check both the parsed answers and the
 * request line and form body the client sent. Each client call awaits its answer before the next
 * one starts, so requests and replies pair up by position.
 */
using System.Net.Http;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.Slack.Client;
using Xunit;

namespace RenriVel.Tests;

// Job H3: the Slack Web API client against a loopback API root: the logon user, the channel list and a message sent
// in a thread, each posted with the session token in the form body; an answer with "ok": false is an error.
public class SlackClientTests
{
    static string Json(string body) => LoopbackHttp.Reply("200 OK", "application/json", body);

    [Fact]
    public async Task LogOnListChannelsAndSendAMessageWithTheSessionToken()
    {
        using var server = new LoopbackHttp(
            Json("{\"ok\":true,\"member\":{\"id\":\"U1\",\"name\":\"anna\",\"team_id\":\"T1\"}}"),
            Json("{\"ok\":true,\"value\":{\"channels\":[{\"id\":\"C1\",\"name\":\"general\",\"is_channel\":true},{\"id\":\"D2\",\"is_im\":true}],\"count\":2}}"),
            Json("{\"ok\":true,\"channel\":\"C1\",\"text\":\"Hi all\",\"thread_ts\":\"1.5\"}"));
        // The API root ends with api/, and each method name is appended to it, giving paths such
        // as /api/auth.test in the recorded request line.
        using var client = new SlackClient(new HttpClient(), "Work", server.Root + "api/", "xoxc-1", TextWriter.Null);

        var logon = await client.GetLogonUserInfoAsync(CancellationToken.None);
        var channels = await client.GetChannelsAsync(new PageInfo(null, 100), CancellationToken.None);
        var sent = await client.SendMessage("C1", "Hi all", "1.5", CancellationToken.None);

        Assert.Equal(("U1", "anna", "T1"), (logon.member.id, logon.member.name, logon.member.team_id));
        // The direct-message channel has no name in the reply, so its name reads back as null.
        Assert.Equal(new[] { "general", null }, channels.value.channels.Select(c => c.name));
        Assert.True(channels.value.channels[1].is_im);
        Assert.Equal("1.5", sent.thread_ts);
        var r = server.Requests;
        Assert.StartsWith("POST /api/auth.test ", r[0]);
        Assert.EndsWith("token=xoxc-1", r[0]);
        Assert.StartsWith("POST /api/conversations.list ", r[1]);
        // The channel list asks for all four conversation types; %2C is the form-encoded comma
        // between them.
        Assert.Contains("types=public_channel%2Cprivate_channel%2Cmpim%2Cim", r[1]);
        Assert.StartsWith("POST /api/chat.postMessage ", r[2]);
        // Parameters appear in the form body in call order, with the space in the text encoded as
        // + and the session token after them.
        Assert.Contains("channel=C1&text=Hi+all&as_user=true&thread_ts=1.5&token=xoxc-1", r[2]);
    }

    [Fact]
    public async Task AnAnswerThatIsNotOkIsAnErrorAndEmptyParametersAreLeftOut()
    {
        using var server = new LoopbackHttp(Json("{\"ok\":false,\"error\":\"channel_not_found\"}"));
        using var client = new SlackClient(new HttpClient(), "Work", server.Root + "api/", "xoxc-1", TextWriter.Null);

        // With a null thread id the request must leave thread_ts out rather than send it empty.
        // The ok:false reply must surface as a SlackException whose ErrorCode is the reply's error
        // string.
        var error = await Assert.ThrowsAsync<SlackException>(() => client.SendMessage("C9", "Hi", null!, CancellationToken.None));

        Assert.Equal("channel_not_found", error.ErrorCode);
        Assert.DoesNotContain("thread_ts", server.Requests.Single());
    }
}
