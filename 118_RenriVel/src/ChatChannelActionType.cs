using System;
using System.Security.Principal;

namespace RenriVel
{
    /// <summary>
    /// Defines which chat channel action should be prevented
    /// </summary>
    [Flags]
    public enum ChatChannelActionType
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Leave the channel.
        /// </summary>
        LeaveChannel = 1,

        /// <summary>
        /// Archive channel.
        /// </summary>
        ArchiveChannel = 2,

        /// <summary>
        /// Delete channel.
        /// </summary>
        DeleteChannel = 4,

        /// <summary>
        /// Invite members to channel.
        /// </summary>
        InviteChannelMember = 8,

        /// <summary>
        /// Kick channel members.
        /// </summary>
        KickChannelMember = 16,

        /// <summary>
        /// Change the name of the channel.
        /// </summary>
        CanChangeChannelName = 32,

        /// <summary>
        /// Change the topic of the channel.
        /// </summary>
        CanChangeTopic = 64,

        /// <summary>
        /// Change the description of the channel.
        /// </summary>
        CanChangeDescription = 128,

        /// <summary>
        /// Can "remind me" (set an alert for a message in a channel).
        /// </summary>
        RemindMe = 256,

        /// <summary>
        /// Can react to messages in the channel.
        /// </summary>
        Reactions = 512,

        /// <summary>
        /// Create new chat channels.
        /// </summary>
        CreateChannel = 1024,

        /// <summary>
        /// Can save message to file.
        /// </summary>
        SaveMessage = 2048,

        /// <summary>
        /// Can edit message.
        /// </summary>
        EditMessage = 4096,

        /// <summary>
        /// Can delete message.
        /// </summary>
        DeleteMessage = 8192,

        /// <summary>
        /// Can join channel.
        /// </summary>
        JoinChannel = 16384,

        /// <summary>
        /// Can unarchive channel.
        /// </summary>
        UnarchiveChannel = 32768,

        /// <summary>
        /// Can change channel announcement.
        /// </summary>
        CanChangeAnnouncement = 65536,

        /// <summary>
        /// Channel is read-only.
        /// </summary>
        IsReadOnly = 131072
    }
}
