using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Calendar.Models {
    // The add-on's free-form key-value map; with no typed fields, every pair is held in
    // AdditionalData.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class ConferenceParametersAddOnParameters_parameters : global::Microsoft.Kiota.Abstractions.Serialization.IAdditionalDataHolder, global::Microsoft.Kiota.Abstractions.Serialization.IParsable 
    #pragma warning restore CS1591
    {
        /// <summary>
        /// Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.
        /// </summary>
        public IDictionary<string, object?> AdditionalData { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.ConferenceParametersAddOnParameters_parameters"/> and sets the default values.
        /// </summary>
        public ConferenceParametersAddOnParameters_parameters()
        {
            // Holds the add-on pairs themselves, so an empty dictionary means the add-on sent
            // none.
            AdditionalData = new Dictionary<string, object?>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.ConferenceParametersAddOnParameters_parameters"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.ConferenceParametersAddOnParameters_parameters CreateFromDiscriminatorValue(global::Microsoft.Kiota.Abstractions.Serialization.IParseNode parseNode)
        {
            // Always yields this type after the null check; the node's content is not used here.
            _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.ConferenceParametersAddOnParameters_parameters();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>> GetFieldDeserializers()
        {
            // Empty so that every key the add-on supplies is kept verbatim in AdditionalData.
            return new Dictionary<string, Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>>
            {
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
        {
            // Null writer throws before any output.
            _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
            // Writes the add-on pairs back with the names and values they were read with.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
