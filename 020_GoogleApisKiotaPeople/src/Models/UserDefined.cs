#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Serialization;
using System.Collections.Generic;
using System;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>A generic way to represent a user defined field. <br/></summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class UserDefined : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>The end user specified key of the user defined data.</summary>
        public string? Key { get; set; }
        /// <summary>Metadata about the user defined data item.</summary>
        public FieldMetadata? Metadata { get; set; }
        /// <summary>The user defined value of the user defined data.</summary>
        public string? Value { get; set; }
#nullable restore
#pragma warning restore CS1591
        /// <summary>
        /// Instantiates a new <see cref="Google.Apis.Kiota.People.Models.UserDefined"/> and sets the default values.
        /// </summary>
        public UserDefined()
        {
            // Starts empty and is never null, so deserialization can store unknown JSON properties
            // in it and serialization can write them back without a null check.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="Google.Apis.Kiota.People.Models.UserDefined"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static UserDefined CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The argument is checked only for null. No discriminator is read, because this model
            // has no subtypes and always yields a plain UserDefined.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new UserDefined();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // The keys must match the JSON property names exactly. A property whose name is not
            // listed here goes into AdditionalData, not into a typed property.
            return new Dictionary<string, Action<IParseNode>> {
                {"key", n => { Key = n.GetStringValue(); } },
                {"metadata", n => { Metadata = n.GetObjectValue<Google.Apis.Kiota.People.Models.FieldMetadata>(Google.Apis.Kiota.People.Models.FieldMetadata.CreateFromDiscriminatorValue); } },
                {"value", n => { Value = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            // Fails fast on a null writer. Otherwise the first write call below would fail
            // instead.
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("key", Key);
            writer.WriteObjectValue<FieldMetadata>("metadata", Metadata);
            writer.WriteStringValue("value", Value);
            // Extra properties are written after the known ones. A key in AdditionalData that
            // repeats "key", "metadata" or "value" would produce that property twice.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
