using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.SmarterMail.Models {
    /// <summary>
    /// This pairs an activation id with a domain. Both are nullable, so a missing value stays null
    /// rather than defaulting.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class ActivationIdentificationDto : IParsable {
        /// <summary>The activationId property</summary>
        public int? ActivationId { get; set; }
        /// <summary>The domain property</summary>
        public string? Domain { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="ActivationIdentificationDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::RenriVel.Licensing.Client.Generated.SmarterMail.Models.ActivationIdentificationDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // A null node is rejected. Otherwise a blank instance is returned, ready for the field
            // deserializers to fill.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            // There is no subtype to choose here, so this always constructs the base type.
            return new global::RenriVel.Licensing.Client.Generated.SmarterMail.Models.ActivationIdentificationDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // ActivationId is read as an int. A JSON value outside the range of Int32 cannot be
            // held in this field.
            return new Dictionary<string, Action<IParseNode>>{
                {"activationId", n => { ActivationId = n.GetIntValue(); } },
                {"domain", n => { Domain = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            // Both fields are written under the same names they are read from, so the object
            // round-trips with the same keys.
            writer.WriteIntValue("activationId", ActivationId);
            writer.WriteStringValue("domain", Domain);
        }
    }
}
