using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// Where a piece of person data came from, with its id, type, etag and profile metadata.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Source : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The etag property</summary>
        public string? Etag { get; set; }
        /// <summary>The id property</summary>
        public string? Id { get; set; }
        /// <summary>The profileMetadata property</summary>
        public global::Google.Apis.Kiota.People.Models.ProfileMetadata? ProfileMetadata { get; set; }
        /// <summary>The type property</summary>
        public global::Google.Apis.Kiota.People.Models.Source_type? Type { get; set; }
        /// <summary>The updateTime property</summary>
        public string? UpdateTime { get; private set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.Source"/> and sets the default values.
        /// </summary>
        public Source() {
            // Starts empty so unknown JSON members can be kept and written back.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.Source"/></returns>
        public static global::Google.Apis.Kiota.People.Models.Source CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Rejects a null node; no discriminator is read, so a plain Source is always returned.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.Source();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            return new Dictionary<string, Action<IParseNode>> {
                {"etag", n => { Etag = n.GetStringValue(); } },
                {"id", n => { Id = n.GetStringValue(); } },
                {"profileMetadata", n => { ProfileMetadata = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.ProfileMetadata>(global::Google.Apis.Kiota.People.Models.ProfileMetadata.CreateFromDiscriminatorValue); } },
                {"type", n => { Type = n.GetEnumValue<global::Google.Apis.Kiota.People.Models.Source_type>(); } },
                {"updateTime", n => { UpdateTime = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // A null writer throws before any field is written.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("etag", Etag);
            writer.WriteStringValue("id", Id);
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.ProfileMetadata>("profileMetadata", ProfileMetadata);
            // updateTime is not written; only etag, id, profileMetadata and type go out.
            writer.WriteEnumValue<global::Google.Apis.Kiota.People.Models.Source_type>("type", Type);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
