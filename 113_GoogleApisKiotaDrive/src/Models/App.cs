namespace Google.Apis.Kiota.Drive.Models {
    using System;
    using System.Collections.Generic;
    using Microsoft.Kiota.Abstractions.Extensions;
    using Microsoft.Kiota.Abstractions.Serialization;
    
    #pragma warning disable CS0618
    /// <summary>
    /// The App type
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class App : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The authorized property</summary>
        public bool? Authorized { get; set; }
        /// <summary>The createInFolderTemplate property</summary>
        public string CreateInFolderTemplate { get; set; }
        /// <summary>The createUrl property</summary>
        public string CreateUrl { get; set; }
        /// <summary>The hasDriveWideScope property</summary>
        public bool? HasDriveWideScope { get; set; }
        /// <summary>The icons property</summary>
        public List<AppIcons> Icons { get; set; }
        /// <summary>The id property</summary>
        public string Id { get; set; }
        /// <summary>The installed property</summary>
        public bool? Installed { get; set; }
        /// <summary>The kind property</summary>
        public string Kind { get; set; }
        /// <summary>The longDescription property</summary>
        public string LongDescription { get; set; }
        /// <summary>The name property</summary>
        public string Name { get; set; }
        /// <summary>The objectType property</summary>
        public string ObjectType { get; set; }
        /// <summary>The openUrlTemplate property</summary>
        public string OpenUrlTemplate { get; set; }
        /// <summary>The primaryFileExtensions property</summary>
        public List<string> PrimaryFileExtensions { get; set; }
        /// <summary>The primaryMimeTypes property</summary>
        public List<string> PrimaryMimeTypes { get; set; }
        /// <summary>The productId property</summary>
        public string ProductId { get; set; }
        /// <summary>The productUrl property</summary>
        public string ProductUrl { get; set; }
        /// <summary>The secondaryFileExtensions property</summary>
        public List<string> SecondaryFileExtensions { get; set; }
        /// <summary>The secondaryMimeTypes property</summary>
        public List<string> SecondaryMimeTypes { get; set; }
        /// <summary>The shortDescription property</summary>
        public string ShortDescription { get; set; }
        /// <summary>The supportsCreate property</summary>
        public bool? SupportsCreate { get; set; }
        /// <summary>The supportsImport property</summary>
        public bool? SupportsImport { get; set; }
        /// <summary>The supportsMultiOpen property</summary>
        public bool? SupportsMultiOpen { get; set; }
        /// <summary>The supportsOfflineCreate property</summary>
        public bool? SupportsOfflineCreate { get; set; }
        /// <summary>The useByDefault property</summary>
        public bool? UseByDefault { get; set; }
        /// <summary>
        /// Instantiates a new app and sets the default values.
        /// </summary>
        public App() {
            // Only Kind gets a default; the bool? flags stay null, meaning absent rather than
            // false, until the JSON sets them.
            AdditionalData = new Dictionary<string, object>();
            // A reply that leaves out "kind" keeps this value, and a new instance written out
            // carries it too. A JSON null for "kind" replaces it with null.
            Kind = "drive#app";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="App"/></returns>
        public static App CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Throws on a null node; the node is not otherwise read.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new App();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A <see cref="IDictionary{string, Action{IParseNode}}"/></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Keys must match the JSON names exactly; a misspelt key sends that member to
            // AdditionalData and leaves its property null.
            return new Dictionary<string, Action<IParseNode>> {
                { "authorized", n => { Authorized = n.GetBoolValue(); } },
                { "createInFolderTemplate", n => { CreateInFolderTemplate = n.GetStringValue(); } },
                { "createUrl", n => { CreateUrl = n.GetStringValue(); } },
                { "hasDriveWideScope", n => { HasDriveWideScope = n.GetBoolValue(); } },
                { "icons", n => { Icons = n.GetCollectionOfObjectValues<AppIcons>(AppIcons.CreateFromDiscriminatorValue)?.AsList(); } },
                { "id", n => { Id = n.GetStringValue(); } },
                { "installed", n => { Installed = n.GetBoolValue(); } },
                { "kind", n => { Kind = n.GetStringValue(); } },
                { "longDescription", n => { LongDescription = n.GetStringValue(); } },
                { "name", n => { Name = n.GetStringValue(); } },
                { "objectType", n => { ObjectType = n.GetStringValue(); } },
                { "openUrlTemplate", n => { OpenUrlTemplate = n.GetStringValue(); } },
                { "primaryFileExtensions", n => { PrimaryFileExtensions = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                { "primaryMimeTypes", n => { PrimaryMimeTypes = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                { "productId", n => { ProductId = n.GetStringValue(); } },
                { "productUrl", n => { ProductUrl = n.GetStringValue(); } },
                { "secondaryFileExtensions", n => { SecondaryFileExtensions = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                { "secondaryMimeTypes", n => { SecondaryMimeTypes = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                { "shortDescription", n => { ShortDescription = n.GetStringValue(); } },
                { "supportsCreate", n => { SupportsCreate = n.GetBoolValue(); } },
                { "supportsImport", n => { SupportsImport = n.GetBoolValue(); } },
                { "supportsMultiOpen", n => { SupportsMultiOpen = n.GetBoolValue(); } },
                { "supportsOfflineCreate", n => { SupportsOfflineCreate = n.GetBoolValue(); } },
                { "useByDefault", n => { UseByDefault = n.GetBoolValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Nullable bools are passed through as they stand, so an unset flag is not written out
            // as false.
            writer.WriteBoolValue("authorized", Authorized);
            writer.WriteStringValue("createInFolderTemplate", CreateInFolderTemplate);
            writer.WriteStringValue("createUrl", CreateUrl);
            writer.WriteBoolValue("hasDriveWideScope", HasDriveWideScope);
            writer.WriteCollectionOfObjectValues<AppIcons>("icons", Icons);
            writer.WriteStringValue("id", Id);
            writer.WriteBoolValue("installed", Installed);
            // Kind is written even when left at its default, so a freshly built App always states
            // its kind.
            writer.WriteStringValue("kind", Kind);
            writer.WriteStringValue("longDescription", LongDescription);
            writer.WriteStringValue("name", Name);
            writer.WriteStringValue("objectType", ObjectType);
            writer.WriteStringValue("openUrlTemplate", OpenUrlTemplate);
            writer.WriteCollectionOfPrimitiveValues<string>("primaryFileExtensions", PrimaryFileExtensions);
            writer.WriteCollectionOfPrimitiveValues<string>("primaryMimeTypes", PrimaryMimeTypes);
            writer.WriteStringValue("productId", ProductId);
            writer.WriteStringValue("productUrl", ProductUrl);
            writer.WriteCollectionOfPrimitiveValues<string>("secondaryFileExtensions", SecondaryFileExtensions);
            writer.WriteCollectionOfPrimitiveValues<string>("secondaryMimeTypes", SecondaryMimeTypes);
            writer.WriteStringValue("shortDescription", ShortDescription);
            writer.WriteBoolValue("supportsCreate", SupportsCreate);
            writer.WriteBoolValue("supportsImport", SupportsImport);
            writer.WriteBoolValue("supportsMultiOpen", SupportsMultiOpen);
            writer.WriteBoolValue("supportsOfflineCreate", SupportsOfflineCreate);
            writer.WriteBoolValue("useByDefault", UseByDefault);
            // Written last; a key that repeats a named member appears twice in the output.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
