#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using Google.Apis.Kiota.Calendar.Models;
namespace Google.Apis.Kiota.Calendar.Models {
    [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public partial class Event_reminders : IAdditionalDataHolder, IParsable 
    #pragma warning restore CS1591
    {
        /// <summary>Additional data that is not already defined.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>If the event doesn't use the default reminders, this lists the reminders specific to the event, or,
        /// if not set, indicates that no reminders are set for this event. The maximum number of override reminders is 5.</summary>
        public List<EventReminder>? Overrides { get; set; }
        /// <summary>Whether the default reminders of the calendar apply to the event.</summary>
        public bool? UseDefault { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="Event_reminders"/> and sets the default values.
        /// </summary>
        public Event_reminders() {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="Event_reminders"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static new Event_reminders CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new Event_reminders();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            return new Dictionary<string, Action<IParseNode>> {
                {"overrides", n => { Overrides = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.EventReminder>(global::Google.Apis.Kiota.Calendar.Models.EventReminder.CreateFromDiscriminatorValue)?.AsList(); } },
                {"useDefault", n => { UseDefault = n.GetBoolValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.EventReminder>("overrides", Overrides);
            writer.WriteBoolValue("useDefault", UseDefault);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
