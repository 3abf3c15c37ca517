using Google.Apis.Kiota.Drive.Models;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
namespace Google.Apis.Kiota.Drive.Models {
    #pragma warning disable CS1591
    /// <summary>
    /// The metadata for a file.
    /// </summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public class FileObject : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>A collection of arbitrary key-value pairs which are private to the requesting app.
        /// Entries with null values are cleared in update and copy requests.</summary>
        public File_appProperties? AppProperties { get; set; }
        /// <summary>Capabilities the current user has on the file. Each capability corresponds to a fine-grained action that a user may take.</summary>
        public File_capabilities? Capabilities { get; set; }
        /// <summary>Additional information about the content of the file. These fields are never populated in responses.</summary>
        public File_contentHints? ContentHints { get; set; }
        /// <summary>Restrictions for accessing the content of the file. Only populated if such a restriction exists.</summary>
        public List<ContentRestriction>? ContentRestrictions { get; set; }
        /// <summary>Whether the user is allowed to copy the file.</summary>
        public bool? CopyRequiresWriterPermission { get; set; }
        /// <summary>The time at which the file was created (RFC 3339 date-time).</summary>
        public DateTimeOffset? CreatedTime { get; set; }
        /// <summary>A short description of the file.</summary>
        public string? Description { get; set; }
        /// <summary>ID of the shared drive the file resides in. Only populated for items in shared drives.</summary>
        public string? DriveId { get; set; }
        /// <summary>Whether the file has been explicitly trashed, as opposed to recursively trashed from a parent folder.</summary>
        public bool? ExplicitlyTrashed { get; set; }
        /// <summary>Links for exporting the file to other formats.</summary>
        public File_exportLinks? ExportLinks { get; private set; }
        /// <summary>The final component of fullFileExtension. This is only available for files with binary content in Google Drive.</summary>
        public string? FileExtension { get; set; }
        /// <summary>The color for a folder or a shortcut to a folder as an RGB hex string.
        /// The supported colors are published in the folderColorPalette field of the About resource.
        /// If an unsupported color is specified, it will be changed to the closest color in the palette.
        /// Not populated for shortcuts.</summary>
        public string? FolderColorRgb { get; set; }
        /// <summary>The full file extension extracted from the name field. May contain multiple concatenated extensions, such as "tar.gz".
        /// This is only available for files with binary content in Google Drive.
        /// This is automatically updated when the name field changes, however it is not cleared if the new name does not contain a valid extension.</summary>
        public string? FullFileExtension { get; set; }
        /// <summary>Whether any users are granted file access directly on this file. This field is only populated for shared drive files.</summary>
        public bool? HasAugmentedPermissions { get; set; }
        /// <summary>Whether this file has a thumbnail, not counting default thumbnails.</summary>
        public bool? HasThumbnail { get; set; }
        /// <summary>The ID of the file's head revision.
        /// This is currently only available for files with binary content in Google Drive.</summary>
        public string? HeadRevisionId { get; set; }
        /// <summary>A static, unauthenticated link to the file's icon.</summary>
        public string? IconLink { get; set; }
        /// <summary>The ID of the file.</summary>
        public string? Id { get; set; }
        /// <summary>Additional metadata about image media, if available.</summary>
        public File_imageMediaMetadata? ImageMediaMetadata { get; set; }
        /// <summary>Whether the file's sharing permissions are inherited from its parent folders. This field is false for items in shared drives and cannot be modified or set through the API.
        /// Modifications to sharing can be made through the permissions methods, but this change is not returned as part of the file resource.</summary>
        public bool? InheritedPermissionsDisabled { get; set; }
        /// <summary>Whether the file was created or opened by the requesting app.</summary>
        public bool? IsAppAuthorized { get; set; }
        /// <summary>The resource type for a file. This is always drive#file.</summary>
        public string? Kind { get; set; }
        /// <summary>A group of labels for the file.</summary>
        public File_labelInfo? LabelInfo { get; set; }
        /// <summary>The last user to modify the file.</summary>
        public User? LastModifyingUser { get; set; }
        /// <summary>Contains details about the link URLs that clients are using to refer to this item.</summary>
        public File_linkShareMetadata? LinkShareMetadata { get; set; }
        /// <summary>The MD5 checksum for the content of the file.
        /// This is only applicable to files with binary content in Google Drive.</summary>
        public string? Md5Checksum { get; set; }
        /// <summary>The MIME type of the file.
        /// Drive will attempt to automatically detect an appropriate value from uploaded content, if no value is provided.
        /// The value cannot be changed unless a new revision is uploaded.
        /// If a file is created with a Google Doc MIME type, the uploaded content will be imported if possible.
        /// The supported import formats are published in the About resource.</summary>
        public string? MimeType { get; set; }
        /// <summary>Whether the file has been modified by this user.</summary>
        public bool? ModifiedByMe { get; set; }
        /// <summary>The last time the file was modified by the user (RFC 3339 date-time).</summary>
        public DateTimeOffset? ModifiedByMeTime { get; set; }
        /// <summary>The last time the file was modified by anyone (RFC 3339 date-time).
        /// Note that setting modifiedTime will also update modifiedByMeTime for the user.</summary>
        public DateTimeOffset? ModifiedTime { get; set; }
        /// <summary>The name of the file. This is not necessarily unique within a folder. Note that for immutable items such as the top level folders of shared drives,
        /// My Drive root folder, and Application Data folder the name is constant.</summary>
        public string? Name { get; set; }
        /// <summary>The original filename of the uploaded content if available,
        /// or else the original value of the name field. This is only available for files with binary content in Google Drive.</summary>
        public string? OriginalFilename { get; set; }
        /// <summary>Whether the user owns the file. Not populated for items in shared drives.</summary>
        public bool? OwnedByMe { get; set; }
        /// <summary>The owners of the file.
        /// Currently, only certain legacy files may have more than one owner. Not populated for items in shared drives.</summary>
        public List<User>? Owners { get; set; }
        /// <summary>The IDs of the parent folders which contain the file.
        /// If not specified as part of a create request, the file will be placed directly in the user's My Drive folder.
        /// If not specified as part of a copy request, the file will inherit any discoverable parents of the source file.
        /// Update requests must use the addParents and removeParents parameters to modify the parents list.</summary>
        public List<string>? Parents { get; set; }
        /// <summary>List of permission IDs for users with access to this file.</summary>
        public List<string>? PermissionIds { get; set; }
        /// <summary>The list of permissions for users with access to this file. Not populated for items in shared drives.</summary>
        public List<Permission>? Permissions { get; set; }
        /// <summary>A collection of arbitrary key-value pairs which are visible to all apps.
        /// Entries with null values are cleared in update and copy requests.</summary>
        public File_properties? Properties { get; set; }
        /// <summary>The number of storage quota bytes used by the file.
        /// This includes the head revision as well as previous revisions with keepForever enabled.</summary>
        public string? QuotaBytesUsed { get; set; }
        /// <summary>The ResourceKey for the file.</summary>
        public string? ResourceKey { get; set; }
        /// <summary>The SHA1 checksum associated with this file, if available.
        /// This field is only populated for files with content stored in Google Drive;
        /// it is not populated for Docs Editors or shortcut files.</summary>
        public string? Sha1Checksum { get; set; }
        /// <summary>The SHA256 checksum associated with this file, if available.
        /// This field is only populated for files with content stored in Google Drive; it is not populated for Docs Editors or shortcut files.</summary>
        public string? Sha256Checksum { get; set; }
        /// <summary>Whether the file has been shared. Not populated for items in shared drives.</summary>
        public bool? Shared { get; set; }
        /// <summary>The time at which the file was shared with the user, if applicable (RFC 3339 date-time).</summary>
        public DateTimeOffset? SharedWithMeTime { get; set; }
        /// <summary>The user who shared the file with the requesting user, if applicable.</summary>
        public User? SharingUser { get; set; }
        /// <summary>Shortcut file details. Only populated for shortcut files, which have the mimeType field set to application/vnd.google-apps.shortcut.</summary>
        public File_shortcutDetails? ShortcutDetails { get; set; }
        /// <summary>The size of the file's content in bytes. This is only applicable to files with binary content in Google Drive.</summary>
        public string? Size { get; set; }
        /// <summary>The list of spaces which contain the file.
        /// The currently supported values are 'drive', 'appDataFolder' and 'photos'.</summary>
        public List<string>? Spaces { get; set; }
        /// <summary>Whether the user has starred the file.</summary>
        public bool? Starred { get; set; }
        /// <summary>Deprecated: use driveId instead.</summary>
        [Obsolete("This property is deprecated, use `driveId` instead.")]
        public string? TeamDriveId { get; set; }
        /// <summary>A short-lived link to the file's thumbnail, if available. Typically lasts on the order of hours. Only populated when the requesting app can access the file's content.
        /// If the file isn't shared publicly, the URL returned in Files.thumbnailLink must be fetched using a credentialed request.</summary>
        public string? ThumbnailLink { get; set; }
        /// <summary>The thumbnail version for use in thumbnail cache invalidation.</summary>
        public string? ThumbnailVersion { get; set; }
        /// <summary>Whether the file has been trashed, either explicitly or from a trashed parent folder. Only the owner may trash a file, and other users cannot see files in the owner's trash.</summary>
        public bool? Trashed { get; set; }
        /// <summary>The time that the item was trashed (RFC 3339 date-time). Only populated for items in shared drives.</summary>
        public DateTimeOffset? TrashedTime { get; set; }
        /// <summary>The user who trashed the item. Only populated for items in shared drives.</summary>
        public User? TrashingUser { get; set; }
        /// <summary>A monotonically increasing version number for the file.
        /// This reflects every change made to the file on the server, even those not visible to the user.</summary>
        public string? Version { get; set; }
        /// <summary>Additional metadata about video media.
        /// This may not be available immediately upon upload.</summary>
        public File_videoMediaMetadata? VideoMediaMetadata { get; set; }
        /// <summary>Whether the file has been viewed by this user.</summary>
        public bool? ViewedByMe { get; set; }
        /// <summary>The last time the file was viewed by the user (RFC 3339 date-time).</summary>
        public DateTimeOffset? ViewedByMeTime { get; set; }
        /// <summary>Deprecated: use capabilities/canCopy.</summary>
        [Obsolete("This property is deprecated, use `capabilities/canCopy` instead.")]
        public bool? ViewersCanCopyContent { get; set; }
        /// <summary>A link for downloading the content of the file in a browser using cookie based authentication.
        /// In cases where the content is shared publicly, the content can be downloaded without any credentials.</summary>
        public string? WebContentLink { get; set; }
        /// <summary>A link for opening the file in a relevant Google editor or viewer in a browser.</summary>
        public string? WebViewLink { get; set; }
        /// <summary>Whether users with only writer permission can modify the file's permissions. Not populated for items in shared drives.</summary>
        public bool? WritersCanShare { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="FileObject"/> and sets the default values.
        /// </summary>
        public FileObject() {
            AdditionalData = new Dictionary<string, object>();
            Kind = "drive#file";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// </summary>
        public static global::Google.Apis.Kiota.Drive.Models.FileObject CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.FileObject();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            return new Dictionary<string, Action<IParseNode>> {
                { "appProperties", n => { AppProperties = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.File_appProperties>(global::Google.Apis.Kiota.Drive.Models.File_appProperties.CreateFromDiscriminatorValue); } },
                { "capabilities", n => { Capabilities = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.File_capabilities>(global::Google.Apis.Kiota.Drive.Models.File_capabilities.CreateFromDiscriminatorValue); } },
                { "contentHints", n => { ContentHints = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.File_contentHints>(global::Google.Apis.Kiota.Drive.Models.File_contentHints.CreateFromDiscriminatorValue); } },
                { "contentRestrictions", n => { ContentRestrictions = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.ContentRestriction>(global::Google.Apis.Kiota.Drive.Models.ContentRestriction.CreateFromDiscriminatorValue)?.AsList(); } },
                { "copyRequiresWriterPermission", n => { CopyRequiresWriterPermission = n.GetBoolValue(); } },
                { "createdTime", n => { CreatedTime = n.GetDateTimeOffsetValue(); } },
                { "description", n => { Description = n.GetStringValue(); } },
                { "driveId", n => { DriveId = n.GetStringValue(); } },
                { "explicitlyTrashed", n => { ExplicitlyTrashed = n.GetBoolValue(); } },
                { "exportLinks", n => { ExportLinks = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.File_exportLinks>(global::Google.Apis.Kiota.Drive.Models.File_exportLinks.CreateFromDiscriminatorValue); } },
                { "fileExtension", n => { FileExtension = n.GetStringValue(); } },
                { "folderColorRgb", n => { FolderColorRgb = n.GetStringValue(); } },
                { "fullFileExtension", n => { FullFileExtension = n.GetStringValue(); } },
                { "hasAugmentedPermissions", n => { HasAugmentedPermissions = n.GetBoolValue(); } },
                { "hasThumbnail", n => { HasThumbnail = n.GetBoolValue(); } },
                { "headRevisionId", n => { HeadRevisionId = n.GetStringValue(); } },
                { "iconLink", n => { IconLink = n.GetStringValue(); } },
                { "id", n => { Id = n.GetStringValue(); } },
                { "imageMediaMetadata", n => { ImageMediaMetadata = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.File_imageMediaMetadata>(global::Google.Apis.Kiota.Drive.Models.File_imageMediaMetadata.CreateFromDiscriminatorValue); } },
                { "inheritedPermissionsDisabled", n => { InheritedPermissionsDisabled = n.GetBoolValue(); } },
                { "isAppAuthorized", n => { IsAppAuthorized = n.GetBoolValue(); } },
                { "kind", n => { Kind = n.GetStringValue(); } },
                { "labelInfo", n => { LabelInfo = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.File_labelInfo>(global::Google.Apis.Kiota.Drive.Models.File_labelInfo.CreateFromDiscriminatorValue); } },
                { "lastModifyingUser", n => { LastModifyingUser = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.User>(global::Google.Apis.Kiota.Drive.Models.User.CreateFromDiscriminatorValue); } },
                { "linkShareMetadata", n => { LinkShareMetadata = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.File_linkShareMetadata>(global::Google.Apis.Kiota.Drive.Models.File_linkShareMetadata.CreateFromDiscriminatorValue); } },
                { "md5Checksum", n => { Md5Checksum = n.GetStringValue(); } },
                { "mimeType", n => { MimeType = n.GetStringValue(); } },
                { "modifiedByMe", n => { ModifiedByMe = n.GetBoolValue(); } },
                { "modifiedByMeTime", n => { ModifiedByMeTime = n.GetDateTimeOffsetValue(); } },
                { "modifiedTime", n => { ModifiedTime = n.GetDateTimeOffsetValue(); } },
                { "name", n => { Name = n.GetStringValue(); } },
                { "originalFilename", n => { OriginalFilename = n.GetStringValue(); } },
                { "ownedByMe", n => { OwnedByMe = n.GetBoolValue(); } },
                { "owners", n => { Owners = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.User>(global::Google.Apis.Kiota.Drive.Models.User.CreateFromDiscriminatorValue)?.AsList(); } },
                { "parents", n => { Parents = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                { "permissionIds", n => { PermissionIds = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                { "permissions", n => { Permissions = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Permission>(global::Google.Apis.Kiota.Drive.Models.Permission.CreateFromDiscriminatorValue)?.AsList(); } },
                { "properties", n => { Properties = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.File_properties>(global::Google.Apis.Kiota.Drive.Models.File_properties.CreateFromDiscriminatorValue); } },
                { "quotaBytesUsed", n => { QuotaBytesUsed = n.GetStringValue(); } },
                { "resourceKey", n => { ResourceKey = n.GetStringValue(); } },
                { "sha1Checksum", n => { Sha1Checksum = n.GetStringValue(); } },
                { "sha256Checksum", n => { Sha256Checksum = n.GetStringValue(); } },
                { "shared", n => { Shared = n.GetBoolValue(); } },
                { "sharedWithMeTime", n => { SharedWithMeTime = n.GetDateTimeOffsetValue(); } },
                { "sharingUser", n => { SharingUser = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.User>(global::Google.Apis.Kiota.Drive.Models.User.CreateFromDiscriminatorValue); } },
                { "shortcutDetails", n => { ShortcutDetails = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.File_shortcutDetails>(global::Google.Apis.Kiota.Drive.Models.File_shortcutDetails.CreateFromDiscriminatorValue); } },
                { "size", n => { Size = n.GetStringValue(); } },
                { "spaces", n => { Spaces = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                { "starred", n => { Starred = n.GetBoolValue(); } },
                { "teamDriveId", n => { TeamDriveId = n.GetStringValue(); } },
                { "thumbnailLink", n => { ThumbnailLink = n.GetStringValue(); } },
                { "thumbnailVersion", n => { ThumbnailVersion = n.GetStringValue(); } },
                { "trashed", n => { Trashed = n.GetBoolValue(); } },
                { "trashedTime", n => { TrashedTime = n.GetDateTimeOffsetValue(); } },
                { "trashingUser", n => { TrashingUser = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.User>(global::Google.Apis.Kiota.Drive.Models.User.CreateFromDiscriminatorValue); } },
                { "version", n => { Version = n.GetStringValue(); } },
                { "videoMediaMetadata", n => { VideoMediaMetadata = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.File_videoMediaMetadata>(global::Google.Apis.Kiota.Drive.Models.File_videoMediaMetadata.CreateFromDiscriminatorValue); } },
                { "viewedByMe", n => { ViewedByMe = n.GetBoolValue(); } },
                { "viewedByMeTime", n => { ViewedByMeTime = n.GetDateTimeOffsetValue(); } },
                { "viewersCanCopyContent", n => { ViewersCanCopyContent = n.GetBoolValue(); } },
                { "webContentLink", n => { WebContentLink = n.GetStringValue(); } },
                { "webViewLink", n => { WebViewLink = n.GetStringValue(); } },
                { "writersCanShare", n => { WritersCanShare = n.GetBoolValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.File_appProperties>("appProperties", AppProperties);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.File_capabilities>("capabilities", Capabilities);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.File_contentHints>("contentHints", ContentHints);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.ContentRestriction>("contentRestrictions", ContentRestrictions);
            writer.WriteBoolValue("copyRequiresWriterPermission", CopyRequiresWriterPermission);
            writer.WriteDateTimeOffsetValue("createdTime", CreatedTime);
            writer.WriteStringValue("description", Description);
            writer.WriteStringValue("driveId", DriveId);
            writer.WriteBoolValue("explicitlyTrashed", ExplicitlyTrashed);
            writer.WriteStringValue("fileExtension", FileExtension);
            writer.WriteStringValue("folderColorRgb", FolderColorRgb);
            writer.WriteStringValue("fullFileExtension", FullFileExtension);
            writer.WriteBoolValue("hasAugmentedPermissions", HasAugmentedPermissions);
            writer.WriteBoolValue("hasThumbnail", HasThumbnail);
            writer.WriteStringValue("headRevisionId", HeadRevisionId);
            writer.WriteStringValue("iconLink", IconLink);
            writer.WriteStringValue("id", Id);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.File_imageMediaMetadata>("imageMediaMetadata", ImageMediaMetadata);
            writer.WriteBoolValue("inheritedPermissionsDisabled", InheritedPermissionsDisabled);
            writer.WriteBoolValue("isAppAuthorized", IsAppAuthorized);
            writer.WriteStringValue("kind", Kind);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.File_labelInfo>("labelInfo", LabelInfo);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.User>("lastModifyingUser", LastModifyingUser);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.File_linkShareMetadata>("linkShareMetadata", LinkShareMetadata);
            writer.WriteStringValue("md5Checksum", Md5Checksum);
            writer.WriteStringValue("mimeType", MimeType);
            writer.WriteBoolValue("modifiedByMe", ModifiedByMe);
            writer.WriteDateTimeOffsetValue("modifiedByMeTime", ModifiedByMeTime);
            writer.WriteDateTimeOffsetValue("modifiedTime", ModifiedTime);
            writer.WriteStringValue("name", Name);
            writer.WriteStringValue("originalFilename", OriginalFilename);
            writer.WriteBoolValue("ownedByMe", OwnedByMe);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.User>("owners", Owners);
            writer.WriteCollectionOfPrimitiveValues<string>("parents", Parents);
            writer.WriteCollectionOfPrimitiveValues<string>("permissionIds", PermissionIds);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Permission>("permissions", Permissions);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.File_properties>("properties", Properties);
            writer.WriteStringValue("quotaBytesUsed", QuotaBytesUsed);
            writer.WriteStringValue("resourceKey", ResourceKey);
            writer.WriteStringValue("sha1Checksum", Sha1Checksum);
            writer.WriteStringValue("sha256Checksum", Sha256Checksum);
            writer.WriteBoolValue("shared", Shared);
            writer.WriteDateTimeOffsetValue("sharedWithMeTime", SharedWithMeTime);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.User>("sharingUser", SharingUser);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.File_shortcutDetails>("shortcutDetails", ShortcutDetails);
            writer.WriteStringValue("size", Size);
            writer.WriteCollectionOfPrimitiveValues<string>("spaces", Spaces);
            writer.WriteBoolValue("starred", Starred);
            writer.WriteStringValue("teamDriveId", TeamDriveId);
            writer.WriteStringValue("thumbnailLink", ThumbnailLink);
            writer.WriteStringValue("thumbnailVersion", ThumbnailVersion);
            writer.WriteBoolValue("trashed", Trashed);
            writer.WriteDateTimeOffsetValue("trashedTime", TrashedTime);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.User>("trashingUser", TrashingUser);
            writer.WriteStringValue("version", Version);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.File_videoMediaMetadata>("videoMediaMetadata", VideoMediaMetadata);
            writer.WriteBoolValue("viewedByMe", ViewedByMe);
            writer.WriteDateTimeOffsetValue("viewedByMeTime", ViewedByMeTime);
            writer.WriteBoolValue("viewersCanCopyContent", ViewersCanCopyContent);
            writer.WriteStringValue("webContentLink", WebContentLink);
            writer.WriteStringValue("webViewLink", WebViewLink);
            writer.WriteBoolValue("writersCanShare", WritersCanShare);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS1591
