using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Drive.Models {
    /// <summary>
    /// The file content to which the comment refers, typically within the anchor region. For a text file, for example, this would be the text at the location of the comment.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Comment_quotedFileContent : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The MIME type of the quoted content.</summary>
        public string? MimeType { get; set; }
        /// <summary>The quoted content itself. This is interpreted as plain text if set through the API.</summary>
        public string? Value { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.Comment_quotedFileContent"/> and sets the default values.
        /// </summary>
        public Comment_quotedFileContent() {
            // Holds any quoted-content fields beyond mimeType and value.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.Comment_quotedFileContent"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.Comment_quotedFileContent CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The node is not inspected beyond the null check.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.Comment_quotedFileContent();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Only these two keys map to properties; anything else goes to AdditionalData.
            return new Dictionary<string, Action<IParseNode>> {
                {"mimeType", n => { MimeType = n.GetStringValue(); } },
                {"value", n => { Value = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Throws on a null writer before writing either field.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // The MIME type is written as stored, and the value is not checked against it.
            writer.WriteStringValue("mimeType", MimeType);
            writer.WriteStringValue("value", Value);
            // Extra fields follow the two known ones.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
