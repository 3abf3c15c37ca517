using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Calendar.Models {
    #pragma warning disable CS0618
    /// <summary>
    /// One attendee of an event. All flags and counts are nullable, so an unset value differs from
    /// false or zero and is passed to the writer as null rather than as a default. A new instance
    /// writes only what the caller sets, plus unknown keys kept from parsing.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class EventAttendee : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Number of additional guests. Optional. The default is 0.</summary>
        public int? AdditionalGuests { get; set; }
        /// <summary>The attendee's response comment. Optional.</summary>
        public string? Comment { get; set; }
        /// <summary>The attendee's name, if available. Optional.</summary>
        public string? DisplayName { get; set; }
        /// <summary>The attendee's email address, if available. This field must be present when adding an attendee. It must be a valid email address as per RFC5322. Required when adding an attendee.</summary>
        public string? Email { get; set; }
        /// <summary>The attendee's Profile ID, if available.</summary>
        public string? Id { get; set; }
        /// <summary>Whether this is an optional attendee. Optional. The default is False.</summary>
        public bool? Optional { get; set; }
        /// <summary>Whether the attendee is the organizer of the event. Read-only. The default is False.</summary>
        public bool? Organizer { get; set; }
        /// <summary>Whether the attendee is a resource. Read-only. The default is False.</summary>
        public bool? Resource { get; set; }
        /// <summary>The attendee's response status. Possible values are: - "needsAction" - The attendee has not responded to the invitation (recommended for new events). - "declined" - The attendee has declined the invitation. - "tentative" - The attendee has tentatively accepted the invitation. - "accepted" - The attendee has accepted the invitation.</summary>
        public string? ResponseStatus { get; set; }
        /// <summary>Whether this entry represents the calendar on which this copy of the event appears. Read-only. The default is False.</summary>
        public bool? Self { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.EventAttendee"/> and sets the default values.
        /// </summary>
        public EventAttendee() {
            // Only AdditionalData is initialised. Serialize relies on it being non-null.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.EventAttendee"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.EventAttendee CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Always returns a plain EventAttendee after the null check. No discriminator is
            // inspected.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.EventAttendee();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // A new map is built per call, each entry setting this instance. The keys must match
            // those in Serialize exactly. "organizer" here is a bool on the attendee, not the
            // organizer object used on Event, and "id" is the attendee's own identifier. Keys not
            // listed here land in AdditionalData.
            return new Dictionary<string, Action<IParseNode>> {
                {"additionalGuests", n => { AdditionalGuests = n.GetIntValue(); } },
                {"comment", n => { Comment = n.GetStringValue(); } },
                {"displayName", n => { DisplayName = n.GetStringValue(); } },
                {"email", n => { Email = n.GetStringValue(); } },
                {"id", n => { Id = n.GetStringValue(); } },
                {"optional", n => { Optional = n.GetBoolValue(); } },
                {"organizer", n => { Organizer = n.GetBoolValue(); } },
                {"resource", n => { Resource = n.GetBoolValue(); } },
                {"responseStatus", n => { ResponseStatus = n.GetStringValue(); } },
                {"self", n => { Self = n.GetBoolValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // A null writer throws before any output is produced.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // additionalGuests stays null unless set, so it is not sent as 0 by this class; any
            // zero default is the service's.
            writer.WriteIntValue("additionalGuests", AdditionalGuests);
            writer.WriteStringValue("comment", Comment);
            writer.WriteStringValue("displayName", DisplayName);
            writer.WriteStringValue("email", Email);
            writer.WriteStringValue("id", Id);
            writer.WriteBoolValue("optional", Optional);
            // organizer, resource and self are written whenever they hold a value, so an attendee
            // copied from a parsed event carries them back.
            writer.WriteBoolValue("organizer", Organizer);
            writer.WriteBoolValue("resource", Resource);
            writer.WriteStringValue("responseStatus", ResponseStatus);
            writer.WriteBoolValue("self", Self);
            // Unknown keys are written last. A key in AdditionalData that matches a known field
            // name would be written twice.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
    #pragma warning restore CS0618
}
