using System.CodeDom.Compiler;
using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions;
namespace Google.Apis.Kiota.Drive.Models {
    /// <summary>
    /// A label applied to a file, together with its fields.
    /// </summary>
    [GeneratedCode("Kiota", "1.0.0")]
    
    public class Label : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The file Label&apos;s fields.</summary>
        public Label_fields? Fields { get; set; }
        /// <summary>The ID of the file Label.</summary>
        public string? Id { get; set; }
        /// <summary>Identifies what kind of resource this is.</summary>
        public string? Kind { get; set; }
        /// <summary>The revision ID of the file Label.</summary>
        public string? RevisionId { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="Label"/> and sets the default values.
        /// </summary>
        public Label()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="Label"/></returns>
        public static Label CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            if (parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new Label();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                {"fields", n => { Fields = n.GetObjectValue<global::Google.Apis.Kiota.Drive.Models.Label_fields>(global::Google.Apis.Kiota.Drive.Models.Label_fields.CreateFromDiscriminatorValue); } },
                {"id", n => { Id = n.GetStringValue(); } },
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"revisionId", n => { RevisionId = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            if (writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<global::Google.Apis.Kiota.Drive.Models.Label_fields>("fields", Fields);
            writer.WriteStringValue("id", Id);
            writer.WriteStringValue("kind", Kind);
            writer.WriteStringValue("revisionId", RevisionId);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
