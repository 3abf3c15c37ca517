#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Drive.Models {
    // Model of the restrictions set on a Team Drive. The capabilities model has a matching "can
    // change" flag for several of these, so a field added here usually pairs with one there.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class TeamDrive_restrictions : IAdditionalDataHolder, IParsable {
        /// <summary>Gets or sets additional data</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// Whether administrative privileges on this Team Drive are required to modify restrictions.
        /// </summary>
        public bool? AdminManagedRestrictions { get; set; }
        /// <summary>
        /// Whether the options to copy, print, or download files inside this Team Drive, should be disabled for readers and commenters. When this restriction is set to `true`, it will override the similarly named field to `true` for any file inside this Team Drive.
        /// </summary>
        public bool? CopyRequiresWriterPermission { get; set; }
        /// <summary>
        /// Whether access to this Team Drive and items inside this Team Drive is restricted to users of the domain to which this Team Drive belongs. This restriction may be overridden by other sharing policies controlled outside of this Team Drive.
        /// </summary>
        public bool? DomainUsersOnly { get; set; }
        /// <summary>
        /// Download restrictions applied to this Team Drive.
        /// </summary>
        public DownloadRestriction DownloadRestriction { get; set; }
        /// <summary>
        /// If <c>true</c>, only users with the organizer role can share folders. If <c>false</c>, users with either the organizer role or the file organizer role can share folders.
        /// </summary>
        public bool? SharingFoldersRequiresOrganizerPermission { get; set; }
        /// <summary>
        /// Whether access to items inside this Team Drive is restricted to members of this Team Drive.
        /// </summary>
        public bool? TeamMembersOnly { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.TeamDrive_restrictions"/> and sets the default values.
        /// </summary>
        public TeamDrive_restrictions() {
            // Initialized to an empty dictionary so parsing can store unknown properties and
            // Serialize never receives null.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.TeamDrive_restrictions"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.TeamDrive_restrictions CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Only a null guard; the discriminator is not inspected because this type has no
            // derived classes.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.TeamDrive_restrictions();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Unlike the other entries, downloadRestriction is a nested object built through its
            // own factory, so a missing or null node leaves DownloadRestriction null rather than
            // an empty instance.
            return new Dictionary<string, Action<IParseNode>> {
                {"adminManagedRestrictions", n => { AdminManagedRestrictions = n.GetBoolValue(); } },
                {"copyRequiresWriterPermission", n => { CopyRequiresWriterPermission = n.GetBoolValue(); } },
                {"domainUsersOnly", n => { DomainUsersOnly = n.GetBoolValue(); } },
                {"downloadRestriction", n => { DownloadRestriction = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.DownloadRestriction>(global::Google.Apis.Kiota.Drive.Models.DownloadRestriction.CreateFromDiscriminatorValue); } },
                {"sharingFoldersRequiresOrganizerPermission", n => { SharingFoldersRequiresOrganizerPermission = n.GetBoolValue(); } },
                {"teamMembersOnly", n => { TeamMembersOnly = n.GetBoolValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            {
                writer.WriteBoolValue("adminManagedRestrictions", AdminManagedRestrictions);
            }
            {
                writer.WriteBoolValue("copyRequiresWriterPermission", CopyRequiresWriterPermission);
            }
            {
                writer.WriteBoolValue("domainUsersOnly", DomainUsersOnly);
            }
            {
                // Nested object written through its own Serialize; when DownloadRestriction is
                // null the writer receives null for this key.
                writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.DownloadRestriction>("downloadRestriction", DownloadRestriction);
            }
            {
                writer.WriteBoolValue("sharingFoldersRequiresOrganizerPermission", SharingFoldersRequiresOrganizerPermission);
            }
            {
                writer.WriteBoolValue("teamMembersOnly", TeamMembersOnly);
            }
            // Unknown properties captured on read are written back after the known fields so a
            // read-modify-write keeps them.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
