using System;
using System.CodeDom.Compiler;
using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
namespace Google.Apis.Kiota.People.Models {
    [GeneratedCode("Kiota", "1.0.0")]
    public class MiscKeyword : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// The read only value of the field translated and formatted in the viewer's account locale or the `Accept-Language` HTTP header locale. Corresponds to JSON field "formattedType"
        /// </summary>
        public string FormattedType { get; private set; }
        /// <summary>
        /// Metadata about a Google MiscKeyword field.
        /// </summary>
        public FieldMetadata Metadata { get; set; }
        /// <summary>
        /// The miscellaneous keyword type.
        /// </summary>
        public MiscKeyword_type? Type { get; set; }
        /// <summary>
        /// The free-form miscellaneous keyword value.
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="Google.Apis.Kiota.People.Models.MiscKeyword"/> and sets the default values.
        /// </summary>
        public MiscKeyword() 
        {
            this.AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="Google.Apis.Kiota.People.Models.MiscKeyword"/></returns>
        public static MiscKeyword CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new MiscKeyword();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>> {
                {"formattedType", n => { FormattedType = n.GetStringValue(); } },
                {"metadata", n => { Metadata = n.GetObjectValue<FieldMetadata>(FieldMetadata.CreateFromDiscriminatorValue); } },
                {"type", n => { Type = n.GetEnumValue<MiscKeyword_type>(); } },
                {"value", n => { Value = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<FieldMetadata>("metadata", Metadata);
            writer.WriteEnumValue<MiscKeyword_type>("type", Type);
            writer.WriteStringValue("value", Value);
            writer.WriteAdditionalData(AdditionalData);
        }
    } 
}
