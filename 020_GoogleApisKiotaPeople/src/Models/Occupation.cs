#pragma warning disable CS0618
using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// A person&apos;s occupation.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class Occupation : IAdditionalDataHolder, IParsable {
    #pragma warning restore CS1591
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// Metadata about a field.
        /// </summary>
        public Google.Apis.Kiota.People.Models.FieldMetadata Metadata { get; set; }
        /// <summary>The occupation; for example, `carpenter`.</summary>
        public string Value { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.Occupation"/> and sets the default values.
        /// </summary>
        public Occupation() {
            // The dictionary is created up front so unmodelled occupation fields are kept and can
            // be written back.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.Occupation"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.Occupation CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Only a null node is rejected; with no subtypes, a new Occupation is always returned.
            if(parseNode == null) throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.Occupation();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // A key not listed here, or spelled differently, is stored in AdditionalData instead
            // of in a typed property.
            return new Dictionary<string, Action<IParseNode>> {
                {"metadata", n => { Metadata = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>(global::Google.Apis.Kiota.People.Models.FieldMetadata.CreateFromDiscriminatorValue); } },
                {"value", n => { Value = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Output order does not matter to JSON readers, but AdditionalData must come after the
            // typed fields so both are present.
            if(writer == null) throw new global::System.ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>("metadata", Metadata);
            writer.WriteStringValue("value", Value);
            // Writing the stored extra fields keeps data the model does not describe when the
            // object is sent back.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
