using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
#pragma warning disable CS0618
namespace RenriVel.Licensing.Client.Generated.Models {
    // Update policy holding the highest and newest allowed versions, the newest allowed update
    // date and a mode code.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    #pragma warning disable CS1591
    public class UpdateProperties : IParsable {
        /// <summary>The HighestAllowedVersion property</summary>
        public string? HighestAllowedVersion { get; set; }
        /// <summary>The NewestAllowedUpdate property</summary>
        public DateTimeOffset? NewestAllowedUpdate { get; set; }
        /// <summary>The NewestAllowedVersion property</summary>
        public string? NewestAllowedVersion { get; set; }
        /// <summary>The UpdateMode property</summary>
        public int? UpdateMode { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.Models.UpdateProperties"/></returns>
        public static global::RenriVel.Licensing.Client.Generated.Models.UpdateProperties CreateFromDiscriminatorValue(IParseNode parseNode) {
            // No discriminator is read; a plain instance is always returned.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.Models.UpdateProperties();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Version strings are kept as text, so any comparison between them has to be done by
            // the caller.
            return new Dictionary<string, Action<IParseNode>> {
                {"highestAllowedVersion", n => { HighestAllowedVersion = n.GetStringValue(); } },
                {"newestAllowedUpdate", n => { NewestAllowedUpdate = n.GetDateTimeOffsetValue(); } },
                {"newestAllowedVersion", n => { NewestAllowedVersion = n.GetStringValue(); } },
                {"updateMode", n => { UpdateMode = n.GetIntValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Every field is written under the same key it is read from, so the properties
            // round-trip unchanged.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("highestAllowedVersion", HighestAllowedVersion);
            writer.WriteDateTimeOffsetValue("newestAllowedUpdate", NewestAllowedUpdate);
            writer.WriteStringValue("newestAllowedVersion", NewestAllowedVersion);
            writer.WriteIntValue("updateMode", UpdateMode);
        }
    }
}
#pragma warning restore CS0618
