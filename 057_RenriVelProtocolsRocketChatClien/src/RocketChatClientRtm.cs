/*
 * Opens one websocket to a chat server's realtime endpoint and sends a connect message. After that
 * it sends login, subscription and method requests as JSON text frames, each with a callback
 * registered first: by request id for one-shot results, or by event name for collection changes.
 * ListenAsync starts two long-running loops that share an unbounded channel. One loop receives
 * frames, answers pings and queues events that carry an id. The other routes "changed" events to
 * the callback for their fields.eventName and "result" events to the callback for their id.
 * ConnectAsync must run before any other public call, because each of those goes through
 * GetRtmConnection.
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using RenriVel.Commands;
using RenriVel.Streams;

namespace RenriVel.Protocols.RocketChat.Client
{
	/// <summary>
	/// Holds at most one socket at a time. Both callback maps are concurrent dictionaries because
	/// callers register entries from their own threads while ProcessEvents reads them on its loop.
	/// </summary>
	internal class RocketChatClientRtm : IDisposable
	{
		private readonly string host;
		private readonly TextWriter protocolLogger;
		private readonly WorkerStatus workerStatus;

		/// <summary>
		/// Written only by ProcessRtm and read only by ProcessEvents; DisconnectRtm completes the
		/// writer, after which no further event can be queued.
		/// </summary>
		private readonly Channel<RtmEvent> events = Channel.CreateUnbounded<RtmEvent>();
		/// <summary>
		/// Keyed by the subscription's EventName, so a later registration for the same name
		/// replaces the earlier callback.
		/// </summary>
		private readonly ConcurrentDictionary<string, Func<RtmCollectionEvent, CancellationToken, Task>> collectionCallbacks = new();
		/// <summary>
		/// Keyed by request id; ProcessEvents removes an entry when its result arrives, so each
		/// callback fires at most once.
		/// </summary>
		private readonly ConcurrentDictionary<string, Action<RtmResultEvent>> resultCallbacks = new();
		/// <summary>
		/// Lets only one collection callback run at a time, even if callbacks are slow.
		/// </summary>
		private readonly SemaphoreSlim eventSemaphore = new SemaphoreSlim(1, 1);

		private ClientWebSocket socket;
		private string username;

		public RocketChatClientRtm(string domain, TextWriter protocolLogger, WorkerStatus workerStatus)
		{
			this.protocolLogger = protocolLogger;
			this.workerStatus = workerStatus;

			domain = domain.TrimEnd('/');
			// Handle URL prefixes to determine protocol and strip them
			string protocol = "wss://";
			if (domain.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				domain = domain.Substring(8);
				protocol = "wss://";
			}
			else if (domain.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
			{
				domain = domain.Substring(7);
				protocol = "ws://";
			}

			// A domain that already starts with the chosen socket scheme is used unchanged,
			// without "/websocket" appended.
			host = domain.StartsWith(protocol, StringComparison.OrdinalIgnoreCase)
				   ? domain
				   : protocol + domain + "/websocket";
		}

		public async Task ConnectAsync(CancellationToken cancellationToken)
		{
			// A second call is a no-op while a socket exists; only DisconnectRtm or Dispose reset
			// it to null.
			if (socket != null)
			{
				return;
			}

			socket = new ClientWebSocket();
			await socket.ConnectAsync(new Uri(host), cancellationToken);
			// The connect message goes out before anything else, so later login and subscription
			// frames follow it on the same socket.
			await SendAsync(socket, new RtmConnect(), RocketChatJsonSourceGenerationContext.Default.RtmConnect, cancellationToken).ConfigureAwait(false);

		}

		public async Task LoginAsync(string login, string password, CancellationToken cancellationToken, Action<RtmResultEvent> callback)
		{
			ClientWebSocket client = GetRtmConnection();

			username = login;
			// The server receives only the lowercase hex SHA-256 digest, tagged with the "sha-256"
			// algorithm name.
			string passwordHash = GetSha256Hash(password);

			RtmLogin rtm = new RtmLogin($"login-{Guid.NewGuid()}", username, "sha-256", passwordHash);
			// Registered before sending, so a fast reply already finds its callback; the Guid
			// makes each login id distinct.
			resultCallbacks.AddOrUpdate(rtm.Id, callback, (key, c) => callback);
			await SendAsync(client, rtm, RocketChatJsonSourceGenerationContext.Default.RtmLogin, cancellationToken).ConfigureAwait(false);
		}

		public async Task SubscribeChannelMessages(CancellationToken cancellationToken, Func<RtmCollectionEvent, CancellationToken, Task> callback)
		{
			ClientWebSocket client = GetRtmConnection();

			RtmSubscription rtm = RtmSubscription.StreamRoomMessages(
				$"subscribe-my-messages-{Guid.NewGuid()}",
				"__my_messages__");
			// The callback is keyed by event name rather than by the Guid-based subscription id,
			// because ProcessEvents dispatches on fields.eventName.
			collectionCallbacks.AddOrUpdate(rtm.EventName, callback, (key, c) => callback);
			await SendAsync(client, rtm, RocketChatJsonSourceGenerationContext.Default.RtmSubscription, cancellationToken).ConfigureAwait(false);
		}

		public async Task SubscribeRoomsChanges(string userId, CancellationToken cancellationToken, Func<RtmCollectionEvent, CancellationToken, Task> callback)
		{
			ClientWebSocket client = GetRtmConnection();

			// Subscribes to the "rooms-changed" notifications of the given user id.
			const string StreamNotifyUserChanges = "rooms-changed";
			RtmSubscription rtm = RtmSubscription.StreamNotifyUser(
				$"subscribe-rooms-changes-{userId}",
				userId,
				StreamNotifyUserChanges);
			collectionCallbacks.AddOrUpdate(rtm.EventName, callback, (key, c) => callback);
			await SendAsync(client, rtm, RocketChatJsonSourceGenerationContext.Default.RtmSubscription, cancellationToken).ConfigureAwait(false);
		}

		public async Task SubscribeRoomSubscriptions(string userId, CancellationToken cancellationToken, Func<RtmCollectionEvent, CancellationToken, Task> callback)
		{
			ClientWebSocket client = GetRtmConnection();

			// Same pattern as the rooms subscription, using the "subscriptions-changed" event
			// instead.
			const string StreamNotifyUserChanges = "subscriptions-changed";
			RtmSubscription rtm = RtmSubscription.StreamNotifyUser(
				$"subscriptions-changed-id-{userId}",
				userId,
				StreamNotifyUserChanges);
			collectionCallbacks.AddOrUpdate(rtm.EventName, callback, (key, c) => callback);
			await SendAsync(client, rtm, RocketChatJsonSourceGenerationContext.Default.RtmSubscription, cancellationToken).ConfigureAwait(false);
		}

		public async Task SubscribeMessageDelete(string roomId, CancellationToken cancellationToken, Func<RtmCollectionEvent, CancellationToken, Task> callback)
		{
			ClientWebSocket client = GetRtmConnection();

			const string deleteEvent = $"deleteMessage";
			RtmSubscription rtm = RtmSubscription.StreamNotifyRoom(
				$"stream-message-delete-{roomId}",
				roomId,
				deleteEvent);
			collectionCallbacks.AddOrUpdate(rtm.EventName, callback, (key, c) => callback);
			await SendAsync(client, rtm, RocketChatJsonSourceGenerationContext.Default.RtmSubscription, cancellationToken).ConfigureAwait(false);
		}

		public async Task SubscribeNotifyRoomTyping(string roomId, CancellationToken cancellationToken, Func<RtmCollectionEvent, CancellationToken, Task> callback)
		{
			ClientWebSocket client = GetRtmConnection();

			const string typingActivity = "user-activity";
			RtmSubscription rtm = RtmSubscription.StreamNotifyRoom(
				$"stream-notify-room-id-{roomId}",
				roomId,
				typingActivity);
			// Unlike the other subscriptions, a room that already has a typing callback is skipped
			// entirely, so neither the callback is replaced nor the request resent.
			string roomEvent = rtm.EventName;
			if (collectionCallbacks.ContainsKey(roomEvent))
			{
				return;
			}
			collectionCallbacks.AddOrUpdate(roomEvent, callback, (key, c) => callback);
			await SendAsync(client, rtm, RocketChatJsonSourceGenerationContext.Default.RtmSubscription, cancellationToken).ConfigureAwait(false);
		}

		public async Task SendRoomTyping(string roomId, string userName, string thread, bool isTyping, CancellationToken cancellationToken)
		{
			ClientWebSocket client = GetRtmConnection();

			// Stopping typing sends an empty string inside the activity array instead of
			// "user-typing".
			string typing = isTyping ? "user-typing" : "";
			// Example: thread "t1" gives { "tmid": "t1" }, while a null or empty thread gives an
			// empty object. The thread value is JSON-escaped before it is inserted.
			string tmid = thread.IsNullOrEmpty() ? "{}" : $"{{ \"tmid\": \"{JsonEncodedText.Encode(thread)}\" }}";
			JsonEncodedText encodedRoomId = JsonEncodedText.Encode(roomId ?? "");
			JsonEncodedText encodedUserName = JsonEncodedText.Encode(userName ?? "");
			// The request is built by hand, so every caller value goes through JsonEncodedText;
			// typing is one of two constants and needs no escaping.
			string json = $$"""
			{
				"msg": "method",
				"id": "{{Guid.NewGuid()}}",
				"method": "stream-notify-room",
				"params": [ "{{encodedRoomId}}/user-activity", "{{encodedUserName}}", ["{{typing}}"], {{tmid}} ]
			}
			""";

			// No result callback is registered, so the server's reply has no matching id in
			// resultCallbacks and is dropped.
			await SendAsync(client, json, cancellationToken);
		}

		public async Task SubscribeUserStatus(CancellationToken cancellationToken, Func<RtmCollectionEvent, CancellationToken, Task> callback)
		{
			ClientWebSocket client = GetRtmConnection();

			string id = Guid.NewGuid().ToString();
			const string statusEvent = "user-status";
			RtmSubscription rtm = RtmSubscription.StreamNotifyLogged(
				$"stream-notify-logged-user-status-{id}",
				statusEvent);
			string roomEvent = rtm.EventName;
			collectionCallbacks.AddOrUpdate(roomEvent, callback, (key, c) => callback);
			await SendAsync(client, rtm, RocketChatJsonSourceGenerationContext.Default.RtmSubscription, cancellationToken).ConfigureAwait(false);
		}

		public async Task SubscribeUserNameChange(CancellationToken cancellationToken, Func<RtmCollectionEvent, CancellationToken, Task> callback)
		{
			ClientWebSocket client = GetRtmConnection();

			string id = Guid.NewGuid().ToString();
			const string changedNameEvent = "Users:NameChanged";
			RtmSubscription rtm = RtmSubscription.StreamNotifyLogged(
				$"stream-notify-logged-name-change-{id}",
				changedNameEvent);
			string roomEvent = rtm.EventName;
			collectionCallbacks.AddOrUpdate(roomEvent, callback, (key, c) => callback);
			await SendAsync(client, rtm, RocketChatJsonSourceGenerationContext.Default.RtmSubscription, cancellationToken).ConfigureAwait(false);
		}

		public async Task SubscribeUserAvatarChange(CancellationToken cancellationToken, Func<RtmCollectionEvent, CancellationToken, Task> callback)
		{
			ClientWebSocket client = GetRtmConnection();

			string id = Guid.NewGuid().ToString();
			const string updateAvatarEvent = "updateAvatar";
			RtmSubscription rtm = RtmSubscription.StreamNotifyLogged(
				$"stream-notify-logged-avatar-change-{id}",
				updateAvatarEvent);
			string roomEvent = rtm.EventName;
			collectionCallbacks.AddOrUpdate(roomEvent, callback, (key, c) => callback);
			await SendAsync(client, rtm, RocketChatJsonSourceGenerationContext.Default.RtmSubscription, cancellationToken).ConfigureAwait(false);
		}


		public async Task ListenAsync(CancellationToken cancellationToken, Action<Exception> onFailedCallback)
		{
			ClientWebSocket client = GetRtmConnection();

			// Both loops capture the same token and failure callback; the receive loop feeds the
			// channel that the processing loop drains.
			Task receiveTask = Task.Factory.StartNew(() => ProcessRtm(client, cancellationToken, onFailedCallback), TaskCreationOptions.LongRunning);
			Task processTask = Task.Factory.StartNew(() => ProcessEvents(cancellationToken, onFailedCallback), TaskCreationOptions.LongRunning);
			await Task.WhenAny(receiveTask, processTask);
		}

		public async Task GetSubscriptions(CancellationToken cancellationToken, Action<RtmResultEvent> callback)
		{
			ClientWebSocket client = GetRtmConnection();

			// The result of this call reaches the callback through ProcessEvents' "result" branch,
			// matched by this Guid-based id.
			RtmMethod method = RtmMethod.GetSubscriptions("GetSubscriptions-" + Guid.NewGuid().ToString());
			resultCallbacks.AddOrUpdate(method.Id, callback, (key, c) => callback);
			await SendAsync(client, method, RocketChatJsonSourceGenerationContext.Default.RtmMethod, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Throws RocketChatRtmException if ConnectAsync has not run or the socket is no longer
		/// Open; the message includes the state and close details.
		/// </summary>
		private ClientWebSocket GetRtmConnection()
		{
			if (socket == null)
			{
				throw new RocketChatRtmException("RTM is not connected");
			}
			if (socket.State != WebSocketState.Open)
			{
				throw new RocketChatRtmException($"RTM is in {socket.State} state with close status '{socket.CloseStatus}' and description '{socket.CloseStatusDescription}'");
			}

			return socket;
		}

		private Task SendAsync<T>(ClientWebSocket client, RtmEvent evt, JsonTypeInfo<T> eventTypeInfo, CancellationToken cancellationToken)
		{
			string json = JsonSerializer.Serialize(evt, eventTypeInfo);
			// Login frames are still sent in full; only their logged text is replaced.
			return SendAsync(client, json, cancellationToken, evt is not RtmLogin);
		}

		/// <summary>
		/// Failures are written to the protocol log and not rethrown, and cancellation is
		/// swallowed, so a caller gets no exception from a failed send.
		/// </summary>
		private async Task SendAsync(ClientWebSocket client, string json, CancellationToken cancellationToken, bool logContent = true)
		{
			try
			{
				byte[] data = Encoding.UTF8.GetBytes(json);
				// The whole payload is sent as a single final text frame.
				await client.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Text, true, cancellationToken).ConfigureAwait(false);
				protocolLogger?.WriteLine("RTM SEND:");
				protocolLogger?.WriteLine(logContent ? json : "(login request hidden)");
			}
			catch (OperationCanceledException) { }
			catch (Exception ex)
			{
				protocolLogger?.WriteLine("RTM SEND EXCEPTION:");
				protocolLogger?.WriteLine(ex);
			}
		}

		/// <summary>
		/// Runs until the token is cancelled or the socket leaves Open. Any unexpected exception is
		/// reported once through onFailedCallback and ends the loop.
		/// </summary>
		private async Task ProcessRtm(ClientWebSocket client, CancellationToken ct, Action<Exception> onFailedCallback)
		{
			while (!ct.IsCancellationRequested && client.State == WebSocketState.Open)
			{
				try
				{
					string json = await ReceiveAsync(client, ct).ConfigureAwait(false);
					// Frames that decode to an empty string are skipped.
					if (json.IsNullOrEmpty())
					{
						continue;
					}

					RtmEvent? evt = JsonSerializer.Deserialize<RtmEvent>(json, RocketChatJsonSourceGenerationContext.Default.RtmEvent);
					if (evt == null)
					{
						continue;
					}

					// The raw text is kept because ProcessEvents parses it again as a JsonNode.
					evt.Json = json;
					// Pings are answered here and never queued, so a slow callback cannot delay
					// the pong.
					if (evt.EventType == "ping")
					{
						await SendAsync(client, new RtmPong(), RocketChatJsonSourceGenerationContext.Default.RtmPong, ct).ConfigureAwait(false);
						continue;
					}

					// Events without an id are not queued and are dropped here.
					if (!string.IsNullOrEmpty(evt.Id))
					{
						// Uses the default token, so the write itself is not cancelled; on a
						// completed channel it throws, and that exception reaches the general
						// catch.
						await events.Writer.WriteAsync(evt, default).ConfigureAwait(false);
						continue;
					}
				}
				catch (OperationCanceledException)
				{
					break;
				}
				catch (Exception ex)
				{
					onFailedCallback?.Invoke(ex);
					return;
				}
			}

			// The socket closed without cancellation, so its close status is reported as a
			// failure.
			if (!ct.IsCancellationRequested && client.State != WebSocketState.Open)
			{
				RocketChatRtmException ex = new RocketChatRtmException($"RTM is in {client.State} state with close status '{client.CloseStatus}' and description '{client.CloseStatusDescription}'");
				onFailedCallback?.Invoke(ex);
				return;
			}

		}

		/// <summary>
		/// Consumes queued events one by one. An exception outside a callback is reported through
		/// onFailedCallback and the loop keeps going.
		/// </summary>
		private async Task ProcessEvents(CancellationToken cancellationToken, Action<Exception> onFailedCallback)
		{
			while (!cancellationToken.IsCancellationRequested)
			{

				try
				{
					RtmEvent evt = await events.Reader.ReadAsync(cancellationToken).ConfigureAwait(false);
					if (evt.EventType == "changed")
					{
						JsonNode? root = JsonNode.Parse(evt.Json);
						// Example: {"msg":"changed","fields":{"eventName":"X/deleteMessage",...}}
						// dispatches to the callback registered under "X/deleteMessage". Events
						// without that field are skipped.
						string? eventName = root?["fields"]?["eventName"]?.AsValue().ToString();
						if (eventName == null)
						{
							continue;
						}

						RtmCollectionEvent? collectionEvent = JsonSerializer.Deserialize(root, RocketChatJsonSourceGenerationContext.Default.RtmCollectionEvent);
						// Events whose name has no registered callback are dropped silently.
						if (collectionEvent != null && collectionCallbacks.TryGetValue(eventName, out Func<RtmCollectionEvent, CancellationToken, Task>? callback))
						{
							collectionEvent.Json = evt.Json;
							if (callback != null)
							{
								try
								{
									// A collection callback that throws does not stop the loop.
									// The raw JSON is attached under Data["Json"] and the
									// exception is reported to workerStatus.
									await eventSemaphore.WaitAsync(cancellationToken);
									await callback(collectionEvent, cancellationToken);
								}
								catch (Exception ex)
								{
									ex.Data["Json"] = evt.Json;
									workerStatus.ReportException(ex);
								}
								finally
								{
									ReleaseSemaphoreSafe(eventSemaphore);
								}
							}
						}
					}
					else if (evt.EventType == "result")
					{
						JsonNode? root = JsonNode.Parse(evt.Json);
						// Replies without a "result" member are skipped, and their callback stays
						// registered.
						if (root == null || root["result"] == null)
						{
							continue;
						}

						RtmResultEvent? resultEvent = JsonSerializer.Deserialize(root, RocketChatJsonSourceGenerationContext.Default.RtmResultEvent);
						if (resultEvent != null && resultCallbacks.TryGetValue(resultEvent.Id, out Action<RtmResultEvent>? callback))
						{
							resultEvent.Json = evt.Json;
							// Removed before the call, so the callback is one-shot even if it
							// throws. An exception it throws reaches the outer catch.
							resultCallbacks.TryRemove(resultEvent.Id, out _);
							if (callback != null)
							{
								callback(resultEvent);
							}
						}
					}
				}
				catch (TaskCanceledException)
				{
					break;
				}
				catch (OperationCanceledException)
				{
					break;
				}
				catch (Exception ex)
				{
					onFailedCallback?.Invoke(ex);
				}
			}
		}

		/// <summary>
		/// Ignores ObjectDisposedException, so a callback that finishes after Dispose does not
		/// throw from the finally block.
		/// </summary>
		private void ReleaseSemaphoreSafe(SemaphoreSlim semaphore)
		{
			try
			{
				_ = semaphore.Release();
			}
			catch (ObjectDisposedException)
			{ }
		}

		/// <summary>
		/// Example: SHA-256 yields 32 bytes, and "x2" turns each into two lowercase hex digits,
		/// giving a 64-character string.
		/// </summary>
		private static string GetSha256Hash(string text)
		{
			StringBuilder result = new StringBuilder();
			using (SHA256 sha256 = SHA256.Create())
			{
				byte[] hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(text));
				foreach (byte b in hash)
				{
					_ = result.Append(b.ToString("x2"));
				}
			}

			return result.ToString();
		}

		/// <summary>
		/// Reuses one pooled 4096-byte buffer for every fragment and appends each fragment to a
		/// stream until EndOfMessage. Decoding the joined bytes keeps multi-byte UTF-8 characters
		/// that span fragments intact.
		/// </summary>
		private async Task<string> ReceiveAsync(ClientWebSocket client, CancellationToken cancellationToken)
		{
			byte[] buffer = ArrayPool<byte>.Shared.Rent(4096);
			ArraySegment<byte> segment = new ArraySegment<byte>(buffer);
			ScatteredMemoryStream stream = new ScatteredMemoryStream();
			WebSocketReceiveResult response;
			do
			{
				response = await client.ReceiveAsync(segment, cancellationToken);
				stream.Write(buffer, 0, response.Count);
			} while (!response.EndOfMessage);
			string message = Encoding.UTF8.GetString(stream.ToArray());
			ArrayPool<byte>.Shared.Return(buffer);
			protocolLogger?.WriteLine("RMT RECEIVE:");
			protocolLogger?.WriteLine(message);
			return message;
		}

		/// <summary>
		/// Clears both callback maps and completes the channel before closing. The close handshake
		/// runs only while the socket is Open; otherwise the socket is only disposed.
		/// </summary>
		public async Task DisconnectRtm(CancellationToken cancellationToken)
		{
			ClientWebSocket? s = socket;
			if (s == null)
			{
				return;
			}

			collectionCallbacks.Clear();
			resultCallbacks.Clear();
			events.Writer.Complete();

			if (s.State == WebSocketState.Open)
			{
				await s.CloseAsync(WebSocketCloseStatus.NormalClosure, null, cancellationToken).ConfigureAwait(false);
			}

			s.Dispose();
			socket = null;
		}

		/// <summary>
		/// Disposes the socket without a close handshake and also disposes the semaphore used by
		/// ProcessEvents.
		/// </summary>
		public void Dispose()
		{
			socket?.Dispose();
			socket = null;
			eventSemaphore.Dispose();
		}
	}

	/// <summary>
	/// Identity is based on Id alone through GetHashCode and Equals.
	/// </summary>
	internal class RocketChatRoom
	{
		public required string Id { get; init; }
		public required string SpecificUid { get; init; }
		public required string Name { get; init; }
		public required string NickName { get; init; }
		public required DateTime Created { get; init; }
		public required DateTime Updated { get; init; }
		public required DateTime LastMessage { get; init; }
		public required RenriVel.Contact.IMContactType ContactType { get; init; }
		public required bool IsPrivate { get; init; }
		public required bool IsMember { get; init; }
		public required int MembersCount { get; init; }
		public string Topic { get; init; } = "";
		public string Announcement { get; init; } = "";
		public string Description { get; set; } = "";
		public List<string> Roles { get; } = new List<string>();
		public bool Deleted { get; init; }
		public bool Archived { get; init; }
		public bool IsReadOnly { get; init; }
		public byte[]? Avatar { get; init; }
		public bool Encrypted { get; init; }

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		public override bool Equals(object? obj)
		{
			// A null argument compares an int with null, which is false.
			return GetHashCode() == (obj?.GetHashCode() ?? null);
		}

		/// <summary>
		/// Falls back from Name to NickName to Id, taking the first that is not empty.
		/// </summary>
		public override string ToString()
		{
			if (!Name.IsNullOrEmpty())
			{
				return Name;
			}

			if (!NickName.IsNullOrEmpty())
			{
				return NickName;
			}

			return Id;
		}
	}

	/// <summary>
	/// Thrown by GetRtmConnection and passed to onFailedCallback when the socket leaves the Open
	/// state.
	/// </summary>
	public class RocketChatRtmException : Exception
	{
		public RocketChatRtmException(string message) : base(message) { }
		public RocketChatRtmException(string message, Exception innerException) : base(message, innerException) { }
	}
}
