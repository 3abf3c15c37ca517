using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Google.Apis.Kiota.Drive.Models {
    /// <summary>
    /// One page of comments, with a token for fetching the next page.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class CommentList : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The list of comments. If nextPageToken is populated, then this list may be incomplete and an additional page of results should be fetched.</summary>
        public List<global::Google.Apis.Kiota.Drive.Models.Comment>? Comments { get; set; }
        /// <summary>The kind of item this is. For lists of comments, this is always drive#commentList.</summary>
        public string? Kind { get; set; }
        /// <summary>The page token for the next page of comments. This will be absent if the end of the comments list has been reached. If the token is rejected for any reason, it should be discarded, and pagination should be restarted from the first page of results.</summary>
        public string? NextPageToken { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.CommentList"/> and sets the default values.
        /// </summary>
        public CommentList() {
            // Non-null store for fields with no property.
            AdditionalData = new Dictionary<string, object>();
            // Default tag only; a parsed "kind" wins.
            Kind = "drive#commentList";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.CommentList"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.CommentList CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Always a plain CommentList; only a null node throws.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.CommentList();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Each comment is parsed in full, replies included, so one page can hold deeply nested
            // data.
            return new Dictionary<string, Action<IParseNode>> {
                {"comments", n => { Comments = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Comment>(global::Google.Apis.Kiota.Drive.Models.Comment.CreateFromDiscriminatorValue)?.AsList(); } },
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"nextPageToken", n => { NextPageToken = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // A missing writer throws before any output.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Comment>("comments", Comments);
            writer.WriteStringValue("kind", Kind);
            // The token is written exactly as received; this model does not check or change it.
            writer.WriteStringValue("nextPageToken", NextPageToken);
            // Unknown page-level fields come last.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
