using System;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.IceWarp.Chat
{
    /// <summary>
    /// Base for real-time events; Json keeps the raw payload and type selects the event class.
    /// </summary>
    public class RtmEventBase
    {
        public string Json { get; set; }

        /// <summary>
        /// Lowercase names match the JSON fields directly without renaming attributes.
        /// </summary>
        public string type { get; set; }
    }

    // hello event
    public class RtmHelloEvent : RtmEventBase
    {

    }

    // channel read event
    public class RtmAccesedEvent : RtmEventBase
    {
        public RtmChannel channel { get; set; }
        public int timestamp { get; set; }
        /// <summary>
        /// Carries a string timestamp; either field may be set.
        /// </summary>
        public string ts { get; set; } // used instead of timestamp in read?, and maybe more
    }

    // online offline event
    public class RtmStatusChangeEvent : RtmEventBase
    {
        public string user { get; set; }
        public string status { get; set; }
        public RtmChannel channel { get; set; }
    }

    // thumbnail event to be able to detect if some file(s) posted in read or unread message in channel and show paperclip icon
    public class RtmThumbnailEvent : RtmEventBase
    {
        /// <summary>
        /// A plain channel id, unlike events that carry an RtmChannel object.
        /// </summary>
        public string channel { get; set; }
        public string ts { get; set; }
        public string status { get; set; }
    }

    // new rtm message event - must be filtered (part of system messages)
    public class RtmMessageEvent : RtmEventBase
    {
        public string subtype { get; set; }
        /// <summary>
        /// Holds an id only for messages from people; system messages need filtering.
        /// </summary>
        public RtmChannel channel { get; set; } // human message has .id
        public string thread_ts { get; set; }
        public Object[] pinned_to { get; set; }
        public Object[] privately_pinned_to { get; set; }
        public Object[] reactions { get; set; }
        public string ts { get; set; }
    }

    public class RtmThreadStartEvent : RtmEventBase
    {
        public RtmChannel channel { get; set; }
        public string ts { get; set; }
        public string status { get; set; }
    }

    public class RtmThreadFollowEvent : RtmEventBase
    {
        public RtmChannel channel { get; set; }
        public string ts { get; set; }
        public bool is_follow { get; set; }
    }

    public class RtmChannelNotificationsEvent : RtmEventBase
    {
        public RtmChannel channel { get; set; }
        public bool subscribe { get; set; }
    }

    // user added reaction - used for likes
    public class RtmReactionEvent : RtmEventBase
    {
        public string user { get; set; }
        public string old_reaction { get; set; }
        public string reaction { get; set; }
        public string item_user { get; set; }
        public RtmMessage item { get; set; }
    }

    public class RtmChannelInviteEvent : RtmEventBase
    {
        public string originator { get; set; }
        public string invited { get; set; }
        public string comment { get; set; }
        public string ts { get; set; }
        public RtmChannel channel { get; set; }
    }

    public class RtmChannelKickEvent : RtmEventBase
    {
        public string originator { get; set; }
        public string kicked { get; set; }
        public RtmChannel channel { get; set; }
    }

    public class RtmPermissionsChangeEvent : RtmEventBase
    {
        public string user { get; set; }
        public RtmChannel channel { get; set; }
        /// <summary>
        /// An "op" value is one of the actions seen here.
        /// </summary>
        public string action { get; set; } // op
    }

    public class RtmChannelAutofollowEvent : RtmEventBase
    {
        public RtmChannel channel { get; set; }
        public bool is_follow { get; set; }
    }

    public class RtmChannelCreatedEvent : RtmEventBase
    {
        public RtmChannel channel { get; set; }
    }

    public class RtmChannelDeletedEvent : RtmEventBase
    {
        public RtmChannel channel { get; set; }
    }

    public class RtmChannelRenamedEvent : RtmEventBase
    {
        public RtmChannel channel { get; set; }
    }

    // created/deleted message to user/group
    public class RtmSubscriptionEvent : RtmEventBase
    {
        public string user { get; set; }
        public string channel_id { get; set; }
        public bool is_subscribed { get; set; }
    }

    public class RtmRecordingGeneratedEvent : RtmEventBase
    {
        public string evn_id { get; set; }
        public string room_name { get; set; }
        public string user { get; set; }
    }

    public class RtmNotifyEvent : RtmEventBase
    {
        public string service { get; set; }
        public string notificationtype { get; set; }
        public string action { get; set; }
        public string accountid { get; set; }
        public string folderid { get; set; }
        public string itemid { get; set; }
    }

    public class RtmTypingEvent : RtmEventBase
    {
        public string channel { get; set; }
        public string user { get; set; }
    }

    /// <summary>
    /// Channel and user here are plain id strings.
    /// </summary>
    public class RtmRosterEvent : RtmEventBase
    {
        public string action { get; set; }
        public string user { get; set; }
        public string channel { get; set; }
    }

    public class RtmMessageStateEvent : RtmEventBase
    {
        public string user { get; set; }
        public string ts { get; set; }
        public string channel { get; set; }
        public string state { get; set; }
    }

    /// <summary>
    ///  All of these are optional, but if not present then empty string or 0. In ICW it's not all present.
    /// </summary>
    [JsonConverter(typeof(ChannelConverter))] // due to 2 cases in retrieval - custom object, or just string
    public class RtmChannel
    {
        /// <summary>
        /// Fields missing from the payload keep default values: null strings and zero numbers.
        /// </summary>
        public string id { get; set; }
        public string name { get; set; }
        public int timestamp { get; set; }
        public int created { get; set; }
        public string creator { get; set; }
        public string changed_by { get; set; }
        public string group_email { get; set; }
        public string group_folder_name { get; set; }
        public Object[] members { get; set; }
    }

    public class RtmMessage
    {
        public string type { get; set; }
        public RtmChannel channel { get; set; }
        public string ts { get; set; }
    }
}
