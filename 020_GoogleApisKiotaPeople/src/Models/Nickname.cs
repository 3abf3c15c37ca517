#pragma warning disable CS0618
using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// A person&apos;s nickname.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class Nickname : IAdditionalDataHolder, IParsable {
    #pragma warning restore CS1591
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// Metadata about a field.
        /// </summary>
        public Google.Apis.Kiota.People.Models.FieldMetadata Metadata { get; set; }
        /// <summary>
        /// The type of the nickname.
        /// </summary>
        public Google.Apis.Kiota.People.Models.Nickname_type? Type { get; set; }
        /// <summary>The nickname.</summary>
        public string Value { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.Nickname"/> and sets the default values.
        /// </summary>
        public Nickname() {
            // An empty dictionary, never null, is the starting state, so unknown nickname fields
            // can be kept during deserialization.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.Nickname"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.Nickname CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Nickname has no subtypes; the node is only checked for null and a fresh instance is
            // returned.
            if(parseNode == null) throw new global::System.ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.Nickname();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Property names here must match the JSON keys; any other key in the payload goes to
            // AdditionalData.
            return new Dictionary<string, Action<IParseNode>> {
                {"metadata", n => { Metadata = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>(global::Google.Apis.Kiota.People.Models.FieldMetadata.CreateFromDiscriminatorValue); } },
                {"type", n => { Type = n.GetEnumValue<global::Google.Apis.Kiota.People.Models.Nickname_type>(); } },
                {"value", n => { Value = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // The writer is checked before any field is written so a null argument never yields
            // partial output.
            if(writer == null) throw new global::System.ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>("metadata", Metadata);
            // A null Type is handed to the writer as is rather than replaced with a default enum
            // value.
            writer.WriteEnumValue<global::Google.Apis.Kiota.People.Models.Nickname_type>("type", Type);
            writer.WriteStringValue("value", Value);
            // Unknown properties are written last so that data from the service survives a round
            // trip.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
