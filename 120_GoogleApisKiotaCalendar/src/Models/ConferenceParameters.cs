using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Calendar.Models {
    // Wrapper around add-on specific settings; its only typed member nests another object.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class ConferenceParameters : global::Microsoft.Kiota.Abstractions.Serialization.IAdditionalDataHolder, global::Microsoft.Kiota.Abstractions.Serialization.IParsable 
    #pragma warning restore CS1591
    {
        /// <summary>
        /// Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.
        /// </summary>
        public IDictionary<string, object?> AdditionalData { get; set; }
#nullable enable
        /// <summary>
        /// Additional add-on specific data.
        /// </summary>
        public ConferenceParametersAddOnParameters? AddOnParameters { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.ConferenceParameters"/> and sets the default values.
        /// </summary>
        public ConferenceParameters()
        {
            // Initialised so round-tripping unknown fields never hits a null dictionary.
            AdditionalData = new Dictionary<string, object?>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.ConferenceParameters"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.ConferenceParameters CreateFromDiscriminatorValue(global::Microsoft.Kiota.Abstractions.Serialization.IParseNode parseNode)
        {
            // No subtype selection takes place; the check only rejects a null node.
            _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.ConferenceParameters();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>> GetFieldDeserializers()
        {
            // Only "addOnParameters" is mapped; any other property of this object goes to
            // AdditionalData.
            return new Dictionary<string, Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>>
            {
                {"addOnParameters", n => { AddOnParameters = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceParametersAddOnParameters>(global::Google.Apis.Kiota.Calendar.Models.ConferenceParametersAddOnParameters.CreateFromDiscriminatorValue); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
        {
            // Rejects a null writer before anything is written.
            _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
            // Null AddOnParameters leaves the property out of the output.
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceParametersAddOnParameters>("addOnParameters", AddOnParameters);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
