using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions;
namespace Google.Apis.Kiota.Gmail.Models {
    /// <summary>
    /// Model for one mail filter, pairing what to match with what to do. Unknown JSON members go to
    /// AdditionalData on read and are written back on Serialize, so a read-modify-write round trip
    /// keeps fields this class does not declare.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Filter : IAdditionalDataHolder, IParsable 
    {
        /// <summary>
        /// Gets or sets Action
        /// </summary>
        public FilterAction Action { get; set; }
#nullable enable
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable restore
        /// <summary>
        /// Gets or sets Criteria
        /// </summary>
        public FilterCriteria Criteria { get; set; }
        /// <summary>
        /// Gets or sets Id
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Models.Filter"/> and sets the default values.
        /// </summary>
        public Filter()
        {
            // Starts non-null so deserialization and WriteAdditionalData can use it without a null
            // check; replacing it with null would break both.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.Filter"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Gmail.Models.Filter CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The node is not read, because this model has no subtypes, but a null node is still
            // rejected so callers fail early.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            // Always a fresh empty instance; the members are filled in afterwards by the
            // deserializers below.
            return new global::Google.Apis.Kiota.Gmail.Models.Filter();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Keys must match the JSON member names exactly and are case-sensitive; a renamed key
            // stops that member from being read and sends it to AdditionalData instead.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"action", n => { Action = n.GetObjectValue<global::Google.Apis.Kiota.Gmail.Models.FilterAction>(global::Google.Apis.Kiota.Gmail.Models.FilterAction.CreateFromDiscriminatorValue); } },
                {"criteria", n => { Criteria = n.GetObjectValue<global::Google.Apis.Kiota.Gmail.Models.FilterCriteria>(global::Google.Apis.Kiota.Gmail.Models.FilterCriteria.CreateFromDiscriminatorValue); } },
                {"id", n => { Id = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // A null writer is rejected before anything is written, so no partial output is
            // produced.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<global::Google.Apis.Kiota.Gmail.Models.FilterAction>("action", Action);
            writer.WriteObjectValue<global::Google.Apis.Kiota.Gmail.Models.FilterCriteria>("criteria", Criteria);
            // Additional data is written last, after the declared members; a key there that
            // repeats a declared name would be written a second time.
            writer.WriteStringValue("id", Id);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
