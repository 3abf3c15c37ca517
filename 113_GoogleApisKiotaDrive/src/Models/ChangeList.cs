using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Google.Apis.Kiota.Drive.Models {
    /// <summary>
    /// One page of a change feed, holding the token for the next page or the token to start from
    /// for future changes.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ChangeList : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The list of changes. If nextPageToken is populated, then this list may be incomplete and an additional page of results should be fetched.</summary>
        public List<global::Google.Apis.Kiota.Drive.Models.Change>? Changes { get; set; }
        /// <summary>The kind of item this is. For a list of changes, this is always drive#changeList.</summary>
        public string? Kind { get; set; }
        /// <summary>The starting page token for future changes. This will be present only if the end of the current changes list has been reached.</summary>
        public string? NewStartPageToken { get; set; }
        /// <summary>The page token for the next page of changes. This will be absent if the end of the changes list has been reached. If the token is rejected for any reason, it should be discarded, and pagination should be restarted from the first page of results.</summary>
        public string? NextPageToken { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.ChangeList"/> and sets the default values.
        /// </summary>
        public ChangeList() {
            // A non-null, empty store for any fields the model does not name.
            AdditionalData = new Dictionary<string, object>();
            // Default tag only; a parsed "kind" value takes its place.
            Kind = "drive#changeList";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.ChangeList"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.ChangeList CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The node is unused apart from the null check; every payload becomes a ChangeList.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.ChangeList();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Each change in the list is built through Change.CreateFromDiscriminatorValue, so its
            // own unknown fields are kept too.
            return new Dictionary<string, Action<IParseNode>> {
                {"changes", n => { Changes = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Change>(global::Google.Apis.Kiota.Drive.Models.Change.CreateFromDiscriminatorValue)?.AsList(); } },
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"newStartPageToken", n => { NewStartPageToken = n.GetStringValue(); } },
                {"nextPageToken", n => { NextPageToken = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // The writer is checked first, so a null writer throws before any field goes out.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Change>("changes", Changes);
            writer.WriteStringValue("kind", Kind);
            // Both page tokens are written as stored; this model does not check that at most one
            // of them is set.
            writer.WriteStringValue("newStartPageToken", NewStartPageToken);
            writer.WriteStringValue("nextPageToken", NextPageToken);
            // Extra fields are written after the known ones, so a page read and written again
            // keeps them.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
