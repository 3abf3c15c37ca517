using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// A SIP address of a person, with its type, value and field metadata.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class SipAddress : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// The user entered Type. Present if type is not one of the predefined values.
        /// </summary>
        public string? FormattedType { get; private set; }
        /// <summary>The metadata property</summary>
        public global::Google.Apis.Kiota.People.Models.FieldMetadata? Metadata { get; set; }
        /// <summary>
        /// The type of the SIP address. The type can be custom or one of these predefined values: * `home` * `work` * `mobile` * `other`
        /// </summary>
        public string? Type { get; set; }
        /// <summary>
        /// The SIP address in the `RFC 3261` format.
        /// </summary>
        public string? Value { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.SipAddress"/> and sets the default values.
        /// </summary>
        public SipAddress() {
            // Starts empty so unknown JSON members can be kept and written back.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.SipAddress"/></returns>
        public static global::Google.Apis.Kiota.People.Models.SipAddress CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Rejects a null node; no discriminator is read, so the result is always this exact
            // type.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.SipAddress();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            return new Dictionary<string, Action<IParseNode>> {
                {"formattedType", n => { FormattedType = n.GetStringValue(); } },
                {"metadata", n => { Metadata = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>(global::Google.Apis.Kiota.People.Models.FieldMetadata.CreateFromDiscriminatorValue); } },
                {"type", n => { Type = n.GetStringValue(); } },
                {"value", n => { Value = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // A null writer throws before any field is written.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // formattedType is left out on purpose: only metadata, type and value are sent.
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>("metadata", Metadata);
            writer.WriteStringValue("type", Type);
            writer.WriteStringValue("value", Value);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
