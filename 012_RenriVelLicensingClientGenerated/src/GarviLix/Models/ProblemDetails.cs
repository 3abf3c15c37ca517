namespace RenriVel.Licensing.Client.Generated.GarviLix.Models;

#pragma warning disable CS0618, CA1861
[global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
public partial class ProblemDetails : global::Microsoft.Kiota.Abstractions.ApiException, global::Microsoft.Kiota.Abstractions.Serialization.IAdditionalDataHolder, global::Microsoft.Kiota.Abstractions.Serialization.IParsable
{
    /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
    public global::System.Collections.Generic.IDictionary<string, object> AdditionalData { get; set; }
    public string? Detail { get; set; }
    public string? Instance { get; set; }
    /// <summary>The primary error message.</summary>
    public override string? Message
    {
        // Exposes the ApiException message as-is, unlike ErrorDto, which builds it from a parsed
        // field.
        get => base.Message;
    }

    /// <summary>
    /// The HTTP status as the reply body gives it, which need not equal the response status code.
    /// </summary>
    public int? Status { get; set; }
    public string? Title { get; set; }
    public string? Type { get; set; }
#nullable restore
#pragma warning restore CS0618
    /// <summary>
    /// Instantiates a new <see cref="global::RenriVel.Licensing.Client.Generated.GarviLix.Models.ProblemDetails"/> and sets the default values.
    /// </summary>
    public ProblemDetails()
    {
        // Created empty so Serialize can always pass it to WriteAdditionalData without a null
        // check.
        AdditionalData = new global::System.Collections.Generic.Dictionary<string, object>();
    }
    /// <summary>
    /// Creates a new instance of the appropriate class based on discriminator value
    /// </summary>
    /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.GarviLix.Models.ProblemDetails"/></returns>
    /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
    public static new global::RenriVel.Licensing.Client.Generated.GarviLix.Models.ProblemDetails CreateFromDiscriminatorValue(global::Microsoft.Kiota.Abstractions.Serialization.IParseNode parseNode)
    {
        _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
        return new global::RenriVel.Licensing.Client.Generated.GarviLix.Models.ProblemDetails();
    }
    /// <summary>
    /// The deserialization information for the current model
    /// </summary>
    /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
    public virtual global::System.Collections.Generic.IDictionary<string, global::System.Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>> GetFieldDeserializers()
    {
        // Only the five named fields are mapped; other fields from the reply go to AdditionalData.
        return new global::System.Collections.Generic.Dictionary<string, global::System.Action<global::Microsoft.Kiota.Abstractions.Serialization.IParseNode>>
        {
            { "detail", n => { Detail = n.GetStringValue(); } },
            { "instance", n => { Instance = n.GetStringValue(); } },
            { "status", n => { Status = n.GetIntValue(); } },
            { "title", n => { Title = n.GetStringValue(); } },
            { "type", n => { Type = n.GetStringValue(); } },
        };
    }
    /// <summary>
    /// Serializes information the current object
    /// </summary>
    /// <param name="writer">Serialization writer to use to serialize this model</param>
    public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
    {
        _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
        writer.WriteStringValue("detail", Detail);
        writer.WriteStringValue("instance", Instance);
        writer.WriteIntValue("status", Status);
        writer.WriteStringValue("title", Title);
        writer.WriteStringValue("type", Type);
        // Written last, after the named fields, so extra fields captured on read are sent back
        // too.
        writer.WriteAdditionalData(AdditionalData);
    }
}
