using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.People.Models
{
    /// <summary>
    /// Model for profile metadata. Both typed properties are read-only, so Serialize writes only
    /// the unknown properties.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class ProfileMetadata : IAdditionalDataHolder, IParsable 
    {
        /// <summary>
        /// Holds JSON properties with no deserializer entry. In this model it is the only thing
        /// Serialize outputs.
        /// </summary>
        public IDictionary<string, object> AdditionalData
        {
            get;set;
        }
#nullable enable
        /// <summary>
        /// The profile object type.
        /// </summary>
        public ProfileMetadata_objectType? ObjectType
        {
            // Private setter, filled only from the payload and never serialized.
            get; private set;
        }
#nullable restore
        /// <summary>
        /// The user type.
        /// </summary>
        public List<ProfileMetadata_userTypes?>? UserTypes
        {
            // Elements are nullable, so a string that does not match any enum member may appear as
            // a null entry rather than being dropped.
            get; private set;
        }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.ProfileMetadata"/> and sets the default values.
        /// </summary>
        public ProfileMetadata()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.ProfileMetadata"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.ProfileMetadata CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The node is not read; the null check only rejects bad input.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.ProfileMetadata();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Both entries assign read-only properties, so a parsed instance keeps values that it
            // cannot send back.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"objectType", n => { ObjectType = n.GetEnumValue<ProfileMetadata_objectType>(); } },
                {"userTypes", n => { UserTypes = n.GetCollectionOfEnumValues<ProfileMetadata_userTypes>()?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Only unknown properties are written. The object type and user types are omitted even
            // when they are set.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
