using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
#pragma warning disable CS0618
namespace RenriVel.Licensing.Client.Generated.Models {
    // A holiday calendar the calendar endpoints return for a location: its names and the address to subscribe to.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    #pragma warning disable CS1591
    public class Holiday : IParsable {
        /// <summary>The englishName property</summary>
        public string? EnglishName { get; set; }
        /// <summary>The localizedName property</summary>
        public string? LocalizedName { get; set; }
        /// <summary>The locationGeoId property</summary>
        public int? LocationGeoId { get; set; }
        /// <summary>The url property</summary>
        public string? Url { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.Models.Holiday"/></returns>
        public static global::RenriVel.Licensing.Client.Generated.Models.Holiday CreateFromDiscriminatorValue(IParseNode parseNode) {
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.Models.Holiday();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            return new Dictionary<string, Action<IParseNode>> {
                {"englishName", n => { EnglishName = n.GetStringValue(); } },
                {"localizedName", n => { LocalizedName = n.GetStringValue(); } },
                {"locationGeoId", n => { LocationGeoId = n.GetIntValue(); } },
                {"url", n => { Url = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("englishName", EnglishName);
            writer.WriteStringValue("localizedName", LocalizedName);
            writer.WriteIntValue("locationGeoId", LocationGeoId);
            writer.WriteStringValue("url", Url);
        }
    }
}
#pragma warning restore CS0618
