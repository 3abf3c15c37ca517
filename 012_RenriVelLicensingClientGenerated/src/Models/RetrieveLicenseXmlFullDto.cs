using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
#pragma warning disable CS0618
namespace RenriVel.Licensing.Client.Generated.Models {
    // Model extending the base retrieval request with client version, format and operating system
    // fields; both directions go through the Kiota JSON parse node and serialization writer.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    #pragma warning disable CS1591
    public class RetrieveLicenseXmlFullDto : global::RenriVel.Licensing.Client.Generated.Models.RetrieveLicenseXmlDto, IParsable {
        /// <summary>The CurrentVersion property</summary>
        public string? CurrentVersion { get; set; }
        /// <summary>The FormatVersion property</summary>
        public int? FormatVersion { get; set; }
        /// <summary>The OperatingSystemId property</summary>
        public int? OperatingSystemId { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.Models.RetrieveLicenseXmlFullDto"/></returns>
        public static new global::RenriVel.Licensing.Client.Generated.Models.RetrieveLicenseXmlFullDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The parse node is never read here, because this model has no subtypes and no
            // discriminator to inspect.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.Models.RetrieveLicenseXmlFullDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public override IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Base deserializers are copied first, so the keys added below must not repeat a base
            // key, or the dictionary initializer throws on the duplicate.
            return new Dictionary<string, Action<IParseNode>>(base.GetFieldDeserializers()) {
                {"currentVersion", n => { CurrentVersion = n.GetStringValue(); } },
                {"formatVersion", n => { FormatVersion = n.GetIntValue(); } },
                {"operatingSystemId", n => { OperatingSystemId = n.GetIntValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public override void Serialize(ISerializationWriter writer) {
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            // Base fields are written before this type's own fields, so the JSON object carries
            // both sets in one object.
            base.Serialize(writer);
            writer.WriteStringValue("currentVersion", CurrentVersion);
            writer.WriteIntValue("formatVersion", FormatVersion);
            writer.WriteIntValue("operatingSystemId", OperatingSystemId);
        }
    }
}
#pragma warning restore CS0618
