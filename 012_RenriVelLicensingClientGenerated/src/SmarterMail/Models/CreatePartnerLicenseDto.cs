using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.SmarterMail.Models {
    /// <summary>
    /// This is the request body for a partner license. All five fields are nullable strings, and
    /// none is checked on the client side.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class CreatePartnerLicenseDto : IParsable {
        /// <summary>The countryCode property</summary>
        public string? CountryCode { get; set; }
        /// <summary>The domain property</summary>
        public string? Domain { get; set; }
        /// <summary>The email property</summary>
        public string? Email { get; set; }
        /// <summary>The fullName property</summary>
        public string? FullName { get; set; }
        /// <summary>The organization property</summary>
        public string? Organization { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="CreatePartnerLicenseDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::RenriVel.Licensing.Client.Generated.SmarterMail.Models.CreatePartnerLicenseDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // A null parse node is rejected. Otherwise an empty model is returned.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.SmarterMail.Models.CreatePartnerLicenseDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // The key names must match the server's JSON names exactly. A field sent under any
            // other name stays null.
            return new Dictionary<string, Action<IParseNode>>{
                {"countryCode", n => { CountryCode = n.GetStringValue(); } },
                {"domain", n => { Domain = n.GetStringValue(); } },
                {"email", n => { Email = n.GetStringValue(); } },
                {"fullName", n => { FullName = n.GetStringValue(); } },
                {"organization", n => { Organization = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            // Each field is written under the same key it is read from. Null values are passed to
            // the writer as they are.
            writer.WriteStringValue("countryCode", CountryCode);
            writer.WriteStringValue("domain", Domain);
            writer.WriteStringValue("email", Email);
            writer.WriteStringValue("fullName", FullName);
            writer.WriteStringValue("organization", Organization);
        }
    }
}
