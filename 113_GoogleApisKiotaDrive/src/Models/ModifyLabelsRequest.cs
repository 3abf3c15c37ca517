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
    /// A set of labels to modify on a resource.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ModifyLabelsRequest : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Gets or sets additional data.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>This is always drive#modifyLabelsRequest.</summary>
        public string Kind { get; set; }
        /// <summary>The set of label modifications to perform.</summary>
        public List<global::Google.Apis.Kiota.Drive.Models.LabelModification> LabelModifications { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.ModifyLabelsRequest"/> and sets the default values.
        /// </summary>
        public ModifyLabelsRequest()
        {
            // Starts empty so extra request properties set by the caller are sent along with the
            // known ones.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        public static global::Google.Apis.Kiota.Drive.Models.ModifyLabelsRequest CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // Returns a plain instance after the null check; there are no subtypes to choose
            // between.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.ModifyLabelsRequest();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Nested modifications are parsed with LabelModification's own factory, which in turn
            // parses their field changes.
            return new Dictionary<string, Action<IParseNode>>
            {
                { "kind", n => { Kind = n.GetStringValue(); } },
                { "labelModifications", n => { LabelModifications = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.LabelModification>(global::Google.Apis.Kiota.Drive.Models.LabelModification.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
        {
            // A null writer is rejected before output starts.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("kind", Kind);
            // A null list is omitted from the request, while an empty list is still written as an
            // empty array.
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.LabelModification>("labelModifications", LabelModifications);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
