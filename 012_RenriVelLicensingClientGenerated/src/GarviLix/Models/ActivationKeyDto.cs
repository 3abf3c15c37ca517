namespace RenriVel.Licensing.Client.Generated.GarviLix.Models;

#pragma warning disable CS0618, CA1861
[global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
public partial class ActivationKeyDto : global::Microsoft.Kiota.Abstractions.Serialization.IParsable
{
    /// <summary>
    /// Null when the reply has no "activationKey" field; Serialize then writes the null value as
    /// given.
    /// </summary>
    public string? ActivationKey { get; set; }
#nullable restore
#pragma warning restore CS0618
    /// <summary>
    /// Creates a new instance of the appropriate class based on discriminator value
    /// </summary>
    /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.GarviLix.Models.ActivationKeyDto"/></returns>
    /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
    public static global::RenriVel.Licensing.Client.Generated.GarviLix.Models.ActivationKeyDto CreateFromDiscriminatorValue(global::Microsoft.Kiota.Abstractions.Serialization.IParseNode parseNode)
    {
        // The parse node is only checked, never read, because this type has no subtypes to choose
        // between.
        _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
        return new global::RenriVel.Licensing.Client.Generated.GarviLix.Models.ActivationKeyDto();
    }
    /// <summary>
    /// The deserialization information for the current model
    /// </summary>
    /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
    public virtual global::System.Collections.Generic.IDictionary<string, global::System.Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>> GetFieldDeserializers()
    {
        // Keys must match the JSON property names exactly; a field under any other name is ignored
        // on read.
        return new global::System.Collections.Generic.Dictionary<string, global::System.Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>>
        {
            { "activationKey", n => { ActivationKey = n.GetStringValue(); } },
        };
    }
    /// <summary>
    /// Serializes information the current object
    /// </summary>
    /// <param name="writer">Serialization writer to use to serialize this model</param>
    public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
    {
        _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
        // The only field written, under the same name the deserializer reads, so a value
        // round-trips unchanged.
        writer.WriteStringValue("activationKey", ActivationKey);
    }
}
