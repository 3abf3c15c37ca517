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
    /// Service-specific metadata associated with the operation. It typically contains progress information and common metadata such as create time. Some services might not provide such metadata. Any method that returns a long-running operation should document the metadata type, if any.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Operation_metadata : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Gets or sets additional data.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.Operation_metadata"/> and sets the default values.
        /// </summary>
        public Operation_metadata()
        {
            // The metadata's shape is service-specific and has no typed members, so every property
            // it carries is stored here.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        public static global::Google.Apis.Kiota.Drive.Models.Operation_metadata CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // Always returns a plain instance once the node is known to be non-null.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.Operation_metadata();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // The map is empty on purpose, so all metadata properties fall through to
            // AdditionalData.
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
            // Rejects a null writer before writing.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Output consists only of AdditionalData, so the metadata is written back exactly as
            // it was stored.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
