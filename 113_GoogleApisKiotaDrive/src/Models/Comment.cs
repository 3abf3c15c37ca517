using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Drive.Models {
    /// <summary>
    /// A comment on a file in Google Drive.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Comment : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>A region of the document represented as a JSON string. See anchor documentation for details on how to define and interpret anchor properties.</summary>
        public string? Anchor { get; set; }
        /// <summary>The user who wrote this comment.</summary>
        public User? Author { get; set; }
        /// <summary>The plain text content of the comment. This field is used for setting the content, while htmlContent should be displayed.</summary>
        public string? Content { get; set; }
        /// <summary>The date when this comment was first created.</summary>
        public DateTimeOffset? CreatedTime { get; set; }
        /// <summary>Whether this comment has been deleted. If a comment has been deleted the content will be cleared and this will only represent a comment that once existed.</summary>
        public bool? Deleted { get; set; }
        /// <summary>The content of the comment with HTML formatting.</summary>
        public string? HtmlContent { get; set; }
        /// <summary>The ID of the comment.</summary>
        public string? Id { get; set; }
        /// <summary>The kind of item this is. For comments, this is always drive#comment.</summary>
        public string? Kind { get; set; }
        /// <summary>The date when this comment or any of its replies were last modified.</summary>
        public DateTimeOffset? ModifiedTime { get; set; }
        /// <summary>The file content to which the comment refers, typically within the anchor region. For a text file, for example, this would be the text at the location of the comment.</summary>
        public Comment_quotedFileContent? QuotedFileContent { get; set; }
        /// <summary>Whether the comment has been resolved by one of its replies.</summary>
        public bool? Resolved { get; set; }
        /// <summary>The full list of replies to this comment. The replies method can be used instead to fetch a paginated list. Search queries are only supported on replies with the content field specified.</summary>
        public List<global::Google.Apis.Kiota.Drive.Models.Reply>? Replies { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.Comment"/> and sets the default values.
        /// </summary>
        public Comment() {
            // Holds comment fields that have no property of their own.
            AdditionalData = new Dictionary<string, object>();
            // Default kind for new comments; parsing replaces it.
            Kind = "drive#comment";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.Comment"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.Comment CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Comments have no subtypes; the node is only checked for null.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.Comment();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Author, quoted content and each reply are parsed by their own types, so their
            // unknown fields stay with them.
            return new Dictionary<string, Action<IParseNode>> {
                {"anchor", n => { Anchor = n.GetStringValue(); } },
                {"author", n => { Author = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.User>(global::Google.Apis.Kiota.Drive.Models.User.CreateFromDiscriminatorValue); } },
                {"content", n => { Content = n.GetStringValue(); } },
                {"createdTime", n => { CreatedTime = n.GetDateTimeOffsetValue(); } },
                {"deleted", n => { Deleted = n.GetBoolValue(); } },
                {"htmlContent", n => { HtmlContent = n.GetStringValue(); } },
                {"id", n => { Id = n.GetStringValue(); } },
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"modifiedTime", n => { ModifiedTime = n.GetDateTimeOffsetValue(); } },
                {"quotedFileContent", n => { QuotedFileContent = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.Comment_quotedFileContent>(global::Google.Apis.Kiota.Drive.Models.Comment_quotedFileContent.CreateFromDiscriminatorValue); } },
                {"replies", n => { Replies = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Reply>(global::Google.Apis.Kiota.Drive.Models.Reply.CreateFromDiscriminatorValue)?.AsList(); } },
                {"resolved", n => { Resolved = n.GetBoolValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Throws on a null writer before writing anything.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Anchor is passed on as an opaque string; this model never parses it.
            writer.WriteStringValue("anchor", Anchor);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.User>("author", Author);
            // Content and HtmlContent are written separately; nothing here keeps them in step.
            writer.WriteStringValue("content", Content);
            writer.WriteDateTimeOffsetValue("createdTime", CreatedTime);
            writer.WriteBoolValue("deleted", Deleted);
            writer.WriteStringValue("htmlContent", HtmlContent);
            writer.WriteStringValue("id", Id);
            writer.WriteStringValue("kind", Kind);
            writer.WriteDateTimeOffsetValue("modifiedTime", ModifiedTime);
            // The quoted content is written by its own Serialize, including its extra fields.
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.Comment_quotedFileContent>("quotedFileContent", QuotedFileContent);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Reply>("replies", Replies);
            writer.WriteBoolValue("resolved", Resolved);
            // The comment's unknown fields are appended after the known ones.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
