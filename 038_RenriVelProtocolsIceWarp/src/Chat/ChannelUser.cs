using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using RenriVel.Contact;

namespace RenriVel.Protocols.IceWarp.Chat
{
    /// <summary>
    /// A channel as the synchronizer stores it: a Room contact whose members are user ids (in
    /// IceWarp their emails). The version id changes when any stored field changes.
    /// </summary>
    public class ChannelUser
    {
        public required string Id { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public string? Creator { get; set; }
        /// <summary>Unix seconds.</summary>
        public long Created { get; set; }
        public DateTime LatestMessage { get; set; }
        public bool IsArchived { get; set; }
        public bool IsPrivate { get; set; }
        public bool EnableNotifications { get; set; }
        public int UnreadCount { get; set; }
        public List<string> Members { get; set; } = [];
        public ChatChannelActionType Permissions { get; set; }

        public IMContactType ContactType => IMContactType.Room;

        public StandardContactClass ContactClass => IsPrivate ? StandardContactClass.Private : StandardContactClass.Public;

        /// <summary>
        /// The full name is shown when the server gives one, else the short name. Every member
        /// may leave and react; owners and admins also manage the channel and its members. A
        /// read-only channel says so in its permissions.
        /// </summary>
        public static ChannelUser FromChannel(IceWarpChannel channel, List<string> memberIds)
        {
            var permissions = ChatChannelActionType.LeaveChannel | ChatChannelActionType.Reactions;
            if (channel.IsOwner || channel.IsAdmin)
            {
                permissions |= ChatChannelActionType.InviteChannelMember | ChatChannelActionType.KickChannelMember |
                    ChatChannelActionType.CanChangeChannelName | ChatChannelActionType.CanChangeDescription |
                    ChatChannelActionType.ArchiveChannel | ChatChannelActionType.UnarchiveChannel | ChatChannelActionType.DeleteChannel;
            }
            if (channel.IsReadOnly)
            {
                permissions |= ChatChannelActionType.IsReadOnly;
            }

            return new ChannelUser()
            {
                Id = channel.Id,
                Name = string.IsNullOrEmpty(channel.FullName) ? channel.Name : channel.FullName,
                Email = channel.GroupEmail,
                Creator = channel.Creator,
                Created = channel.Created,
                LatestMessage = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(channel.Timestamp),
                IsArchived = channel.IsArchived,
                IsPrivate = channel.IsPrivate,
                EnableNotifications = !channel.IsMuted,
                UnreadCount = channel.UnreadCount,
                Members = memberIds,
                Permissions = permissions,
            };
        }

        public string GetVersionId()
        {
            var str = $"{Id}{Name}{Email}{Creator}{Created}{LatestMessage.Ticks}{IsArchived}{IsPrivate}{EnableNotifications}{UnreadCount}{string.Join(",", Members)}{Permissions}";
            using var sha1 = SHA1.Create();
            return BitConverter.ToString(sha1.ComputeHash(Encoding.UTF8.GetBytes(str)));
        }
    }
}
