namespace Google.Apis.Kiota.Drive.Models {
    using System;
    using System.Collections.Generic;
    using Microsoft.Kiota.Abstractions.Serialization;
    
    #pragma warning disable CS0618
    /// <summary>
    /// The About_teamDriveThemes type
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class About_teamDriveThemes : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The backgroundImageLink property</summary>
        [Obsolete("")]
        public string BackgroundImageLink { get; set; }
        /// <summary>The colorRgb property</summary>
        [Obsolete("")]
        public string ColorRgb { get; set; }
        /// <summary>The id property</summary>
        [Obsolete("")]
        public string Id { get; set; }
        /// <summary>
        /// Instantiates a new about_teamDriveThemes and sets the default values.
        /// </summary>
        public About_teamDriveThemes() {
            // Created empty so members the model does not name still survive a parse and are
            // written back.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="About_teamDriveThemes"/></returns>
        public static About_teamDriveThemes CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Throws on a null node; the node is not otherwise read.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new About_teamDriveThemes();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A <see cref="IDictionary{string, Action{IParseNode}}"/></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            return new Dictionary<string, Action<IParseNode>> {
                { "backgroundImageLink", n => { BackgroundImageLink = n.GetStringValue(); } },
                { "colorRgb", n => { ColorRgb = n.GetStringValue(); } },
                { "id", n => { Id = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Named members come first; an AdditionalData entry with one of these names would be
            // written a second time.
            writer.WriteStringValue("backgroundImageLink", BackgroundImageLink);
            writer.WriteStringValue("colorRgb", ColorRgb);
            writer.WriteStringValue("id", Id);
            // Writes back members that the map above did not recognise.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
