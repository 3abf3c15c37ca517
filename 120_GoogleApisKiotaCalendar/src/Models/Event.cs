using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace Google.Apis.Kiota.Calendar.Models {
    #pragma warning disable CS0618
    /// <summary>
    /// One event of the calendar service as read from and written to its JSON format. Every
    /// property is nullable, so "not sent" and "sent as false, zero or empty" can be told apart.
    /// JSON keys that have no property here are kept in AdditionalData, so they survive a read
    /// followed by a write.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Event : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Whether anyone can invite themselves to the event (currently works for Google+ events only). Optional. The default is False.</summary>
        public bool? AnyoneCanAddSelf { get; set; }
        /// <summary>File attachments for the event. In order to modify attachments the supportsAttachments request parameter should be set to true.There can be at most 25 attachments per event,</summary>
        public List<global::Google.Apis.Kiota.Calendar.Models.EventAttachment>? Attachments { get; set; }
        /// <summary>The attendees of the event. See the Events with attendees guide for more information on scheduling events with other calendar users. Service accounts need to use domain-wide delegation of authority to populate the attendee list.</summary>
        public List<global::Google.Apis.Kiota.Calendar.Models.EventAttendee>? Attendees { get; set; }
        /// <summary>Whether attendees may have been omitted from the event's representation. When retrieving an event, this may be due to a restriction specified by the maxAttendee query parameter. When updating an event, this can be used to only update the participant's response. Optional. The default is False.</summary>
        public bool? AttendeesOmitted { get; set; }
        /// <summary>Birthday or special event data. Used if eventType is "birthday".</summary>
        public EventBirthdayProperties? BirthdayProperties { get; set; }
        /// <summary>The color of the event. This is an ID referring to an entry in the event section of the colors definition (see the  colors endpoint). Optional.</summary>
        public string? ColorId { get; set; }
        /// <summary>The conference-related information, such as details of a Google Meet conference. To create new conference details, use the createRequest field. To persist your changes, remember to set the conferenceDataVersion request parameter to 1 for all event modification requests.</summary>
        public global::Google.Apis.Kiota.Calendar.Models.ConferenceData? ConferenceData { get; set; }
        /// <summary>Creation time of the event (as a RFC3339 timestamp). Read-only.</summary>
        public DateTimeOffset? Created { get; set; }
        /// <summary>The creator of the event. Read-only.</summary>
        public global::Google.Apis.Kiota.Calendar.Models.Event_creator? Creator { get; set; }
        /// <summary>Description of the event. Can contain HTML. Optional.</summary>
        public string? Description { get; set; }
        /// <summary>The (exclusive) end time of the event. For a recurring event, this is the end time of the first instance.</summary>
        public EventDateTime? End { get; set; }
        /// <summary>Whether the end time is actually unspecified. An end time is still provided for compatibility reasons, even if this attribute is set to True. The default is False. Read-Only</summary>
        public bool? EndTimeUnspecified { get; set; }
        /// <summary>ETag of the resource.</summary>
        public string? Etag { get; set; }
        /// <summary>Specific type of the event. Read-only. Possible values are: - "default" - A regular event or not further specified. - "birthday" - A special all-day event with an annual recurrence. - "focusTime" - A focus-time event. - "fromGmail" - An event from a Gmail message. Such events are read-only and cannot be modified. - "outOfOffice" - An out-of-office event. - "workingLocation" - A working location event.</summary>
        public string? EventType { get; set; }
        /// <summary>Extended properties of the event.</summary>
        public global::Google.Apis.Kiota.Calendar.Models.Event_extendedProperties? ExtendedProperties { get; set; }
        /// <summary>Focus Time event data. Used if eventType is focusTime.</summary>
        public EventFocusTimeProperties? FocusTimeProperties { get; set; }
        /// <summary>A gadget that extends this event.</summary>
        public global::Google.Apis.Kiota.Calendar.Models.Event_gadget? Gadget { get; set; }
        /// <summary>Whether attendees other than the organizer can invite others to the event. Optional. The default is True.</summary>
        public bool? GuestsCanInviteOthers { get; set; }
        /// <summary>Whether attendees other than the organizer can modify the event. Optional. The default is False.</summary>
        public bool? GuestsCanModify { get; set; }
        /// <summary>Whether attendees other than the organizer can see who the event's attendees are. Optional. The default is True.</summary>
        public bool? GuestsCanSeeOtherGuests { get; set; }
        /// <summary>An absolute link to the Google Hangout associated with this event. Read-only.</summary>
        public string? HangoutLink { get; set; }
        /// <summary>An absolute link to this event in the Google Calendar Web UI. Read-only.</summary>
        public string? HtmlLink { get; set; }
        /// <summary>Event unique identifier as defined in RFC5545. It is used to uniquely identify events accross calendaring systems and must be supplied when importing events via the import method. Note that the iCalUID and the id are not identical and only one of them should be supplied at event creation time. One difference in their semantics is that in recurring events, all occurrences of one event have different ids while they all share the same iCalUIDs. To retrieve an event using its iCalUID, call the events.list method using the iCalUID parameter. To retrieve an event using its id, call the events.get method.</summary>
        public string? ICalUID { get; set; }
        /// <summary>Opaque identifier of the event. When creating new single or recurring events, you can specify their IDs. Provided IDs must follow these rules: characters allowed in the ID are those used in base32hex encoding, i.e. lowercase letters a-v and digits 0-9, see section 3.1.2 in RFC2938 the length of the ID must be between 5 and 1024 characters the ID must be unique per calendar Due to the globally distributed nature of the system, we cannot guarantee that ID collisions will be detected at event creation time. To minimize the risk of collisions we recommend using an established UUID algorithm such as one described in RFC4122. If you do not specify an ID, it will be automatically generated by the server. Note that the icalUID and the id are not identical and only one of them should be supplied at event creation time. One difference in their semantics is that in recurring events, all occurrences of one event have different ids while they all share the same icalUIDs.</summary>
        public string? Id { get; set; }
        /// <summary>Type of the resource ("calendar#event").</summary>
        public string? Kind { get; set; }
        /// <summary>Geographic location of the event as free-form text. Optional.</summary>
        public string? Location { get; set; }
        /// <summary>Whether this is a locked event copy where no changes can be made to the main event fields "summary", "description", "location", "start", "end" or "recurrence". The default is False. Read-Only.</summary>
        public bool? Locked { get; set; }
        /// <summary>The organizer of the event. If the organizer is also an attendee, this is indicated with a separate entry in attendees with the organizer field set to True. To change the organizer, use the move operation. Read-only, except when importing an event.</summary>
        public global::Google.Apis.Kiota.Calendar.Models.Event_organizer? Organizer { get; set; }
        /// <summary>For an instance of a recurring event, this is the time at which this event would start according to the recurrence data in the recurring event identified by recurringEventId. It uniquely identifies the instance within the recurring event series even if the instance was moved to a different time. Immutable.</summary>
        public EventDateTime? OriginalStartTime { get; set; }
        /// <summary>Out of office event data. Used if eventType is outOfOffice.</summary>
        public EventOutOfOfficeProperties? OutOfOfficeProperties { get; set; }
        /// <summary>If set to True, Event propagation is disabled. Note that it is not the same thing as Private event visibility. Optional. Immutable. The default is False.</summary>
        public bool? PrivateCopy { get; set; }
        /// <summary>List of RRULE, EXRULE, RDATE and EXDATE lines for a recurring event, as specified in RFC5545. Note that DTSTART and DTEND lines are not allowed in this field; event start and end times are specified in the start and end fields. This field is omitted for single events or instances of recurring events.</summary>
        public List<string>? Recurrence { get; set; }
        /// <summary>For an instance of a recurring event, this is the id of the recurring event to which this instance belongs. Immutable.</summary>
        public string? RecurringEventId { get; set; }
        /// <summary>Information about the event's reminders for the authenticated user. Note that changing reminders does not also change the updated property of the enclosing event.</summary>
        public global::Google.Apis.Kiota.Calendar.Models.Event_reminders? Reminders { get; set; }
        /// <summary>Sequence number as per iCalendar.</summary>
        public int? Sequence { get; set; }
        /// <summary>Source from which the event was created. For example, a web page, an email message or any document identifiable by an URL with HTTP or HTTPS scheme. Can only be seen or modified by the creator of the event.</summary>
        public global::Google.Apis.Kiota.Calendar.Models.Event_source? Source { get; set; }
        /// <summary>The (inclusive) start time of the event. For a recurring event, this is the start time of the first instance.</summary>
        public EventDateTime? Start { get; set; }
        /// <summary>Status of the event. Optional. Possible values are: - "confirmed" - The event is confirmed. This is the default status. - "tentative" - The event is tentatively confirmed. - "cancelled" - The event is cancelled (deleted). The list method returns cancelled events only on incremental sync (when syncToken or updatedMin are specified) or if the showDeleted flag is set to true. The get method always returns them. A cancelled status represents two different states depending on the event type: - Cancelled exceptions of an uncancelled recurring event indicate that this instance should no longer be presented to the user. Clients should store these events for the lifetime of the parent recurring event. Cancelled exceptions are only guaranteed to have values for the id, recurringEventId and originalStartTime fields populated. The other fields might be empty. - All other cancelled events represent deleted events. Clients should remove their locally synced copies. Such cancelled events will eventually disappear, so do not rely on them being available indefinitely. Deleted events are only guaranteed to have the id field populated. On the organizer's calendar, cancelled events continue to expose event details (summary, location, etc.) so that they can be restored (undeleted). Similarly, the events to which the user was invited and that they manually removed continue to provide details. However, incremental sync requests with showDeleted set to false will not return these details. If an event changes its organizer (for example via the move operation) and the original organizer is not on the attendee list, it will leave behind a cancelled event where only the id field is guaranteed to be populated.</summary>
        public string? Status { get; set; }
        /// <summary>Title of the event.</summary>
        public string? Summary { get; set; }
        /// <summary>Whether the event blocks time on the calendar. Optional. Possible values are: - "opaque" - The event blocks time on the calendar. This is the default value. - "transparent" - The event does not block time on the calendar.</summary>
        public string? Transparency { get; set; }
        /// <summary>Last modification time of the event (as a RFC3339 timestamp). Read-only.</summary>
        public DateTimeOffset? Updated { get; set; }
        /// <summary>Visibility of the event. Optional. Possible values are: - "default" - Uses the default visibility for events on the calendar. This is the default value. - "public" - The event is public and event details are visible to all readers of the calendar. - "private" - The event is private and only event attendees may view event details. - "confidential" - The event is private. This value is provided for compatibility reasons.</summary>
        public string? Visibility { get; set; }
        /// <summary>The working location event data.</summary>
        public EventWorkingLocationProperties? WorkingLocationProperties { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.Event"/> and sets the default values.
        /// </summary>
        public Event() {
            // AdditionalData starts empty rather than null because Serialize passes it straight to
            // the writer. Replacing it with null breaks that assumption.
            AdditionalData = new Dictionary<string, object>();
            // These four defaults are written by Serialize like any other value. A new Event
            // therefore always sends eventType "default", kind "calendar#event", transparency
            // "opaque" and visibility "default" unless the caller changes them. Parsing only
            // overwrites keys present in the JSON, so a parsed event whose payload lacks
            // "transparency" still reports "opaque", not null. Set a property to null to stop it
            // being sent.
            EventType = "default";
            Kind = "calendar#event";
            Transparency = "opaque";
            Visibility = "default";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Event"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.Event CreateFromDiscriminatorValue(IParseNode parseNode) {
            // No discriminator is read here: the node is only checked for null and a plain Event
            // is always returned. A subtype of Event would therefore never be produced by parsing
            // through this factory.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.Event();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // A new dictionary is built on each call, and each lambda writes into this instance,
            // so the map must not be shared between objects. Keys are the exact JSON names and
            // must match the names used in Serialize, or a field would read but not write back, or
            // the reverse. A JSON key not listed here is not lost: it ends up in AdditionalData. A
            // key that appears twice in the payload runs its setter twice, and the last value
            // wins.
            return new Dictionary<string, Action<IParseNode>> {
                {"anyoneCanAddSelf", n => { AnyoneCanAddSelf = n.GetBoolValue(); } },
                {"attachments", n => { Attachments = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.EventAttachment>(global::Google.Apis.Kiota.Calendar.Models.EventAttachment.CreateFromDiscriminatorValue)?.AsList(); } },
                {"attendees", n => { Attendees = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.EventAttendee>(global::Google.Apis.Kiota.Calendar.Models.EventAttendee.CreateFromDiscriminatorValue)?.AsList(); } },
                {"attendeesOmitted", n => { AttendeesOmitted = n.GetBoolValue(); } },
                {"birthdayProperties", n => { BirthdayProperties = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.EventBirthdayProperties>(global::Google.Apis.Kiota.Calendar.Models.EventBirthdayProperties.CreateFromDiscriminatorValue); } },
                {"colorId", n => { ColorId = n.GetStringValue(); } },
                {"conferenceData", n => { ConferenceData = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceData>(global::Google.Apis.Kiota.Calendar.Models.ConferenceData.CreateFromDiscriminatorValue); } },
                {"created", n => { Created = n.GetDateTimeOffsetValue(); } },
                {"creator", n => { Creator = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_creator>(global::Google.Apis.Kiota.Calendar.Models.Event_creator.CreateFromDiscriminatorValue); } },
                {"description", n => { Description = n.GetStringValue(); } },
                {"end", n => { End = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.EventDateTime>(global::Google.Apis.Kiota.Calendar.Models.EventDateTime.CreateFromDiscriminatorValue); } },
                {"endTimeUnspecified", n => { EndTimeUnspecified = n.GetBoolValue(); } },
                {"etag", n => { Etag = n.GetStringValue(); } },
                {"eventType", n => { EventType = n.GetStringValue(); } },
                {"extendedProperties", n => { ExtendedProperties = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_extendedProperties>(global::Google.Apis.Kiota.Calendar.Models.Event_extendedProperties.CreateFromDiscriminatorValue); } },
                {"focusTimeProperties", n => { FocusTimeProperties = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.EventFocusTimeProperties>(global::Google.Apis.Kiota.Calendar.Models.EventFocusTimeProperties.CreateFromDiscriminatorValue); } },
                {"gadget", n => { Gadget = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_gadget>(global::Google.Apis.Kiota.Calendar.Models.Event_gadget.CreateFromDiscriminatorValue); } },
                {"guestsCanInviteOthers", n => { GuestsCanInviteOthers = n.GetBoolValue(); } },
                {"guestsCanModify", n => { GuestsCanModify = n.GetBoolValue(); } },
                {"guestsCanSeeOtherGuests", n => { GuestsCanSeeOtherGuests = n.GetBoolValue(); } },
                {"hangoutLink", n => { HangoutLink = n.GetStringValue(); } },
                {"htmlLink", n => { HtmlLink = n.GetStringValue(); } },
                {"iCalUID", n => { ICalUID = n.GetStringValue(); } },
                {"id", n => { Id = n.GetStringValue(); } },
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"location", n => { Location = n.GetStringValue(); } },
                {"locked", n => { Locked = n.GetBoolValue(); } },
                {"organizer", n => { Organizer = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_organizer>(global::Google.Apis.Kiota.Calendar.Models.Event_organizer.CreateFromDiscriminatorValue); } },
                {"originalStartTime", n => { OriginalStartTime = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.EventDateTime>(global::Google.Apis.Kiota.Calendar.Models.EventDateTime.CreateFromDiscriminatorValue); } },
                {"outOfOfficeProperties", n => { OutOfOfficeProperties = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.EventOutOfOfficeProperties>(global::Google.Apis.Kiota.Calendar.Models.EventOutOfOfficeProperties.CreateFromDiscriminatorValue); } },
                {"privateCopy", n => { PrivateCopy = n.GetBoolValue(); } },
                {"recurrence", n => { Recurrence = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                {"recurringEventId", n => { RecurringEventId = n.GetStringValue(); } },
                {"reminders", n => { Reminders = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_reminders>(global::Google.Apis.Kiota.Calendar.Models.Event_reminders.CreateFromDiscriminatorValue); } },
                {"sequence", n => { Sequence = n.GetIntValue(); } },
                {"source", n => { Source = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_source>(global::Google.Apis.Kiota.Calendar.Models.Event_source.CreateFromDiscriminatorValue); } },
                {"start", n => { Start = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.EventDateTime>(global::Google.Apis.Kiota.Calendar.Models.EventDateTime.CreateFromDiscriminatorValue); } },
                {"status", n => { Status = n.GetStringValue(); } },
                {"summary", n => { Summary = n.GetStringValue(); } },
                {"transparency", n => { Transparency = n.GetStringValue(); } },
                {"updated", n => { Updated = n.GetDateTimeOffsetValue(); } },
                {"visibility", n => { Visibility = n.GetStringValue(); } },
                {"workingLocationProperties", n => { WorkingLocationProperties = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.EventWorkingLocationProperties>(global::Google.Apis.Kiota.Calendar.Models.EventWorkingLocationProperties.CreateFromDiscriminatorValue); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // A null writer fails at once, before any field is written, so no partial output is
            // produced.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Fields are written in this fixed order, which matches the deserializer keys.
            // Nullable values are passed as they are, so whether an unset field is left out or
            // written as null is up to the writer, not this class.
            writer.WriteBoolValue("anyoneCanAddSelf", AnyoneCanAddSelf);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.EventAttachment>("attachments", Attachments);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.EventAttendee>("attendees", Attendees);
            writer.WriteBoolValue("attendeesOmitted", AttendeesOmitted);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.EventBirthdayProperties>("birthdayProperties", BirthdayProperties);
            writer.WriteStringValue("colorId", ColorId);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceData>("conferenceData", ConferenceData);
            // Read-only fields such as created, creator, etag, htmlLink, hangoutLink, locked and
            // updated are written whenever they hold a value. An Event that was parsed and then
            // sent back carries these values along with it.
            writer.WriteDateTimeOffsetValue("created", Created);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_creator>("creator", Creator);
            writer.WriteStringValue("description", Description);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.EventDateTime>("end", End);
            writer.WriteBoolValue("endTimeUnspecified", EndTimeUnspecified);
            writer.WriteStringValue("etag", Etag);
            // eventType, kind, transparency and visibility hold their constructor defaults unless
            // changed, so they are present in every write of a new Event.
            writer.WriteStringValue("eventType", EventType);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_extendedProperties>("extendedProperties", ExtendedProperties);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.EventFocusTimeProperties>("focusTimeProperties", FocusTimeProperties);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_gadget>("gadget", Gadget);
            writer.WriteBoolValue("guestsCanInviteOthers", GuestsCanInviteOthers);
            writer.WriteBoolValue("guestsCanModify", GuestsCanModify);
            writer.WriteBoolValue("guestsCanSeeOtherGuests", GuestsCanSeeOtherGuests);
            writer.WriteStringValue("hangoutLink", HangoutLink);
            writer.WriteStringValue("htmlLink", HtmlLink);
            writer.WriteStringValue("iCalUID", ICalUID);
            writer.WriteStringValue("id", Id);
            writer.WriteStringValue("kind", Kind);
            writer.WriteStringValue("location", Location);
            writer.WriteBoolValue("locked", Locked);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_organizer>("organizer", Organizer);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.EventDateTime>("originalStartTime", OriginalStartTime);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.EventOutOfOfficeProperties>("outOfOfficeProperties", OutOfOfficeProperties);
            writer.WriteBoolValue("privateCopy", PrivateCopy);
            // Recurrence lines are written as a plain string array, each entry one line. An empty
            // list is still passed to the writer, unlike null.
            writer.WriteCollectionOfPrimitiveValues<string>("recurrence", Recurrence);
            writer.WriteStringValue("recurringEventId", RecurringEventId);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_reminders>("reminders", Reminders);
            writer.WriteIntValue("sequence", Sequence);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_source>("source", Source);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.EventDateTime>("start", Start);
            writer.WriteStringValue("status", Status);
            writer.WriteStringValue("summary", Summary);
            writer.WriteStringValue("transparency", Transparency);
            writer.WriteDateTimeOffsetValue("updated", Updated);
            writer.WriteStringValue("visibility", Visibility);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.EventWorkingLocationProperties>("workingLocationProperties", WorkingLocationProperties);
            // Unknown keys are written last, after all known fields. If AdditionalData holds a key
            // with the same name as a property, that key is written a second time.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
    #pragma warning restore CS0618
}
