/*
 * Connects the account to Microsoft Graph with its stored OAuth credentials, then handles chats,
 * team channels, messages, files, reactions and message search through the Graph client.
 * GoOnlineInt builds the HTTP and Graph clients, reads the signed-in user and the tenant, restores
 * the saved status and starts contact synchronization; when that finishes, OnContactsSynchronized
 * hands on to the contact synchronizer's StartRtm. GoOfflineInt takes the same state down again.
 * Most operations first call FindConversation: a TeamChannel contact is addressed under its team's
 * id, and any other contact under the /chats paths. Many writes and reads run through
 * ExecuteCommandAsync, which passes them to the request issuer together with a cancellation token.
 */
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using RenriVel.Sync;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Microsoft.Graph.Models.ODataErrors;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using AttachmentType = RenriVel.Attachments.AttachmentType;
using Folder = RenriVel.Storage.Application.Folder;

namespace RenriVel.Protocols.Teams;

/// <summary>
/// The core of the Teams account: the Graph client signed in with the account's OAuth token, the
/// online state, the users' presences, and the chat operations on chats, teams and channels.
/// </summary>
public sealed partial class TeamsAccount
{
    /// <summary>
    /// The address whose stored credentials authorize the HTTP client in GoOnlineInt.
    /// </summary>
    private static readonly Uri GraphBaseUri = new("https://graph.microsoft.com/");

    private readonly TeamsContactSynchronizer contactSynchronizer;
    private readonly TeamsMessageSynchronizer messageSynchronizer;
    private readonly TeamsRequestIssuer requestIssuer;
    /// <summary>
    /// Passed to each ProgressHttpClient that GoOnlineInt makes. The field is created once per
    /// account, so the same dictionary outlives reconnections.
    /// </summary>
    private readonly ConcurrentDictionary<string, StreamHelper.ProgressReporter> uploadProgress = new();

    /// <summary>
    /// Kept beside graphClient so that EnsureDownloaded can fetch attachment URLs with the same
    /// authorization and GoOfflineInt can dispose it. It is null while offline.
    /// </summary>
    private ProgressHttpClient? _httpClient;
    private GraphServiceClient? graphClient;
    /// <summary>
    /// Created by GoOnlineInt and cancelled, disposed and cleared by GoOfflineInt. Its token goes
    /// to the Graph calls of the connection, so going offline stops them.
    /// </summary>
    private CancellationTokenSource? cancellationTokenSource;
    /// <summary>
    /// Backing field of Status. GoOfflineInt writes it directly so that the offline state is not
    /// saved into the configuration.
    /// </summary>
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

    /// <summary>
    /// The synchronizers and the request issuer hold this account, so they are built once here and
    /// serve every connection.
    /// </summary>
    internal TeamsAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount,
        TeamsAccountConfiguration config, IInteractionController controller)
        : base(localDataStore, roamingDataStore, bindingAccount, config, controller)
    {
        contactSynchronizer = new TeamsContactSynchronizer(this);
        messageSynchronizer = new TeamsMessageSynchronizer(this);
        requestIssuer = new TeamsRequestIssuer(this);
    }

    /// <summary>
    /// The constructor hands the base a TeamsAccountConfiguration. The cast throws
    /// InvalidCastException if Configuration ever holds another type.
    /// </summary>
    public TeamsAccountConfiguration TeamsConfiguration => (TeamsAccountConfiguration)Configuration;

    /// <summary>The Graph client of the current connection; offline there is none.</summary>
    internal GraphServiceClient GraphClient => graphClient ?? throw new OperationCanceledException();

    /// <summary>
    /// Offline there is no source and CancellationToken.None is returned, so such calls are not
    /// cancelled by it; GraphClient throws instead.
    /// </summary>
    internal CancellationToken CancellationToken => cancellationTokenSource?.Token ?? CancellationToken.None;

    /// <summary>The last presence read for each user id.</summary>
    internal ConcurrentDictionary<string, ExtendedOnlineStatus> Presences { get; } = new();

    /// <summary>
    /// Null until GoOnlineInt has read /me; SetLastRead returns early without it.
    /// </summary>
    public string? UserUin => TeamsConfiguration.UserId;

    public byte[]? OwnAvatar => TeamsConfiguration.Avatar;

    public OnlineStatus[] SupportedStates => [OnlineStatus.Online, OnlineStatus.Away, OnlineStatus.DoNotDisturb, OnlineStatus.Invisible];

    public ChatSpecialFolderType SupportedSpecialFolderTypes => ChatSpecialFolderType.DirectMessages | ChatSpecialFolderType.Multichat | ChatSpecialFolderType.Team;

    public ChatAllowedTextFormatting AllowedTextFormatting => ChatAllowedTextFormatting.Markdown | ChatAllowedTextFormatting.Emoticons | ChatAllowedTextFormatting.Link;

    public ReadOnlyDictionary<string, string> CustomEmoji { get; } = new(new Dictionary<string, string>());

    public ExtendedOnlineStatus Status
    {
        get => status;
        // The setter saves the state and its text in the configuration, so the next GoOnlineInt
        // restores them, and then raises PresenceChanged.
        set
        {
            status = value;
            TeamsConfiguration.UserStatus = value.Status;
            TeamsConfiguration.UserStatusText = value.Text;
            PresenceChanged?.Invoke(this, new PresenceStatusEventArgs(value));
        }
    }

    public IAccountConfigurationWithIM IMConfiguration => TeamsConfiguration;

    public IMAccountCapabilities Capabilities => IMAccountCapabilities.FileTransfer | IMAccountCapabilities.SupportsChannels | IMAccountCapabilities.StatusChange | IMAccountCapabilities.UserMentions;

    #region Account

    public override IFolderSynchronizer GetFolderSynchronizer(Folder folder) => null!;

    /// <summary>
    /// Yields the single account folder when the requested type includes Chat or Contact, and
    /// nothing when there is no AccountFolder yet. Because of HasFlag, a combined type that
    /// includes Chat also gets the folder.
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

    /// <summary>
    /// The account has no special folders: lookups give null, and every folder's type is Undefined.
    /// </summary>
    public override Folder GetSpecialFolder(SpecialFolderType type, bool create) => null!;

    public override string GetSpecialFolderPath(SpecialFolderType type) => null!;

    public override SpecialFolderType GetSpecialFolderType(Folder folder) => SpecialFolderType.Undefined;

    /// <summary>
    /// No item synchronizer is offered for any folder or resource type; the out value is null and
    /// the result is false.
    /// </summary>
    public override bool TryGetItemSynchronizer<T>(Folder folder, FolderType resourceType, [NotNullWhen(true)] out IItemSynchronizer<T>? synchronizer)
    {
        synchronizer = null;
        return false;
    }

    /// <summary>
    /// As an async void method it cannot pass exceptions to its caller, so each failure is handled
    /// in the catch blocks here.
    /// </summary>
    protected override async void GoOnlineInt()
    {
        // ??= keeps an existing source, so a second call before going offline shares the same
        // token.
        cancellationTokenSource ??= new CancellationTokenSource();

        try
        {
            // The controller's HTTP client is wrapped with the shared uploadProgress map, and its
            // authorization comes from the credentials stored for GraphBaseUri.
            var httpClient = new ProgressHttpClient(Controller.CreateHttpClient(null, LoggingWriter, false, true, false, null, true), uploadProgress);
            httpClient.SetAuthorization(Credentials.GetCredentials(GraphBaseUri));
            _httpClient = httpClient;
            // The Graph client is stored before the first request, so GraphClient already works
            // for the synchronizers started below.
            graphClient = new GraphServiceClient(httpClient, new GraphAuthProvider(httpClient));

            // /me is the first request, so a refused token shows up here and lands in the 401
            // handler. Its id becomes UserUin, which later comparisons against member and user ids
            // depend on.
            var me = await graphClient.Me.GetAsync(null, CancellationToken).ConfigureAwait(false);
            TeamsConfiguration.UserId = me?.Id;
            TeamsConfiguration.UserName = me?.DisplayName;
            var organization = await graphClient.Organization.GetAsync(null, CancellationToken).ConfigureAwait(false);
            // The tenant id is the id of the first organization returned, or empty when there is
            // none. SetLastRead sends it with the read marker.
            TeamsConfiguration.TenantId = organization?.Value?.FirstOrDefault()?.Id ?? string.Empty;

            // Restores the status last saved by the Status setter; the setter saves it again and
            // raises PresenceChanged.
            Status = new ExtendedOnlineStatus(TeamsConfiguration.UserStatus, TeamsConfiguration.UserStatusText ?? string.Empty);

            contactSynchronizer.GoOnline();
            // Contacts are synchronized first; OnContactsSynchronized is the callback for when
            // that run finishes.
            contactSynchronizer.Synchronize(ContactsFolder, SynchronizationPriority.Foreground, OnContactsSynchronized);
        }
        catch (ODataError e) when (e.ResponseStatusCode == 401)
        {
            // A 401 goes to ReportError, which asks for credentials again, instead of the
            // broken-connection path below.
            ReportError(e);
        }
        catch (OperationCanceledException)
        { }
        catch (Exception e)
        {
            // Any other failure is reported and takes the account offline as a broken connection.
            WorkerStatus?.ReportException(e);
            GoOffline(OfflineReason.BrokenConnection);
        }
    }

    /// <summary>
    /// After the first contact synchronization the users', chats', teams' and presences' pollers
    /// run until the account goes offline; one that fails takes the account offline.
    /// </summary>
    private async void OnContactsSynchronized(CompletionEventArgs args)
    {
        // Raised before the status check, so listeners hear of the first sync even when it did not
        // run to completion.
        InitialSyncCompleted?.Invoke(this, this);

        if (args.CompletionStatus != CompletionStatus.RanToCompletion)
        {
            // Without a completed sync, StartRtm is not called.
            return;
        }

        try
        {
            // Awaited until it ends; cancellation by GoOfflineInt is swallowed by the empty catch
            // below.
            await contactSynchronizer.StartRtm(CancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        { }
        catch (Exception e)
        {
            WorkerStatus?.ReportException(e);
            GoOffline(OfflineReason.BrokenConnection);
        }
    }

    /// <summary>
    /// The order matters: the synchronizer stops first, then the token is cancelled so running
    /// Graph calls end, and only then are the clients dropped and the HTTP client disposed.
    /// </summary>
    protected override void GoOfflineInt(OfflineReason reason)
    {
        contactSynchronizer.GoOffline();
        cancellationTokenSource?.Cancel();
        cancellationTokenSource?.Dispose();
        // Clearing the source makes IsConnected false and lets the next GoOnlineInt create a fresh
        // one.
        cancellationTokenSource = null;
        graphClient = null;
        _httpClient?.Dispose();
        _httpClient = null;
        Presences.Clear();
        // The field is written instead of the Status setter, so the saved UserStatus and text are
        // kept; PresenceChanged still reports offline.
        status = new ExtendedOnlineStatus(OnlineStatus.Offline, string.Empty);
        PresenceChanged?.Invoke(this, new PresenceStatusEventArgs(status));
    }

    /// <summary>
    /// A request refused for its sign-in: the credentials are asked for again and the account
    /// reconnects with them; without them it stays offline.
    /// </summary>
    internal void ReportError(Exception e)
    {
        WorkerStatus?.ReportException(e);
        // The credentials are asked for with the current connection's token, before going offline;
        // the result decides whether to reconnect.
        bool reacquired = Controller.ReacquireCredentials(Credentials, e.Message, CancellationToken, true);
        // The account goes offline whatever the result, so the old clients and token are gone
        // before any new connection starts.
        GoOffline(OfflineReason.LoginCanceled);
        if (reacquired)
        {
            GoOnline();
        }
    }

    /// <summary>
    /// Both must exist. GoOnlineInt creates the source before the Graph client, so this is still
    /// false while the clients are being built.
    /// </summary>
    public bool IsConnected() => graphClient != null && cancellationTokenSource != null;

    /// <summary>
    /// Both overloads only reorder the arguments for the request issuer; throwOnError and
    /// writeAccess pass through unchanged.
    /// </summary>
    internal Task<T> ExecuteCommandAsync<T>(Func<WorkerStatus, CancellationToken, Task<T>> func, CancellationToken cancellationToken, bool throwOnError, bool writeAccess)
        => requestIssuer.ExecuteCommandAsync(func, throwOnError, writeAccess, cancellationToken);

    internal Task ExecuteCommandAsync(Func<WorkerStatus, CancellationToken, Task> action, CancellationToken cancellationToken, bool throwOnError, bool writeAccess)
        => requestIssuer.ExecuteCommandAsync(action, throwOnError, writeAccess, cancellationToken);

    #endregion

    #region Events

    internal void OnStatusChanged(ContactItem contact, ExtendedOnlineStatus presence)
        => StatusChanged?.Invoke(this, new IMContactAndStatusEventArgs(this, contact, presence));

    internal void OnOwnAvatarChanged() => OwnAvatarChanged?.Invoke(this, EventArgs.Empty);

    internal void OnMessagesReceived(IEnumerable<IIMMessage> messages)
        => MessageReceived?.Invoke(this, new ItemWithAccountEventArgs<IIMMessage>(this, messages));

    internal void OnChannelMembersChanged(ContactItem channel, ICollection<ContactItem> removedMembers, ICollection<ContactItem> addedMembers)
        => ChannelMembersChanged?.Invoke(this, new IMChannelMembersChangedEventArgs(this, channel, removedMembers, addedMembers, null));

    #endregion

    #region Teams and channels

    /// <summary>The id of the team whose contact links the channel with this component uid.</summary>
    internal string? FindTeamId(string channelComponentUid)
    {
        // A team is a Room contact whose URIs list its channels' component uids. The first such
        // contact's Uin is the team id, or null when no Room contact lists the uid.
        return ContactsFolder.ContactItems
            .FirstOrDefault(c => c.PrimaryIM?.ContactType == IMContactType.Room && c.URIs.Any(u => u.Url == channelComponentUid))
            ?.PrimaryIM.Uin;
    }

    /// <summary>The first channel contact the team's contact links, its General channel.</summary>
    private ContactItem? FindFirstTeamChannel(ContactItem team)
    {
        // Each URI of the team is looked up as a component uid; URIs matching no contact give null
        // and are passed over by the null-conditional test.
        return team.URIs
            .Select(u => ContactsFolder.ContactItems.FindItemByComponentUid(u.Url))
            .FirstOrDefault(c => c?.PrimaryIM?.ContactType == IMContactType.TeamChannel);
    }

    /// <summary>The segments of a Graph path after its version, e.g. /beta/chats/19:x gives chats, 19:x.</summary>
    private static string[]? ParseGraphPath(string path)
    {
        // RemoveEmptyEntries drops the empty piece before the leading slash. With fewer than two
        // segments, null is returned. Each kept segment is URL-unescaped, so "/beta/chats/19%3Ax"
        // gives chats, 19:x.
        var segments = path.Split(['/'], StringSplitOptions.RemoveEmptyEntries);
        return segments.Length < 2 ? null : segments.Skip(1).Select(Uri.UnescapeDataString).ToArray();
    }

    private (ContactItem? contact, string? teamId) FindConversation(string uin)
    {
        var contact = ContactsFolder.ContactItems.FindItemByUniqueId(uin);
        // Only a TeamChannel contact gets a team id; for any other contact, or none, teamId is
        // null and callers use the /chats paths.
        var teamId = contact?.PrimaryIM?.ContactType == IMContactType.TeamChannel ? FindTeamId(contact.ComponentUid) : null;
        return (contact, teamId);
    }

    public ExtendedOnlineStatus GetUinOnlineStatus(ContactIM user)
    {
        // The user's own status comes from Status, not Presences. Users with no presence read yet
        // are Unknown with empty text.
        if (user.Uin == UserUin)
        {
            return Status;
        }

        return Presences.TryGetValue(user.Uin, out var presence) ? presence : new ExtendedOnlineStatus(OnlineStatus.Unknown, string.Empty);
    }

    /// <summary>
    /// Answered from the synchronized contacts without any Graph request; an unknown uin gives
    /// null.
    /// </summary>
    public Task<IContact?> GetProfile(string uin, CancellationToken cancellationToken)
        => Task.FromResult<IContact?>(ContactsFolder.ContactItems.FindItemByUniqueId(uin));

    public Task<bool> SetProfile(IContact contact) => Task.FromResult(false);

    public Task<IContact?> GetChannel(string channelId, CancellationToken cancellationToken)
        => Task.FromResult<IContact?>(ContactsFolder.ContactItems.FindItemByUniqueId(channelId));

    public Task<ChatPage<ChannelInfo>> GetAllChannels(object? nextPage, string? searchText, CancellationToken cancellationToken)
    {
        // Built from the local TeamChannel contacts. MembersCount is the number of URIs the
        // channel contact holds, and the search text may appear anywhere in FileAs, case ignored.
        var channels = ContactsFolder.ContactItems
            .Where(c => c.PrimaryIM?.ContactType == IMContactType.TeamChannel)
            .Where(c => string.IsNullOrEmpty(searchText) || c.FileAs.Contains(searchText, StringComparison.OrdinalIgnoreCase))
            .Select(c => new ChannelInfo { Uid = c.PrimaryIM.Uin, Name = c.FileAs, ContactType = IMContactType.TeamChannel, MembersCount = c.URIs.Count })
            .ToList();
        // All matches come in one page; the null cursor tells the caller there is no next page.
        return Task.FromResult(new ChatPage<ChannelInfo>(channels, null));
    }

    public Task<ChatPage<IContact>> GetChannelMembers(ContactIM channel, string? searchText, object? nextPage, CancellationToken cancellationToken)
    {
        var contact = ContactsFolder.ContactItems.FindItemByUniqueId(channel.Uin);
        // Members are the contacts whose component uids the channel contact lists as URIs. URIs
        // that match no contact are dropped, and an unknown channel gives an empty list.
        var members = contact?.URIs
            .Select(u => ContactsFolder.ContactItems.FindItemByComponentUid(u.Url))
            .Where(c => c != null && (string.IsNullOrEmpty(searchText) || c.FileAs.Contains(searchText, StringComparison.OrdinalIgnoreCase)))
            .Cast<IContact>()
            .ToList() ?? [];
        return Task.FromResult(new ChatPage<IContact>(members, null));
    }

    public ChatChannelActionType GetSupportedChannelActions(ChannelInfo channel, IContact? selectedMember)
        => ChatChannelActionType.Reactions | ChatChannelActionType.DeleteMessage | ChatChannelActionType.LeaveChannel;

    public ChatMessageActionType GetSupportedMessageActions(IIMMessage message)
    {
        var actions = ChatMessageActionType.Reactions | ChatMessageActionType.Copy | ChatMessageActionType.Reply;
        // Only the user's own messages can be deleted.
        if (!message.Flags.HasFlag(IMFlags.Incoming))
        {
            actions |= ChatMessageActionType.DeleteMessage;
        }

        return actions;
    }

    /// <summary>
    /// The returned task is discarded, so AddContact returns before the chat is opened and a
    /// failure does not reach the caller.
    /// </summary>
    public void AddContact(ContactIM user) => _ = OpenChatInternalAsync([user]);

    // No privacy lists, contact renaming or roster groups here (Capabilities has none of them).
    public RenriVel.Storage.Application.PrivacyList.PrivacyList CurrentPrivacyList => null;
    public void RenameContact(ContactIM user, string newName) => throw new NotSupportedException();
    public void SetContactGroup(ContactIM user, string newGroupName) => throw new NotSupportedException();

    public void GrantAuthorization(ContactIM user, bool subscribe)
    {
        // Teams has no subscription authorization; contacts are the organization's users.
    }

    public void RequestAuthorization(ContactIM user)
    {
        // Teams has no subscription authorization; contacts are the organization's users.
    }

    /// <summary>Hides and leaves the chat, or leaves the team, of the contact.</summary>
    public void RemoveAuthorization(ContactIM user)
    {
        // Both predicates given compare a member's user id with UserUin, and the conversation is
        // the contact's own Uin.
        var remover = new ContactMembershipRemover
        {
            nt = this,
            channelId = user.Uin,
            nx = m => m.GetUserId() == UserUin,
            ny = m => m.GetUserId() == UserUin,
        };
        // The command is not awaited, so RemoveAuthorization returns before any membership is
        // removed.
        _ = ExecuteCommandAsync((_, ct) => remover.RemoveMembersAsync(ct), CancellationToken, false, true);
    }

    private sealed partial class ContactMembershipRemover
    {
        /// <summary>
        /// Set by the object initializer in RemoveAuthorization before RemoveMembersAsync runs.
        /// </summary>
        public TeamsAccount nt = null!;
        public string channelId = null!;
        public Func<ConversationMember, bool> nx = null!;
        public Func<ConversationMember, bool> ny = null!;
    }

    #endregion

    #region Messages

    public async Task<ChatPage> GetMessages(ContactIM user, ChatMessagesContext context, MessagesDirection direction, int? pageSize, CancellationToken cancellationToken)
    {
        var (channel, teamId) = FindConversation(user.Uin);
        // An unknown conversation or an offline account gives an empty page without any request.
        if (channel is null || !IsConnected())
        {
            return ChatPage.Empty;
        }

        // Older pages follow the next link of the previous page; the first page and newer
        // messages are read from the newest message on.
        string? nextLink = direction == MessagesDirection.Older ? context.PrevCursor : null;
        // Older with no cursor means the oldest page was already read, so nothing is fetched.
        if (direction == MessagesDirection.Older && nextLink is null)
        {
            return ChatPage.Empty;
        }

        // pageSize messages per request, 50 when none is given.
        var response = await GetMessagesPage(user.Uin, teamId, nextLink, pageSize ?? 50, cancellationToken).ConfigureAwait(false);
        var messages = response?.Value ?? [];
        if (direction == MessagesDirection.Latter)
        {
            // Latter keeps only messages created after LatestMessageDate. With 10:00 stored, a
            // message at 10:00 is dropped and one at 10:01 kept. A missing CreatedDateTime
            // compares false and is dropped.
            messages = messages.Where(m => m.CreatedDateTime?.UtcDateTime > context.LatestMessageDate).ToList();
        }

        // Stored as archive messages of the conversation; the stored items, not the raw Graph
        // messages, make up the page.
        var stored = messageSynchronizer.StoreMessages(messages, channel, MessageType.Archive);
        if (direction != MessagesDirection.Latter)
        {
            // A Latter read starts from the newest message again, so its next link would not
            // continue the older history. The cursor is changed only for first and Older pages.
            context.PrevCursor = response?.OdataNextLink;
            context.HasOlderMessages = response?.OdataNextLink != null;
        }

        return new ChatPage(stored, context.PrevCursor, context.HasOlderMessages, stored.FirstOrDefault(), stored.LastOrDefault());
    }

    private Task<ChatMessageCollectionResponse?> GetMessagesPage(string uin, string? teamId, string? nextLink, int top, CancellationToken cancellationToken)
    {
        if (teamId != null)
        {
            // A next link is a full URL from an earlier page, so a request builder is made on that
            // URL instead of the path.
            var builder = nextLink is null
                ? GraphClient.Teams[teamId].Channels[uin].Messages
                : new Microsoft.Graph.Teams.Item.Channels.Item.Messages.MessagesRequestBuilder(nextLink, GraphClient.RequestAdapter);
            return builder.GetAsync(r => r.QueryParameters.Top = top, cancellationToken);
        }

        var chatBuilder = nextLink is null
            ? GraphClient.Chats[uin].Messages
            : new Microsoft.Graph.Chats.Item.Messages.MessagesRequestBuilder(nextLink, GraphClient.RequestAdapter);
        return chatBuilder.GetAsync(r =>
        {
            r.QueryParameters.Top = top;
            // Chats are asked for newest first; the channel request above sets no order.
            r.QueryParameters.Orderby = ["createdDateTime desc"];
        }, cancellationToken);
    }

    public async Task<ChatPage> GetThreadReplies(string channelId, string thread, string? cursor, CancellationToken cancellationToken)
    {
        var (channel, teamId) = FindConversation(channelId);
        // Replies exist only in team channels, so a chat or an unknown id gives an empty page.
        if (channel is null || teamId is null)
        {
            return ChatPage.Empty;
        }

        var builder = cursor is null
            ? GraphClient.Teams[teamId].Channels[channelId].Messages[thread].Replies
            : new Microsoft.Graph.Teams.Item.Channels.Item.Messages.Item.Replies.RepliesRequestBuilder(cursor, GraphClient.RequestAdapter);
        var response = await builder.GetAsync(null, cancellationToken).ConfigureAwait(false);
        // Replies are also marked ThreadReply, which DeleteMessage uses to choose the replies
        // path.
        var stored = messageSynchronizer.StoreMessages(response?.Value ?? [], channel, MessageType.Archive | MessageType.ThreadReply);
        return new ChatPage(stored, response?.OdataNextLink, response?.OdataNextLink != null);
    }

    /// <summary>
    /// There are no special-folder messages or server archives here; both calls return at once with
    /// nothing.
    /// </summary>
    public Task<ChatPage> GetSpecialFolderMessages(ChatSpecialFolderType specialFolder, string? nextPageCursor, CancellationToken cancellationToken)
        => Task.FromResult(ChatPage.Empty);

    public Task GetArchivedMessages(ContactIM user, string requestId, CancellationToken cancellationToken) => Task.CompletedTask;

    public bool HasArchivedMessages(ContactIM user) => false;

    public void DeleteHistory(IMType? type, string? uin)
    {
        // A null uin deletes the whole history of this account; otherwise only that user's history
        // is deleted, under Teams when no type is given.
        var history = new IMHistory(this);
        if (uin is null)
        {
            history.DeleteHistory();
        }
        else
        {
            history.DeleteHistory(type ?? IMType.Teams, uin);
        }
    }

    /// <summary>The read marker of a chat is kept by Graph for the user: it is set to now.</summary>
    public async void SetLastRead(ContactIM user, string lastRead, string thread)
    {
        var (channel, teamId) = FindConversation(user.Uin);
        // Only chats get a read marker. Channels (teamId set), unknown ids and a missing user id
        // return early.
        if (channel is null || teamId != null || UserUin is null)
        {
            return;
        }

        await ExecuteCommandAsync(async (_, ct) =>
        {
            // The marker is posted for the user's identity with the tenant id read at sign-in.
            // LastReadChanged is raised only after the post returns.
            await GraphClient.Chats[user.Uin].MarkChatReadForUser.PostAsync(new Microsoft.Graph.Chats.Item.MarkChatReadForUser.MarkChatReadForUserPostRequestBody
            {
                User = new TeamworkUserIdentity { Id = UserUin, AdditionalData = new Dictionary<string, object> { { "tenantId", TeamsConfiguration.TenantId } } }
            }, null, ct).ConfigureAwait(false);
            LastReadChanged?.Invoke(this, user);
        }, CancellationToken, false, false).ConfigureAwait(false);
    }

    public async void SendMessage(IIMMessage msg, Action<CompletionEventArgs> completed)
    {
        try
        {
            var uin = msg.Channel.PrimaryIM.Uin;
            var (channel, teamId) = FindConversation(uin);
            // The message goes as plain text, not HTML.
            var body = new ChatMessage { Body = new ItemBody { ContentType = BodyType.Text, Content = msg.Message } };
            ChatMessage? sent;
            // No team means a chat. In a channel, a message with a Thread becomes a reply under
            // that thread, and otherwise a new top-level post.
            if (teamId is null)
            {
                sent = await GraphClient.Chats[uin].Messages.PostAsync(body, null, CancellationToken).ConfigureAwait(false);
            }
            else if (!string.IsNullOrEmpty(msg.Thread))
            {
                sent = await GraphClient.Teams[teamId].Channels[uin].Messages[msg.Thread].Replies.PostAsync(body, null, CancellationToken).ConfigureAwait(false);
            }
            else
            {
                sent = await GraphClient.Teams[teamId].Channels[uin].Messages.PostAsync(body, null, CancellationToken).ConfigureAwait(false);
            }

            // The sent message is stored and raised as received so it shows at once. If the
            // conversation is not known locally, it is sent but not stored.
            if (sent != null && channel != null)
            {
                OnMessagesReceived(messageSynchronizer.StoreMessages([sent], channel, MessageType.Archive));
            }

            completed?.Invoke(new CompletionEventArgs(CompletionStatus.RanToCompletion));
        }
        catch (Exception e)
        {
            // Every failure, including the OperationCanceledException that GraphClient throws
            // while offline, goes to completed instead of being thrown.
            completed?.Invoke(new CompletionEventArgs(e));
        }
    }

    public void SendChatStateChangeNotification(ContactIM user, ChatStateType state, string thread)
    {
        // Graph offers no typing notification for chats or channels.
    }

    /// <summary>
    /// Uploads each file to the user's OneDrive folder for chat files and posts one message that
    /// refers to the uploaded files.
    /// </summary>
    public async Task<bool> SendFiles(ContactIM user, string thread, List<(Stream stream, string fileName)> files, string? description)
    {
        return await ExecuteCommandAsync(async (_, ct) =>
        {
            // The drive is read once per call; its id is needed for every upload.
            var drive = await GraphClient.Me.Drive.GetAsync(null, ct).ConfigureAwait(false);
            var attachments = new List<ChatMessageAttachment>();
            // The description is HTML-escaped because the body is sent as HTML.
            var content = new System.Text.StringBuilder(HtmlConversion.HtmlConversion.HtmlEscape(description ?? string.Empty));
            foreach (var (stream, fileName) in files)
            {
                // Files are uploaded one after another. A failing upload stops the loop, and files
                // uploaded before it stay in the drive.
                var item = await GraphClient.PutDriveItemContent(drive!.Id!, "Microsoft Teams Chat Files", fileName, stream, ct).ConfigureAwait(false);
                // A new GUID ties each reference attachment to the attachment tag with the same id
                // in the body.
                var id = Guid.NewGuid().ToString();
                attachments.Add(new ChatMessageAttachment { Id = id, ContentType = "reference", ContentUrl = item!.WebUrl, Name = item.Name });
                content.Append($"<attachment id=\"{id}\"></attachment>");
            }

            var body = new ChatMessage { Body = new ItemBody { ContentType = BodyType.Html, Content = content.ToString() }, Attachments = attachments };
            // The conversation is looked up only after all uploads are done.
            var (channel, teamId) = FindConversation(user.Uin);
            if (teamId is null)
            {
                await GraphClient.Chats[user.Uin].Messages.PostAsync(body, null, ct).ConfigureAwait(false);
            }
            else if (!string.IsNullOrEmpty(thread))
            {
                await GraphClient.Teams[teamId].Channels[user.Uin].Messages[thread].Replies.PostAsync(body, null, ct).ConfigureAwait(false);
            }
            else
            {
                await GraphClient.Teams[teamId].Channels[user.Uin].Messages.PostAsync(body, null, ct).ConfigureAwait(false);
            }

            // The command's value once the post has returned; SendFiles returns what
            // ExecuteCommandAsync gives back.
            return true;
        }, CancellationToken, false, true).ConfigureAwait(false);
    }

    /// <summary>Downloads a referenced attachment with the account's token and keeps it in the message.</summary>
    public async Task<IAttachment> EnsureDownloaded(IIMMessage msg, IAttachment attachment, CancellationToken cancellationToken, Action<long, int>? onProgressChaged)
    {
        // Local attachments, and any attachment while offline, are returned unchanged.
        if (attachment.AttachmentType == AttachmentType.Local || _httpClient is null)
        {
            return attachment;
        }

        // Fetched through the account's HTTP client, so its authorization goes along; a
        // non-success status throws.
        using var response = await _httpClient.GetAsync(attachment.ReferenceUri, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
        response.EnsureSuccessStatusCode();
        var content = new MemoryStream();
        // The whole body is buffered in memory, and progress is reported once, as the full length
        // at 100.
        await response.Content.CopyToAsync(content).ConfigureAwait(false);
        content.Position = 0;
        onProgressChaged?.Invoke(content.Length, 100);

        var downloaded = new AttachmentComposer(attachment.Filename, attachment.Description, attachment.ReferenceUri, content, attachment.ContentType, AttachmentType.Local);
        // The downloaded copy takes the reference's place in the message's attachment list.
        msg.Attachments.Remove(attachment);
        msg.Attachments.Add(downloaded);
        return downloaded;
    }

    public async Task DeleteMessage(string messageId, string channelId)
    {
        // The conversation and the stored message are looked up before the command runs.
        var (channel, teamId) = FindConversation(channelId);
        var message = ChatFolder.ChatMessageItems.FindItemByUniqueId(messageId, false);
        await ExecuteCommandAsync(async (_, ct) =>
        {
            if (teamId is null)
            {
                // Chat messages are soft-deleted under the signed-in user's chats.
                await GraphClient.Users[UserUin].Chats[channelId].Messages[messageId].SoftDelete.PostAsync(null, ct).ConfigureAwait(false);
            }
            else if (message?.MessageType.HasFlag(MessageType.ThreadReply) == true)
            {
                // A stored ThreadReply is deleted under its thread; a message that is not stored
                // falls to the top-level channel path.
                await GraphClient.Teams[teamId].Channels[channelId].Messages[message.Thread].Replies[messageId].SoftDelete.PostAsync(null, ct).ConfigureAwait(false);
            }
            else
            {
                await GraphClient.Teams[teamId].Channels[channelId].Messages[messageId].SoftDelete.PostAsync(null, ct).ConfigureAwait(false);
            }

            // The local copy is removed only after the server delete returned.
            if (message != null)
            {
                ChatFolder.ChatMessageItems.Remove(message);
            }
        }, CancellationToken, false, true).ConfigureAwait(false);
    }

    public Task AddReaction(ContactIM user, MessageReaction reaction)
        => ExecuteCommandAsync((_, ct) => ApplyReactionAsync(reaction, user, ct), CancellationToken, false, true);

    /// <summary>Removes the user's reaction and reads the message back.</summary>
    public Task DeleteReaction(ContactIM user, MessageReaction reaction)
    {
        return ExecuteCommandAsync(async (_, ct) =>
        {
            var message = ChatFolder.ChatMessageItems.FindItemByUniqueId(reaction.MessageId, false);
            var (contact, teamId) = FindConversation(user.Uin);
            // Nothing is done when the message or the conversation is not known locally.
            if (message is null || contact is null)
            {
                return;
            }

            ChatMessage? updated;
            if (teamId is null)
            {
                await GraphClient.Chats[user.Uin].Messages[reaction.MessageId].UnsetReaction
                    .PostAsync(new Microsoft.Graph.Chats.Item.Messages.Item.UnsetReaction.UnsetReactionPostRequestBody { ReactionType = reaction.EmojiCode }, null, ct).ConfigureAwait(false);
                // The message is read again after the unset, so the stored copy can take the
                // server's current reactions.
                updated = await GraphClient.Chats[user.Uin].Messages[reaction.MessageId].GetAsync(null, ct).ConfigureAwait(false);
            }
            else
            {
                await GraphClient.Teams[teamId].Channels[user.Uin].Messages[reaction.MessageId].UnsetReaction
                    .PostAsync(new Microsoft.Graph.Teams.Item.Channels.Item.Messages.Item.UnsetReaction.UnsetReactionPostRequestBody { ReactionType = reaction.EmojiCode }, null, ct).ConfigureAwait(false);
                updated = await GraphClient.Teams[teamId].Channels[user.Uin].Messages[reaction.MessageId].GetAsync(null, ct).ConfigureAwait(false);
            }

            if (updated != null)
            {
                await messageSynchronizer.UpdateMessage(message, updated, contact, ct).ConfigureAwait(false);
            }
        }, CancellationToken, false, true);
    }

    /// <summary>
    /// Reminders are not offered; both reminder calls throw.
    /// </summary>
    public Task AddReminder(ContactIM user, string messageId, string? note, DateTime reminderTime) => throw new NotSupportedException();

    public Task DeleteReminder(ContactIM user, string messageId, string? note) => throw new NotSupportedException();

    #endregion

    #region Search

    /// <summary>
    /// One search at a time: the context holds the query, channel and cursor between pages, and
    /// RemoveSearchCache drops it.
    /// </summary>
    private ChatSearchContext? searchContext;

    public async Task<ChatPage> SearchMessages(string query, string nextPageCursor, ContactIM currentChannel, CancellationToken cancellationToken)
    {
        // A new query or channel starts a new search; the same one continues at the cursor.
        if (searchContext is null || nextPageCursor is null || searchContext.currentChannel != currentChannel)
        {
            searchContext = new ChatSearchContext { Account = this, query = query, currentChannel = currentChannel };
        }

        // On a new search the cursor may be null; the ! only silences the nullable warning.
        searchContext.nextPageCursor = nextPageCursor!;
        // The caller's token is used here, not the account's; a null result from the command
        // becomes ChatPage.Failed.
        return await ExecuteCommandAsync((ws, ct) => searchContext.SearchChatPageAsync(ws, ct), cancellationToken, false, false).ConfigureAwait(false) ?? ChatPage.Failed;
    }

    public bool RemoveSearchCache()
    {
        // Tells whether a search context existed before it was dropped.
        bool had = searchContext != null;
        searchContext = null;
        return had;
    }

    /// <summary>The query in KQL, narrowed to the chat or channel when one is given.</summary>
    private string ConvertQuery(string query, ContactIM? channel)
    {
        // The query is trimmed and wrapped in quotes as one phrase, with inner quotes escaped: say
        // "a" b becomes "say \"a\" b". A channel adds AND chatId: followed by the channel's Uin in
        // quotes.
        var text = $"\"{query.Trim().Replace("\"", "\\\"")}\"";
        return channel is null ? text : $"{text} AND chatId:\"{channel.Uin}\"";
    }

    private List<SearchChatMessageResult> MapSearchResults(IEnumerable<SearchHit> hits)
    {
        // Hits whose resource is not a chat message, or has no id, are skipped. Channel messages
        // carry the channel and team ids, chat messages their chat id and no team.
        return hits
            .Select(h => h.Resource as ChatMessage)
            .Where(m => m?.Id != null)
            .Select(m => m!.ChannelIdentity?.ChannelId != null
                ? new SearchChatMessageResult(m.Id!, m.ChannelIdentity.ChannelId, m.ChannelIdentity.TeamId)
                : new SearchChatMessageResult(m.Id!, m.ChatId, null))
            .ToList();
    }

    /// <summary>The messages of a batch of message reads, stored as search results of their chats.</summary>
    private async Task<List<IIMMessage>> LoadChatSearchMessages(BatchResponseContentCollection batchResult, CancellationToken ct)
    {
        var messages = new List<IIMMessage>();
        foreach (var step in await batchResult.GetResponsesStatusCodesAsync().ConfigureAwait(false))
        {
            // Only steps answered with 200 are read; the others are skipped without a report.
            if (step.Value != System.Net.HttpStatusCode.OK)
            {
                continue;
            }

            var message = await batchResult.GetResponseByIdAsync<ChatMessage>(step.Key).ConfigureAwait(false);
            // The conversation is the channel id when the message has one, else the chat id. A
            // message of an unknown conversation is not stored.
            var channel = ContactsFolder.ContactItems.FindItemByUniqueId(message?.ChannelIdentity?.ChannelId ?? message?.ChatId ?? string.Empty);
            if (message != null && channel != null)
            {
                // Marked SearchResult as well as Archive.
                messages.AddRange(messageSynchronizer.StoreMessages([message], channel, MessageType.Archive | MessageType.SearchResult));
            }
        }

        return messages;
    }

    #endregion
}

/// <summary>A chat message found by search: its id, its chat or channel id and, for a channel, its team id.</summary>
internal record SearchChatMessageResult(string MessageId, string? ChannelId, string? TeamId);

/// <summary>
/// The Unicode code points of a string (String.EnumerateRunes is not in .NET Framework).
/// </summary>
internal static class TeamsStringExtensions
{
    public static IEnumerable<TextRune> EnumerateRunes(this string text)
    {
        // i steps by 2 over a surrogate pair and by 1 otherwise. For "a😀", i goes 0, then 1, then
        // 3; the emoji gives one rune of value 0x1F600 whose Text is both of its chars.
        for (int i = 0; i < text.Length; i += char.IsSurrogatePair(text, i) ? 2 : 1)
        {
            yield return new TextRune(char.ConvertToUtf32(text, i), char.IsSurrogatePair(text, i) ? text.Substring(i, 2) : text.Substring(i, 1));
        }
    }

    /// <summary>
    /// Value is the code point and Text the one or two UTF-16 chars it came from, which ToString
    /// returns.
    /// </summary>
    internal readonly record struct TextRune(int Value, string Text)
    {
        public override string ToString() => Text;
    }
}
