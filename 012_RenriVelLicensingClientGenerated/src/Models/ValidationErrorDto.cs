using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System;
namespace RenriVel.Licensing.Client.Generated.Models {
    /// <summary>
    /// Represents validation errors which occurred during http request and mostly contain some text.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class ValidationErrorDto : ApiException, IParsable {
        /// <summary>Gets an error code. For some cases it may equal to a http status code.</summary>
        public int? Code { get; private set; }
        /// <summary>
        /// Gets a message. Nearly identical to exception message but also can contain some context info.
        /// </summary>
        public override string Message { get => MessageEscaped ?? string.Empty; }
        /// <summary>Gets an error message in html format.</summary>
        public string? MessageEscaped { get; private set; }
        /// <summary>Gets a list of validation errors.</summary>
        public List<string>? ValidationErrors { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static ValidationErrorDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // No discriminator is read here either, so every error body maps to a plain
            // ValidationErrorDto.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new ValidationErrorDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // The server's "message" lands in MessageEscaped, which also backs the Message
            // override, so Message is empty rather than null when the body has no message.
            return new Dictionary<string, Action<IParseNode>> {
                {"code", n => { Code = n.GetIntValue(); } },
                {"message", n => { MessageEscaped = n.GetStringValue(); } },
                {"validationErrors", n => { ValidationErrors = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer) {
            // Only validationErrors is written back; Code and the message are read-only after
            // parsing and are never serialized.
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfPrimitiveValues<string>("validationErrors", ValidationErrors);
        }
    }
}
