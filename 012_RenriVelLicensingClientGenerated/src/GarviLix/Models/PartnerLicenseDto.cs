/*
 * Carries one license record as a Kiota model that a parse node fills and a serialization writer
 * emits. CreateFromDiscriminatorValue yields an empty instance. GetFieldDeserializers maps each
 * camelCase wire key to an action that sets one property, and Serialize writes those same twelve
 * keys back in the same order. Each property is nullable, so a field absent from a payload stays
 * null.
 */
namespace RenriVel.Licensing.Client.Generated.GarviLix.Models;

#pragma warning disable CS0618, CA1861
[global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
public partial class PartnerLicenseDto : global::Microsoft.Kiota.Abstractions.Serialization.IParsable
{
    public string? ActivationKey { get; set; }
    /// <summary>
    /// ActiveActivations and AvailableActivations are two separate int? values read directly from
    /// the payload; nothing in this class derives one from the other.
    /// </summary>
    public int? ActiveActivations { get; set; }
    public string? AllowedVersion { get; set; }
    public int? AvailableActivations { get; set; }
    /// <summary>
    /// Business is bool?, so a missing flag reads as null, which is distinct from false.
    /// </summary>
    public bool? Business { get; set; }
    public string? Domain { get; set; }
    /// <summary>
    /// ExpirationDate and IssueDate are kept exactly as parsed, with their offsets, and no ordering
    /// between them is enforced here.
    /// </summary>
    public global::System.DateTimeOffset? ExpirationDate { get; set; }
    public global::System.DateTimeOffset? IssueDate { get; set; }
    public int? LicenseId { get; set; }
    public string? LicenseVersionMac { get; set; }
    public string? LicenseVersionWin { get; set; }
    public string? Type { get; set; }
#nullable restore
#pragma warning restore CS0618
    /// <summary>
    /// Creates a new instance of the appropriate class based on discriminator value
    /// </summary>
    /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.GarviLix.Models.PartnerLicenseDto"/></returns>
    /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
    public static global::RenriVel.Licensing.Client.Generated.GarviLix.Models.PartnerLicenseDto CreateFromDiscriminatorValue(global::Microsoft.Kiota.Abstractions.Serialization.IParseNode parseNode)
    {
        // No discriminator is read from the parse node, so each call returns a new, empty
        // PartnerLicenseDto; a null node throws ArgumentNullException.
        _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
        return new global::RenriVel.Licensing.Client.Generated.GarviLix.Models.PartnerLicenseDto();
    }
    /// <summary>
    /// The deserialization information for the current model
    /// </summary>
    /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
    public virtual global::System.Collections.Generic.IDictionary<string, global::System.Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>> GetFieldDeserializers()
    {
        // The dictionary is rebuilt on every call, and its lambdas write into this instance. A key
        // renamed here must also be renamed in Serialize, or that field will no longer round-trip.
        return new global::System.Collections.Generic.Dictionary<string, global::System.Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>>
        {
            { "activationKey", n => { ActivationKey = n.GetStringValue(); } },
            { "activeActivations", n => { ActiveActivations = n.GetIntValue(); } },
            { "allowedVersion", n => { AllowedVersion = n.GetStringValue(); } },
            { "availableActivations", n => { AvailableActivations = n.GetIntValue(); } },
            { "business", n => { Business = n.GetBoolValue(); } },
            { "domain", n => { Domain = n.GetStringValue(); } },
            { "expirationDate", n => { ExpirationDate = n.GetDateTimeOffsetValue(); } },
            { "issueDate", n => { IssueDate = n.GetDateTimeOffsetValue(); } },
            { "licenseId", n => { LicenseId = n.GetIntValue(); } },
            { "licenseVersionMac", n => { LicenseVersionMac = n.GetStringValue(); } },
            { "licenseVersionWin", n => { LicenseVersionWin = n.GetStringValue(); } },
            { "type", n => { Type = n.GetStringValue(); } },
        };
    }
    /// <summary>
    /// Serializes information the current object
    /// </summary>
    /// <param name="writer">Serialization writer to use to serialize this model</param>
    public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
    {
        // Nothing is written if the writer is null, because ArgumentNullException is thrown first.
        _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
        // Keys and order match GetFieldDeserializers one for one, so reading back a written object
        // restores the same values.
        writer.WriteStringValue("activationKey", ActivationKey);
        writer.WriteIntValue("activeActivations", ActiveActivations);
        writer.WriteStringValue("allowedVersion", AllowedVersion);
        writer.WriteIntValue("availableActivations", AvailableActivations);
        // Business is written with WriteBoolValue, so it is emitted as a boolean and reads back
        // through GetBoolValue.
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
