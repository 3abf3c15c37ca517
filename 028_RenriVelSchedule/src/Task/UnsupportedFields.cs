/*
 * Task bit flags on an int base, each a power of two, which System.Text.Json serializes as member
 * names. For example, 6 is written "Category, Start". This enum shares its name with the Event
 * enum but has a different namespace and different values.
 */
using System;
using System.Text.Json.Serialization;


namespace RenriVel.Schedule.Task {
    [Flags]
    [JsonConverter(typeof(JsonStringEnumConverter<UnsupportedFields>))]
    public enum UnsupportedFields {
        None = 0,
        Location = 1,
        Category = 2,
        Start = 4,
        Recurrence = 8,
        Reminder = 16,
        Attendees = 32,
        Attachments = 64,
        PrivateTask = 128,
        Completed = 256,
        InsertImage = 512,
        RequireDueDateWithStartDate = 1024,
        RecurrenceEndOptions = 2048,
        Organizer = 4096,
        Status = 8192,
    }
}
