namespace RenriVel.Licensing.Client.Generated.GarviLix.Models;

#pragma warning disable CS0618, CA1861
[global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
public partial class CreatePartnerLicenseDto : global::Microsoft.Kiota.Abstractions.Serialization.IParsable
{
    /// <summary>
    /// All five fields are optional strings; a null field is passed to the writer as null, not as
    /// an empty string.
    /// </summary>
    public string? CountryCode { get; set; }
    public string? Domain { get; set; }
    public string? Email { get; set; }
    public string? FullName { get; set; }
    public string? Organization { get; set; }
#nullable restore
#pragma warning restore CS0618
    /// <summary>
    /// Creates a new instance of the appropriate class based on discriminator value
    /// </summary>
    /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.GarviLix.Models.CreatePartnerLicenseDto"/></returns>
    /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
    public static global::RenriVel.Licensing.Client.Generated.GarviLix.Models.CreatePartnerLicenseDto CreateFromDiscriminatorValue(global::Microsoft.Kiota.Abstractions.Serialization.IParseNode parseNode)
    {
        // Always returns a fresh empty instance; the fields are filled afterwards through
        // GetFieldDeserializers.
        _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
        return new global::RenriVel.Licensing.Client.Generated.GarviLix.Models.CreatePartnerLicenseDto();
    }
    /// <summary>
    /// The deserialization information for the current model
    /// </summary>
    /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
    public virtual global::System.Collections.Generic.IDictionary<string, global::System.Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>> GetFieldDeserializers()
    {
        // Each key pairs with one WriteStringValue call in Serialize; renaming one side alone
        // breaks the round trip.
        return new global::System.Collections.Generic.Dictionary<string, global::System.Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>>
        {
            { "countryCode", n => { CountryCode = n.GetStringValue(); } },
            { "domain", n => { Domain = n.GetStringValue(); } },
            { "email", n => { Email = n.GetStringValue(); } },
            { "fullName", n => { FullName = n.GetStringValue(); } },
            { "organization", n => { Organization = n.GetStringValue(); } },
        };
    }
    /// <summary>
    /// Serializes information the current object
    /// </summary>
    /// <param name="writer">Serialization writer to use to serialize this model</param>
    public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
    {
        _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
        // Fields are written in alphabetical order of their JSON names, the same order as the
        // deserializer map.
        writer.WriteStringValue("countryCode", CountryCode);
        writer.WriteStringValue("domain", Domain);
        writer.WriteStringValue("email", Email);
        writer.WriteStringValue("fullName", FullName);
        writer.WriteStringValue("organization", Organization);
    }
}
