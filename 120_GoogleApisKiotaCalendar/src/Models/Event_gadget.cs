#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using Google.Apis.Kiota.Calendar.Models;
namespace Google.Apis.Kiota.Calendar.Models {
    [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public partial class Event_gadget : IAdditionalDataHolder, IParsable 
    #pragma warning restore CS1591
    {
        /// <summary>Additional data that is not already defined.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The gadget's display mode. Deprecated. Possible values are:  
        /// - &quot;icon&quot; - The gadget displays next to the event's title in the calendar view. 
        /// - &quot;chip&quot; - The gadget displays when the event is clicked.</summary>
        public string? Display { get; set; }
        /// <summary>The gadget's height in pixels. The height must be an integer greater than 0. Optional. Deprecated.</summary>
        public int? Height { get; set; }
        /// <summary>The gadget's icon URL. The URL scheme must be HTTPS. Deprecated.</summary>
        public string? IconLink { get; set; }
        /// <summary>The gadget's URL. The URL scheme must be HTTPS. Deprecated.</summary>
        public string? Link { get; set; }
        /// <summary>Preferences.</summary>
        public Event_gadget_preferences? Preferences { get; set; }
        /// <summary>The gadget's title. Deprecated.</summary>
        public string? Title { get; set; }
        /// <summary>The gadget's type. Deprecated.</summary>
        public string? Type { get; set; }
        /// <summary>The gadget's width in pixels. The width must be an integer greater than 0. Optional. Deprecated.</summary>
        public int? Width { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="Event_gadget"/> and sets the default values.
        /// </summary>
        public Event_gadget() {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="Event_gadget"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static new Event_gadget CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new Event_gadget();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            return new Dictionary<string, Action<IParseNode>> {
                {"display", n => { Display = n.GetStringValue(); } },
                {"height", n => { Height = n.GetIntValue(); } },
                {"iconLink", n => { IconLink = n.GetStringValue(); } },
                {"link", n => { Link = n.GetStringValue(); } },
                {"preferences", n => { Preferences = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_gadget_preferences>(global::Google.Apis.Kiota.Calendar.Models.Event_gadget_preferences.CreateFromDiscriminatorValue); } },
                {"title", n => { Title = n.GetStringValue(); } },
                {"type", n => { Type = n.GetStringValue(); } },
                {"width", n => { Width = n.GetIntValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("display", Display);
            writer.WriteIntValue("height", Height);
            writer.WriteStringValue("iconLink", IconLink);
            writer.WriteStringValue("link", Link);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_gadget_preferences>("preferences", Preferences);
            writer.WriteStringValue("title", Title);
            writer.WriteStringValue("type", Type);
            writer.WriteIntValue("width", Width);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
