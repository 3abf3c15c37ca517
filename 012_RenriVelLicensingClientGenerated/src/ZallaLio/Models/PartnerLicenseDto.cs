using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
#pragma warning disable CS0618
namespace RenriVel.Licensing.Client.Generated.ZallaLio.Models {
    // Plain data model for a license looked up by domain; all fields are nullable, so a caller
    // must treat a missing count or date as unknown, not as zero or expired.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    #pragma warning disable CS1591
    public class PartnerLicenseDto : IParsable {
        /// <summary>Gets/Sets the ActivationKey property value. The ActivationKey property</summary>
        public string? ActivationKey { get; set; }
        /// <summary>Gets/Sets the ActiveActivations property value. The ActiveActivations property</summary>
        public int? ActiveActivations { get; set; }
        /// <summary>Gets/Sets the AllowedVersion property value. The AllowedVersion property</summary>
        public string? AllowedVersion { get; set; }
        /// <summary>Gets/Sets the AvailableActivations property value. The AvailableActivations property</summary>
        public int? AvailableActivations { get; set; }
        /// <summary>Gets/Sets the Business property value. The Business property</summary>
        public bool? Business { get; set; }
        /// <summary>Gets/Sets the Domain property value. The Domain property</summary>
        public string? Domain { get; set; }
        /// <summary>Gets/Sets the ExpirationDate property value. The ExpirationDate property</summary>
        public DateTimeOffset? ExpirationDate { get; set; }
        /// <summary>Gets/Sets the IssueDate property value. The IssueDate property</summary>
        public DateTimeOffset? IssueDate { get; set; }
        /// <summary>Gets/Sets the LicenseId property value. The LicenseId property</summary>
        public int? LicenseId { get; set; }
        /// <summary>Gets/Sets the LicenseVersionMac property value. The LicenseVersionMac property</summary>
        public string? LicenseVersionMac { get; set; }
        /// <summary>Gets/Sets the LicenseVersionWin property value. The LicenseVersionWin property</summary>
        public string? LicenseVersionWin { get; set; }
        /// <summary>Gets/Sets the Type property value. The Type property</summary>
        public string? Type { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.PartnerLicenseDto"/> and sets the default values.
        /// </summary>
        public PartnerLicenseDto() {
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.PartnerLicenseDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.PartnerLicenseDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Only a null check; the node is not read, so this type is always created regardless
            // of payload content.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.PartnerLicenseDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Each key must match the camelCase JSON name; a mismatch silently leaves the property
            // null, since unrecognised fields are not stored anywhere on this type.
            return new Dictionary<string, Action<IParseNode>> {
                {"activationKey", n => { ActivationKey = n.GetStringValue(); } },
                {"activeActivations", n => { ActiveActivations = n.GetIntValue(); } },
                {"allowedVersion", n => { AllowedVersion = n.GetStringValue(); } },
                {"availableActivations", n => { AvailableActivations = n.GetIntValue(); } },
                {"business", n => { Business = n.GetBoolValue(); } },
                {"domain", n => { Domain = n.GetStringValue(); } },
                {"expirationDate", n => { ExpirationDate = n.GetDateTimeOffsetValue(); } },
                {"issueDate", n => { IssueDate = n.GetDateTimeOffsetValue(); } },
                {"licenseId", n => { LicenseId = n.GetIntValue(); } },
                {"licenseVersionMac", n => { LicenseVersionMac = n.GetStringValue(); } },
                {"licenseVersionWin", n => { LicenseVersionWin = n.GetStringValue(); } },
                {"type", n => { Type = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("activationKey", ActivationKey);
            // Activation counts are written as nullable ints, so an unset count is distinct from
            // an explicit 0 on the wire.
            writer.WriteIntValue("activeActivations", ActiveActivations);
            writer.WriteStringValue("allowedVersion", AllowedVersion);
            writer.WriteIntValue("availableActivations", AvailableActivations);
            // Business is a nullable bool, so false and unknown stay distinct when written back.
            writer.WriteBoolValue("business", Business);
            writer.WriteStringValue("domain", Domain);
            writer.WriteDateTimeOffsetValue("expirationDate", ExpirationDate);
            writer.WriteDateTimeOffsetValue("issueDate", IssueDate);
            writer.WriteIntValue("licenseId", LicenseId);
            writer.WriteStringValue("licenseVersionMac", LicenseVersionMac);
            writer.WriteStringValue("licenseVersionWin", LicenseVersionWin);
            writer.WriteStringValue("type", Type);
        }
    }
}
#pragma warning restore CS0618
