namespace Google.Apis.Kiota.Drive.Models {
    using System;
    using System.Collections.Generic;
    using Microsoft.Kiota.Abstractions.Serialization;
    
    #pragma warning disable CS0618
    /// <summary>
    /// The About_importFormats type
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class About_importFormats : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// Instantiates a new about_importFormats and sets the default values.
        /// </summary>
        public About_importFormats() {
            // Starts empty rather than null so a parse can record every JSON member under its own
            // name and a later Serialize can write them back unchanged.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="About_importFormats"/></returns>
        public static About_importFormats CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Rejects a null node up front; no subtype is chosen from the node, so every call
            // returns the same plain type.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new About_importFormats();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A <see cref="IDictionary{string, Action{IParseNode}}"/></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // No named members, so the parser has nothing to match and every member of this object
            // lands in AdditionalData, keeping it round-trip intact.
            return new Dictionary<string, Action<IParseNode>>();
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // The only thing written; an empty dictionary yields an object with no members.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
