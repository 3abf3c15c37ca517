/*
 * Lists, creates, fetches and changes Matrix rooms and spaces for one account, keeping the
 * account's local contact folder in step with each server call. Most server-changing work runs
 * inside account.ExecuteCommandAsync with the account's cancellation token, and afterwards the
 * matching contact is found by room id and updated in place or newly added. GetAllChannels fills a
 * per-room joined-member cache that GetChannelMembersCount falls back on when a contact has no
 * stored members. Member lists come from the contact's URIs with purpose USER or INVITE, which
 * InviteChannelMembers also appends to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Net;
using RenriVel.Protocols.Matrix.Models;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Query;
using IMContactType = RenriVel.Contact.IMContactType;

namespace RenriVel.Protocols.Matrix
{
    internal sealed class MatrixChannelOperations
    {
        private readonly MatrixAccount account;
        private readonly ContactSynchronizer contactSynchronizer;
        /// <summary>
        /// Joined-member counts from the public room directory, keyed by room id; each listing
        /// overwrites entries and nothing here removes them.
        /// </summary>
        private readonly Dictionary<string, int> publicChannelMembersCount = new Dictionary<string, int>();

        public MatrixChannelOperations(MatrixAccount account, ContactSynchronizer contactSynchronizer)
        {
            this.account = account;
            this.contactSynchronizer = contactSynchronizer;
        }

        /// <summary>
        /// Pages through the server's public room directory; nextPage is the server's batch token
        /// and null means the first page, which is the only page that also gets locally known rooms
        /// appended, so they appear once per listing.
        /// </summary>
        public async Task<ChatPage<ChannelInfo>> GetAllChannels(object nextPage, string searchText, CancellationToken cancellationToken)
        {
            if (!account.IsConnected())
            {
                return ChatPage<ChannelInfo>.Empty;
            }

            // A token that is not a string becomes null and is sent as a first-page request.
            var response = await account.ChatClient.GetPublicRooms(nextPage as string, searchText, cancellationToken);

            var channels = new List<ChannelInfo>();

            // Ordinal set of ids already emitted, so AddLocalPrivateChannels skips rooms that the
            // directory page already returned.
            var channelIds = new HashSet<string>(StringComparer.Ordinal);

            foreach (var room in response.Rooms)
            {
                var channelContact = account.ContactsFolder.ContactItems.FindItemByUniqueId(room.RoomId);

                // A room not yet known locally gets a Public-class contact with a default
                // timestamp, so IsChatDisabled below always has a contact to inspect.
                if (channelContact == null)
                {
                    channelContact = contactSynchronizer.CreateRoom(room.RoomId, room.Name, room.Topic ?? string.Empty, default(DateTime).ToUniversalTime(), StandardContactClass.Public, string.Empty);
                }

                // Only the room type "m.space" maps to Space; any other value, including null,
                // maps to Room.
                ChannelInfo channel = new ChannelInfo
                {
                    Uid = room.RoomId,
                    Name = room.Name,
                    ContactType = room.RoomType == "m.space" ? IMContactType.Space : IMContactType.Room,
                    MembersCount = room.NumJoinedMembers,
                    IsMember = !global::RenriVel.IM.Utils.IsChatDisabled(channelContact),
                };

                publicChannelMembersCount[room.RoomId] = room.NumJoinedMembers;

                channels.Add(channel);

                channelIds.Add(room.RoomId);
            }

            if (nextPage == null)
            {
                await AddLocalPrivateChannels(channels, channelIds, searchText).ConfigureAwait(false);
            }

            return new ChatPage<ChannelInfo>(channels, response.NextBatch);
        }

        /// <summary>
        /// Creates a room and returns its id, or an empty string when disconnected or when the
        /// command yields null.
        /// </summary>
        public async Task<string> CreateChannel(CreateChannelInfo channelInfo)
        {
            if (!account.IsConnected())
            {
                return "";
            }

            var result = await account.ExecuteCommandAsync(async (ws, ct) =>
            {
                // The private flag picks the room creation preset; encryption is passed separately
                // from channelInfo.Encrypted.
                string visibility = channelInfo.IsPrivate ? "private_chat" : "public_chat";
                var roomResponse = await account.ChatClient.CreateRoom(channelInfo.Name, "", visibility, false, channelInfo.Encrypted, new string[] { }, ct).ConfigureAwait(false);

                var stateEventsResponse = await account.ChatClient.GetRoomState(roomResponse.RoomId, ct).ConfigureAwait(false);

                // The room model is built from the fresh state events with no messages, then
                // marked as not invited because the creator is already in it.
                var room = await contactSynchronizer.MapRoom(roomResponse.RoomId, stateEventsResponse.Events, new MessageEvent[0], true, ct).ConfigureAwait(false);

                room.IsInvited = false;

                if (channelInfo.IsPrivate)
                {
                    room.ContactClass = StandardContactClass.Private;
                }

                // If a contact for the room id already exists it is updated between BeginUpdate
                // and EndUpdate rather than added again, so this path never adds a duplicate.
                var groupContact = account.ContactsFolder.ContactItems.FindItemByUniqueId(roomResponse.RoomId);

                if (groupContact != null)
                {
                    groupContact.BeginUpdate();
                    contactSynchronizer.UpdateRoom(groupContact, room);
                    // The privacy class is replaced only when it differs, e.g. a contact still
                    // Public after a private creation becomes Private.
                    if (groupContact.PrivacyClass.Class != room.ContactClass)
                    {
                        groupContact.PrivacyClass = new ContactClass(room.ContactClass);
                    }
                    groupContact.EndUpdate();
                }
                else
                {
                    var newGroupContact = contactSynchronizer.ConvertRoom(room);

                    account.ContactsFolder.ContactItems.Add(newGroupContact);
                }

                // Linking to a parent space happens only after the room exists, and only when
                // ParentId is non-empty.
                if (!string.IsNullOrEmpty(channelInfo.ParentId))
                {
                    await account.ChatClient.SetSpaceChild(channelInfo.ParentId, roomResponse.RoomId, ct).ConfigureAwait(false);
                }

                return roomResponse.RoomId;
            }, account.CancellationToken, true).ConfigureAwait(false);

            return result ?? "";
        }

        /// <summary>
        /// Returns the local contact when present; otherwise fetches room state, stores the room as
        /// disabled and adds it. Returns null when disconnected or when cancellation or an error
        /// stops the fetch before the add; errors go to ReportException, cancellation is silent.
        /// </summary>
        public async Task<IContact> GetChannel(string channelId, CancellationToken cancellationToken)
        {
            var channel = account.ContactsFolder.ContactItems.FindItemByUniqueId(channelId);

            if (channel != null)
            {
                return channel;
            }

            if (!account.IsConnected())
            {
                return null;
            }

            try
            {
                // The linked source cancels the fetch when either the caller's token or the
                // account's token is cancelled.
                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, account.CancellationToken))
                {
                    var stateEventsResponse = await account.ChatClient.GetRoomState(channelId, cts.Token).ConfigureAwait(false);

                    var room = await contactSynchronizer.MapRoom(channelId, stateEventsResponse.Events, new MessageEvent[0], true, cts.Token).ConfigureAwait(false);

                    room.Disabled = true;

                    channel = contactSynchronizer.ConvertRoom(room);

                    account.ContactsFolder.ContactItems.Add(channel);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                account.ReportException(e);
            }

            return channel;
        }

        /// <summary>
        /// Pages members in steps of 100 by an integer offset over the contact's USER and INVITE
        /// URIs. Example: 250 entries give next offsets 100, 200, then 300, which is not below 250,
        /// so the third page returns a null token.
        /// </summary>
        public async Task<ChatPage<IContact>> GetChannelMembers(ContactIM channel, string searchText, object nextPage, CancellationToken cancellationToken)
        {
            // Any token that is not a boxed int, including null, starts at offset 0.
            var offset = nextPage as int? ?? 0;

            var channelContact = account.ContactsFolder.ContactItems.FindItemByUniqueId(channel.Uin);

            if (channelContact == null)
            {
                return ChatPage<IContact>.Empty;
            }

            var members = new List<IContact>();

            int total = channelContact.URIs.Count(u => u.Purpose is "USER" or "INVITE");

            foreach (var uri in channelContact.URIs.Where(u => u.Purpose is "USER" or "INVITE").Skip(offset).Take(100))
            {
                // URIs without a matching local contact are skipped, so a page can hold fewer than
                // 100 members while the offset still moves by 100.
                var memberContact = account.ContactsFolder.ContactItems.FindItemByComponentUid(uri.Url);

                if (memberContact != null)
                {
                    members.Add(memberContact);
                }
            }

            await Task.Yield();

            int newOffset = offset + 100;
            return new ChatPage<IContact>(members, newOffset < total ? newOffset : null);
        }

        public Task<int> GetChannelMembersCount(IContact channel)
        {
            var count = channel.URIs.Count(u => u.Purpose is "USER" or "INVITE");

            // The directory cache is used only when no USER or INVITE URIs exist; a missing
            // PrimaryIM looks up the empty key.
            if (count == 0 && publicChannelMembersCount.TryGetValue(channel.PrimaryIM?.Uin ?? string.Empty, out int cachedCount))
            {
                count = cachedCount;
            }

            return Task.FromResult(count);
        }

        /// <summary>
        /// For a single user, an existing non-left Chat contact for that user is reused and
        /// chatting with oneself throws; otherwise a new direct room is created with every listed
        /// user except the current one invited.
        /// </summary>
        public async Task<IContact> OpenMultichat(ContactIM[] users)
        {
            if (users.Length == 1)
            {
                var currentDirectRoom = account.ContactsFolder.ContactItems.FindItemsBySpecificId(users[0].Uin).FirstOrDefault(c => c.PrimaryIM?.ContactType == IMContactType.Chat && !c.PrimaryIM.Flags.HasFlag(ContactChatFlags.Left));

                if (currentDirectRoom != null)
                {
                    return currentDirectRoom;
                }

                if (users[0].Uin == account.UserUin)
                {
                    throw new Exception(Protocols.Matrix.Resources.Base.CannotStartChatWithYourselfErrorText);
                }
            }

            // With several users the current user is filtered out, so a list of only the current
            // user yields a room with no invitees.
            var invitedUsers = users.Where(u => u.Uin != account.UserUin).ToArray();

            return await account.ExecuteCommandAsync(async (ws, ct) =>
            {
                var response = await account.ChatClient.CreateRoom(string.Empty, string.Empty, "trusted_private_chat", true, false, invitedUsers.Select(u => u.Uin).ToArray(), ct).ConfigureAwait(false);

                foreach (var user in invitedUsers)
                {
                    // Each invitee is registered against the new room id before its state is read
                    // and mapped.
                    contactSynchronizer.RegisterDirectRoom(user.Uin, response.RoomId);
                }

                var stateEventsResponse = await account.ChatClient.GetRoomState(response.RoomId, ct).ConfigureAwait(false);

                var room = await contactSynchronizer.MapRoom(response.RoomId, stateEventsResponse.Events, new MessageEvent[0], true, ct).ConfigureAwait(false);

                room.IsInvited = false;

                var currentRoom = account.ContactsFolder.ContactItems.FindItemByUniqueId(response.RoomId);

                if (currentRoom != null)
                {
                    currentRoom.BeginUpdate();
                    contactSynchronizer.UpdateRoom(currentRoom, room);

                    var im = currentRoom.PrimaryIM;
                    // The primary IM type is changed only when it differs and the mapped type is
                    // Chat or Multichat, e.g. a Chat contact becomes Multichat when the room has
                    // several members.
                    if (im != null && im.ContactType != room.ContactType && room.ContactType is IMContactType.Chat or IMContactType.Multichat)
                    {
                        currentRoom.UpdatePrimaryIM(im.WithContactType(room.ContactType));
                    }

                    currentRoom.EndUpdate();
                    return currentRoom;
                }
                else
                {
                    var newRoom = contactSynchronizer.ConvertRoom(room);

                    account.ContactsFolder.ContactItems.Add(newRoom);

                    return newRoom;
                }
            }, account.CancellationToken, true).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends only changed fields: the topic when the old Comment differs from Purpose (an empty
        /// topic is still sent), and the name only when it differs and is non-empty. The local
        /// contact is not modified here.
        /// </summary>
        public Task UpdateChannel(IContact oldChannel, ContactIM newChannel)
        {
            return account.ExecuteCommandAsync(async (ws, ct) =>
            {
                if (oldChannel.Comment != newChannel.Purpose)
                {
                    await account.ChatClient.ChangeRoomTopic(newChannel.Uin, newChannel.Purpose, ct).ConfigureAwait(false);
                }
                if (oldChannel.Caption != newChannel.DisplayName && !string.IsNullOrEmpty(newChannel.DisplayName))
                {
                    await account.ChatClient.ChangeRoomName(newChannel.Uin, newChannel.DisplayName, ct).ConfigureAwait(false);
                }
            }, account.CancellationToken, true);
        }

        /// <summary>
        /// Does nothing when the channel has no local contact or no primary IM; the current user is
        /// never invited.
        /// </summary>
        public Task InviteChannelMembers(IEnumerable<ContactIM> users, string channelId)
        {
            var channel = account.ContactsFolder.ContactItems.FindItemByUniqueId(channelId);

            if (channel?.PrimaryIM == null)
            {
                return Task.CompletedTask;
            }

            return account.ExecuteCommandAsync(async (ws, ct) =>
            {
                foreach (var user in users.Where(u => u.Uin != account.UserUin))
                {
                    // An exception from InviteUser ends the loop, so later users in the sequence
                    // are not invited.
                    await account.ChatClient.InviteUser(channelId, user.Uin, ct).ConfigureAwait(false);

                    var userContact = account.ContactsFolder.ContactItems.FindItemByUniqueId(user.Uin);

                    // An INVITE URI is added only when the user's contact is known and no USER or
                    // INVITE entry already has its ComponentUid, so GetChannelMembers can list
                    // invitees before they join.
                    if (userContact != null && !channel.URIs.Any(u => u.Url == userContact.ComponentUid && u.Purpose is "USER" or "INVITE"))
                    {
                        channel.URIs.Add(new ContactHomepage(userContact.ComponentUid, "INVITE", string.Empty));
                    }
                }
            }, account.CancellationToken, true);
        }

        /// <summary>
        /// Only the server call is made; the channel's USER and INVITE URIs stay as they were.
        /// </summary>
        public Task KickChannelMember(ContactIM user, string channelId)
        {
            var channel = account.ContactsFolder.ContactItems.FindItemByUniqueId(channelId);

            if (channel?.PrimaryIM == null)
            {
                return Task.CompletedTask;
            }

            return account.ExecuteCommandAsync(async (ws, ct) =>
            {
                await account.ChatClient.KickUser(channelId, user.Uin, ct);
            }, account.CancellationToken, true);
        }

        public Task JoinChannel(string channelId)
        {
            if (!account.IsConnected())
            {
                return Task.CompletedTask;
            }

            return account.ExecuteCommandAsync(async (ws, ct) =>
            {
                var result = await account.ChatClient.JoinRoom(channelId, ct).ConfigureAwait(false);

                // The contact is looked up before the result is checked, but it is only changed
                // when the join reports no failures.
                var chat = account.ContactsFolder.ContactItems.FindItemByUniqueId(channelId);

                if (result.Failures == null || result.Failures.Count == 0)
                {
                    if (chat != null)
                    {
                        var im = chat.PrimaryIM;

                        if (im != null)
                        {
                            // Clears NeverJoined and Left together, e.g. flags NeverJoined plus
                            // IsArchived become IsArchived alone; the primary IM is replaced only
                            // if the flags actually changed.
                            var flags = im.Flags & ~ContactChatFlags.NeverJoined & ~ContactChatFlags.Left;

                            if (flags != im.Flags)
                            {
                                chat.UpdatePrimaryIM(im.WithFlags(flags));
                            }

                            // A Public contact, such as one created while listing the directory,
                            // becomes Default after a successful join.
                            if (chat.PrivacyClass.Class == StandardContactClass.Public)
                            {
                                chat.PrivacyClass = new ContactClass(StandardContactClass.Default);
                            }
                        }
                    }
                }
            }, account.CancellationToken, true);
        }

        public Task LeaveChannel(string channelId)
        {
            if (!account.IsConnected())
            {
                return Task.CompletedTask;
            }

            return account.ExecuteCommandAsync(async (ws, ct) =>
            {
                var result = await account.ChatClient.LeaveRoom(channelId, ct).ConfigureAwait(false);

                if (result.Failures == null || result.Failures.Count == 0)
                {
                    var chat = account.ContactsFolder.ContactItems.FindItemByUniqueId(channelId);

                    if (chat != null)
                    {
                        var im = chat.PrimaryIM;

                        // Setting Left removes the room from the local part of GetAllChannels and
                        // stops OpenMultichat from reusing it as a direct chat.
                        if (im != null && !im.Flags.HasFlag(ContactChatFlags.Left))
                        {
                            chat.UpdatePrimaryIM(im.WithFlags(im.Flags | ContactChatFlags.Left));
                        }
                    }
                }
            }, account.CancellationToken, true);
        }

        /// <summary>
        /// Appends locally stored rooms and spaces, optionally filtered by name, that have a
        /// non-empty id, are not already listed, and are neither left nor never joined.
        /// </summary>
        private async Task AddLocalPrivateChannels(List<ChannelInfo> channels, HashSet<string> channelIds, string searchText)
        {
            var filterImQuery = BooleanQuery.MatchAny(new ImContactTypeQuery(IMContactType.Room), new ImContactTypeQuery(IMContactType.Space));
            var filterQuery = !string.IsNullOrEmpty(searchText) ? BooleanQuery.MatchAll(filterImQuery, new NameQuery(searchText, true)) : filterImQuery;
            var findFolder = account.ContactsFolder.CreateFilteredFolder(filterQuery, false);

            foreach (var contact in findFolder.ContactItems)
            {
                var im = contact.PrimaryIM;
                if (im == null)
                {
                    continue;
                }

                switch (im.ContactType)
                {
                    case IMContactType.Room:
                    case IMContactType.Space:
                        {
                            if (!string.IsNullOrEmpty(im.Uin) && !channelIds.Contains(im.Uin) && !im.Flags.HasFlag(ContactChatFlags.Left) && !im.Flags.HasFlag(ContactChatFlags.NeverJoined))
                            {
                                // The count comes from stored members or, failing that, the
                                // directory cache; the id is checked again after this await before
                                // adding, and then recorded so duplicate contacts yield one entry.
                                int membersCount = await GetChannelMembersCount(contact).ConfigureAwait(false);
                                if (!channelIds.Contains(im.Uin))
                                {
                                    // Spaces are never reported as private, even when their
                                    // contact's class is Private.
                                    channels.Add(new ChannelInfo
                                    {
                                        Uid = im.Uin,
                                        Name = contact.Name.DisplayName,
                                        ContactType = im.ContactType,
                                        IsMember = true,
                                        IsArchived = im.Flags.HasFlag(ContactChatFlags.IsArchived),
                                        IsPrivate = contact.PrivacyClass.Class == StandardContactClass.Private && !(im.ContactType is IMContactType.Space),
                                        MembersCount = membersCount
                                    });

                                    channelIds.Add(im.Uin);
                                }
                            }

                            break;
                        }
                }
            }
        }
    }
}
