#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using Google.Apis.Kiota.Calendar.Models;
namespace Google.Apis.Kiota.Calendar.Models {
    [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public partial class Event_extendedProperties : IAdditionalDataHolder, IParsable 
    #pragma warning restore CS1591
    {
        /// <summary>Additional data that is not already defined.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Properties that are private to the copy of the event that appears on this calendar.</summary>
        public Event_extendedProperties_private? Private { get; set; }
        /// <summary>Properties that are shared between copies of the event on other attendees' calendars.</summary>
        public Event_extendedProperties_shared? Shared { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="Event_extendedProperties"/> and sets the default values.
        /// </summary>
        public Event_extendedProperties() {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="Event_extendedProperties"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static new Event_extendedProperties CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new Event_extendedProperties();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            return new Dictionary<string, Action<IParseNode>> {
                {"private", n => { Private = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_extendedProperties_private>(global::Google.Apis.Kiota.Calendar.Models.Event_extendedProperties_private.CreateFromDiscriminatorValue); } },
                {"shared", n => { Shared = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_extendedProperties_shared>(global::Google.Apis.Kiota.Calendar.Models.Event_extendedProperties_shared.CreateFromDiscriminatorValue); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_extendedProperties_private>("private", Private);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.Event_extendedProperties_shared>("shared", Shared);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
