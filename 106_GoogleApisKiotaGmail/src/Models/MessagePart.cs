using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;

namespace Google.Apis.Kiota.Gmail.Models {
    [GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public class MessagePart : IAdditionalDataHolder, IParsable 
    #pragma warning restore CS1591
    {
        /// <summary>Gets or sets Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The body property</summary>
        public MessagePartBody? Body { get; set; }
        /// <summary>The filename property</summary>
        public string? Filename { get; set; }
        /// <summary>The headers property</summary>
        public List<MessagePartHeader>? Headers { get; set; }
        /// <summary>The mimeType property</summary>
        public string? MimeType { get; set; }
        /// <summary>The partId property</summary>
        public string? PartId { get; set; }
        /// <summary>The parts property</summary>
        public List<MessagePart>? Parts { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="MessagePart"/> and sets the default values.
        /// </summary>
        public MessagePart() {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="MessagePart"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static MessagePart CreateFromDiscriminatorValue(IParseNode parseNode) {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new MessagePart();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            return new Dictionary<string, Action<IParseNode>> {
                {"body", n => { Body = n.GetObjectValue<Google.Apis.Kiota.Gmail.Models.MessagePartBody>(Google.Apis.Kiota.Gmail.Models.MessagePartBody.CreateFromDiscriminatorValue); } },
                {"filename", n => { Filename = n.GetStringValue(); } },
                {"headers", n => { Headers = n.GetCollectionOfObjectValues<Google.Apis.Kiota.Gmail.Models.MessagePartHeader>(Google.Apis.Kiota.Gmail.Models.MessagePartHeader.CreateFromDiscriminatorValue)?.AsList(); } },
                {"mimeType", n => { MimeType = n.GetStringValue(); } },
                {"partId", n => { PartId = n.GetStringValue(); } },
                {"parts", n => { Parts = n.GetCollectionOfObjectValues<Google.Apis.Kiota.Gmail.Models.MessagePart>(MessagePart.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<Google.Apis.Kiota.Gmail.Models.MessagePartBody>("body", Body);
            writer.WriteStringValue("filename", Filename);
            writer.WriteCollectionOfObjectValues<Google.Apis.Kiota.Gmail.Models.MessagePartHeader>("headers", Headers);
            writer.WriteStringValue("mimeType", MimeType);
            writer.WriteStringValue("partId", PartId);
            writer.WriteCollectionOfObjectValues<Google.Apis.Kiota.Gmail.Models.MessagePart>("parts", Parts);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
