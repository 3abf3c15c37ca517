/*
 * Wraps the TeamChat web API: each public method names an API method and its parameters and hands
 * them to ExecuteRequest, or, for uploads, to PostFile. Parameters puts the token field first in
 * every form; LoginAsync sets that field and LogoutAsync clears it, so requests made before a
 * login carry no token. Send posts the form, logs the exchange and checks the reply for a JSON
 * error before it checks the HTTP status. Deserialize then turns the reply text into the typed
 * result through source-generated JSON metadata.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.IceWarp.Chat
{
    /// <summary>
    /// The web API of the IceWarp TeamChat server (https://host/teamchatapi/METHOD). Every request
    /// is a form POST; after the login each one carries the session token. A reply with ok false
    /// throws an IceWarpException with the server's error code; an HTTP failure throws
    /// HttpRequestException.
    /// </summary>
    internal sealed class IceWarpChatClient : IDisposable
    {
        /// <summary>
        /// The constructor overwrites this client's BaseAddress, and Dispose disposes the client,
        /// so the instance should not be shared with other code.
        /// </summary>
        private readonly HttpClient httpClient;
        /// <summary>
        /// Optional log; when it is null, nothing is written.
        /// </summary>
        private readonly TextWriter? protocolLogger;
        /// <summary>
        /// Null until LoginAsync succeeds and again after LogoutAsync succeeds; Parameters reads it
        /// on every request.
        /// </summary>
        private string? token;

        /// <summary>
        /// Only the scheme and host of the server are kept; a server given without a scheme is
        /// reached over https.
        /// </summary>
        public IceWarpChatClient(HttpClient httpClient, string server, TextWriter? protocolLogger)
        {
            var host = new Uri(server.Contains("://") ? server : "https://" + server);
            // The trailing slash matters: relative method names such as "users.list" resolve to
            // ".../teamchatapi/users.list". Without the slash, Uri resolution would replace the
            // "teamchatapi" segment instead.
            httpClient.BaseAddress = new Uri($"{host.Scheme}://{host.Authority}/teamchatapi/");
            this.httpClient = httpClient;
            this.protocolLogger = protocolLogger;
        }

        /// <summary>
        /// Supplies the generated type info that each request passes in, which selects the reply
        /// type without reflection.
        /// </summary>
        private static IceWarpJsonSourceGenerationContext Json => IceWarpJsonSourceGenerationContext.Default;

        #region Session

        /// <summary>The token of the reply is sent with every later request.</summary>
        public async Task<IceWarpChatLogin> LoginAsync(string username, string password, CancellationToken cancellationToken)
        {
            // If a token from an earlier session is still held, Parameters sends it along with the
            // credentials.
            var login = await ExecuteRequest("iwauthentication.login.plain", Json.IceWarpChatLogin, cancellationToken,
                ("username", username), ("password", password)).ConfigureAwait(false);
            // Set before returning, so every later request carries the new session.
            token = login.token;
            return login;
        }

        public async Task LogoutAsync(CancellationToken cancellationToken)
        {
            // If the call throws, the next line is skipped and the old token stays in place.
            await ExecuteRequest("iwauthentication.logout", Json.IceWarpChatLogout, cancellationToken).ConfigureAwait(false);
            token = null;
        }

        #endregion

        #region Users

        /// <summary>One page of the users; a null page asks for the first.</summary>
        public Task<IceWarpUsersList> GetUsersAsync(string? search, string? channel, bool presence, int limit, string? page, CancellationToken cancellationToken)
            => ExecuteRequest("users.list", Json.IceWarpUsersList, cancellationToken,
                ("search", search), ("channel", channel), ("presence", presence ? "true" : null), ("limit", limit.ToString()), ("page", page));

        public Task<IceWarpUserInfo> GetUserInfoAsync(string user, CancellationToken cancellationToken)
            => ExecuteRequest("users.info", Json.IceWarpUserInfo, cancellationToken, ("user", user));

        /// <summary>
        /// The presence of a user as seen through a conversation shared with them; a user the
        /// reply does not list counts as offline.
        /// </summary>
        public async Task<PresenceInfo> GetUserPresence(string channel, string user, CancellationToken cancellationToken)
        {
            var response = await ExecuteRequest("users.getPresence", Json.IceWarpUserPresenceResponse, cancellationToken,
                ("channel", channel), ("user", user)).ConfigureAwait(false);
            // If the reply has no users array, or the user is not in it, a PresenceInfo is
            // returned with only the id filled in.
            return response.users?.FirstOrDefault(u => u.id == user) ?? new PresenceInfo { id = user };
        }

        /// <summary>presence is "online", "away" or "dnd".</summary>
        public Task<IceWarpErrorResponse> SetPresence(string presence, CancellationToken cancellationToken)
            => ExecuteRequest("users.setPresence", Json.IceWarpErrorResponse, cancellationToken, ("presence", presence));

        #endregion

        #region Channels and conversations

        public Task<IceWarpChannelsList> GetChannelsAsync(CancellationToken cancellationToken)
            => ExecuteRequest("channels.list", Json.IceWarpChannelsList, cancellationToken);

        public Task<IceWarpConversations> GetConversationsAsync(CancellationToken cancellationToken)
            => ExecuteRequest("conversations.list", Json.IceWarpConversations, cancellationToken);

        /// <summary>Opens (or finds) the conversation with the given users.</summary>
        public Task<CreateConversationResponse> OpenConversation(IEnumerable<string> users, CancellationToken cancellationToken)
            => ExecuteRequest("conversations.create", Json.CreateConversationResponse, cancellationToken, ("users", string.Join(",", users)));

        /// <summary>
        /// The flag is always sent, as "true" or "false". GetUsersAsync, by contrast, leaves out
        /// presence when it is false.
        /// </summary>
        public Task<IceWarpCreateChannel> CreateChannel(string name, bool isPrivate, CancellationToken cancellationToken)
            => ExecuteRequest("channels.create", Json.IceWarpCreateChannel, cancellationToken, ("name", name), ("is_private", isPrivate ? "true" : "false"));

        public Task<IceWarpErrorResponse> RenameChannel(string channel, string name, CancellationToken cancellationToken)
            => ExecuteRequest("channels.rename", Json.IceWarpErrorResponse, cancellationToken, ("channel", channel), ("name", name));

        public Task<IceWarpErrorResponse> SetChannelPurpose(string channel, string purpose, CancellationToken cancellationToken)
            => ExecuteRequest("channels.setPurpose", Json.IceWarpErrorResponse, cancellationToken, ("channel", channel), ("purpose", purpose));

        public Task<IceWarpErrorResponse> InviteChannelMember(string channel, string user, CancellationToken cancellationToken)
            => ExecuteRequest("channels.invite", Json.IceWarpErrorResponse, cancellationToken, ("channel", channel), ("user", user));

        public Task<IceWarpErrorResponse> KickChannelMember(string channel, string user, CancellationToken cancellationToken)
            => ExecuteRequest("channels.kick", Json.IceWarpErrorResponse, cancellationToken, ("channel", channel), ("user", user));

        public Task<IceWarpErrorResponse> ArchiveChannel(string channel, CancellationToken cancellationToken)
            => ExecuteRequest("channels.archive", Json.IceWarpErrorResponse, cancellationToken, ("channel", channel));

        public Task<IceWarpErrorResponse> UnarchiveChannel(string channel, CancellationToken cancellationToken)
            => ExecuteRequest("channels.unarchive", Json.IceWarpErrorResponse, cancellationToken, ("channel", channel));

        public Task<IceWarpErrorResponse> DeleteChannel(string channel, CancellationToken cancellationToken)
            => ExecuteRequest("channels.delete", Json.IceWarpErrorResponse, cancellationToken, ("channel", channel));

        public Task<IceWarpErrorResponse> JoinChannel(string channel, CancellationToken cancellationToken)
            => ExecuteRequest("channels.join", Json.IceWarpErrorResponse, cancellationToken, ("channel", channel));

        /// <summary>
        /// Unlike the other channel actions, the reply is read into its own type,
        /// IceWarpLeaveChannel.
        /// </summary>
        public Task<IceWarpLeaveChannel> LeaveChannel(string channel, CancellationToken cancellationToken)
            => ExecuteRequest("channels.leave", Json.IceWarpLeaveChannel, cancellationToken, ("channel", channel));

        /// <summary>Marks the channel or conversation read up to the message timestamp.</summary>
        public Task<IceWarpErrorResponse> SetLastRead(string channel, string timestamp, CancellationToken cancellationToken)
            => ExecuteRequest("channels.mark", Json.IceWarpErrorResponse, cancellationToken, ("channel", channel), ("ts", timestamp));

        #endregion

        #region Messages

        /// <summary>
        /// The messages of a channel or conversation between the two timestamps (either may be
        /// null), newest first, at most count of them.
        /// </summary>
        public Task<IceWarpChannelHistory> GetHistoryAsync(string channel, string? latest, string? oldest, int count, CancellationToken cancellationToken)
            => ExecuteRequest("channels.history", Json.IceWarpChannelHistory, cancellationToken,
                ("channel", channel), ("latest", latest), ("oldest", oldest), ("count", count.ToString()));

        /// <summary>A thread of null posts to the channel itself.</summary>
        public Task<IceWarpPostMessage> PostMessage(string channel, string text, string? thread, CancellationToken cancellationToken)
            => ExecuteRequest("chat.postMessage", Json.IceWarpPostMessage, cancellationToken, ("channel", channel), ("text", text), ("thread_ts", thread));

        public Task<IceWarpDeleteMessage> DeleteMessage(string channel, string timestamp, CancellationToken cancellationToken)
            => ExecuteRequest("chat.delete", Json.IceWarpDeleteMessage, cancellationToken, ("channel", channel), ("ts", timestamp));

        public Task<IceWarpErrorResponse> AddReaction(string channel, string timestamp, string name, CancellationToken cancellationToken)
            => ExecuteRequest("reactions.add", Json.IceWarpErrorResponse, cancellationToken, ("channel", channel), ("timestamp", timestamp), ("name", name));

        public Task<IceWarpErrorResponse> RemoveReaction(string channel, string timestamp, string name, CancellationToken cancellationToken)
            => ExecuteRequest("reactions.remove", Json.IceWarpErrorResponse, cancellationToken, ("channel", channel), ("timestamp", timestamp), ("name", name));

        /// <summary>Uploads the file into the channel (or thread) with an optional comment.</summary>
        public async Task<IceWarpPostFile> PostFile(string channel, string? thread, Stream stream, string fileName, string? comment, CancellationToken cancellationToken)
        {
            // Multipart is used here instead of a URL-encoded form because the request carries the
            // file body; the token still comes first through Parameters.
            using var content = new MultipartFormDataContent();
            // A null thread or comment is left out of the form, so the upload goes to the channel
            // itself and has no comment.
            foreach (var (name, value) in Parameters(("channels", channel), ("thread_ts", thread), ("filename", fileName), ("initial_comment", comment)))
            {
                content.Add(new StringContent(value), name);
            }
            // StreamContent disposes the stream it wraps, so the caller's stream is disposed when
            // content leaves scope at the end of the method.
            content.Add(new StreamContent(stream), "file", fileName);

            // The reply goes through the same JSON error check and status check as every other
            // request.
            var json = await Send("files.upload", content, cancellationToken).ConfigureAwait(false);
            return Deserialize(json, Json.IceWarpPostFile);
        }

        /// <summary>Reads a file or an avatar; a relative address is taken from the API's host.</summary>
        public async Task<byte[]> GetFileDataAsync(string url, CancellationToken cancellationToken)
        {
            // An absolute url is used as given. A url starting with "/" resolves against the host
            // root and drops "/teamchatapi/", while one without a leading slash resolves under
            // "/teamchatapi/". This GET carries no token parameter.
            using var response = await httpClient.GetAsync(new Uri(httpClient.BaseAddress!, url), cancellationToken).ConfigureAwait(false);
            // There is no JSON error check on this path, so any non-success status throws
            // HttpRequestException.
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        }

        #endregion

        #region Requests

        /// <summary>
        /// The shared path for form requests; parameters whose value is null never reach the
        /// server.
        /// </summary>
        private async Task<T> ExecuteRequest<T>(string method, JsonTypeInfo<T> typeInfo, CancellationToken cancellationToken,
            params (string name, string? value)[] parameters)
        {
            // After filtering by Parameters, every value is non-null, as FormUrlEncodedContent
            // expects.
            using var content = new FormUrlEncodedContent(Parameters(parameters).Select(p => new KeyValuePair<string, string>(p.name, p.value)));
            var json = await Send(method, content, cancellationToken).ConfigureAwait(false);
            return Deserialize(json, typeInfo);
        }

        /// <summary>The token leads; parameters without a value are left out.</summary>
        private IEnumerable<(string name, string value)> Parameters(params (string name, string? value)[] parameters)
        {
            // The token is only added after a login; before a login, requests go out without it.
            if (token != null)
            {
                yield return ("token", token);
            }

            // Only a null value is dropped; an empty string is still sent. For example, ("page",
            // null) disappears, but ("page", "") is sent as page=.
            foreach (var (name, value) in parameters)
            {
                if (value != null)
                {
                    yield return (name, value);
                }
            }
        }

        /// <summary>
        /// An error reply is turned into an IceWarpException even when it comes with an HTTP
        /// error status; a failed request without a JSON error throws HttpRequestException.
        /// </summary>
        private async Task<string> Send(string method, HttpContent content, CancellationToken cancellationToken)
        {
            // Only the method name is logged, not the parameters.
            protocolLogger?.WriteLine("SEND: " + method);
            using var response = await httpClient.PostAsync(method, content, cancellationToken).ConfigureAwait(false);
            // The body is read before the status is checked, so a JSON error sent with an HTTP
            // error status still reaches the check below.
            var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            protocolLogger?.WriteLine("RECEIVE: " + json);

            // Parsing is attempted for every reply. A body that is not JSON, such as an HTML error
            // page, leaves error null instead of throwing.
            IceWarpErrorResponse? error = null;
            try
            {
                error = JsonSerializer.Deserialize(json, Json.IceWarpErrorResponse);
            }
            catch (JsonException)
            {
            }

            // A reply with ok false but an empty error code does not throw here. It falls through
            // to the status check and, if the status is a success, is returned for normal
            // deserialization.
            if (error is { ok: false } && !string.IsNullOrEmpty(error.error))
            {
                throw new IceWarpException(error.error, error.message);
            }

            // Reached only when there is no usable JSON error. For example, a 500 reply with an
            // HTML body throws HttpRequestException here.
            response.EnsureSuccessStatusCode();
            return json;
        }

        /// <summary>
        /// A reply of the JSON literal null becomes an "Invalid response" IceWarpException;
        /// malformed JSON surfaces as JsonException.
        /// </summary>
        private static T Deserialize<T>(string json, JsonTypeInfo<T> typeInfo)
            => JsonSerializer.Deserialize(json, typeInfo) ?? throw new IceWarpException("Invalid response");

        #endregion

        /// <summary>
        /// This disposes the HttpClient passed to the constructor, so the caller must not use that
        /// client afterwards.
        /// </summary>
        public void Dispose() => httpClient.Dispose();
    }
}
