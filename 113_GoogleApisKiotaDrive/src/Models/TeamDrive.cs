using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System;
using System.Linq;
namespace Google.Apis.Kiota.Drive.Models {
    // Model of a Team Drive with its appearance, capabilities and restrictions. Per the property
    // comments, ThemeId is write-only and cannot be combined with ColorRgb or BackgroundImageFile.
    // The model itself does not enforce this.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class TeamDrive : IAdditionalDataHolder, IParsable {
#pragma warning restore CS1591
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>A background image file that can be applied to a Team Drive.</summary>
        public TeamDrive_backgroundImageFile? BackgroundImageFile { get; set; }
        /// <summary>A short-lived link to this Team Drive's background image.</summary>
        public string? BackgroundImageLink { get; set; }
        /// <summary>Capabilities the current user has on this Team Drive.</summary>
        public TeamDrive_capabilities? Capabilities { get; set; }
        /// <summary>The color of this Team Drive as an RGB hex string. It can only be set on a drive.teamdrives.update request that does not set themeId.</summary>
        public string? ColorRgb { get; set; }
        /// <summary>The time at which the Team Drive was created (RFC 3339 date-time).</summary>
        public DateTimeOffset? CreatedTime { get; set; }
        /// <summary>The ID of this Team Drive which is also the ID of the top level folder of this Team Drive.</summary>
        public string? Id { get; set; }
        /// <summary>The kind of resource this is. Value: the fixed string "drive#teamDrive".</summary>
        public string? Kind { get; set; }
        /// <summary>The name of this Team Drive.</summary>
        public string? Name { get; set; }
        /// <summary>The organizational unit of this shared drive. This field is only populated on drives.list responses when the useDomainAdminAccess parameter is set to true.</summary>
        public string? OrgUnitId { get; set; }
        /// <summary>A set of restrictions that apply to this Team Drive or items inside this Team Drive.</summary>
        public TeamDrive_restrictions? Restrictions { get; set; }
        /// <summary>The ID of the theme from which the background image and color will be set. The set of possible teamDriveThemes can be retrieved from a drive.about.get response. When not specified on a drive.teamdrives.create request, a random theme is chosen from which the background image and color are set. This is a write-only field; it can only be set on requests that don't set colorRgb or backgroundImageFile.</summary>
        public string? ThemeId { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.TeamDrive"/> and sets the default values.
        /// </summary>
        public TeamDrive() {
            // Starts empty so fields outside this model are kept through a read and write.
            AdditionalData = new Dictionary<string, object>();
            // Default kind for a drive built locally. It is overwritten when the payload has
            // "kind".
            Kind = "drive#teamDrive";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.TeamDrive"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.TeamDrive CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.TeamDrive();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Nested objects are created through their own factory methods, so each keeps its own
            // extra fields.
            return new Dictionary<string, Action<IParseNode>> {
                {"backgroundImageFile", n => { BackgroundImageFile = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.TeamDrive_backgroundImageFile>(global::Google.Apis.Kiota.Drive.Models.TeamDrive_backgroundImageFile.CreateFromDiscriminatorValue); } },
                {"backgroundImageLink", n => { BackgroundImageLink = n.GetStringValue(); } },
                {"capabilities", n => { Capabilities = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.TeamDrive_capabilities>(global::Google.Apis.Kiota.Drive.Models.TeamDrive_capabilities.CreateFromDiscriminatorValue); } },
                {"colorRgb", n => { ColorRgb = n.GetStringValue(); } },
                {"createdTime", n => { CreatedTime = n.GetDateTimeOffsetValue(); } },
                {"id", n => { Id = n.GetStringValue(); } },
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"name", n => { Name = n.GetStringValue(); } },
                {"orgUnitId", n => { OrgUnitId = n.GetStringValue(); } },
                {"restrictions", n => { Restrictions = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.TeamDrive_restrictions>(global::Google.Apis.Kiota.Drive.Models.TeamDrive_restrictions.CreateFromDiscriminatorValue); } },
                {"themeId", n => { ThemeId = n.GetStringValue(); } },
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
            // All properties are written, so a request setting ThemeId together with ColorRgb or
            // BackgroundImageFile sends both. Leave the unused ones null.
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.TeamDrive_backgroundImageFile>("backgroundImageFile", BackgroundImageFile);
            writer.WriteStringValue("backgroundImageLink", BackgroundImageLink);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.TeamDrive_capabilities>("capabilities", Capabilities);
            writer.WriteStringValue("colorRgb", ColorRgb);
            writer.WriteDateTimeOffsetValue("createdTime", CreatedTime);
            writer.WriteStringValue("id", Id);
            writer.WriteStringValue("kind", Kind);
            writer.WriteStringValue("name", Name);
            writer.WriteStringValue("orgUnitId", OrgUnitId);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.TeamDrive_restrictions>("restrictions", Restrictions);
            writer.WriteStringValue("themeId", ThemeId);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
