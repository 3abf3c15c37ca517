using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
#pragma warning disable CS0618
namespace RenriVel.Licensing.Client.Generated.Models {
    // Response model for a license retrieval, holding the nested banner, license, server settings,
    // translation and update blocks.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    #pragma warning disable CS1591
    public class RetrieveLicenseXmlResultDto : IParsable {
        /// <summary>The Banner property</summary>
        public global::RenriVel.Licensing.Client.Generated.Models.BannerProperties? Banner { get; private set; }
        /// <summary>The License property</summary>
        public global::RenriVel.Licensing.Client.Generated.Models.EncryptedLicenseWithType? License { get; private set; }
        /// <summary>The ServerSettings property</summary>
        public global::RenriVel.Licensing.Client.Generated.Models.ServerSettings? ServerSettings { get; private set; }
        /// <summary>The TranslationServiceProperties property</summary>
        public global::RenriVel.Licensing.Client.Generated.Models.TranslationServicePropertiesDto? TranslationServiceProperties { get; private set; }
        /// <summary>The Updates property</summary>
        public global::RenriVel.Licensing.Client.Generated.Models.UpdateProperties? Updates { get; private set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.Models.RetrieveLicenseXmlResultDto"/></returns>
        public static global::RenriVel.Licensing.Client.Generated.Models.RetrieveLicenseXmlResultDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // No discriminator is read; a plain instance is always returned and then filled by the
            // field deserializers.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.Models.RetrieveLicenseXmlResultDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Each key maps to a nested object parse; a key that is absent from the payload leaves
            // its property null.
            return new Dictionary<string, Action<IParseNode>> {
                {"banner", n => { Banner = n.GetObjectValue<global::RenriVel.Licensing.Client.Generated.Models.BannerProperties>(global::RenriVel.Licensing.Client.Generated.Models.BannerProperties.CreateFromDiscriminatorValue); } },
                {"license", n => { License = n.GetObjectValue<global::RenriVel.Licensing.Client.Generated.Models.EncryptedLicenseWithType>(global::RenriVel.Licensing.Client.Generated.Models.EncryptedLicenseWithType.CreateFromDiscriminatorValue); } },
                {"serverSettings", n => { ServerSettings = n.GetObjectValue<global::RenriVel.Licensing.Client.Generated.Models.ServerSettings>(global::RenriVel.Licensing.Client.Generated.Models.ServerSettings.CreateFromDiscriminatorValue); } },
                {"translationServiceProperties", n => { TranslationServiceProperties = n.GetObjectValue<global::RenriVel.Licensing.Client.Generated.Models.TranslationServicePropertiesDto>(global::RenriVel.Licensing.Client.Generated.Models.TranslationServicePropertiesDto.CreateFromDiscriminatorValue); } },
                {"updates", n => { Updates = n.GetObjectValue<global::RenriVel.Licensing.Client.Generated.Models.UpdateProperties>(global::RenriVel.Licensing.Client.Generated.Models.UpdateProperties.CreateFromDiscriminatorValue); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // No property is written, so serializing this model yields an object with no fields
            // even when every property is set.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
        }
    }
}
#pragma warning restore CS0618
