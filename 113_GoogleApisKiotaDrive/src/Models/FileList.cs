namespace Google.Apis.Kiota.Drive.Models {
    #pragma warning disable CS0618
    using Google.Apis.Kiota.Drive.Models;
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Linq;
    using global::System.Text;
    using Microsoft.Kiota.Abstractions.Extensions;
    using Microsoft.Kiota.Abstractions.Serialization;
    /// <summary>A list of files.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class FileList : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable enable
        /// <summary>The list of files. If nextPageToken is populated, then this list may be incomplete and an additional page of results should be fetched.</summary>
        public List<global::Google.Apis.Kiota.Drive.Models.FileObject>? Files { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the search process was incomplete. If true, then some search results may be missing, since all documents were not searched. This can occur when searching multiple drives with the &quot;allDrives&quot; corpora, but all corpora couldn&apos;t be searched. When this happens, it&apos;s suggested that clients narrow their query by choosing a different corpus such as &quot;user&quot; or &quot;drive&quot;.</summary>
        public bool? IncompleteSearch { get; set; }
#nullable restore
#nullable enable
        /// <summary>Identifies what kind of resource this is. Value: the fixed string &quot;drive#fileList&quot;.</summary>
        public string? Kind { get; set; }
#nullable restore
#nullable enable
        /// <summary>The page token for the next page of files. This will be absent if the end of the files list has been reached. If the token is rejected for any reason, it should be discarded, and pagination should be restarted from the first page of results.</summary>
        public string? NextPageToken { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.FileList"/> and sets the default values.
        /// </summary>
        public FileList() {
            // Kind is preset to the fixed value the service uses for this resource. A payload that
            // carries "kind" overwrites it, and an explicit JSON null sets it to null, so code
            // should not assume it is never null after parsing.
            AdditionalData = new Dictionary<string, object>();
            Kind = "drive#fileList";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.FileList"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.FileList CreateFromDiscriminatorValue(IParseNode parseNode) {
            // No discriminator is read, because FileList has no subtypes. The node only has to be
            // non-null.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.FileList();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // When "files" is absent or null, Files stays null rather than becoming an empty list.
            // Callers that iterate a page must therefore handle null as well as an empty list.
            return new Dictionary<string, Action<IParseNode>> {
                {"files", n => { Files = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.FileObject>(global::Google.Apis.Kiota.Drive.Models.FileObject.CreateFromDiscriminatorValue)?.AsList(); } },
                {"incompleteSearch", n => { IncompleteSearch = n.GetBoolValue(); } },
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"nextPageToken", n => { NextPageToken = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // NextPageToken is written back unchanged. A page that was parsed and then
            // reserialized keeps its continuation token, so pagination can resume from that copy.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.FileObject>("files", Files);
            writer.WriteBoolValue("incompleteSearch", IncompleteSearch);
            writer.WriteStringValue("kind", Kind);
            writer.WriteStringValue("nextPageToken", NextPageToken);
            // Unknown members that were captured while parsing are emitted after the known fields.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
#nullable restore
