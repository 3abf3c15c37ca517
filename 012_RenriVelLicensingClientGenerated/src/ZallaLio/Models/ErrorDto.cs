namespace RenriVel.Licensing.Client.Generated.ZallaLio.Models;

#pragma warning disable CS0618, CA1861
[global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
public partial class ErrorDto : global::Microsoft.Kiota.Abstractions.ApiException, global::Microsoft.Kiota.Abstractions.Serialization.IParsable
{
    /// <summary>
    /// Set only while parsing a reply, so callers can read the code but not assign it.
    /// </summary>
    public int? Code { get; private set; }
    /// <summary>The primary error message.</summary>
    public override string? Message
    {
        // Never null: a reply without "message" yields an empty string here, while MessageEscaped
        // stays null.
        get => MessageEscaped ?? string.Empty;
    }

    /// <summary>
    /// Holds the raw "message" field; it is kept apart so the inherited Message property can be
    /// overridden with a non-null value.
    /// </summary>
    public string? MessageEscaped { get; private set; }
#nullable restore
#pragma warning restore CS0618
    /// <summary>
    /// Creates a new instance of the appropriate class based on discriminator value
    /// </summary>
    /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.ErrorDto"/></returns>
    /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
    public static new global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.ErrorDto CreateFromDiscriminatorValue(global::Microsoft.Kiota.Abstractions.Serialization.IParseNode parseNode)
    {
        _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
        // Returned even when the reply is a validation error; ValidationErrorDto has its own
        // factory for that shape.
        return new global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.ErrorDto();
    }
    /// <summary>
    /// The deserialization information for the current model
    /// </summary>
    /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
    public virtual global::System.Collections.Generic.IDictionary<string, global::System.Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>> GetFieldDeserializers()
    {
        return new global::System.Collections.Generic.Dictionary<string, global::System.Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>>
        {
            { "code", n => { Code = n.GetIntValue(); } },
            { "message", n => { MessageEscaped = n.GetStringValue(); } },
        };
    }
    /// <summary>
    /// Serializes information the current object
    /// </summary>
    /// <param name="writer">Serialization writer to use to serialize this model</param>
    public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
    {
        // Only the null check runs, so Code and the message are never written out; serializing
        // this object gives an empty object.
        _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
    }
}
