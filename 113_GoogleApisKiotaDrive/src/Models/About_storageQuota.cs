namespace Google.Apis.Kiota.Drive.Models {
    using System;
    using System.Collections.Generic;
    using Microsoft.Kiota.Abstractions.Serialization;
    
    #pragma warning disable CS0618
    /// <summary>
    /// The About_storageQuota type
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class About_storageQuota : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The limit property</summary>
        public string Limit { get; set; }
        /// <summary>The usage property</summary>
        public string Usage { get; set; }
        /// <summary>The usageInDrive property</summary>
        public string UsageInDrive { get; set; }
        /// <summary>The usageInDriveTrash property</summary>
        public string UsageInDriveTrash { get; set; }
        /// <summary>
        /// Instantiates a new about_storageQuota and sets the default values.
        /// </summary>
        public About_storageQuota() {
            // Created empty so members not named in the deserializer map survive a parse and are
            // written back by Serialize.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="About_storageQuota"/></returns>
        public static About_storageQuota CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Throws on a null node; the node is not read, because this type has no subtypes to
            // choose between.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new About_storageQuota();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A <see cref="IDictionary{string, Action{IParseNode}}"/></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // The four quota amounts are kept as strings as received; nothing here parses them as
            // numbers, so any arithmetic must convert them first. Keys must match the JSON names
            // exactly.
            return new Dictionary<string, Action<IParseNode>> {
                { "limit", n => { Limit = n.GetStringValue(); } },
                { "usage", n => { Usage = n.GetStringValue(); } },
                { "usageInDrive", n => { UsageInDrive = n.GetStringValue(); } },
                { "usageInDriveTrash", n => { UsageInDriveTrash = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Named members are written before AdditionalData; if a key in AdditionalData equals
            // one of these names, the same name is emitted twice.
            writer.WriteStringValue("limit", Limit);
            writer.WriteStringValue("usage", Usage);
            writer.WriteStringValue("usageInDrive", UsageInDrive);
            writer.WriteStringValue("usageInDriveTrash", UsageInDriveTrash);
            // Writes back members that the map above did not recognise.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
