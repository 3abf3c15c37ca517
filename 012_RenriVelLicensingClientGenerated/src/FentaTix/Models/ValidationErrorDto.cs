using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace RenriVel.Licensing.Client.Generated.FentaTix.Models {
    /// <summary>
    /// This extends the 400 error with a list of validation messages. It reuses the code and
    /// message handling from ErrorDto.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    public class ValidationErrorDto : global::RenriVel.Licensing.Client.Generated.FentaTix.Models.ErrorDto, IParsable {
        /// <summary>The validationErrors property</summary>
        public List<string>? ValidationErrors { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="ValidationErrorDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public new static global::RenriVel.Licensing.Client.Generated.FentaTix.Models.ValidationErrorDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The "new" modifier hides the base factory, so a caller that names this type gets the
            // derived instance.
            if(parseNode == null) throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.FentaTix.Models.ValidationErrorDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public override IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // It starts from the base deserializers so that "code" and "message" are still read.
            // Only validationErrors is added on top.
            return new Dictionary<string, Action<IParseNode>>(base.GetFieldDeserializers()) {
                {"validationErrors", n => { ValidationErrors = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public override void Serialize(ISerializationWriter writer) {
            if(writer == null) throw new ArgumentNullException(nameof(writer));
            // Calling the base first keeps any base fields in the output. Here the base writes
            // nothing.
            base.Serialize(writer);
            // A null list is handed to the writer as null.
            writer.WriteCollectionOfPrimitiveValues<string>("validationErrors", ValidationErrors);
        }
    }
}
