/*
 * Mirrors the Matrix account's joined and invited rooms and their members into the account's
 * contacts folder as contact items, and patches those items when room events arrive between
 * passes. A pass fetches the logged-on user's profile, then runs one sync request and folds each
 * room's state and timeline events into MatrixRoom objects. It then hands users, non-team rooms
 * and team rooms, in that order, to the base class's synchronize context, which builds new items
 * with ConvertUsers or ConvertRooms and refreshes known ones with UpdateUser or UpdateRoom. Shared
 * state is the directRooms cache of direct-chat room ids per user, plus MatrixConfiguration (sync
 * token, own avatar and hash, encrypted rooms, room private keys). Avatar and version changes are
 * detected by comparing SHA-1 hashes of URLs or name strings instead of downloaded bytes.
 */
using RenriVel.Accounts.IM;
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Matrix.Models;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Data;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace RenriVel.Protocols.Matrix;

/// <summary>
/// One-way synchronizer: IsReadOnly is true and Delete and Upload throw NotSupportedException, so
/// data only flows from the server into the folder.
/// </summary>
internal class ContactSynchronizer : ItemSynchronizer<ContactItem, RenriVel.Storage.Contact.Data.IContactRepositoryItem>
{
    public MatrixAccount MatrixAccount => (MatrixAccount)Account;

    public Folder ContactsFolder => MatrixAccount.ContactsFolder;

    private MatrixClient Client => MatrixAccount.ChatClient;

    private MatrixAccountConfiguration MatrixConfiguration => MatrixAccount.MatrixConfiguration;

    /// <summary>
    /// User id to room ids taken from the account's direct-chat data; UpdateDirectRooms replaces it
    /// wholesale, RegisterDirectRoom extends it, and IsDirectChannel searches every list in it.
    /// </summary>
    private readonly Dictionary<string, List<string>> directRooms = new();

    /// <summary>
    /// Set by UpdateDirectRooms; once true, IsDirectChannel answers a cache miss with false instead
    /// of asking the server again.
    /// </summary>
    private bool directRoomsLoaded;

    public ContactSynchronizer(MatrixAccount account)
        : base(account)
    {

    }

    /// <summary>
    /// Called by the base class; returns without error when the account is disconnected.
    /// GetAwaiter().GetResult() blocks the worker thread and rethrows the original exception rather
    /// than an AggregateException.
    /// </summary>
    protected override void Synchronize(IItemSynchronizeContext<ContactItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
    {
        if (!MatrixAccount.IsConnected())
        {
            return;
        }

        SynchronizeAsync(synchronizeContext, cancellationToken).GetAwaiter().GetResult();
    }

    private async Task SynchronizeAsync(IItemSynchronizeContext<ContactItem> synchronizeContext, CancellationToken cancellationToken)
    {
        // Runs before the sync so a changed own avatar is picked up even if the room sync later
        // throws.
        await UpdateLogonUser(cancellationToken).ConfigureAwait(false);

        var rooms = await GetJoinedRooms(cancellationToken).ConfigureAwait(false);

        // Users first and teams last, so the folder lookups in AddRoomMemberUris and
        // AddRoomChildUris run after member and child items have been through the synchronize
        // context.
        SynchronizeUsers(synchronizeContext, rooms);
        SynchronizeRooms(synchronizeContext, rooms, false);
        SynchronizeRooms(synchronizeContext, rooms, true);

        // Runs after conversion and only records algorithms in the configuration; it does not
        // touch contact items.
        UpdateEncryptedRoomsAlgorithm(rooms);
    }

    private void SynchronizeUsers(IItemSynchronizeContext<ContactItem> synchronizeContext, List<MatrixRoom> rooms)
    {
        // Flattens members of every room and keeps the first entry per user id, so when a user
        // appears in several rooms the member data from the first room in the list wins, including
        // a left member marked as kicked.
        var users = rooms.SelectMany(r => r.Members).DistinctBy(m => m.UserId).ToList();

        // The version id is the hash of user id, display name and avatar URL built in
        // GetChannelMembers, so a rename or new avatar URL marks the user as changed and routes it
        // to UpdateUser.
        synchronizeContext.Synchronize(SynchronizationType.Remote,
            users,
            r => r.UserId,
            r => r.VersionId,
            (r, v) => r.VersionId != v,
            r => false,
            ConvertUsers,
            UpdateUser);
    }

    /// <summary>
    /// With isTeam false every non-Team room (chat, multichat, plain room) is selected; with true
    /// only spaces. The version is the timestamp of the room's newest event, so any newer event
    /// sends the room to UpdateRoom.
    /// </summary>
    private void SynchronizeRooms(IItemSynchronizeContext<ContactItem> synchronizeContext, List<MatrixRoom> rooms, bool isTeam)
    {
        synchronizeContext.Synchronize(SynchronizationType.Remote,
            rooms.Where(r => (r.ContactType == RenriVel.Contact.IMContactType.Team) == isTeam),
            r => r.Id,
            r => r.RoomVersion.ToString(),
            (r, v) => r.RoomVersion.ToString() != v,
            r => false,
            ConvertRooms,
            UpdateRoom);
    }

    /// <summary>
    /// Adds or overwrites the algorithm per room id whenever it differs from the stored one;
    /// entries are never removed here, so rooms that are left keep their entries.
    /// </summary>
    private void UpdateEncryptedRoomsAlgorithm(List<MatrixRoom> rooms)
    {
        foreach (var room in rooms.Where(r => !r.EncryptionAlgorithm.IsNullOrEmpty()))
        {
            if (!MatrixConfiguration.EncryptedRooms.TryGetValue(room.Id, out string? algorithm) || algorithm != room.EncryptionAlgorithm)
            {
                MatrixConfiguration.EncryptedRooms[room.Id] = room.EncryptionAlgorithm!;
            }
        }
    }

    /// <summary>
    /// Compares the hash of the current avatar URL with the stored one and downloads only on
    /// change. The hash is stored even when the download yields null (empty URL or failure), so a
    /// failed download is not retried until the URL changes.
    /// </summary>
    private async Task UpdateLogonUser(CancellationToken cancellationToken)
    {
        // No user id yet means nothing to look up; the method then leaves the configuration
        // untouched.
        if (MatrixAccount.UserUin.IsNullOrEmpty())
        {
            return;
        }

        var profile = await Client.TryGetUserProfile(MatrixAccount.UserUin!, cancellationToken).ConfigureAwait(false);

        // TryGetUserProfile returns null rather than throwing, so a missing profile just skips the
        // avatar check.
        if (profile == null)
        {
            return;
        }

        var avatarHash = ComputeHash(profile.AvatarUrl);

        if (avatarHash != MatrixConfiguration.AvatarHash)
        {
            var avatar = await GetAvatar(profile.AvatarUrl, cancellationToken).ConfigureAwait(false);

            MatrixConfiguration.Avatar = avatar;
            MatrixConfiguration.AvatarHash = avatarHash;

            if (avatar != null)
            {
                // The type is set only when image bytes arrived; a cleared avatar keeps the
                // previous type.
                MatrixConfiguration.AvatarType = -1;
            }

            // Raised on every hash change, including when the avatar was removed.
            MatrixAccount.OnOwnAvatarChanged();
        }
    }

    /// <summary>
    /// Runs one sync request and returns the joined and invited rooms it reports, with direct-chat
    /// data and push rules applied. Without a user id it returns an empty list and leaves the sync
    /// token alone.
    /// </summary>
    private async Task<List<MatrixRoom>> GetJoinedRooms(CancellationToken cancellationToken)
    {
        if (MatrixAccount.UserUin.IsNullOrEmpty())
        {
            return new List<MatrixRoom>();
        }

        var syncToken = MatrixConfiguration.SyncToken;
        // An empty stored token means no earlier batch; this flag lets CreateRoomMetadata build
        // fallback names from member lists on the first sync only.
        bool isFirstSync = syncToken.IsNullOrEmpty();

        var syncResponse = await Client.GetSyncResponse(syncToken, 0, cancellationToken: cancellationToken).ConfigureAwait(false);

        var pushRules = syncResponse.AccountData?.Events.FirstOrDefault(e => e.Type == "m.push_rules"); // Contains notification configuration

        // Fetched every pass and written into the cache before rooms are mapped, so
        // IsDirectChannel answers from memory during MapJoinedRooms.
        var directChats = await GetDirectMessageChannels(MatrixAccount.UserUin!, cancellationToken);
        UpdateDirectRooms(directChats);

        var rooms = await MapJoinedRooms(syncResponse, isFirstSync, cancellationToken).ConfigureAwait(false);
        // Must follow mapping because MapRoom sets every room's Subscription to All and push rules
        // then lower it.
        ApplyPushRules(rooms, pushRules);

        // Saved only after mapping finished; if anything above throws, the old token stays and the
        // next pass asks for the same batch again.
        MatrixConfiguration.SyncToken = syncResponse.NextBatch;

        return rooms;
    }

    /// <summary>
    /// Replaces the whole cache with the server's view. The stored lists are the response's own
    /// list instances, so RegisterDirectRoom later appends into them.
    /// </summary>
    internal void UpdateDirectRooms(UserDirectChannelsResponse directChats)
    {
        directRooms.Clear();

        foreach (var kvp in directChats.DirectChannels)
        {
            directRooms[kvp.Key] = kvp.Value;
        }

        this.directRoomsLoaded = true;
    }

    /// <summary>
    /// Adds one room to a user's list, creating the list on first use and ignoring a room id
    /// already present; it does not set directRoomsLoaded.
    /// </summary>
    internal void RegisterDirectRoom(string userUin, string roomId)
    {
        if (!directRooms.TryGetValue(userUin, out var roomIds))
        {
            roomIds = new List<string>();
            directRooms[userUin] = roomIds;
        }

        if (!roomIds.Contains(roomId))
        {
            roomIds.Add(roomId);
        }
    }

    /// <summary>
    /// Reads the m.push_rules account data event and applies room rules and then single-condition
    /// room_id override rules, so an override rule for the same room is applied last and wins.
    /// </summary>
    private void ApplyPushRules(List<MatrixRoom> rooms, MatrixEvent? pushRules)
    {
        var pushRulesContent = pushRules == null ? null : JsonSerializer.Deserialize(pushRules.Content, MatrixJsonSourceGenerationContext.Default.PushRulesContent);

        // Covers both an absent event and content that deserializes to null; rooms then keep the
        // All subscription set in MapRoom.
        if (pushRulesContent == null)
        {
            return;
        }
        
        foreach (var pushRule in pushRulesContent.Global.Room)
        {
            UpdateRoomSubscription(pushRule, rooms);
        }

        // Only override rules whose sole condition is keyed room_id are treated as per-room rules;
        // rules with no or several conditions are skipped.
        foreach (var pushRule in pushRulesContent.Global.Override.Where(e => e.Conditions?.Count == 1 && e.Conditions.First().Key == "room_id"))
        {
            UpdateRoomSubscription(pushRule, rooms);
        }
    }

    /// <summary>
    /// Uses the rule id as the room id. An enabled rule with a dont_notify action sets the room to
    /// None, any other enabled rule sets All, and a disabled rule leaves the value as is. Example:
    /// enabled rule "!r1" with actions ["dont_notify"] gives room "!r1" Subscription None.
    /// </summary>
    private void UpdateRoomSubscription(PushRule pushRule, List<MatrixRoom> rooms)
    {
        bool doNotNotify = pushRule.Actions.Any(a => a.ToString() == "dont_notify");
        string roomId = pushRule.RuleId;
        bool enabled = pushRule.Enabled;

        if (enabled)
        {
            var room = rooms.FirstOrDefault(r => r.Id == roomId);

            if (room != null)
            {
                room.Subscription = doNotNotify ? ChatNotificationsType.None : ChatNotificationsType.All;
            }
        }
    }

    /// <summary>
    /// Builds one MatrixRoom per joined room from state plus timeline, and per invited room from
    /// the stripped invite state with an empty timeline. Rooms are mapped one after another because
    /// each may await direct-chat and profile lookups.
    /// </summary>
    private async Task<List<MatrixRoom>> MapJoinedRooms(SyncResponse syncResponse, bool isFirstSync, CancellationToken cancellationToken)
    {
        var rooms = new List<MatrixRoom>();

        // A sync with no rooms section yields no joined or invited rooms instead of failing.
        foreach (var (roomId, roomInfo) in syncResponse.Rooms?.Join ?? new Dictionary<string, RoomInfo>())
        {
            var matrixRoom = await MapJoinedRoom(roomId, roomInfo, isFirstSync, cancellationToken).ConfigureAwait(false);

            rooms.Add(matrixRoom);
        }

        foreach (var (roomId, roomInfo) in syncResponse.Rooms?.Invite ?? new Dictionary<string, RoomInviteInfo>())
        {
            var matrixRoom = await MapRoom(roomId, roomInfo.InviteState.Events, [], isFirstSync, cancellationToken);

            rooms.Add(matrixRoom);
        }

        // Must run after all rooms exist, since a team's children are matched against rooms of
        // this same batch.
        MapParentIdToTeamChannels(rooms);

        return rooms;
    }

    internal Task<MatrixRoom> MapJoinedRoom(string roomId, RoomInfo roomInfo, bool isFirstSync, CancellationToken cancellationToken)
    {
        return MapRoom(roomId, roomInfo.State.Events, roomInfo.Timeline.Events, isFirstSync, cancellationToken);
    }

    /// <summary>
    /// Cache hit returns true; once the cache has been loaded a miss is final. Only before the
    /// first load does a miss trigger a server fetch, which also fills the cache.
    /// </summary>
    private async Task<bool> IsDirectChannel(string roomId, CancellationToken cancellationToken)
    {
        if (directRooms.SelectMany(kvp => kvp.Value).Contains(roomId))
        {
            return true;
        }

        if (directRoomsLoaded)
        {
            return false;
        }

        if (MatrixAccount.UserUin == null)
        {
            return false;
        }

        var response = await GetDirectMessageChannels(MatrixAccount.UserUin, cancellationToken);

        UpdateDirectRooms(response);

        return response.DirectChannels.SelectMany(kvp => kvp.Value).Contains(roomId);
    }

    private async Task<UserDirectChannelsResponse> GetDirectMessageChannels(string userUin, CancellationToken cancellationToken)
    {
        return await Client.GetDirectMessageChannels(userUin, cancellationToken);
    }

    /// <summary>
    /// Folds the events into state, derives metadata, then resolves direct-chat identity before
    /// ApplyRoomType so a space ends up Team even if it also looks direct. Subscription starts as
    /// All for ApplyPushRules to lower; ParentId comes from m.space.parent and may be replaced by
    /// MapParentIdToTeamChannels.
    /// </summary>
    internal async Task<MatrixRoom> MapRoom(string roomId, MessageEvent[] stateEvents, MessageEvent[] timelineEvents, bool isFirstSync, CancellationToken cancellationToken)
    {
        var roomState = GetRoomStateData(stateEvents, timelineEvents);
        var roomMetadata = CreateRoomMetadata(roomState, isFirstSync);

        await ResolveRoomIdentityAsync(roomId, roomMetadata, roomState.Members, cancellationToken).ConfigureAwait(false);
        ApplyRoomMembershipState(roomMetadata, roomState.MembershipEvent);
        ApplyRoomType(roomMetadata);

        var permissions = MapPermissions(roomState.PermissionsEvent, roomMetadata.Creator);

        var room = new MatrixRoom
        {
            Id = roomId,
            SpecificId = roomMetadata.SpecificId,
            Name = roomMetadata.RoomName,
            Type = roomMetadata.RoomType,
            Avatar = roomMetadata.Avatar,
            ContactType = roomMetadata.ContactType,
            ContactClass = roomMetadata.ContactClass,
            RoomVersion = roomMetadata.Version,
            Members = roomState.Members.Values.ToList(),
            CreatedAt = roomMetadata.Created.Date,
            Creator = roomMetadata.Creator,
            Topic = roomMetadata.Topic,
            Disabled = roomMetadata.IsDisabled,
            Permissions = permissions,
            EncryptionAlgorithm = roomMetadata.EncryptionAlgorithm,
            Subscription = ChatNotificationsType.All,
            IsInvited = roomMetadata.IsInvited,
            ParentId = roomState.ParentIdEvent?.StateKey
        };

        // Children must be added after construction because the room exposes them as a list, not a
        // settable value.
        room.Children.AddRange(roomMetadata.ChildrenRooms);

        return room;
    }

    /// <summary>
    /// Merges state and timeline events and sorts them by server timestamp so the last event of
    /// each type is the newest. Power levels and space parent are read from the state events only,
    /// in the order the server sent them.
    /// </summary>
    private RoomStateData GetRoomStateData(MessageEvent[] stateEvents, MessageEvent[] timelineEvents)
    {
        // Example: an m.room.name in state at ts 100 and another in the timeline at ts 200 sort as
        // 100 then 200, so GetRoomState returns the timeline one.
        var events = stateEvents.Union(timelineEvents).OrderBy(e => e.OriginServerTs).ToArray();

        return new RoomStateData(
            GetRoomState(events, "m.room.name"),
            GetRoomState(events, "m.room.join_rules"),
            GetRoomState(events, "m.room.topic"),
            GetRoomState(events, "m.room.create"),
            GetRoomStates(events, "m.space.child"),
            GetRoomState(stateEvents, "m.room.power_levels"),
            GetRoomState(events, "m.room.encryption"),
            GetRoomState(stateEvents, "m.space.parent"),
            events.MaxBy(e => e.OriginServerTs),
            events.Where(e => e.Type == "m.room.member" && e.StateKey == MatrixAccount.UserUin).LastOrDefault(),
            GetChannelMembers(events)
        );
    }

    /// <summary>
    /// Reads name, join rule, topic, creation, encryption and space type from the chosen events;
    /// missing events give null values, an empty join rule and a creation time and version of 0.
    /// </summary>
    private RoomMetadata CreateRoomMetadata(RoomStateData roomState, bool isFirstSync)
    {
        var roomMetadata = new RoomMetadata
        {
            RoomName = GetContentPropertyValue(roomState.RoomNameEvent, "name"),
            RoomType = GetContentPropertyValue(roomState.JoinRulesEvent, "join_rule") ?? string.Empty,
            Topic = GetContentPropertyValue(roomState.RoomTopicEvent, "topic"),
            Created = new Timestamp(roomState.RoomCreateEvent?.OriginServerTs ?? 0L),
            Creator = roomState.RoomCreateEvent?.Sender,
            Version = roomState.LastEvent?.OriginServerTs ?? 0L,
            Type = GetContentPropertyValue(roomState.RoomCreateEvent, "type"),
            EncryptionAlgorithm = GetContentPropertyValue(roomState.RoomEncryptionEvent, "algorithm"),
            ChildrenRooms = GetChildrenRooms(roomState.RoomChildrenEvents)
        };

        // Only on the first sync does an unnamed room get a name built from other members, for
        // example members Alice and Bob besides the own user give "Alice, Bob"; on later syncs the
        // name stays empty and UpdateRoom keeps the existing one.
        if (roomMetadata.RoomName.IsNullOrEmpty() & isFirstSync)
        {
            roomMetadata.RoomName = string.Join(", ", roomState.Members
                .Where(kvp => kvp.Key != MatrixAccount.UserUin)
                .Select(kvp => kvp.Value.DisplayName));
        }

        // Join rules restricted and invite mark the room as a channel; public or missing rules
        // keep the Contact class.
        if (roomMetadata.RoomType is "restricted" or "invite")
        {
            roomMetadata.ContactClass = StandardContactClass.Channel;
        }

        // Members also holds left users, so a direct room with the own user, one partner and one
        // former member counts three and becomes Multichat.
        if (roomState.Members.FirstOrDefault(m => m.Key == MatrixAccount.UserUin).Value?.IsDirect ?? false)
        {
            roomMetadata.ContactType = roomState.Members.Count > 2 ? RenriVel.Contact.IMContactType.Multichat : RenriVel.Contact.IMContactType.Chat;
        }

        return roomMetadata;
    }

    /// <summary>
    /// Repeats the direct check using the own member's is_direct flag or the direct-chat cache,
    /// then, for one-to-one chats only, picks the first other member as SpecificId and loads their
    /// avatar.
    /// </summary>
    private async Task ResolveRoomIdentityAsync(string roomId, RoomMetadata metadata, Dictionary<string, ChannelMember> members, CancellationToken cancellationToken)
    {
        if (MatrixAccount.UserUin != null)
        {
            bool isDirect = members.FirstOrDefault(m => m.Key == MatrixAccount.UserUin).Value?.IsDirect ?? false;
            bool isDirectChannel = await IsDirectChannel(roomId, cancellationToken).ConfigureAwait(false);

            if (isDirect || isDirectChannel)
            {
                metadata.ContactType = members.Count > 2 ? RenriVel.Contact.IMContactType.Multichat : RenriVel.Contact.IMContactType.Chat;
            }
        }

        if (metadata.ContactType != RenriVel.Contact.IMContactType.Chat)
        {
            return;
        }

        // Picks the first member in dictionary order that is not the own user, which may be a
        // member who has left.
        var member = members.FirstOrDefault(m => m.Key != MatrixAccount.UserUin);

        metadata.SpecificId = member.Key;

        // A chat with no other member keeps a null SpecificId; ConvertRoom then falls back to the
        // room id.
        if (member.Key == null)
        {
            return;
        }

        // Unlike GetUserProfile in this class, this call has no fallback, so an exception here
        // aborts mapping of the whole batch.
        var profile = await Client.GetUserProfile(member.Key, cancellationToken).ConfigureAwait(false);

        metadata.Avatar = await GetAvatar(profile.AvatarUrl, cancellationToken).ConfigureAwait(false);
    }

    private void ApplyRoomMembershipState(RoomMetadata metadata, MessageEvent? membershipEvent)
    {
        // Only the own user's latest member event counts; an invite leaves the room flagged as
        // invited.
        if (membershipEvent?.MatrixContent is RoomMemberContent content)
        {
            if (content.Membership == "invite")
            {
                metadata.IsInvited = true;
            }
        }
    }

    private void ApplyRoomType(RoomMetadata metadata)
    {
        // Spaces become Team regardless of the direct-chat result above.
        if (metadata.Type == "m.space")
        {
            metadata.ContactType = RenriVel.Contact.IMContactType.Team;
        }
    }

    /// <summary>
    /// Walks m.space.child events in timestamp order: an event whose unsigned data carries
    /// prev_content removes that child id, any other adds it. Example: adding child A then a later
    /// A event with prev_content leaves A out of the list.
    /// </summary>
    private List<string> GetChildrenRooms(IEnumerable<MessageEvent> roomChildrenEvents)
    {
        var childrenRooms = new List<string>();

        foreach (MessageEvent childEvent in roomChildrenEvents)
        {
            var childId = childEvent.StateKey;

            if (childId != null)
            {
                if (childEvent.Unsigned?.ExtraData?.ContainsKey("prev_content") ?? false)
                {
                    childrenRooms.Remove(childId);
                }
                else
                {
                    childrenRooms.Add(childId);
                }
            }
        }

        return childrenRooms;
    }

    /// <summary>
    /// Finds the own power level, then grants each action whose required level is met. The own
    /// level is the explicit users entry, else 100 for the room creator, else users_default.
    /// </summary>
    private ChatChannelActionType MapPermissions(MessageEvent? powerLevels, string? creator)
    {
        var action = ChatChannelActionType.None;

        if (powerLevels == null)
        {
            return action;
        }

        if (powerLevels.MatrixContent is not RoomPermissionsContent content)
        {
            return action;
        }

        int priority = 0;

        // Uses the event type's entry in events when present, else events_default. Both redaction
        // calls below test the same type, so DeleteMessage and DeleteOtherMessage are always
        // granted together.
        void UpdatePermission(string permissionName, ChatChannelActionType type)
        {
            if (content.Events.TryGetValue(permissionName, out int requiredPriority))
            {
                if (priority >= requiredPriority)
                {
                    action |= type;
                }
            }
            else if (priority >= content.EventsDefault)
            {
                action |= type;
            }
        }

        if (MatrixAccount.UserUin != null && content.Users.TryGetValue(MatrixAccount.UserUin, out int userPriority))
        {
            priority = userPriority;
        }
        else if (creator == MatrixAccount.UserUin)
        {
            priority = 100;
        }
        else
        {
            priority = content.UsersDefault;
        }

        // Example: own level 50, events {m.room.name: 50}, events_default 0, invite 0, kick 50
        // grants name change, both deletes, topic change, invite and kick.
        UpdatePermission("m.room.name", ChatChannelActionType.CanChangeChannelName);
        UpdatePermission("m.room.redaction", ChatChannelActionType.DeleteMessage);
        UpdatePermission("m.room.redaction", ChatChannelActionType.DeleteOtherMessage);
        UpdatePermission("m.room.topic", ChatChannelActionType.CanChangeTopic);

        if (priority >= content.Invite)
        {
            action |= ChatChannelActionType.InviteChannelMember;
        }

        if (priority >= content.Kick)
        {
            action |= ChatChannelActionType.KickChannelMember;
        }

        if (priority < 0)
        {
            action |= ChatChannelActionType.LeaveChannel;
        }

        // Space-child linking uses its events entry when present, else state_default.
        if (content.Events.TryGetValue("m.space.child", out int childRequiredPriority))
        {
            if (priority >= childRequiredPriority)
            {
                action |= ChatChannelActionType.LinkExisting;
            }
        }
        else if (priority >= content.StateDefault)
        {
            action |= ChatChannelActionType.LinkExisting; // State events are state default #WORKAROUND
        }

        return action;
    }

    /// <summary>
    /// Recomputes permissions for a live power-levels event using the creator stored in the room's
    /// IM; does nothing when the room contact or its IM is missing.
    /// </summary>
    public void UpdateChannelPermissions(string roomId, MessageEvent? powerLevels)
    {
        var contact = ContactsFolder.ContactItems.FindItemByUniqueId(roomId);
        var im = contact?.PrimaryIM;

        if (im == null) return;

        var permissions = MapPermissions(powerLevels, im.Creator);

        contact!.UpdatePrimaryIM(im.WithPermissions(permissions));
    }

    /// <summary>
    /// Gives every room listed as a child of a team in this batch that team's id as ParentId,
    /// overriding the m.space.parent value; children not in the batch are not touched.
    /// </summary>
    private void MapParentIdToTeamChannels(List<MatrixRoom> rooms)
    {
        var teams = rooms.Where(r => r.ContactType == RenriVel.Contact.IMContactType.Team);

        foreach (var team in teams)
        {
            foreach (var childId in team.Children)
            {
                var child = rooms.FirstOrDefault(r => r.Id == childId);

                if (child != null)
                {
                    child.ParentId = team.Id;
                }
            }
        }
    }

    /// <summary>
    /// Returns the last matching event in array order, which is the newest only when the caller
    /// passes the sorted merge.
    /// </summary>
    private MessageEvent? GetRoomState(MessageEvent[] events, string eventType)
    {
        return events.Where(e => e.Type == eventType).LastOrDefault();
    }

    private List<MessageEvent> GetRoomStates(MessageEvent[] events, string eventType)
    {
        return events.Where(e => e.Type == eventType).ToList();
    }

    /// <summary>
    /// Builds the member map keyed by user id from m.room.member events with a state key. Later
    /// events overwrite earlier ones, so in sorted order the newest membership wins.
    /// </summary>
    private Dictionary<string, ChannelMember> GetChannelMembers(MessageEvent[] events)
    {
        var members = new Dictionary<string, ChannelMember>();

        foreach (var state in events.Where(s => s.Type == "m.room.member" && !s.StateKey.IsNullOrEmpty()))
        {
            try
            {
                // Events whose content fails to parse are skipped by the catch below rather than
                // failing the room.
                var content = JsonSerializer.Deserialize(state.Content, MatrixJsonSourceGenerationContext.Default.RoomMemberContent);

                if (content?.Membership != null && state.StateKey != null)
                {
                    // Concatenating null fields adds nothing, so a member without avatar hashes
                    // user id plus display name only.
                    var versionId = ComputeHash(state.StateKey + content.DisplayName + content.AvatarUrl);
                    bool isDirect = content.IsDirect ?? false;

                    if (content.Membership is "join" or "invite")
                    {
                        // Join and invite give an active member, flagged as invited for invite; a
                        // missing display name falls back to the user id.
                        members[state.StateKey] = new ChannelMember(state.StateKey, content.DisplayName ?? state.StateKey, content.AvatarUrl, versionId, false, isDirect, content.Membership == "invite");
                    }
                    else if (content.Membership == "leave")
                    {
                        // A left member is kept with its kicked flag set so room updates can drop
                        // its URI; other membership values add no entry.
                        members[state.StateKey] = new ChannelMember(state.StateKey, content.DisplayName ?? state.StateKey, content.AvatarUrl, versionId, true, isDirect, false);
                    }
                }
            }
            catch (JsonException)
            {
            }
        }

        return members;
    }

    /// <summary>
    /// Returns the folder contact for the id or creates one from the server profile; GetUserProfile
    /// substitutes a name from the id when the profile cannot be read. An empty id gives null.
    /// </summary>
    public async Task<ContactItem?> GetOrSyncContact(string uin, CancellationToken cancellationToken)
    {
        if (uin.IsNullOrEmpty())
        {
            return null;
        }

        var contact = ContactsFolder.ContactItems.FindItemByUniqueId(uin);

        if (contact != null)
        {
            return contact;
        }

        var profile = await GetUserProfile(uin, cancellationToken).ConfigureAwait(false);

        return await CreateContact(uin, profile.DisplayName, profile.AvatarUrl, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns an existing contact unchanged; otherwise creates one with the given display name.
    /// </summary>
    public async Task<ContactItem> GetOrCreateContact(string uin, string? displayName, string? avatarUrl, CancellationToken cancellationToken)
    {
        var contact = ContactsFolder.ContactItems.FindItemByUniqueId(uin);

        if (contact != null)
        {
            return contact;
        }

        return await CreateContact(uin, displayName, null, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// For a known id it refreshes name and avatar and returns it; otherwise it builds a new
    /// contact and adds it to the folder directly, outside the synchronize context.
    /// </summary>
    public async Task<ContactItem> CreateContact(string uin, string? displayName, string? avatarUrl, CancellationToken cancellationToken)
    {
        string name = displayName ?? uin;

        var existingContact = ContactsFolder.ContactItems.FindItemByUniqueId(uin);

        if (existingContact != null)
        {
            // Renames only when a non-empty display name differs and the contact has a primary IM;
            // the IM, name and FileAs change inside one update block.
            if (!displayName.IsNullOrEmpty() && existingContact.FileAs != displayName)
            {
                var existingIm = existingContact.PrimaryIM;

                if (existingIm != null)
                {
                    existingContact.BeginUpdate();
                    existingContact.FileAs = displayName!;
                    existingContact.Name = existingContact.Name.WithDisplayName(displayName!).WithNickName(displayName!);
                    existingContact.UpdatePrimaryIM(existingIm.WithDisplayName(displayName!));
                    existingContact.EndUpdate();
                }
            }

            // A null URL hashes to null, so a contact with a stored hash has its avatar cleared
            // here.
            var avatarHash = ComputeHash(avatarUrl);

            if (existingContact.AvatarHash != avatarHash)
            {
                var existingAvatar = await GetAvatar(avatarUrl, cancellationToken).ConfigureAwait(false);

                existingContact.BeginUpdate();
                existingContact.Avatar = existingAvatar;
                existingContact.AvatarHash = avatarHash;
                existingContact.EndUpdate();
            }

            return existingContact;
        }

        // Same version scheme as GetChannelMembers (id, name, URL), with the name falling back to
        // the id, so a later sync sees an unchanged user as equal.
        var versionId = ComputeHash(uin + name + avatarUrl);
        var contactName = new RenriVel.Contact.ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, name, name, string.Empty, string.Empty);
        var im = new RenriVel.Contact.ContactIM(name, IMType.Matrix, uin, string.Empty, uin, string.Empty, string.Empty, string.Empty, null, null, 0, RenriVel.Contact.IMContactType.Contact, ChatNotificationsType.None, null, null, ChatVisibility.Unknown, ContactChatFlags.None, ChatChannelActionType.None);
        byte[]? avatar = await GetAvatar(avatarUrl, cancellationToken).ConfigureAwait(false);

        var composer = new RenriVel.Contact.ContactComposer(RenriVel.Contact.ContactType.Contact, Gender.Unknown, default, contactName, name, string.Empty, string.Empty, string.Empty, null, null, null, null, [im], string.Empty, string.Empty, string.Empty, string.Empty, null, null, null, avatar, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, default, string.Empty, string.Empty, DateTime.Now, DateTime.Now, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, new RenriVel.Contact.ContactClass(StandardContactClass.Contact));

        composer.AvatarHash = ComputeHash(avatarUrl);

        var contact = new ContactItem(composer, uin, versionId);

        ContactsFolder.ContactItems.Add(contact);

        return contact;
    }

    /// <summary>
    /// Lazily builds a contact per member without downloading avatars; only the URL hash is stored.
    /// UpdateUserAvatar later downloads when Avatar is null even if the hash matches.
    /// </summary>
    private IEnumerable<ContactItem> ConvertUsers(IEnumerable<ChannelMember> users)
    {
        foreach (var user in users)
        {
            var contactName = new RenriVel.Contact.ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, user.DisplayName, user.DisplayName, string.Empty, string.Empty);
            var im = new RenriVel.Contact.ContactIM(user.DisplayName, IMType.Matrix, user.UserId, string.Empty, user.UserId, string.Empty, string.Empty, string.Empty, null, null, 0, RenriVel.Contact.IMContactType.Contact, ChatNotificationsType.None, null, null, ChatVisibility.Unknown, ContactChatFlags.None, ChatChannelActionType.None);
            byte[]? avatar = null;
            string avatarHash = ComputeHash(user.AvatarUrl);
            var composer = new RenriVel.Contact.ContactComposer(RenriVel.Contact.ContactType.Contact, Gender.Unknown, default, contactName, user.DisplayName, string.Empty, string.Empty, string.Empty, null, null, null, null, [im], string.Empty, string.Empty, string.Empty, string.Empty, null, null, null, avatar, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, default, string.Empty, string.Empty, DateTime.Now, DateTime.Now, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, new RenriVel.Contact.ContactClass(StandardContactClass.Contact));
            var contact = new ContactItem(composer, user.UserId, user.VersionId);

            contact.AvatarHash = avatarHash;
            yield return contact;
        }
    }

    /// <summary>
    /// Called by the synchronize context for changed users; only updates the name, IM display name
    /// and FileAs, and leaves the avatar alone.
    /// </summary>
    private void UpdateUser(ContactItem contact, ChannelMember user)
    {
        contact.BeginUpdate();

        if (!user.DisplayName.IsNullOrEmpty() && contact.FileAs != user.DisplayName)
        {
            contact.Name = contact.Name.WithDisplayName(user.DisplayName).WithNickName(user.DisplayName);
            contact.FileAs = user.DisplayName;

            var im = contact.PrimaryIM;

            if (im != null)
            {
                contact.UpdatePrimaryIM(im.WithDisplayName(user.DisplayName));
            }
        }

        contact.EndUpdate();
    }

    /// <summary>
    /// Handles a live member event for a known user: downloads the avatar only when its URL hash
    /// changed, renames when the display name differs, then copies a new avatar to that user's
    /// one-to-one chat items.
    /// </summary>
    public async Task UpdateUser(string userId, RoomMemberContent content, CancellationToken cancellationToken)
    {
        var contact = ContactsFolder.ContactItems.FindItemByUniqueId(userId);

        if (contact == null)
        {
            return;
        }

        var avatarHash = ComputeHash(content.AvatarUrl);

        byte[]? avatar = null;

        if (contact.AvatarHash != avatarHash)
        {
            avatar = await GetAvatar(content.AvatarUrl, cancellationToken);
        }

        contact.BeginUpdate();

        // Avatar and hash are stored only when bytes arrived, so an empty or failed URL leaves the
        // old avatar and old hash in place.
        if (avatar != null)
        {
            contact.Avatar = avatar;
            contact.AvatarHash = avatarHash;
        }

        if (content.DisplayName != null && contact.FileAs != content.DisplayName)
        {
            contact.Name = contact.Name.WithDisplayName(content.DisplayName).WithNickName(content.DisplayName);
            contact.FileAs = content.DisplayName;

            var im = contact.PrimaryIM;

            if (im != null)
            {
                contact.UpdatePrimaryIM(im.WithDisplayName(content.DisplayName));
            }
        }

        contact.EndUpdate();

        if (avatar != null)
        {
            // Matches chat items whose SpecificId is this user and whose IM type is Chat, which is
            // how ResolveRoomIdentityAsync labels one-to-one rooms.
            var messages = MatrixAccount.ChatMessagesFolder.ContactItems.FindItemsBySpecificId(userId).Where(ch =>
            {
                var im = ch.PrimaryIM;

                if (im == null) return false;

                return im.ContactType == RenriVel.Contact.IMContactType.Chat;
            });

            foreach (var message in messages)
            {
                message.Avatar = avatar;
            }
        }

        // For the own user the configuration takes the contact's current avatar, which is the
        // previous one when the download failed.
        if (userId == MatrixAccount.UserUin && avatarHash != MatrixConfiguration.AvatarHash)
        {
            MatrixConfiguration.Avatar = contact.Avatar;
            MatrixConfiguration.AvatarHash = avatarHash;

            if (contact.Avatar != null)
            {
                MatrixConfiguration.AvatarType = -1;
            }

            MatrixAccount.OnOwnAvatarChanged();
        }
    }

    /// <summary>
    /// Skips work only when an avatar is present and its hash matches; otherwise downloads and
    /// stores the result, which may be null.
    /// </summary>
    public async Task UpdateUserAvatar(ContactItem contact, string avatarUrl, CancellationToken cancellationToken)
    {
        string avatarHash = ComputeHash(avatarUrl);

        if (contact.Avatar != null && contact.AvatarHash == avatarHash)
        {
            return;
        }

        var avatar = await GetAvatar(avatarUrl, cancellationToken).ConfigureAwait(false);

        contact.BeginUpdate();
        contact.Avatar = avatar;
        contact.AvatarHash = avatarHash;
        contact.EndUpdate();
    }

    /// <summary>
    /// Renames a known room from a live m.room.name event, updating name, FileAs and IM display
    /// name in one update block.
    /// </summary>
    public void UpdateRoomName(string roomId, RoomNameMessageContent content)
    {
        var contact = ContactsFolder.ContactItems.FindItemByUniqueId(roomId);

        if (contact == null)
        {
            return;
        }

        contact.BeginUpdate();
        contact.Name = contact.Name.WithDisplayName(content.Name).WithNickName(content.Name);
        contact.FileAs = content.Name;

        var im = contact.PrimaryIM;

        if (im != null)
        {
            contact.UpdatePrimaryIM(im.WithDisplayName(content.Name));
        }

        contact.EndUpdate();
    }

    public void UpdateRoomTopic(string roomId, RoomTopicMessageContent content)
    {
        var contact = ContactsFolder.ContactItems.FindItemByUniqueId(roomId);

        if (contact == null)
        {
            return;
        }

        // A null topic leaves the comment unchanged.
        if (content.Topic != null)
        {
            contact.Comment = content.Topic;
        }
    }

    /// <summary>
    /// Only sets the encrypted flag on the IM; the content is not read and the flag is never
    /// cleared here.
    /// </summary>
    public void UpdateRoomEncryption(string roomId, RoomEncryptionContent content)
    {
        var contact = ContactsFolder.ContactItems.FindItemByUniqueId(roomId);

        if (contact == null)
        {
            return;
        }

        var im = contact.PrimaryIM;

        if (im != null)
        {
            if (!im.Flags.HasFlag(ContactChatFlags.IsEncrypted))
            {
                contact.UpdatePrimaryIM(im.WithFlags(im.Flags | ContactChatFlags.IsEncrypted));
            }
        }
    }

    private async Task<UserProfileResponse> GetUserProfile(string uin, CancellationToken cancellationToken)
    {
        try
        {
            return await Client.GetUserProfile(uin, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception)
        {
            var split = uin.Split(':');

            return new UserProfileResponse { DisplayName = split[0].TrimStart('@') };
        }
    }

    /// <summary>
    /// Returns null for an empty URL and for any download exception, cancellation included.
    /// </summary>
    private async Task<byte[]?> GetAvatar(string? avatarUrl, CancellationToken cancellationToken)
    {
        if (avatarUrl.IsNullOrEmpty())
        {
            return null;
        }

        try
        {
            return await Client.GetData(avatarUrl!, cancellationToken);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the Base64 SHA-1 of the UTF-8 input, or null for null, so two null URLs compare
    /// equal. Used to detect changes in avatar URLs and member data.
    /// </summary>
    private static string? ComputeHash(string? input)
    {
        if (input == null)
        {
            return null;
        }

        using (SHA1 sha1 = SHA1.Create())
        {
            byte[] hashBytes = sha1.ComputeHash(Encoding.UTF8.GetBytes(input));

            return Convert.ToBase64String(hashBytes);
        }
    }

    private IEnumerable<ContactItem> ConvertRooms(IEnumerable<MatrixRoom> rooms)
    {
        foreach (var room in rooms)
        {
            yield return ConvertRoom(room);
        }
    }

    /// <summary>
    /// Builds a contact whose IM uses the room id as identifier and SpecificId (the chat partner
    /// for one-to-one chats) or the room id as second id. The creator is kept in the IM for
    /// UpdateChannelPermissions and the version is the newest event time.
    /// </summary>
    internal ContactItem ConvertRoom(MatrixRoom room)
    {
        var flags = GetRoomFlags(room);
        var name = ResolveRoomDisplayName(room);
        var uris = new ContactClass(room.ContactClass);
        var contact = new RenriVel.Contact.ContactComposer(
            RenriVel.Contact.ContactType.Contact, 
            Gender.Unknown, 
            default, 
            new RenriVel.Contact.ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, name, name, string.Empty, string.Empty), 
            name, string.Empty, string.Empty, string.Empty, null, null, null, null, 
            [new RenriVel.Contact.ContactIM(name, IMType.Matrix, 
                room.Id, string.Empty, room.SpecificId ?? room.Id, string.Empty, string.Empty, string.Empty,
                null, 
                null, 0, room.ContactType, room.Subscription, null, room.Creator, ChatVisibility.Unknown, flags, room.Permissions)], 
            room.Topic ?? string.Empty, string.Empty, string.Empty, string.Empty, 
            null, null, null,
            room.Avatar, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, default, string.Empty, string.Empty,
            room.CreatedAt, room.CreatedAt, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 
            uris);

        // Links only children and members that already exist as contacts in the folder.
        AddRoomChildUris(contact, room);
        AddRoomMemberUris(contact, room);

        return new ContactItem(contact, room.Id, room.RoomVersion.ToString());
    }

    /// <summary>
    /// Child when a parent is known, plus encrypted, disabled and invited flags from the room.
    /// </summary>
    private ContactChatFlags GetRoomFlags(MatrixRoom room)
    {
        var flags = room.ParentId == null ? ContactChatFlags.None : ContactChatFlags.Child;

        if (!room.EncryptionAlgorithm.IsNullOrEmpty())
        {
            flags |= ContactChatFlags.IsEncrypted;
        }

        if (room.Disabled)
        {
            flags |= ContactChatFlags.IsDisabled;
        }

        if (room.IsInvited)
        {
            flags |= ContactChatFlags.IsInvited;
        }

        return flags;
    }

    /// <summary>
    /// Uses the room name, else names of all other members, including ones who left. Example:
    /// members only the own user gives "Me"; no members at all gives "No name".
    /// </summary>
    private string ResolveRoomDisplayName(MatrixRoom room)
    {
        if (!room.Name.IsNullOrEmpty())
        {
            return room.Name!;
        }

        if (room.Members.Count > 0)
        {
            var names = room.Members
                .Where(m => m.UserId != MatrixAccount.UserUin)
                .Select(m => m.DisplayName)
                .ToArray();

            if (names.Length == 0)
            {
                return "Me";
            }

            return string.Join(", ", names);
        }

        return "No name";
    }

    /// <summary>
    /// Each child room found in the folder becomes a CHANNEL URI pointing at its component uid.
    /// </summary>
    private void AddRoomChildUris(ContactComposer contact, MatrixRoom room)
    {
        foreach (var child in room.Children)
        {
            var childContact = ContactsFolder.ContactItems.FindItemByUniqueId(child);

            if (childContact != null)
            {
                contact.URIs.Add(new RenriVel.Contact.ContactHomepage(childContact.ComponentUid, "CHANNEL", string.Empty));
            }
        }
    }

    /// <summary>
    /// Left members are excluded; others become INVITE or USER URIs depending on their invite flag.
    /// </summary>
    private void AddRoomMemberUris(ContactComposer contact, MatrixRoom room)
    {
        foreach (var member in room.Members.Where(m => !m.Kicked))
        {
            var user = ContactsFolder.ContactItems.FindItemByUniqueId(member.UserId);

            if (user != null)
            {
                string purpose = member.IsInvited ? "INVITE" : "USER";

                contact.URIs.Add(new RenriVel.Contact.ContactHomepage(user.ComponentUid, purpose, string.Empty));
            }
        }
    }

    /// <summary>
    /// Creates and adds a room contact directly. A SpaceChannel class is stored as Contact with the
    /// IsDisabled flag, which AddRoomMemberAsync clears once the own user joins.
    /// </summary>
    public ContactItem CreateRoom(string roomId, string roomName, string? topic, DateTime createdAt, StandardContactClass contactClass, string versionId)
    {
        var flags = ContactChatFlags.None;

        if (contactClass == StandardContactClass.SpaceChannel)
        {
            flags |= ContactChatFlags.IsDisabled;
            contactClass = StandardContactClass.Contact;
        }

        var im = new RenriVel.Contact.ContactIM(roomName, IMType.Matrix, roomId, string.Empty, roomId, string.Empty, string.Empty, string.Empty, null, null, 0, RenriVel.Contact.IMContactType.Room, ChatNotificationsType.All, null, null, ChatVisibility.Unknown, flags, ChatChannelActionType.None);
        var name = new RenriVel.Contact.ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, roomName, roomName, string.Empty, string.Empty);
        var contact = new RenriVel.Contact.ContactComposer(RenriVel.Contact.ContactType.Contact, Gender.Unknown, default, name, roomName, string.Empty, string.Empty, string.Empty, null, null, null, null, [im], topic, string.Empty, string.Empty, string.Empty, null, null, null, null, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, default, string.Empty, string.Empty, createdAt, createdAt, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, new RenriVel.Contact.ContactClass(contactClass));
        var room = new ContactItem(contact, roomId, versionId);

        ContactsFolder.ContactItems.Add(room);

        return room;
    }

    /// <summary>
    /// Adds or removes the parent's CHANNEL URI for the channel; both contacts must exist in the
    /// folder.
    /// </summary>
    public void UpdateRoomParent(string roomId, string parentId, bool deleted)
    {
        var parent = ContactsFolder.ContactItems.FindItemByUniqueId(parentId);
        var channel = ContactsFolder.ContactItems.FindItemByUniqueId(roomId);

        if (parent == null || channel == null)
        {
            return;
        }

        var contactUri = parent.URIs.FirstOrDefault(u => u.Url == channel.ComponentUid);

        // Adding is skipped when the URI already exists, so repeated events create no duplicates.
        if (contactUri == null && !deleted)
        {
            parent.URIs.Add(new RenriVel.Contact.ContactHomepage(channel.ComponentUid, "CHANNEL", string.Empty));
        }
        else if (contactUri != null && deleted)
        {
            parent.URIs.Remove(contactUri);
        }

        var im = channel.PrimaryIM;

        if (im != null)
        {
            channel.UpdatePrimaryIM(im.WithContactType(deleted ? RenriVel.Contact.IMContactType.Room : RenriVel.Contact.IMContactType.Room));
        }
    }

    /// <summary>
    /// Returns the named string property or null when the event or property is missing.
    /// JsonElement.GetString throws when the property holds a number, object or boolean.
    /// </summary>
    private string? GetContentPropertyValue(MessageEvent? evt, string propertyName)
    {
        if (evt != null)
        {
            if (evt.Content.TryGetProperty(propertyName, out var property))
            {
                return property.GetString();
            }
        }

        return null;
    }

    /// <summary>
    /// Applies all room changes inside one update block; the topic is replaced only when the room
    /// has one.
    /// </summary>
    internal void UpdateRoom(ContactItem contact, MatrixRoom room)
    {
        contact.BeginUpdate();
        
        UpdateRoomDisplayName(contact, room);
        UpdateRoomContactType(contact, room);

        if (room.Topic != null && contact.Comment != room.Topic)
        {
            contact.Comment = room.Topic ?? string.Empty;
        }

        UpdateRoomMembers(contact, room);
        UpdateRoomFlags(contact, room);
        UpdateRoomSubscription(contact, room);

        contact.EndUpdate();
    }

    private void UpdateRoomDisplayName(ContactItem contact, MatrixRoom room)
    {
        if (!room.Name.IsNullOrEmpty() && contact.FileAs != room.Name)
        {
            contact.Name = contact.Name.WithDisplayName(room.Name!).WithNickName(room.Name!);
            contact.FileAs = room.Name!;

            var im = contact.PrimaryIM;

            if (im != null)
            {
                contact.UpdatePrimaryIM(im.WithDisplayName(room.Name!));
            }
        }
    }

    /// <summary>
    /// Only sets the Child flag when a parent is known; the flag is not cleared here and the IM
    /// contact type is left as it is.
    /// </summary>
    private void UpdateRoomContactType(ContactItem contact, MatrixRoom room)
    {
        var im = contact.PrimaryIM;

        if (im == null)
        {
            return;
        }

        if (room.ParentId != null)
        {
            var flags = im.Flags | ContactChatFlags.Child;

            if (flags != im.Flags)
            {
                contact.UpdatePrimaryIM(im.WithFlags(flags));
            }
        }
    }

    /// <summary>
    /// Reconciles member URIs for members that have contacts: left members lose all USER and INVITE
    /// entries, others end with exactly one entry of the right purpose. Members missing from
    /// room.Members are not touched.
    /// </summary>
    private void UpdateRoomMembers(ContactItem contact, MatrixRoom room)
    {
        void RemoveMembers(ContactItem target, List<RenriVel.Contact.ContactHomepage> existingHomepages)
        {
            foreach (var contactUri in existingHomepages)
            {
                target.URIs.Remove(contactUri);
            }
        }

        foreach (var member in room.Members)
        {
            var user = ContactsFolder.ContactItems.FindItemByUniqueId(member.UserId);

            if (user != null)
            {
                // Here `is "USER" or "INVITE"` is a single pattern on Purpose, so it binds before
                // the &&.
                var existingHomepages = contact.URIs.Where(u => u.Url == user.ComponentUid && u.Purpose is "USER" or "INVITE").ToList();

                if (member.Kicked)
                {
                    RemoveMembers(contact, existingHomepages);
                }
                else
                {
                    string purpose = member.IsInvited ? "INVITE" : "USER";

                    if (existingHomepages.Count == 0)
                    {
                        contact.URIs.Add(new RenriVel.Contact.ContactHomepage(user.ComponentUid, purpose, string.Empty));
                    }
                    else if (existingHomepages.Count > 1 || existingHomepages[0].Purpose != purpose)
                    {
                        RemoveMembers(contact, existingHomepages);

                        contact.URIs.Add(new RenriVel.Contact.ContactHomepage(user.ComponentUid, purpose, string.Empty));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes the IM only when the flag actually changes, so unchanged rooms cause no IM update.
    /// </summary>
    private static void UpdateRoomFlag(ContactItem contact, ContactChatFlags flag, bool enabled)
    {
        var im = contact.PrimaryIM;

        if (im == null)
        {
            return;
        }

        if (enabled && !im.Flags.HasFlag(flag))
        {
            contact.UpdatePrimaryIM(im.WithFlags(im.Flags | flag));
        }
        else if (!enabled && im.Flags.HasFlag(flag))
        {
            contact.UpdatePrimaryIM(im.WithFlags(im.Flags & ~flag));
        }
    }

    private void UpdateRoomFlags(ContactItem contact, MatrixRoom room)
    {
        UpdateRoomFlag(contact, ContactChatFlags.IsDisabled, room.Disabled);
        UpdateRoomFlag(contact, ContactChatFlags.IsInvited, room.IsInvited);
    }

    private static void UpdateRoomSubscription(ContactItem contact, MatrixRoom room)
    {
        // Copies the push-rule result computed in ApplyPushRules onto the IM when it differs.
        if (contact.PrimaryIM != null && contact.PrimaryIM.Subscription != room.Subscription)
        {
            contact.UpdatePrimaryIM(contact.PrimaryIM.WithSubscription(room.Subscription));
        }
    }

    /// <summary>
    /// Every request runs as a MatrixCommand for this account; the error format and parameters are
    /// not used.
    /// </summary>
    protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
    {
        return new MatrixCommand(action, MatrixAccount, MatrixAccount.Controller, false, cancellationToken);
    }

    protected override bool IsReadOnly => true;

    protected override void Delete(IItemDeleteContext<ContactItem> deleteContext, Folder folder, IEnumerable<ContactItem> items, CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }

    protected override void Upload(IItemUploadContext<ContactItem> uploadContext, Folder folder, IEnumerable<ContactItem> items, CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Snapshot of the newest relevant events per type for one room plus its member map, filled by
    /// GetRoomStateData.
    /// </summary>
    private sealed class RoomStateData
    {
        public RoomStateData(MessageEvent? roomNameEvent, MessageEvent? joinRulesEvent, MessageEvent? roomTopicEvent, MessageEvent? roomCreateEvent, List<MessageEvent> roomChildrenEvents, MessageEvent? permissionsEvent, MessageEvent? roomEncryptionEvent, MessageEvent? parentIdEvent, MessageEvent? lastEvent, MessageEvent? membershipEvent, Dictionary<string, ChannelMember> members)
        {
            RoomNameEvent = roomNameEvent;
            JoinRulesEvent = joinRulesEvent;
            RoomTopicEvent = roomTopicEvent;
            RoomCreateEvent = roomCreateEvent;
            RoomChildrenEvents = roomChildrenEvents;
            PermissionsEvent = permissionsEvent;
            RoomEncryptionEvent = roomEncryptionEvent;
            ParentIdEvent = parentIdEvent;
            LastEvent = lastEvent;
            MembershipEvent = membershipEvent;
            Members = members;
        }

        public MessageEvent? RoomNameEvent { get; }

        public MessageEvent? JoinRulesEvent { get; }

        public MessageEvent? RoomTopicEvent { get; }

        public MessageEvent? RoomCreateEvent { get; }

        public List<MessageEvent> RoomChildrenEvents { get; }

        public MessageEvent? PermissionsEvent { get; }

        public MessageEvent? RoomEncryptionEvent { get; }

        public MessageEvent? ParentIdEvent { get; }

        public MessageEvent? LastEvent { get; }

        public MessageEvent? MembershipEvent { get; }

        public Dictionary<string, ChannelMember> Members { get; }
    }

    /// <summary>
    /// Bundles the room contact, member id, profile and member contact that the member-event
    /// handlers share.
    /// </summary>
    private sealed class RoomMemberUpdateContext
    {
        public RoomMemberUpdateContext(ContactItem channel, string userId, UserProfileResponse user, ContactItem contact)
        {
            Channel = channel;
            UserId = userId;
            User = user;
            Contact = contact;
        }

        public ContactItem Channel { get; }

        public string UserId { get; }

        public UserProfileResponse User { get; }

        public ContactItem Contact { get; }
    }

    /// <summary>
    /// Mutable accumulator filled by CreateRoomMetadata and adjusted by the later MapRoom steps;
    /// defaults are a plain Room of the Contact class.
    /// </summary>
    private sealed class RoomMetadata
    {
        public string RoomName { get; set; }

        public string RoomType { get; set; } = string.Empty;

        public string? Topic { get; set; }

        public Timestamp Created { get; set; }

        public string? Creator { get; set; }

        public long Version { get; set; }

        public string? Type { get; set; }

        public string? EncryptionAlgorithm { get; set; }

        public bool IsDisabled { get; set; }

        public bool IsInvited { get; set; }

        public List<string> ChildrenRooms { get; set; } = new();

        public StandardContactClass ContactClass { get; set; } = StandardContactClass.Contact;

        public RenriVel.Contact.IMContactType ContactType { get; set; } = RenriVel.Contact.IMContactType.Room;

        public string? SpecificId { get; set; }

        public byte[]? Avatar { get; set; }
    }

    /// <summary>
    /// Handles one live m.room.member event: resolves the room, user profile and contact, adds or
    /// removes the member, resets the room key when needed and reports the change.
    /// </summary>
    internal async Task ProcessRoomMemberEvent(MessageEvent evt, RoomMemberContent? content, string roomId, ChannelMembersCache channelMembersCache, CancellationToken cancellationToken)
    {
        var updateContext = await CreateRoomMemberUpdateContext(evt, content, roomId, cancellationToken).ConfigureAwait(false);

        // Nothing happens when the room, state key or content is missing.
        if (updateContext == null || content == null)
        {
            return;
        }

        var membership = content.Membership;
        var removedMembers = new List<ContactItem>();
        var addedMembers = new List<ContactItem>();
        // UpdateDirectRoomMembership runs only for join or invite; ShouldAddRoomMember already
        // returns true for those, so its result does not change the branch, but the call still
        // renames the direct channel.
        bool addMember = membership is "join" or "invite" && UpdateDirectRoomMembership(updateContext.Channel, content, updateContext.UserId);

        if (ShouldAddRoomMember(membership, addMember))
        {
            await AddRoomMemberAsync(updateContext, roomId, membership, channelMembersCache, addedMembers, cancellationToken).ConfigureAwait(false);
        }
        else if (ShouldRemoveRoomMember(membership))
        {
            await RemoveRoomMemberAsync(updateContext, roomId, channelMembersCache, removedMembers, cancellationToken).ConfigureAwait(false);
        }

        if (ShouldResetRoomEncryptionKey(updateContext.Channel, membership))
        {
            // Dropping the stored key for encrypted rooms means the next message in this room
            // needs a new key once membership changed.
            MatrixConfiguration.RoomPrivateKeys.Remove(roomId);
        }

        MatrixAccount.OnChannelMembersChanged(updateContext.Channel, removedMembers, addedMembers, null); // Note: always inform about changes due to member count changes
    }

    /// <summary>
    /// Returns null when content, room contact or state key is missing; otherwise loads the profile
    /// (falling back to a name from the id) and finds or creates the user's contact.
    /// </summary>
    private async Task<RoomMemberUpdateContext?> CreateRoomMemberUpdateContext(MessageEvent evt, RoomMemberContent? content, string roomId, CancellationToken cancellationToken)
    {
        if (content == null)
        {
            return null;
        }

        var channel = ContactsFolder.ContactItems.FindItemByUniqueId(roomId);

        if (channel == null)
        {
            return null;
        }

        var userId = evt.StateKey;
        if (userId == null)
        {
            return null;
        }

        var user = await GetUserProfile(userId, cancellationToken).ConfigureAwait(false);
        var contact = await GetOrCreateContact(userId, user.DisplayName, user.AvatarUrl, cancellationToken).ConfigureAwait(false);

        if (contact == null)
        {
            return null;
        }

        return new RoomMemberUpdateContext(channel, userId, user, contact);
    }

    /// <summary>
    /// For an is_direct member event about another user, appends their display name to the
    /// channel's comma-separated name and sets the type to Chat or Multichat. Returns false without
    /// changes otherwise.
    /// </summary>
    private bool UpdateDirectRoomMembership(ContactItem channel, RoomMemberContent content, string userId)
    {
        if (content.IsDirect != true || channel.PrimaryIM is not { } im || userId == MatrixAccount.UserUin)
        {
            return false;
        }

        var displayName = channel.FileAs;

        var displayNameEntry = content.DisplayName ?? string.Empty;
        // Ordinal set of the names already in the channel name, so a name is added only once.
        // Example: "Alice" plus new "Bob" gives "Alice, Bob"; "Alice" again changes nothing.
        var displayNameEntries = new HashSet<string>(displayName.IsNullOrEmpty() ? [] : displayName!.Split(", "), StringComparer.Ordinal);

        if (!displayNameEntry.IsNullOrEmpty() && !displayNameEntries.Contains(displayNameEntry))
        {
            if (!displayName.IsNullOrEmpty())
            {
                displayName += ", ";
            }

            displayName += displayNameEntry;
        }

        // Stays Chat while the channel has at most one USER URI and is not already Multichat; the
        // new member's URI is added later, so it is not counted here. Once Multichat, it never
        // returns to Chat.
        var contactType = im.ContactType != RenriVel.Contact.IMContactType.Multichat && channel.URIs.Count(u => u.Purpose == "USER") <= 1
            ? RenriVel.Contact.IMContactType.Chat
            : RenriVel.Contact.IMContactType.Multichat;

        channel.BeginUpdate();

        channel.FileAs = displayName;

        channel.UpdatePrimaryIM(im.WithContactType(contactType).WithDisplayName(displayName));
        channel.Name = channel.Name.WithDisplayName(displayName).WithNickName(displayName);

        channel.EndUpdate();

        return true;
    }

    private bool ShouldAddRoomMember(string? membership, bool addMember)
    {
        return (membership == "join" || membership == "invite") | addMember;
    }

    private bool ShouldRemoveRoomMember(string? membership)
    {
        return membership == "leave" || membership == "ban";
    }

    /// <summary>
    /// True only for an encrypted room on join, leave or ban; invites keep the key.
    /// </summary>
    private static bool ShouldResetRoomEncryptionKey(ContactItem channel, string? membership)
    {
        bool isEncryptedRoom = channel.PrimaryIM?.Flags.HasFlag(ContactChatFlags.IsEncrypted) ?? false;

        if (isEncryptedRoom)
        {
            return membership == "join" || membership == "leave" || membership == "ban";
        }

        return isEncryptedRoom;
    }

    /// <summary>
    /// Only join updates the members cache; both join and invite replace any existing USER or
    /// INVITE entries for the contact with one entry of the new purpose.
    /// </summary>
    private async Task AddRoomMemberAsync(RoomMemberUpdateContext updateContext, string roomId, string? membership, ChannelMembersCache channelMembersCache, List<ContactItem> addedMembers, CancellationToken cancellationToken)
    {
        addedMembers.Add(updateContext.Contact);

        if (membership == "join")
        {
            await channelMembersCache.JoinMember(roomId, CreateUserProfile(updateContext), cancellationToken).ConfigureAwait(false);
        }

        string purpose = membership == "invite" ? "INVITE" : "USER";

        var existingHomepages = updateContext.Channel.URIs.Where(u => u.Url == updateContext.Contact.ComponentUid && u.Purpose is "USER" or "INVITE").ToList();

        updateContext.Channel.BeginUpdate();

        foreach (var contactUri in existingHomepages)
        {
            updateContext.Channel.URIs.Remove(contactUri);
        }

        updateContext.Channel.URIs.Add(new RenriVel.Contact.ContactHomepage(updateContext.Contact.ComponentUid, purpose, string.Empty));

        // The own user joining clears IsDisabled, which enables a channel that CreateRoom marked
        // disabled.
        if (updateContext.UserId == MatrixAccount.UserUin && updateContext.Channel.PrimaryIM != null)
        {
            updateContext.Channel.UpdatePrimaryIM(updateContext.Channel.PrimaryIM.WithFlags(updateContext.Channel.PrimaryIM.Flags & ~ContactChatFlags.IsDisabled));
        }

        updateContext.Channel.EndUpdate();
    }

    /// <summary>
    /// Records the member as removed, kicks them from the cache and drops all their USER and INVITE
    /// URIs from the channel.
    /// </summary>
    private async Task RemoveRoomMemberAsync(RoomMemberUpdateContext updateContext, string roomId, ChannelMembersCache channelMembersCache, List<ContactItem> removedMembers, CancellationToken cancellationToken)
    {
        removedMembers.Add(updateContext.Contact);

        await channelMembersCache.KickMember(roomId, updateContext.UserId, cancellationToken).ConfigureAwait(false);

        foreach (var contactUri in updateContext.Channel.URIs.Where(u => u.Url == updateContext.Contact.ComponentUid && u.Purpose is "USER" or "INVITE").ToList())
        {
            updateContext.Channel.URIs.Remove(contactUri);
        }
    }

    /// <summary>
    /// Builds the cache profile from the fetched profile, using the user id when no display name is
    /// known.
    /// </summary>
    private UserProfile CreateUserProfile(RoomMemberUpdateContext updateContext)
    {
        return new UserProfile
        {
            DisplayName = updateContext.User.DisplayName ?? updateContext.UserId,
            AvatarUrl = updateContext.User.AvatarUrl,
            UserId = updateContext.UserId
        };
    }
}
