using Microsoft.Kiota.Abstractions.Extensions;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions;
namespace Google.Apis.Kiota.Gmail.Models {
    /// <summary>
    /// Actions a filter applies. Label lists and the forward target are nullable, so an unset
    /// member stays null rather than empty.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class FilterAction : IAdditionalDataHolder, IParsable 
    {
#nullable enable
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable restore
        /// <summary>
        /// Gets or sets AddLabelIds
        /// </summary>
        public List<string>? AddLabelIds { get; set; }
        /// <summary>
        /// Gets or sets Forward
        /// </summary>
        public string? Forward { get; set; }
        /// <summary>
        /// Gets or sets RemoveLabelIds
        /// </summary>
        public List<string>? RemoveLabelIds { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Models.FilterAction"/> and sets the default values.
        /// </summary>
        public FilterAction()
        {
            // Not null from the start, so unknown members read from a payload have somewhere to go
            // and can be written back out.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.FilterAction"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Gmail.Models.FilterAction CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // Rejects a null node even though it is never read; this model has no subtypes to
            // choose between.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Gmail.Models.FilterAction();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Collections go through AsList, and the null-conditional keeps a missing or null
            // array as null rather than an empty list.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"addLabelIds", n => { AddLabelIds = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                {"forward", n => { Forward = n.GetStringValue(); } },
                {"removeLabelIds", n => { RemoveLabelIds = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // The two label lists are written as string arrays; a null list is passed to the
            // writer as null, not as an empty array.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfPrimitiveValues<string>("addLabelIds", AddLabelIds);
            writer.WriteStringValue("forward", Forward);
            writer.WriteCollectionOfPrimitiveValues<string>("removeLabelIds", RemoveLabelIds);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
