/*
 * Mirrors an IceWarp chat account into the local contact store: joined active channels become room
 * contacts, server conversations become chat contacts, and the people in them become user
 * contacts, all as ContactItem records. Synchronize blocks on one async pass. That pass fetches
 * channels and hands them to the context's full synchronization with ConvertChannels and
 * UpdateChannel, prunes stale rooms, fills the account's status cache, rebuilds permissions, then
 * does the same for conversations. Members are resolved through GetUser, which adds or refreshes
 * user contacts, and are linked by "MEMBER" homepage entries holding each user's ComponentUid.
 * State shared with the account includes the contacts folder, UserStatuses, the permissions and
 * the SupportsDirectMessages flag, which GetConversations can switch off.
 */
using System.Net;
using RenriVel.Accounts.IM;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Protocols.IceWarp.Chat;

/// <summary>
/// Read-only synchronizer: it pulls channel, conversation and user data from the server into
/// contacts and never pushes local changes back.
/// </summary>
internal class IceWarpChatSynchronizer : ItemSynchronizer<ContactItem, IContactRepositoryItem>
{
    /// <summary>
    /// A plain cast, so it throws InvalidCastException if the base account is not an
    /// IceWarpChatAccount.
    /// </summary>
    public IceWarpChatAccount ChatAccount => (IceWarpChatAccount) base.Account;
    internal IceWarpChatClient ChatClient => ChatAccount.ConnectionChatClient;

    public IceWarpChatSynchronizer(IceWarpChatAccount account) : base(account)
    {
    }

    /// <summary>
    /// The store is flagged read-only; Delete and Upload below throw NotSupportedException if they
    /// are ever reached.
    /// </summary>
    protected override bool IsReadOnly => true;

    protected override void Delete(IItemDeleteContext<ContactItem> deleteContext, Folder folder, IEnumerable<ContactItem> items, CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }

    protected override void Upload(IItemUploadContext<ContactItem> uploadContext, Folder folder, IEnumerable<ContactItem> items, CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }

    protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
    {
        // Only the action and token reach the command; errorFormat and errorParams are not passed
        // on.
        return new Slack.GenericContactCommand(action, cancellationToken);
    }

    protected override void Synchronize(IItemSynchronizeContext<ContactItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
    {
        // With no connection the pass returns at once, so existing contacts, statuses and
        // permissions stay as they were.
        if (!ChatAccount.IsConnected())
            return;

        // Blocks the synchronous caller until the whole pass ends; GetAwaiter().GetResult()
        // rethrows the original exception rather than an AggregateException.
        SynchronizeAsync(synchronizeContext, folder, cancellationToken).GetAwaiter().GetResult();
    }

    private async Task SynchronizeAsync(IItemSynchronizeContext<ContactItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
    {
        var channels = await GetChannels(cancellationToken).ConfigureAwait(false);

        // Full sync keyed by channel Id. A stored contact whose version equals GetVersionId() is
        // left alone, a differing one goes through UpdateChannel, and new ids are built by
        // ConvertChannels. The fifth delegate returns false for every channel.
        synchronizeContext.Synchronize(SynchronizationType.Full,
            channels,
            ch => ch.Id,
            ch => ch.GetVersionId(),
            (ch, ver) => ch.GetVersionId() != ver,
            ch => false, ConvertChannels,
            UpdateChannel);

        // Runs after the context pass so room contacts whose channel was not returned this time
        // are removed from the folder.
        CheckRemovedChannels(channels);

        await SyncUserStatuses(synchronizeContext, cancellationToken).ConfigureAwait(false);

        // Cleared before re-adding so a channel that is no longer returned does not keep its
        // permissions; the list holds only the channels fetched in this pass.
        ChatAccount.ClearPermissions();

        foreach (var channel in channels)
        {
            ChatAccount.AddPermissions(channel.Id, channel.Permissions);
        }

        // Conversations come last; fetching them calls GetUser for each participant, which can add
        // user contacts after SyncUserStatuses has already run.
        var conversations = await GetConversations(cancellationToken).ConfigureAwait(false);

        synchronizeContext.Synchronize(SynchronizationType.Full,
            conversations,
            c => c.Id,
            c => c.GetVersionId(),
            (c, ver) => c.GetVersionId() != ver,
            c => false, ConvertConversations,
            UpdateConversation);

    }

    /// <summary>
    /// Removes Room contacts whose PrimaryIM Uin matches no fetched channel Id or matches an
    /// archived one. A room with no PrimaryIM has a null Uin and is removed unless a channel has a
    /// null Id. Unlike RemoveChannel, its chat messages are left in place.
    /// </summary>
    private void CheckRemovedChannels(IEnumerable<ChannelUser> channels)
    {
        var toRemove = new List<ContactItem>();

        foreach (var channel in ChatAccount.ContactsFolder.CreateFilteredFolder(new ImContactTypeQuery(IMContactType.Room), false).ContactItems)
        {
            // Linear search per room contact, so the cost grows with rooms times channels.
            var ice = channels.FirstOrDefault(ch => ch.Id == channel.PrimaryIM?.Uin);
            if (ice == null || ice.IsArchived)
            {
                toRemove.Add(channel);
            }
        }

        // Removal is batched into one RemoveRange call and skipped entirely when nothing matched.
        if (toRemove.Count > 0)
        {
            ChatAccount.ContactsFolder.ContactItems.RemoveRange(toRemove);
        }
    }


    /// <summary>
    /// Fills ChatAccount.UserStatuses for every Contact-type entry; Bot contacts are not matched by
    /// the query. Entries go in through TryAdd, so a Uin that already has a status keeps the value
    /// stored earlier.
    /// </summary>
    private async Task SyncUserStatuses(IItemSynchronizeContext<ContactItem> synchronizeContext, CancellationToken cancellationToken)
    {
        foreach (var user in ChatAccount.ContactsFolder.CreateFilteredFolder(new ImContactTypeQuery(IMContactType.Contact), false).ContactItems)
        {
            var im = user.PrimaryIM;
            if (im is not null)
            {
                // The signed-in user's own entry takes the account's current Status instead of
                // asking the server.
                if (im.Uin == ChatAccount.UserUin)
                {
                    ChatAccount.UserStatuses.TryAdd(im.Uin, ChatAccount.Status);
                }
                else
                {
                    // With direct messages the status comes from user info. Otherwise the first
                    // item that lists this user's ComponentUid as a "MEMBER" homepage is looked
                    // up, and its primary IM Uin is sent together with the user's Uin to
                    // GetUserPresence.
                    if (ChatAccount.IceWarpConfiguration.SupportsDirectMessages)
                    {
                        var onlineStatus = await GetUserOnlineStatus(im, synchronizeContext, cancellationToken).ConfigureAwait(false);
                        if (onlineStatus is not null)
                        {
                            ChatAccount.UserStatuses.TryAdd(im.Uin, onlineStatus);
                        }
                    }
                    else
                    {
                        // Find is limited to one result, so only the first matching item is used
                        // even if several list this user.
                        var otherMember = ChatAccount.ContactsFolder.ContactItems.ItemRepository.Find(
                            new HomepageQuery("MEMBER", user.ComponentUid, false),
                            null, 1).FirstOrDefault();
                        if (otherMember is not null)
                        {
                            var otherInfo = ChatAccount.ContactsFolder.ContactItems.FindItemByComponentUid(otherMember.ComponentUid)?.PrimaryIM;
                            if (otherInfo is not null)
                            {
                                // This call has no try/catch, so a failure here leaves
                                // SyncUserStatuses and ends the whole pass, unlike
                                // GetUserOnlineStatus.
                                var online = await ChatClient.GetUserPresence(otherInfo.Uin, im.Uin, cancellationToken);
                                // Presence here only distinguishes Online from Offline, with an
                                // empty status message.
                                var onlineStatus = new ExtendedOnlineStatus(online.Online ? RenriVel.IM.OnlineStatus.Online : RenriVel.IM.OnlineStatus.Offline, string.Empty);
                                ChatAccount.UserStatuses.TryAdd(im.Uin, onlineStatus);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps the server's presence to an ExtendedOnlineStatus, or null when there is none.
    /// Cancellation, "user_not_found" and HTTP 404 give null quietly. Any other error is reported
    /// through the sync context and also gives null, so one failed lookup skips that user without
    /// stopping the loop.
    /// </summary>
    private async Task<ExtendedOnlineStatus?> GetUserOnlineStatus(ContactIM im, IItemSynchronizeContext<ContactItem> synchronizeContext, CancellationToken cancellationToken)
    {
        try
        {
            var info = await ChatClient.GetUserInfoAsync(im.Uin, cancellationToken).ConfigureAwait(false);
            // No presence object means no status is stored for this user.
            if (info.User.Presence == null)
            {
                return null;
            }

            // Starts as Online with ChatStateType.None, which is also the result for any online
            // status string other than the three handled below.
            var status = RenriVel.IM.OnlineStatus.Online;
            var customStatusType = ChatStateType.None;
            if (!info.User.Presence.Online)
            {
                status = RenriVel.IM.OnlineStatus.Offline;
                customStatusType = ChatStateType.Offline;
            }
            else if (info.User.Presence.Status == "away")
            {
                status = RenriVel.IM.OnlineStatus.Away;
                customStatusType = ChatStateType.Away;
            }
            else if (info.User.Presence.Status == "dnd")
            {
                status = RenriVel.IM.OnlineStatus.DoNotDisturb;
                customStatusType = ChatStateType.Away;
            }
            else if (info.User.Presence.Status == "background")
            {
                status = RenriVel.IM.OnlineStatus.Online;
                customStatusType = ChatStateType.Away;
            }
            return new ExtendedOnlineStatus(status, string.Empty, string.Empty, customStatusType);
        }
        catch (OperationCanceledException)
        {
            return null;
        }
        catch (IceWarpException ex) when (ex.Error == "user_not_found")
        {
            return null;
        }
        catch (Exception ex) when (ex.Message == "user_not_found")
        {
            return null;
        }
        catch (HttpRequestException ex) when (ex.Message.Contains(" 404 ")) // net48: the status is only in the message
        {
            return null;
        }
        catch (Exception ex)
        {
            synchronizeContext.ReportException(ex);
            return null;
        }
    }

    /// <summary>
    /// Removes the channel contact, then every chat message found by ChannelQuery on its primary IM
    /// ContactOid. PrimaryIM must be non-null or this throws before the messages are touched.
    /// </summary>
    internal void RemoveChannel(ContactItem channel)
    {
        ChatAccount.ContactsFolder.ContactItems.Remove(channel);
        var relatedMessages = ChatAccount.ChatFolder.ChatMessageItems.ItemRepository.Find(new ChannelQuery(channel.PrimaryIM.ContactOid));
        ChatAccount.ChatFolder.ChatMessageItems.ItemRepository.Remove(relatedMessages);
    }

    /// <summary>
    /// Builds a contact from a server channel, using member emails as member ids, and adds it to
    /// the account's Chat home folder rather than ContactsFolder. ConvertChannel may block on
    /// GetUser for members not yet stored locally.
    /// </summary>
    public ContactItem CreateChannel(IceWarpChannel channel)
    {
        List<string> memberIds = channel.Members.Select(ch => ch.Email).ToList();
        ChannelUser user = ChannelUser.FromChannel(channel, memberIds);
        var contact = ConvertChannel(user);
        ChatAccount.GetHomeFolder(FolderType.Chat).ContactItems.Add(contact);
        return contact;
    }
    #region User

    /// <summary>
    /// Reads the user directory in pages of up to 1000. The first request passes a null page, and
    /// each later request asks for the returned Paging.Page plus one; for example a response with
    /// Page 3 leads to a request for "4". The loop stops once IsLastPage is anything other than
    /// false.
    /// </summary>
    private async Task<IEnumerable<User>> GetUsers(CancellationToken cancellationToken)
    {
        var users = new List<User>();

        int? page = null;
        IceWarpUsersList response;
        do
        {
            // The request uses the account's own CancellationToken; the cancellationToken
            // parameter is only checked per member below.
            response = await ChatClient.GetUsersAsync(null, null, false, 1000, page?.ToString(), ChatAccount.CancellationToken);
            page = response.Paging.Page + 1;
            foreach (var member in response.Members)
            {
                cancellationToken.ThrowIfCancellationRequested();
                // Members are mapped one at a time, so each avatar download finishes before the
                // next member starts.
                var user = await MapMemberToUser(member, cancellationToken);
                users.Add(user);
            }
        }
        while (response.Paging.IsLastPage == false);

        return users;
    }

    /// <summary>
    /// Lazy iterator: conversion happens only while enumerating, and each enumeration builds new
    /// ContactItem objects.
    /// </summary>
    private IEnumerable<ContactItem> ConvertContacts(IEnumerable<User> users)
    {
        foreach (var user in users)
        {
            yield return ConvertContact(user);
        }
    }

    /// <summary>
    /// Fetches one user by id or email and stores it. If a contact already has the server's user Id
    /// as its unique id, it is updated in place and returned, and the freshly built contact is
    /// discarded. Otherwise the new contact is added to ContactsFolder. Cancellation,
    /// "user_not_found" and HTTP 404 return null; any other error is rethrown to the caller.
    /// </summary>
    public async Task<ContactItem?> GetUser(string userId, CancellationToken cancellationToken)
    {
        try
        {
            var member = await ChatClient.GetUserInfoAsync(userId, cancellationToken);

            var user = await MapMemberToUser(member.User, cancellationToken);
            var contact = ConvertContact(user);
            var found = ChatAccount.ContactsFolder.ContactItems.FindItemByUniqueId(member.User.Id);
            if (found != null)
            {
                UpdateUser(found, user);
                contact = found;
            }
            else
            {
                ChatAccount.ContactsFolder.ContactItems.Add(contact);
            }

            return contact;
        }
        catch (OperationCanceledException)
        {
            return null;
        }
        catch (IceWarpException ex) when (ex.Error == "user_not_found")
        {
            return null;
        }
        catch (Exception ex) when (ex.Message == "user_not_found")
        {
            return null;
        }
        catch (HttpRequestException ex) when (ex.Message.Contains(" 404 ")) // net48: the status is only in the message
        {
            return null;
        }
        catch (Exception)
        {
            throw;
        }
    }

    protected ContactItem ConvertContact(User user)
    {
        // Name falls back from RealName to LoginName, and the display name falls back to that
        // name.
        var name = user.RealName ?? user.LoginName;
        var displayName = user.DisplayName ?? name;
        var email = user.Email ?? string.Empty;
        // Bots get IMContactType.Bot, which keeps them out of the Contact-type query in
        // SyncUserStatuses.
        var type = user.IsBot ? IMContactType.Bot : IMContactType.Contact;

        // Created and modified times are both set to the moment of conversion, not to any server
        // time.
        var now = DateTime.UtcNow;

        // The user Id fills both the Uin slot and the target slot of the IM entry.
        var im = new ContactIM(name, IMType.IceWarpChat, user.Id, string.Empty, user.Id, string.Empty, string.Empty, string.Empty,
            null, null, 0, type, ChatNotificationsType.None, null, null, default, default, default);

        var cName = new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, name, displayName, string.Empty, string.Empty);
        var contact = new ContactItem(new ContactComposer(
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
            user.Avatar,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
            default,
            string.Empty, string.Empty,
            now, now,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
            new ContactClass(user.ContactClass))
            {
                AvatarHash = user.AvatarHash
            },
            user.Id,
            user.GetVersionId());

        // An empty email is not assigned, so the contact keeps its default address.
        if (!string.IsNullOrEmpty(email))
        {
            contact.PrimaryEmailAddress = email;
        }

        return contact;
    }

    /// <summary>
    /// Builds a User from the server member and fetches its 48-pixel avatar. When the profile's
    /// avatar hash is "-1", no download happens and Avatar and AvatarHash stay as User.FromMember
    /// set them.
    /// </summary>
    private async Task<User> MapMemberToUser(IceWarpChannelMember member, CancellationToken cancellationToken)
    {
        var user = User.FromMember(member);
        if (member.Profile.AvatarHash != "-1")
        {
            user.Avatar = await TryGetAvatar(user.Image48, cancellationToken);
            // The hash is stored even when TryGetAvatar returned null, and UpdateUser compares
            // hashes only.
            user.AvatarHash = member.Profile.AvatarHash;
        }
        return user;
    }

    /// <summary>
    /// Applies server changes to an existing user contact inside one BeginUpdate/EndUpdate bracket.
    /// Privacy class, name and avatar are replaced only when they differ; the email is always
    /// reassigned.
    /// </summary>
    private void UpdateUser(ContactItem contact, User user)
    {
        contact.BeginUpdate();

        var name = user.RealName ?? user.LoginName;
        var displayName = user.DisplayName ?? name;
        if (contact.PrivacyClass.Class != user.ContactClass)
        {
            contact.PrivacyClass = new ContactClass(user.ContactClass);
        }

        contact.PrimaryEmailAddress = user.Email ?? string.Empty;
        if (name != contact.FileAs || contact.Name.NickName != displayName)
        {
            contact.Name = new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, name, displayName, string.Empty, string.Empty);
            contact.FileAs = name;
            // Assumes PrimaryIM is present; it keeps the IM display name equal to the new FileAs
            // name.
            contact.UpdatePrimaryIM(contact.PrimaryIM.WithDisplayName(name));
        }
        // The avatar bytes are swapped only when the hash changed, so an unchanged hash never
        // replaces the stored image.
        if (contact.AvatarHash != user.AvatarHash)
        {
            contact.Avatar = user.Avatar;
            contact.AvatarHash = user.AvatarHash;
        }

        contact.EndUpdate();
    }

    #endregion

    #region Channel
    /// <summary>
    /// Keeps only channels the account is a member of and that are active. Channels it has left or
    /// that are inactive drop out here, and CheckRemovedChannels then deletes their room contacts.
    /// </summary>
    private async Task<IEnumerable<ChannelUser>> GetChannels(CancellationToken cancellationToken)
    {
        var channels = new List<ChannelUser>();

        var response = await ChatClient.GetChannelsAsync(cancellationToken);
        var iceWarpChannels = response.Channels.Where(ch => ch.IsMember && ch.IsActive);

        foreach (var channel in iceWarpChannels)
        {
            // Member ids are the members' emails, matched later against contact unique ids and IM
            // Uins.
            var memberIds = channel.Members.Select(ch => ch.Email).ToList();
            ChannelUser user = ChannelUser.FromChannel(channel, memberIds);
            channels.Add(user);
        }

        return channels;
    }
    #endregion


    #region Conversation

    /// <summary>
    /// Returns an empty list when direct messages are off. Otherwise each server conversation
    /// becomes a Conversation whose Members are the resolved user contacts of its distinct
    /// participants.
    /// </summary>
    private async Task<IEnumerable<Conversation>> GetConversations(CancellationToken cancellationToken)
    {
        if (ChatAccount.IceWarpConfiguration.SupportsDirectMessages)
        {

            IceWarpConversations response;
            try
            {
                response = await ChatClient.GetConversationsAsync(cancellationToken);
            }
            catch (IceWarpException ex) when (ex.Error == "userchat_not_enabled")
            {
                ChatAccount.IceWarpConfiguration.SupportsDirectMessages = false;
                return Array.Empty<Conversation>();
            }

            var conversations = new List<Conversation>();
            foreach (var i in response.Conversations)
            {
                byte[]? avatar = null;
                string? avatarHash = null;
                var name = GetConversationName(i);
                // Participants are deduplicated by email, so a repeated participant resolves once.
                var participants = i.Participants.DistinctBy(p => p.Email).ToArray();
                var conversation = new Conversation
                {
                    Id = i.Id,
                    Created = new Timestamp(i.Timestamp).Date,
                    LastSeen = i.LastSeen,
                    LastMessage = i.LastMessage,
                    Timestamp = i.Timestamp,
                    UnreadCount = i.UnreadCount,
                    Name = name
                };

                foreach (var participant in participants)
                {
                    // Sequential GetUser calls; a participant that cannot be found is skipped, so
                    // Members can be shorter than participants.
                    var user = await GetUser(participant.Email, cancellationToken).ConfigureAwait(false);
                    if (user != null)
                    {
                        conversation.Members.Add(user);
                        // The avatar is taken only for a one-participant conversation; group
                        // conversations keep a null avatar and hash.
                        if (participants.Length == 1)
                        {
                            avatar = user.Avatar;
                            avatarHash = user.AvatarHash;
                        }
                    }
                }
                conversation.Avatar = avatar;
                conversation.AvatarHash = avatarHash;

                conversations.Add(conversation);
            }

            return conversations;
        }

        return Array.Empty<Conversation>();
    }

    /// <summary>
    /// Uses the server's Display text when it is non-empty. Otherwise it joins distinct
    /// participants by email, using each name or, when the name is empty, the email. Two
    /// participants, one unnamed with email e1 and one named N, give "e1, N"; no participants give
    /// an empty string.
    /// </summary>
    private string GetConversationName(IceWarpConversation conversation)
    {
        if (!string.IsNullOrEmpty(conversation.Display))
            return conversation.Display;

        var participants = conversation.Participants.DistinctBy(p => p.Email).ToArray();

        return string.Join(", ", participants.Select(p => string.IsNullOrEmpty(p.Name) ? p.Email : p.Name));

    }
    private IEnumerable<ContactItem> ConvertConversations(IEnumerable<Conversation> conversations)
    {
        var contacts = new List<ContactItem>();
        foreach (var conversation in conversations)
        {
            var contact = ConvertConversationInt(conversation);
            contacts.Add(contact);
        }

        return contacts;
    }

    private ContactItem ConvertConversationInt(Conversation conversation)
    {
        var name = conversation.Name;
        // The type follows resolved Members: exactly one gives Chat, targeted at that member's
        // Uin. Zero or several give Multichat, targeted at the conversation Id.
        var type = conversation.Members.Count == 1 ? IMContactType.Chat : IMContactType.Multichat;
        var cName = new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, name, name, string.Empty, string.Empty);
        var target = conversation.Members.Count == 1 ? conversation.Members[0].PrimaryIM.Uin : conversation.Id;

        var im = new ContactIM(name, IMType.IceWarpChat, conversation.Id, string.Empty, target, string.Empty, string.Empty, string.Empty,
            conversation.LastMessage?.Timestamp, null, 0, type, ChatNotificationsType.All, null, null, default, default, default);

        // Created and modified are both taken from the conversation's Timestamp, not from the
        // current time.
        var timestamp = new Timestamp(conversation.Timestamp).Date;
        var now = timestamp;

        var homePages = new List<ContactHomepage>();

        // Each member is linked by a "MEMBER" homepage with its ComponentUid; the HomepageQuery in
        // SyncUserStatuses searches these entries.
        foreach (var user in conversation.Members)
        {
            homePages.Add(new ContactHomepage(user.ComponentUid, "MEMBER", string.Empty));
        }

        var contact = new ContactItem(new ContactComposer(
            ContactType.Contact,
            Gender.Unknown,
            default,
            cName,
            name,
            string.Empty, string.Empty, string.Empty,
            null, homePages, null, null,
            new List<ContactIM>() { im },
            string.Empty, string.Empty, string.Empty, string.Empty,
            null, null, null,
            null,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
            default,
            string.Empty, string.Empty,
            timestamp, now,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
            new ContactClass(StandardContactClass.Public)),
            conversation.Id, conversation.GetVersionId())
        {
            Avatar = conversation.Avatar,
            AvatarHash = conversation.AvatarHash
        };

        return contact;
    }

    /// <summary>
    /// Builds a conversation contact straight from server data without adding it to any folder. The
    /// type and target follow the distinct participant count, and a single participant's target is
    /// its email. Each participant is looked up locally by unique id before GetUser is called. The
    /// last resolved participant supplies the avatar whatever the count, and the conversation Id is
    /// also used as the version id.
    /// </summary>
    internal async Task<ContactItem> ConvertConversation(IceWarpConversation conversation, CancellationToken cancellationToken)
    {
        var channelName = GetConversationName(conversation);

        var participants = conversation.Participants.DistinctBy(p => p.Email).ToArray();

        var type = participants.Length == 1 ? IMContactType.Chat : IMContactType.Multichat;
        var name = new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, channelName, channelName, string.Empty, string.Empty);
        var target = participants.Length == 1 ? participants[0].Email : conversation.Id;

        var im = new ContactIM(channelName, IMType.IceWarpChat, conversation.Id, string.Empty, target, string.Empty, string.Empty, string.Empty,
            conversation.LastMessage?.Timestamp, null, 0, type, ChatNotificationsType.All, null, null, default, default, default);

        var created = new Timestamp(conversation.Timestamp).Date;
        var updated = created;

        var homePages = new List<ContactHomepage>();
        byte[]? avatar = null;
        string? avatarHash = null;
        foreach (var participant in participants)
        {
            var user = ChatAccount.ContactsFolder.ContactItems.FindItemByUniqueId(participant.Email);
            if (user == null)
            {
                user = await GetUser(participant.Email, cancellationToken).ConfigureAwait(false);
            }
            if (user != null)
            {
                homePages.Add(new ContactHomepage(user.ComponentUid, "MEMBER", string.Empty));
                avatar = user.Avatar;
                avatarHash = user.AvatarHash;
            }
        }

        var contact = new ContactItem(new ContactComposer(
            ContactType.Contact,
            Gender.Unknown,
            default,
            name,
            channelName,
            string.Empty, string.Empty, string.Empty,
            null, homePages, null, null,
            [im],
            string.Empty, string.Empty, string.Empty, string.Empty,
            null, null, null,
            null,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
            default,
            string.Empty, string.Empty,
            created, updated,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
            new ContactClass(StandardContactClass.Public)),
            conversation.Id, conversation.Id)
        {
            Avatar = avatar,
            AvatarHash = avatarHash
        };

        return contact;
    }

    /// <summary>
    /// Applies a newer conversation to its contact. A contact without PrimaryIM is left untouched,
    /// returning before BeginUpdate so no update bracket is left open. Member homepages are not
    /// changed here.
    /// </summary>
    private void UpdateConversation(ContactItem contact, Conversation conversation)
    {
        var im = contact.PrimaryIM;
        if (im == null)
        {
            return;
        }
        contact.BeginUpdate();

        if (contact.FileAs != conversation.Name)
        {
            contact.FileAs = conversation.Name;
            // Only the nickname and display parts take the new name; the other name parts are
            // carried over from the existing contact.
            contact.Name = new ContactName(contact.Name.Prefix, contact.Name.FirstName, contact.Name.MiddleName, contact.Name.LastName, contact.Name.Suffix, conversation.Name, conversation.Name, contact.Name.Initials, contact.Name.Salutation);
            im = im.WithDisplayName(conversation.Name);
        }

        // Last message time and unread count are applied on every update, whether or not the name
        // changed.
        im = im.WithLastMessage(conversation.LastMessage?.Timestamp).WithUnreadCount(conversation.UnreadCount);
        if (contact.AvatarHash != conversation.AvatarHash)
        {
            contact.Avatar = conversation.Avatar;
            contact.AvatarHash = conversation.AvatarHash;
        }

        // Written back once, after all IM changes are chained, so the display name change and the
        // counters land together.
        contact.UpdatePrimaryIM(im);

        contact.EndUpdate();
    }

    #endregion

    #region Channel

    /// <summary>
    /// Eager conversion into a list, so every channel, including its blocking member lookups, is
    /// converted before the list is returned.
    /// </summary>
    private IEnumerable<ContactItem> ConvertChannels(IEnumerable<ChannelUser> channels)
    {
        var contacts = new List<ContactItem>();
        foreach (var channel in channels)
        {
            var contact = ConvertChannel(channel);
            contacts.Add(contact);
        }

        return contacts;
    }

    /// <summary>
    /// Channel name falls back to the channel Id. Each member id is looked up locally by unique id,
    /// then fetched with a blocking GetUser call using the account token; members that still cannot
    /// be found are left out of the homepage list.
    /// </summary>
    private ContactItem ConvertChannel(ChannelUser channel)
    {
        var name = channel.Name ?? channel.Id;
        var type = channel.ContactType;
        var members = new List<ContactHomepage>();
        if (channel.Members?.Count > 0)
        {
            foreach (var userId in channel.Members)
            {
                var member = ChatAccount.ContactsFolder.ContactItems.FindItemByUniqueId(userId);
                if (member == null)
                {
                    member = GetUser(userId, ChatAccount.CancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
                }

                if (member != null)
                {
                    var user = new ContactHomepage(member.ComponentUid, "MEMBER", string.Empty);
                    members.Add(user);
                }
            }
        }

        // Created is Unix seconds in UTC; for example 86400 becomes 1970-01-02 00:00 UTC.
        var created = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Add(TimeSpan.FromSeconds(channel.Created));
        var now = DateTime.UtcNow;
        // Notifications on map to All and off to None; UpdateChannel uses the same mapping, so
        // comparisons between them line up.
        var subscription = channel.EnableNotifications ? ChatNotificationsType.All : ChatNotificationsType.None;
        var im = new ContactIM(name, IMType.IceWarpChat, channel.Id, string.Empty, channel.Id, string.Empty, string.Empty, string.Empty,
            null, null, channel.UnreadCount, type, subscription, null, channel.Creator, default, default, default);

        var cName = new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, name, name, string.Empty, string.Empty);
        var contact = new ContactItem(new ContactComposer(
            ContactType.Contact,
            Gender.Unknown,
            default,
            cName,
            name,
            "", "", "",
            null, members, null, null,
            new[] { im },
            string.Empty, string.Empty, string.Empty, string.Empty,
            null, null, null,
            null,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
            default,
            string.Empty, string.Empty,
            created, now,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
            new ContactClass(channel.ContactClass)),
            channel.Id, channel.GetVersionId())
        {
            LastSend = channel.LatestMessage
        };

        if (contact.PrimaryEmailAddress != channel.Email)
        {
            contact.PrimaryEmailAddress = channel.Email;
        }
        return contact;
    }

    /// <summary>
    /// Refreshes a stored channel contact inside one update bracket. Name and FileAs are always
    /// rewritten, and the IM is rebuilt only when display name, subscription, unread count or
    /// creator differ.
    /// </summary>
    private void UpdateChannel(ContactItem contact, ChannelUser channel)
    {
        contact.BeginUpdate();
        var name = channel.Name ?? channel.Id;
        var subscription = channel.EnableNotifications ? ChatNotificationsType.All : ChatNotificationsType.None;
        if (contact.PrivacyClass.Class != channel.ContactClass)
        {
            contact.PrivacyClass = new ContactClass(channel.ContactClass);
        }
        contact.Name = new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, name, name, string.Empty, string.Empty);
        contact.FileAs = name;
        contact.LastSend = channel.LatestMessage;
        if (contact.PrimaryEmailAddress != channel.Email)
        {
            contact.PrimaryEmailAddress = channel.Email;
        }

        UpdateChannelMembers(contact, channel);
        var im = contact.PrimaryIM;
        if (im is not null)
        {
            if (im.DisplayName != name || im.Subscription != subscription || im.UnreadCount != channel.UnreadCount || im.Creator != channel.Creator)
            {
                contact.UpdatePrimaryIM(im.WithDisplayName(name).WithSubscription(subscription).WithUnreadCount(channel.UnreadCount).WithCreator(channel.Creator));
            }
        }
        contact.EndUpdate();
    }

    /// <summary>
    /// Two passes over the channel's members. The first calls GetUser for every member id, blocking
    /// with CancellationToken.None and refreshing those user contacts, then adds a "MEMBER" link
    /// for any that is missing. The second drops links whose contact's Uin is no longer a member.
    /// </summary>
    private void UpdateChannelMembers(ContactItem contact, ChannelUser channel)
    {
        var users = ChatAccount.ContactsFolder.ContactItems;

        foreach (var memberId in channel.Members)
        {
            var member = GetUser(memberId, CancellationToken.None).ConfigureAwait(false).GetAwaiter().GetResult();
            if (member != null && !contact.URIs.Any(c => c.Url == member.ComponentUid))
            {
                contact.URIs.Add(new ContactHomepage(member.ComponentUid, "MEMBER", string.Empty));
            }
        }

        // Iterates a snapshot via ToArray because entries are removed from URIs inside the loop.
        // Links whose contact cannot be found locally are kept.
        foreach (var uri in contact.URIs.ToArray())
        {
            var member = users.FindItemByComponentUid(uri.Url)?.PrimaryIM;
            if (member != null && !channel.Members.Any(m => m == member.Uin))
            {
                contact.URIs.Remove(uri);
            }
        }
    }
    #endregion

    /// <summary>
    /// Downloads avatar bytes, returning null for an empty URL, for cancellation or for any error,
    /// so a missing avatar never stops user mapping.
    /// </summary>
    private async Task<byte[]?> TryGetAvatar(string? url, CancellationToken cancellationToken)
    {
        if (string.IsNullOrEmpty(url))
        {
            return null;
        }

        try
        {
            return await ChatClient.GetFileDataAsync(url, cancellationToken);
        }
        catch (OperationCanceledException)
        {
            return null;
        }
        catch (Exception)
        {
            return null;
        }
    }
    #region Utils

    /// <summary>
    /// SHA-1 over the bytes, Base64-encoded: the 20-byte digest always becomes a 28-character
    /// string, and null input gives null.
    /// </summary>
    protected string? ComputeHash(byte[]? input)
    {
        if (input == null)
        {
            return null;
        }
        using var sha1 = System.Security.Cryptography.SHA1.Create();
        return Convert.ToBase64String(sha1.ComputeHash(input));
    }

    #endregion
}
