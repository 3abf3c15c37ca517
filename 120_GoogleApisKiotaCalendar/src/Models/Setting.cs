using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.Calendar.Models {
    /// <summary>
    /// Model for one user setting. Fields without a deserializer entry land in AdditionalData, and
    /// Serialize writes them back, so unknown JSON keys survive a read and write round trip.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Setting : IAdditionalDataHolder, IParsable 
    {
        /// <summary>
        /// Gets or sets additional data which was not parsed.
        /// </summary>
        public IDictionary<string, object> AdditionalData
        {
            get;set;
        }
        /// <summary>
        /// ETag of the resource.
        /// </summary>
        public string Etag
        {
            get;set;
        }
        /// <summary>
        /// The setting's unique identifier.
        /// </summary>
        public string Id
        {
            get;set;
        }
        /// <summary>
        /// Type of the resource (&quot;calendar#setting&quot;).
        /// </summary>
        public string Kind
        {
            get;set;
        }
        /// <summary>
        /// Value of the setting.
        /// </summary>
        public string Value
        {
            get;set;
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.Setting"/> and sets the default values.
        /// </summary>
        public Setting()
        {
            // Starts empty instead of null so parsing can add unknown fields and Serialize can
            // write them back without a null check.
            AdditionalData = new Dictionary<string, object>();
            // Preset so a newly built Setting already carries its resource type; a parsed "kind"
            // value replaces it.
            Kind = "calendar#setting";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Setting"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.Setting CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The node is only checked, never read: this model has no subtypes, so it always
            // returns a plain Setting.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.Setting();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Keys must match the JSON property names exactly; a key missing here sends that
            // property into AdditionalData instead of the typed property.
            return new Dictionary<string, Action<IParseNode>>
            {
                { "etag", n => { Etag = n.GetStringValue(); } },
                { "id", n => { Id = n.GetStringValue(); } },
                { "kind", n => { Kind = n.GetStringValue(); } },
                { "value", n => { Value = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("etag", Etag);
            writer.WriteStringValue("id", Id);
            writer.WriteStringValue("kind", Kind);
            writer.WriteStringValue("value", Value);
            // Written last, after the typed fields; a key that is both typed and in AdditionalData
            // would be written twice.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
