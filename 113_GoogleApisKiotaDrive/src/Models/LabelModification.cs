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
    /// A type and a number of label field values that represents a change to a label on a resource.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class LabelModification : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Gets or sets additional data.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Changes to label fields.</summary>
        public List<global::Google.Apis.Kiota.Drive.Models.LabelFieldModification> FieldModifications { get; set; }
        /// <summary>This is always drive#labelModification.</summary>
        public string Kind { get; set; }
        /// <summary>The ID of the label to modify.</summary>
        public string LabelId { get; set; }
        /// <summary>Setting this flag to true will remove the label from the resource.</summary>
        public bool? RemoveLabel { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.LabelModification"/> and sets the default values.
        /// </summary>
        public LabelModification()
        {
            // Starts empty so fields this model does not define survive a read and write round
            // trip.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        public static global::Google.Apis.Kiota.Drive.Models.LabelModification CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // Always returns a plain instance; the node only has to be non-null.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.LabelModification();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Each nested field change is built through
            // LabelFieldModification.CreateFromDiscriminatorValue, so it gets its own
            // AdditionalData and parsing rules.
            return new Dictionary<string, Action<IParseNode>>
            {
                { "fieldModifications", n => { FieldModifications = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.LabelFieldModification>(global::Google.Apis.Kiota.Drive.Models.LabelFieldModification.CreateFromDiscriminatorValue)?.AsList(); } },
                { "kind", n => { Kind = n.GetStringValue(); } },
                { "labelId", n => { LabelId = n.GetStringValue(); } },
                { "removeLabel", n => { RemoveLabel = n.GetBoolValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(global::Microsoft.Kiota.Abstractions.Serialization.ISerializationWriter writer)
        {
            // Nothing is written until the writer is known to be non-null.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.LabelFieldModification>("fieldModifications", FieldModifications);
            writer.WriteStringValue("kind", Kind);
            writer.WriteStringValue("labelId", LabelId);
            // RemoveLabel is nullable, so leaving it null omits the property entirely, which is
            // distinct from sending false.
            writer.WriteBoolValue("removeLabel", RemoveLabel);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
