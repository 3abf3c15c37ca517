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
    /// <summary>Restrictions that apply to this shared drive or items inside it.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Drive_restrictions : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable enable
        /// <summary>Whether administrative privileges on the shared drive are required to modify the restrictions.</summary>
        public bool? AdminManagedRestrictions { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the options to copy, print, or download files inside this shared drive are disabled for readers and commenters.</summary>
        public bool? CopyRequiresWriterPermission { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether access to this shared drive and items inside it is restricted to users of the domain to which this shared drive belongs. This restriction may be overridden by other sharing policies controlled outside of this shared drive.</summary>
        public bool? DomainUsersOnly { get; set; }
#nullable restore
#nullable enable
        /// <summary>Download restrictions that apply to this shared drive.</summary>
        public DownloadRestriction? DownloadRestriction { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether access to items inside the shared drive is restricted to its members. This restriction may be overridden by other sharing policies controlled outside of this shared drive.</summary>
        public bool? DriveMembersOnly { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether sharing folders within this shared drive requires organizer permission.</summary>
        public bool? SharingFoldersRequiresOrganizerPermission { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.Drive_restrictions"/> and sets the default values.
        /// </summary>
        public Drive_restrictions() {
            // AdditionalData starts empty rather than null so that Serialize can always pass it to
            // WriteAdditionalData, and so that JSON members with no entry in GetFieldDeserializers
            // have somewhere to be kept.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.Drive_restrictions"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.Drive_restrictions CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The parse node is not read here: this model has no subtypes, so every payload
            // becomes a plain Drive_restrictions. The check only rejects a null node.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.Drive_restrictions();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Keys must match the JSON member names exactly, including case. A member absent from
            // the payload leaves its property null, which means "not stated" rather than false.
            return new Dictionary<string, Action<IParseNode>> {
                {"adminManagedRestrictions", n => { AdminManagedRestrictions = n.GetBoolValue(); } },
                {"copyRequiresWriterPermission", n => { CopyRequiresWriterPermission = n.GetBoolValue(); } },
                {"domainUsersOnly", n => { DomainUsersOnly = n.GetBoolValue(); } },
                {"downloadRestriction", n => { DownloadRestriction = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.DownloadRestriction>(global::Google.Apis.Kiota.Drive.Models.DownloadRestriction.CreateFromDiscriminatorValue); } },
                {"driveMembersOnly", n => { DriveMembersOnly = n.GetBoolValue(); } },
                {"sharingFoldersRequiresOrganizerPermission", n => { SharingFoldersRequiresOrganizerPermission = n.GetBoolValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Properties are written in the same order as they are declared. A null bool? or a
            // null DownloadRestriction is passed to the writer like any other value, so any
            // omission of unset fields is left to the writer.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteBoolValue("adminManagedRestrictions", AdminManagedRestrictions);
            writer.WriteBoolValue("copyRequiresWriterPermission", CopyRequiresWriterPermission);
            writer.WriteBoolValue("domainUsersOnly", DomainUsersOnly);
            // The nested restriction serializes itself through its own Serialize method, so its
            // members end up inside a "downloadRestriction" object rather than at this level.
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.DownloadRestriction>("downloadRestriction", DownloadRestriction);
            writer.WriteBoolValue("driveMembersOnly", DriveMembersOnly);
            writer.WriteBoolValue("sharingFoldersRequiresOrganizerPermission", SharingFoldersRequiresOrganizerPermission);
            // Extra data comes last, after the known fields, so that values read from unknown
            // members go back out with the known ones. A key here that repeats a known field name
            // would be written a second time.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
#nullable restore
