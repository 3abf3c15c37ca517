#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
namespace Google.Apis.Kiota.Calendar.Models
{
    /// <summary>
    /// Model for one calendar as it appears on the user's list, with per-user settings such as
    /// colors, reminders and notifications.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class CalendarListEntry : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable enable
        /// <summary>The effective access role that the authenticated user has on the calendar. Read-only. Possible values are: - "freeBusyReader" - Provides read access to free/busy information. - "reader" - Provides read access to the calendar. Private events will appear to users with reader access, but event details will be hidden. - "writer" - Provides read and write access to the calendar. Private events will appear to users with writer access, and event details will be visible. - "owner" - Provides ownership of the calendar. This role has all of the permissions of the writer role with the additional ability to see and manipulate ACLs.</summary>
        public string? AccessRole { get; set; }
#nullable restore
#nullable enable
        /// <summary>The main color of the calendar in the format "#ffffff". This property supersedes the index-based colorId property. To set or change this property, both backgroundColor and foregroundColor need to be set as a pair with matching color values as described in the colors resource. When both properties are set, the colorId property is populated based on the provided colors. If only one of the two properties is set, an invalid argument error is returned.</summary>
        public string? BackgroundColor { get; set; }
#nullable restore
#nullable enable
        /// <summary>The color of the calendar. This is an ID referring to an entry in the calendar section of the colors definition (see the colors endpoint). Optional.</summary>
        public string? ColorId { get; set; }
#nullable restore
        /// <summary>Conferencing properties for this calendar, for example what types of conferences are allowed.</summary>
        public ConferenceProperties ConferenceProperties { get; set; }
#nullable enable
        /// <summary>The default reminders that the authenticated user has for this calendar.</summary>
        public List<global::Google.Apis.Kiota.Calendar.Models.EventReminder>? DefaultReminders { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether this calendar list entry has been deleted from the calendar list. Read-only. Optional. The default is False.</summary>
        public bool? Deleted { get; set; }
#nullable restore
#nullable enable
        /// <summary>Description of the calendar. Optional.</summary>
        public string? Description { get; set; }
#nullable restore
#nullable enable
        /// <summary>ETag of the resource.</summary>
        public string? Etag { get; set; }
#nullable restore
#nullable enable
        /// <summary>The foreground color of the calendar in the format "#ffffff". This property supersedes the index-based colorId property. To set or change this property, both backgroundColor and foregroundColor need to be set as a pair with matching color values as described in the colors resource. When both properties are set, the colorId property is populated based on the provided colors. If only one of the two properties is set, an invalid argument error is returned.</summary>
        public string? ForegroundColor { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the calendar has been hidden from the list. Optional. The default is False.</summary>
        public bool? Hidden { get; set; }
#nullable restore
#nullable enable
        /// <summary>Identifier of the calendar.</summary>
        public string? Id { get; set; }
#nullable restore
#nullable enable
        /// <summary>Type of the resource ("calendar#calendarListEntry").</summary>
        public string? Kind { get; set; }
#nullable restore
#nullable enable
        /// <summary>Geographic location of the calendar as free-form text. Optional.</summary>
        public string? Location { get; set; }
#nullable restore
        /// <summary>The notifications that the authenticated user is receiving for this calendar.</summary>
        public CalendarListEntry_notificationSettings? NotificationSettings { get; set; }
#nullable enable
        /// <summary>Whether the calendar is the primary calendar of the authenticated user. Read-only. Optional. The default is False.</summary>
        public bool? Primary { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the calendar content shows up in the calendar UI. Optional. The default is False.</summary>
        public bool? Selected { get; set; }
#nullable restore
#nullable enable
        /// <summary>Title of the calendar. Read-only.</summary>
        public string? Summary { get; set; }
#nullable restore
#nullable enable
        /// <summary>The summary that the authenticated user has set for this calendar. Optional.</summary>
        public string? SummaryOverride { get; set; }
#nullable restore
#nullable enable
        /// <summary>The time zone of the calendar. Read-only.</summary>
        public string? TimeZone { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.CalendarListEntry"/> and sets the default values.
        /// </summary>
        public CalendarListEntry()
        {
            // AdditionalData is never null after construction, so unknown entry fields can always
            // be stored.
            AdditionalData = new Dictionary<string, object>();
            // Kind is preset to the entry resource type, so a hand-built entry sends it without
            // the caller setting it.
            Kind = "calendar#calendarListEntry";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.CalendarListEntry"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.CalendarListEntry CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // A null node throws ArgumentNullException. Otherwise a new entry is returned without
            // any type dispatch.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.CalendarListEntry();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Every field listed in the properties above has a key here. A field added to the
            // class without a key would never be filled by parsing.
            return new Dictionary<string, Action<IParseNode>>
            {
                { "accessRole", n => { AccessRole = n.GetStringValue(); } },
                { "backgroundColor", n => { BackgroundColor = n.GetStringValue(); } },
                { "colorId", n => { ColorId = n.GetStringValue(); } },
                { "conferenceProperties", n => { ConferenceProperties = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceProperties>(global::Google.Apis.Kiota.Calendar.Models.ConferenceProperties.CreateFromDiscriminatorValue); } },
                { "defaultReminders", n => { DefaultReminders = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.EventReminder>(global::Google.Apis.Kiota.Calendar.Models.EventReminder.CreateFromDiscriminatorValue)?.AsList(); } },
                { "deleted", n => { Deleted = n.GetBoolValue(); } },
                { "description", n => { Description = n.GetStringValue(); } },
                { "etag", n => { Etag = n.GetStringValue(); } },
                { "foregroundColor", n => { ForegroundColor = n.GetStringValue(); } },
                { "hidden", n => { Hidden = n.GetBoolValue(); } },
                { "id", n => { Id = n.GetStringValue(); } },
                { "kind", n => { Kind = n.GetStringValue(); } },
                { "location", n => { Location = n.GetStringValue(); } },
                { "notificationSettings", n => { NotificationSettings = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.CalendarListEntry_notificationSettings>(global::Google.Apis.Kiota.Calendar.Models.CalendarListEntry_notificationSettings.CreateFromDiscriminatorValue); } },
                { "primary", n => { Primary = n.GetBoolValue(); } },
                { "selected", n => { Selected = n.GetBoolValue(); } },
                { "summary", n => { Summary = n.GetStringValue(); } },
                { "summaryOverride", n => { SummaryOverride = n.GetStringValue(); } },
                { "timeZone", n => { TimeZone = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // Fields are written in the same order as the deserializer keys. This keeps the two
            // lists easy to compare when a field is added.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("accessRole", AccessRole);
            // The background and foreground colors are written as independent values here. Nothing
            // in this class checks that both are set as a pair.
            writer.WriteStringValue("backgroundColor", BackgroundColor);
            writer.WriteStringValue("colorId", ColorId);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceProperties>("conferenceProperties", ConferenceProperties);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.EventReminder>("defaultReminders", DefaultReminders);
            // Deleted and Primary are written back whenever they are set, even though they are
            // documented as read-only.
            writer.WriteBoolValue("deleted", Deleted);
            writer.WriteStringValue("description", Description);
            writer.WriteStringValue("etag", Etag);
            writer.WriteStringValue("foregroundColor", ForegroundColor);
            writer.WriteBoolValue("hidden", Hidden);
            writer.WriteStringValue("id", Id);
            writer.WriteStringValue("kind", Kind);
            writer.WriteStringValue("location", Location);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.CalendarListEntry_notificationSettings>("notificationSettings", NotificationSettings);
            writer.WriteBoolValue("primary", Primary);
            writer.WriteBoolValue("selected", Selected);
            writer.WriteStringValue("summary", Summary);
            writer.WriteStringValue("summaryOverride", SummaryOverride);
            writer.WriteStringValue("timeZone", TimeZone);
            // Unknown fields go last, after every named field.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
