#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using Google.Apis.Kiota.Calendar.Models;
namespace Google.Apis.Kiota.Calendar.Models {
    [System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public partial class Event_organizer : IAdditionalDataHolder, IParsable 
    #pragma warning restore CS1591
    {
        /// <summary>Additional data that is not already defined.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The organizer's name, if available.</summary>
        public string? DisplayName { get; set; }
        /// <summary>The organizer's email address, if available. It must be a valid email address as per RFC5322.</summary>
        public string? Email { get; set; }
        /// <summary>The organizer's profile ID, if available.</summary>
        public string? Id { get; set; }
        /// <summary>Whether the organizer corresponds to the calendar on which this copy of the event appears. Read-only.
        /// The default is False.</summary>
        public bool? Self { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="Event_organizer"/> and sets the default values.
        /// </summary>
        public Event_organizer() {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="Event_organizer"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static new Event_organizer CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new Event_organizer();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            return new Dictionary<string, Action<IParseNode>> {
                {"displayName", n => { DisplayName = n.GetStringValue(); } },
                {"email", n => { Email = n.GetStringValue(); } },
                {"id", n => { Id = n.GetStringValue(); } },
                {"self", n => { Self = n.GetBoolValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("displayName", DisplayName);
            writer.WriteStringValue("email", Email);
            writer.WriteStringValue("id", Id);
            writer.WriteBoolValue("self", Self);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
