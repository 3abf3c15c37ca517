#pragma warning disable CS0618
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.Drive.Models {
    /// <summary>
    /// Model of a shared drive. Several fields only apply to some requests, for example themeId
    /// against colorRgb and backgroundImageFile, but nothing here checks those combinations; they
    /// are sent exactly as set.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Drive : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable enable
        /// <summary>An image file and cropping parameters from which a background image for this Shared Drive is set. This is a write only field; it can only be set on drive.drives.update requests that don't set themeId. When specified, all fields of the backgroundImageFile must be set.</summary>
        public Drive_backgroundImageFile? BackgroundImageFile { get; set; }
#nullable restore
#nullable enable
        /// <summary>A short-lived link to this Shared Drive's background image.</summary>
        public string? BackgroundImageLink { get; set; }
#nullable restore
#nullable enable
        /// <summary>Capabilities the current user has on this Shared Drive.</summary>
        public Drive_capabilities? Capabilities { get; set; }
#nullable restore
#nullable enable
        /// <summary>The color of this Shared Drive as an RGB hex string. It can only be set on a drive.drives.update request that does not set themeId.</summary>
        public string? ColorRgb { get; set; }
#nullable restore
#nullable enable
        /// <summary>The time at which the Shared Drive was created (RFC 3339 date-time).</summary>
        public DateTimeOffset? CreatedTime { get; set; }
#nullable restore
#nullable enable
        /// <summary>Whether the Shared Drive is hidden from default view.</summary>
        public bool? Hidden { get; set; }
#nullable restore
#nullable enable
        /// <summary>The ID of this Shared Drive which is also the ID of the top level folder of this Shared Drive.</summary>
        public string? Id { get; set; }
#nullable restore
#nullable enable
        /// <summary>Identifies what kind of resource this is. Value: the fixed string "drive#drive".</summary>
        public string? Kind { get; set; }
#nullable restore
#nullable enable
        /// <summary>The name of this Shared Drive.</summary>
        public string? Name { get; set; }
#nullable restore
#nullable enable
        /// <summary>The organizational unit of this shared drive. This field is only populated on drives.list responses when the useDomainAdminAccess parameter is set to true.</summary>
        public string? OrgUnitId { get; set; }
#nullable restore
#nullable enable
        /// <summary>A set of restrictions that apply to this Shared Drive or items inside this Shared Drive.</summary>
        public Drive_restrictions? Restrictions { get; set; }
#nullable restore
#nullable enable
        /// <summary>The ID of the theme from which the background image and color will be set. The set of possible driveThemes can be retrieved from a drive.about.get response. When not specified on a drive.drives.create request, a random theme is chosen from which the background image and color are set. This is a write-only field; it can only be set on requests that don't set colorRgb or backgroundImageFile.</summary>
        public string? ThemeId { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.Drive"/> and sets the default values.
        /// </summary>
        public Drive() {
            // Unknown fields gathered while parsing are kept here and written again by Serialize.
            AdditionalData = new Dictionary<string, object>();
            // Kind starts as the fixed resource tag, so a new instance sends it even when the
            // caller never sets it. If the payload has a "kind" field, parsing overwrites this
            // value, and a null in the payload clears it.
            Kind = "drive#drive";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.Drive"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.Drive CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The node is only checked for null. No subtype is chosen, so a Drive is always
            // returned.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.Drive();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Nested objects are built by their own CreateFromDiscriminatorValue factories; a key
            // missing from the payload leaves its property unchanged.
            return new Dictionary<string, Action<IParseNode>> {
                {"backgroundImageFile", n => { BackgroundImageFile = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.Drive_backgroundImageFile>(global::Google.Apis.Kiota.Drive.Models.Drive_backgroundImageFile.CreateFromDiscriminatorValue); } },
                {"backgroundImageLink", n => { BackgroundImageLink = n.GetStringValue(); } },
                {"capabilities", n => { Capabilities = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.Drive_capabilities>(global::Google.Apis.Kiota.Drive.Models.Drive_capabilities.CreateFromDiscriminatorValue); } },
                {"colorRgb", n => { ColorRgb = n.GetStringValue(); } },
                {"createdTime", n => { CreatedTime = n.GetDateTimeOffsetValue(); } },
                {"hidden", n => { Hidden = n.GetBoolValue(); } },
                {"id", n => { Id = n.GetStringValue(); } },
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"name", n => { Name = n.GetStringValue(); } },
                {"orgUnitId", n => { OrgUnitId = n.GetStringValue(); } },
                {"restrictions", n => { Restrictions = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.Drive_restrictions>(global::Google.Apis.Kiota.Drive.Models.Drive_restrictions.CreateFromDiscriminatorValue); } },
                {"themeId", n => { ThemeId = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Write-only fields such as backgroundImageFile and themeId are emitted like any other
            // field whenever they are set.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.Drive_backgroundImageFile>("backgroundImageFile", BackgroundImageFile);
            writer.WriteStringValue("backgroundImageLink", BackgroundImageLink);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.Drive_capabilities>("capabilities", Capabilities);
            writer.WriteStringValue("colorRgb", ColorRgb);
            writer.WriteDateTimeOffsetValue("createdTime", CreatedTime);
            writer.WriteBoolValue("hidden", Hidden);
            writer.WriteStringValue("id", Id);
            // Because the constructor fills Kind in, this line normally writes "drive#drive" even
            // on requests the caller built by hand.
            writer.WriteStringValue("kind", Kind);
            writer.WriteStringValue("name", Name);
            writer.WriteStringValue("orgUnitId", OrgUnitId);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.Drive_restrictions>("restrictions", Restrictions);
            writer.WriteStringValue("themeId", ThemeId);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
