using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.FentaTix.Models {
    /// <summary>
    /// This is the response body of a create-license call. It holds the activation key that the
    /// server returns.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class ActivationKeyDto : IParsable {
        /// <summary>The activationKey property</summary>
        public string? ActivationKey { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="ActivationKeyDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::RenriVel.Licensing.Client.Generated.FentaTix.Models.ActivationKeyDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Kiota calls this factory for every parsed node. A null node is a caller error, so it
            // throws rather than returning an empty model.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            // There is no discriminator to inspect, so it always returns a blank instance. The
            // deserializers below fill in its fields.
            return new global::RenriVel.Licensing.Client.Generated.FentaTix.Models.ActivationKeyDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Each key must match the JSON property name exactly. A field the server sends under
            // any other name is silently skipped.
            return new Dictionary<string, Action<IParseNode>>{
                {"activationKey", n => { ActivationKey = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            // A null ActivationKey is passed on to the writer as it stands.
            writer.WriteStringValue("activationKey", ActivationKey);
        }
    }
}
