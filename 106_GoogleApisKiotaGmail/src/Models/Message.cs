using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;

namespace Google.Apis.Kiota.Gmail.Models {
    [GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class Message : IAdditionalDataHolder, IParsable 
    #pragma warning restore CS1591
    {
        /// <summary>Gets or sets Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The historyId property</summary>
        public string? HistoryId { get; set; }
        /// <summary>The id property</summary>
        public string? Id { get; set; }
        /// <summary>The internalDate property</summary>
        public string? InternalDate { get; set; }
        /// <summary>The labelIds property</summary>
        public List<string>? LabelIds { get; set; }
        /// <summary>The payload property</summary>
        public MessagePart? Payload { get; set; }
        /// <summary>The raw property</summary>
        public byte[]? Raw { get; set; }
        /// <summary>The sizeEstimate property</summary>
        public int? SizeEstimate { get; set; }
        /// <summary>The snippet property</summary>
        public string? Snippet { get; set; }
        /// <summary>The threadId property</summary>
        public string? ThreadId { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="Message"/> and sets the default values.
        /// </summary>
        public Message() {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="Message"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static Message CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new Message();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            return new Dictionary<string, Action<IParseNode>> {
                {"historyId", n => { HistoryId = n.GetStringValue(); } },
                {"id", n => { Id = n.GetStringValue(); } },
                {"internalDate", n => { InternalDate = n.GetStringValue(); } },
                {"labelIds", n => { LabelIds = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                {"payload", n => { Payload = n.GetObjectValue<Google.Apis.Kiota.Gmail.Models.MessagePart>(Google.Apis.Kiota.Gmail.Models.MessagePart.CreateFromDiscriminatorValue); } },
                {"raw", n => { Raw = n.GetByteArrayValue(); } },
                {"sizeEstimate", n => { SizeEstimate = n.GetIntValue(); } },
                {"snippet", n => { Snippet = n.GetStringValue(); } },
                {"threadId", n => { ThreadId = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("historyId", HistoryId);
            writer.WriteStringValue("id", Id);
            writer.WriteStringValue("internalDate", InternalDate);
            writer.WriteCollectionOfPrimitiveValues<string>("labelIds", LabelIds);
            writer.WriteObjectValue<Google.Apis.Kiota.Gmail.Models.MessagePart>("payload", Payload);
            writer.WriteByteArrayValue("raw", Raw);
            writer.WriteIntValue("sizeEstimate", SizeEstimate);
            writer.WriteStringValue("snippet", Snippet);
            writer.WriteStringValue("threadId", ThreadId);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
