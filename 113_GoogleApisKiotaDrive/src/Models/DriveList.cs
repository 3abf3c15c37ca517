#pragma warning disable CS0618
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.Drive.Models {
    /// <summary>
    /// One page of a shared drive listing. While NextPageToken is set, Drives may be incomplete.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class DriveList : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable enable
        /// <summary>The list of shared drives. If nextPageToken is populated, then this list may be incomplete and an additional page of results should be fetched.</summary>
        public List<global::Google.Apis.Kiota.Drive.Models.Drive>? Drives { get; set; }
#nullable restore
#nullable enable
        /// <summary>Identifies what kind of resource this is. Value: the fixed string "drive#driveList".</summary>
        public string? Kind { get; set; }
#nullable restore
#nullable enable
        /// <summary>The page token for the next page of shared drives. This will be absent if the end of the list has been reached. If the token is rejected for any reason, it should be discarded, and pagination should be restarted from the first page of results.</summary>
        public string? NextPageToken { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.DriveList"/> and sets the default values.
        /// </summary>
        public DriveList() {
            // Unknown fields read from the page are kept and written back out by Serialize.
            AdditionalData = new Dictionary<string, object>();
            // Defaults to the fixed listing tag. A "kind" value in the payload replaces it.
            Kind = "drive#driveList";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.DriveList"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.DriveList CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Always returns a DriveList; nothing in the node picks the type.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.DriveList();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // AsList turns the parsed sequence into a List, and the null-conditional keeps Drives
            // null when the collection comes back null instead of throwing.
            return new Dictionary<string, Action<IParseNode>> {
                {"drives", n => { Drives = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Drive>(global::Google.Apis.Kiota.Drive.Models.Drive.CreateFromDiscriminatorValue)?.AsList(); } },
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"nextPageToken", n => { NextPageToken = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // An empty Drives list is still passed to the writer, while a null list is handed over
            // as null.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Drive>("drives", Drives);
            writer.WriteStringValue("kind", Kind);
            writer.WriteStringValue("nextPageToken", NextPageToken);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
