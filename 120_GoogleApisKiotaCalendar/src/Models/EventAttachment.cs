using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Calendar.Models {
    #pragma warning disable CS0618
    /// <summary>
    /// One file attached to an event. It has no defaults beyond an empty AdditionalData, so a new
    /// instance writes only the fields the caller sets plus any unknown keys kept from parsing.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class EventAttachment : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>ID of the attached file. Read-only. For Google Drive files, this is the ID of the corresponding Files resource entry in the Drive API.</summary>
        public string? FileId { get; set; }
        /// <summary>URL link to the attachment. For adding Google Drive file attachments use the same format as in alternateLink property of the Files resource in the Drive API. Required when adding an attachment.</summary>
        public string? FileUrl { get; set; }
        /// <summary>URL link to the attachment's icon. Read-only.</summary>
        public string? IconLink { get; set; }
        /// <summary>Internet media type (MIME type) of the attachment.</summary>
        public string? MimeType { get; set; }
        /// <summary>Attachment title.</summary>
        public string? Title { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.EventAttachment"/> and sets the default values.
        /// </summary>
        public EventAttachment() {
            // AdditionalData must not be null, because Serialize hands it to the writer unchecked.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.EventAttachment"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.EventAttachment CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The node is only checked for null. No discriminator is read, so an EventAttachment
            // is always returned.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.EventAttachment();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // A new map is built per call, bound to this instance. Its keys must stay identical to
            // those written in Serialize so that a read followed by a write keeps every field.
            // Keys not listed here are collected into AdditionalData instead.
            return new Dictionary<string, Action<IParseNode>> {
                {"fileId", n => { FileId = n.GetStringValue(); } },
                {"fileUrl", n => { FileUrl = n.GetStringValue(); } },
                {"iconLink", n => { IconLink = n.GetStringValue(); } },
                {"mimeType", n => { MimeType = n.GetStringValue(); } },
                {"title", n => { Title = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // A null writer throws before anything is written.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // fileId and iconLink are written back whenever they hold a value, so an attachment
            // taken from a parsed event is sent with them unchanged.
            writer.WriteStringValue("fileId", FileId);
            writer.WriteStringValue("fileUrl", FileUrl);
            writer.WriteStringValue("iconLink", IconLink);
            writer.WriteStringValue("mimeType", MimeType);
            writer.WriteStringValue("title", Title);
            // Unknown keys go out after the known ones. A duplicate of a known name in
            // AdditionalData would appear twice in the output.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
    #pragma warning restore CS0618
}
