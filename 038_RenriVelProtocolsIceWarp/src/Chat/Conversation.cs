using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.Protocols.IceWarp.Chat
{
    /// <summary>
    /// A direct or group conversation as the synchronizer stores it: its members are the stored
    /// person contacts of its participants. The version id changes when the name, the last
    /// message, the unread count, the members or the avatar change.
    /// </summary>
    public class Conversation
    {
        public required string Id { get; set; }
        public string Name { get; set; } = string.Empty;
        public DateTime Created { get; set; }
        public string? LastSeen { get; set; }
        public IceWarpMessage.Message? LastMessage { get; set; }
        /// <summary>Unix seconds of the last activity.</summary>
        public double Timestamp { get; set; }
        public int UnreadCount { get; set; }
        public List<ContactItem> Members { get; } = [];
        public byte[]? Avatar { get; set; }
        public string? AvatarHash { get; set; }

        public string GetVersionId()
        {
            var str = $"{Id}{Name}{LastMessage?.Timestamp}{Timestamp}{UnreadCount}{string.Join(",", Members.Select(m => m.ComponentUid))}{AvatarHash}";
            using var sha1 = SHA1.Create();
            return BitConverter.ToString(sha1.ComputeHash(Encoding.UTF8.GetBytes(str)));
        }
    }
}
