using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.People.Models
{
    /// <summary>
    /// DEPRECATED (Please use `person.relationshipStatuses` instead) The kind of relationship the contact is looking for.
    /// </summary>
    [Obsolete("")]
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class RelationshipStatus : IAdditionalDataHolder, IParsable 
    {
        /// <summary>
        /// Obsolete model for a relationship status. Its structure matches RelationshipInterest:
        /// the formatted value is read-only and only metadata and value are written.
        /// </summary>
        public IDictionary<string, object> AdditionalData
        {
            // Collects JSON properties with no entry in GetFieldDeserializers for writing back.
            get;set;
        }
#nullable enable
        /// <summary>
        /// The kind of relationship translated and formatted in the request's locale.
        /// </summary>
        public string? FormattedValue
        {
            // Private setter, so only deserialization fills it, and Serialize omits it.
            get; private set;
        }
#nullable restore
#nullable enable
        /// <summary>
        /// The metadata about the relationship status.
        /// </summary>
        public global::Google.Apis.Kiota.People.Models.FieldMetadata? Metadata
        {
            get;set;
        }
#nullable restore
        /// <summary>
        /// The value of the relationship can be custom or one of these predefined values:     * `single`     * `relationship`     * `engaged`     * `married`     * `complicated`
        /// </summary>
        public string? Value
        {
            // Free text. Values outside the predefined list in the summary are kept unchanged.
            get;set;
        }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.RelationshipStatus"/> and sets the default values.
        /// </summary>
        public RelationshipStatus()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.RelationshipStatus"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.RelationshipStatus CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The null check is the only use of the node; no subtype is chosen.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.RelationshipStatus();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // The formattedValue entry fills a property that will never be serialized.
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
            // Writes the writable properties only; the formatted value is skipped.
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>("metadata", Metadata);
            writer.WriteStringValue("value", Value);
            // Unmapped properties are emitted after the typed ones.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
