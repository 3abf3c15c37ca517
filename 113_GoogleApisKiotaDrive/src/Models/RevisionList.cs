using Google.Apis.Kiota.Drive.Models;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System;
using System.Linq;
namespace Google.Apis.Kiota.Drive.Models {
    // One page of revisions. NextPageToken is non-null only while more pages remain, so a caller
    // loops until it comes back null.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class RevisionList : IAdditionalDataHolder, IParsable {
#pragma warning restore CS1591
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The kind of resource this is. Value: the fixed string "drive#revisionList".</summary>
        public string? Kind { get; set; }
        /// <summary>The page token for the next page of revisions. This wil be absent if the end of the revisions list has been reached. If the token is rejected for any reason, it should be discarded, and pagination should be restarted from the first page of results. The page token is typically valid for several hours. However, if new items are added or removed, your expected results might differ.</summary>
        public string? NextPageToken { get; set; }
        /// <summary>The list of revisions. If nextPageToken is populated, then this list may be incomplete and an additional page of results should be fetched.</summary>
        public List<Revision>? Revisions { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.RevisionList"/> and sets the default values.
        /// </summary>
        public RevisionList() {
            // Starts empty so unknown fields from a page response have somewhere to go.
            AdditionalData = new Dictionary<string, object>();
            // Default kind for a page built locally. A parsed page takes whatever "kind" the
            // payload sends.
            Kind = "drive#revisionList";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.RevisionList"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.RevisionList CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.RevisionList();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // The revisions array becomes a List through AsList. A missing array leaves Revisions
            // null rather than empty, so callers must handle null as well as zero items.
            return new Dictionary<string, Action<IParseNode>> {
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"nextPageToken", n => { NextPageToken = n.GetStringValue(); } },
                {"revisions", n => { Revisions = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Revision>(global::Google.Apis.Kiota.Drive.Models.Revision.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            if (writer == null) {
                throw new ArgumentNullException(nameof(writer));
            }
            writer.WriteStringValue("kind", Kind);
            writer.WriteStringValue("nextPageToken", NextPageToken);
            // Each revision in the list is written through its own Serialize, so its extra fields
            // are written out too.
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Revision>("revisions", Revisions);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
