using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
#pragma warning disable CS0618
namespace RenriVel.Licensing.Client.Generated.Models {
    // Translation provider choice stored as an enum, with an optional endpoint URL.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    #pragma warning disable CS1591
    public class TranslationServiceOptions : IParsable {
        /// <summary>The Provider property</summary>
        public TranslationProvider? Provider { get; set; }
        /// <summary>The ProviderUrl property</summary>
        public string? ProviderUrl { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.Models.TranslationServiceOptions"/></returns>
        public static global::RenriVel.Licensing.Client.Generated.Models.TranslationServiceOptions CreateFromDiscriminatorValue(IParseNode parseNode) {
            // No discriminator is read, so every payload maps to this single concrete type.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.Models.TranslationServiceOptions();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // The provider is parsed through Kiota's enum handling, which turns the JSON string
            // into a TranslationProvider value.
            return new Dictionary<string, Action<IParseNode>> {
                {"provider", n => { Provider = n.GetEnumValue<global::RenriVel.Licensing.Client.Generated.Models.TranslationProvider>(); } },
                {"providerUrl", n => { ProviderUrl = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Provider is written as an enum value under the same "provider" key that is read
            // back.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteEnumValue<global::RenriVel.Licensing.Client.Generated.Models.TranslationProvider>("provider", Provider);
            writer.WriteStringValue("providerUrl", ProviderUrl);
        }
    }
}
#pragma warning restore CS0618
