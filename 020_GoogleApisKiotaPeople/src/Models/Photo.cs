using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Google.Apis.Kiota.People.Models
{
    /// <summary>
    /// Model for a photo. All three typed properties can be set, and all of them are written back.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Photo : IAdditionalDataHolder, IParsable 
    {
        /// <summary>
        /// Keeps JSON properties this model does not map, for writing back later.
        /// </summary>
        public IDictionary<string, object> AdditionalData
        {
            get;set;
        }
        /// <summary>
        /// True if the photo is a default photo; false if the photo is a user-provided photo.
        /// </summary>
        public bool? Default
        {
            // Nullable: null means the payload gave no value, which is different from false.
            get;set;
        }
#nullable enable
        /// <summary>
        /// The metadata about the photo.
        /// </summary>
        public global::Google.Apis.Kiota.People.Models.FieldMetadata? Metadata
        {
            get;set;
        }
#nullable restore
        /// <summary>
        /// The URL of the photo. You can change the desired photo size by adding or changing the URL parameter `sz={size}`. If the request is not an HTTPS request, the URL returned here needs to be converted from HTTP to HTTPS.
        /// </summary>
        public string? Url
        {
            // Per the summary, the size comes from the sz URL parameter, for example sz=100. It is
            // stored as received and nothing here rewrites it.
            get;set;
        }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.Photo"/> and sets the default values.
        /// </summary>
        public Photo()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.Photo"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.Photo CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The node is only checked for null; the result is always a plain Photo.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.Photo();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Keys match the JSON names; "default" is a property name here, not a keyword.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"default", n => { Default = n.GetBoolValue(); } },
                {"metadata", n => { Metadata = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>(global::Google.Apis.Kiota.People.Models.FieldMetadata.CreateFromDiscriminatorValue); } },
                {"url", n => { Url = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Writes all three typed properties, then the unknown ones.
            writer.WriteBoolValue("default", Default);
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>("metadata", Metadata);
            writer.WriteStringValue("url", Url);
            // Unmapped properties from the read are emitted last.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
