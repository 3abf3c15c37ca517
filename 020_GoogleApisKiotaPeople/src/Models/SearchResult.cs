using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// One entry of a search response, wrapping a single person.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class SearchResult : IAdditionalDataHolder, IParsable {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The person property</summary>
        public global::Google.Apis.Kiota.People.Models.Person? Person { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.SearchResult"/> and sets the default values.
        /// </summary>
        public SearchResult() {
            // Starts empty so unknown JSON members can be kept and written back.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.SearchResult"/></returns>
        public static global::Google.Apis.Kiota.People.Models.SearchResult CreateFromDiscriminatorValue(IParseNode parseNode) {
            // Rejects a null node; a plain instance is returned because no discriminator is read.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.SearchResult();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Only the person member is mapped; any other member falls into AdditionalData.
            return new Dictionary<string, Action<IParseNode>> {
                {"person", n => { Person = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.Person>(global::Google.Apis.Kiota.People.Models.Person.CreateFromDiscriminatorValue); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // A null writer throws before any field is written.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.Person>("person", Person);
            // Extra members are written after person, so fields this model does not name survive a
            // round trip.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
