using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.People.Models
{
    /// <summary>
    /// Model for a relation to another person. The formatted type is read-only and is not
    /// serialized.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Relation : IAdditionalDataHolder, IParsable 
    {
        /// <summary>
        /// Keeps unmapped JSON properties so they survive a read and write round trip.
        /// </summary>
        public IDictionary<string, object> AdditionalData
        {
            get;set;
        }
#nullable enable
        /// <summary>
        /// The read-only type of the relation translated and formatted in the request's locale.
        /// </summary>
        public string? FormattedType
        {
            // Locale-dependent display text, set only by the "formattedType" deserializer.
            get; private set;
        }
#nullable restore
#nullable enable
        /// <summary>
        /// The metadata about the relation.
        /// </summary>
        public global::Google.Apis.Kiota.People.Models.FieldMetadata? Metadata
        {
            get;set;
        }
#nullable restore
        /// <summary>
        /// The name of the other person this relation represents.
        /// </summary>
        public string? Person
        {
            // A plain name string, not a Person object.
            get;set;
        }
#nullable enable
        /// <summary>
        /// The person's relation to the other person. The type can be custom or one of these predefined values:     * `spouse`     * `child`     * `mother`     * `father`     * `parent`     * `brother`     * `sister`     * `friend`     * `relative`     * `domesticPartner`     * `manager`     * `assistant`     * `referredBy`     * `partner`
        /// </summary>
        public string? Type
        {
            // Free text. Custom relation types are kept as is, and only the summary lists the
            // predefined values.
            get;set;
        }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.Relation"/> and sets the default values.
        /// </summary>
        public Relation()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.Relation"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.Relation CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // Always creates a plain Relation. The node is only checked for null.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.Relation();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Reads formattedType along with the writable properties, even though Serialize will
            // not send it.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"formattedType", n => { FormattedType = n.GetStringValue(); } },
                {"metadata", n => { Metadata = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>(global::Google.Apis.Kiota.People.Models.FieldMetadata.CreateFromDiscriminatorValue); } },
                {"person", n => { Person = n.GetStringValue(); } },
                {"type", n => { Type = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // The formatted type is skipped here because it is read-only.
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>("metadata", Metadata);
            writer.WriteStringValue("person", Person);
            writer.WriteStringValue("type", Type);
            // Unknown properties follow the typed ones.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
