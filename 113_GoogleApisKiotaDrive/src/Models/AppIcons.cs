namespace Google.Apis.Kiota.Drive.Models {
    using System;
    using System.Collections.Generic;
    using Microsoft.Kiota.Abstractions.Serialization;
    
    #pragma warning disable CS0618
    /// <summary>
    /// The AppIcons type
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AppIcons : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The category property</summary>
        public string Category { get; set; }
        /// <summary>The iconUrl property</summary>
        public string IconUrl { get; set; }
        /// <summary>The size property</summary>
        public int? Size { get; set; }
        /// <summary>
        /// Instantiates a new appIcons and sets the default values.
        /// </summary>
        public AppIcons() {
            // Created empty so unrecognised members are kept across a parse and write.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="AppIcons"/></returns>
        public static AppIcons CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Throws on a null node; the node is not read, so every element of the icons list
            // becomes this type.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new AppIcons();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A <see cref="IDictionary{string, Action{IParseNode}}"/></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Size is read as a nullable int, so a missing size stays null instead of turning into
            // 0. Category and IconUrl are kept as raw strings.
            return new Dictionary<string, Action<IParseNode>> {
                { "category", n => { Category = n.GetStringValue(); } },
                { "iconUrl", n => { IconUrl = n.GetStringValue(); } },
                { "size", n => { Size = n.GetIntValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("category", Category);
            writer.WriteStringValue("iconUrl", IconUrl);
            // A null Size is passed on as null, not written as 0, so an unknown size stays unknown
            // in the output.
            writer.WriteIntValue("size", Size);
            // Written last; a key that repeats a named member appears twice in the output.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
