using Google.Apis.Kiota.Drive.Models;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System;
namespace Google.Apis.Kiota.Drive.Models {
    // Error payload with a numeric code, a message and a list of detail objects. Unlike the
    // resource models, it sets no default Kind.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class Status : IAdditionalDataHolder, IParsable {
#pragma warning restore CS1591
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The status code, which should be an enum value of google.rpc.Code.</summary>
        public int? Code { get; set; }
        /// <summary>A list of messages that carry the error details. There is a common set of message types for APIs to use.</summary>
        public List<Status_details>? Details { get; set; }
        /// <summary>A developer-facing error message, which should be in English. Any user-facing error message should be localized and sent in the google.rpc.Status.details field, or localized by the client.</summary>
        public string? Message { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Drive.Models.Status"/> and sets the default values.
        /// </summary>
        public Status() {
            // Only AdditionalData is initialised. Code, Details and Message stay null until a
            // payload supplies them.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Drive.Models.Status"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Drive.Models.Status CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Drive.Models.Status();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Code is read as a nullable int, so a missing code stays null rather than becoming 0.
            // That keeps an absent code distinct from a real zero.
            return new Dictionary<string, Action<IParseNode>> {
                {"code", n => { Code = n.GetIntValue(); } },
                {"details", n => { Details = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Status_details>(global::Google.Apis.Kiota.Drive.Models.Status_details.CreateFromDiscriminatorValue)?.AsList(); } },
                {"message", n => { Message = n.GetStringValue(); } },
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
            writer.WriteIntValue("code", Code);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Drive.Models.Status_details>("details", Details);
            writer.WriteStringValue("message", Message);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
