#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace Google.Apis.Kiota.Calendar.Models
{
    /// <summary>
    /// Model for a single calendar resource. Properties map one to one onto JSON fields, and any
    /// field not listed here is kept in AdditionalData so it survives being read and written again.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Calendar : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Conferencing properties for this calendar, for example what types of conferences are allowed.</summary>
        public ConferenceProperties ConferenceProperties { get; set; }
#nullable enable
        /// <summary>Description of the calendar. Optional. Read/write.</summary>
        public string? Description { get; set; }
#nullable restore
#nullable enable
        /// <summary>ETag of the resource.</summary>
        public string? Etag { get; set; }
#nullable restore
#nullable enable
        /// <summary>Identifier of the calendar. To retrieve IDs call the calendarList.list() method.</summary>
        public string? Id { get; set; }
#nullable restore
#nullable enable
        /// <summary>Type of the resource ("calendar#calendar").</summary>
        public string? Kind { get; set; }
#nullable restore
#nullable enable
        /// <summary>Geographic location of the calendar as free-form text. Optional. Read/write.</summary>
        public string? Location { get; set; }
#nullable restore
#nullable enable
        /// <summary>Title of the calendar. Read/write.</summary>
        public string? Summary { get; set; }
#nullable restore
#nullable enable
        /// <summary>The time zone of the calendar. Optional. Read/write. Formatted as an IANA Time Zone Database name, e.g. "Europe/Zurich".</summary>
        public string? TimeZone { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.Calendar"/> and sets the default values.
        /// </summary>
        public Calendar()
        {
            // AdditionalData starts as an empty dictionary rather than null, so
            // WriteAdditionalData and callers can use it without a null check.
            AdditionalData = new Dictionary<string, object>();
            // Kind defaults to the resource type, so a new instance serializes with it. A "kind"
            // field in the payload overwrites it during parsing, even with a different value.
            Kind = "calendar#calendar";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Calendar"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.Calendar CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The node is only null-checked here. No discriminator is read, so this always yields
            // a plain Calendar and never a subtype.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            // A fresh instance already carries the default Kind, and parsing replaces it only when
            // the payload has a "kind" field.
            return new global::Google.Apis.Kiota.Calendar.Models.Calendar();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Keys must match the JSON field names exactly, including case. A field whose key is
            // missing here lands in AdditionalData instead of a property.
            return new Dictionary<string, Action<IParseNode>>
            {
                { "conferenceProperties", n => { ConferenceProperties = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceProperties>(global::Google.Apis.Kiota.Calendar.Models.ConferenceProperties.CreateFromDiscriminatorValue); } },
                { "description", n => { Description = n.GetStringValue(); } },
                { "etag", n => { Etag = n.GetStringValue(); } },
                { "id", n => { Id = n.GetStringValue(); } },
                { "kind", n => { Kind = n.GetStringValue(); } },
                { "location", n => { Location = n.GetStringValue(); } },
                { "summary", n => { Summary = n.GetStringValue(); } },
                { "timeZone", n => { TimeZone = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // The nested object is written through its own Serialize method, so its unknown fields
            // are written too.
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceProperties>("conferenceProperties", ConferenceProperties);
            writer.WriteStringValue("description", Description);
            writer.WriteStringValue("etag", Etag);
            writer.WriteStringValue("id", Id);
            writer.WriteStringValue("kind", Kind);
            writer.WriteStringValue("location", Location);
            writer.WriteStringValue("summary", Summary);
            writer.WriteStringValue("timeZone", TimeZone);
            // Unknown fields are written last and are not checked against the named fields above.
            // A duplicate key would be written twice.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
