#pragma warning disable CS0618
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.Drive.Models {
    /// <summary>
    /// Flags for what the current user may do on a shared drive, as reported by the service.
    /// Setting them locally grants nothing; they are only read and written as JSON.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Drive_capabilities : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable enable
        /// <summary>Whether the current user can add children to folders in this Shared Drive.</summary>
        public bool? CanAddChildren { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the copyRequiresWriterPermission restriction of this Shared Drive can be modified by the current user.</summary>
        public bool? CanChangeCopyRequiresWriterPermissionRestriction { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the domainUsersOnly restriction of this Shared Drive can be modified by the current user.</summary>
        public bool? CanChangeDomainUsersOnlyRestriction { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the background of this Shared Drive can be modified by the current user.</summary>
        public bool? CanChangeDriveBackground { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the driveMembersOnly restriction of this Shared Drive can be modified by the current user.</summary>
        public bool? CanChangeDriveMembersOnlyRestriction { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the sharingFoldersRequiresOrganizerPermission restriction of this Shared Drive can be modified by the current user.</summary>
        public bool? CanChangeSharingFoldersRequiresOrganizerPermissionRestriction { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the current user can comment on files in this Shared Drive.</summary>
        public bool? CanComment { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the current user can copy files in this Shared Drive.</summary>
        public bool? CanCopy { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the current user can delete children from folders in this Shared Drive.</summary>
        public bool? CanDeleteChildren { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the current user can delete this Shared Drive. Attempting to delete the Shared Drive may still fail if there are untrashed items inside the Shared Drive.</summary>
        public bool? CanDeleteDrive { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the current user can download files in this Shared Drive.</summary>
        public bool? CanDownload { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the current user can edit files in this Shared Drive</summary>
        public bool? CanEdit { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the current user can list the children of folders in this Shared Drive.</summary>
        public bool? CanListChildren { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the current user can add members to this Shared Drive or remove them or change their role.</summary>
        public bool? CanManageMembers { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the current user can read the revisions resource of files in this Shared Drive.</summary>
        public bool? CanReadRevisions { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the current user can rename files or folders in this Shared Drive.</summary>
        public bool? CanRename { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the current user can rename this Shared Drive.</summary>
        public bool? CanRenameDrive { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the current user can reset the Shared Drive restrictions to defaults.</summary>
        public bool? CanResetDriveRestrictions { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether files in this Shared Drive can be shared into other Shared Drives or personal myDrive by the current user.</summary>
        public bool? CanShare { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the current user can trash children from folders in this Shared Drive.</summary>
        public bool? CanTrashChildren { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.Drive_capabilities"/> and sets the default values.
        /// </summary>
        public Drive_capabilities() {
            // Unknown capability flags that this class does not declare are kept here, so a round
            // trip does not drop them.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.Drive_capabilities"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.Drive_capabilities CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Always returns a new Drive_capabilities; the node is only checked for null.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.Drive_capabilities();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Each entry reads one boolean field. A capability missing from the payload stays
            // null, which means unknown rather than denied.
            return new Dictionary<string, Action<IParseNode>> {
                {"canAddChildren", n => { CanAddChildren = n.GetBoolValue(); } },
                {"canChangeCopyRequiresWriterPermissionRestriction", n => { CanChangeCopyRequiresWriterPermissionRestriction = n.GetBoolValue(); } },
                {"canChangeDomainUsersOnlyRestriction", n => { CanChangeDomainUsersOnlyRestriction = n.GetBoolValue(); } },
                {"canChangeDriveBackground", n => { CanChangeDriveBackground = n.GetBoolValue(); } },
                {"canChangeDriveMembersOnlyRestriction", n => { CanChangeDriveMembersOnlyRestriction = n.GetBoolValue(); } },
                {"canChangeSharingFoldersRequiresOrganizerPermissionRestriction", n => { CanChangeSharingFoldersRequiresOrganizerPermissionRestriction = n.GetBoolValue(); } },
                {"canComment", n => { CanComment = n.GetBoolValue(); } },
                {"canCopy", n => { CanCopy = n.GetBoolValue(); } },
                {"canDeleteChildren", n => { CanDeleteChildren = n.GetBoolValue(); } },
                {"canDeleteDrive", n => { CanDeleteDrive = n.GetBoolValue(); } },
                {"canDownload", n => { CanDownload = n.GetBoolValue(); } },
                {"canEdit", n => { CanEdit = n.GetBoolValue(); } },
                {"canListChildren", n => { CanListChildren = n.GetBoolValue(); } },
                {"canManageMembers", n => { CanManageMembers = n.GetBoolValue(); } },
                {"canReadRevisions", n => { CanReadRevisions = n.GetBoolValue(); } },
                {"canRename", n => { CanRename = n.GetBoolValue(); } },
                {"canRenameDrive", n => { CanRenameDrive = n.GetBoolValue(); } },
                {"canResetDriveRestrictions", n => { CanResetDriveRestrictions = n.GetBoolValue(); } },
                {"canShare", n => { CanShare = n.GetBoolValue(); } },
                {"canTrashChildren", n => { CanTrashChildren = n.GetBoolValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Every declared flag is passed to the writer, including null ones. Unknown flags kept
            // in AdditionalData are written last.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteBoolValue("canAddChildren", CanAddChildren);
            writer.WriteBoolValue("canChangeCopyRequiresWriterPermissionRestriction", CanChangeCopyRequiresWriterPermissionRestriction);
            writer.WriteBoolValue("canChangeDomainUsersOnlyRestriction", CanChangeDomainUsersOnlyRestriction);
            writer.WriteBoolValue("canChangeDriveBackground", CanChangeDriveBackground);
            writer.WriteBoolValue("canChangeDriveMembersOnlyRestriction", CanChangeDriveMembersOnlyRestriction);
            writer.WriteBoolValue("canChangeSharingFoldersRequiresOrganizerPermissionRestriction", CanChangeSharingFoldersRequiresOrganizerPermissionRestriction);
            writer.WriteBoolValue("canComment", CanComment);
            writer.WriteBoolValue("canCopy", CanCopy);
            writer.WriteBoolValue("canDeleteChildren", CanDeleteChildren);
            writer.WriteBoolValue("canDeleteDrive", CanDeleteDrive);
            writer.WriteBoolValue("canDownload", CanDownload);
            writer.WriteBoolValue("canEdit", CanEdit);
            writer.WriteBoolValue("canListChildren", CanListChildren);
            writer.WriteBoolValue("canManageMembers", CanManageMembers);
            writer.WriteBoolValue("canReadRevisions", CanReadRevisions);
            writer.WriteBoolValue("canRename", CanRename);
            writer.WriteBoolValue("canRenameDrive", CanRenameDrive);
            writer.WriteBoolValue("canResetDriveRestrictions", CanResetDriveRestrictions);
            writer.WriteBoolValue("canShare", CanShare);
            writer.WriteBoolValue("canTrashChildren", CanTrashChildren);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
