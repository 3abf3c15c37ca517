using System.CodeDom.Compiler;
using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions;
namespace Google.Apis.Kiota.Drive.Models {
    /// <summary>
    /// A list of generated IDs which can be provided in insert requests
    /// </summary>
    [GeneratedCode("Kiota", "1.0.0")]
    
    public class GeneratedIds : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The IDs generated for the requesting user in the specified space.</summary>
        public List<string>? Ids { get; set; }
        /// <summary>This is always <c>drive#generatedIds</c></summary>
        public string? Kind { get; set; }
        /// <summary>The type of file that can be created with these IDs.</summary>
        public string? Space { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="GeneratedIds"/> and sets the default values.
        /// </summary>
        public GeneratedIds()
        {
            AdditionalData = new Dictionary<string, object>();
            Kind = "drive#generatedIds";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="GeneratedIds"/></returns>
        public static GeneratedIds CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            if (parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new GeneratedIds();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                {"ids", n => { Ids = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"space", n => { Space = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            if (writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfPrimitiveValues<string>("ids", Ids);
            writer.WriteStringValue("kind", Kind);
            writer.WriteStringValue("space", Space);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
