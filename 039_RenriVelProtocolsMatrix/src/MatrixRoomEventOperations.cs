/*
 * Applies room-level sync events to the contacts folder. Typing notifications become chat-state
 * changes. Notification counts, fully-read markers and leave events update the room's primary IM,
 * and each of these is written back only when the value actually changed. Joined and invited rooms
 * are mapped through ContactSynchronizer, then added as new contacts or updated in place, and
 * linked to their parent space when it is known. typingCache holds, for each room id, the user ids
 * from the last m.typing event. Each new event is compared against it, so users who stopped typing
 * get a Paused state. Clear empties the cache.
 */
using RenriVel.Collections;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.Matrix.Models;
using RenriVel.Storage.Application.Contact;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Matrix
{
    // Handlers for the various room-related MatrixApi events: typing indicators,
    // unread counts, room leaves, joined/invited rooms, fully-read markers.
    // Uses the shared dictionary of typing user IDs per room.
    internal sealed class MatrixRoomEventOperations
    {
        private readonly MatrixAccount account;
        private readonly ContactSynchronizer contactSynchronizer;
        /// <summary>
        /// Keyed by room id; each value is the complete typing list from that room's previous
        /// m.typing event.
        /// </summary>
        private readonly Dictionary<string, List<string>> typingCache = new Dictionary<string, List<string>>();


        public MatrixRoomEventOperations(MatrixAccount account, ContactSynchronizer contactSynchronizer)
        {
            this.account = account;
            this.contactSynchronizer = contactSynchronizer;
        }

        public void Clear()
        {
            typingCache.Clear();
        }

        public Task ProcessEphemeralEvent(MessageEvent messageEvent, string roomId, CancellationToken cancellationToken)
        {
            // Any other ephemeral event type is ignored.
            if (messageEvent.Type == "m.typing")
            {
                var channel = account.ContactsFolder.ContactItems.FindItemByUniqueId(roomId);
                if (channel?.PrimaryIM == null)
                {
                    return Task.CompletedTask;
                }

                // Missing or non-typing content counts as nobody typing, so everyone cached for
                // the room is set to Paused.
                var typing = (messageEvent.MatrixContent as RoomTypingContent)?.UserIds?.ToList() ?? new List<string>();
                List<string> usersTyping;
                // A room with no earlier event starts from an empty list, so nobody is paused on
                // the first event.
                if (!typingCache.TryGetValue(roomId, out usersTyping))
                {
                    usersTyping = new List<string>();
                }
                // For example, with [A, B] cached and [B, C] received, B and C get Composing, A
                // gets Paused, and the cache becomes [B, C]. Composing is raised again on each
                // event, even for users who were already typing.
                foreach (var userId in typing)
                {
                    if (userId != account.UserUin)
                    {
                        HandleUserTyping(userId, channel, ChatStateType.Composing);
                    }
                }
                foreach (var item in usersTyping)
                {
                    if (!typing.Contains(item))
                    {
                        HandleUserTyping(item, channel, ChatStateType.Paused);
                    }
                }
                // The new list replaces the old one outright, so the next event is compared only
                // against this one.
                typingCache[roomId] = typing;
            }

            return Task.CompletedTask;
        }

        public Task ProcessNotificationsCountChanged(int count, string roomId, CancellationToken cancellationToken)
        {
            var channel = account.ContactsFolder.ContactItems.FindItemByUniqueId(roomId);
            var channelIm = channel?.PrimaryIM;
            if (channelIm == null)
            {
                return Task.CompletedTask;
            }

            if (channelIm.UnreadCount != count)
            {
                // The count is written back only when it differs from the current one, which
                // avoids an update for an unchanged count.
                channel.UpdatePrimaryIM(channelIm.WithUnreadCount(count));
            }
            return Task.CompletedTask;
        }

        public Task ProcessChannelLeftEvent(MessageEvent messageEvent, string roomId, CancellationToken cancellationToken)
        {
            var channel = account.ContactsFolder.ContactItems.FindItemByUniqueId(roomId);
            var channelIm = channel?.PrimaryIM;
            if (channelIm != null)
            {
                // Leaving sets IsArchived and clears Blocked; if a room already has IsArchived and
                // no Blocked, the flags are unchanged and no update is made.
                var newFlags = (channelIm.Flags | ContactChatFlags.IsArchived) & ~ContactChatFlags.Blocked;
                if (channelIm.Flags != newFlags)
                {
                    channel.UpdatePrimaryIM(channelIm.WithFlags(newFlags));
                }
            }
            return Task.CompletedTask;
        }

        public async Task ProcessJoinedRoom(RoomInfo roomInfo, string roomId, CancellationToken cancellationToken)
        {
            // The room is mapped before the lookup; a room not yet in the folder is converted and
            // added, and one already present is updated in place.
            var room = await contactSynchronizer.MapJoinedRoom(roomId, roomInfo, false, cancellationToken).ConfigureAwait(false);
            var existed = account.ContactsFolder.ContactItems.FindItemByUniqueId(roomId);
            if (existed == null)
            {
                existed = contactSynchronizer.ConvertRoom(room);
                account.ContactsFolder.ContactItems.Add(existed);
            }
            else
            {
                contactSynchronizer.UpdateRoom(existed, room);
            }
            if (!room.ParentId.IsNullOrEmpty())
            {
                LinkRoomToParentSpace(existed, room.ParentId, roomId);
            }
        }

        public async Task ProcessInvitedRoom(RoomInviteInfo roomInfo, string roomId, CancellationToken cancellationToken)
        {
            // An invited room is mapped only from the invite-state events, with an empty timeline.
            var room = await contactSynchronizer.MapRoom(roomId, roomInfo.InviteState.Events, new MessageEvent[0], false, cancellationToken).ConfigureAwait(false);
            var existed = account.ContactsFolder.ContactItems.FindItemByUniqueId(roomId);
            if (existed == null)
            {
                existed = contactSynchronizer.ConvertRoom(room);
                account.ContactsFolder.ContactItems.Add(existed);
            }
            else
            {
                contactSynchronizer.UpdateRoom(existed, room);
            }
            if (!room.ParentId.IsNullOrEmpty())
            {
                LinkRoomToParentSpace(existed, room.ParentId, roomId);
            }
        }

        /// <summary>
        /// Adds a "CHANNEL" entry for the room's ComponentUid to the parent space's URIs. It does
        /// nothing if that entry already exists, so repeated events do not duplicate it, and it
        /// does nothing if the space is not yet in the folder.
        /// </summary>
        private void LinkRoomToParentSpace(ContactItem contact, string parentId, string roomId)
        {
            var space = account.ContactsFolder.ContactItems.FindItemByUniqueId(parentId);
            if (space != null)
            {
                if (space.URIs.Any(u => u.Url == contact.ComponentUid))
                {
                    return;
                }
                space.URIs.Add(new ContactHomepage(contact.ComponentUid, "CHANNEL", roomId));
                // A fresh GUID string is assigned to the room's Office only when a new link is
                // added.
                contact.Office = System.Guid.NewGuid().ToString();
            }
        }

        public Task ProcessRoomAccountDataEvent(MessageEvent evt, string roomId, CancellationToken token)
        {
            // Only fully-read markers are handled; other room account-data events are ignored.
            var matrixContent = evt.MatrixContent as FullyReadContent;
            if (matrixContent != null)
            {
                var channel = account.ContactsFolder.ContactItems.FindItemByUniqueId(roomId);
                var channelIm = channel?.PrimaryIM;
                // LastRead is updated only when the marker points to a different event.
                if (channelIm != null && channelIm.LastRead != matrixContent.EventId)
                {
                    channel.UpdatePrimaryIM(channelIm.WithLastRead(matrixContent.EventId));
                }
            }
            return Task.CompletedTask;
        }

        private void HandleUserTyping(string userId, ContactItem channel, ChatStateType chatState)
        {
            // Typing users who are not in the contacts folder raise no state change.
            var user = account.ContactsFolder.ContactItems.FindItemByUniqueId(userId);
            if (user == null)
            {
                return;
            }
            // The chat state is carried both as an argument and inside an Away status passed along
            // with it.
            var customStatus = new ExtendedOnlineStatus(OnlineStatus.Away, string.Empty)
            {
                ChatState = chatState
            };
            account.OnChatStateChanged(user, channel, chatState, customStatus);
        }
    }
}
