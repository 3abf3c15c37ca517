using Microsoft.Kiota.Abstractions.Extensions;

namespace RenriVel.Licensing.Client.Generated.GarviLix.Models;

#pragma warning disable CS0618, CA1861
[global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
public partial class ValidationErrorDto : global::RenriVel.Licensing.Client.Generated.GarviLix.Models.ErrorDto, global::Microsoft.Kiota.Abstractions.Serialization.IParsable
{
    /// <summary>
    /// Null when the reply has no "validationErrors"; an empty array gives an empty list, not null.
    /// </summary>
    public global::System.Collections.Generic.List<string>? ValidationErrors { get; set; }
#nullable restore
#pragma warning restore CS0618
    /// <summary>
    /// Creates a new instance of the appropriate class based on discriminator value
    /// </summary>
    /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.GarviLix.Models.ValidationErrorDto"/></returns>
    /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
    public static new global::RenriVel.Licensing.Client.Generated.GarviLix.Models.ValidationErrorDto CreateFromDiscriminatorValue(global::Microsoft.Kiota.Abstractions.Serialization.IParseNode parseNode)
    {
        _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
        return new global::RenriVel.Licensing.Client.Generated.GarviLix.Models.ValidationErrorDto();
    }
    /// <summary>
    /// The deserialization information for the current model
    /// </summary>
    /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
    public override global::System.Collections.Generic.IDictionary<string, global::System.Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>> GetFieldDeserializers()
    {
        // Starts from a copy of the base map, so "code" and "message" are still read for
        // validation replies.
        return new global::System.Collections.Generic.Dictionary<string, global::System.Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>>(base.GetFieldDeserializers())
        {
            { "validationErrors", n => { ValidationErrors = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
        };
    }
    /// <summary>
    /// Serializes information the current object
    /// </summary>
    /// <param name="writer">Serialization writer to use to serialize this model</param>
    public override void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
    {
        _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
        // The base writes nothing, so only "validationErrors" ends up in the output.
        base.Serialize(writer);
        writer.WriteCollectionOfPrimitiveValues<string>("validationErrors", ValidationErrors);
    }
}
