/*
 * Exposes one chat message's fields as read-only properties; every read sends its own GET
 * CHATMESSAGE query for this message's id and converts the reply text into a string, flag, UTC
 * time or enum value.
 */
using System;

namespace NSkype
{
    public sealed class ChatMessage : SkypeObjectWithId
    {
        public ChatMessage(NSkype.Connector.Connector connector, string id)
            : base(connector, id)
        {
        }

        public string Body
        {
            get { return GetProperty("CHATMESSAGE", "BODY"); }
        }
        public string EditedBy
        {
            get { return GetProperty("CHATMESSAGE", "EDITED_BY"); }
        }
        public DateTime EditedTimestamp
        {
            // A missing or non-numeric value becomes DateTime.MinValue, which is then tagged as
            // UTC like a real time.
            get { return DateTime.SpecifyKind(ParseUnixTimestamp(GetProperty("CHATMESSAGE", "EDITED_TIMESTAMP")), DateTimeKind.Utc); }
        }
        public string FromDisplayName
        {
            get { return GetProperty("CHATMESSAGE", "FROM_DISPNAME"); }
        }
        public string FromId
        {
            get { return GetProperty("CHATMESSAGE", "FROM_HANDLE"); }
        }
        public string ChatName
        {
            get { return GetProperty("CHATMESSAGE", "CHATNAME"); }
        }
        public bool IsEditable
        {
            // Only the exact uppercase reply TRUE counts; any other text, including lowercase
            // true, gives false.
            get { return GetProperty("CHATMESSAGE", "IS_EDITABLE") == "TRUE"; }
        }
        public LeaveReason LeaveReason
        {
            // ParseEnum drops underscores and ignores case, so a reply like SOME_VALUE would match
            // a member named SomeValue; text matching no member gives Unknown.
            get { return ParseEnum(GetProperty("CHATMESSAGE", "LEAVEREASON"), LeaveReason.Unknown); }
        }
        public ChatMemberRole Role
        {
            get { return ParseEnum(GetProperty("CHATMESSAGE", "ROLE"), ChatMemberRole.Unknown); }
        }
        public User Sender
        {
            // Costs one FROM_HANDLE query per read and returns a new User each time, with no check
            // that the handle is non-empty.
            get { return new User(Connector, FromId); }
        }
        public ChatMessageStatus Status
        {
            get { return ParseEnum(GetProperty("CHATMESSAGE", "STATUS"), ChatMessageStatus.Unknown); }
        }
        public DateTime Timestamp
        {
            get { return DateTime.SpecifyKind(ParseUnixTimestamp(GetProperty("CHATMESSAGE", "TIMESTAMP")), DateTimeKind.Utc); }
        }
        public ChatMessageType Type
        {
            get { return ParseEnum(GetProperty("CHATMESSAGE", "TYPE"), ChatMessageType.Unknown); }
        }
    }
}
