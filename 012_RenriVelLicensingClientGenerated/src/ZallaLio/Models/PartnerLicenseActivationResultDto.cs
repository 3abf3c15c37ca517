using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
#pragma warning disable CS0618
namespace RenriVel.Licensing.Client.Generated.ZallaLio.Models {
    // Plain data model for one activation record; every property is nullable so a field absent
    // from the JSON stays null instead of taking a default such as 0 or DateTimeOffset.MinValue.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    #pragma warning disable CS1591
    public class PartnerLicenseActivationResultDto : IParsable {
        /// <summary>Gets/Sets the ActivationId property value. The ActivationId property</summary>
        public int? ActivationId { get; set; }
        /// <summary>Gets/Sets the ActivationKey property value. The ActivationKey property</summary>
        public string? ActivationKey { get; set; }
        /// <summary>Gets/Sets the ActivationState property value. The ActivationState property</summary>
        public string? ActivationState { get; set; }
        /// <summary>Gets/Sets the BiosId property value. The BiosId property</summary>
        public string? BiosId { get; set; }
        /// <summary>Gets/Sets the Date property value. The Date property</summary>
        public DateTimeOffset? Date { get; set; }
        /// <summary>Gets/Sets the Guid property value. The Guid property</summary>
        public string? Guid { get; set; }
        /// <summary>Gets/Sets the HwGuid property value. The HwGuid property</summary>
        public string? HwGuid { get; set; }
        /// <summary>Gets/Sets the InternalUserGroupId property value. The InternalUserGroupId property</summary>
        public int? InternalUserGroupId { get; set; }
        /// <summary>Gets/Sets the InternalUserId property value. The InternalUserId property</summary>
        public int? InternalUserId { get; set; }
        /// <summary>Gets/Sets the LastUpdateRequestDate property value. The LastUpdateRequestDate property</summary>
        public DateTimeOffset? LastUpdateRequestDate { get; set; }
        /// <summary>Gets/Sets the LastUpdateRequestEmail property value. The LastUpdateRequestEmail property</summary>
        public string? LastUpdateRequestEmail { get; set; }
        /// <summary>Gets/Sets the LastUpdateRequestIp property value. The LastUpdateRequestIp property</summary>
        public string? LastUpdateRequestIp { get; set; }
        /// <summary>Gets/Sets the LastUpdateRequestVersion property value. The LastUpdateRequestVersion property</summary>
        public string? LastUpdateRequestVersion { get; set; }
        /// <summary>Gets/Sets the OperatingSystem property value. The OperatingSystem property</summary>
        public string? OperatingSystem { get; set; }
        /// <summary>Gets/Sets the SubjectId property value. The SubjectId property</summary>
        public int? SubjectId { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.PartnerLicenseActivationResultDto"/> and sets the default values.
        /// </summary>
        public PartnerLicenseActivationResultDto() {
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.PartnerLicenseActivationResultDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.PartnerLicenseActivationResultDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The node is only null-checked, never read; no discriminator is inspected, so every
            // payload maps to this one concrete type.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            // Returns an empty instance; properties are filled afterwards by the deserializers
            // below, so the constructor must stay parameterless and side-effect free.
            return new global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.PartnerLicenseActivationResultDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Keys must match the JSON property names exactly, in camelCase; a key that is renamed
            // here but not on the wire leaves that property null with no error, because this class
            // keeps no additional data and unknown fields are dropped.
            return new Dictionary<string, Action<IParseNode>> {
                {"activationId", n => { ActivationId = n.GetIntValue(); } },
                {"activationKey", n => { ActivationKey = n.GetStringValue(); } },
                {"activationState", n => { ActivationState = n.GetStringValue(); } },
                {"biosId", n => { BiosId = n.GetStringValue(); } },
                {"date", n => { Date = n.GetDateTimeOffsetValue(); } },
                {"guid", n => { Guid = n.GetStringValue(); } },
                {"hwGuid", n => { HwGuid = n.GetStringValue(); } },
                {"internalUserGroupId", n => { InternalUserGroupId = n.GetIntValue(); } },
                {"internalUserId", n => { InternalUserId = n.GetIntValue(); } },
                {"lastUpdateRequestDate", n => { LastUpdateRequestDate = n.GetDateTimeOffsetValue(); } },
                {"lastUpdateRequestEmail", n => { LastUpdateRequestEmail = n.GetStringValue(); } },
                {"lastUpdateRequestIp", n => { LastUpdateRequestIp = n.GetStringValue(); } },
                {"lastUpdateRequestVersion", n => { LastUpdateRequestVersion = n.GetStringValue(); } },
                {"operatingSystem", n => { OperatingSystem = n.GetStringValue(); } },
                {"subjectId", n => { SubjectId = n.GetIntValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Null properties are passed straight to the writer, which decides whether to omit
            // them, so a partially filled record round-trips without inventing values.
            writer.WriteIntValue("activationId", ActivationId);
            writer.WriteStringValue("activationKey", ActivationKey);
            writer.WriteStringValue("activationState", ActivationState);
            writer.WriteStringValue("biosId", BiosId);
            // Dates go through the DateTimeOffset writer, so the offset is kept rather than being
            // converted to local time by this code.
            writer.WriteDateTimeOffsetValue("date", Date);
            writer.WriteStringValue("guid", Guid);
            writer.WriteStringValue("hwGuid", HwGuid);
            writer.WriteIntValue("internalUserGroupId", InternalUserGroupId);
            writer.WriteIntValue("internalUserId", InternalUserId);
            writer.WriteDateTimeOffsetValue("lastUpdateRequestDate", LastUpdateRequestDate);
            writer.WriteStringValue("lastUpdateRequestEmail", LastUpdateRequestEmail);
            writer.WriteStringValue("lastUpdateRequestIp", LastUpdateRequestIp);
            writer.WriteStringValue("lastUpdateRequestVersion", LastUpdateRequestVersion);
            writer.WriteStringValue("operatingSystem", OperatingSystem);
            writer.WriteIntValue("subjectId", SubjectId);
        }
    }
}
#pragma warning restore CS0618
