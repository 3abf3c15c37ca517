using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
#pragma warning disable CS0618
namespace RenriVel.Licensing.Client.Generated.Models {
    // Translation API key paired with its expiration date; both may be null when the payload omits
    // them.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    #pragma warning disable CS1591
    public class TranslationApiKeyDto : IParsable {
        /// <summary>The ExpirationDate property</summary>
        public DateTimeOffset? ExpirationDate { get; set; }
        /// <summary>The Key property</summary>
        public string? Key { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.Models.TranslationApiKeyDto"/></returns>
        public static global::RenriVel.Licensing.Client.Generated.Models.TranslationApiKeyDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // A fresh instance is returned and is filled only through the deserializers below.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.Models.TranslationApiKeyDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // The expiration date is read as a DateTimeOffset, so the payload's offset is
            // preserved.
            return new Dictionary<string, Action<IParseNode>> {
                {"expirationDate", n => { ExpirationDate = n.GetDateTimeOffsetValue(); } },
                {"key", n => { Key = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // The date is written before the key, matching the order in which they are declared.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteDateTimeOffsetValue("expirationDate", ExpirationDate);
            writer.WriteStringValue("key", Key);
        }
    }
}
#pragma warning restore CS0618
