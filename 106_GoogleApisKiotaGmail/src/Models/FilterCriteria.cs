using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions;
using System.Linq;
namespace Google.Apis.Kiota.Gmail.Models {
    /// <summary>
    /// Match conditions of a filter. Every member is nullable so that an absent condition can be
    /// told apart from false, zero or an empty string.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class FilterCriteria : IAdditionalDataHolder, IParsable 
    {
#nullable enable
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable restore
        /// <summary>
        /// Gets or sets ExcludeChats
        /// </summary>
        public bool? ExcludeChats { get; set; }
        /// <summary>
        /// Gets or sets From
        /// </summary>
        public string? From { get; set; }
        /// <summary>
        /// Gets or sets HasAttachment
        /// </summary>
        public bool? HasAttachment { get; set; }
        /// <summary>
        /// Gets or sets NegatedQuery
        /// </summary>
        public string? NegatedQuery { get; set; }
        /// <summary>
        /// Gets or sets Query
        /// </summary>
        public string? Query { get; set; }
        /// <summary>
        /// Gets or sets Size
        /// </summary>
        public int? Size { get; set; }
        /// <summary>
        /// Gets or sets SizeComparison
        /// </summary>
        public FilterCriteria_sizeComparison? SizeComparison { get; set; }
        /// <summary>
        /// Gets or sets Subject
        /// </summary>
        public string? Subject { get; set; }
        /// <summary>
        /// Gets or sets To
        /// </summary>
        public string? To { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Models.FilterCriteria"/> and sets the default values.
        /// </summary>
        public FilterCriteria()
        {
            // Starts as an empty dictionary so unknown members are kept on read and written back
            // on serialize.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.FilterCriteria"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Gmail.Models.FilterCriteria CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The node is only checked for null; there is no subtype to pick from it.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Gmail.Models.FilterCriteria();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Size and SizeComparison are read separately and nothing here checks that they are
            // set together.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"excludeChats", n => { ExcludeChats = n.GetBoolValue(); } },
                {"from", n => { From = n.GetStringValue(); } },
                {"hasAttachment", n => { HasAttachment = n.GetBoolValue(); } },
                {"negatedQuery", n => { NegatedQuery = n.GetStringValue(); } },
                {"query", n => { Query = n.GetStringValue(); } },
                {"size", n => { Size = n.GetIntValue(); } },
                {"sizeComparison", n => { SizeComparison = n.GetEnumValue<global::Google.Apis.Kiota.Gmail.Models.FilterCriteria_sizeComparison>(); } },
                {"subject", n => { Subject = n.GetStringValue(); } },
                {"to", n => { To = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // Members are written in this fixed order, with additional data last.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteBoolValue("excludeChats", ExcludeChats);
            writer.WriteStringValue("from", From);
            writer.WriteBoolValue("hasAttachment", HasAttachment);
            writer.WriteStringValue("negatedQuery", NegatedQuery);
            writer.WriteStringValue("query", Query);
            // Size is written as a plain int, so it cannot hold values past int.MaxValue.
            writer.WriteIntValue("size", Size);
            writer.WriteEnumValue<global::Google.Apis.Kiota.Gmail.Models.FilterCriteria_sizeComparison>("sizeComparison", SizeComparison);
            writer.WriteStringValue("subject", Subject);
            writer.WriteStringValue("to", To);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
