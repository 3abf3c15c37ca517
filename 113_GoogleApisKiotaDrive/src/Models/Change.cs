using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace Google.Apis.Kiota.Drive.Models {
    /// <summary>
    /// One entry of a change feed, covering either a file or a shared drive, with the older team
    /// drive fields still carried alongside the newer ones.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Change : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The type of the change.</summary>
        public string? ChangeType { get; set; }
        /// <summary>The updated state of the shared drive.</summary>
        public Drive? Drive { get; set; }
        /// <summary>The ID of the shared drive associated with this change.</summary>
        public string? DriveId { get; set; }
        /// <summary>The updated state of the file. Present if the type is file and the file has not been removed.</summary>
        public FileObject? File { get; set; }
        /// <summary>The ID of the file associated with this change.</summary>
        public string? FileId { get; set; }
        /// <summary>The kind of item this is. For lists of changes, this is always drive#change.</summary>
        public string? Kind { get; set; }
        /// <summary>Whether the file or shared drive has been removed from this list of changes, for example by deletion or loss of access.</summary>
        public bool? Removed { get; set; }
        /// <summary>[Deprecated] The updated state of the shared drive. Use the drive key instead.</summary>
        public TeamDrive? TeamDrive { get; set; }
        /// <summary>[Deprecated] The ID of the shared drive associated with this change. Use the driveId field instead.</summary>
        [global::System.Obsolete]
        public string? TeamDriveId { get; set; }
        /// <summary>The time of this modification.</summary>
        public DateTimeOffset? Time { get; set; }
        /// <summary>[Deprecated] The type of the change. Use the changeType field instead.</summary>
        [global::System.Obsolete]
        public string? Type { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.Change"/> and sets the default values.
        /// </summary>
        public Change() {
            // Starts empty so fields the model does not know about can be stored during parsing
            // without a null check.
            AdditionalData = new Dictionary<string, object>();
            // Default tag for a newly built change; parsing replaces it with whatever the payload
            // sends.
            Kind = "drive#change";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.Change"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.Change CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Always returns a plain Change whatever the payload holds, because no discriminator
            // is read.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.Change();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // The obsolete "teamDriveId" and "type" fields are still mapped, so payloads that send
            // only the old names keep their values.
            return new Dictionary<string, Action<IParseNode>> {
                {"changeType", n => { ChangeType = n.GetStringValue(); } },
                {"drive", n => { Drive = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.Drive>(global::Google.Apis.Kiota.Drive.Models.Drive.CreateFromDiscriminatorValue); } },
                {"driveId", n => { DriveId = n.GetStringValue(); } },
                {"file", n => { File = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.FileObject>(global::Google.Apis.Kiota.Drive.Models.FileObject.CreateFromDiscriminatorValue); } },
                {"fileId", n => { FileId = n.GetStringValue(); } },
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"removed", n => { Removed = n.GetBoolValue(); } },
                {"teamDrive", n => { TeamDrive = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.TeamDrive>(global::Google.Apis.Kiota.Drive.Models.TeamDrive.CreateFromDiscriminatorValue); } },
                {"teamDriveId", n => { TeamDriveId = n.GetStringValue(); } },
                {"time", n => { Time = n.GetDateTimeOffsetValue(); } },
                {"type", n => { Type = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Serializing with no writer fails at once instead of partway through the output.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("changeType", ChangeType);
            // Nested objects are written through their own Serialize; a null Drive or File is
            // handed to the writer as is.
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.Drive>("drive", Drive);
            writer.WriteStringValue("driveId", DriveId);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.FileObject>("file", File);
            writer.WriteStringValue("fileId", FileId);
            writer.WriteStringValue("kind", Kind);
            writer.WriteBoolValue("removed", Removed);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.TeamDrive>("teamDrive", TeamDrive);
            // Obsolete fields are still written, so an object read and written again keeps both
            // the old and the new names.
            writer.WriteStringValue("teamDriveId", TeamDriveId);
            // The time is written as a DateTimeOffset, so its offset goes out with it; a null
            // value is handed to the writer unchanged.
            writer.WriteDateTimeOffsetValue("time", Time);
            writer.WriteStringValue("type", Type);
            // Unknown fields come last and are not checked against the known names above.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
