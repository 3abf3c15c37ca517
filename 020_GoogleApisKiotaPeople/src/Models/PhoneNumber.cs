using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.People.Models
{
    /// <summary>
    /// Model for a phone number. The canonical form and the formatted type are read-only and are
    /// never sent back.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class PhoneNumber : IAdditionalDataHolder, IParsable 
    {
        /// <summary>
        /// Catches JSON properties with no deserializer entry so that a round trip does not drop
        /// them.
        /// </summary>
        public IDictionary<string, object> AdditionalData
        {
            get;set;
        }
#nullable enable
        /// <summary>
        /// The read-only canonicalized ITU-T E.164 form of the phone number.
        /// </summary>
        public string? CanonicalForm
        {
            // Private setter: it can be set only by the "canonicalForm" deserializer, and
            // Serialize skips it.
            get; private set;
        }
#nullable restore
#nullable enable
        /// <summary>
        /// The read-only type of the phone number translated and formatted in the request's locale.
        /// </summary>
        public string? FormattedType
        {
            // Locale-dependent display text. It is filled only from the payload and never
            // serialized.
            get; private set;
        }
#nullable restore
#nullable enable
        /// <summary>
        /// The metadata about the phone number.
        /// </summary>
        public global::Google.Apis.Kiota.People.Models.FieldMetadata? Metadata
        {
            get;set;
        }
#nullable restore
        /// <summary>
        /// The type of the phone number. The type can be custom or one of these predefined values: * `home` * `work` * `mobile` * `homeFax` * `workFax` * `otherFax` * `pager` * `workMobile` * `workPager` * `main` * `googleVoice` * `other`
        /// </summary>
        public string? Type
        {
            // Free text, not an enum. Custom values pass through unchanged, and only the summary
            // lists the predefined ones.
            get;set;
        }
#nullable enable
        /// <summary>
        /// The phone number.
        /// </summary>
        public string? Value
        {
            get;set;
        }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.PhoneNumber"/> and sets the default values.
        /// </summary>
        public PhoneNumber()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.PhoneNumber"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.PhoneNumber CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // No subtype selection happens here; the null check is the only use of the node.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.PhoneNumber();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Reads all five properties, including the two read-only ones that Serialize will not
            // write.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"canonicalForm", n => { CanonicalForm = n.GetStringValue(); } },
                {"formattedType", n => { FormattedType = n.GetStringValue(); } },
                {"metadata", n => { Metadata = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>(global::Google.Apis.Kiota.People.Models.FieldMetadata.CreateFromDiscriminatorValue); } },
                {"type", n => { Type = n.GetStringValue(); } },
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
            // Only metadata, type and value are written. The canonical form and formatted type are
            // dropped on purpose.
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>("metadata", Metadata);
            writer.WriteStringValue("type", Type);
            writer.WriteStringValue("value", Value);
            // Unknown properties captured on read are appended after the typed ones.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
