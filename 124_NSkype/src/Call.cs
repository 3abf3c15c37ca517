/*
 * Exposes one call's details as read-only properties, each fetched live from Skype by a GET CALL
 * query on every read and converted to a date, number or enum; nothing is cached.
 */
using System;

namespace NSkype
{
    public sealed class Call : SkypeObjectWithId
    {
        public Call(NSkype.Connector.Connector connector, string id)
            : base(connector, id)
        {
        }

        public DateTime Timestamp
        {
            get { return DateTime.SpecifyKind(ParseUnixTimestamp(GetProperty("CALL", "TIMESTAMP")), DateTimeKind.Utc); }
        }
        public string PartnerDisplayName
        {
            get { return GetProperty("CALL", "PARTNER_DISPNAME"); }
        }
        public int Duration
        {
            // int.Parse throws on a reply that isn't a plain integer; it gets no fallback like the
            // enum and timestamp properties.
            get { return int.Parse(GetProperty("CALL", "DURATION")); }
        }
        public CallStatus Status
        {
            get { return ParseEnum(GetProperty("CALL", "STATUS"), CallStatus.Unknown); }
        }
        public CallType Type
        {
            get { return ParseEnum(GetProperty("CALL", "TYPE"), CallType.Unknown); }
        }
    }
}
