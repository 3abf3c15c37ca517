using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Calendar.Models {
    // Describes which conference solution types a calendar permits.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class ConferenceProperties : global::Microsoft.Kiota.Abstractions.Serialization.IAdditionalDataHolder, global::Microsoft.Kiota.Abstractions.Serialization.IParsable 
    #pragma warning restore CS1591
    {
        /// <summary>
        /// Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.
        /// </summary>
        public IDictionary<string, object?> AdditionalData { get; set; }
#nullable enable
        /// <summary>
        /// The types of conference solutions that are supported for this calendar. The possible values are:
        /// - "eventHangout"
        /// - "eventNamedHangout"
        /// - "hangoutsMeet"
        /// Optional.
        /// </summary>
        public List<string>? AllowedConferenceSolutionTypes { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.ConferenceProperties"/> and sets the default values.
        /// </summary>
        public ConferenceProperties()
        {
            // Starts empty so unmapped server properties can be collected.
            AdditionalData = new Dictionary<string, object?>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.ConferenceProperties"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.ConferenceProperties CreateFromDiscriminatorValue(global::Microsoft.Kiota.Abstractions.Serialization.IParseNode parseNode)
        {
            // No discriminator lookup; only a null node is rejected.
            _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.ConferenceProperties();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>> GetFieldDeserializers()
        {
            // The types list is read as plain strings and is null, not empty, when the property is
            // missing.
            return new Dictionary<string, Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>>
            {
                {"allowedConferenceSolutionTypes", n => { AllowedConferenceSolutionTypes = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
        {
            // Fails fast on a null writer.
            _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
            // Values are written as given; nothing checks them against the listed solution types.
            writer.WriteCollectionOfPrimitiveValues<string>("allowedConferenceSolutionTypes", AllowedConferenceSolutionTypes);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
