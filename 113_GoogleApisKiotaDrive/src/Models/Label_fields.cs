namespace Google.Apis.Kiota.Drive.Models
{
    using global::Microsoft.Kiota.Abstractions.Extensions;
    using global::Microsoft.Kiota.Abstractions.Serialization;
    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Linq;
    using global::System.Runtime.Serialization;

    /// <summary>
    /// The known fields for this label, keyed by the field ID.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Label_fields : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Gets or sets additional data.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.Label_fields"/> and sets the default values.
        /// </summary>
        public Label_fields()
        {
            // With no declared properties, this dictionary is the only place parsed content is
            // held: every field, keyed by its ID, lands here.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        public static global::Google.Apis.Kiota.Drive.Models.Label_fields CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // Only the null check uses the node; the returned object is always a plain
            // Label_fields.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.Label_fields();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // The map is deliberately empty, so every incoming property is routed to
            // AdditionalData instead of a typed member.
            return new Dictionary<string, Action<IParseNode>>
            {
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // The whole object is written from AdditionalData, so entries added or removed there
            // are exactly what gets sent.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
