#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Google.Apis.Kiota.Drive.Models {
    // Model of the per-user capability flags of a Team Drive. Every flag is a nullable bool, so
    // null means the service did not send the field, which is distinct from false; code testing a
    // flag should treat null as unknown rather than as permission denied.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class TeamDrive_capabilities : IAdditionalDataHolder, IParsable {
        /// <summary>Gets or sets additional data</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Whether the current user can add children to folders in this Team Drive.</summary>
        public bool? CanAddChildren { get; set; }
        /// <summary>
        /// Whether the options to copy, print, or download files inside this Team Drive, should be disabled for readers and commenters. When this restriction is set to `true`, it will override the similarly named field to `true` for any file inside this Team Drive.
        /// </summary>
        public bool? CanChangeCopyRequiresWriterPermissionRestriction { get; set; }
        /// <summary>Whether the current user can change the `domainUsersOnly` restriction of this Team Drive.</summary>
        public bool? CanChangeDomainUsersOnlyRestriction { get; set; }
        /// <summary>Whether the current user can change the `sharingFoldersRequiresOrganizerPermission` restriction of this Team Drive.</summary>
        public bool? CanChangeSharingFoldersRequiresOrganizerPermissionRestriction { get; set; }
        /// <summary>Whether the current user can change the background of this Team Drive.</summary>
        public bool? CanChangeTeamDriveBackground { get; set; }
        /// <summary>
        /// Whether the current user can change the `teamMembersOnly` restriction of this Team Drive.
        /// </summary>
        public bool? CanChangeTeamMembersOnlyRestriction { get; set; }
        /// <summary>Whether the current user can comment on files in this Team Drive.</summary>
        public bool? CanComment { get; set; }
        /// <summary>
        /// Whether the current user can copy files in this Team Drive.
        /// </summary>
        public bool? CanCopy { get; set; }
        /// <summary>Whether the current user can delete children from folders in this Team Drive.</summary>
        public bool? CanDeleteChildren { get; set; }
        /// <summary>
        /// Whether the current user can delete this Team Drive. Attempting to delete the Team Drive may still fail if there are untrashed items inside the Team Drive.
        /// </summary>
        public bool? CanDeleteTeamDrive { get; set; }
        /// <summary>
        /// Whether files in this Team Drive can be downloaded by members of the Team Drive.
        /// </summary>
        public bool? CanDownload { get; set; }
        /// <summary>
        /// Whether files in this Team Drive can be edited by members of the Team Drive.
        /// </summary>
        public bool? CanEdit { get; set; }
        /// <summary>
        /// Whether the current user can list the children of folders in this Team Drive.
        /// </summary>
        public bool? CanListChildren { get; set; }
        /// <summary>
        /// Whether the current user can add members to this Team Drive or remove them or change their role.
        /// </summary>
        public bool? CanManageMembers { get; set; }
        /// <summary>
        /// Whether the current user has read access to the [Revisions resource](/drive/api/v2/revisions) of files in this Team Drive.
        /// </summary>
        public bool? CanReadRevisions { get; set; }
        /// <summary>
        /// Deprecated
        /// </summary>
        [Obsolete("")]
        public bool? CanRemoveChildren { get; set; }
        /// <summary>
        /// Whether files or folders in this Team Drive can be renamed.
        /// </summary>
        public bool? CanRename { get; set; }
        /// <summary>Whether the Team Drive itself can be renamed.</summary>
        public bool? CanRenameTeamDrive { get; set; }
        /// <summary>Whether the current user can reset the Team Drive restrictions to defaults.</summary>
        public bool? CanResetTeamDriveRestrictions { get; set; }
        /// <summary>
        /// Whether files or folders in this Team Drive can be shared.
        /// </summary>
        public bool? CanShare { get; set; }
        /// <summary>Whether the current user can trash children from folders in this Team Drive.</summary>
        public bool? CanTrashChildren { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.TeamDrive_capabilities"/> and sets the default values.
        /// </summary>
        public TeamDrive_capabilities() {
            // Starts empty rather than null, so unknown JSON properties collected during parsing
            // have somewhere to go and Serialize can always pass this dictionary to
            // WriteAdditionalData without a null check.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.TeamDrive_capabilities"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.TeamDrive_capabilities CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The node is only checked, never read: this model has no subtypes, so every payload
            // yields a plain TeamDrive_capabilities whatever the JSON holds.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.TeamDrive_capabilities();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // A new dictionary is built on each call, and each entry writes into this instance, so
            // the map must not be cached or shared across objects. Keys are the JSON property
            // names and must match the names used in Serialize, or a value read in will be written
            // back under a different key or dropped. A property absent from the JSON keeps its
            // previous value, which for a new instance is null.
            return new Dictionary<string, Action<IParseNode>> {
                {"canAddChildren", n => { CanAddChildren = n.GetBoolValue(); } },
                {"canChangeCopyRequiresWriterPermissionRestriction", n => { CanChangeCopyRequiresWriterPermissionRestriction = n.GetBoolValue(); } },
                {"canChangeDomainUsersOnlyRestriction", n => { CanChangeDomainUsersOnlyRestriction = n.GetBoolValue(); } },
                {"canChangeSharingFoldersRequiresOrganizerPermissionRestriction", n => { CanChangeSharingFoldersRequiresOrganizerPermissionRestriction = n.GetBoolValue(); } },
                {"canChangeTeamDriveBackground", n => { CanChangeTeamDriveBackground = n.GetBoolValue(); } },
                {"canChangeTeamMembersOnlyRestriction", n => { CanChangeTeamMembersOnlyRestriction = n.GetBoolValue(); } },
                {"canComment", n => { CanComment = n.GetBoolValue(); } },
                {"canCopy", n => { CanCopy = n.GetBoolValue(); } },
                {"canDeleteChildren", n => { CanDeleteChildren = n.GetBoolValue(); } },
                {"canDeleteTeamDrive", n => { CanDeleteTeamDrive = n.GetBoolValue(); } },
                {"canDownload", n => { CanDownload = n.GetBoolValue(); } },
                {"canEdit", n => { CanEdit = n.GetBoolValue(); } },
                {"canListChildren", n => { CanListChildren = n.GetBoolValue(); } },
                {"canManageMembers", n => { CanManageMembers = n.GetBoolValue(); } },
                {"canReadRevisions", n => { CanReadRevisions = n.GetBoolValue(); } },
                {"canRemoveChildren", n => { CanRemoveChildren = n.GetBoolValue(); } },
                {"canRename", n => { CanRename = n.GetBoolValue(); } },
                {"canRenameTeamDrive", n => { CanRenameTeamDrive = n.GetBoolValue(); } },
                {"canResetTeamDriveRestrictions", n => { CanResetTeamDriveRestrictions = n.GetBoolValue(); } },
                {"canShare", n => { CanShare = n.GetBoolValue(); } },
                {"canTrashChildren", n => { CanTrashChildren = n.GetBoolValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Fields are written in declaration order, one block per property; adding a property
            // means adding both a deserializer entry and a write here under the same key.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            {
                writer.WriteBoolValue("canAddChildren", CanAddChildren);
            }
            {
                writer.WriteBoolValue("canChangeCopyRequiresWriterPermissionRestriction", CanChangeCopyRequiresWriterPermissionRestriction);
            }
            {
                writer.WriteBoolValue("canChangeDomainUsersOnlyRestriction", CanChangeDomainUsersOnlyRestriction);
            }
            {
                writer.WriteBoolValue("canChangeSharingFoldersRequiresOrganizerPermissionRestriction", CanChangeSharingFoldersRequiresOrganizerPermissionRestriction);
            }
            {
                writer.WriteBoolValue("canChangeTeamDriveBackground", CanChangeTeamDriveBackground);
            }
            {
                writer.WriteBoolValue("canChangeTeamMembersOnlyRestriction", CanChangeTeamMembersOnlyRestriction);
            }
            {
                writer.WriteBoolValue("canComment", CanComment);
            }
            {
                writer.WriteBoolValue("canCopy", CanCopy);
            }
            {
                writer.WriteBoolValue("canDeleteChildren", CanDeleteChildren);
            }
            {
                writer.WriteBoolValue("canDeleteTeamDrive", CanDeleteTeamDrive);
            }
            {
                writer.WriteBoolValue("canDownload", CanDownload);
            }
            {
                writer.WriteBoolValue("canEdit", CanEdit);
            }
            {
                writer.WriteBoolValue("canListChildren", CanListChildren);
            }
            {
                writer.WriteBoolValue("canManageMembers", CanManageMembers);
            }
            {
                writer.WriteBoolValue("canReadRevisions", CanReadRevisions);
            }
            {
                // CanRemoveChildren is marked obsolete but is still read and written so that
                // round-tripping a payload keeps the field; the file-wide CS0618 suppression is
                // what lets this compile without warnings.
                writer.WriteBoolValue("canRemoveChildren", CanRemoveChildren);
            }
            {
                writer.WriteBoolValue("canRename", CanRename);
            }
            {
                writer.WriteBoolValue("canRenameTeamDrive", CanRenameTeamDrive);
            }
            {
                writer.WriteBoolValue("canResetTeamDriveRestrictions", CanResetTeamDriveRestrictions);
            }
            {
                writer.WriteBoolValue("canShare", CanShare);
            }
            {
                writer.WriteBoolValue("canTrashChildren", CanTrashChildren);
            }
            // Additional data goes last, after the known fields, so entries gathered during
            // parsing are written back; a key there that duplicates a known property name would be
            // emitted twice.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
