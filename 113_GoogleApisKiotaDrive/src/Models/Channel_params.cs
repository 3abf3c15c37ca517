using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Drive.Models {
    /// <summary>
    /// Holds delivery parameters whose keys are not fixed by the description, so every key is kept
    /// as additional data.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Channel_params : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.Channel_params"/> and sets the default values.
        /// </summary>
        public Channel_params() {
            // This dictionary is the only storage the type has, so it must never be null.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.Channel_params"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.Channel_params CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Returns a new instance no matter what the node holds.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.Channel_params();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // The map is empty on purpose: with no known keys, every incoming field is stored in
            // AdditionalData.
            return new Dictionary<string, Action<IParseNode>> {
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Even an empty params object needs a writer.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // The whole object is its additional data; an empty dictionary writes no fields.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
