using System;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions.Extensions;
#pragma warning disable CS0618
namespace RenriVel.Licensing.Client.Generated.ZallaLio.Models {
    // Error model that extends ErrorDto with a list of validation messages and inherits all of the
    // base fields.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.19.0")]
    #pragma warning disable CS1591
    public class ValidationErrorDto : global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.ErrorDto, IParsable {
#pragma warning restore CS0618
        /// <summary>Gets/Sets the ValidationErrors property value. The ValidationErrors property</summary>
        public List<string>? ValidationErrors { get; set; }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.ValidationErrorDto"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static new global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.ValidationErrorDto CreateFromDiscriminatorValue(IParseNode parseNode) {
            // The new modifier hides the base factory; code that calls
            // ErrorDto.CreateFromDiscriminatorValue still gets an ErrorDto and never this subtype.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Licensing.Client.Generated.ZallaLio.Models.ValidationErrorDto();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public override IDictionary<string, Action<IParseNode>> GetFieldDeserializers() {
            // Starts from a copy of the base map so inherited fields still parse; the extra key
            // must not repeat a base key, or the collection initializer throws on a duplicate.
            return new Dictionary<string, Action<IParseNode>>(base.GetFieldDeserializers()) {
                {"validationErrors", n => { ValidationErrors = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public override void Serialize(ISerializationWriter writer) {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // The base fields are written first so the output holds the inherited members followed
            // by validationErrors.
            base.Serialize(writer);
            writer.WriteCollectionOfPrimitiveValues<string>("validationErrors", ValidationErrors);
        }
    }
}
#pragma warning restore CS0618
