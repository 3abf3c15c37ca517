using Google.Apis.Kiota.Drive.Models;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System;
using System.Linq;
namespace Google.Apis.Kiota.Drive.Models {
    // One page of Team Drives. A null NextPageToken marks the last page.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class TeamDriveList : IAdditionalDataHolder, IParsable {
#pragma warning restore CS1591
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The kind of resource this is. Value: the fixed string "drive#teamDriveList".</summary>
        public string? Kind { get; set; }
        /// <summary>The page token for the next page of Team Drives. This field will be absent if the end of the Team Drives list has been reached. If the token is rejected for any reason, it should be discarded, and pagination should be restarted from the first page of results. The page token is typically valid for several hours. However, if new items are added or removed, your expected results might differ.</summary>
        public string? NextPageToken { get; set; }
        /// <summary>The list of Team Drives. If nextPageToken is populated, then this list may be incomplete and an additional page of results should be fetched.</summary>
        public List<TeamDrive>? TeamDrives { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.TeamDriveList"/> and sets the default values.
        /// </summary>
        public TeamDriveList() {
            // Starts empty so unknown fields of the page are kept.
            AdditionalData = new Dictionary<string, object>();
            // Default kind. It is replaced when the payload carries "kind".
            Kind = "drive#teamDriveList";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.TeamDriveList"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.TeamDriveList CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.TeamDriveList();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // A missing teamDrives array leaves TeamDrives null, not empty.
            return new Dictionary<string, Action<IParseNode>> {
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"nextPageToken", n => { NextPageToken = n.GetStringValue(); } },
                {"teamDrives", n => { TeamDrives = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.TeamDrive>(global::Google.Apis.Kiota.Drive.Models.TeamDrive.CreateFromDiscriminatorValue)?.AsList(); } },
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
            // Each drive is written through its own Serialize, including its nested objects and
            // extra fields.
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.TeamDrive>("teamDrives", TeamDrives);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
