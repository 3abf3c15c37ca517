using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
#pragma warning disable CS0618
namespace RenriVel.Licensing.Client.Generated.Models {
    // Server settings as sent by the service: a value, a flag telling whether that value is a URL,
    // and a hash string.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    #pragma warning disable CS1591
    public class ServerSettings : IParsable {
        /// <summary>The Hash property</summary>
        public string? Hash { get; set; }
        /// <summary>The IsUrl property</summary>
        public bool? IsUrl { get; set; }
        /// <summary>The Value property</summary>
        public string? Value { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.Models.ServerSettings"/></returns>
        public static global::RenriVel.Licensing.Client.Generated.Models.ServerSettings CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Any non-null node yields an empty instance, and the fields are assigned afterwards
            // by the deserializers.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.Models.ServerSettings();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // JSON keys are camelCase forms of the property names, and serialization uses the same
            // keys so that data round-trips.
            return new Dictionary<string, Action<IParseNode>> {
                {"hash", n => { Hash = n.GetStringValue(); } },
                {"isUrl", n => { IsUrl = n.GetBoolValue(); } },
                {"value", n => { Value = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // A null writer fails fast, before any field is written.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("hash", Hash);
            writer.WriteBoolValue("isUrl", IsUrl);
            writer.WriteStringValue("value", Value);
        }
    }
}
#pragma warning restore CS0618
