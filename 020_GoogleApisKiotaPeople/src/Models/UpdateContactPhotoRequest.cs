using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// Request body for setting a contact photo, with the photo bytes, the person field mask and
    /// the source types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class UpdateContactPhotoRequest : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// By default `personFields` is set to `name,photo` so that the response includes the name of the contact and the photo data.
        /// </summary>
        public string? PersonFields { get; set; }
        /// <summary>
        /// Must be a valid base64 encoded string.
        /// </summary>
        public byte[]? PhotoBytes { get; set; }
        /// <summary>
        /// Required. A mask of what source types to return. Defaults to `READ_SOURCE_TYPE_PROFILE` and `READ_SOURCE_TYPE_CONTACT` if not set.
        /// </summary>
        public List<global::Google.Apis.Kiota.People.Models.UpdateContactPhotoRequest_sources?>? Sources { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.UpdateContactPhotoRequest"/> and sets the default values.
        /// </summary>
        public UpdateContactPhotoRequest() {
            // Starts empty so unknown JSON members can be kept and written back.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.UpdateContactPhotoRequest"/></returns>
        public static global::Google.Apis.Kiota.People.Models.UpdateContactPhotoRequest CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Rejects a null node; a plain instance is returned because no discriminator is read.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.UpdateContactPhotoRequest();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            return new Dictionary<string, Action<IParseNode>> {
                {"personFields", n => { PersonFields = n.GetStringValue(); } },
                {"photoBytes", n => { PhotoBytes = n.GetByteArrayValue(); } },
                {"sources", n => { Sources = n.GetCollectionOfEnumValues<global::Google.Apis.Kiota.People.Models.UpdateContactPhotoRequest_sources>()?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // A null writer throws before any field is written.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("personFields", PersonFields);
            // Raw bytes are written back through the writer's byte array method, the counterpart
            // of the read above.
            writer.WriteByteArrayValue("photoBytes", PhotoBytes);
            writer.WriteCollectionOfEnumValues<global::Google.Apis.Kiota.People.Models.UpdateContactPhotoRequest_sources>("sources", Sources);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
