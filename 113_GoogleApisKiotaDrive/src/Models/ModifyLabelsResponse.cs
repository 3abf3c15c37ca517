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
    /// Response to a ModifyLabelsRequest.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ModifyLabelsResponse : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Gets or sets additional data.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>This is always drive#modifyLabelsResponse.</summary>
        public string Kind { get; set; }
        /// <summary>The list of modified labels.</summary>
        public List<global::Google.Apis.Kiota.Drive.Models.Label> ModifiedLabels { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.ModifyLabelsResponse"/> and sets the default values.
        /// </summary>
        public ModifyLabelsResponse()
        {
            // Starts empty so unknown response properties are kept.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        public static global::Google.Apis.Kiota.Drive.Models.ModifyLabelsResponse CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // Only the null check touches the node.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.ModifyLabelsResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // A missing "modifiedLabels" property leaves the list null.
            return new Dictionary<string, Action<IParseNode>>
            {
                { "kind", n => { Kind = n.GetStringValue(); } },
                { "modifiedLabels", n => { ModifiedLabels = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Label>(global::Google.Apis.Kiota.Drive.Models.Label.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
        {
            // Nothing is written with a null writer.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("kind", Kind);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Label>("modifiedLabels", ModifiedLabels);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
