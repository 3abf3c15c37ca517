using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.People.Models
{
    /// <summary>
    /// **DEPRECATED** (Please use `person.locations` instead) A person's past or current residence.
    /// </summary>
    [Obsolete("")]
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Residence : IAdditionalDataHolder, IParsable 
    {
        /// <summary>
        /// Obsolete model for a residence. All typed properties are writable and are round-tripped.
        /// </summary>
        public IDictionary<string, object> AdditionalData
        {
            // Keeps JSON properties without a deserializer entry for writing back.
            get;set;
        }
        /// <summary>
        /// True if the residence is the person's current residence; false if the residence is a past residence.
        /// </summary>
        public bool? Current
        {
            // Nullable: null means the payload did not say, which is not the same as a past
            // residence.
            get;set;
        }
#nullable enable
        /// <summary>
        /// The metadata about the residence.
        /// </summary>
        public global::Google.Apis.Kiota.People.Models.FieldMetadata? Metadata
        {
            get;set;
        }
#nullable restore
        /// <summary>
        /// The address of the residence.
        /// </summary>
        public string? Value
        {
            // The address is stored as one unstructured string.
            get;set;
        }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.Residence"/> and sets the default values.
        /// </summary>
        public Residence()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.Residence"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.Residence CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // Always returns a plain Residence; the node is only checked for null.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.Residence();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Reads the current flag, metadata and value, and Serialize writes all three back.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"current", n => { Current = n.GetBoolValue(); } },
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
            // A null Current is handed to the writer as is; what it emits for null is up to the
            // writer.
            writer.WriteBoolValue("current", Current);
            writer.WriteObjectValue<global::Google.Apis.Kiota.People.Models.FieldMetadata>("metadata", Metadata);
            writer.WriteStringValue("value", Value);
            // Unknown properties go last.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
