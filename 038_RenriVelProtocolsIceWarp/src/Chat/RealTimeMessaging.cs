using System;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.IceWarp.Chat
{

    // hello event

    // channel read event

    // online offline event

    // thumbnail event to be able to detect if some file(s) posted in read or unread message in channel and show paperclip icon

    // new rtm message event - must be filtered (part of system messages)




    // user added reaction - used for likes








    // created/deleted message to user/group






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
