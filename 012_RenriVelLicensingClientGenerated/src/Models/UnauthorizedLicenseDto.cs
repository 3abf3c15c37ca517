using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
#pragma warning disable CS0618
namespace RenriVel.Licensing.Client.Generated.Models {
    // Report of an unauthorized license that adds checksum, email, IP and tracking id to the base
    // client identification with version.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    #pragma warning disable CS1591
    public class UnauthorizedLicenseDto : global::RenriVel.Licensing.Client.Generated.Models.ClientIdentificationDtoWithVersion, IParsable {
        /// <summary>The Checksum property</summary>
        public string? Checksum { get; set; }
        /// <summary>The Email property</summary>
        public string? Email { get; set; }
        /// <summary>The Ip property</summary>
        public string? Ip { get; set; }
        /// <summary>The TrackingId property</summary>
        public string? TrackingId { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.Models.UnauthorizedLicenseDto"/></returns>
        public static new global::RenriVel.Licensing.Client.Generated.Models.UnauthorizedLicenseDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The static factory hides the base factory through new, so the caller's type decides
            // which factory gets called.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.Models.UnauthorizedLicenseDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public override IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Base deserializers are copied first; repeating a base key here would throw when the
            // dictionary is built.
            return new Dictionary<string, Action<IParseNode>>(base.GetFieldDeserializers()) {
                {"checksum", n => { Checksum = n.GetStringValue(); } },
                {"email", n => { Email = n.GetStringValue(); } },
                {"ip", n => { Ip = n.GetStringValue(); } },
                {"trackingId", n => { TrackingId = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public override void Serialize(ISerializationWriter writer) {
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            // Base fields are written first; email comes before checksum here, which differs from
            // declaration order but not from the keys.
            base.Serialize(writer);
            writer.WriteStringValue("email", Email);
            writer.WriteStringValue("checksum", Checksum);
            writer.WriteStringValue("ip", Ip);
            writer.WriteStringValue("trackingId", TrackingId);
        }
    }
}
#pragma warning restore CS0618
