using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Google.Apis.Kiota.People.Models
{
    // Postal address model used in contact data, mapped field by field to and from JSON.
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public partial class Address : IAdditionalDataHolder, IParsable
    #pragma warning restore CS1591
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable enable
        /// <summary>The city of the address.</summary>
        public string? City { get; set; }
#nullable restore
        /// <summary>The country of the address.</summary>
        public string? Country { get; set; }
#nullable enable
        /// <summary>The country code of the address.</summary>
        public string? CountryCode { get; set; }
        /// <summary>The extended address of the address; for example, the apartment number.</summary>
        public string? ExtendedAddress { get; set; }
        /// <summary>Output only. The type of the address translated and formatted in the viewers account locale or the Accept-Language HTTP header locale.</summary>
        public string? FormattedType { get; private set; }
        /// <summary>The unstructured value of the address. If this is not set by the user it will be automatically constructed from structured values.</summary>
        public string? FormattedValue { get; set; }
        /// <summary>Metadata about the address.</summary>
        public global::Google.Apis.Kiota.People.Models.FieldMetadata? Metadata { get; set; }
        /// <summary>The P.O. box of the address.</summary>
        public string? PoBox { get; set; }
        /// <summary>The postal code of the address.</summary>
        public string? PostalCode { get; set; }
        /// <summary>The region of the address; for example, the state or province.</summary>
        public string? Region { get; set; }
        /// <summary>The street address.</summary>
        public string? StreetAddress { get; set; }
        /// <summary>The type of the address.</summary>
        public string? Type { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.Address"/> and sets the default values.
        /// </summary>
        public Address()
        {
            // AdditionalData starts as an empty dictionary, not null, so the parser can store
            // unknown keys and Serialize can pass it on without a null check.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.Address"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.Address CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // parseNode is rejected when null even though it is otherwise unused, keeping the
            // factory contract the same as for types that do read it.
            _ = parseNode ?? throw new global::System.ArgumentNullException(nameof(parseNode));
            // Address has no subtypes to choose between, so the discriminator is never read and a
            // plain Address is always returned.
            return new global::Google.Apis.Kiota.People.Models.Address();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Each call builds a new map whose lambdas write into this instance. The keys must
            // match the JSON property names exactly. A key that is not listed here is kept in
            // AdditionalData instead of being dropped.
            return new Dictionary<string, Action<IParseNode>>
            {
                { "city", n => { City = n.GetStringValue(); } },
                { "country", n => { Country = n.GetStringValue(); } },
                { "countryCode", n => { CountryCode = n.GetStringValue(); } },
                { "extendedAddress", n => { ExtendedAddress = n.GetStringValue(); } },
                { "formattedType", n => { FormattedType = n.GetStringValue(); } },
                { "formattedValue", n => { FormattedValue = n.GetStringValue(); } },
                { "metadata", n => { Metadata = n.GetObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>(global::Google.Apis.Kiota.People.Models.FieldMetadata.CreateFromDiscriminatorValue); } },
                { "poBox", n => { PoBox = n.GetStringValue(); } },
                { "postalCode", n => { PostalCode = n.GetStringValue(); } },
                { "region", n => { Region = n.GetStringValue(); } },
                { "streetAddress", n => { StreetAddress = n.GetStringValue(); } },
                { "type", n => { Type = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // A null writer fails at once, before any field is written.
            _ = writer ?? throw new global::System.ArgumentNullException(nameof(writer));
            writer.WriteStringValue("city", City);
            writer.WriteStringValue("country", Country);
            writer.WriteStringValue("countryCode", CountryCode);
            writer.WriteStringValue("extendedAddress", ExtendedAddress);
            // formattedType is read by the deserializer but never written here, so a value
            // received from the service is not sent back; the property has only a private setter,
            // so callers cannot set it either.
            writer.WriteStringValue("formattedValue", FormattedValue);
            // Metadata is written as a nested object through its own Serialize method.
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>("metadata", Metadata);
            writer.WriteStringValue("poBox", PoBox);
            writer.WriteStringValue("postalCode", PostalCode);
            writer.WriteStringValue("region", Region);
            writer.WriteStringValue("streetAddress", StreetAddress);
            writer.WriteStringValue("type", Type);
            // Extra data is written after the known fields, so unrecognised properties received
            // earlier are sent back with the object.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
