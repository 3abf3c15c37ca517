using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.People.Models
{
    /// <summary>
    /// DEPRECATED (Please use `person.locale` field instead) The read-only contact's [relationship interests](https://support.google.com/contacts/answer/2559125).
    /// </summary>
    [Obsolete("")]
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class RelationshipInterest : IAdditionalDataHolder, IParsable 
    {
        /// <summary>
        /// Obsolete model for a relationship interest. The formatted value is read-only and is
        /// never sent back.
        /// </summary>
        public IDictionary<string, object> AdditionalData
        {
            // Stores any JSON property not mapped below, so a round trip keeps it.
            get;set;
        }
#nullable enable
        /// <summary>
        /// The value of the relationship interest translated and formatted in the request's locale.
        /// </summary>
        public string? FormattedValue
        {
            // Locale-dependent text that only the "formattedValue" deserializer can set.
            get; private set;
        }
#nullable restore
#nullable enable
        /// <summary>
        /// The metadata about the relationship interest.
        /// </summary>
        public global::Google.Apis.Kiota.People.Models.FieldMetadata? Metadata
        {
            get;set;
        }
#nullable restore
        /// <summary>
        /// The kind of relationship the person is looking for. The value can be custom or one of these predefined values:     * `friend`     * `date`     * `relationship`     * `networking`
        /// </summary>
        public string? Value
        {
            // Free text. A custom value passes through unchanged, and only the summary names the
            // predefined values.
            get;set;
        }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.RelationshipInterest"/> and sets the default values.
        /// </summary>
        public RelationshipInterest()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.RelationshipInterest"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.RelationshipInterest CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The node is only checked for null; a new instance is always returned.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.RelationshipInterest();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Reads all three properties. Only metadata and value are writable.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"formattedValue", n => { FormattedValue = n.GetStringValue(); } },
                {"metadata", n => { Metadata = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>(global::Google.Apis.Kiota.People.Models.FieldMetadata.CreateFromDiscriminatorValue); } },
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
            // The formatted value is left out because it is read-only.
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>("metadata", Metadata);
            writer.WriteStringValue("value", Value);
            // Unknown properties are appended last.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
