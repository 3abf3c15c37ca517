#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace Google.Apis.Kiota.Calendar.Models
{
    /// <summary>
    /// Model with no named properties. Every key inside "params" is held in AdditionalData, so
    /// arbitrary parameters round-trip.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Channel_params : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.Channel_params"/> and sets the default values.
        /// </summary>
        public Channel_params()
        {
            // This dictionary is the only storage this type has. Replacing it with null would make
            // Serialize pass null to WriteAdditionalData.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Channel_params"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.Channel_params CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // A null node is rejected. Otherwise an empty instance is returned, to be filled with
            // extra fields during parsing.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.Channel_params();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // The map is empty on purpose. With no known keys, every field parsed into this object
            // lands in AdditionalData.
            return new Dictionary<string, Action<IParseNode>>
            {
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Writing AdditionalData is the whole output of this object.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
