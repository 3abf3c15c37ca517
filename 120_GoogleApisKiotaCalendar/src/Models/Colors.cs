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
    /// Color palettes for calendars and events, plus the time the palette was last changed.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Colors : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable enable
        /// <summary>A global palette of calendar colors, mapping from the color ID to its definition. A calendarListEntry resource refers to one of these color IDs in its colorId field. Read-only.</summary>
        public Colors_calendar? Calendar { get; set; }
#nullable restore
#nullable enable
        /// <summary>A global palette of event colors, mapping from the color ID to its definition. An event resource may refer to one of these color IDs in its colorId field. Read-only.</summary>
        public Colors_event? Event { get; set; }
#nullable restore
#nullable enable
        /// <summary>Type of the resource ("calendar#colors").</summary>
        public string? Kind { get; set; }
#nullable restore
#nullable enable
        /// <summary>Last modification time of the color palette (as a RFC3339 timestamp). Read-only.</summary>
        public DateTimeOffset? Updated { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.Colors"/> and sets the default values.
        /// </summary>
        public Colors()
        {
            // Starts empty so unknown palette fields can be stored.
            AdditionalData = new Dictionary<string, object>();
            // Kind is preset to the colors resource type, and a parsed "kind" replaces it.
            Kind = "calendar#colors";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Colors"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.Colors CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // A null node is rejected. Otherwise the result is always a plain Colors instance.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.Colors();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // The calendar and event palettes are parsed as separate nested objects, each with its
            // own factory.
            return new Dictionary<string, Action<IParseNode>>
            {
                { "calendar", n => { Calendar = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.Colors_calendar>(global::Google.Apis.Kiota.Calendar.Models.Colors_calendar.CreateFromDiscriminatorValue); } },
                { "event", n => { Event = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.Colors_event>(global::Google.Apis.Kiota.Calendar.Models.Colors_event.CreateFromDiscriminatorValue); } },
                { "kind", n => { Kind = n.GetStringValue(); } },
                { "updated", n => { Updated = n.GetDateTimeOffsetValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.Colors_calendar>("calendar", Calendar);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.Colors_event>("event", Event);
            writer.WriteStringValue("kind", Kind);
            // Updated is written back from the DateTimeOffset value, not from the original text.
            writer.WriteDateTimeOffsetValue("updated", Updated);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
