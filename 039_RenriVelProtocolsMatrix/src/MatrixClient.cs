using RenriVel.Commands;
using RenriVel.Protocols.Matrix.Encryption;
using RenriVel.Protocols.Matrix.Models;
using RenriVel.Streams;
using RenriVel.HtmlConversion;
using RenriVel.HtmlOperations;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;
using System.Web;
using Thumbnail = RenriVel.Protocols.Matrix.Models.Thumbnail;


namespace RenriVel.Protocols.Matrix
{
    internal class MatrixClient : IDisposable
    {
        /// <summary>
        /// Every request path in this class is relative, so this HttpClient needs a BaseAddress set
        /// to the homeserver; HttpClient throws on a relative URI without one.
        /// </summary>
        private readonly HttpClient client;
        /// <summary>
        /// Last unread notification count reported per room id. It is seeded on the first sync and
        /// compared on later ones, so the count handler fires only when a room's count differs from
        /// what was last reported.
        /// </summary>
        private Dictionary<string, int> unreadCounts = new Dictionary<string, int>();

        /// <summary>
        /// Dispose disposes this same HttpClient, so passing it in hands over its lifetime to this
        /// object.
        /// </summary>
        public MatrixClient(HttpClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// Password login addressed by a user identifier; the response is parsed as LoginResponse,
        /// and a non-success status surfaces as MatrixException from SendAsync.
        /// </summary>
        public async Task<LoginResponse> Authenticate(string user, string pass, CancellationToken cancellationToken)
        {
            var payload = new LoginRequest()
            {
                InitialDeviceDisplayName = "zaltaVik",
                Identifier = new LoginIdentifier()
                {
                    Type = "m.id.user",
                    User = user,
                },
                Type = "m.login.password",
                Password = pass,
            };

            using var request = new HttpRequestMessage(HttpMethod.Post, "_matrix/client/v3/login");

            string json = JsonSerializer.Serialize(payload, MatrixJsonSourceGenerationContext.Default.LoginRequest);
            request.Content = new StringContent(json);
            // StringContent defaults to text/plain, so the JSON media type is set explicitly on
            // this request.
            request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            return await SendAsync(request, MatrixJsonSourceGenerationContext.Default.LoginResponse, cancellationToken);
        }

        public async Task<WhoAmIResponse> WhoAmI(CancellationToken cancellationToken)
        {
            return await SendAsync("_matrix/client/v3/account/whoami", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.WhoAmIResponse, cancellationToken);
        }

        public async Task<JoinedRoomsResponse> GetJoinedRooms(CancellationToken cancellationToken)
        {
            return await SendAsync("_matrix/client/v3/joined_rooms", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.JoinedRoomsResponse, cancellationToken);
        }

        /// <summary>
        /// Returns every current state event of the room, in contrast to the overload below that
        /// fetches a single event type.
        /// </summary>
        public async Task<RoomStateEventsResponse> GetRoomState(string roomId, CancellationToken cancellationToken)
        {
            return await SendAsync($"_matrix/client/v3/rooms/{roomId}/state", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.RoomStateEventsResponse, cancellationToken);
        }

        /// <summary>
        /// With no state key segment after the event type, the path addresses that type's state
        /// event with an empty state key, per the Matrix API.
        /// </summary>
        public async Task<RoomStateEventResponse> GetRoomState(string roomId, string eventType, CancellationToken cancellationToken)
        {
            return await SendAsync($"_matrix/client/v3/rooms/{roomId}/state/{eventType}", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.RoomStateEventResponse, cancellationToken);
        }

        public async Task<UserDirectChannelsResponse> GetDirectMessageChannels(string userId, CancellationToken cancellationToken)
        {
            return await SendAsync($"_matrix/client/v3/user/{userId}/account_data/m.direct", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.UserDirectChannelsResponse, cancellationToken);
        }

        /// <summary>
        /// In the Matrix API dir=b pages from newer to older events and dir=f from older to newer,
        /// so reverse=true selects forward paging; from and to are pagination tokens and may be
        /// null.
        /// </summary>
        public async Task<RoomMessagesResponse> GetRoomMessages(string roomId, string? from, string? to, int limit, bool reverse, CancellationToken cancellationToken)
        {
            Dictionary<string, string?> parameters = new()
            {
                { "from", from },
                { "to", to },
                { "dir", reverse ? "f" : "b" },
                { "limit", limit.ToString() },
            };
            // Null or empty tokens are left out of the query. For example from=null, to=null,
            // reverse=false, limit=20 yields "dir=b&limit=20".
            string parameterString = ParseUriQueryParameters(parameters);

            return await SendAsync($"_matrix/client/v3/rooms/{roomId}/messages?{parameterString}", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.RoomMessagesResponse, cancellationToken);
        }

        /// <summary>
        /// Fetches the event plus up to limit surrounding events; only the limit goes into the
        /// query string.
        /// </summary>
        public async Task<RoomMessageContextResponse> GetMessageContext(string roomId, string eventId, int limit, CancellationToken cancellationToken)
        {
            Dictionary<string, string?> parameters = new()
            {
                { "limit", limit.ToString() },
            };
            string parameterString = ParseUriQueryParameters(parameters);

            return await SendAsync($"_matrix/client/v3/rooms/{roomId}/context/{eventId}?{parameterString}", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.RoomMessageContextResponse, cancellationToken);
        }

        /// <summary>
        /// Pages thread replies through the v1 relations endpoint in fixed pages of 30; a null
        /// cursor drops "from", so the first page starts at the newest relation.
        /// </summary>
        public async Task<ThreadRepliesResponse> GetThreadReplies(string roomId, string threadId, string? cursor, CancellationToken cancellationToken)
        {
            Dictionary<string, string?> parameters = new()
            {
                { "from", cursor },
                { "limit", "30" },
            };
            string parameterString = ParseUriQueryParameters(parameters);

            return await SendAsync($"_matrix/client/v1/rooms/{roomId}/relations/{threadId}?{parameterString}", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.ThreadRepliesResponse, cancellationToken);
        }

        /// <summary>
        /// Same paging as GetThreadReplies, but the extra path segment restricts the relations to
        /// m.annotation, the relation type used for reactions.
        /// </summary>
        public async Task<MessageAnnotationsResponse> GetMessageAnnotations(string roomId, string messageId, string? cursor, CancellationToken cancellationToken)
        {
            Dictionary<string, string?> parameters = new()
            {
                { "from", cursor },
                { "limit", "30" },
            };
            string parameterString = ParseUriQueryParameters(parameters);

            return await SendAsync($"_matrix/client/v1/rooms/{roomId}/relations/{messageId}/m.annotation?{parameterString}", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.MessageAnnotationsResponse, cancellationToken);
        }

        public async Task<UserProfileResponse> GetUserProfile(string userId, CancellationToken cancellationToken)
        {
            return await SendAsync($"_matrix/client/v3/profile/{userId}", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.UserProfileResponse, cancellationToken);
        }

        /// <summary>
        /// Returns null for network-level HttpRequestException and for a JsonException raised while
        /// parsing the body; exceptions of any other type, including those from CreateException,
        /// propagate.
        /// </summary>
        public async Task<UserProfileResponse?> TryGetUserProfile(string userId, CancellationToken cancellationToken)
        {
            try
            {
                return await GetUserProfile(userId, cancellationToken);
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the m.annotation relations of the given event, parsed into PostEventResponse
        /// rather than the paged annotations response.
        /// </summary>
        public async Task<PostEventResponse> GetAnnotation(string roomId, string annotationId, CancellationToken cancellationToken)
        {
            return await SendAsync($"_matrix/client/v1/rooms/{roomId}/relations/{annotationId}/m.annotation", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.PostEventResponse, cancellationToken);
        }

        /// <summary>
        /// Buffers the whole body into memory; the response is disposed once the bytes are read.
        /// </summary>
        public async Task<byte[]> GetData(string url, CancellationToken cancellationToken)
        {
            using var response = await GetMediaResponse(url, HttpCompletionOption.ResponseContentRead, cancellationToken).ConfigureAwait(false);

            return await response.Content.ReadAsByteArrayAsync(cancellationToken);
        }

        /// <summary>
        /// The response is fully buffered before returning, and it is not disposed here; the
        /// returned content stream is what the caller holds and disposes.
        /// </summary>
        public async Task<Stream> GetStream(string url, CancellationToken cancellationToken)
        {
            var response = await GetMediaResponse(url, HttpCompletionOption.ResponseContentRead, cancellationToken).ConfigureAwait(false);

            return await response.Content.ReadAsStreamAsync(cancellationToken);
        }

        /// <summary>
        /// ResponseHeadersRead makes this return as soon as headers arrive, so the body is pulled
        /// from the network while the caller reads. Progress is reported per read through
        /// ProgressReportReadStream, and CancelableStream ties reads to the token.
        /// </summary>
        public async Task<Stream> GetStream(string url, Action<long, int>? onProgressChaged, CancellationToken cancellationToken)
        {
            var response = await GetMediaResponse(url, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
            
            return new CancelableStream(new ProgressReportReadStream(
                await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false),
                (bytesRead) =>
                {
                    // ContentLength is read on each callback and is -1 whenever the server sent no
                    // Content-Length, so the callback must accept an unknown total.
                    onProgressChaged?.Invoke(response.Content.Headers.ContentLength ?? -1, bytesRead);
                }),
            cancellationToken);
        }

        private async Task<HttpResponseMessage> GetMediaResponse(string url, HttpCompletionOption completionOption, CancellationToken cancellationToken)
        {
            if (Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.Scheme == "mxc")
            {
                // In an mxc:// URI "example.org" is the host and "1234567" is the media-ID.
                string mediaId = uri.Segments[1];
                url = $"_matrix/client/v1/media/download/{uri.Host}/{mediaId}";
            }

            var response = await client.GetAsync(url, completionOption, cancellationToken).ConfigureAwait(false);

            // Throws before any body is read, so callers never receive an error page as media
            // data.
            response.EnsureSuccessStatusCode();

            return response;
        }

        /// <summary>
        /// For HTML input, body carries a plain-text rendering from MakePlainText and
        /// formatted_body carries the HTML with the org.matrix.custom.html format; plain input
        /// leaves both format fields null.
        /// </summary>
        public async Task<EventCreatedResponse> SendMessage(string roomId, string message, bool isHtml, string? threadId, CancellationToken cancellationToken)
        {
            string msg = isHtml ? HtmlConversion.HtmlConversion.MakePlainText(message, true) : message;
            string? formattedBody = isHtml ? message : null;
            string? format = isHtml ? "org.matrix.custom.html" : null;

            MessageContent content = new()
            {
                Body = msg,
                FormattedBody = formattedBody,
                Format = format,
                MessageType = "m.text",
            };

            // Only a non-empty thread id adds the m.thread relation, so null or "" sends an
            // ordinary room message.
            if (!threadId.IsNullOrEmpty())
            {
                content.RelatesTo = new RelatesTo()
                {
                    RelType = "m.thread",
                    EventId = threadId,
                };
            }

            return await SendMessage(roomId, content, cancellationToken);
        }

        /// <summary>
        /// Sent as POST without a transaction id, unlike the PUT-based sends below, so no
        /// per-transaction deduplication applies to this request.
        /// </summary>
        public async Task<EventCreatedResponse> SendMessage(string roomId, MessageContent content, CancellationToken cancellationToken)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, $"_matrix/client/v3/rooms/{roomId}/send/m.room.message");

            request.Content = new StringContent(JsonSerializer.Serialize(content, MatrixJsonSourceGenerationContext.Default.MessageContent));

            return await SendAsync(request, MatrixJsonSourceGenerationContext.Default.EventCreatedResponse, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Posts already-encrypted content as an m.room.encrypted event; encryption happens before
        /// this call.
        /// </summary>
        public async Task<EventCreatedResponse> SendEncryptedMessage(string roomId, EncryptedMessageContent content, CancellationToken cancellationToken)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, $"_matrix/client/v3/rooms/{roomId}/send/m.room.encrypted");

            request.Content = new StringContent(JsonSerializer.Serialize(content, MatrixJsonSourceGenerationContext.Default.EncryptedMessageContent));

            return await SendAsync(request, MatrixJsonSourceGenerationContext.Default.EventCreatedResponse, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Adds no relation itself; anything marking the event as an edit must already be inside
        /// the encrypted content passed in.
        /// </summary>
        public async Task<EventCreatedResponse> EditEncryptedMessage(string roomId, EncryptedMessageContent content, CancellationToken cancellationToken)
        {
            // "N" formats the GUID as 32 hex digits without hyphens. A fresh id per call means
            // calling again creates another event rather than being treated as a retry of the same
            // transaction.
            string transactionId = Guid.NewGuid().ToString("N");

            using var request = new HttpRequestMessage(HttpMethod.Put, $"_matrix/client/v3/rooms/{roomId}/send/m.room.encrypted/{transactionId}");

            request.Content = new StringContent(JsonSerializer.Serialize(content, MatrixJsonSourceGenerationContext.Default.EncryptedMessageContent));

            return await SendAsync(request, MatrixJsonSourceGenerationContext.Default.EventCreatedResponse, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Builds a Matrix edit: the outer body and the m.new_content copy carry the same text, and
        /// the m.replace relation points at messageId. Mentions are attached only when the list is
        /// non-empty.
        /// </summary>
        public async Task<EventCreatedResponse> EditMessage(string roomId, string messageId, string message, bool isHtml, string? threadId, List<string> mentions, CancellationToken cancellationToken)
        {
            string msg = isHtml ? HtmlConversion.HtmlConversion.MakePlainText(message, true) : message;
            string? formattedBody = isHtml ? message : null;
            string? format = isHtml ? "org.matrix.custom.html" : null;

            // An empty list leaves Mentions null; a list of user ids becomes the user_ids array.
            Mentions? m = null;
            if (mentions.Count > 0)
            {
                m = new Mentions()
                {
                    UserIds = mentions.ToArray()
                };
            }

            // The outer fields duplicate the new content, matching the Matrix edit format that
            // pairs m.new_content with an m.replace relation.
            string json = JsonSerializer.Serialize(new MessageContent()
            {
                Body = msg,
                FormattedBody = formattedBody,
                Format = format,
                MessageType = "m.text",
                NewContent = new()
                {
                    Body = msg,
                    FormattedBody = formattedBody,
                    Format = format,
                    MessageType = "m.text",
                },
                RelatesTo = new()
                {
                    EventId = messageId,
                    RelType = "m.replace"
                },
                Mentions = m,
            }, MatrixJsonSourceGenerationContext.Default.MessageContent);

            string transactionId = Guid.NewGuid().ToString("N");

            using var request = new HttpRequestMessage(HttpMethod.Put, $"_matrix/client/v3/rooms/{roomId}/send/m.room.message/{transactionId}");

            request.Content = new StringContent(json);

            return await SendAsync(request, MatrixJsonSourceGenerationContext.Default.EventCreatedResponse, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Room keys are sent to devices under a fresh transaction id; the serialized request holds
        /// the per-user, per-device message map.
        /// </summary>
        public async Task SendToDeviceRoomKey(ToDeviceRoomKeysRequest content, CancellationToken cancellationToken)
        {
            string transactionId = Guid.NewGuid().ToString("N");

            using var request = new HttpRequestMessage(HttpMethod.Put, $"_matrix/client/v3/sendToDevice/m.room_key/{transactionId}");

            request.Content = new StringContent(JsonSerializer.Serialize(content, MatrixJsonSourceGenerationContext.Default.ToDeviceRoomKeysRequest));

            await SendAsync(request, MatrixJsonSourceGenerationContext.Default.EventCreatedResponse, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Takes a pre-built JSON body, so the caller supplies the whole messages map for
        /// m.room.encrypted to-device events.
        /// </summary>
        public async Task SendToDeviceRoomEncryptedEvent(string json, CancellationToken cancellationToken)
        {
            string transactionId = Guid.NewGuid().ToString("N");

            using var request = new HttpRequestMessage(HttpMethod.Put, $"_matrix/client/v3/sendToDevice/m.room.encrypted/{transactionId}");

            request.Content = new StringContent(json);

            await SendAsync(request, MatrixJsonSourceGenerationContext.Default.EventCreatedResponse, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Reuses the secret request's own RequestId as the transaction id, so sending the same
        /// request object twice reuses that id. userId and deviceId are inserted verbatim, so they
        /// must be valid inside a JSON string.
        /// </summary>
        public async Task SendToDeviceSecretRequest(SecretRequest secretRequest, string userId, string deviceId, CancellationToken cancellationToken)
        {
            string content = JsonSerializer.Serialize(secretRequest, MatrixJsonSourceGenerationContext.Default.SecretRequest);

            // With $$ raw strings, {{name}} interpolates and single braces stay literal, which
            // keeps the JSON object syntax readable.
            string json =
            $$"""
            {
            	"messages": {
            		"{{userId}}": {
            			"{{deviceId}}": {{content}}
            		}
            	}
            }
            """;

            using var request = new HttpRequestMessage(HttpMethod.Put, $"_matrix/client/v3/sendToDevice/m.secret.request/{secretRequest.RequestId}");

            request.Content = new StringContent(json);

            await SendAsync(request, MatrixJsonSourceGenerationContext.Default.EventCreatedResponse, cancellationToken).ConfigureAwait(false);
        }

        public async Task<ClaimOneTimeKeyResponse> ClaimOneTimeKey(ClaimOneTimeKeyRequest content, CancellationToken cancellationToken)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, "_matrix/client/v3/keys/claim");

            request.Content = new StringContent(JsonSerializer.Serialize(content, MatrixJsonSourceGenerationContext.Default.ClaimOneTimeKeyRequest));

            return await SendAsync(request, MatrixJsonSourceGenerationContext.Default.ClaimOneTimeKeyResponse, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Uploads one encrypted megolm session into a key backup version. forwarded_count is fixed
        /// at 0 and is_verified at false, while the ciphertext, ephemeral key and MAC are inserted
        /// into the template as given.
        /// </summary>
        public async Task BackupRoomKey(string backupVersion, string roomId, string sessionId, string ciphertext, string ephemeral, string mac, int firstMessageIndex, CancellationToken cancellationToken)
        {
            string json =
            $$"""
            {
              "rooms": {
                "{{roomId}}": {
                  "sessions": {
                    "{{sessionId}}": {
                      "first_message_index": {{firstMessageIndex}},
                      "forwarded_count": 0,
                      "is_verified": false,
                      "session_data": {
                        "ciphertext": "{{ciphertext}}",
                        "ephemeral": "{{ephemeral}}",
                        "mac": "{{mac}}"
                      }
                    }
                  }
                }
              }
            }
            """;

            // The backup version is appended to the query without URL encoding, so it must already
            // be URL-safe.
            using var request = new HttpRequestMessage(HttpMethod.Put, "_matrix/client/v3/room_keys/keys?version=" + backupVersion);

            request.Content = new StringContent(json);

            await SendAsync(request, MatrixJsonSourceGenerationContext.Default.EventCreatedResponse, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// A null reporter uses a plain StreamContent; otherwise ProgressableStreamContent reports
        /// upload progress. The file name is URL-encoded into the filename query parameter.
        /// </summary>
        public async Task<UploadFileResponse> UploadFile(Stream stream, string fileName, string contentType, StreamHelper.ProgressReporter? reporter, CancellationToken cancellationToken)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, $"_matrix/media/v3/upload?filename={HttpUtility.UrlEncode(fileName)}");

            using HttpContent fileContent = reporter is null ? new StreamContent(stream) : new ProgressableStreamContent(stream, reporter);
            fileContent.Headers.ContentType = new MediaTypeHeaderValue(contentType);
            request.Content = fileContent;

            return await SendAsync(request, MatrixJsonSourceGenerationContext.Default.UploadFileResponse, cancellationToken);
        }

        /// <summary>
        /// Requests a scaled thumbnail through the v1 thumbnail endpoint. An mxc URI supplies
        /// server and media id; any other absolute URL keeps the default server and an empty media
        /// id. new Uri throws on a relative string.
        /// </summary>
        public async Task<Thumbnail?> GetThumbnail(string url, int width, int height, CancellationToken cancellationToken)
        {
            Uri uri = new(url);
            string instance = "matrix.org";
            string mediaId = string.Empty;
            if (uri.Scheme == "mxc")
            {
                // In an mxc:// URI "example.org" is the host and "1234567" is the media-ID.
                mediaId = uri.Segments[1];
                instance = uri.Host;
            }

            // The path passed here is relative, so GetMediaResponse requests it unchanged;
            // method=scale asks the server to keep the aspect ratio within width by height.
            var response = await GetMediaResponse($"_matrix/client/v1/media/thumbnail/{instance}/{mediaId}?width={width}&height={height}&method=scale", HttpCompletionOption.ResponseContentRead, cancellationToken).ConfigureAwait(false);

            // The body is already buffered by ResponseContentRead, so the synchronous read returns
            // without network waits. The stream goes to the Thumbnail, and the response is not
            // disposed here.
            var content = response.Content.ReadAsStream(cancellationToken);
            // Falls back to application/octet-stream when the response lacks a Content-Type
            // header.
            var contentType = response.Content.Headers.ContentType?.MediaType ?? "application/octet-stream";

            return new Thumbnail(content, contentType);
        }

        /// <summary>
        /// A reaction is an m.reaction event carrying only an m.annotation relation whose key is
        /// the emoji text; no body is set.
        /// </summary>
        public async Task<EventCreatedResponse> SendReaction(string roomId, string messageId, string emoji, CancellationToken cancellationToken)
        {
            var content = new MessageContent()
            {
                RelatesTo = new RelatesTo()
                {
                    EventId = messageId,
                    RelType = "m.annotation",
                    Key = emoji,
                },
            };

            using var request = new HttpRequestMessage(HttpMethod.Post, $"_matrix/client/v3/rooms/{roomId}/send/m.reaction");

            request.Content = new StringContent(JsonSerializer.Serialize(content, MatrixJsonSourceGenerationContext.Default.MessageContent));

            return await SendAsync(request, MatrixJsonSourceGenerationContext.Default.EventCreatedResponse, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Redacts the event with an empty JSON object, which means no reason is given; the
        /// response is parsed only to detect failures.
        /// </summary>
        public async Task DeleteEvent(string roomId, string eventId, CancellationToken cancellationToken)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, $"_matrix/client/v3/rooms/{roomId}/redact/{eventId}");

            request.Content = new StringContent("{ }");

            await SendAsync(request, MatrixJsonSourceGenerationContext.Default.EventCreatedResponse, cancellationToken);
        }

        /// <summary>
        /// Repeats the generic SendAsync steps inline, except that the raw JSON is not stored on
        /// the resulting MessageEvent.
        /// </summary>
        public async Task<MessageEvent> GetEventById(string eventId, CancellationToken cancellationToken)
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, $"_matrix/client/v3/events/{eventId}");

            var response = await SendAsync(request, cancellationToken);

            // The body is read before the status check so that an error payload can be attached to
            // the exception.
            string json = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                response.EnsureSuccessStatusCode();
            }
            catch (Exception e)
            {
                throw CreateException(e, json, response.StatusCode);
            }

            return Deserialize(json, MatrixJsonSourceGenerationContext.Default.MessageEvent);
        }

        public async Task<RoomMembersResponse> GetChannelMembers(string roomId, CancellationToken cancellationToken)
        {
            return await SendAsync($"_matrix/client/v3/rooms/{roomId}/joined_members", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.RoomMembersResponse, cancellationToken);
        }

        /// <summary>
        /// Moves the fully-read marker of the room to lastReadEventId; the id is inserted into the
        /// JSON as given.
        /// </summary>
        public async Task SetChannelRead(string roomId, string lastReadEventId, CancellationToken cancellationToken)
        {
            string json = $$"""{ "m.read": "{{lastReadEventId}}" }""";
            using var request = new HttpRequestMessage(HttpMethod.Post, $"_matrix/client/v3/rooms/{roomId}/read_markers");
            request.Content = new StringContent(json);
            await SendAsync(request, MatrixJsonSourceGenerationContext.Default.EventCreatedResponse, cancellationToken);
        }

        public async Task SendUserTyping(string roomId, string userId, bool isTyping, CancellationToken cancellationToken)
        {
            int timeout = 5000;
            // The boolean's ToJS text goes in unquoted, and the typing notice is sent with a 5000
            // ms timeout.
            string json = $$"""{ "typing": {{isTyping.ToJS()}}, "timeout": {{timeout}} }""";
            using var request = new HttpRequestMessage(HttpMethod.Put, $"_matrix/client/v3/rooms/{roomId}/typing/{userId}");
            request.Content = new StringContent(json);
            await SendAsync(request, MatrixJsonSourceGenerationContext.Default.EventCreatedResponse, cancellationToken);
        }

        public async Task<RoomKeysVersionResponse> GetRoomKeysVersion(CancellationToken cancellationToken)
        {
            return await SendAsync("_matrix/client/v3/room_keys/version", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.RoomKeysVersionResponse, cancellationToken);
        }

        /// <summary>
        /// Fetches the backed-up sessions of every room for one backup version, while GetRoomKeys
        /// below narrows it to a single room.
        /// </summary>
        public async Task<RoomKeysResponse> GetRoomsKeys(string version, CancellationToken cancellationToken)
        {
            return await SendAsync($"_matrix/client/v3/room_keys/keys?version={version}", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.RoomKeysResponse, cancellationToken);
        }

        public async Task<RoomSessionsResponse> GetRoomKeys(string version, string roomId, CancellationToken cancellationToken)
        {
            return await SendAsync($"_matrix/client/v3/room_keys/keys/{roomId}?version={version}", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.RoomSessionsResponse, cancellationToken);
        }

        /// <summary>
        /// Reads the account-data entry naming the default secret-storage key; the key id found
        /// there feeds GetSecretStorageKey.
        /// </summary>
        public async Task<SecretStorageDefaultKeyResponse> GetSecretStorageDefaultKey(string userId, CancellationToken cancellationToken)
        {
            return await SendAsync($"_matrix/client/v3/user/{userId}/account_data/m.secret_storage.default_key", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.SecretStorageDefaultKeyResponse, cancellationToken);
        }

        /// <summary>
        /// The account-data type is whatever storageKeyName the caller gives and is placed in the
        /// path unchanged.
        /// </summary>
        public async Task<SecretStorageKeysResponse> GetSecretStorageKeys(string userId, string storageKeyName, CancellationToken cancellationToken)
        {
            return await SendAsync($"_matrix/client/v3/user/{userId}/account_data/{storageKeyName}", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.SecretStorageKeysResponse, cancellationToken);
        }

        public async Task<SecretStorageKeyResponse> GetSecretStorageKey(string userId, string keyId, CancellationToken cancellationToken)
        {
            return await SendAsync($"_matrix/client/v3/user/{userId}/account_data/m.secret_storage.key.{keyId}", HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.SecretStorageKeyResponse, cancellationToken);
        }

        /// <summary>
        /// Leave and join are POSTs without a body.
        /// </summary>
        public async Task<PostEventResponse> LeaveRoom(string roomId, CancellationToken cancellationToken)
        {
            return await SendAsync($"_matrix/client/v3/rooms/{roomId}/leave", HttpMethod.Post, MatrixJsonSourceGenerationContext.Default.PostEventResponse, cancellationToken).ConfigureAwait(false);
        }

        internal async Task<PostEventResponse> JoinRoom(string roomId, CancellationToken cancellationToken)
        {
            return await SendAsync($"_matrix/client/v3/rooms/{roomId}/join", HttpMethod.Post, MatrixJsonSourceGenerationContext.Default.PostEventResponse, cancellationToken).ConfigureAwait(false);
        }

        public async Task ChangeRoomName(string roomId, string roomName, CancellationToken cancellationToken)
        {
            // JsonObject escapes the name, so quotes or backslashes in it cannot break the request
            // body, unlike the interpolated templates elsewhere.
            string json = new JsonObject { ["name"] = roomName }.ToJsonString();

            using var request = new HttpRequestMessage(HttpMethod.Put, $"_matrix/client/v3/rooms/{roomId}/state/m.room.name");
            request.Content = new StringContent(json);

            await SendAsync(request, MatrixJsonSourceGenerationContext.Default.PostEventResponse, cancellationToken).ConfigureAwait(false);
        }

        public async Task ChangeRoomTopic(string roomId, string topic, CancellationToken cancellationToken)
        {
            string json = new JsonObject { ["topic"] = topic }.ToJsonString();

            using var request = new HttpRequestMessage(HttpMethod.Put, $"_matrix/client/v3/rooms/{roomId}/state/m.room.topic");
            request.Content = new StringContent(json);

            await SendAsync(request, MatrixJsonSourceGenerationContext.Default.PostEventResponse, cancellationToken).ConfigureAwait(false);
        }

        public async Task InviteUser(string roomId, string userId, CancellationToken cancellationToken)
        {
            // The user id is inserted into the JSON template verbatim.
            string json = $$"""{ "user_id": "{{userId}}" }""";

            using var request = new HttpRequestMessage(HttpMethod.Post, $"_matrix/client/v3/rooms/{roomId}/invite");
            request.Content = new StringContent(json);

            await SendAsync(request, MatrixJsonSourceGenerationContext.Default.PostEventResponse, cancellationToken).ConfigureAwait(false);
        }

        public async Task KickUser(string roomId, string userId, CancellationToken cancellationToken)
        {
            // Kicks with an empty reason string.
            string json = $$"""{ "user_id": "{{userId}}", "reason": "" }""";

            using var request = new HttpRequestMessage(HttpMethod.Post, $"_matrix/client/v3/rooms/{roomId}/kick");
            request.Content = new StringContent(json);

            await SendAsync(request, MatrixJsonSourceGenerationContext.Default.PostEventResponse, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// roomType is sent as the createRoom preset. Every member is invited, and is_direct flags
        /// the room as a direct chat for the invitees.
        /// </summary>
        public async Task<CreateRoomResponse> CreateRoom(string roomName, string topic, string roomType, bool isDirect, bool isEncrypted, string[] members, CancellationToken cancellationToken)
        {
            var content = new JsonObject
            {
                ["preset"] = roomType,
                ["invite"] = new JsonArray(members.Select(m => JsonValue.Create(m)).ToArray()),
                ["is_direct"] = isDirect,
            };

            // Name and topic are omitted entirely when empty, so the server applies no name or
            // topic state.
            if (!roomName.IsNullOrEmpty())
            {
                content["name"] = roomName;
            }

            if (!topic.IsNullOrEmpty())
            {
                content["topic"] = topic;
            }

            if (isEncrypted)
            {
                // Encryption is enabled at creation through initial_state with an
                // m.room.encryption event (empty state key) using the megolm algorithm.
                content["initial_state"] = new JsonArray(new JsonObject()
                {
                    ["type"] = "m.room.encryption",
                    ["state_key"] = "",
                    ["content"] = new JsonObject
                    {
                        ["algorithm"] = "m.megolm.v1.aes-sha2"
                    }
                });
            }

            string json = content.ToJsonString();

            using var request = new HttpRequestMessage(HttpMethod.Post, $"_matrix/client/v3/createRoom");
            request.Content = new StringContent(json);

            return await SendAsync(request, MatrixJsonSourceGenerationContext.Default.CreateRoomResponse, cancellationToken);
        }

        /// <summary>
        /// Adds childId as a child of the space by putting m.space.child state keyed by the child
        /// id; the via list holds one fixed server name.
        /// </summary>
        public async Task SetSpaceChild(string spaceId, string childId, CancellationToken cancellationToken)
        {
            string json =
            """
            { "via": ["server.org"] }
            """;

            using var request = new HttpRequestMessage(HttpMethod.Put, $"_matrix/client/v3/rooms/{spaceId}/state/m.space.child/{childId}");
            request.Content = new StringContent(json);

            await SendAsync(request, MatrixJsonSourceGenerationContext.Default.PostEventResponse, cancellationToken);
        }

        /// <summary>
        /// Reads server media limits such as the upload size via the v3 media config endpoint.
        /// </summary>
        public async Task<MediaConfigResponse> GetMediaConfig(CancellationToken cancellationToken)
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, "_matrix/media/v3/config");

            return await SendAsync(request, MatrixJsonSourceGenerationContext.Default.MediaConfigResponse, cancellationToken);
        }

        /// <summary>
        /// Requests 20 rooms per page; nextBatch continues a previous page, and a filter is added
        /// only when there is search text.
        /// </summary>
        public async Task<PublicRoomsResponse> GetPublicRooms(string? nextBatch, string? searchText, CancellationToken cancellationToken)
        {
            var payload = new PublicRoomsRequest()
            {
                Limit = 20,
                Since = nextBatch,
            };

            if (!searchText.IsNullOrEmpty())
            {
                payload.RequestFilter = new PublicRoomsRequest.Filter()
                {
                    GenericSearchTerm = searchText
                };
            }

            using var request = new HttpRequestMessage(HttpMethod.Post, $"_matrix/client/v3/publicRooms");

            request.Content = new StringContent(JsonSerializer.Serialize(payload, MatrixJsonSourceGenerationContext.Default.PublicRoomsRequest));

            return await SendAsync(request, MatrixJsonSourceGenerationContext.Default.PublicRoomsResponse, cancellationToken);
        }

        /// <summary>
        /// The search term and limit are serialized with JsonObject, so the text is escaped
        /// properly.
        /// </summary>
        public async Task<UserSearchResponse> SearchUsers(string searchText, int limit, CancellationToken cancellationToken)
        {
            var content = new JsonObject
            {
                ["search_term"] = searchText,
                ["limit"] = limit
            };

            string json = content.ToJsonString();

            using var request = new HttpRequestMessage(HttpMethod.Post, $"_matrix/client/v3/user_directory/search");
            request.Content = new StringContent(json);

            return await SendAsync(request, MatrixJsonSourceGenerationContext.Default.UserSearchResponse, cancellationToken);
        }

        /// <summary>
        /// Uploads device and one-time keys and returns the server's per-algorithm counts.
        /// </summary>
        public async Task<UploadKeysResponse> UploadVerificationKeys(EncryptionKeys encryptionKeys, CancellationToken cancellationToken)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, "_matrix/client/v3/keys/upload");

            request.Content = new StringContent(JsonSerializer.Serialize(encryptionKeys, MatrixJsonSourceGenerationContext.Default.EncryptionKeys));

            return await SendAsync(request, MatrixJsonSourceGenerationContext.Default.UploadKeysResponse, cancellationToken);
        }

        /// <summary>
        /// Wraps the signed device keys in a user → device map for the signatures upload endpoint.
        /// </summary>
        public async Task<PostEventResponse> UploadSignatures(SenderDeviceKeys deviceKeys, string userUin, string deviceId, CancellationToken cancellationToken)
        {
            // Serialized with the CanonicalDefault context, unlike the other requests here, which
            // use Default.
            string keys = JsonSerializer.Serialize(deviceKeys, MatrixJsonSourceGenerationContext.CanonicalDefault.SenderDeviceKeys);

            string json =
            $$"""
            {
            	"{{userUin}}": {
            		"{{deviceId}}": {{keys}}
            	}
            }
            """;

            using var request = new HttpRequestMessage(HttpMethod.Post, "_matrix/client/v3/keys/signatures/upload");

            request.Content = new StringContent(json);

            return await SendAsync(request, MatrixJsonSourceGenerationContext.Default.PostEventResponse, cancellationToken);
        }

        /// <summary>
        /// Builds a keys/query request for every user in userIds.
        /// </summary>
        public async Task<KeysQueryResponse> GetVerificationKeys(string[] userIds, CancellationToken cancellationToken)
        {
            var payload = new KeysQueryRequest()
            {
                DeviceKeys = []
            };

            foreach (string uin in userIds)
            {
                // An empty device list asks the server for all devices of that user. Duplicate ids
                // simply overwrite the same entry, so each user appears once.
                payload.DeviceKeys[uin] = Array.Empty<string>();
            }

            using var request = new HttpRequestMessage(HttpMethod.Post, $"_matrix/client/v3/keys/query");

            request.Content = new StringContent(JsonSerializer.Serialize(payload, MatrixJsonSourceGenerationContext.Default.KeysQueryRequest));
            request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            return await SendAsync(request, MatrixJsonSourceGenerationContext.Default.KeysQueryResponse, cancellationToken);
        }

        /// <summary>
        /// Sends any serializable payload as a room event of the given type under a fresh
        /// transaction id, with the caller's JsonTypeInfo choosing the serialization.
        /// </summary>
        public async Task SendRoomVerificationEvent<T>(string roomId, string eventType, T payload, JsonTypeInfo<T> jsonTypeInfo, CancellationToken cancellationToken)
        {
            string transactionId = Guid.NewGuid().ToString("N");

            using var request = new HttpRequestMessage(HttpMethod.Put, $"_matrix/client/v3/rooms/{roomId}/send/{eventType}/{transactionId}");

            request.Content = new StringContent(JsonSerializer.Serialize(payload, jsonTypeInfo));
            request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            await SendAsync(request, MatrixJsonSourceGenerationContext.Default.EventCreatedResponse, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Unlike the other to-device sends, the caller supplies the transaction id, so resending
        /// with the same id repeats the same transaction.
        /// </summary>
        public async Task SendVerificationMessage<T>(string userId, string deviceId, string eventName, string transactionId, T payload, JsonTypeInfo<T> jsonTypeInfo, CancellationToken cancellationToken)
        {
            string content = JsonSerializer.Serialize(payload, jsonTypeInfo);
            using var request = new HttpRequestMessage(HttpMethod.Put, $"_matrix/client/v3/sendToDevice/{eventName}/{transactionId}");

            string json =
            $$"""
            {
            	"messages": {
            		"{{userId}}": {
            			"{{deviceId}}": {{content}}
            		}
            	}
            }
            """;

            request.Content = new StringContent(json);
            request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

            await SendAsync(request, MatrixJsonSourceGenerationContext.Default.EventCreatedResponse, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Builds a body-less request of the given method and disposes it once the response has
        /// been processed.
        /// </summary>
        private async Task<T> SendAsync<T>(string url, HttpMethod method, JsonTypeInfo<T> responseTypeInfo, CancellationToken cancellationToken) where T : MatrixResponse
        {
            using var request = new HttpRequestMessage(method, url);

            return await SendAsync(request, responseTypeInfo, cancellationToken);
        }

        /// <summary>
        /// Core pipeline for typed calls: send, read the body, check the status, deserialize, then
        /// attach the raw JSON. The response is disposed on return because the body has already
        /// been read into a string.
        /// </summary>
        private async Task<T> SendAsync<T>(HttpRequestMessage request, JsonTypeInfo<T> responseTypeInfo, CancellationToken cancellationToken) where T : MatrixResponse
        {
            using var response = await SendAsync(request, cancellationToken).ConfigureAwait(false);

            // The body is read before the status check so a failed call keeps the server's error
            // JSON.
            string json = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                response.EnsureSuccessStatusCode();
            }
            catch (Exception e)
            {
                // Any status failure is rethrown as a MatrixException carrying the body, the
                // status code and the original exception as inner.
                throw CreateException(e, json, response.StatusCode);
            }

            var result = Deserialize(json, responseTypeInfo);
            // Keeps the raw JSON on the result so callers can read fields the typed model does not
            // declare.
            result.Json = json;

            return result;
        }

        /// <summary>
        /// Copies the message of the original exception, keeps it as inner, and fills ErrorCode and
        /// ServerMessage from a Matrix error body when one parses; otherwise both stay null.
        /// </summary>
        internal static MatrixException CreateException(Exception ex, string body, System.Net.HttpStatusCode? statusCode = null)
        {
            MatrixException exception = new(ex.Message, ex)
            {
                JsonResponse = body,
                StatusCode = statusCode
            };

            var errorResponse = TryDeserializeError(body);

            exception.ErrorCode = errorResponse?.ErrorCode;
            exception.ServerMessage = errorResponse?.Error;

            return exception;
        }

        /// <summary>
        /// Returns null when the body is not valid JSON, for example an empty string or an HTML
        /// error page, so a parse failure never hides the original error.
        /// </summary>
        private static MatrixErrorResponse? TryDeserializeError(string body)
        {
            try
            {
                return JsonSerializer.Deserialize(body, MatrixJsonSourceGenerationContext.Default.MatrixErrorResponse);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// Turns a literal JSON null into a MatrixException carrying the JSON in Data["json"]; a
        /// JsonException from malformed input propagates unchanged.
        /// </summary>
        private static T Deserialize<[DynamicallyAccessedMembers(MatrixJsonSourceGenerationContext.RequiredByCode)] T>(string json, JsonTypeInfo<T> typeInfo)
        {
            var value = JsonSerializer.Deserialize(json, typeInfo);

            if (value is null)
                throw new MatrixException("Failed to deserialize object")
                {
                    Data = { ["json"] = json }
                };

            return value;
        }

        /// <summary>
        /// Sends without any status check; callers inspect the status themselves.
        /// </summary>
        private Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            return client.SendAsync(request, cancellationToken);
        }

        /// <summary>
        /// Joins the entries with a non-empty value as key=value pairs separated by '&amp;', in
        /// dictionary enumeration order. Keys are used as given, and only the values are encoded.
        /// </summary>
        private string ParseUriQueryParameters(Dictionary<string, string?> parameters)
        {
            StringBuilder sb = new StringBuilder();
            bool isFirst = true;
            foreach ((string key, string? value) in parameters.Where(kvp => !kvp.Value.IsNullOrEmpty()))
            {
                if (isFirst)
                    isFirst = false;
                else
                    sb.Append('&');

                sb.Append(key);
                sb.Append('=');
                // UrlEncode turns spaces into '+' and escapes reserved characters, so the value "a
                // b&c" becomes "a+b%26c".
                sb.Append(HttpUtility.UrlEncode(value));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Disposes the injected HttpClient, ending every request made through this instance.
        /// </summary>
        public void Dispose()
        {
            client.Dispose();
        }

        /// <summary>
        /// Handlers are optional and are read on each use, so set them before Sync starts;
        /// ProcessEvent skips a null handler without error. The string argument is the room id, the
        /// sender for to-device events, or empty for global data.
        /// </summary>
        public Func<MessageEvent, string, CancellationToken, Task>? ProcessRoomTimelineEvent { get; set; }

        public Func<MessageEvent, string, CancellationToken, Task>? ProcessRoomEphemeralEvent { get; set; }

        public Func<MessageEvent, string, CancellationToken, Task>? ProcessChannelLeftEvent { get; set; }

        public Func<MessageEvent, string, CancellationToken, Task>? ProcessToDeviceEvent { get; set; }

        public Func<UserDirectChannelsResponse, string, CancellationToken, Task>? ProcessDirectRoomsChanged { get; set; }

        public Func<PushRule, string, CancellationToken, Task>? ProcessPushRuleEvent { get; set; }

        /// <summary>
        /// Receives the new unread notification count together with the room id.
        /// </summary>
        public Func<int, string, CancellationToken, Task>? ProcessRoomNotificationsCountChanged { get; set; }

        public Func<RoomInfo, string, CancellationToken, Task>? ProcessJoinedRoom { get; set; }

        public Func<RoomInviteInfo, string, CancellationToken, Task>? ProcessInvitedRoom { get; set; }

        public Func<MessageEvent, string, CancellationToken, Task>? ProcessRoomAccountDataEvent { get; set; }

        public Func<DeviceLists, string, CancellationToken, Task>? ProcessDeviceLists { get; set; }

        /// <summary>
        /// Receives the whole sync response whenever the signed_curve25519 one-time key count falls
        /// below 50.
        /// </summary>
        public Func<SyncResponse, string, CancellationToken, Task>? CompleteOneTimeKeys { get; set; }

        /// <summary>
        /// A null sync token is dropped from the query, so the first call requests a full initial
        /// sync. Presence is set to online, and the server may hold the request up to timeoutMs.
        /// </summary>
        public async Task<SyncResponse> GetSyncResponse(string syncToken, int timeoutMs, CancellationToken cancellationToken)
        {
            Dictionary<string, string?> parameters = new()
            {
                { "since", syncToken },
                { "set_presence", "online" },
                { "timeout", timeoutMs.ToString() },
            };
            string parameterString = ParseUriQueryParameters(parameters);

            return await SendAsync("_matrix/client/v3/sync?" + parameterString, HttpMethod.Get, MatrixJsonSourceGenerationContext.Default.SyncResponse, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Loops until cancellation, passing each response's next_batch to the following request.
        /// An exception from the request itself ends the loop, while handler exceptions are only
        /// reported through ws.
        /// </summary>
        public async Task Sync(MatrixAccountConfiguration configuration, WorkerStatus ws, CancellationToken cancellationToken)
        {
            string? syncToken = configuration.SyncToken;

            while (!cancellationToken.IsCancellationRequested)
            {
                // The 30-second timeout makes this a long poll: the server replies early when
                // events arrive, otherwise after about 30000 ms.
                SyncResponse syncResponse = await GetSyncResponse(syncToken, (int)TimeSpan.FromSeconds(30).TotalMilliseconds, cancellationToken).ConfigureAwait(false);

                // Captured before the token is overwritten, so only the very first response of a
                // run without a stored token counts as initial.
                bool isFirst = syncToken == null;
                syncToken = syncResponse.NextBatch;

                // To-device events run before device lists, key top-up, account data and rooms, so
                // keys delivered in the same response are handled before the room events they may
                // belong to.
                await HandleDeviceEvents(syncResponse, ws, cancellationToken).ConfigureAwait(false);

                if (syncResponse.DeviceLists?.Changed?.Length > 0 || syncResponse.DeviceLists?.Left?.Length > 0)
                    await ProcessEvent(ProcessDeviceLists, syncResponse.DeviceLists, string.Empty, ws, cancellationToken).ConfigureAwait(false);

                // A missing count reads as 0, so a response without one-time key counts also
                // triggers the top-up handler.
                if (GetSignedCurve25519OneTimeKeyCount(syncResponse) < 50)
                    await ProcessEvent(CompleteOneTimeKeys, syncResponse, string.Empty, ws, cancellationToken).ConfigureAwait(false);

                // Only m.push_rules and m.direct entries are dispatched; other global account-data
                // types are ignored, and content that deserializes to null is skipped.
                MatrixEvent[] globalEvents = syncResponse.AccountData?.Events ?? [];
                foreach (var item in globalEvents)
                {
                    if (item.Type == "m.push_rules")
                    {
                        var rules = JsonSerializer.Deserialize(item.Content, MatrixJsonSourceGenerationContext.Default.PushRule);
                        if (rules is not null)
                            await ProcessEvent(ProcessPushRuleEvent, rules, string.Empty, ws, cancellationToken).ConfigureAwait(false);
                    }
                    else if (item.Type == "m.direct")
                    {
                        var rooms = JsonSerializer.Deserialize(item.Content, MatrixJsonSourceGenerationContext.Default.UserDirectChannelsResponse);
                        if (rooms is not null)
                            await ProcessEvent(ProcessDirectRoomsChanged, rooms, string.Empty, ws, cancellationToken).ConfigureAwait(false);
                    }
                }

                // The stored configuration token advances only inside this block, so a response
                // without a rooms section leaves configuration.SyncToken as it was, even though
                // the loop itself moves on.
                if (syncResponse.Rooms != null)
                {
                    var joinedRooms = syncResponse.Rooms.Join ?? [];
                    var left = syncResponse.Rooms.Leave ?? [];
                    var invitedRooms = syncResponse.Rooms.Invite ?? [];

                    // The initial sync only seeds unread counts and reports them, without
                    // replaying state, timeline, ephemeral or account-data events for joined
                    // rooms.
                    if (isFirst)
                    {
                        await ProcessInitialJoinedRooms(joinedRooms, ws, cancellationToken).ConfigureAwait(false);
                    }
                    else
                    {
                        await ProcessJoinedRooms(joinedRooms, ws, cancellationToken).ConfigureAwait(false);
                    }

                    await ProcessLeftRooms(left, ws, cancellationToken).ConfigureAwait(false);
                    await ProcessInvitedRooms(invitedRooms, ws, cancellationToken).ConfigureAwait(false);

                    configuration.SyncToken = syncToken;
                }

            }
        }

        /// <summary>
        /// Each to-device event goes to the handler with its sender in place of a room id, or an
        /// empty string when the sender is null.
        /// </summary>
        private async Task HandleDeviceEvents(SyncResponse response, WorkerStatus ws, CancellationToken cancellationToken)
        {
            if (response.ToDevice is null)
                return;

            foreach (var eventItem in response.ToDevice.Events)
            {
                await ProcessEvent(ProcessToDeviceEvent, eventItem, eventItem.Sender ?? string.Empty, ws, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Records every room's count and reports it unconditionally, so handlers learn the
        /// starting count of each joined room.
        /// </summary>
        private async Task ProcessInitialJoinedRooms(Dictionary<string, RoomInfo> joinedRooms, WorkerStatus ws, CancellationToken cancellationToken)
        {
            foreach ((string roomId, RoomInfo room) in joinedRooms)
            {
                unreadCounts[roomId] = room.UnreadNotifications.NotificationCount;
                await ProcessEvent(ProcessRoomNotificationsCountChanged, room.UnreadNotifications.NotificationCount, roomId, ws, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// For each room, state is handled before timeline, ephemeral and account data, with the
        /// unread count last.
        /// </summary>
        private async Task ProcessJoinedRooms(Dictionary<string, RoomInfo> joinedRooms, WorkerStatus ws, CancellationToken cancellationToken)
        {
            foreach ((string roomId, RoomInfo room) in joinedRooms)
            {
                await ProcessJoinedRoomState(roomId, room, ws, cancellationToken).ConfigureAwait(false);
                await ProcessRoomTimelineEvents(roomId, room, ws, cancellationToken).ConfigureAwait(false);
                await ProcessRoomEphemeralEvents(roomId, room, ws, cancellationToken).ConfigureAwait(false);
                await ProcessRoomAccountDataEvents(roomId, room, ws, cancellationToken).ConfigureAwait(false);
                await ProcessUnreadNotificationCount(roomId, room, ws, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The joined-room handler runs only when the sync delivered state events for the room.
        /// </summary>
        private async Task ProcessJoinedRoomState(string roomId, RoomInfo room, WorkerStatus ws, CancellationToken cancellationToken)
        {
            if (!room.State.Events.Any())
                return;

            await ProcessEvent(ProcessJoinedRoom, room, roomId, ws, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Dispatches every timeline event of the room, in the order given, to the timeline
        /// handler.
        /// </summary>
        private async Task ProcessRoomTimelineEvents(string roomId, RoomInfo room, WorkerStatus ws, CancellationToken cancellationToken)
        {
            await ProcessRoomEventCollection(room.Timeline.Events, roomId, ProcessRoomTimelineEvent, eventItem => $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")}\tRoom {roomId} timeline event: {eventItem.Type}", ws, cancellationToken).ConfigureAwait(false);
        }

        private async Task ProcessRoomEphemeralEvents(string roomId, RoomInfo room, WorkerStatus ws, CancellationToken cancellationToken)
        {
            await ProcessRoomEventCollection(room.Ephemeral.Events, roomId, ProcessRoomEphemeralEvent, eventItem => $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")}\tRoom {roomId} ephemeral event: {eventItem.Type} with content {eventItem.Content}", ws, cancellationToken).ConfigureAwait(false);
        }

        private async Task ProcessRoomAccountDataEvents(string roomId, RoomInfo room, WorkerStatus ws, CancellationToken cancellationToken)
        {
            await ProcessRoomEventCollection(room.AccountData.Events, roomId, ProcessRoomAccountDataEvent, eventItem => $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")}\tRoom {roomId} account data event: {eventItem.Type}", ws, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Reports only on change: previous 3 with current 3 does nothing, current 0 reports 0, and
        /// a room not seen before always reports.
        /// </summary>
        private async Task ProcessUnreadNotificationCount(string roomId, RoomInfo room, WorkerStatus ws, CancellationToken cancellationToken)
        {
            if (!unreadCounts.TryGetValue(roomId, out int previousCount) || previousCount != room.UnreadNotifications.NotificationCount)
            {
                unreadCounts[roomId] = room.UnreadNotifications.NotificationCount;
                await ProcessEvent(ProcessRoomNotificationsCountChanged, room.UnreadNotifications.NotificationCount, roomId, ws, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Every timeline event of a room the user left goes to the left-room handler under that
        /// room's id.
        /// </summary>
        private async Task ProcessLeftRooms(Dictionary<string, RoomLeaveInfo> leftRooms, WorkerStatus ws, CancellationToken cancellationToken)
        {
            foreach ((string roomId, RoomLeaveInfo leaveInfo) in leftRooms)
            {
                foreach (var timelineEventItem in leaveInfo.Timeline.Events)
                {
                    await ProcessEvent(ProcessChannelLeftEvent, timelineEventItem, roomId, ws, cancellationToken).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Each pending invite is dispatched once per sync response that contains it.
        /// </summary>
        private async Task ProcessInvitedRooms(Dictionary<string, RoomInviteInfo> invitedRooms, WorkerStatus ws, CancellationToken cancellationToken)
        {
            foreach ((string roomId, RoomInviteInfo roomInfo) in invitedRooms)
            {
                await ProcessEvent(ProcessInvitedRoom, roomInfo, roomId, ws, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Each event is dispatched on its own through ProcessEvent, so one failing event does not
        /// stop the rest of the collection.
        /// </summary>
        private async Task ProcessRoomEventCollection(IEnumerable<MessageEvent> events, string roomId, Func<MessageEvent, string, CancellationToken, Task>? processor, Func<MessageEvent, string> getLogMessage, WorkerStatus ws, CancellationToken cancellationToken)
        {
            foreach (var eventItem in events)
            {
                await ProcessEvent(processor, eventItem, roomId, ws, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns 0 when the count map is absent or lacks the signed_curve25519 entry.
        /// </summary>
        private static int GetSignedCurve25519OneTimeKeyCount(SyncResponse response)
        {
            return response.DeviceOneTimeKeysCount != null && response.DeviceOneTimeKeysCount.TryGetValue("signed_curve25519", out var count) ? count : 0;
        }

        /// <summary>
        /// Awaits the handler when one is set and reports any exception to ws, so a faulty handler
        /// cannot end the sync loop; cancellation exceptions thrown by handlers are reported the
        /// same way.
        /// </summary>
        private async Task ProcessEvent<T>(Func<T, string, CancellationToken, Task>? func, T t, string roomId, WorkerStatus ws, CancellationToken cancellationToken)
        {
            try
            {
                if (func != null)
                    await func(t, roomId, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ws.ReportException(ex);
            }
        }

    }
}
