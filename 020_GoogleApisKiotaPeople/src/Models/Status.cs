using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// Error status holding a numeric code, a message and a list of detail objects.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Status : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The code property</summary>
        public int? Code { get; set; }
        /// <summary>The details property</summary>
        public List<global::Google.Apis.Kiota.People.Models.Status_details>? Details { get; set; }
        /// <summary>The message property</summary>
        public string? Message { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.Status"/> and sets the default values.
        /// </summary>
        public Status() {
            // Starts empty so unknown JSON members can be kept and written back.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.Status"/></returns>
        public static global::Google.Apis.Kiota.People.Models.Status CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Rejects a null node; this model has no subtypes, so none is chosen.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.Status();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            return new Dictionary<string, Action<IParseNode>> {
                {"code", n => { Code = n.GetIntValue(); } },
                {"details", n => { Details = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Status_details>(global::Google.Apis.Kiota.People.Models.Status_details.CreateFromDiscriminatorValue)?.AsList(); } },
                {"message", n => { Message = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // A null writer throws before any field is written.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteIntValue("code", Code);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Status_details>("details", Details);
            writer.WriteStringValue("message", Message);
            // Extra members are written after the named fields so they survive a round trip.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
