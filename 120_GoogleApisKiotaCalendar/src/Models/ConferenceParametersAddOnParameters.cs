using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Calendar.Models {
    // Middle layer of the add-on settings; the actual key-value pairs live one level deeper.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class ConferenceParametersAddOnParameters : global::Microsoft.Kiota.Abstractions.Serialization.IAdditionalDataHolder, global::Microsoft.Kiota.Abstractions.Serialization.IParsable 
    #pragma warning restore CS1591
    {
        /// <summary>
        /// Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.
        /// </summary>
        public IDictionary<string, object?> AdditionalData { get; set; }
#nullable enable
        /// <summary>
        /// The map of add-on-specific key-value pairs.
        /// </summary>
        public ConferenceParametersAddOnParameters_parameters? Parameters { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.ConferenceParametersAddOnParameters"/> and sets the default values.
        /// </summary>
        public ConferenceParametersAddOnParameters()
        {
            // Non-null from construction so unknown fields can be collected during parsing.
            AdditionalData = new Dictionary<string, object?>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.ConferenceParametersAddOnParameters"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.ConferenceParametersAddOnParameters CreateFromDiscriminatorValue(global::Microsoft.Kiota.Abstractions.Serialization.IParseNode parseNode)
        {
            // Returns this exact type; the node is checked for null and otherwise ignored.
            _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.ConferenceParametersAddOnParameters();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>> GetFieldDeserializers()
        {
            // Reads the nested "parameters" object through its own factory; anything else goes to
            // AdditionalData.
            return new Dictionary<string, Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>>
            {
                {"parameters", n => { Parameters = n.GetObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceParametersAddOnParameters_parameters>(global::Google.Apis.Kiota.Calendar.Models.ConferenceParametersAddOnParameters_parameters.CreateFromDiscriminatorValue); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
        {
            // Null writer is rejected up front.
            _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
            // A null Parameters skips the property instead of writing an empty object.
            writer.WriteObjectValue<global::Google.Apis.Kiota.Calendar.Models.ConferenceParametersAddOnParameters_parameters>("parameters", Parameters);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
