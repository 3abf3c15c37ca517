/*
 * Holds one activation record as a Kiota model that a parse node fills from a payload and a
 * serialization writer turns back into one. Reading starts with CreateFromDiscriminatorValue,
 * which supplies an empty instance, then runs the actions from GetFieldDeserializers, each setting
 * one property. Serialize walks the same fields under the same keys. Every property is nullable,
 * so a field missing from the payload stays null instead of taking a default such as 0.
 */
namespace RenriVel.Licensing.Client.Generated.GarviLix.Models;

#pragma warning disable CS0618, CA1861
[global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
public partial class PartnerLicenseActivationResultDto : global::Microsoft.Kiota.Abstractions.Serialization.IParsable
{
    /// <summary>
    /// The integer fields in this class are int?, so an absent value stays null and is never
    /// confused with an id of 0.
    /// </summary>
    public int? ActivationId { get; set; }
    public string? ActivationKey { get; set; }
    public string? ActivationState { get; set; }
    public string? BiosId { get; set; }
    /// <summary>
    /// Date and LastUpdateRequestDate are read with GetDateTimeOffsetValue, so the offset given in
    /// the payload is kept along with the instant.
    /// </summary>
    public global::System.DateTimeOffset? Date { get; set; }
    /// <summary>
    /// Guid is a plain string, not System.Guid, so its text is kept as sent and is not parsed or
    /// checked for format.
    /// </summary>
    public string? Guid { get; set; }
    public string? HwGuid { get; set; }
    public int? InternalUserGroupId { get; set; }
    public int? InternalUserId { get; set; }
    public global::System.DateTimeOffset? LastUpdateRequestDate { get; set; }
    public string? LastUpdateRequestEmail { get; set; }
    public string? LastUpdateRequestIp { get; set; }
    public string? LastUpdateRequestVersion { get; set; }
    public string? OperatingSystem { get; set; }
    public int? SubjectId { get; set; }
#nullable restore
#pragma warning restore CS0618
    /// <summary>
    /// Creates a new instance of the appropriate class based on discriminator value
    /// </summary>
    /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.GarviLix.Models.PartnerLicenseActivationResultDto"/></returns>
    /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
    public static global::RenriVel.Licensing.Client.Generated.GarviLix.Models.PartnerLicenseActivationResultDto CreateFromDiscriminatorValue(global::Microsoft.Kiota.Abstractions.Serialization.IParseNode parseNode)
    {
        // The parse node is checked for null but never read, so no discriminator is inspected and
        // every call returns a fresh, empty instance whatever the payload holds.
        _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
        return new global::RenriVel.Licensing.Client.Generated.GarviLix.Models.PartnerLicenseActivationResultDto();
    }
    /// <summary>
    /// The deserialization information for the current model
    /// </summary>
    /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
    public virtual global::System.Collections.Generic.IDictionary<string, global::System.Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>> GetFieldDeserializers()
    {
        // A new dictionary is built on each call, and its lambdas capture this instance, so the
        // map must come from the object being filled. Keys are the camelCase wire names. Renaming
        // one here without changing the matching key in Serialize breaks the round trip for that
        // field. The class has no AdditionalData, so payload fields outside this map are not kept.
        return new global::System.Collections.Generic.Dictionary<string, global::System.Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>>
        {
            { "activationId", n => { ActivationId = n.GetIntValue(); } },
            { "activationKey", n => { ActivationKey = n.GetStringValue(); } },
            { "activationState", n => { ActivationState = n.GetStringValue(); } },
            { "biosId", n => { BiosId = n.GetStringValue(); } },
            { "date", n => { Date = n.GetDateTimeOffsetValue(); } },
            { "guid", n => { Guid = n.GetStringValue(); } },
            { "hwGuid", n => { HwGuid = n.GetStringValue(); } },
            { "internalUserGroupId", n => { InternalUserGroupId = n.GetIntValue(); } },
            { "internalUserId", n => { InternalUserId = n.GetIntValue(); } },
            { "lastUpdateRequestDate", n => { LastUpdateRequestDate = n.GetDateTimeOffsetValue(); } },
            { "lastUpdateRequestEmail", n => { LastUpdateRequestEmail = n.GetStringValue(); } },
            { "lastUpdateRequestIp", n => { LastUpdateRequestIp = n.GetStringValue(); } },
            { "lastUpdateRequestVersion", n => { LastUpdateRequestVersion = n.GetStringValue(); } },
            { "operatingSystem", n => { OperatingSystem = n.GetStringValue(); } },
            { "subjectId", n => { SubjectId = n.GetIntValue(); } },
        };
    }
    /// <summary>
    /// Serializes information the current object
    /// </summary>
    /// <param name="writer">Serialization writer to use to serialize this model</param>
    public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
    {
        // A null writer throws ArgumentNullException before any field is written.
        _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
        // Keys and order mirror GetFieldDeserializers, so a written object reads back into the
        // same property values. Integers and dates go through their typed writer methods rather
        // than as strings.
        writer.WriteIntValue("activationId", ActivationId);
        writer.WriteStringValue("activationKey", ActivationKey);
        writer.WriteStringValue("activationState", ActivationState);
        writer.WriteStringValue("biosId", BiosId);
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
