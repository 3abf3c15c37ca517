using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
#pragma warning disable CS0618
namespace RenriVel.Licensing.Client.Generated.Models {
    // Two URL strings for the tell-friends dialog, carried as plain text without URI validation.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    #pragma warning disable CS1591
    public class TellFriendsDialogDto : IParsable {
        /// <summary>The BackgroundUrl property</summary>
        public string? BackgroundUrl { get; set; }
        /// <summary>The LinkUrl property</summary>
        public string? LinkUrl { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.Models.TellFriendsDialogDto"/></returns>
        public static global::RenriVel.Licensing.Client.Generated.Models.TellFriendsDialogDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The node is only checked for null; it is never inspected.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.Models.TellFriendsDialogDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Missing keys leave their property null, so callers must handle either URL being
            // absent.
            return new Dictionary<string, Action<IParseNode>> {
                {"backgroundUrl", n => { BackgroundUrl = n.GetStringValue(); } },
                {"linkUrl", n => { LinkUrl = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Both URLs are written under the same keys that are read back, keeping the round trip
            // symmetric.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("backgroundUrl", BackgroundUrl);
            writer.WriteStringValue("linkUrl", LinkUrl);
        }
    }
}
#pragma warning restore CS0618
