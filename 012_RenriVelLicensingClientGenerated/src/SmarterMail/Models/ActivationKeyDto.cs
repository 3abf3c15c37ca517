using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.SmarterMail.Models {
    /// <summary>
    /// This is the response body holding the activation key. Its shape matches the mail-license
    /// version, but it lives in a separate namespace.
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
        public static global::RenriVel.Licensing.Client.Generated.SmarterMail.Models.ActivationKeyDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // A null node throws ArgumentNullException before any model is created.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            // It always returns a blank instance, because there is no discriminator to choose
            // between types.
            return new global::RenriVel.Licensing.Client.Generated.SmarterMail.Models.ActivationKeyDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Only "activationKey" is recognized. Any other property in the response is ignored.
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
            // A null key is handed to the writer as null.
            writer.WriteStringValue("activationKey", ActivationKey);
        }
    }
}
