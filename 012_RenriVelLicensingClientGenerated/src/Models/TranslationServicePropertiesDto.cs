using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
#pragma warning disable CS0618
namespace RenriVel.Licensing.Client.Generated.Models {
    // Wraps the translation API key and the provider options as two nested objects.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    #pragma warning disable CS1591
    public class TranslationServicePropertiesDto : IParsable {
        /// <summary>The ApiKey property</summary>
        public global::RenriVel.Licensing.Client.Generated.Models.TranslationApiKeyDto? ApiKey { get; set; }
        /// <summary>The Provider property</summary>
        public global::RenriVel.Licensing.Client.Generated.Models.TranslationServiceOptions? Provider { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.Models.TranslationServicePropertiesDto"/></returns>
        public static global::RenriVel.Licensing.Client.Generated.Models.TranslationServicePropertiesDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The node is only checked for null; nested objects are built later by their own
            // factory methods.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.Models.TranslationServicePropertiesDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Each nested object is built through its own factory, so a missing key leaves that
            // property null.
            return new Dictionary<string, Action<IParseNode>> {
                {"apiKey", n => { ApiKey = n.GetObjectValue<global::RenriVel.Licensing.Client.Generated.Models.TranslationApiKeyDto>(global::RenriVel.Licensing.Client.Generated.Models.TranslationApiKeyDto.CreateFromDiscriminatorValue); } },
                {"provider", n => { Provider = n.GetObjectValue<global::RenriVel.Licensing.Client.Generated.Models.TranslationServiceOptions>(global::RenriVel.Licensing.Client.Generated.Models.TranslationServiceOptions.CreateFromDiscriminatorValue); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Nested objects are written in full through their own Serialize methods under the
            // keys read above.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<global::RenriVel.Licensing.Client.Generated.Models.TranslationApiKeyDto>("apiKey", ApiKey);
            writer.WriteObjectValue<global::RenriVel.Licensing.Client.Generated.Models.TranslationServiceOptions>("provider", Provider);
        }
    }
}
#pragma warning restore CS0618
