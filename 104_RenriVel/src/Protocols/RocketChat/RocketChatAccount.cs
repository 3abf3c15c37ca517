/*
 * Connects the account to a Rocket.Chat server, keeps the user's rooms and the users it meets as
 * contacts, and serves the chat calls of the IM interface. GoOnlineInt logs in over REST and keeps
 * the user id and token that SendAsync attaches to every later request. It then connects and logs
 * in the realtime client, whose login callback subscribes to room messages and user statuses.
 * LoadRoomsAsync stores rooms from subscriptions.get and fills roomTypes, so RoomApi can pick the
 * channels, groups or im path for each room-level call. Calls started by the user go through
 * RunAsync, which uses the account's token and turns a failure into a reported error and a default
 * answer. GoOfflineInt cancels that token, disconnects, logs out and drops the HTTP client, so
 * every later call ends as cancelled.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Attachments;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.RocketChat.Client;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Sync;

namespace RenriVel.Protocols.RocketChat
{
    /// <summary>
    /// A Rocket.Chat account: it signs in over the REST API (api/v1) for the rooms, users and
    /// history, and over the realtime client (RocketChatClientRtm) for the new messages. The
    /// user's rooms are kept as contacts of the account folder. Threads, saved messages, reminders
    /// and snoozing are not offered.
    /// </summary>
    public sealed class RocketChatAccount : SynchronizableAccount, IIMAccount
    {
        /// <summary>
        /// Room id to the type letter given by subscriptions.get ("c" when none is given). It also
        /// tells which rooms the user belongs to: GetAllChannels and GetSupportedChannelActions
        /// test membership with it, and RemoveStoredRoom drops the entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> roomTypes = new();
        /// <summary>
        /// User id to user name, filled by GetOrAddUser; im.create in OpenMultichat takes user
        /// names rather than ids.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> userNames = new();

        /// <summary>
        /// Non-null while the REST session exists; the Status setter and IsConnected test it, and
        /// Http throws once it is null.
        /// </summary>
        private HttpClient? httpClient;
        private RocketChatClientRtm? rtmClient;
        private CancellationTokenSource? cancellationTokenSource;
        /// <summary>
        /// Set in GoOnlineInt without a trailing slash and always with a scheme, so paths are
        /// appended with a single slash.
        /// </summary>
        private string baseUrl = string.Empty;
        private string? userId;
        /// <summary>
        /// Sent as X-Auth-Token, with userId as X-User-Id, on every request made after login.
        /// </summary>
        private string? authToken;
        private ExtendedOnlineStatus status = new(OnlineStatus.Offline, "");

        public event EventHandler<IIMAccount>? InitialSyncCompleted;
        public event EventHandler<PresenceStatusEventArgs>? PresenceChanged;
        public event EventHandler<ItemWithAccountEventArgs<IIMMessage>>? MessageReceived;
        public event EventHandler<IMContactAndStatusEventArgs>? StatusChanged;
        public event EventHandler<IMChatStateChangedEventArgs>? ChatStateChanged;
        public event EventHandler? OwnAvatarChanged;
        public event EventHandler<IMChatArchiveLoadedEventArgs>? ArchiveMessagesLoaded;
        public event EventHandler<ContactIM>? LastReadChanged;
        public event EventHandler<IMChannelMembersChangedEventArgs>? ChannelMembersChanged;

        internal RocketChatAccount(DataStore localDataStore, DataStore? roamingDataStore, IBindingAccount bindingAccount,
            RocketChatAccountConfiguration config, IInteractionController controller)
            : base(localDataStore, roamingDataStore!, bindingAccount, config, controller)
        {
        }

        public RocketChatAccountConfiguration RocketChatConfiguration => (RocketChatAccountConfiguration)Configuration;

        /// <summary>
        /// None while offline, so a call started then cannot be cancelled by GoOffline.
        /// </summary>
        public CancellationToken CancellationToken => cancellationTokenSource?.Token ?? CancellationToken.None;

        public Folder ContactsFolder => GetHomeFolder(FolderType.Contact);

        public Folder ChatFolder => GetHomeFolder(FolderType.Chat);

        /// <summary>The last known status of each user by id, filled from the user-status stream.</summary>
        public ConcurrentDictionary<string, ExtendedOnlineStatus> UserStatuses { get; } = new();

        /// <summary>
        /// Empty before login, so no message sender matches it until then.
        /// </summary>
        public string UserUin => userId ?? string.Empty;

        /// <summary>
        /// The own user is stored as a contact only after GetOrAddUser met it, for example as the
        /// sender of one of the user's messages.
        /// </summary>
        public byte[] OwnAvatar => ContactsFolder?.ContactItems.FindItemByUniqueId(UserUin)?.Avatar!;

        public int MaxStatusTextLength => 120;

        public OnlineStatus[] SupportedStates => [OnlineStatus.Online, OnlineStatus.Away, OnlineStatus.DoNotDisturb];

        public ChatSpecialFolderType SupportedSpecialFolderTypes =>
            ChatSpecialFolderType.DirectMessages | ChatSpecialFolderType.Channels;

        public ChatAllowedTextFormatting AllowedTextFormatting => ChatAllowedTextFormatting.Markdown | ChatAllowedTextFormatting.Emoticons | ChatAllowedTextFormatting.Link;

        public ReadOnlyDictionary<string, string> CustomEmoji { get; } = new(new Dictionary<string, string>());

        /// <summary>Rocket.Chat's emoji set ends at Emoji 11.</summary>
        public double? MaxEmojiVersion => 11;

        public Dictionary<string, string> AllowedReactions => new();

        /// <summary>
        /// Spaces in a new channel name are replaced with hyphens.
        /// </summary>
        public IReadOnlyDictionary<string, string> ForbiddenChannelNameCharacters => new Dictionary<string, string> { { " ", "-" } };

        /// <summary>
        /// Setting the status stores it in the configuration and, when connected, sends it to the
        /// server (users.setStatus: "online", "away" or "busy").
        /// </summary>
        public ExtendedOnlineStatus Status
        {
            get => status;
            set
            {
                // The configuration is written first, so the next GoOnlineInt restores this status
                // from it.
                status = value;
                RocketChatConfiguration.UserStatus = value.Status;
                RocketChatConfiguration.UserStatusText = value.Text;
                if (httpClient != null)
                {
                    // Any status other than Away and DoNotDisturb, including Offline, is sent as
                    // "online".
                    var presence = value.Status switch
                    {
                        OnlineStatus.Away => "away",
                        OnlineStatus.DoNotDisturb => "busy",
                        _ => "online",
                    };
                    // Not awaited; the event below fires at once, and a failing request is only
                    // reported through RunAsync.
                    _ = RunAsync(ct => PostAsync("users.setStatus", new JsonObject { ["status"] = presence, ["message"] = value.Text ?? string.Empty }, ct));
                }

                PresenceChanged?.Invoke(this, new PresenceStatusEventArgs(value));
            }
        }

        public IAccountConfigurationWithIM IMConfiguration => RocketChatConfiguration;

        public IMAccountCapabilities Capabilities =>
            IMAccountCapabilities.FileTransfer | IMAccountCapabilities.SupportsChannels | IMAccountCapabilities.SupportsPrivateChannels |
            IMAccountCapabilities.SupportsPublicChannels | IMAccountCapabilities.StatusChange | IMAccountCapabilities.OpenChat;

        #region REST

        /// <summary>
        /// Going through this property makes a call made while offline end as a cancellation, which
        /// RunAsync answers with default.
        /// </summary>
        private HttpClient Http => httpClient ?? throw new OperationCanceledException();

        private async Task<T> SendAsync<T>(HttpMethod method, string path, JsonObject? body, JsonTypeInfo<T> typeInfo, CancellationToken cancellationToken)
            where T : RocketChatResponse
        {
            // The path may carry a query string built by the caller, for example
            // "channels.list?offset=0&count=100".
            using var request = new HttpRequestMessage(method, baseUrl + "/api/v1/" + path);
            // The login request runs before a token exists, so it goes out without the auth
            // headers.
            if (authToken != null)
            {
                request.Headers.Add("X-Auth-Token", authToken);
                request.Headers.Add("X-User-Id", userId);
            }

            if (body != null)
            {
                request.Content = new StringContent(body.ToJsonString(), Encoding.UTF8, "application/json");
            }

            using var response = await Http.SendAsync(request, cancellationToken).ConfigureAwait(false);
            // The body is read whatever the HTTP status, and success is judged from the JSON.
            var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            var result = JsonSerializer.Deserialize(json, typeInfo);
            // A response fails only if Success is false and Status is not "success" as well, so
            // either flag is enough to pass; a null result also fails. The message names the path,
            // e.g. "login: " followed by the server's error or, if there is none, the HTTP reason
            // phrase.
            if (result == null || !result.Success && result.Status != "success")
            {
                throw new RocketChatRtmException($"{path}: {result?.Error ?? response.ReasonPhrase}");
            }

            // The raw JSON stays on the result next to the typed fields.
            result.Json = json;
            return result;
        }

        /// <summary>
        /// Used where only success or failure matters; the answer is read as the base response
        /// type.
        /// </summary>
        private Task<RocketChatResponse> PostAsync(string path, JsonObject body, CancellationToken cancellationToken)
            => SendAsync(HttpMethod.Post, path, body, RocketChatJsonSourceGenerationContext.Default.RocketChatResponse, cancellationToken);

        /// <summary>Runs a server call of the user's; a failure is reported and answers default.</summary>
        private async Task<T?> RunAsync<T>(Func<CancellationToken, Task<T>> func)
        {
            try
            {
                return await func(CancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                return default;
            }
            catch (Exception e)
            {
                WorkerStatus?.ReportException(e);
                return default;
            }
        }

        /// <summary>The REST path prefix of a room's type: channels (c), groups (p) or im (d).</summary>
        private string RoomApi(string roomId) => roomTypes.TryGetValue(roomId, out var type) ? type switch
        {
            "p" => "groups",
            "d" => "im",
            _ => "channels",
        } : "channels";

        #endregion

        #region Account

        public override IFolderSynchronizer GetFolderSynchronizer(Folder folder) => null!;

        /// <summary>
        /// The account folder is answered for the chat and contact types alike, so rooms, users and
        /// messages all live in that one folder; nothing is answered before it exists.
        /// </summary>
        public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
        {
            if (AccountFolder is null)
            {
                yield break;
            }

            if (folderType.HasFlag(FolderType.Chat) || folderType.HasFlag(FolderType.Contact))
            {
                yield return AccountFolder;
            }
        }

        public override Folder GetSpecialFolder(SpecialFolderType type, bool create) => null!;

        public override string GetSpecialFolderPath(SpecialFolderType type) => null!;

        public override SpecialFolderType GetSpecialFolderType(Folder folder) => SpecialFolderType.Undefined;

        /// <summary>
        /// No item synchronizer is offered; contacts and messages are added to the folders directly
        /// by this class.
        /// </summary>
        public override bool TryGetItemSynchronizer<T>(Folder folder, FolderType resourceType, [NotNullWhen(true)] out IItemSynchronizer<T>? synchronizer)
        {
            synchronizer = null;
            return false;
        }

        /// <summary>
        /// Signs in over REST (for the token) and over the realtime client, loads the user's rooms
        /// into the contacts and subscribes to the user's messages and the users' statuses.
        /// </summary>
        protected override async void GoOnlineInt()
        {
            // An existing source is kept, so a second GoOnline before GoOffline shares the same
            // token.
            cancellationTokenSource ??= new CancellationTokenSource();
            var cancellationToken = CancellationToken;

            try
            {
                var config = RocketChatConfiguration;
                baseUrl = config.BaseUrl.TrimEnd('/');
                if (!baseUrl.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !baseUrl.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    baseUrl = "https://" + baseUrl;
                }

                httpClient = Controller.CreateHttpClient(null, LoggingWriter, false, true, false, null, true);
                var credentials = config.Credentials;
                // authToken is still unset here, so SendAsync sends no auth headers with the
                // login.
                var login = await SendAsync(HttpMethod.Post, "login",
                    new JsonObject { ["user"] = credentials.Username, ["password"] = credentials.RevealPassword() },
                    RocketChatJsonSourceGenerationContext.Default.LoginResponse, cancellationToken).ConfigureAwait(false);
                userId = login.Data?.UserId;
                authToken = login.Data?.AuthToken;

                // Connect, log in, then listen: OnRtmLogin subscribes after the realtime login,
                // and ListenAsync is started without waiting, with OnRtmFailed taking the account
                // offline when it fails.
                rtmClient = new RocketChatClientRtm(baseUrl, LoggingWriter, WorkerStatus);
                await rtmClient.ConnectAsync(cancellationToken).ConfigureAwait(false);
                await rtmClient.LoginAsync(credentials.Username, credentials.RevealPassword(), cancellationToken, OnRtmLogin).ConfigureAwait(false);
                _ = rtmClient.ListenAsync(cancellationToken, OnRtmFailed);

                // Rooms are loaded after the realtime connection is up; rooms already stored are
                // kept as they are.
                await LoadRoomsAsync(cancellationToken).ConfigureAwait(false);

                // The saved status is only assigned to the field here, not sent to the server as
                // the Status setter would.
                status = new ExtendedOnlineStatus(config.UserStatus, config.UserStatusText ?? string.Empty);
                PresenceChanged?.Invoke(this, new PresenceStatusEventArgs(status));
                InitialSyncCompleted?.Invoke(this, this);
            }
            catch (OperationCanceledException)
            { }
            catch (Exception e)
            {
                WorkerStatus?.ReportException(e);
                // Any other failure during sign-in is reported and takes the account offline.
                GoOffline(OfflineReason.BrokenConnection);
            }
        }

        /// <summary>After the realtime login the user's messages and the users' statuses are streamed.</summary>
        private async void OnRtmLogin(RtmResultEvent result)
        {
            try
            {
                // Read once into a local, because GoOfflineInt sets the field to null.
                var client = rtmClient;
                if (client == null)
                {
                    return;
                }

                // Messages are subscribed before statuses; a failure in either is only reported
                // and leaves the account online.
                await client.SubscribeChannelMessages(CancellationToken, OnRoomMessage).ConfigureAwait(false);
                await client.SubscribeUserStatus(CancellationToken, OnUserStatus).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                WorkerStatus?.ReportException(e);
            }
        }

        private void OnRtmFailed(Exception e)
        {
            WorkerStatus?.ReportException(e);
            GoOffline(OfflineReason.BrokenConnection);
        }

        /// <summary>Every room the user is subscribed to becomes (or updates) a contact.</summary>
        private async Task LoadRoomsAsync(CancellationToken cancellationToken)
        {
            // All the user's subscriptions come in one request; every room's type is refreshed,
            // but only rooms not yet stored become new contacts.
            var subscriptions = await SendAsync(HttpMethod.Get, "subscriptions.get", null,
                RocketChatJsonSourceGenerationContext.Default.SubscriptionsResponse, cancellationToken).ConfigureAwait(false);
            foreach (var subscription in subscriptions.Updates)
            {
                roomTypes[subscription.RoomId] = subscription.Type ?? "c";
                if (ContactsFolder.ContactItems.FindItemByUniqueId(subscription.RoomId) == null)
                {
                    ContactsFolder.ContactItems.Add(ConvertSubscription(subscription));
                }
            }
        }

        private ContactItem ConvertSubscription(RoomSubscription subscription)
        {
            // Display name is FullName, else Name, else the room id.
            var name = string.IsNullOrEmpty(subscription.FullName) ? subscription.Name ?? subscription.RoomId : subscription.FullName!;
            // Type "d" is a direct chat; every other type is treated as a room.
            var type = subscription.Type == "d" ? IMContactType.Chat : IMContactType.Room;
            // The room's Updated timestamp serves as the item's version id.
            return CreateContact(subscription.RoomId, name, type, subscription.Unread, subscription.Created.Date, subscription.Updated.Date, subscription.Updated.ToString());
        }

        /// <summary>A user of the server as a contact; its id is the Uin and the item's unique id.</summary>
        private ContactItem ConvertUser(UserInfo user)
        {
            // Display name is Name, else UserName, else the id.
            var name = string.IsNullOrEmpty(user.Name) ? user.UserName ?? user.Id : user.Name!;
            var type = user.Type == "bot" ? IMContactType.Bot : IMContactType.Contact;
            var now = DateTime.UtcNow;
            // Creation and change times are the current UTC time, and the version id joins id,
            // user name and name.
            return CreateContact(user.Id, name, type, 0, now, now, user.Id + user.UserName + user.Name);
        }

        /// <summary>
        /// The id becomes both the IM id and the item's unique id, which every FindItemByUniqueId
        /// call in this class matches.
        /// </summary>
        private static ContactItem CreateContact(string id, string name, IMContactType type, int unread, DateTime created, DateTime modified, string versionId)
        {
            var im = new ContactIM(name, IMType.RocketChat, id, string.Empty, id, string.Empty, string.Empty, string.Empty,
                null, null, unread, type, ChatNotificationsType.All, null, null, default, default, default);
            var cName = new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, name, name, string.Empty, string.Empty);
            return new ContactItem(new ContactComposer(
                ContactType.Contact,
                Gender.Unknown,
                default,
                cName,
                name,
                string.Empty, string.Empty, string.Empty,
                null, null, null, null,
                new[] { im },
                string.Empty, string.Empty, string.Empty, string.Empty,
                null, null, null,
                null,
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                default,
                string.Empty, string.Empty,
                created, modified,
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                new ContactClass(StandardContactClass.Public)),
                id,
                versionId);
        }

        /// <summary>A stored user, or the user stored now from what the server told of it.</summary>
        private ContactItem GetOrAddUser(UserInfo user)
        {
            // Only a non-empty user name is remembered, so an earlier name is not overwritten with
            // nothing.
            if (!string.IsNullOrEmpty(user.UserName))
            {
                userNames[user.Id] = user.UserName!;
            }

            // A user already stored is returned unchanged, even if the server now gives another
            // name.
            var contact = ContactsFolder.ContactItems.FindItemByUniqueId(user.Id);
            if (contact == null)
            {
                contact = ConvertUser(user);
                ContactsFolder.ContactItems.Add(contact);
            }

            return contact;
        }

        /// <summary>
        /// Each argument of the event is one message; a message that belongs to no stored room or
        /// has no sender is dropped, and the rest go out in one MessageReceived call.
        /// </summary>
        private Task OnRoomMessage(RtmCollectionEvent evt, CancellationToken cancellationToken)
        {
            var received = new List<IIMMessage>();
            foreach (var arg in evt.Fields?.Args ?? [])
            {
                var message = arg.Deserialize(RocketChatJsonSourceGenerationContext.Default.ChatMessage);
                if (message != null && ConvertMessage(message) is { } converted)
                {
                    received.Add(converted);
                }
            }

            if (received.Count > 0)
            {
                MessageReceived?.Invoke(this, new ItemWithAccountEventArgs<IIMMessage>(this, received));
            }

            return Task.CompletedTask;
        }

        /// <summary>user-status args: [id, username, status number (0 offline, 1 online, 2 away, 3 busy), text].</summary>
        private Task OnUserStatus(RtmCollectionEvent evt, CancellationToken cancellationToken)
        {
            foreach (var arg in evt.Fields?.Args ?? [])
            {
                // An argument that is not an array, or has fewer than three items, is skipped.
                if (arg.ValueKind != JsonValueKind.Array || arg.GetArrayLength() < 3)
                {
                    continue;
                }

                var id = arg[0].GetString() ?? string.Empty;
                // For example ["id", "name", 2, "lunch"] becomes Away with text "lunch"; any
                // number other than 1, 2 or 3 counts as Offline.
                var state = arg[2].GetInt32() switch
                {
                    1 => OnlineStatus.Online,
                    2 => OnlineStatus.Away,
                    3 => OnlineStatus.DoNotDisturb,
                    _ => OnlineStatus.Offline,
                };
                var text = arg.GetArrayLength() > 3 && arg[3].ValueKind == JsonValueKind.String ? arg[3].GetString() ?? string.Empty : string.Empty;
                var userStatus = new ExtendedOnlineStatus(state, text);
                // Statuses are kept for every user, but the event fires only for users stored as
                // contacts.
                UserStatuses[id] = userStatus;
                if (ContactsFolder.ContactItems.FindItemByUniqueId(id) is { } contact)
                {
                    StatusChanged?.Invoke(this, new IMContactAndStatusEventArgs(this, contact, userStatus));
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>A message of a stored room, or null; a message already stored is reused.</summary>
        private IIMMessage? ConvertMessage(ChatMessage item)
        {
            // A message already in the chat folder is returned before the room is checked.
            var stored = ChatFolder.ChatMessageItems.FindItemByUniqueId(item.Id, false);
            if (stored != null)
            {
                return stored;
            }

            var channel = ContactsFolder.ContactItems.FindItemByUniqueId(item.RoomId);
            if (channel == null)
            {
                return null;
            }

            // A message whose sender is not told is skipped.
            if (string.IsNullOrEmpty(item.Sender?.Id))
            {
                return null;
            }

            var senderId = item.Sender!.Id!;
            // The sender is stored as a contact if it is not one yet, which also records its user
            // name.
            var author = GetOrAddUser(new UserInfo { Id = senderId, UserName = item.Sender.UserName, Name = item.Sender.Name });
            // A message is outgoing only when the sender id equals the own user id, which is empty
            // before login.
            var flags = senderId == UserUin ? IMFlags.Outgoing : IMFlags.Incoming;
            return new IMMessageComposer(channel.DataObject.Oid, author, channel, IMType.RocketChat, senderId,
                flags, item.CreatedAt.Date, item.ThreadId, string.Empty, item.MessageText ?? string.Empty,
                MessageType.Standard | MessageType.Archive, item.Id);
        }

        /// <summary>The realtime socket is closed and the REST session logged out.</summary>
        protected override async void GoOfflineInt(OfflineReason reason)
        {
            // The token is cancelled and dropped first, so running calls stop and
            // CancellationToken answers None from here on.
            cancellationTokenSource?.Cancel();
            cancellationTokenSource?.Dispose();
            cancellationTokenSource = null;
            // The field is cleared before the awaits, so OnRtmLogin and
            // SendChatStateChangeNotification see no client.
            var client = rtmClient;
            rtmClient = null;
            // httpClient stays set during logout because PostAsync goes through Http; it is
            // cleared only in the finally block.
            var http = httpClient;
            UserStatuses.Clear();
            status = new ExtendedOnlineStatus(OnlineStatus.Offline, string.Empty);
            PresenceChanged?.Invoke(this, new PresenceStatusEventArgs(status));

            try
            {
                if (client != null)
                {
                    // None is used because the account's token has just been cancelled.
                    await client.DisconnectRtm(CancellationToken.None).ConfigureAwait(false);
                    client.Dispose();
                }

                // Logout is sent only when a login gave a token.
                if (http != null && authToken != null)
                {
                    await PostAsync("logout", new JsonObject(), CancellationToken.None).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                WorkerStatus?.ReportException(e);
            }
            finally
            {
                // Cleared even if disconnect or logout failed, so the next GoOnlineInt starts from
                // a new client and no token.
                httpClient = null;
                authToken = null;
                http?.Dispose();
            }
        }

        /// <summary>
        /// Both must be set: httpClient by GoOnlineInt after login, and the token source until
        /// GoOfflineInt.
        /// </summary>
        public bool IsConnected() => httpClient != null && cancellationTokenSource != null;

        #endregion

        #region Contacts and channels

        public ExtendedOnlineStatus GetUinOnlineStatus(ContactIM user)
        {
            if (user.Uin == UserUin)
            {
                return Status;
            }

            // A user not yet seen in the status stream is Unknown.
            return UserStatuses.TryGetValue(user.Uin, out var userStatus) ? userStatus : new ExtendedOnlineStatus(OnlineStatus.Unknown, string.Empty);
        }

        /// <summary>
        /// Answered only from the stored contacts; no server request is made.
        /// </summary>
        public Task<IContact?> GetProfile(string uin, CancellationToken cancellationToken)
            => Task.FromResult<IContact?>(ContactsFolder.ContactItems.FindItemByUniqueId(uin));

        /// <summary>The profile is changed on the server's web page only.</summary>
        public Task<bool> SetProfile(IContact contact) => Task.FromResult(false);

        public Task<IContact?> GetChannel(string channelId, CancellationToken cancellationToken)
            => Task.FromResult<IContact?>(ContactsFolder.ContactItems.FindItemByUniqueId(channelId));

        /// <summary>The public channels of the server (channels.list), the ones the user is not in too.</summary>
        public async Task<ChatPage<ChannelInfo>> GetAllChannels(object? nextPage, string? searchText, CancellationToken cancellationToken)
        {
            // The next-page token is the offset to request. With a page of 100 and a total of 250,
            // pages start at 0, 100 and 200, and 200 + 50 = 250 ends the paging with null.
            var offset = nextPage as int? ?? 0;
            var response = await SendAsync(HttpMethod.Get, $"channels.list?offset={offset}&count=100", null,
                RocketChatJsonSourceGenerationContext.Default.ChannelsResponse, cancellationToken).ConfigureAwait(false);
            // Archived channels are dropped here, so IsArchived is always false in the result. The
            // search filter works on the fetched page, so a page may hold fewer than 100 channels,
            // or none, while more pages follow.
            var channels = response.Channels
                .Where(ch => !ch.Archived)
                .Select(ch => new ChannelInfo
                {
                    Uid = ch.Id,
                    Name = string.IsNullOrEmpty(ch.FullName) ? ch.Name ?? ch.Id : ch.FullName!,
                    Description = ch.Description ?? ch.Topic ?? string.Empty,
                    ContactType = IMContactType.Room,
                    MembersCount = ch.UsersCount,
                    IsMember = roomTypes.ContainsKey(ch.Id),
                    IsArchived = ch.Archived,
                    IsPrivate = ch.Type == "p",
                })
                .Where(ch => string.IsNullOrEmpty(searchText) || ch.Name.Contains(searchText, StringComparison.OrdinalIgnoreCase))
                .ToList();
            var next = response.Offset + response.Count < response.Total ? (object)(response.Offset + response.Count) : null;
            return new ChatPage<ChannelInfo>(channels, next);
        }

        /// <summary>One page of a room's members ({channels|groups|im}.members); the members are stored as contacts.</summary>
        public async Task<ChatPage<IContact>> GetChannelMembers(ContactIM channel, string? searchText, object? nextPage, CancellationToken cancellationToken)
        {
            var offset = nextPage as int? ?? 0;
            // The room id is escaped for the query; the search text goes to the server's filter
            // parameter.
            var query = $"{RoomApi(channel.Uin)}.members?roomId={Uri.EscapeDataString(channel.Uin)}&offset={offset}&count=100";
            if (!string.IsNullOrEmpty(searchText))
            {
                query += "&filter=" + Uri.EscapeDataString(searchText);
            }

            var response = await SendAsync(HttpMethod.Get, query, null, RocketChatJsonSourceGenerationContext.Default.RoomMembersResponse, cancellationToken).ConfigureAwait(false);
            // Every member returned is stored as a contact, which also records its user name for
            // OpenMultichat.
            var members = response.Members.Select(GetOrAddUser).Cast<IContact>().ToList();
            var next = response.Offset + response.Count < response.Total ? (object)(response.Offset + response.Count) : null;
            return new ChatPage<IContact>(members, next);
        }

        public async Task<int> GetChannelMembersCount(IContact channel)
        {
            var id = channel.PrimaryIM.Uin;
            // A page of one is asked for because only Total is read. This call uses the account's
            // token.
            var response = await SendAsync(HttpMethod.Get, $"{RoomApi(id)}.members?roomId={Uri.EscapeDataString(id)}&count=1", null,
                RocketChatJsonSourceGenerationContext.Default.RoomMembersResponse, CancellationToken).ConfigureAwait(false);
            return response.Total;
        }

        public Task<ChatPage<IContact>> SearchUsers(string? searchText, object? nextPage, CancellationToken cancellationToken)
        {
            // Only stored contacts of type Contact are searched, so rooms and bots are left out
            // and the result is one page.
            var users = ContactsFolder.ContactItems
                .Where(c => c.PrimaryIM?.ContactType == IMContactType.Contact)
                .Where(c => string.IsNullOrEmpty(searchText) || c.FileAs.Contains(searchText, StringComparison.OrdinalIgnoreCase))
                .Cast<IContact>()
                .ToList();
            return Task.FromResult(new ChatPage<IContact>(users, null));
        }

        /// <summary>A room the user is in can be left; any other channel can only be joined.</summary>
        public ChatChannelActionType GetSupportedChannelActions(ChannelInfo channel, IContact? selectedMember)
        {
            // Creating a channel is always offered; leaving needs a stored room, and joining is
            // offered only for rooms the user is not in.
            var actions = ChatChannelActionType.CreateChannel;
            if (roomTypes.ContainsKey(channel.Uid))
            {
                actions |= ChatChannelActionType.LeaveChannel;
            }
            else if (channel.ContactType == IMContactType.Room)
            {
                actions |= ChatChannelActionType.JoinChannel;
            }

            return actions;
        }

        /// <summary>Only the user's own messages can be deleted.</summary>
        public ChatMessageActionType GetSupportedMessageActions(IIMMessage message)
        {
            // An outgoing message, one without the Incoming flag, may also be deleted.
            var actions = ChatMessageActionType.Copy | ChatMessageActionType.Reactions;
            if (!message.Flags.HasFlag(IMFlags.Incoming))
            {
                actions |= ChatMessageActionType.DeleteMessage;
            }

            return actions;
        }

        /// <summary>
        /// Adding a contact opens a direct room with that user.
        /// </summary>
        public void AddContact(ContactIM user) => _ = OpenMultichat([user]);

        // No privacy lists, contact renaming or roster groups here (Capabilities has none of them).
        public RenriVel.Storage.Application.PrivacyList.PrivacyList CurrentPrivacyList => null;
        public void RenameContact(ContactIM user, string newName) => throw new NotSupportedException();
        public void SetContactGroup(ContactIM user, string newGroupName) => throw new NotSupportedException();

        public void GrantAuthorization(ContactIM user, bool subscribe)
        {
            // Rocket.Chat has no subscription authorization; contacts are the server's users.
        }

        public void RequestAuthorization(ContactIM user)
        {
            // Rocket.Chat has no subscription authorization; contacts are the server's users.
        }

        /// <summary>
        /// Removing a contact leaves the room whose id is the contact's Uin.
        /// </summary>
        public void RemoveAuthorization(ContactIM user) => _ = LeaveChannel(user.Uin);

        /// <summary>
        /// The direct room with the users (im.create by their user names) is opened on the server and
        /// stored as a contact; a stored room is reused.
        /// </summary>
        public async Task<IContact?> OpenMultichat(ContactIM[] users)
        {
            return await RunAsync(async ct =>
            {
                // Names are joined with commas. A user whose name is not known is sent by display
                // name; for example, two users become "alice,bob".
                var names = string.Join(",", users.Select(u => userNames.TryGetValue(u.Uin, out var name) ? name : u.DisplayName));
                var response = await SendAsync(HttpMethod.Post, "im.create", new JsonObject { ["usernames"] = names },
                    RocketChatJsonSourceGenerationContext.Default.RoomInfoResponse, ct).ConfigureAwait(false);
                // A room not yet stored is loaded with all subscriptions; if the server gave no
                // room id, the lookup finds nothing and null is answered.
                var roomId = response.Room?.Id ?? string.Empty;
                if (ContactsFolder.ContactItems.FindItemByUniqueId(roomId) == null)
                {
                    await LoadRoomsAsync(ct).ConfigureAwait(false);
                }

                return (IContact?)ContactsFolder.ContactItems.FindItemByUniqueId(roomId);
            }).ConfigureAwait(false);
        }

        /// <summary>A public channel is created over channels.create and a private one over groups.create.</summary>
        public async Task<string?> CreateChannel(CreateChannelInfo channelInfo)
        {
            return await RunAsync(async ct =>
            {
                // After creation all rooms are reloaded, so the new room becomes a contact and
                // roomTypes gives RoomApi its type.
                var response = await SendAsync(HttpMethod.Post, channelInfo.IsPrivate ? "groups.create" : "channels.create",
                    new JsonObject { ["name"] = channelInfo.Name }, RocketChatJsonSourceGenerationContext.Default.CreateChannelResponse, ct).ConfigureAwait(false);
                await LoadRoomsAsync(ct).ConfigureAwait(false);
                return response.Room?.Id;
            }).ConfigureAwait(false);
        }

        public Task UpdateChannel(IContact oldChannel, ContactIM newChannel)
        {
            return RunAsync(async ct =>
            {
                var id = oldChannel.PrimaryIM.Uin;
                var api = RoomApi(id);
                // Rename and purpose are sent only when they changed, and both can go out in one
                // update.
                if (oldChannel.PrimaryIM.DisplayName != newChannel.DisplayName)
                {
                    await PostAsync(api + ".rename", new JsonObject { ["roomId"] = id, ["name"] = newChannel.DisplayName }, ct).ConfigureAwait(false);
                }

                if (oldChannel.PrimaryIM.Purpose != newChannel.Purpose)
                {
                    await PostAsync(api + ".setPurpose", new JsonObject { ["roomId"] = id, ["purpose"] = newChannel.Purpose }, ct).ConfigureAwait(false);
                }

                return true;
            });
        }

        public Task InviteChannelMembers(IEnumerable<ContactIM> users, string channelId)
        {
            return RunAsync(async ct =>
            {
                // One invite per user, in turn; the first failure stops the remaining invites.
                foreach (var user in users)
                {
                    await PostAsync(RoomApi(channelId) + ".invite", new JsonObject { ["roomId"] = channelId, ["userId"] = user.Uin }, ct).ConfigureAwait(false);
                }

                return true;
            });
        }

        public Task KickChannelMember(ContactIM user, string channelId)
            => RunAsync(ct => PostAsync(RoomApi(channelId) + ".kick", new JsonObject { ["roomId"] = channelId, ["userId"] = user.Uin }, ct));

        public Task ArchiveChannel(string channelId)
            => RunAsync(ct => PostAsync(RoomApi(channelId) + ".archive", new JsonObject { ["roomId"] = channelId }, ct));

        public Task UnarchiveChannel(string channelId)
            => RunAsync(ct => PostAsync(RoomApi(channelId) + ".unarchive", new JsonObject { ["roomId"] = channelId }, ct));

        public Task LeaveChannel(string channelId)
        {
            return RunAsync(async ct =>
            {
                await PostAsync(RoomApi(channelId) + ".leave", new JsonObject { ["roomId"] = channelId }, ct).ConfigureAwait(false);
                // Local state is removed only after the server accepted the request.
                RemoveStoredRoom(channelId);
                return true;
            });
        }

        public Task DeleteChannel(string channelId)
        {
            return RunAsync(async ct =>
            {
                await PostAsync(RoomApi(channelId) + ".delete", new JsonObject { ["roomId"] = channelId }, ct).ConfigureAwait(false);
                RemoveStoredRoom(channelId);
                return true;
            });
        }

        private void RemoveStoredRoom(string roomId)
        {
            roomTypes.TryRemove(roomId, out _);
            var room = ContactsFolder.ContactItems.FindItemByUniqueId(roomId);
            if (room != null)
            {
                ContactsFolder.ContactItems.Remove(room);
            }
        }

        public Task JoinChannel(string channelId)
        {
            return RunAsync(async ct =>
            {
                // Join always uses the channels path; rooms are then reloaded so the joined one is
                // stored.
                await PostAsync("channels.join", new JsonObject { ["roomId"] = channelId }, ct).ConfigureAwait(false);
                await LoadRoomsAsync(ct).ConfigureAwait(false);
                return true;
            });
        }

        public Task Snooze(bool enable, DateTime beginDate, DateTime endDate, CancellationToken cancellationToken) => throw new NotSupportedException();

        /// <summary>Threads are not read by this account.</summary>
        public bool CanReplyToMessage(ContactIM channel) => false;

        public Task<string?> TransformUriToLocal(Uri uri) => Task.FromResult<string?>(null);

        #endregion

        #region Messages

        public ChatMessagesContext CreateEmptyMessagesContext() => new ChatMessagesContext();

        /// <summary>
        /// One page of a room's history ({channels|groups|im}.history). Older pages end at the
        /// oldest message shown, newer ones start at the newest.
        /// </summary>
        public async Task<ChatPage> GetMessages(ContactIM user, ChatMessagesContext context, MessagesDirection direction, int? pageSize, CancellationToken cancellationToken)
        {
            // The default page size is 20.
            var count = pageSize ?? 20;
            var query = $"{RoomApi(user.Uin)}.history?roomId={Uri.EscapeDataString(user.Uin)}&count={count}";
            // Newer pages start after the newest message shown, and older pages end before the
            // oldest, both sent as round-trip ("o") UTC times. With no such message in the
            // context, the latest page is fetched.
            if (direction == MessagesDirection.Latter && context.LatestMessage != null)
            {
                query += "&oldest=" + Uri.EscapeDataString(context.LatestMessage.Time.ToUniversalTime().ToString("o"));
            }
            else if (direction == MessagesDirection.Older && context.OldestMessage != null)
            {
                query += "&latest=" + Uri.EscapeDataString(context.OldestMessage.Time.ToUniversalTime().ToString("o"));
            }

            var history = await SendAsync(HttpMethod.Get, query, null, RocketChatJsonSourceGenerationContext.Default.ChannelHistoryResponse, cancellationToken).ConfigureAwait(false);
            var messages = new List<IIMMessage>();
            var received = new List<IIMMessage>();
            // Sorted by creation time, so the first message is the oldest and the last the newest.
            foreach (var item in history.Messages.OrderBy(m => m.CreatedAt))
            {
                var stored = ChatFolder.ChatMessageItems.FindItemByUniqueId(item.Id, false);
                var message = stored ?? ConvertMessage(item);
                if (message == null)
                {
                    continue;
                }

                // Only messages not stored before are announced through MessageReceived; stored
                // ones still appear in the page.
                if (stored == null)
                {
                    received.Add(message);
                }

                messages.Add(message);
            }

            if (received.Count > 0)
            {
                MessageReceived?.Invoke(this, new ItemWithAccountEventArgs<IIMMessage>(this, received));
            }

            // A full page counts as having more, so an exact multiple of the page size needs one
            // more, empty fetch to end.
            var hasMore = history.Messages.Length >= count;
            // Only a fetch that is not for newer messages updates whether older ones remain.
            if (direction != MessagesDirection.Latter)
            {
                context.HasOlderMessages = hasMore;
            }

            return new ChatPage(messages, null, hasMore, messages.FirstOrDefault(), messages.LastOrDefault());
        }

        public Task<ChatPage> GetThreadReplies(string channelId, string thread, string? cursor, CancellationToken cancellationToken)
            => throw new NotSupportedException();

        /// <summary>The special folders offered (direct messages, channels) list contacts, not messages.</summary>
        public Task<ChatPage> GetSpecialFolderMessages(ChatSpecialFolderType specialFolder, string? nextPageCursor, CancellationToken cancellationToken)
            => Task.FromResult(ChatPage.Empty);

        /// <summary>The server keeps the history; there is no separate archive.</summary>
        public Task GetArchivedMessages(ContactIM user, string requestId, CancellationToken cancellationToken) => Task.CompletedTask;

        public bool HasArchivedMessages(ContactIM user) => false;

        public void DeleteHistory(IMType? type, string? uin)
        {
            // Only local history is deleted; no server request is made.
            var history = new IMHistory(this);
            if (uin is null)
            {
                history.DeleteHistory();
            }
            else
            {
                history.DeleteHistory(type ?? IMType.RocketChat, uin);
            }
        }

        public bool IsThreadUnread(string channelId, string thread)
        {
            var root = ChatFolder.ChatMessageItems.FindItemByUniqueId(thread, false);
            // A thread is unread when its last reply is newer than the last read; a root message
            // that is not stored counts as read.
            return root?.ThreadInfo is { } info && info.LastReply > info.LastRead;
        }

        /// <summary>The room is marked read on the server (subscriptions.read).</summary>
        public async void SetLastRead(ContactIM user, string lastRead, string thread)
        {
            // RunAsync catches all failures, so none escape this async void; LastReadChanged fires
            // only after the server accepted the request.
            await RunAsync(async ct =>
            {
                await PostAsync("subscriptions.read", new JsonObject { ["rid"] = user.Uin }, ct).ConfigureAwait(false);
                LastReadChanged?.Invoke(this, user);
                return true;
            }).ConfigureAwait(false);
        }

        public async void SendMessage(IIMMessage msg, Action<CompletionEventArgs> completed)
        {
            try
            {
                // rid is the room id; tmid is added only when a thread is given.
                var message = new JsonObject { ["rid"] = msg.Channel.PrimaryIM.Uin, ["msg"] = msg.Message };
                if (!string.IsNullOrEmpty(msg.Thread))
                {
                    message["tmid"] = msg.Thread;
                }

                // Only success is checked from the answer. A failure, including being offline,
                // goes to the completion callback as an exception.
                await SendAsync(HttpMethod.Post, "chat.sendMessage", new JsonObject { ["message"] = message },
                    RocketChatJsonSourceGenerationContext.Default.ChatMessageResponse, CancellationToken).ConfigureAwait(false);
                completed?.Invoke(new CompletionEventArgs(CompletionStatus.RanToCompletion));
            }
            catch (Exception e)
            {
                completed?.Invoke(new CompletionEventArgs(e));
            }
        }

        public async void SendChatStateChangeNotification(ContactIM user, ChatStateType state, string thread)
        {
            // Nothing is sent while the realtime client is missing.
            var client = rtmClient;
            if (client == null)
            {
                return;
            }

            try
            {
                var name = RocketChatConfiguration.Credentials.Username;
                // Typing is reported as on only for Composing; every other state reports it off.
                await client.SendRoomTyping(user.Uin, name, thread, state == ChatStateType.Composing, CancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                WorkerStatus?.ReportException(e);
            }
        }

        /// <summary>Each file is uploaded into the room (rooms.upload); the description goes with the first.</summary>
        public async Task<bool> SendFiles(ContactIM user, string thread, List<(Stream stream, string fileName)> files, string? description)
        {
            return await RunAsync(async ct =>
            {
                // The description goes with the first file only; for three files, the second and
                // third are sent without it.
                var comment = description;
                foreach (var (stream, fileName) in files)
                {
                    // Uploads are multipart, not JSON, so they bypass SendAsync and set the auth
                    // headers themselves.
                    using var request = new HttpRequestMessage(HttpMethod.Post, baseUrl + "/api/v1/rooms.upload/" + user.Uin);
                    request.Headers.Add("X-Auth-Token", authToken);
                    request.Headers.Add("X-User-Id", userId);
                    var content = new MultipartFormDataContent { { new StreamContent(stream), "file", fileName } };
                    if (!string.IsNullOrEmpty(comment))
                    {
                        content.Add(new StringContent(comment), "description");
                    }

                    if (!string.IsNullOrEmpty(thread))
                    {
                        content.Add(new StringContent(thread), "tmid");
                    }

                    request.Content = content;
                    using var response = await Http.SendAsync(request, ct).ConfigureAwait(false);
                    // Success here comes from the HTTP status, not from a JSON flag; the first
                    // failing upload stops the rest.
                    response.EnsureSuccessStatusCode();
                    comment = null;
                }

                return true;
            }).ConfigureAwait(false);
        }

        public async Task<IAttachment> EnsureDownloaded(IIMMessage msg, IAttachment attachment, CancellationToken cancellationToken, Action<long, int>? onProgressChaged)
        {
            // An attachment that is already local is returned as it is.
            if (attachment.AttachmentType == AttachmentType.Local)
            {
                return attachment;
            }

            // A server-relative reference gets baseUrl in front of it.
            var url = attachment.ReferenceUri.StartsWith("/", StringComparison.Ordinal) ? baseUrl + attachment.ReferenceUri : attachment.ReferenceUri;
            using var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.Add("X-Auth-Token", authToken);
            request.Headers.Add("X-User-Id", userId);
            using var response = await Http.SendAsync(request, cancellationToken).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            // The whole body is read into memory, so progress is reported only once, as complete.
            var content = new MemoryStream(await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
            onProgressChaged?.Invoke(content.Length, 100);
            var downloaded = new AttachmentComposer(attachment.Filename, attachment.Description, attachment.ReferenceUri, content, attachment.ContentType, AttachmentType.Local);
            // The downloaded copy takes the remote attachment's place in the message.
            msg.Attachments.Remove(attachment);
            msg.Attachments.Add(downloaded);
            return downloaded;
        }

        public Task DeleteMessage(string messageId, string channelId)
            => RunAsync(ct => PostAsync("chat.delete", new JsonObject { ["roomId"] = channelId, ["msgId"] = messageId }, ct));

        public Task SaveMessage(string messageId, string channelId) => throw new NotSupportedException();

        public Task UnsaveMessage(string messageId, string channelId) => throw new NotSupportedException();

        /// <summary>End-to-end encrypted rooms are not decrypted by this account; the text is shown as it came.</summary>
        public string DecryptMessage(IIMMessage msg) => msg.Message;

        /// <summary>
        /// Resets the stored passphrase to a new, empty configuration.
        /// </summary>
        public void ClearPassphrase() => RocketChatConfiguration.Passphrase = new PassphraseConfiguration();

        /// <summary>
        /// Adding and removing a reaction use the same endpoint and differ only in shouldReact.
        /// </summary>
        public Task AddReaction(ContactIM user, MessageReaction reaction)
            => RunAsync(ct => PostAsync("chat.react", new JsonObject { ["messageId"] = reaction.MessageId, ["emoji"] = reaction.EmojiName, ["shouldReact"] = true }, ct));

        public Task DeleteReaction(ContactIM user, MessageReaction reaction)
            => RunAsync(ct => PostAsync("chat.react", new JsonObject { ["messageId"] = reaction.MessageId, ["emoji"] = reaction.EmojiName, ["shouldReact"] = false }, ct));

        public Task AddReminder(ContactIM user, string messageId, string? note, DateTime reminderTime) => throw new NotSupportedException();

        public Task DeleteReminder(ContactIM user, string messageId, string? note) => throw new NotSupportedException();

        #endregion
    }
}
