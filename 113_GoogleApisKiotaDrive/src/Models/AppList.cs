using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.Drive.Models {
    /// <summary>
    /// Reads and writes an app list as a JSON object; fields with no matching property end up in
    /// AdditionalData and are written back after the known ones.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class AppList : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>List of app IDs that the user has specified to use by default. The list is truncated at 10 items.</summary>
        public List<string>? DefaultAppIds { get; set; }
        /// <summary>The list of apps.</summary>
        public List<global::Google.Apis.Kiota.Drive.Models.App>? Items { get; set; }
        /// <summary>The kind of item this is. For lists of apps, this is always drive#appList.</summary>
        public string? Kind { get; set; }
        /// <summary>A link back to this list.</summary>
        public string? SelfLink { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.AppList"/> and sets the default values.
        /// </summary>
        public AppList() {
            // The dictionary starts empty rather than null so WriteAdditionalData and the parser
            // can always add to it.
            AdditionalData = new Dictionary<string, object>();
            // The kind tag is set here only as a default; a "kind" field in parsed JSON overwrites
            // it, and a JSON null clears it.
            Kind = "drive#appList";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.AppList"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.AppList CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The node is checked but not read, since this model has no subtypes to pick between;
            // a null node still throws.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.AppList();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Keys must match the JSON names exactly, including case; any field not listed here is
            // kept in AdditionalData instead.
            return new Dictionary<string, Action<IParseNode>> {
                {"defaultAppIds", n => { DefaultAppIds = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                {"items", n => { Items = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.App>(global::Google.Apis.Kiota.Drive.Models.App.CreateFromDiscriminatorValue)?.AsList(); } },
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"selfLink", n => { SelfLink = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfPrimitiveValues<string>("defaultAppIds", DefaultAppIds);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.App>("items", Items);
            writer.WriteStringValue("kind", Kind);
            writer.WriteStringValue("selfLink", SelfLink);
            // Unknown fields go last so a round trip keeps them; if one shares a name with a known
            // field, the output holds that name twice.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
