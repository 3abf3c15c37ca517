using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.Models {
    /// <summary>
    /// This error body is raised as an exception when the server replies with status 400. It
    /// carries a numeric code and a message.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class ErrorDto : ApiException, IParsable {
        /// <summary>The code property</summary>
        public int? Code { get; private set; }
        /// <summary>The general Message of the error. Meant to be shown to the user.</summary>
        public override string? Message { get => MessageEscaped ?? string.Empty; }
        /// <summary>The messageEscaped property</summary>
        public string? MessageEscaped { get; private set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="ErrorDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::RenriVel.Licensing.Client.Generated.Models.ErrorDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The error mapping invokes this factory. It must return an instance even though
            // nothing is known yet about which error occurred.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.Models.ErrorDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // The JSON "message" value is stored in MessageEscaped. This keeps it apart from
            // Exception.Message, which is overridden to return MessageEscaped or an empty string.
            return new Dictionary<string, Action<IParseNode>>{
                {"code", n => { Code = n.GetIntValue(); } },
                {"message", n => { MessageEscaped = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Serialize writes no fields. The type is only ever read from a response, never sent.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
        }
    }
}
