using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System;
namespace Google.Apis.Kiota.Drive.Models {
    // Token used to start listing future changes. It is an opaque string and should be passed back
    // unchanged.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class StartPageToken : IAdditionalDataHolder, IParsable {
#pragma warning restore CS1591
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The kind of resource this is. Value: the fixed string "drive#startPageToken".</summary>
        public string? Kind { get; set; }
        /// <summary>The starting page token for listing future changes. The page token is typically valid for several hours. However, if new items are added or removed, your expected results might differ.</summary>
        public string? StartPageTokenProp { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.StartPageToken"/> and sets the default values.
        /// </summary>
        public StartPageToken() {
            // Starts empty so unknown response fields are kept for round trips.
            AdditionalData = new Dictionary<string, object>();
            // Default kind. It is replaced when the payload carries "kind".
            Kind = "drive#startPageToken";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.StartPageToken"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.StartPageToken CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.StartPageToken();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // The JSON field "startPageToken" maps to StartPageTokenProp, because a member cannot
            // share its enclosing type's name in C#. Renaming the property must keep this key as
            // it is.
            return new Dictionary<string, Action<IParseNode>> {
                {"kind", n => { Kind = n.GetStringValue(); } },
                {"startPageToken", n => { StartPageTokenProp = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            if (writer == null) {
                throw new ArgumentNullException(nameof(writer));
            }
            writer.WriteStringValue("kind", Kind);
            // Written under the JSON name, not the property name, so the output matches the API
            // field.
            writer.WriteStringValue("startPageToken", StartPageTokenProp);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
