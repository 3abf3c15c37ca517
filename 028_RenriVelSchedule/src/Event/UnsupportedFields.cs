/*
 * Event bit flags, one power of two per member, on a ulong base that leaves room for 64 bits.
 * System.Text.Json writes them as names; for example, 5 becomes "Attachments, Reminder".
 */
using System;
using System.Text.Json.Serialization;


namespace RenriVel.Schedule.Event {
    [Flags]
    [JsonConverter(typeof(JsonStringEnumConverter<UnsupportedFields>))]
    public enum UnsupportedFields : ulong {
        None = 0,
        Attachments = 1,
        PrivateEvent = 2,
        Reminder = 4,
        InsertImage = 8,
        AttachmentsReadOnly = 16,
        Attendees = 32,
        Category = 64,
        OverridesCrossingNearbyOccurrences = 128,
        Status = 256,
        RelatedTo = 512,
    }
}
