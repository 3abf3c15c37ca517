using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.FentaTix.Models {
    /// <summary>
    /// This is the request body for creating a mail license. Every field is nullable, so the client
    /// enforces no required fields and leaves that to the server.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class CreateFentaTixLicenseDto : IParsable {
        /// <summary>The activationKey property</summary>
        public string? ActivationKey { get; set; }
        /// <summary>The companyName property</summary>
        public string? CompanyName { get; set; }
        /// <summary>The countDevices property</summary>
        public int? CountDevices { get; set; }
        /// <summary>The email property</summary>
        public string? Email { get; set; }
        /// <summary>The fullName property</summary>
        public string? FullName { get; set; }
        /// <summary>The version property</summary>
        public string? Version { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="CreateFentaTixLicenseDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::RenriVel.Licensing.Client.Generated.FentaTix.Models.CreateFentaTixLicenseDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // A null parse node is rejected straight away, since a blank model cannot be built
            // without one.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.FentaTix.Models.CreateFentaTixLicenseDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // The JSON names are camelCase and must match what the server sends. CountDevices is
            // read as a nullable int, so an absent value leaves it null.
            return new Dictionary<string, Action<IParseNode>>{
                {"activationKey", n => { ActivationKey = n.GetStringValue(); } },
                {"companyName", n => { CompanyName = n.GetStringValue(); } },
                {"countDevices", n => { CountDevices = n.GetIntValue(); } },
                {"email", n => { Email = n.GetStringValue(); } },
                {"fullName", n => { FullName = n.GetStringValue(); } },
                {"version", n => { Version = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            // Write order follows the field list. Each value goes out under the same key that
            // GetFieldDeserializers reads back.
            writer.WriteStringValue("activationKey", ActivationKey);
            writer.WriteStringValue("companyName", CompanyName);
            // CountDevices is nullable, so an unset count is handed to the writer as null rather
            // than as zero.
            writer.WriteIntValue("countDevices", CountDevices);
            writer.WriteStringValue("email", Email);
            writer.WriteStringValue("fullName", FullName);
            writer.WriteStringValue("version", Version);
        }
    }
}
