/*
 * Wraps the Slack Web API and the real-time websocket for one signed-in account. Most public
 * methods fill a string dictionary of parameters and pass it to the typed ExecuteRequest. That
 * calls the string ExecuteRequest, which drops empty values, adds the session token and puts the
 * parameters either in a form body or in the query string. SendAsync then sends the request, and
 * the typed overload parses the reply and raises SlackException when ok is false. ListenAsync
 * connects through rtm.connect, reads whole websocket messages, offers each one to eventQueue and
 * handles hello and pref_change itself. ProcessEvents drains that queue, user preferences are
 * fetched once and cached, and typing indicators are timed per user in processingEvents.
 */
using RenriVel.Accounts.IM;
using RenriVel.Streams;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Slack.Client
{
    public class SlackClient : IDisposable
    {
        /// <summary>
        /// Injected by the caller. The constructor changes its BaseAddress and Timeout, and Dispose
        /// disposes it, so this client takes it over. Relative method names such as "auth.test"
        /// resolve against that BaseAddress.
        /// </summary>
        private readonly HttpClient httpClient;
        /// <summary>
        /// When sessionToken is non-empty, it is sent as the "token" parameter on every Web API
        /// call and makes POST the default verb.
        /// </summary>
        private readonly string accountName, sessionToken;
        /// <summary>
        /// Optional. When it is null, logging of received and sent websocket frames is skipped.
        /// </summary>
        private readonly TextWriter protocolLogger;
        /// <summary>
        /// Maps a user id to the CancellationTokenSource of that user's pending "stopped typing"
        /// timer. A newer typing event for the same user cancels and replaces the entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, CancellationTokenSource> processingEvents = [];
        /// <summary>
        /// Filled by ListenAsync and drained by ProcessEvents. It is disposed together with this
        /// client.
        /// </summary>
        private readonly SlackEventQueue eventQueue = new();
        /// <summary>
        /// Cached "prefs" object from users.prefs.get. Only GetUserPrefs assigns it, on first use,
        /// so later pref_change events do not refresh it.
        /// </summary>
        private JsonNode userPrefs;
        /// <summary>
        /// Milliseconds the typing indicator stays on after a user's last typing event.
        /// </summary>
        private const int TypingMessageTime = 6000;
        /// <summary>
        /// Set only while the private ListenAsync is running and reset to null when it ends.
        /// SendTyping reads it to decide whether it can send.
        /// </summary>
        private ClientWebSocket webSocket;

        /// <summary>
        /// Raised with true each time a typing event is processed. It is raised with false
        /// TypingMessageTime later, unless a newer typing event from the same user arrives first.
        /// </summary>
        public event EventHandler<UserTypingEventArgs> UserTyping;
        /// <summary>
        /// Raised when a pref_change event carries all_notifications_prefs, with the parsed
        /// preference object.
        /// </summary>
        public event EventHandler<SlackUserPrefs.Rootobject> ChannelSubscriptionChanged;
        /// <summary>
        /// Raised when a pref_change event carries muted_channels, with the comma-separated value
        /// split into ids.
        /// </summary>
        public event EventHandler<MutedChannelsEventArgs> MutedChannelsChanged;

        /// <summary>
        /// Gives other code in the assembly access to the same queue that ListenAsync fills.
        /// </summary>
        internal SlackEventQueue EventQueue => eventQueue;

        public SlackClient(HttpClient httpClient, string accountName, string baseUrl, string sessionToken,
            TextWriter protocolLogger)
        {
            this.httpClient = httpClient;
            this.accountName = accountName;
            this.sessionToken = sessionToken;
            this.httpClient.BaseAddress = new Uri(baseUrl);
            // With an infinite timeout, HttpClient itself never cancels a request, including long
            // streamed downloads. The only time limit left is the optional timeout argument that
            // ExecuteRequest passes down.
            this.httpClient.Timeout = Timeout.InfiniteTimeSpan;
            this.protocolLogger = protocolLogger;
        }

        /// <summary>
        /// Calls auth.test for the signed-in user. A reply with ok false raises SlackException,
        /// because throwsException keeps its default of true.
        /// </summary>
        public Task<SlackLogonUserInfo.Rootobject> GetLogonUserInfoAsync(CancellationToken cancellationToken)
            => ExecuteRequest("auth.test", SlackJsonSourceGenerationContext.Default.LogonUserInfoRootobject,
                cancellationToken);

        public Task<SlackCustomEmojis.Rootobject> GetCustomEmojiListAsync(
            CancellationToken cancellationToken)
            => ExecuteRequest("emoji.list", SlackJsonSourceGenerationContext.Default.CustomEmojisRootobject,
                cancellationToken);

        /// <summary>
        /// Pagination comes only from pageInfo. An empty NextCursor is later dropped by
        /// ExecuteRequest, which requests the first page.
        /// </summary>
        public Task<SlackUser.Rootobject> GetUsersAsync(PageInfo pageInfo, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>();
            AddPageInfo(pageInfo, parameters);
            return ExecuteRequest("users.list", SlackJsonSourceGenerationContext.Default.UserRootobject, cancellationToken,
                parameters);
        }

        /// <summary>
        /// Archived conversations are included, and all four conversation kinds are requested in
        /// one list.
        /// </summary>
        public Task<SlackChannel.Rootobject> GetChannelsAsync(PageInfo pageInfo, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "exclude_archived", "false" },
                { "types", "public_channel,private_channel,mpim,im" }
            };
            AddPageInfo(pageInfo, parameters);
            return ExecuteRequest("conversations.list", SlackJsonSourceGenerationContext.Default.ChannelRootobject,
                cancellationToken, parameters);
        }

        public Task<SlackChannelInfo.Rootobject> GetChannelInfoAsync(string channelId,
            CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channelId }
            };
            return ExecuteRequest("conversations.info", SlackJsonSourceGenerationContext.Default.ChannelInfoRootobject,
                cancellationToken, parameters);
        }

        public Task<EmptyResponse> SetConversationLastReadAsync(string channelId, string timestamp,
            CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channelId },
                { "ts", timestamp }
            };
            return ExecuteRequest("conversations.mark", SlackJsonSourceGenerationContext.Default.EmptyResponse,
                cancellationToken, parameters);
        }

        /// <summary>
        /// latest and oldest are optional. A null or empty value is removed by ExecuteRequest,
        /// which leaves that end of the range open. The include_all_metadata and inclusive flags
        /// are sent only when true.
        /// </summary>
        public Task<SlackCommunicationHistory.Rootobject> GetCommunicationHistoryAsync(string channelId,
            string latest, string oldest, bool includeAllMetadata, PageInfo pageInfo, bool inclusive,
            CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channelId },
                { "latest", latest },
                { "oldest", oldest }
            };
            if (includeAllMetadata)
            {
                parameters.Add("include_all_metadata", "true");
            }

            if (inclusive)
            {
                parameters.Add("inclusive", "true");
            }

            AddPageInfo(pageInfo, parameters);
            return ExecuteRequest("conversations.history",
                SlackJsonSourceGenerationContext.Default.CommunicationHistoryRootobject, cancellationToken, parameters);
        }

        public Task<SlackThreadHistory.Rootobject> GetThreadHistoryAsync(string channelId, string thread,
            PageInfo pageInfo, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channelId },
                { "ts", thread }
            };
            AddPageInfo(pageInfo, parameters);
            return ExecuteRequest("conversations.replies",
                SlackJsonSourceGenerationContext.Default.ThreadHistoryRootobject, cancellationToken, parameters);
        }

        /// <summary>
        /// Uses throwsException false, so an ok false reply is returned instead of thrown, and the
        /// caller must check ok. The same holds for users.info, bots.info and conversations.members
        /// below.
        /// </summary>
        public Task<SlackUserPresence.Rootobject> GetUserPresence(string userId, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "user", userId }
            };
            return ExecuteRequest("users.getPresence", SlackJsonSourceGenerationContext.Default.UserPresenceRootobject,
                cancellationToken, parameters, throwsException: false);
        }

        public Task<SlackUserInfo.Rootobject> GetUserInfoAsync(string userId, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "user", userId }
            };
            return ExecuteRequest("users.info", SlackJsonSourceGenerationContext.Default.UserInfoRootobject,
                cancellationToken, parameters, throwsException: false);
        }

        public Task<SlackBotInfo.Rootobject> GetBotInfoAsync(string botId, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "bot", botId }
            };
            return ExecuteRequest("bots.info", SlackJsonSourceGenerationContext.Default.BotInfoRootobject, cancellationToken,
                parameters, throwsException: false);
        }

        public Task<SlackConversationMembers.Rootobject> GetConversationMembersAsync(
            string channelId, PageInfo pageInfo, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channelId }
            };
            AddPageInfo(pageInfo, parameters);
            return ExecuteRequest("conversations.members",
                SlackJsonSourceGenerationContext.Default.ConversationMembersRootobject, cancellationToken, parameters,
                throwsException: false);
        }

        /// <summary>
        /// Posts as the user. When thread is null or empty, thread_ts is dropped and the message
        /// goes to the channel top level instead of a thread reply.
        /// </summary>
        public Task<SlackMessageSend> SendMessage(string channelId, string message, string thread,
            CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channelId },
                { "text", message },
                { "as_user", "true" },
                { "thread_ts", thread }
            };

            return ExecuteRequest("chat.postMessage", SlackJsonSourceGenerationContext.Default.SlackMessageSend,
                cancellationToken, parameters, httpMethod: HttpMethod.Post);
        }

        /// <summary>
        /// First step of an external upload. It returns the upload URL and file id that SendFile
        /// needs.
        /// </summary>
        public async Task<SlackUploadFile.Rootobject> GetUploadFileInfo(string fileName, long length,
            CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "filename", fileName },
                { "length", length.ToString() }
            };

            return await ExecuteRequest("files.getUploadURLExternal",
                SlackJsonSourceGenerationContext.Default.UploadFileRootobject, cancellationToken, parameters)
                .ConfigureAwait(false);
        }

        public async Task<ClientCountsResponse> GetClientCounts(CancellationToken cancellationToken)
        {
            return await ExecuteRequest("client.counts",
                    SlackJsonSourceGenerationContext.Default.ClientCountsResponse, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Runs the three upload steps in order. It POSTs the file as multipart to the absolute
        /// uploadUrl, which overrides BaseAddress, and reads the reply as raw text without an ok
        /// check. It then completes the upload with files.completeUploadExternal and finally reads
        /// the stored file back through files.info. When a session token is set, the token is also
        /// added to the multipart body as a form field.
        /// </summary>
        public async Task<SlackFileInfo.Rootobject> SendFile(Stream stream, string fileName, string uploadUrl,
            string fileId, CancellationToken cancellationToken, StreamHelper.ProgressReporter reporter)
        {
            using var fileContent = new ProgressableStreamContent(stream, reporter);
            using var content = new MultipartFormDataContent();
            content.Add(fileContent, "file", fileName);
            await ExecuteRequest(uploadUrl, cancellationToken, httpMethod: HttpMethod.Post,
                    content: content)
                .ConfigureAwait(false);

            // The "files" parameter is a JSON array with a single object holding fileId and
            // fileName as its title.
            var completeParameters = new Dictionary<string, string>
            {
                {
                    "files", JsonSerializer.Serialize([new SlackCompleteUploadFile { id = fileId, title = fileName }],
                        SlackJsonSourceGenerationContext.Default.SlackCompleteUploadFileArray)
                }
            };

            await ExecuteRequest("files.completeUploadExternal",
                SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken, completeParameters,
                HttpMethod.Post).ConfigureAwait(false);

            return await GetFileInfoAsync(fileId, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Uses the untyped overload, so the reply body is read but not parsed. Only a non-success
        /// HTTP status raises an exception here.
        /// </summary>
        public Task UpdateMessage(string channelId, string ts, string message, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channelId },
                { "ts", ts },
                { "text", message },
                { "as_user", "true" }
            };

            return ExecuteRequest("chat.update", cancellationToken, parameters, HttpMethod.Post);
        }

        public Task<EmptyResponse> DeleteFile(string id, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "file", id }
            };
            return ExecuteRequest("files.delete", SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken,
                parameters);
        }

        public Task<SlackFileInfo.Rootobject> GetFileInfoAsync(string fileId, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "file", fileId }
            };
            return ExecuteRequest("files.info", SlackJsonSourceGenerationContext.Default.FileInfoRootobject,
                cancellationToken, parameters);
        }

        public Task<SlackMessageDelete.Rootobject> DeleteMessage(string channelId, string ts,
            CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channelId },
                { "ts", ts },
                { "as_user", "true" }
            };
            return ExecuteRequest("chat.delete", SlackJsonSourceGenerationContext.Default.MessageDeleteRootobject,
                cancellationToken, parameters, HttpMethod.Post);
        }

        public Task<SlackSearchMessages.Rootobject> SearchMessages(string query, string cursor, int pageSize,
            CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "query", query },
                { "cursor", cursor },
                { "count", pageSize.ToString() },
                { "highlight", "false" },
                { "sort", "timestamp" }
            };
            return ExecuteRequest("search.messages", SlackJsonSourceGenerationContext.Default.SearchMessagesRootobject,
                cancellationToken, parameters);
        }

        /// <summary>
        /// Returns null for a null or empty url without making a request. Otherwise the absolute
        /// url bypasses BaseAddress, and a non-success status throws inside GetAsync.
        /// </summary>
        public async Task<byte[]> GetContactAvatar(string url, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            var response = await GetAsync(url, cancellationToken).ConfigureAwait(false);
            return await response.Content.ReadAsByteArrayAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Blocking wrapper that runs GetContentStreamAsync on the thread pool and waits for the
        /// stream.
        /// </summary>
        public Stream GetContentStream(string url, CancellationToken cancellationToken,
            Action<long, int> onProgressChaged)
        {
            return Task.Run(async () => { return await GetContentStreamAsync(url, cancellationToken, onProgressChaged); })
                .GetAwaiter().GetResult();
        }

        /// <summary>
        /// Returns as soon as the headers arrive, so the body is streamed rather than buffered.
        /// Each read reports the Content-Length, or -1 when the header is absent, together with the
        /// bytes read in that call. The result is wrapped so that reads observe cancellationToken.
        /// </summary>
        public async Task<Stream> GetContentStreamAsync(string url, CancellationToken cancellationToken,
            Action<long, int>? onProgressChaged = null)
        {
            var response = await httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead,
                cancellationToken).ConfigureAwait(false);

            response.EnsureSuccessStatusCode();

            Stream readStream = new ProgressReportReadStream(
                await response.Content.ReadAsStreamAsync().ConfigureAwait(false), readSize =>
                {
                    onProgressChaged?.Invoke(
                        response.Content.Headers.ContentLength.GetValueOrDefault(-1), readSize);
                });
            return new CancelableStream(readStream, cancellationToken);
        }

        /// <summary>
        /// Sends "away" when away is true and "auto" otherwise.
        /// </summary>
        public Task SetPresence(bool away, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "presence", away ? "away" : "auto" }
            };
            return ExecuteRequest("users.setPresence", SlackJsonSourceGenerationContext.Default.UserPresenceRootobject,
                cancellationToken, parameters, HttpMethod.Post);
        }

        /// <summary>
        /// Slack takes the profile as one JSON-encoded parameter, so the status text and emoji are
        /// serialized before they are sent.
        /// </summary>
        public Task<SlackUserProfile.Rootobject> SetStatus(string emoji, string text,
            CancellationToken cancellationToken)
        {
            var status = new SlackUserStatusProfile
            {
                status_text = text,
                status_emoji = emoji
            };

            var parameters = new Dictionary<string, string>
            {
                {
                    "profile",
                    JsonSerializer.Serialize(status, SlackJsonSourceGenerationContext.Default.SlackUserStatusProfile)
                }
            };

            return ExecuteRequest("users.profile.set", SlackJsonSourceGenerationContext.Default.UserProfileRootobject,
                cancellationToken, parameters, HttpMethod.Post);
        }

        public Task<SlackUserProfile.Rootobject> GetProfile(string user, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "user", user }
            };
            return ExecuteRequest("users.profile.get", SlackJsonSourceGenerationContext.Default.UserProfileRootobject,
                cancellationToken, parameters, HttpMethod.Post);
        }

        /// <summary>
        /// nextPageCursor is sent as after_ts. A null cursor is dropped by ExecuteRequest, which
        /// requests the first page.
        /// </summary>
        public Task<SlackMentions.Rootobject> GetMentions(int pageSize, string nextPageCursor,
            CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "count", pageSize.ToString() },
                { "reactions", "1" },
                { "after_ts", nextPageCursor }
            };
            return ExecuteRequest("activity.mentions", SlackJsonSourceGenerationContext.Default.MentionsRootobject,
                cancellationToken, parameters, HttpMethod.Post);
        }

        /// <summary>
        /// A null pageSize becomes a null value, which ExecuteRequest drops, so no limit is sent.
        /// GET is explicit, so a session token does not switch it to POST, and the token travels in
        /// the query string.
        /// </summary>
        public Task<SlackStars.Rootobject> GetStars(int? pageSize, string nextPageCursor,
            CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "limit", pageSize?.ToString() },
                { "cursor", nextPageCursor }
            };
            return ExecuteRequest("stars.list",
                SlackJsonSourceGenerationContext.Default.StarsRootobject, cancellationToken, parameters,
                httpMethod: HttpMethod.Get);
        }

        public Task<EmptyResponse> AddStar(string channel, string messageId, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channel },
                { "timestamp", messageId }
            };
            return ExecuteRequest("stars.add",
                SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken, parameters,
                httpMethod: HttpMethod.Post);
        }

        public Task<EmptyResponse> RemoveStar(string channel, string messageId, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channel },
                { "timestamp", messageId }
            };
            return ExecuteRequest("stars.remove",
                SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken, parameters,
                httpMethod: HttpMethod.Post);
        }

        /// <summary>
        /// The three null entries are removed by ExecuteRequest, so only "users" is sent. For
        /// example, ["U1","U2"] becomes "U1,U2".
        /// </summary>
        public Task<SlackCreateChannel.Rootobject> OpenMultichat(string[] users,
            CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", null },
                { "prevent_creation", null },
                { "return_im", null },
                { "users", string.Join(",", users) }
            };
            return ExecuteRequest("conversations.open", SlackJsonSourceGenerationContext.Default.CreateChannelRootobject,
                cancellationToken,
                parameters, HttpMethod.Post);
        }

        /// <summary>
        /// Stores all_notifications_prefs as JSON text inside the cached prefs, so the value is
        /// parsed a second time into the typed object.
        /// </summary>
        public async Task<SlackUserPrefs.Rootobject> GetNotificationsPrefs(CancellationToken cancellationToken)
        {
            return JsonSerializer.Deserialize(
                (await GetUserPrefs(cancellationToken).ConfigureAwait(false))["all_notifications_prefs"]?.ToString() ?? "", SlackJsonSourceGenerationContext.Default.UserPrefsRootobject);
        }

        /// <summary>
        /// A missing value gives null, and the lifted comparison null &gt; 0 is false. Only a value
        /// of 1 or more turns real names on.
        /// </summary>
        public async Task<bool> ShouldDisplayRealNames(CancellationToken cancellationToken)
        {
            return (await GetUserPrefs(cancellationToken).ConfigureAwait(false))["display_real_names_override"]
                ?.GetValue<int>() > 0;
        }

        /// <summary>
        /// muted_channels is one comma-separated string. For example, "C1,C2" gives ["C1","C2"],
        /// and an absent or empty value gives an empty array.
        /// </summary>
        public async Task<string[]> GetMutedChannels(CancellationToken cancellationToken)
        {
            var mutedChannels =
                (await GetUserPrefs(cancellationToken).ConfigureAwait(false))["muted_channels"]?.GetValue<string>();
            return mutedChannels.IsNullOrEmpty()
                ? Array.Empty<string>()
                : mutedChannels.Split(',');
        }

        /// <summary>
        /// Passes "full" as true and uses POST, with the channel and message timestamp identifying
        /// the message.
        /// </summary>
        public Task<SlackReactions.Rootobject> GetReactions(string channel, string messageId,
            CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channel },
                { "timestamp", messageId },
                { "full", "true" }
            };
            return ExecuteRequest("reactions.get",
                SlackJsonSourceGenerationContext.Default.ReactionsRootobject,
                cancellationToken, parameters, HttpMethod.Post);
        }

        public Task AddReaction(string channel, string messageId, string emoji, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channel },
                { "name", emoji },
                { "timestamp", messageId }
            };
            return ExecuteRequest("reactions.add",
                SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken, parameters,
                httpMethod: HttpMethod.Post);
        }

        public Task DeleteReaction(string channel, string messageId, string emoji, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channel },
                { "name", emoji },
                { "timestamp", messageId }
            };
            return ExecuteRequest("reactions.remove",
                SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken, parameters,
                httpMethod: HttpMethod.Post);
        }

        /// <summary>
        /// Sends time as the whole seconds of time.TimeSpan, with fractions dropped by the int
        /// cast. For example, 90.7 seconds is sent as "90".
        /// </summary>
        public Task AddReminder(string note, Timestamp time, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "text", note },
                { "time", ((int)time.TimeSpan.TotalSeconds).ToString() }
            };
            return ExecuteRequest("reminders.add",
                SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken, parameters,
                httpMethod: HttpMethod.Post);
        }

        /// <summary>
        /// User ids are sent as one comma-joined list.
        /// </summary>
        public Task InviteChannelMembers(string channel, string[] users, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channel },
                { "users", string.Join(',', users) }
            };
            return ExecuteRequest("conversations.invite",
                SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken, parameters,
                httpMethod: HttpMethod.Post);
        }

        public Task KickChannelMember(string channel, string user, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channel },
                { "user", user }
            };
            return ExecuteRequest("conversations.kick",
                SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken, parameters,
                httpMethod: HttpMethod.Post);
        }

        public Task ArchiveChannel(string channel, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channel }
            };
            return ExecuteRequest("conversations.archive",
                SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken, parameters,
                httpMethod: HttpMethod.Post);
        }

        public Task UnarchiveChannel(string channel, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channel }
            };
            return ExecuteRequest("conversations.unarchive",
                SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken, parameters,
                httpMethod: HttpMethod.Post);
        }

        public Task LeaveChannel(string channel, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channel }
            };
            return ExecuteRequest("conversations.leave",
                SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken, parameters,
                httpMethod: HttpMethod.Post);
        }

        public Task JoinChannel(string channel, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channel }
            };
            return ExecuteRequest("conversations.join",
                SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken, parameters,
                httpMethod: HttpMethod.Post);
        }

        public Task RenameChannel(string channel, string name, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channel },
                { "name", name }
            };
            return ExecuteRequest("conversations.rename",
                SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken, parameters,
                httpMethod: HttpMethod.Post);
        }

        public Task ChangeChannelPurpose(string channel, string purpose, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channel },
                { "purpose", purpose }
            };
            return ExecuteRequest("conversations.setPurpose",
                SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken, parameters,
                httpMethod: HttpMethod.Post);
        }

        public Task ChangeChannelTopic(string channel, string topic, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "channel", channel },
                { "topic", topic }
            };
            return ExecuteRequest("conversations.setTopic",
                SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken, parameters,
                httpMethod: HttpMethod.Post);
        }

        /// <summary>
        /// is_private is added only for private channels. Otherwise the parameter is omitted.
        /// </summary>
        public Task<SlackCreateChannel.Rootobject> CreateChannel(string name, bool isPrivate,
            CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>
            {
                { "name", name }
            };
            if (isPrivate)
            {
                parameters.Add("is_private", "true");
            }

            return ExecuteRequest("conversations.create", SlackJsonSourceGenerationContext.Default.CreateChannelRootobject,
                cancellationToken, parameters, HttpMethod.Post);
        }

        /// <summary>
        /// Snoozes notifications for the given number of minutes, sent as num_minutes.
        /// </summary>
        public Task SetSnooze(int minutes, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>()
            {
                { "num_minutes", minutes.ToString() }
            };
            return ExecuteRequest("dnd.setSnooze",
                SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken, parameters, HttpMethod.Post);
        }

        public Task EndSnooze(CancellationToken cancellationToken)
        {
            return ExecuteRequest("dnd.endSnooze",
                SlackJsonSourceGenerationContext.Default.EmptyResponse, cancellationToken, httpMethod: HttpMethod.Post);
        }

        public Task<SlackSnoozeInfo.Rootobject> GetUserSnoozeInfo(string user, CancellationToken cancellationToken)
        {
            var parameters = new Dictionary<string, string>()
            {
                { "user", user }
            };
            return ExecuteRequest("dnd.info", SlackJsonSourceGenerationContext.Default.SnoozeInfoRootobject,
                cancellationToken, parameters, HttpMethod.Post);
        }

        /// <summary>
        /// More than 50 ids throw ArgumentException before any request is made. Exactly 50 is still
        /// accepted.
        /// </summary>
        public Task<SlackUsersSnoozeInfo.Rootobject> GetUsersSnoozeInfo(List<string> users, CancellationToken cancellationToken)
        {
            switch (users.Count)
            {
                case > 50:
                    throw new ArgumentException("users are limited up to 50 items");
            }
            
            var parameters = new Dictionary<string, string>()
            {
                { "users", string.Join<string>(',' ,users) }
            };
            return ExecuteRequest("dnd.teamInfo", SlackJsonSourceGenerationContext.Default.UsersSnoozeInfoRootobject,
                cancellationToken, parameters, HttpMethod.Post);
        }

        /// <summary>
        /// Loads users.prefs.get on the first call and returns the cached node afterwards. It uses
        /// the untyped overload, so ok is not checked. A reply without "prefs" raises
        /// ArgumentNullException, and a JSON null reply raises InvalidCastException.
        /// </summary>
        private async Task<JsonNode> GetUserPrefs(CancellationToken cancellationToken)
        {
            if (userPrefs is null)
            {
                var prefsResponse = JsonNode.Parse(await
                         ExecuteRequest("users.prefs.get", cancellationToken).ConfigureAwait(false)) ??
                                    throw new InvalidCastException("response is not in json format");
                userPrefs = prefsResponse["prefs"] ?? throw new ArgumentNullException("prefs");
            }

            return userPrefs;
        }

        /// <summary>
        /// Adds both cursor and limit, so pageInfo must not be null. An empty cursor is dropped
        /// later by ExecuteRequest.
        /// </summary>
        private void AddPageInfo(PageInfo pageInfo, Dictionary<string, string> parameters)
        {
            parameters.Add("cursor", pageInfo.NextCursor);
            parameters.Add("limit", pageInfo.PageSize.ToString());
        }

        /// <summary>
        /// Sends the request through the string overload and parses the reply into T. It throws
        /// when the reply parses to null. It also throws SlackException when ok is false and
        /// throwsException is true. Both exceptions carry the method, the parameters as JSON and
        /// the raw reply in Data.
        /// </summary>
        private async Task<T> ExecuteRequest<T>(string method, JsonTypeInfo<T> responseTypeInfo,
            CancellationToken cancellationToken,
            Dictionary<string, string> parameters = null, HttpMethod httpMethod = null, bool throwsException = true,
            MultipartFormDataContent content = null, TimeSpan? timeout = null) where T : SlackRoot
        {
            var json = await ExecuteRequest(method, cancellationToken, parameters, httpMethod, content, timeout)
                .ConfigureAwait(false);
            // Deserialize returns null only when the body is the JSON literal null. Malformed JSON
            // throws from Deserialize itself.
            var response = JsonSerializer.Deserialize(json, responseTypeInfo);
            if (response is null)
            {
                var ex = new Exception("Invalid response");
                ex.Data.Add("method", method);
                if (parameters is not null)
                {
                    ex.Data.Add("parameters",
                        JsonSerializer.Serialize(parameters,
                            SlackJsonSourceGenerationContext.Default.DictionaryStringString));
                }

                ex.Data.Add("response", json);
                throw ex;
            }

            if (!response.ok && throwsException)
            {
                // The Slack error code goes both into the formatted message and into
                // SlackException's own field, with an empty string when the reply has none.
                var slackEx = new SlackException(
                    string.Format(RenriVel.Protocols.Slack.Resources.Slack_base.InvalidResponseText, response.error),
                    response.error ?? "");
                slackEx.Data.Add("method", method);
                if (parameters is not null)
                {
                    slackEx.Data.Add("parameters", 
                        JsonSerializer.Serialize(parameters, 
                            SlackJsonSourceGenerationContext.Default.DictionaryStringString));
                }

                slackEx.Data.Add("response", json);
                throw slackEx;
            }

            // Keeps the raw reply text on the result so callers can read fields that the typed
            // model lacks.
            response.Json = json;
            return response;
        }

        /// <summary>
        /// Builds and sends one Web API call and returns the body as text. It filters out empty
        /// parameters, adds the token, then puts the parameters into the multipart body, a
        /// url-encoded POST body, or the query string.
        /// </summary>
        private async Task<string> ExecuteRequest(string method, CancellationToken cancellationToken,
            Dictionary<string, string> parameters = null, HttpMethod httpMethod = null,
            MultipartFormDataContent content = null, TimeSpan? timeout = null)
        {
            // A GET request cannot carry a body, so passing multipart content with an explicit GET
            // is rejected.
            if (httpMethod == HttpMethod.Get && content is not null)
            {
                throw new NotSupportedException();
            }

            // Values that are null or empty are removed. For example, {"cursor":"", "limit":"100"}
            // becomes {"limit":"100"}. A null parameters argument leaves queryString null.
            Dictionary<string, string> queryString = parameters?.Where(kvp => !string.IsNullOrEmpty(kvp.Value))
                .ToDictionary(x => x.Key, x => x.Value);
            // The token is always added when it is set, even with no other parameters. An
            // unspecified method then becomes POST, so the token goes into the body rather than
            // the URL.
            if (!string.IsNullOrEmpty(sessionToken))
            {
                queryString ??= new Dictionary<string, string>();
                queryString["token"] = sessionToken;
                httpMethod ??= HttpMethod.Post;
            }

            HttpContent bodyContent = content;
            if (queryString is not null)
            {
                if (content is not null)
                {
                    // For multipart uploads, every parameter, the token included, becomes a string
                    // form part next to the file.
                    foreach (var parameter in queryString)
                    {
                        content.Add(new StringContent(parameter.Value), parameter.Key);
                    }
                }
                else
                {
                    var formContent = new FormUrlEncodedContent(queryString);
                    // For POST, the parameters form the url-encoded body. For any other verb, they
                    // are appended to the method name, for example "users.info?user=U1".
                    if (httpMethod == HttpMethod.Post)
                    {
                        bodyContent = formContent;
                    }
                    else
                    {
                        method +=
                            $"?{await formContent.ReadAsStringAsync(cancellationToken).ConfigureAwait(false)}";
                    }
                }
            }

            // Defaults to GET only when no method was given and no token forced POST.
            using var response = await SendAsync(httpMethod ?? HttpMethod.Get, method, bodyContent,
                cancellationToken, timeout).ConfigureAwait(false);

            // The response is disposed once the body has been read into a string.
            return await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Used only for absolute avatar URLs. A non-success status throws HttpRequestException.
        /// </summary>
        private async Task<HttpResponseMessage> GetAsync(string url, CancellationToken cancellationToken)
        {
            var response =
                (await httpClient.GetAsync(url, cancellationToken).ConfigureAwait(false)).EnsureSuccessStatusCode();
            return response;
        }

        /// <summary>
        /// Disposing the request also disposes the content assigned to it, so callers cannot reuse
        /// that content after this call. A non-success status throws.
        /// </summary>
        private async Task<HttpResponseMessage> SendAsync(HttpMethod method, string requestUri, HttpContent content,
            CancellationToken cancellationToken, TimeSpan? timeout)
        {
            using var request = new HttpRequestMessage(method, requestUri);
            request.Content = content;
            var response = await httpClient.SendAsync(request, cancellationToken, timeout)
                .ConfigureAwait(false);
            return response.EnsureSuccessStatusCode();
        }

        /// <summary>
        /// Disposes the injected HttpClient as well as the event queue.
        /// </summary>
        public void Dispose()
        {
            httpClient.Dispose();
            eventQueue.Dispose();
        }

        /// <summary>
        /// Gets a websocket URL from rtm.connect and then listens on it until cancellation. A
        /// failed rtm.connect throws SlackException before any connection is made.
        /// </summary>
        public async Task ListenAsync(string[] observedUsers, CancellationToken cancellationToken)
        {
            var response = await this.ExecuteRequest("rtm.connect",
                    SlackJsonSourceGenerationContext.Default.RtmConnectRootobject,
                    cancellationToken);
            await ListenAsync(response!.url, observedUsers, cancellationToken).ConfigureAwait(false);
        }

        private async Task ListenAsync(string wssUrl, string[] observedUsers, CancellationToken cancellationToken)
        {
            // The field stays set for the lifetime of the connection so that SendTyping can use
            // the same socket.
            using (webSocket = new ClientWebSocket())
            {
                // ClientWebSocket does not use HttpClient's default headers, so the first Cookie
                // value is copied over explicitly.
                if (httpClient.DefaultRequestHeaders.TryGetValues("Cookie", out var cookies))
                {
                    webSocket.Options.SetRequestHeader("Cookie", cookies.First());
                }

                await webSocket.ConnectAsync(new Uri(wssUrl), cancellationToken);

                // Reads one complete message per iteration until cancellation is requested.
                while (!cancellationToken.IsCancellationRequested)
                {
                    using var stream = await ReceiveAsync(webSocket, cancellationToken).ConfigureAwait(false);

                    // First parses the message only as a generic event to learn its type.
                    // Deserialize rewinds the stream, so the same stream can be parsed again as a
                    // more specific event below.
                    var evt = Deserialize(stream, SlackJsonSourceGenerationContext.Default.SlackEvent);
                    // When the queue accepts the event, reported by Enqueue returning true, this
                    // loop does nothing more with it. Only events it declines, and events without
                    // a type, reach the switch below.
                    if (!string.IsNullOrEmpty(evt.type) && await eventQueue
                            .Enqueue(evt, cancellationToken).ConfigureAwait(false))
                    {
                        continue;
                    }

                    switch (evt.type)
                    {
                        // The hello event arrives when the connection is ready. Presence is
                        // subscribed at this point for the observed users.
                        case "hello":
                            await SubscribePresence(webSocket, observedUsers, cancellationToken);
                            break;
                        case "pref_change":
                        {
                            var evtPref =
                                Deserialize(stream, SlackJsonSourceGenerationContext.Default.SlackPrefChangeEvent);
                            switch (evtPref.name)
                            {
                                case "all_notifications_prefs":
                                    // The pref value is JSON text, so it is parsed into the typed
                                    // preference object before being raised.
                                    var preferences = JsonSerializer.Deserialize(evtPref.value.ToString() ?? string.Empty,
                                        SlackJsonSourceGenerationContext.Default.UserPrefsRootobject);
                                    ChannelSubscriptionChanged?.Invoke(this, preferences);
                                    continue;
                                // This pref is received but not handled.
                                case "display_real_names_override":
                                    break;
                                // This case matches only when the value is a JsonElement. A null
                                // string inside it raises no event.
                                case "muted_channels" when evtPref.value is JsonElement widget:
                                {
                                    var muted = widget.GetString();
                                    if (muted is not null)
                                    {
                                        MutedChannelsChanged?.Invoke(this, new MutedChannelsEventArgs(muted.Split(',')));
                                    }

                                    break;
                                }
                            }

                            break;
                        }
                    }
                }
            }

            // Cleared after the socket is disposed, so SendTyping sees null and returns without
            // sending.
            webSocket = null;
        }

        /// <summary>
        /// Handles queued events one at a time. Each handler is awaited before the next event is
        /// dequeued, so a slow handler delays all later events.
        /// </summary>
        public async Task ProcessEvents(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                var evt = await EventQueue.Dequeue(cancellationToken).ConfigureAwait(false);
                await evt.Handler.Invoke(evt.Event, cancellationToken);
            }
        }

        /// <summary>
        /// Debounces typing per user. Suppose user U types at t=0, which starts a timer ending at 6
        /// s. A second event at t=2 s cancels that timer, and the cancelled Task.Delay throws
        /// inside the first task, so it never raises false. A new timer then raises false at 8 s
        /// and removes its own entry.
        /// </summary>
        public Task ProcessTypingEvent(SlackTypingEvent evt, CancellationToken cancellationToken)
        {
            if (processingEvents.TryGetValue(evt.user, out var prevCts))
            {
                prevCts.Cancel();
                if (processingEvents.TryRemove(evt.user, out prevCts))
                {
                    prevCts.Dispose();
                }
            }

            // Linked to the caller's token, so cancelling that token also stops the pending
            // "stopped typing" notification.
            var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            _ = Task.Run(async () =>
            {
                UserTyping?.Invoke(this, new UserTypingEventArgs(evt, true));
                await Task.Delay(TypingMessageTime, cts.Token);
                if (!cts.IsCancellationRequested)
                {
                    UserTyping?.Invoke(this, new UserTypingEventArgs(evt, false));
                    if (processingEvents.TryRemove(evt.user, out var cancellationTokenSource))
                    {
                        cancellationTokenSource.Dispose();
                    }
                }
            }, cts.Token);
            // Stored after the task has been queued, so the next typing event for the same user
            // finds this source and cancels it.
            processingEvents[evt.user] = cts;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sends a typing indicator only for channel-level messages and only while the socket is
        /// open. A non-empty thread returns without sending anything.
        /// </summary>
        public async Task SendTyping(string channel, string thread, CancellationToken cancellationToken)
        {
            if (webSocket is not { State: WebSocketState.Open } || !thread.IsNullOrEmpty())
            {
                return;
            }

            var user = new SlackTypingEvent()
            {
                channel = channel,
                type = "typing"
            };

            string json =
                JsonSerializer.Serialize(user, SlackJsonSourceGenerationContext.Default.SlackTypingEvent);
            await webSocket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(json)), WebSocketMessageType.Text,
                true, cancellationToken);
        }

        /// <summary>
        /// Sends a presence_sub frame listing the observed user ids.
        /// </summary>
        private async Task SubscribePresence(ClientWebSocket client, string[] observedUsers,
            CancellationToken cancellationToken)
        {
            var sub = new PresenceSubscription()
            {
                type = "presence_sub",
                ids = observedUsers
            };
            await SendAsync(client, sub, SlackJsonSourceGenerationContext.Default.PresenceSubscription, cancellationToken);
        }

        /// <summary>
        /// Collects the frames of one websocket message into a stream, reusing a rented 4096-byte
        /// buffer. Frames are appended until EndOfMessage, so a 10,000-byte message takes at least
        /// three receives. When a logger is set, the whole message is logged as UTF-8 text.
        /// </summary>
        private async Task<Stream> ReceiveAsync(ClientWebSocket client, CancellationToken cancellationToken)
        {
            var buffer = ArrayPool<byte>.Shared.Rent(4096);
            var arraySegment = new ArraySegment<byte>(buffer);
            var stream = new ScatteredMemoryStream();

            WebSocketReceiveResult result;
            do
            {
                result = await client.ReceiveAsync(arraySegment, cancellationToken);
                stream.Write(buffer, 0, result.Count);
            } while (!result.EndOfMessage);

            ArrayPool<byte>.Shared.Return(buffer);
            if (protocolLogger is not null)
            {
                protocolLogger.WriteLine("RMT RECEIVE:");
                string json = Encoding.UTF8.GetString(stream.ToArray());
                protocolLogger.WriteLine(json);
            }

            return stream;
        }

        /// <summary>
        /// Serializes the request and sends it as one complete text frame. The JSON is logged only
        /// after the send succeeds.
        /// </summary>
        private async Task SendAsync<T>(ClientWebSocket client, T request, JsonTypeInfo<T> requestTypeInfo,
            CancellationToken cancellationToken)
        {
            string json = JsonSerializer.Serialize(request, requestTypeInfo);
            var buffer = Encoding.UTF8.GetBytes(json);
            await client.SendAsync(new ArraySegment<byte>(buffer), WebSocketMessageType.Text, true, cancellationToken);

            if (protocolLogger is not null)
            {
                protocolLogger.WriteLine("RTM SEND:");
                protocolLogger.WriteLine(json);
            }
        }

        /// <summary>
        /// Rewinds before reading so the same stream can be parsed more than once. The StreamReader
        /// is not disposed, which keeps the stream open for the next parse. For SlackEvent results,
        /// the raw JSON is attached to the object.
        /// </summary>
        private T Deserialize<T>(Stream stream, JsonTypeInfo<T> typeInfo)
        {
            stream.Seek(0, SeekOrigin.Begin);

            var json = new StreamReader(stream).ReadToEnd();
            var evt = JsonSerializer.Deserialize(json, typeInfo);

            if (evt is SlackEvent slackEvent)
            {
                slackEvent.Json = json;
            }

            return evt;
        }
    }
}
