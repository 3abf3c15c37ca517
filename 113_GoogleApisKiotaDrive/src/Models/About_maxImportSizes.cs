namespace Google.Apis.Kiota.Drive.Models {
    using System;
    using System.Collections.Generic;
    using Microsoft.Kiota.Abstractions.Serialization;
    
    #pragma warning disable CS0618
    /// <summary>
    /// The About_maxImportSizes type
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class About_maxImportSizes : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// Instantiates a new about_maxImportSizes and sets the default values.
        /// </summary>
        public About_maxImportSizes() {
            // Starts empty rather than null so the parser can store every incoming member here for
            // a later write.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="About_maxImportSizes"/></returns>
        public static About_maxImportSizes CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Rejects a null node; the node is otherwise unused, since no subtype is chosen from
            // it.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new About_maxImportSizes();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A <see cref="IDictionary{string, Action{IParseNode}}"/></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Empty map means every member of this object is unknown to the model and goes into
            // AdditionalData, so nothing is lost.
            return new Dictionary<string, Action<IParseNode>>();
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // The only output; an empty dictionary produces an object with no members.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
