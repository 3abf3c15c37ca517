/*
 * Signs in to the TeamChat web API and then works mostly from the contacts the synchronizer
 * stores. GoOnlineInt builds a chat client, logs in, records the user id and starts
 * IceWarpChatSynchronizer; GoOfflineInt stops it, cancels the shared token, drops the client and
 * logs out. Server calls run through ExecuteCommandAsync, which hands them to the request issuer
 * with the account's token. While offline, ConnectionChatClient throws OperationCanceledException,
 * so a command that runs then ends as a cancellation. Channel members, user search and channel
 * lookup read the stored contacts without a server call; channel lists, history and every change
 * go to the server.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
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
using RenriVel.Sync;

namespace RenriVel.Protocols.IceWarp.Chat;

/// <summary>
/// An IceWarp TeamChat account: it signs in to the TeamChat web API of the IceWarp server with the
/// account's (or its bound mail account's) credentials, keeps the server's users, channels and
/// conversations as contacts through IceWarpChatSynchronizer, and sends messages, files and
/// channel changes through the web API. Threads, saved messages and reminders are not offered.
/// </summary>
public sealed class IceWarpChatAccount : SynchronizableAccount, IIMAccount
{
    /// <summary>
    /// Built once in the constructor and kept across connections; GoOnlineInt and GoOfflineInt
    /// switch it on and off.
    /// </summary>
    private readonly IceWarpChatSynchronizer synchronizer;
    /// <summary>
    /// Every ExecuteCommandAsync call is handed to this issuer.
    /// </summary>
    private readonly IceWarpChatRequestIssuer requestIssuer;
    /// <summary>
    /// Actions the user may take in each channel, keyed by channel uid. GetSupportedChannelActions
    /// reads it; a channel with no entry is treated as one the user has not joined.
    /// </summary>
    private readonly ConcurrentDictionary<string, ChatChannelActionType> permissions = new();

    /// <summary>
    /// Null while offline. GoOnlineInt sets it before logging in and GoOfflineInt clears it before
    /// logging out, so IsConnected and the Status setter test it to learn whether there is a
    /// connection.
    /// </summary>
    private IceWarpChatClient? chatClient;
    /// <summary>
    /// Created in GoOnlineInt, cancelled, disposed and cleared in GoOfflineInt; its token is the
    /// one every command gets.
    /// </summary>
    private CancellationTokenSource? cancellationTokenSource;
    /// <summary>
    /// The account starts offline with no status text; GoOnlineInt replaces it with the status
    /// saved in the configuration.
    /// </summary>
    private ExtendedOnlineStatus status = new(OnlineStatus.Offline, "");

    /// <summary>
    /// Raised by OnContactsSynchronized once the first foreground contact synchronization after
    /// connecting has finished.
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

    /// <summary>
    /// The synchronizer and the request issuer both get this account, so they can reach its
    /// configuration, folders and client.
    /// </summary>
    internal IceWarpChatAccount(DataStore localDataStore, DataStore? roamingDataStore, IBindingAccount bindingAccount,
        IceWarpChatAccountConfiguration config, IInteractionController controller)
        : base(localDataStore, roamingDataStore!, bindingAccount, config, controller)
    {
        // Created before the account goes online; GoOnlineInt only calls GoOnline and Synchronize
        // on it.
        synchronizer = new IceWarpChatSynchronizer(this);
        requestIssuer = new IceWarpChatRequestIssuer(this);
    }

    /// <summary>
    /// The configuration given to the constructor, cast back to its IceWarp type.
    /// </summary>
    public IceWarpChatAccountConfiguration IceWarpConfiguration => (IceWarpChatAccountConfiguration)Configuration;

    /// <summary>The client of the current connection; offline there is none.</summary>
    internal IceWarpChatClient ConnectionChatClient => chatClient ?? throw new OperationCanceledException();

    /// <summary>
    /// Offline this is CancellationToken.None, which can never be cancelled.
    /// </summary>
    public CancellationToken CancellationToken => cancellationTokenSource?.Token ?? CancellationToken.None;

    /// <summary>
    /// GetHomeSet yields the same AccountFolder for Contact and Chat, so contacts and chat messages
    /// live in one folder.
    /// </summary>
    public Folder ContactsFolder => GetHomeFolder(FolderType.Contact);

    public Folder ChatFolder => GetHomeFolder(FolderType.Chat);

    /// <summary>The last known status of each user by Uin, filled by the synchronizer.</summary>
    public ConcurrentDictionary<string, ExtendedOnlineStatus> UserStatuses { get; } = new();

    /// <summary>
    /// The id taken from the last successful login in GoOnlineInt.
    /// </summary>
    public string UserUin => IceWarpConfiguration.UserId;

    /// <summary>
    /// Looks up the user's own contact by UserUin; a null UserUin is searched as an empty id.
    /// </summary>
    public byte[] OwnAvatar => ContactsFolder?.ContactItems.FindItemByUniqueId(UserUin ?? string.Empty)?.Avatar!;

    /// <summary>The account keeps no status text.</summary>
    public int MaxStatusTextLength => 0;

    /// <summary>
    /// Offline is not offered; setting a status sends only these three, as online, away or dnd.
    /// </summary>
    public OnlineStatus[] SupportedStates => [OnlineStatus.Online, OnlineStatus.Away, OnlineStatus.DoNotDisturb];

    public ChatSpecialFolderType SupportedSpecialFolderTypes =>
        ChatSpecialFolderType.DirectMessages | ChatSpecialFolderType.Multichat | ChatSpecialFolderType.Channels;

    public ChatAllowedTextFormatting AllowedTextFormatting => ChatAllowedTextFormatting.Markdown | ChatAllowedTextFormatting.Emoticons | ChatAllowedTextFormatting.Link;

    public ReadOnlyDictionary<string, string> CustomEmoji { get; } = new(new Dictionary<string, string>());

    public double? MaxEmojiVersion => null;

    /// <summary>
    /// A new empty dictionary on each read, so no reactions are limited to a list.
    /// </summary>
    public Dictionary<string, string> AllowedReactions => new();

    public IReadOnlyDictionary<string, string> ForbiddenChannelNameCharacters => new Dictionary<string, string>();

    /// <summary>
    /// Setting the status stores it in the configuration and, when connected, sends it to the
    /// server as presence ("online", "away" or "dnd").
    /// </summary>
    public ExtendedOnlineStatus Status
    {
        get => status;
        set
        {
            // The new value is kept even when offline.
            status = value;
            // Saved so that GoOnlineInt can restore it as the starting status of the next
            // connection.
            IceWarpConfiguration.UserStatus = value.Status;
            // Only a live connection sends the presence; offline the status is just stored.
            if (chatClient != null)
            {
                // Away and DoNotDisturb have their own keywords; any other status, Online
                // included, is sent as online.
                var presence = value.Status switch
                {
                    OnlineStatus.Away => "away",
                    OnlineStatus.DoNotDisturb => "dnd",
                    _ => "online",
                };
                // The returned task is discarded, so the setter does not wait for the server.
                _ = ExecuteCommandAsync(async (_, ct) => await ConnectionChatClient.SetPresence(presence, ct).ConfigureAwait(false));
            }

            // Raised whether or not the presence was sent.
            PresenceChanged?.Invoke(this, new PresenceStatusEventArgs(value));
        }
    }

    public IAccountConfigurationWithIM IMConfiguration => IceWarpConfiguration;

    public IMAccountCapabilities Capabilities =>
        IMAccountCapabilities.FileTransfer | IMAccountCapabilities.SupportsChannels | IMAccountCapabilities.SupportsPrivateChannels |
        IMAccountCapabilities.SupportsPublicChannels | IMAccountCapabilities.StatusChange | IMAccountCapabilities.OpenChat;

    /// <summary>
    /// The function gets a worker status and a token from the issuer. The account's token goes with
    /// it, so GoOfflineInt's cancel also reaches commands still pending; showErrorMessageBox is
    /// true unless a caller passes false.
    /// </summary>
    private Task<T> ExecuteCommandAsync<T>(Func<WorkerStatus, CancellationToken, Task<T>> func, bool showErrorMessageBox = true)
        => requestIssuer.ExecuteCommandAsync(func, false, showErrorMessageBox, CancellationToken);

    #region Permissions

    /// <summary>Forgets the permissions of every channel; the synchronizer refills them.</summary>
    public void ClearPermissions() => permissions.Clear();

    /// <summary>
    /// A later call for the same channel replaces the earlier permissions; nothing is combined.
    /// </summary>
    public void AddPermissions(string channelId, ChatChannelActionType channelPermissions) => permissions[channelId] = channelPermissions;

    #endregion

    #region Account

    /// <summary>
    /// No folder gets a synchronizer; contacts are synchronized through synchronizer.Synchronize in
    /// GoOnlineInt instead.
    /// </summary>
    public override IFolderSynchronizer GetFolderSynchronizer(Folder folder) => null!;

    /// <summary>
    /// Yields nothing before the account folder exists. For any folder type that has the Chat or
    /// the Contact flag, the one AccountFolder is yielded; every other type yields nothing.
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
    /// The account has no special folders, so none is found or created.
    /// </summary>
    public override Folder GetSpecialFolder(SpecialFolderType type, bool create) => null!;

    public override string GetSpecialFolderPath(SpecialFolderType type) => null!;

    public override SpecialFolderType GetSpecialFolderType(Folder folder) => SpecialFolderType.Undefined;

    /// <summary>
    /// No item synchronizer exists for any folder or resource type.
    /// </summary>
    public override bool TryGetItemSynchronizer<T>(Folder folder, FolderType resourceType, [NotNullWhen(true)] out IItemSynchronizer<T>? synchronizer)
    {
        synchronizer = null;
        return false;
    }

    /// <summary>
    /// Signs in, takes the user's id from the login and synchronizes the contacts. Direct
    /// messages are first assumed to be enabled; the synchronizer turns them off when the server
    /// says they are not.
    /// </summary>
    protected override async void GoOnlineInt()
    {
        // The ??= keeps a source that already exists; GoOfflineInt sets it to null, so each new
        // connection after going offline gets a fresh one.
        cancellationTokenSource ??= new CancellationTokenSource();
        // Taken once, so every await below is cancelled by the same source that GoOfflineInt later
        // cancels.
        var cancellationToken = CancellationToken;

        try
        {
            // A new HTTP client for each connection, logging to the account's log writer.
            var httpClient = Controller.CreateHttpClient(null, LoggingWriter, false, true, false, null, true);
            // Stored in the field before login, so ConnectionChatClient works for calls made
            // during this connection.
            chatClient = new IceWarpChatClient(httpClient, IceWarpConfiguration.Server, LoggingWriter);

            var credentials = IceWarpConfiguration.Credentials;
            // The password is revealed only to pass it to the login call.
            var login = await chatClient.LoginAsync(credentials.Username, credentials.RevealPassword(), cancellationToken).ConfigureAwait(false);
            // An empty id from the login keeps the id stored earlier.
            if (!string.IsNullOrEmpty(login.userId))
            {
                IceWarpConfiguration.UserId = login.userId;
            }

            // Runs only while the value has never been set, so a false saved on a later connection
            // is not reset to true.
            if (!IceWarpConfiguration.SupportsDirectMessagesValueSet)
            {
                IceWarpConfiguration.SupportsDirectMessages = true;
                IceWarpConfiguration.SupportsDirectMessagesValueSet = true;
            }

            // Restores the status saved by the Status setter; the status text is always empty.
            status = new ExtendedOnlineStatus(IceWarpConfiguration.UserStatus, string.Empty);
            PresenceChanged?.Invoke(this, new PresenceStatusEventArgs(status));

            // The synchronizer is put online before the contact synchronization is started.
            synchronizer.GoOnline();
            // Foreground priority; OnContactsSynchronized runs when this synchronization
            // completes.
            synchronizer.Synchronize(ContactsFolder, SynchronizationPriority.Foreground, OnContactsSynchronized);
        }
        catch (OperationCanceledException)
        { }
        catch (Exception e)
        {
            // Any other failure, such as a rejected login or a network error, is reported and the
            // account goes offline as a broken connection. A cancellation is caught above and
            // ignored, since it comes from going offline.
            WorkerStatus?.ReportException(e);
            GoOffline(OfflineReason.BrokenConnection);
        }
    }

    /// <summary>
    /// The completion result is not checked, so the event is raised after a failed synchronization
    /// too.
    /// </summary>
    private void OnContactsSynchronized(CompletionEventArgs args)
    {
        InitialSyncCompleted?.Invoke(this, this);
    }

    /// <summary>The session is logged out on the server before the client is dropped.</summary>
    protected override async void GoOfflineInt(OfflineReason reason)
    {
        // The order matters: the synchronizer stops first, then the token is cancelled so pending
        // commands end, then the client is detached so any later command throws
        // OperationCanceledException.
        synchronizer.GoOffline();
        cancellationTokenSource?.Cancel();
        cancellationTokenSource?.Dispose();
        cancellationTokenSource = null;
        // Kept in a local so the logout can still use the client after the field is cleared.
        var client = chatClient;
        chatClient = null;
        // With the statuses cleared, GetUinOnlineStatus gives Unknown for every other user while
        // offline.
        UserStatuses.Clear();
        status = new ExtendedOnlineStatus(OnlineStatus.Offline, string.Empty);
        PresenceChanged?.Invoke(this, new PresenceStatusEventArgs(status));

        if (client != null)
        {
            try
            {
                // CancellationToken.None, because the account's token was cancelled a few lines
                // above and would stop the logout at once.
                await client.LogoutAsync(CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // A failed logout is only reported; the client is still disposed in the finally
                // block.
                WorkerStatus?.ReportException(e);
            }
            finally
            {
                client.Dispose();
            }
        }
    }

    /// <summary>
    /// True only while both the client and the token source exist, which is between a GoOnlineInt
    /// that got past creating the client and the next GoOfflineInt.
    /// </summary>
    public bool IsConnected() => chatClient != null && cancellationTokenSource != null;

    #endregion

    #region Contacts and channels

    public ExtendedOnlineStatus GetUinOnlineStatus(ContactIM user)
    {
        // The user's own status is the account's Status, not an entry of UserStatuses.
        if (user.Uin == UserUin)
        {
            return Status;
        }

        // A user with no known status, e.g. one the synchronizer has not reported yet, is Unknown
        // with empty text.
        return UserStatuses.TryGetValue(user.Uin, out var userStatus) ? userStatus : new ExtendedOnlineStatus(OnlineStatus.Unknown, string.Empty);
    }

    /// <summary>A user not stored yet is fetched from the server and stored.</summary>
    public async Task<IContact?> GetProfile(string uin, CancellationToken cancellationToken)
    {
        // A stored contact is returned without a server call; offline, a user who is not stored
        // gives null.
        var contact = ContactsFolder.ContactItems.FindItemByUniqueId(uin);
        if (contact != null || !IsConnected())
        {
            return contact;
        }

        // Only connected and unknown users reach the synchronizer.
        return await synchronizer.GetUser(uin, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>The TeamChat API offers no profile change.</summary>
    public Task<bool> SetProfile(IContact contact) => Task.FromResult(false);

    /// <summary>
    /// Only stored channels are found; there is no server call.
    /// </summary>
    public Task<IContact?> GetChannel(string channelId, CancellationToken cancellationToken)
        => Task.FromResult<IContact?>(ContactsFolder.ContactItems.FindItemByUniqueId(channelId));

    /// <summary>Every active channel of the server, the ones the user is not a member of too.</summary>
    public async Task<ChatPage<ChannelInfo>> GetAllChannels(object? nextPage, string? searchText, CancellationToken cancellationToken)
    {
        // The whole list is fetched on each call: nextPage is not read and the page returned has
        // no next page.
        var response = await ConnectionChatClient.GetChannelsAsync(cancellationToken).ConfigureAwait(false);
        // Inactive and archived channels are dropped. The shown name is FullName, or Name when
        // FullName is empty, and the search runs on that name, ignoring case: a channel named dev
        // with full name Development is shown as Development and matches the search text DEV. A
        // missing member array counts as 0.
        var channels = (response.Channels ?? [])
            .Where(ch => ch.IsActive && !ch.IsArchived)
            .Select(ch => new ChannelInfo
            {
                Uid = ch.Id,
                Name = string.IsNullOrEmpty(ch.FullName) ? ch.Name : ch.FullName,
                Description = ch.Purpose,
                ContactType = IMContactType.Room,
                MembersCount = ch.Members?.Length ?? 0,
                IsMember = ch.IsMember,
                IsArchived = ch.IsArchived,
                IsPrivate = ch.IsPrivate,
            })
            .Where(ch => string.IsNullOrEmpty(searchText) || ch.Name.Contains(searchText, StringComparison.OrdinalIgnoreCase))
            .ToList();
        return new ChatPage<ChannelInfo>(channels, null);
    }

    /// <summary>The members of a stored channel or conversation, from its MEMBER homepages.</summary>
    private List<ContactItem> GetStoredMembers(string uin)
    {
        // An id that is not stored has no members.
        var channel = ContactsFolder.ContactItems.FindItemByUniqueId(uin);
        if (channel == null)
        {
            return [];
        }

        // Each MEMBER URI holds a member's component uid; URIs whose contact is not stored are
        // dropped.
        return channel.URIs
            .Where(u => u.Purpose == "MEMBER")
            .Select(u => ContactsFolder.ContactItems.FindItemByComponentUid(u.Url))
            .Where(c => c != null)
            .ToList()!;
    }

    public Task<ChatPage<IContact>> GetChannelMembers(ContactIM channel, string? searchText, object? nextPage, CancellationToken cancellationToken)
    {
        // Filters the stored members by FileAs, ignoring case; the result is one page with no next
        // page.
        var members = GetStoredMembers(channel.Uin)
            .Where(c => string.IsNullOrEmpty(searchText) || c.FileAs.Contains(searchText, StringComparison.OrdinalIgnoreCase))
            .Cast<IContact>()
            .ToList();
        return Task.FromResult(new ChatPage<IContact>(members, null));
    }

    /// <summary>
    /// Counts stored members only, the same list GetChannelMembers reads.
    /// </summary>
    public Task<int> GetChannelMembersCount(IContact channel) => Task.FromResult(GetStoredMembers(channel.PrimaryIM.Uin).Count);

    public Task<ChatPage<IContact>> SearchUsers(string? searchText, object? nextPage, CancellationToken cancellationToken)
    {
        // Only stored contacts whose primary IM is a person (Contact) are searched, so channels
        // and conversations are left out.
        var users = ContactsFolder.ContactItems
            .Where(c => c.PrimaryIM?.ContactType == IMContactType.Contact)
            .Where(c => string.IsNullOrEmpty(searchText) || c.FileAs.Contains(searchText, StringComparison.OrdinalIgnoreCase))
            .Cast<IContact>()
            .ToList();
        return Task.FromResult(new ChatPage<IContact>(users, null));
    }

    /// <summary>
    /// A channel the user is in gets the actions its permissions allow; any other channel can
    /// only be joined. Kicking needs a selected member.
    /// </summary>
    public ChatChannelActionType GetSupportedChannelActions(ChannelInfo channel, IContact? selectedMember)
    {
        // Creating a channel is offered in every case.
        var actions = ChatChannelActionType.CreateChannel;
        if (permissions.TryGetValue(channel.Uid, out var channelPermissions))
        {
            // A channel with stored permissions gets exactly those, added to CreateChannel.
            actions |= channelPermissions;
        }
        else if (channel.ContactType == IMContactType.Room)
        {
            // A room with no stored permissions can only be joined; a conversation with no stored
            // permissions offers CreateChannel alone.
            actions |= ChatChannelActionType.JoinChannel;
        }

        if (selectedMember == null)
        {
            // Applied after the permissions, so kicking is dropped even when the channel allows it
            // but no member is selected.
            actions &= ~ChatChannelActionType.KickChannelMember;
        }

        return actions;
    }

    /// <summary>Only the user's own messages can be deleted.</summary>
    public ChatMessageActionType GetSupportedMessageActions(IIMMessage message)
    {
        // Copy and reactions are offered for every message.
        var actions = ChatMessageActionType.Copy | ChatMessageActionType.Reactions;
        // A message without the Incoming flag counts as the user's own.
        if (!message.Flags.HasFlag(IMFlags.Incoming))
        {
            actions |= ChatMessageActionType.DeleteMessage;
        }

        return actions;
    }

    /// <summary>
    /// Adding a contact opens, or reuses, a direct chat with that user; the returned task is not
    /// awaited.
    /// </summary>
    public void AddContact(ContactIM user) => _ = OpenMultichat([user]);

    // No privacy lists, contact renaming or roster groups here (Capabilities has none of them).
    public RenriVel.Storage.Application.PrivacyList.PrivacyList CurrentPrivacyList => null;
    public void RenameContact(ContactIM user, string newName) => throw new NotSupportedException();
    public void SetContactGroup(ContactIM user, string newGroupName) => throw new NotSupportedException();

    public void GrantAuthorization(ContactIM user, bool subscribe)
    {
        // TeamChat has no subscription authorization; contacts are the server's users.
    }

    public void RequestAuthorization(ContactIM user)
    {
        // TeamChat has no subscription authorization; contacts are the server's users.
    }

    /// <summary>
    /// Removing a contact leaves the channel or conversation with that uin, which also removes it
    /// from the stored contacts.
    /// </summary>
    public void RemoveAuthorization(ContactIM user) => _ = LeaveChannel(user.Uin);

    /// <summary>
    /// A stored direct chat with the one user is reused; otherwise the server opens the
    /// conversation and it is stored as a contact.
    /// </summary>
    public async Task<IContact?> OpenMultichat(ContactIM[] users)
    {
        // Reuse applies only to a single user; a group conversation always goes to the server.
        if (users.Length == 1)
        {
            // A direct chat is a stored contact of type Chat whose SpecificUin is the other user's
            // uin.
            var existing = ContactsFolder.ContactItems.FirstOrDefault(c => c.PrimaryIM?.ContactType == IMContactType.Chat && c.PrimaryIM.SpecificUin == users[0].Uin);
            if (existing != null)
            {
                return existing;
            }
        }

        return await ExecuteCommandAsync(async (_, ct) =>
        {
            // The server gets the uins of all the given users.
            var response = await ConnectionChatClient.OpenConversation(users.Select(u => u.Uin), ct).ConfigureAwait(false);
            // The server may return a conversation already stored; it is returned rather than
            // added twice.
            var found = ContactsFolder.ContactItems.FindItemByUniqueId(response.conversation.Id);
            if (found != null)
            {
                return found;
            }

            // A conversation not stored yet is converted by the synchronizer and added to the
            // contacts folder.
            var contact = await synchronizer.ConvertConversation(response.conversation, ct).ConfigureAwait(false);
            ContactsFolder.ContactItems.Add(contact);
            return contact;
        }).ConfigureAwait(false);
    }

    public async Task<string?> CreateChannel(CreateChannelInfo channelInfo)
    {
        return await ExecuteCommandAsync(async (_, ct) =>
        {
            // Creation is sent with the name and privacy from the request.
            var response = await ConnectionChatClient.CreateChannel(channelInfo.Name, channelInfo.IsPrivate, ct).ConfigureAwait(false);
            // The synchronizer stores the new channel, and its uin is returned as the new
            // channel's id.
            return synchronizer.CreateChannel(response.channel).PrimaryIM.Uin;
        }).ConfigureAwait(false);
    }

    public Task UpdateChannel(IContact oldChannel, ContactIM newChannel)
    {
        return ExecuteCommandAsync(async (_, ct) =>
        {
            var id = oldChannel.PrimaryIM.Uin;
            // Only changed fields are sent. Rename comes before purpose, and a failed rename
            // throws before the purpose call is made.
            if (oldChannel.PrimaryIM.DisplayName != newChannel.DisplayName)
            {
                await ConnectionChatClient.RenameChannel(id, newChannel.DisplayName, ct).ConfigureAwait(false);
            }

            if (oldChannel.PrimaryIM.Purpose != newChannel.Purpose)
            {
                await ConnectionChatClient.SetChannelPurpose(id, newChannel.Purpose, ct).ConfigureAwait(false);
            }

            // The result is true whether or not anything was sent.
            return true;
        });
    }

    public Task InviteChannelMembers(IEnumerable<ContactIM> users, string channelId)
    {
        return ExecuteCommandAsync(async (_, ct) =>
        {
            // One request per user, in order; a failing request stops the ones after it.
            foreach (var user in users)
            {
                await ConnectionChatClient.InviteChannelMember(channelId, user.Uin, ct).ConfigureAwait(false);
            }

            return true;
        });
    }

    public Task KickChannelMember(ContactIM user, string channelId)
        => ExecuteCommandAsync(async (_, ct) => await ConnectionChatClient.KickChannelMember(channelId, user.Uin, ct).ConfigureAwait(false));

    public Task ArchiveChannel(string channelId)
        => ExecuteCommandAsync(async (_, ct) => await ConnectionChatClient.ArchiveChannel(channelId, ct).ConfigureAwait(false));

    public Task UnarchiveChannel(string channelId)
        => ExecuteCommandAsync(async (_, ct) => await ConnectionChatClient.UnarchiveChannel(channelId, ct).ConfigureAwait(false));

    /// <summary>A channel left or deleted is removed with its stored messages.</summary>
    public Task LeaveChannel(string channelId)
    {
        return ExecuteCommandAsync(async (_, ct) =>
        {
            await ConnectionChatClient.LeaveChannel(channelId, ct).ConfigureAwait(false);
            // The stored channel is removed only after the server call returned without throwing.
            RemoveStoredChannel(channelId);
            return true;
        });
    }

    public Task DeleteChannel(string channelId)
    {
        return ExecuteCommandAsync(async (_, ct) =>
        {
            await ConnectionChatClient.DeleteChannel(channelId, ct).ConfigureAwait(false);
            RemoveStoredChannel(channelId);
            return true;
        });
    }

    private void RemoveStoredChannel(string channelId)
    {
        // A channel that is not stored leaves nothing to remove.
        var channel = ContactsFolder.ContactItems.FindItemByUniqueId(channelId);
        if (channel != null)
        {
            synchronizer.RemoveChannel(channel);
        }
    }

    public Task JoinChannel(string channelId)
        => ExecuteCommandAsync(async (_, ct) => await ConnectionChatClient.JoinChannel(channelId, ct).ConfigureAwait(false));

    /// <summary>The TeamChat API has no notification snooze.</summary>
    public Task Snooze(bool enable, DateTime beginDate, DateTime endDate, CancellationToken cancellationToken) => throw new NotSupportedException();

    /// <summary>Threads are not read by this account.</summary>
    public bool CanReplyToMessage(ContactIM channel) => false;

    /// <summary>
    /// No URI is turned into a local one.
    /// </summary>
    public Task<string?> TransformUriToLocal(Uri uri) => Task.FromResult<string?>(null);

    #endregion

    #region Messages

    /// <summary>
    /// Every history request of this account uses this context type.
    /// </summary>
    public ChatMessagesContext CreateEmptyMessagesContext() => new IceWarpMessagesContext();

    /// <summary>
    /// One page of a channel's or conversation's history. Older pages end at the oldest message
    /// shown, newer ones start at the newest. A message already stored is reused; the others are
    /// announced through MessageReceived. The server's timestamp of a message is its unique id.
    /// </summary>
    public async Task<ChatPage> GetMessages(ContactIM user, ChatMessagesContext context, MessagesDirection direction, int? pageSize, CancellationToken cancellationToken)
    {
        // Latter starts after the newest message shown, Older ends at the oldest one shown, and
        // any other direction sends neither bound. Messages' unique ids are server timestamps, so
        // these bounds are timestamps.
        string? oldest = direction == MessagesDirection.Latter ? context.LatestMessage?.UniqueId : null;
        string? latest = direction == MessagesDirection.Older ? context.OldestMessage?.UniqueId : null;
        // Without a page size, 20 messages are asked for.
        var history = await ConnectionChatClient.GetHistoryAsync(user.Uin, latest, oldest, pageSize ?? 20, cancellationToken).ConfigureAwait(false);

        var messages = new List<IIMMessage>();
        var received = new List<IIMMessage>();
        // A channel that is not stored gives an empty page, but has_more is still reported below.
        var channel = ContactsFolder.ContactItems.FindItemByUniqueId(user.Uin);
        if (channel != null)
        {
            // Messages without a timestamp are skipped; the rest are sorted by their parsed
            // timestamp, oldest first, so the first and last of the page are its oldest and
            // newest.
            foreach (var item in (history.messages ?? []).Where(m => !string.IsNullOrEmpty(m.Timestamp)).OrderBy(m => Timestamp.Parse(m.Timestamp)))
            {
                // The timestamp is the stored message's unique id, so a message seen before is
                // reused instead of being built and announced again.
                var stored = ChatFolder.ChatMessageItems.FindItemByUniqueId(item.Timestamp, false);
                if (stored != null)
                {
                    messages.Add(stored);
                    continue;
                }

                // A message whose author cannot be found is skipped.
                if (string.IsNullOrEmpty(item.User) || await GetProfile(item.User, cancellationToken).ConfigureAwait(false) is not ContactItem author)
                {
                    continue;
                }

                // Messages written by the user are outgoing; all others are incoming.
                var flags = item.User == UserUin ? IMFlags.Outgoing : IMFlags.Incoming;
                // The message is dated from its timestamp and keeps the timestamp as its unique
                // id, which makes the lookup above find it next time.
                var message = new IMMessageComposer(channel.DataObject.Oid, author, channel, IMType.IceWarpChat, author.DataObject.UniqueId,
                    flags, Timestamp.Parse(item.Timestamp).Date, string.Empty, string.Empty, item.Text ?? string.Empty,
                    MessageType.Standard | MessageType.Archive, item.Timestamp);
                // Only newly built messages go to MessageReceived.
                received.Add(message);
                messages.Add(message);
            }
        }

        if (received.Count > 0)
        {
            // One event per page, holding all the new messages of that page.
            MessageReceived?.Invoke(this, new ItemWithAccountEventArgs<IIMMessage>(this, received));
        }

        // A Latter page leaves HasOlderMessages as it was.
        if (direction != MessagesDirection.Latter)
        {
            context.HasOlderMessages = history.has_more;
        }

        // The page's first and last messages are the oldest and newest, which the next request
        // reads back as its bounds.
        return new ChatPage(messages, null, history.has_more, messages.FirstOrDefault(), messages.LastOrDefault());
    }

    /// <summary>Threads are not read by this account.</summary>
    public Task<ChatPage> GetThreadReplies(string channelId, string thread, string? cursor, CancellationToken cancellationToken)
        => throw new NotSupportedException();

    /// <summary>The special folders offered (direct messages, multichats, channels) list contacts, not messages.</summary>
    public Task<ChatPage> GetSpecialFolderMessages(ChatSpecialFolderType specialFolder, string? nextPageCursor, CancellationToken cancellationToken)
        => Task.FromResult(ChatPage.Empty);

    /// <summary>The server keeps the history; there is no separate archive.</summary>
    public Task GetArchivedMessages(ContactIM user, string requestId, CancellationToken cancellationToken) => Task.CompletedTask;

    /// <summary>
    /// There is never a separate archive.
    /// </summary>
    public bool HasArchivedMessages(ContactIM user) => false;

    public void DeleteHistory(IMType? type, string? uin)
    {
        // Without a uin the account's whole history is deleted; with one, that user's history of
        // the given type, IceWarpChat when the type is null.
        var history = new IMHistory(this);
        if (uin is null)
        {
            history.DeleteHistory();
        }
        else
        {
            history.DeleteHistory(type ?? IMType.IceWarpChat, uin);
        }
    }

    public bool IsThreadUnread(string channelId, string thread)
    {
        // A missing root message or a root without thread info counts as read.
        var root = ChatFolder.ChatMessageItems.FindItemByUniqueId(thread, false);
        // Unread when the last reply is later than the last read mark.
        return root?.ThreadInfo is { } info && info.LastReply > info.LastRead;
    }

    public async void SetLastRead(ContactIM user, string lastRead, string thread)
    {
        // Errors here show no message box.
        await ExecuteCommandAsync(async (_, ct) =>
        {
            await ConnectionChatClient.SetLastRead(user.Uin, lastRead, ct).ConfigureAwait(false);
            // Raised only after the server accepted the read mark.
            LastReadChanged?.Invoke(this, user);
            return true;
        }, false).ConfigureAwait(false);
    }

    public async void SendMessage(IIMMessage msg, Action<CompletionEventArgs> completed)
    {
        try
        {
            // Sent directly, not through ExecuteCommandAsync. Offline, ConnectionChatClient throws
            // OperationCanceledException, which reaches the callback as a failed completion.
            await ConnectionChatClient.PostMessage(msg.Channel.PrimaryIM.Uin, msg.Message, msg.Thread, CancellationToken).ConfigureAwait(false);
            // The callback is told of success only after the post returned.
            completed?.Invoke(new CompletionEventArgs(CompletionStatus.RanToCompletion));
        }
        catch (Exception e)
        {
            completed?.Invoke(new CompletionEventArgs(e));
        }
    }

    public void SendChatStateChangeNotification(ContactIM user, ChatStateType state, string thread)
    {
        // Typing notices travel over TeamChat's real-time socket, which this account does not open.
    }

    /// <summary>Each file is uploaded into the conversation; the description goes with the first.</summary>
    public async Task<bool> SendFiles(ContactIM user, string thread, List<(Stream stream, string fileName)> files, string? description)
    {
        return await ExecuteCommandAsync(async (_, ct) =>
        {
            // The description goes with the first file only: for three files, the first upload
            // carries it and the other two carry null.
            var comment = description;
            foreach (var (stream, fileName) in files)
            {
                // Files are uploaded one after another; a failing upload stops those after it.
                await ConnectionChatClient.PostFile(user.Uin, thread, stream, fileName, comment, ct).ConfigureAwait(false);
                comment = null;
            }

            return true;
        }).ConfigureAwait(false);
    }

    public async Task<IAttachment> EnsureDownloaded(IIMMessage msg, IAttachment attachment, CancellationToken cancellationToken, Action<long, int>? onProgressChaged)
    {
        // A local attachment needs no download and is returned as it is.
        if (attachment.AttachmentType == AttachmentType.Local)
        {
            return attachment;
        }

        // The whole file is read into memory before anything is reported.
        var data = await ConnectionChatClient.GetFileDataAsync(attachment.ReferenceUri, cancellationToken).ConfigureAwait(false);
        var content = new MemoryStream(data);
        // Progress is reported once, at 100, after the download has finished.
        onProgressChaged?.Invoke(content.Length, 100);
        var downloaded = new AttachmentComposer(attachment.Filename, attachment.Description, attachment.ReferenceUri, content, attachment.ContentType, AttachmentType.Local);
        // The remote attachment in the message is swapped for the downloaded local one, which is
        // also returned.
        msg.Attachments.Remove(attachment);
        msg.Attachments.Add(downloaded);
        return downloaded;
    }

    /// <summary>
    /// The client takes the channel first and the message second, the reverse of this method's
    /// parameters.
    /// </summary>
    public Task DeleteMessage(string messageId, string channelId)
        => ExecuteCommandAsync(async (_, ct) => await ConnectionChatClient.DeleteMessage(channelId, messageId, ct).ConfigureAwait(false));

    /// <summary>The TeamChat API has no saved messages.</summary>
    public Task SaveMessage(string messageId, string channelId) => throw new NotSupportedException();

    /// <summary>The TeamChat API has no saved messages.</summary>
    public Task UnsaveMessage(string messageId, string channelId) => throw new NotSupportedException();

    /// <summary>
    /// The stored text is returned unchanged.
    /// </summary>
    public string DecryptMessage(IIMMessage msg) => msg.Message;

    public void ClearPassphrase()
    {
        // TeamChat messages are not end-to-end encrypted; there is no passphrase.
    }

    /// <summary>
    /// The reaction is sent for the chat's uin, the message id and the emoji name.
    /// </summary>
    public Task AddReaction(ContactIM user, MessageReaction reaction)
        => ExecuteCommandAsync(async (_, ct) => await ConnectionChatClient.AddReaction(user.Uin, reaction.MessageId, reaction.EmojiName, ct).ConfigureAwait(false));

    /// <summary>
    /// Removal uses the same three values as AddReaction.
    /// </summary>
    public Task DeleteReaction(ContactIM user, MessageReaction reaction)
        => ExecuteCommandAsync(async (_, ct) => await ConnectionChatClient.RemoveReaction(user.Uin, reaction.MessageId, reaction.EmojiName, ct).ConfigureAwait(false));

    /// <summary>The TeamChat API has no reminders.</summary>
    public Task AddReminder(ContactIM user, string messageId, string? note, DateTime reminderTime) => throw new NotSupportedException();

    /// <summary>The TeamChat API has no reminders.</summary>
    public Task DeleteReminder(ContactIM user, string messageId, string? note) => throw new NotSupportedException();

    #endregion
}
