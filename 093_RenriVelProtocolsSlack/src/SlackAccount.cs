/*
 * Connects one Slack workspace account to the application's chat, contact and channel interfaces.
 * GoOnlineInt builds a SlackClient from the stored token and cookie, records the signed-in user in
 * the configuration, synchronizes contacts, then subscribes to events and runs the event loop
 * until the cancellation source is cancelled, which GoOfflineInt does before it disposes the
 * client. Many actions wrap one client call in ExecuteCommandAsync, which passes the connection's
 * cancellation token to the request issuer. Channels, users and chats are read from the contacts
 * folder, and calls that create conversations resynchronize contacts before looking up the result.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Attachments;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Slack.Client;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Sync;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Slack;

/// <summary>
/// A Slack workspace account: it signs in with the workspace's session token and cookie, keeps the
/// workspace's users and conversations as contacts, listens to the real-time events, and reads and
/// sends messages through the Web API.
/// </summary>
public sealed class SlackAccount : SynchronizableAccount, IIMAccount, IChatAccountWithSearch
{
    /// <summary>
    /// Synchronizes contacts; the same instance is handed to the message synchronizer, and it is
    /// rerun after creating channels or conversations.
    /// </summary>
    private readonly SlackSynchronizer slackSynchronizer;
    private readonly MessageSynchronizer messageSynchronizer;
    private readonly SlackRequestIssuer requestIssuer;

    /// <summary>
    /// Set by GoOnlineInt and cleared by GoOfflineInt. While it is null, ChatClient throws
    /// OperationCanceledException, so a command issued offline ends as cancelled.
    /// </summary>
    private SlackClient? chatClient;
    /// <summary>
    /// Created on first going online, then cancelled, disposed and set to null on going offline.
    /// </summary>
    private CancellationTokenSource? cancellationTokenSource;
    /// <summary>
    /// Written directly (no server call) on going online and offline; only the Status setter also
    /// sends the change to Slack.
    /// </summary>
    private ExtendedOnlineStatus status = new(OnlineStatus.Offline, "");

    /// <summary>
    /// Raised once per successful sign-in, right after the first contact synchronization and before
    /// events are listened to.
    /// </summary>
    public event EventHandler<IIMAccount>? InitialSyncCompleted;
    public event EventHandler<PresenceStatusEventArgs>? PresenceChanged;
    public event EventHandler<ItemWithAccountEventArgs<IIMMessage>>? MessageReceived;
    public event EventHandler<IMContactAndStatusEventArgs>? StatusChanged;
    public event EventHandler<IMChatStateChangedEventArgs>? ChatStateChanged;
    public event EventHandler? OwnAvatarChanged;
    public event EventHandler<IMChatArchiveLoadedEventArgs>? ArchiveMessagesLoaded;
    public event EventHandler<ContactIM>? LastReadChanged;
    public event EventHandler<IMChannelMembersChangedEventArgs>? ChannelMembersChanged;

    internal SlackAccount(DataStore localDataStore, DataStore? roamingDataStore, IBindingAccount bindingAccount,
        SlackAccountConfiguration config, IInteractionController controller)
        : base(localDataStore, roamingDataStore!, bindingAccount, config, controller)
    {
        // slackSynchronizer must be created first, because the message synchronizer receives it
        // here.
        slackSynchronizer = new SlackSynchronizer(this);
        messageSynchronizer = new MessageSynchronizer(this, slackSynchronizer);
        requestIssuer = new SlackRequestIssuer(this);
    }

    /// <summary>
    /// Casts the configuration passed to the base class back to the Slack type given in the
    /// constructor.
    /// </summary>
    public SlackAccountConfiguration SlackConfiguration => (SlackAccountConfiguration)Configuration;

    /// <summary>The client of the current connection; offline there is none.</summary>
    public SlackClient ChatClient => chatClient ?? throw new OperationCanceledException();

    /// <summary>
    /// Token of the current connection; offline it is CancellationToken.None, so work started then
    /// is not cancelled by a later going offline.
    /// </summary>
    public CancellationToken CancellationToken => cancellationTokenSource?.Token ?? CancellationToken.None;

    public Folder ContactsFolder => GetHomeFolder(FolderType.Contact);

    public Folder ChatFolder => GetHomeFolder(FolderType.Chat);

    /// <summary>
    /// Filled in by GoOnlineInt from the logon user; null until the first successful sign-in.
    /// </summary>
    public string? UserUin => SlackConfiguration.UserId;

    /// <summary>
    /// Looks up the user's own contact by UserUin; null when the folder or the contact is missing.
    /// </summary>
    public byte[]? OwnAvatar => ContactsFolder?.ContactItems.FindItemByUniqueId(UserUin ?? string.Empty)?.Avatar;

    public int MaxStatusTextLength => 100;

    public OnlineStatus[] SupportedStates => [OnlineStatus.Online, OnlineStatus.Away];

    public ChatSpecialFolderType SupportedSpecialFolderTypes =>
        ChatSpecialFolderType.DirectMessages | ChatSpecialFolderType.Multichat | ChatSpecialFolderType.Channels |
        ChatSpecialFolderType.Mentions | ChatSpecialFolderType.StarredMessages;

    public ChatAllowedTextFormatting AllowedTextFormatting => ChatAllowedTextFormatting.Markdown | ChatAllowedTextFormatting.Emoticons | ChatAllowedTextFormatting.Link;

    /// <summary>The workspace's own emoji by name, with their image addresses.</summary>
    public ReadOnlyDictionary<string, string> CustomEmoji { get; } = new(new Dictionary<string, string>());

    public double? MaxEmojiVersion => null;

    /// <summary>
    /// A new empty dictionary is built on every read.
    /// </summary>
    public Dictionary<string, string> AllowedReactions => new();

    /// <summary>
    /// A space in a channel name is to be replaced by a dash.
    /// </summary>
    public IReadOnlyDictionary<string, string> ForbiddenChannelNameCharacters => new Dictionary<string, string> { { " ", "-" } };

    public ExtendedOnlineStatus Status
    {
        get => status;
        set
        {
            // The new status is stored in the configuration whether or not the account is
            // connected.
            status = value;
            SlackConfiguration.UserStatus = value.Status;
            SlackConfiguration.UserStatusText = value.Text;
            if (chatClient != null)
            {
                // Sent to the server only while connected. The command is not awaited, so the
                // setter returns before Slack answers, and failures go through the request issuer.
                _ = ExecuteCommandAsync(async (_, ct) =>
                {
                    // Presence is sent as away only for OnlineStatus.Away; any other status is
                    // sent as not away.
                    await ChatClient.SetPresence(value.Status == OnlineStatus.Away, ct).ConfigureAwait(false);
                    await ChatClient.SetStatus(string.Empty, value.Text ?? string.Empty, ct).ConfigureAwait(false);
                    return true;
                });
            }

            // Raised even when offline, so the view shows the chosen status at once.
            PresenceChanged?.Invoke(this, new PresenceStatusEventArgs(value));
        }
    }

    public IAccountConfigurationWithIM IMConfiguration => SlackConfiguration;

    public IMAccountCapabilities Capabilities =>
        IMAccountCapabilities.FileTransfer | IMAccountCapabilities.SupportsChannels | IMAccountCapabilities.SupportsPrivateChannels |
        IMAccountCapabilities.SupportsPublicChannels | IMAccountCapabilities.StatusChange | IMAccountCapabilities.UserMentions |
        IMAccountCapabilities.ChannelMentions | IMAccountCapabilities.OpenChat;

    /// <summary>
    /// Every command runs with the connection's token; the error message box is shown unless the
    /// caller passes false, as SetLastRead does.
    /// </summary>
    private Task<T> ExecuteCommandAsync<T>(Func<WorkerStatus, CancellationToken, Task<T>> func, bool showErrorMessageBox = true)
        => requestIssuer.ExecuteCommandAsync(func, showErrorMessageBox, CancellationToken);

    internal void OnMessagesReceived(IEnumerable<IIMMessage> messages)
        => MessageReceived?.Invoke(this, new ItemWithAccountEventArgs<IIMMessage>(this, messages));

    #region Account

    public override IFolderSynchronizer GetFolderSynchronizer(Folder folder) => null!;

    /// <summary>
    /// Yields the account folder at most once. For example, Chat | Contact satisfies both tests but
    /// still yields one folder, and a type with neither flag yields nothing.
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
    /// No item synchronizers exist for this account, so the out value is null.
    /// </summary>
    public override bool TryGetItemSynchronizer<T>(Folder folder, FolderType resourceType, [NotNullWhen(true)] out IItemSynchronizer<T>? synchronizer)
    {
        synchronizer = null;
        return false;
    }

    /// <summary>
    /// This is async void, so every exception must be caught here. A cancelled token ends the
    /// method quietly, and any other error takes the account offline.
    /// </summary>
    protected override async void GoOnlineInt()
    {
        // Keeps an existing source, so a second call while online shares the same token.
        cancellationTokenSource ??= new CancellationTokenSource();
        // The token is captured once. GoOfflineInt sets the field to null, but this run keeps
        // observing the cancelled token.
        var cancellationToken = CancellationToken;

        try
        {
            var httpClient = Controller.CreateHttpClient(null, LoggingWriter, false, true, false, null, true);
            // The session token is only accepted together with the workspace's "d" cookie.
            httpClient.DefaultRequestHeaders.Add("Cookie", "d=" + SlackConfiguration.CookieToken.Reveal());
            // Without a configured API address, the public Slack Web API is used.
            chatClient = new SlackClient(httpClient, SlackConfiguration.AccountName, SlackConfiguration.SlackApiUrl ?? "https://slack.com/api/",
                Credentials.Password, LoggingWriter!);

            // The signed-in user's id is stored before contacts are synchronized, so UserUin,
            // mention detection and own-status checks work from here on.
            var logon = await chatClient.GetLogonUserInfoAsync(cancellationToken).ConfigureAwait(false);
            if (logon?.member != null)
            {
                SlackConfiguration.UserId = logon.member.id;
                SlackConfiguration.UserName = logon.member.name;
                SlackConfiguration.TeamId = logon.member.team_id;
            }

            // Sets the field, not the property, so going online sends no presence call to the
            // server.
            status = new ExtendedOnlineStatus(OnlineStatus.Online, SlackConfiguration.UserStatusText ?? string.Empty);
            PresenceChanged?.Invoke(this, new PresenceStatusEventArgs(status));

            // Handlers are subscribed before event processing starts, so the queue has receivers
            // from its first event.
            SubscribeEvents(chatClient);
            await slackSynchronizer.SynchronizeContactsAsync(cancellationToken).ConfigureAwait(false);
            InitialSyncCompleted?.Invoke(this, this);

            // Collected after synchronization, so the list holds the users of the freshly loaded
            // contacts (contact type Contact only, not rooms or chats).
            var observedUsers = ContactsFolder.ContactItems
                .Where(c => c.PrimaryIM?.ContactType == IMContactType.Contact)
                .Select(c => c.PrimaryIM.Uin)
                .ToArray();
            // Events are read from the socket and handled in order until the account goes offline.
            var processing = chatClient.ProcessEvents(cancellationToken);
            // Processing was started before listening, so the queue is drained while the socket is
            // read. The processing task is awaited only once listening has ended.
            await chatClient.ListenAsync(observedUsers, cancellationToken).ConfigureAwait(false);
            await processing.ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        { }
        catch (Exception e)
        {
            WorkerStatus?.ReportException(e);
            // Any failure other than cancellation counts as a broken connection.
            GoOffline(OfflineReason.BrokenConnection);
        }
    }

    /// <summary>
    /// Runs once per connection, because each going online creates a new client with its own event
    /// queue.
    /// </summary>
    private void SubscribeEvents(SlackClient client)
    {
        client.EventQueue.SubscribeEvent<ThreadSubscriptionEvent>((evt, ct) => messageSynchronizer.UpdateThreadSubscriptions((ThreadSubscriptionEvent)evt, ct));
        client.EventQueue.SubscribeEvent<SlackMessageEvent>(ProcessMessageEvent);
    }

    /// <summary>A new, edited or deleted message of a conversation.</summary>
    private async Task ProcessMessageEvent(SlackEvent evt, CancellationToken cancellationToken)
    {
        // The cast holds because this handler is subscribed only for SlackMessageEvent.
        var messageEvent = (SlackMessageEvent)evt;
        switch (messageEvent.subtype)
        {
            case "message_deleted":
                messageSynchronizer.ProcessMessageDelete(messageEvent);
                break;
            case "message_changed":
                messageSynchronizer.UpdateMessage(messageEvent);
                break;
            // Covers events without a subtype as well as any subtype not named above.
            // MessageReceived is raised only when the synchronizer returns a message.
            default:
                if (messageEvent.message != null)
                {
                    var message = await messageSynchronizer.ProcessNewMessage(messageEvent.message, cancellationToken).ConfigureAwait(false);
                    if (message != null)
                    {
                        OnMessagesReceived([message]);
                    }
                }

                break;
        }
    }

    protected override void GoOfflineInt(OfflineReason reason)
    {
        // Cancelling before disposing lets the running GoOnlineInt loop end through
        // OperationCanceledException instead of failing on a disposed source.
        cancellationTokenSource?.Cancel();
        cancellationTokenSource?.Dispose();
        cancellationTokenSource = null;
        chatClient?.Dispose();
        chatClient = null;
        // The status field is set directly, so nothing is sent to the server that is being
        // disconnected.
        status = new ExtendedOnlineStatus(OnlineStatus.Offline, string.Empty);
        PresenceChanged?.Invoke(this, new PresenceStatusEventArgs(status));
    }

    /// <summary>
    /// Both must be set; GoOnlineInt sets the token source first, and GoOfflineInt clears both.
    /// </summary>
    public bool IsConnected() => chatClient != null && cancellationTokenSource != null;

    #endregion

    #region Contacts and channels

    /// <summary>
    /// Multichat contacts address their conversation by SpecificUin, and all other contact types by
    /// Uin.
    /// </summary>
    private string ConversationId(ContactIM user) => user.ContactType == IMContactType.Multichat ? user.SpecificUin : user.Uin;

    /// <summary>
    /// Only the user's own status is known here; every other user reads as Unknown.
    /// </summary>
    public ExtendedOnlineStatus GetUinOnlineStatus(ContactIM user)
        => user.Uin == UserUin ? Status : new ExtendedOnlineStatus(OnlineStatus.Unknown, string.Empty);

    /// <summary>
    /// Served from local contacts. A full contact synchronization runs only when the uin is missing
    /// and the account is connected, and the result is null if it is still missing afterwards.
    /// </summary>
    public async Task<IContact?> GetProfile(string uin, CancellationToken cancellationToken)
    {
        var contact = ContactsFolder.ContactItems.FindItemByUniqueId(uin);
        if (contact != null || !IsConnected())
        {
            return contact;
        }

        await slackSynchronizer.SynchronizeContactsAsync(cancellationToken).ConfigureAwait(false);
        return ContactsFolder.ContactItems.FindItemByUniqueId(uin);
    }

    public Task<bool> SetProfile(IContact contact) => Task.FromResult(false);

    public Task<IContact?> GetChannel(string channelId, CancellationToken cancellationToken)
        => Task.FromResult<IContact?>(ContactsFolder.ContactItems.FindItemByUniqueId(channelId));

    /// <summary>
    /// Filters local Room contacts by a case-insensitive name match and returns them as one page,
    /// with no next-page cursor.
    /// </summary>
    public Task<ChatPage<ChannelInfo>> GetAllChannels(object? nextPage, string? searchText, CancellationToken cancellationToken)
    {
        var channels = ContactsFolder.ContactItems
            .Where(c => c.PrimaryIM?.ContactType == IMContactType.Room)
            .Where(c => string.IsNullOrEmpty(searchText) || c.FileAs.Contains(searchText, StringComparison.OrdinalIgnoreCase))
            .Select(c => new ChannelInfo { Uid = c.PrimaryIM.Uin, Name = c.FileAs, ContactType = IMContactType.Room })
            .ToList();
        return Task.FromResult(new ChatPage<ChannelInfo>(channels, null));
    }

    /// <summary>
    /// Requests up to 100 member ids per page, using nextPage as the cursor. Ids not found in the
    /// local contacts are dropped and the search filter is applied afterwards, so a page can hold
    /// fewer than 100 members. An empty cursor means there are no further pages.
    /// </summary>
    public async Task<ChatPage<IContact>> GetChannelMembers(ContactIM channel, string? searchText, object? nextPage, CancellationToken cancellationToken)
    {
        var response = await ChatClient.GetConversationMembersAsync(ConversationId(channel), new PageInfo(nextPage as string, 100), cancellationToken).ConfigureAwait(false);
        var members = (response?.members ?? [])
            .Select(id => ContactsFolder.ContactItems.FindItemByUniqueId(id))
            .Where(c => c != null && (string.IsNullOrEmpty(searchText) || c.FileAs.Contains(searchText, StringComparison.OrdinalIgnoreCase)))
            .Cast<IContact>()
            .ToList();
        var next = response?.response_metadata?.next_cursor;
        return new ChatPage<IContact>(members, string.IsNullOrEmpty(next) ? null : next);
    }

    public async Task<int> GetChannelMembersCount(IContact channel)
    {
        // One request with a limit of 1000; the result is the member count of that single page.
        var response = await ChatClient.GetConversationMembersAsync(channel.PrimaryIM.Uin, new PageInfo(null, 1000), CancellationToken).ConfigureAwait(false);
        return response?.members?.Length ?? 0;
    }

    /// <summary>
    /// Filters local users only (contact type Contact) and returns one page with no cursor.
    /// </summary>
    public Task<ChatPage<IContact>> SearchUsers(string? searchText, object? nextPage, CancellationToken cancellationToken)
    {
        var users = ContactsFolder.ContactItems
            .Where(c => c.PrimaryIM?.ContactType == IMContactType.Contact)
            .Where(c => string.IsNullOrEmpty(searchText) || c.FileAs.Contains(searchText, StringComparison.OrdinalIgnoreCase))
            .Cast<IContact>()
            .ToList();
        return Task.FromResult(new ChatPage<IContact>(users, null));
    }

    public ChatChannelActionType GetSupportedChannelActions(ChannelInfo channel, IContact? selectedMember)
    {
        var actions = ChatChannelActionType.LeaveChannel | ChatChannelActionType.ArchiveChannel | ChatChannelActionType.UnarchiveChannel |
            ChatChannelActionType.InviteChannelMember | ChatChannelActionType.CanChangeChannelName | ChatChannelActionType.CanChangeTopic |
            ChatChannelActionType.CanChangeDescription | ChatChannelActionType.RemindMe | ChatChannelActionType.Reactions |
            ChatChannelActionType.SaveMessage | ChatChannelActionType.EditMessage | ChatChannelActionType.DeleteMessage |
            ChatChannelActionType.JoinChannel | ChatChannelActionType.CreateChannel;
        // Kicking is offered only when a member is selected.
        if (selectedMember != null)
        {
            actions |= ChatChannelActionType.KickChannelMember;
        }

        return actions;
    }

    public ChatMessageActionType GetSupportedMessageActions(IIMMessage message)
    {
        var actions = ChatMessageActionType.RemindMe | ChatMessageActionType.Reactions | ChatMessageActionType.SaveMessage |
            ChatMessageActionType.Copy | ChatMessageActionType.Reply;
        // Only the user's own messages can be edited or deleted.
        if (!message.Flags.HasFlag(IMFlags.Incoming))
        {
            actions |= ChatMessageActionType.EditMessage | ChatMessageActionType.DeleteMessage;
        }

        return actions;
    }

    /// <summary>
    /// Opens a direct conversation without awaiting it.
    /// </summary>
    public void AddContact(ContactIM user) => _ = OpenMultichat([user]);

    // No privacy lists, contact renaming or roster groups here (Capabilities has none of them).
    public RenriVel.Storage.Application.PrivacyList.PrivacyList CurrentPrivacyList => null;
    public void RenameContact(ContactIM user, string newName) => throw new NotSupportedException();
    public void SetContactGroup(ContactIM user, string newGroupName) => throw new NotSupportedException();

    public void GrantAuthorization(ContactIM user, bool subscribe)
    {
        // Slack has no subscription authorization; contacts are the workspace's members.
    }

    public void RequestAuthorization(ContactIM user)
    {
        // Slack has no subscription authorization; contacts are the workspace's members.
    }

    /// <summary>
    /// Leaves the conversation whose id is the contact's Uin.
    /// </summary>
    public void RemoveAuthorization(ContactIM user) => _ = LeaveChannel(user.Uin);

    public async Task<IContact?> OpenMultichat(ContactIM[] users)
    {
        // For one user, an existing direct chat is reused when its SpecificUin is that user's Uin;
        // no server call is made then.
        if (users.Length == 1)
        {
            var existing = ContactsFolder.ContactItems.FirstOrDefault(c => c.PrimaryIM?.ContactType == IMContactType.Chat && c.PrimaryIM.SpecificUin == users[0].Uin);
            if (existing != null)
            {
                return existing;
            }
        }

        await ExecuteCommandAsync(async (_, ct) =>
        {
            await ChatClient.OpenMultichat(users.Select(u => u.Uin).ToArray(), ct).ConfigureAwait(false);
            await slackSynchronizer.SynchronizeContactsAsync(ct).ConfigureAwait(false);
            return true;
        }).ConfigureAwait(false);

        var names = users.Select(u => u.DisplayName).ToArray();
        // Found by name after resynchronizing: the first Chat or Multichat contact whose FileAs
        // contains every display name (ordinal, case-sensitive). For example, Ann and Bob match
        // "Ann, Bob, Carl". The result is null when no contact matches.
        return ContactsFolder.ContactItems.FirstOrDefault(c => c.PrimaryIM?.ContactType is IMContactType.Chat or IMContactType.Multichat && names.All(n => c.FileAs.Contains(n)));
    }

    public async Task<string?> CreateChannel(CreateChannelInfo channelInfo)
    {
        await ExecuteCommandAsync(async (_, ct) =>
        {
            await ChatClient.CreateChannel(channelInfo.Name, channelInfo.IsPrivate, ct).ConfigureAwait(false);
            await slackSynchronizer.SynchronizeContactsAsync(ct).ConfigureAwait(false);
            return true;
        }).ConfigureAwait(false);

        // Matches the Room whose FileAs equals the requested name exactly; null when no
        // synchronized contact has that name.
        return ContactsFolder.ContactItems.FirstOrDefault(c => c.PrimaryIM?.ContactType == IMContactType.Room && c.FileAs == channelInfo.Name)?.PrimaryIM.Uin;
    }

    public Task UpdateChannel(IContact oldChannel, ContactIM newChannel)
    {
        return ExecuteCommandAsync(async (_, ct) =>
        {
            var id = oldChannel.PrimaryIM.Uin;
            // Only the name is sent, and only when it differs; other changes to the channel are
            // not passed on.
            if (oldChannel.PrimaryIM.DisplayName != newChannel.DisplayName)
            {
                await ChatClient.RenameChannel(id, newChannel.DisplayName, ct).ConfigureAwait(false);
            }

            return true;
        });
    }

    /// <summary>
    /// Each of these commands wraps a single client call in ExecuteCommandAsync and reports true
    /// once it completes.
    /// </summary>
    public Task InviteChannelMembers(IEnumerable<ContactIM> users, string channelId)
        => ExecuteCommandAsync(async (_, ct) => { await ChatClient.InviteChannelMembers(channelId, users.Select(u => u.Uin).ToArray(), ct).ConfigureAwait(false); return true; });

    public Task KickChannelMember(ContactIM user, string channelId)
        => ExecuteCommandAsync(async (_, ct) => { await ChatClient.KickChannelMember(channelId, user.Uin, ct).ConfigureAwait(false); return true; });

    public Task ArchiveChannel(string channelId)
        => ExecuteCommandAsync(async (_, ct) => { await ChatClient.ArchiveChannel(channelId, ct).ConfigureAwait(false); return true; });

    public Task UnarchiveChannel(string channelId)
        => ExecuteCommandAsync(async (_, ct) => { await ChatClient.UnarchiveChannel(channelId, ct).ConfigureAwait(false); return true; });

    public Task LeaveChannel(string channelId)
        => ExecuteCommandAsync(async (_, ct) => { await ChatClient.LeaveChannel(channelId, ct).ConfigureAwait(false); return true; });

    /// <summary>Slack deletes no channel for a member; the channel is archived instead.</summary>
    public Task DeleteChannel(string channelId) => ArchiveChannel(channelId);

    public Task JoinChannel(string channelId)
        => ExecuteCommandAsync(async (_, ct) => { await ChatClient.JoinChannel(channelId, ct).ConfigureAwait(false); return true; });

    public Task Snooze(bool enable, DateTime beginDate, DateTime endDate, CancellationToken cancellationToken)
    {
        return ExecuteCommandAsync(async (_, ct) =>
        {
            if (enable)
            {
                // Only the length of the interval is sent, rounded up to whole minutes. For
                // example, 10:00:00 to 10:30:20 gives 30.33 minutes, which becomes 31.
                await ChatClient.SetSnooze((int)Math.Ceiling((endDate - beginDate).TotalMinutes), ct).ConfigureAwait(false);
            }
            else
            {
                await ChatClient.EndSnooze(ct).ConfigureAwait(false);
            }

            return true;
        });
    }

    public bool CanReplyToMessage(ContactIM channel) => true;

    /// <summary>
    /// No Slack address is mapped to a local one.
    /// </summary>
    public Task<string?> TransformUriToLocal(Uri uri) => Task.FromResult<string?>(null);

    #endregion

    #region Messages

    public ChatMessagesContext CreateEmptyMessagesContext() => new();

    /// <summary>
    /// Latter passes the newest shown id as the lower bound, and Older passes the oldest shown id
    /// as the upper bound. Any other direction passes neither bound, which loads the most recent
    /// page.
    /// </summary>
    public async Task<ChatPage> GetMessages(ContactIM user, ChatMessagesContext context, MessagesDirection direction, int? pageSize, CancellationToken cancellationToken)
    {
        // Older pages end at the oldest message shown, newer ones start at the newest.
        string? oldest = direction == MessagesDirection.Latter ? context.LatestMessage?.UniqueId : null;
        string? latest = direction == MessagesDirection.Older ? context.OldestMessage?.UniqueId : null;
        var page = await messageSynchronizer.GetMessages(user, oldest, latest, null, pageSize, cancellationToken).ConfigureAwait(false);
        // Fetching newer messages does not change whether older ones remain.
        if (direction != MessagesDirection.Latter)
        {
            context.HasOlderMessages = page.HasMorePages;
        }

        return page;
    }

    public async Task<ChatPage> GetThreadReplies(string channelId, string thread, string? cursor, CancellationToken cancellationToken)
    {
        var channel = ContactsFolder.ContactItems.FindItemByUniqueId(channelId);
        // The channel must be a known contact; otherwise an empty page is returned without a
        // server call.
        return channel is null ? ChatPage.Empty : await messageSynchronizer.GetThreadHistoryAsync(channel, channelId, thread, cursor, cancellationToken).ConfigureAwait(false);
    }

    public Task<ChatPage> GetSpecialFolderMessages(ChatSpecialFolderType specialFolder, string? nextPageCursor, CancellationToken cancellationToken)
    {
        // Only mentions and starred messages come from the server; every other special folder
        // yields an empty page.
        return specialFolder switch
        {
            ChatSpecialFolderType.Mentions => messageSynchronizer.GetMentions(nextPageCursor, cancellationToken),
            ChatSpecialFolderType.StarredMessages => messageSynchronizer.GetStars(nextPageCursor, cancellationToken),
            _ => Task.FromResult(ChatPage.Empty),
        };
    }

    public Task<ChatPage> SearchMessages(string query, string nextPageCursor, ContactIM currentChannel, CancellationToken cancellationToken)
    {
        // Slack's search syntax narrows to a conversation with "in:".
        var text = currentChannel is null ? query : $"{query} in:<#{ConversationId(currentChannel)}>";
        return messageSynchronizer.SearchMessages(text, nextPageCursor, cancellationToken);
    }

    public bool RemoveSearchCache() => false;

    /// <summary>
    /// No server-side archive is offered, so nothing is loaded and no user has archived messages.
    /// </summary>
    public Task GetArchivedMessages(ContactIM user, string requestId, CancellationToken cancellationToken) => Task.CompletedTask;

    public bool HasArchivedMessages(ContactIM user) => false;

    public void DeleteHistory(IMType? type, string? uin)
    {
        var history = new IMHistory(this);
        // A null uin clears the account's whole history; otherwise only that contact's history is
        // cleared, defaulting to the Slack type.
        if (uin is null)
        {
            history.DeleteHistory();
        }
        else
        {
            history.DeleteHistory(type ?? IMType.Slack, uin);
        }
    }

    public bool IsThreadUnread(string channelId, string thread)
    {
        var root = ChatFolder.ChatMessageItems.FindItemByUniqueId(thread, false);
        // Unread when the root message's last reply is newer than its last-read mark. The result
        // is false when the root is not stored or has no thread info.
        return root?.ThreadInfo is { } info && info.LastReply > info.LastRead;
    }

    /// <summary>
    /// This is async void with the error box turned off, so failures are not shown to the user.
    /// LastReadChanged is raised only after the server accepts the mark.
    /// </summary>
    public async void SetLastRead(ContactIM user, string lastRead, string thread)
    {
        await ExecuteCommandAsync(async (_, ct) =>
        {
            await ChatClient.SetConversationLastReadAsync(ConversationId(user), lastRead, ct).ConfigureAwait(false);
            LastReadChanged?.Invoke(this, user);
            return true;
        }, false).ConfigureAwait(false);
    }

    /// <summary>
    /// Goes straight to the client rather than through ExecuteCommandAsync, so the outcome,
    /// including cancellation while offline, reaches the caller only through the completed
    /// callback.
    /// </summary>
    public async void SendMessage(IIMMessage msg, Action<CompletionEventArgs> completed)
    {
        try
        {
            var channel = msg.Channel.PrimaryIM;
            await ChatClient.SendMessage(ConversationId(channel), msg.Message, msg.Thread, CancellationToken).ConfigureAwait(false);
            completed?.Invoke(new CompletionEventArgs(CompletionStatus.RanToCompletion));
        }
        catch (Exception e)
        {
            completed?.Invoke(new CompletionEventArgs(e));
        }
    }

    public async void SendChatStateChangeNotification(ContactIM user, ChatStateType state, string thread)
    {
        // Only the Composing state is sent, and only while connected; other states send nothing.
        if (state == ChatStateType.Composing && IsConnected())
        {
            await ChatClient.SendTyping(ConversationId(user), thread, CancellationToken).ConfigureAwait(false);
        }
    }

    /// <summary>Each file is uploaded to the address Slack gives for it and shared to the conversation.</summary>
    public async Task<bool> SendFiles(ContactIM user, string thread, List<(Stream stream, string fileName)> files, string? description)
    {
        return await ExecuteCommandAsync(async (_, ct) =>
        {
            foreach (var (stream, fileName) in files)
            {
                // Stream.Length is read for the upload request, so each stream must report its
                // length.
                var upload = await ChatClient.GetUploadFileInfo(fileName, stream.Length, ct).ConfigureAwait(false);
                await ChatClient.SendFile(stream, fileName, upload.upload_url, upload.file_id, ct, null!).ConfigureAwait(false);
                // One message is posted per file, with the description or else the file name.
                // Three files with a description post that description three times.
                await ChatClient.SendMessage(ConversationId(user), string.IsNullOrEmpty(description) ? fileName : description!, thread, ct).ConfigureAwait(false);
            }

            return true;
        }).ConfigureAwait(false);
    }

    public async Task<IAttachment> EnsureDownloaded(IIMMessage msg, IAttachment attachment, CancellationToken cancellationToken, Action<long, int>? onProgressChaged)
    {
        // Local attachments are returned as they are, with no download.
        if (attachment.AttachmentType == AttachmentType.Local)
        {
            return attachment;
        }

        // The whole attachment is buffered in memory. Progress is reported once, after the copy
        // finishes, as the byte count with 100 percent.
        var content = new MemoryStream();
        using (var stream = await ChatClient.GetContentStreamAsync(attachment.ReferenceUri, cancellationToken).ConfigureAwait(false))
        {
            await stream.CopyToAsync(content).ConfigureAwait(false);
        }

        // The buffer is rewound so that readers of the new attachment start at its first byte.
        content.Position = 0;
        onProgressChaged?.Invoke(content.Length, 100);
        var downloaded = new AttachmentComposer(attachment.Filename, attachment.Description, attachment.ReferenceUri, content, attachment.ContentType, AttachmentType.Local);
        // The remote attachment in the message is replaced by the local copy, so a later call
        // takes the local branch above.
        msg.Attachments.Remove(attachment);
        msg.Attachments.Add(downloaded);
        return downloaded;
    }

    public Task DeleteMessage(string messageId, string channelId)
        => ExecuteCommandAsync(async (_, ct) => { await ChatClient.DeleteMessage(channelId, messageId, ct).ConfigureAwait(false); return true; });

    /// <summary>
    /// Saving a message stars it, and unsaving removes the star.
    /// </summary>
    public Task SaveMessage(string messageId, string channelId)
        => ExecuteCommandAsync(async (_, ct) => { await ChatClient.AddStar(channelId, messageId, ct).ConfigureAwait(false); return true; });

    public Task UnsaveMessage(string messageId, string channelId)
        => ExecuteCommandAsync(async (_, ct) => { await ChatClient.RemoveStar(channelId, messageId, ct).ConfigureAwait(false); return true; });

    /// <summary>
    /// Messages are not encrypted, so the text is returned as it is.
    /// </summary>
    public string DecryptMessage(IIMMessage msg) => msg.Message;

    public void ClearPassphrase()
    {
        // Slack messages are not end-to-end encrypted; there is no passphrase.
    }

    /// <summary>
    /// Reactions address the conversation through ConversationId, so a multichat uses its
    /// SpecificUin.
    /// </summary>
    public Task AddReaction(ContactIM user, MessageReaction reaction)
        => ExecuteCommandAsync(async (_, ct) => { await ChatClient.AddReaction(ConversationId(user), reaction.MessageId, reaction.EmojiName, ct).ConfigureAwait(false); return true; });

    public Task DeleteReaction(ContactIM user, MessageReaction reaction)
        => ExecuteCommandAsync(async (_, ct) => { await ChatClient.DeleteReaction(ConversationId(user), reaction.MessageId, reaction.EmojiName, ct).ConfigureAwait(false); return true; });

    /// <summary>
    /// The reminder is created with the note (empty when null) and the reminder time converted to
    /// UTC.
    /// </summary>
    public Task AddReminder(ContactIM user, string messageId, string? note, DateTime reminderTime)
        => ExecuteCommandAsync(async (_, ct) => { await ChatClient.AddReminder(note ?? string.Empty, Timestamp.Parse(reminderTime.ToUniversalTime()), ct).ConfigureAwait(false); return true; });

    /// <summary>Slack's reminders API offers no deletion by message.</summary>
    public Task DeleteReminder(ContactIM user, string messageId, string? note) => throw new NotSupportedException();

    #endregion
}
