#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace Google.Apis.Kiota.Drive.Models {
    /// <summary>
    /// Information about the user, the user's Drive, and system capabilities.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class About : IAdditionalDataHolder, IParsable
    {
        /// <summary>The additionalData property</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable enable
        /// <summary>Whether the user has installed the requesting app.</summary>
        public bool? AppInstalled { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the user can create shared drives.</summary>
        public bool? CanCreateDrives { get; set; }
#nullable restore
#nullable enable
        /// <summary>Deprecated - use canCreateDrives instead.</summary>
        [Obsolete("")]
        public bool? CanCreateTeamDrives { get; set; }
#nullable restore
        /// <summary>A list of themes that are supported for shared drives.</summary>
        public List<global::Google.Apis.Kiota.Drive.Models.About_driveThemes>? DriveThemes { get; set; }
#nullable enable
        /// <summary>The exportFormats property</summary>
        public global::Google.Apis.Kiota.Drive.Models.About_exportFormats? ExportFormats { get; set; }
#nullable restore
        /// <summary>The palette of allowable folder colors as RGB hex strings.</summary>
        public List<string>? FolderColorPalette { get; set; }
        /// <summary>The importFormats property</summary>
        public global::Google.Apis.Kiota.Drive.Models.About_importFormats? ImportFormats { get; set; }
#nullable enable
        /// <summary>This is always drive#about.</summary>
        public string? Kind { get; set; }
#nullable restore
        /// <summary>The maxImportSizes property</summary>
        public global::Google.Apis.Kiota.Drive.Models.About_maxImportSizes? MaxImportSizes { get; set; }
#nullable enable
        /// <summary>The maximum upload size in bytes.</summary>
        public string? MaxUploadSize { get; set; }
#nullable restore
        /// <summary>The storageQuota property</summary>
        public global::Google.Apis.Kiota.Drive.Models.About_storageQuota? StorageQuota { get; set; }
#nullable enable
        /// <summary>Deprecated - use driveThemes instead.</summary>
        [Obsolete("")]
        public List<global::Google.Apis.Kiota.Drive.Models.About_teamDriveThemes>? TeamDriveThemes { get; set; }
#nullable restore
#nullable enable
        /// <summary>The user property</summary>
        public global::Google.Apis.Kiota.Drive.Models.User? User { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.About"/> and sets the default values.
        /// </summary>
        public About()
        {
            // Created empty so that unknown JSON properties have a place to be kept and written
            // back out by Serialize.
            AdditionalData = new Dictionary<string, object>();
            // Kind is preset to "drive#about"; deserializing replaces it with whatever the
            // payload's "kind" holds, even null.
            Kind = "drive#about";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.About"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.About CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // Only the null check uses parseNode; there is no subtype, so every payload yields a
            // plain About.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.About();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Keys must match the JSON property names exactly; a property without an entry here
            // falls into AdditionalData instead.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"appInstalled", n => { AppInstalled = n.GetBoolValue(); } },
                {"canCreateDrives", n => { CanCreateDrives = n.GetBoolValue(); } },
                {"canCreateTeamDrives", n => { CanCreateTeamDrives = n.GetBoolValue(); } },
                {"driveThemes", n => { DriveThemes = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.About_driveThemes>(global::Google.Apis.Kiota.Drive.Models.About_driveThemes.CreateFromDiscriminatorValue)?.AsList(); } },
                {"exportFormats", n => { ExportFormats = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.About_exportFormats>(global::Google.Apis.Kiota.Drive.Models.About_exportFormats.CreateFromDiscriminatorValue); } },
                {"folderColorPalette", n => { FolderColorPalette = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                {"importFormats", n => { ImportFormats = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.About_importFormats>(global::Google.Apis.Kiota.Drive.Models.About_importFormats.CreateFromDiscriminatorValue); } },
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"maxImportSizes", n => { MaxImportSizes = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.About_maxImportSizes>(global::Google.Apis.Kiota.Drive.Models.About_maxImportSizes.CreateFromDiscriminatorValue); } },
                {"maxUploadSize", n => { MaxUploadSize = n.GetStringValue(); } },
                {"storageQuota", n => { StorageQuota = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.About_storageQuota>(global::Google.Apis.Kiota.Drive.Models.About_storageQuota.CreateFromDiscriminatorValue); } },
                {"teamDriveThemes", n => { TeamDriveThemes = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.About_teamDriveThemes>(global::Google.Apis.Kiota.Drive.Models.About_teamDriveThemes.CreateFromDiscriminatorValue)?.AsList(); } },
                {"user", n => { User = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.User>(global::Google.Apis.Kiota.Drive.Models.User.CreateFromDiscriminatorValue); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // Null fields are passed through as-is; whether they are written or skipped is the
            // writer's choice.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Each write uses the same key as the matching deserializer entry, so a read then
            // write round-trips the same names.
            writer.WriteBoolValue("appInstalled", AppInstalled);
            writer.WriteBoolValue("canCreateDrives", CanCreateDrives);
            // The obsolete field is still read and written so payloads that carry it keep it on
            // round trip.
            writer.WriteBoolValue("canCreateTeamDrives", CanCreateTeamDrives);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.About_driveThemes>("driveThemes", DriveThemes);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.About_exportFormats>("exportFormats", ExportFormats);
            writer.WriteCollectionOfPrimitiveValues<string>("folderColorPalette", FolderColorPalette);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.About_importFormats>("importFormats", ImportFormats);
            writer.WriteStringValue("kind", Kind);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.About_maxImportSizes>("maxImportSizes", MaxImportSizes);
            writer.WriteStringValue("maxUploadSize", MaxUploadSize);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.About_storageQuota>("storageQuota", StorageQuota);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.About_teamDriveThemes>("teamDriveThemes", TeamDriveThemes);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.User>("user", User);
            // Additional data is written last; a key here that repeats a named property would be
            // written twice.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
