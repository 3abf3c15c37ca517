using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// A person's read-only membership in a group.
    /// </summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public class Membership : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// The contact group membership.
        /// </summary>
        public ContactGroupMembership ContactGroupMembership { get; set; }
        /// <summary>
        /// The domain membership.
        /// </summary>
        public DomainMembership DomainMembership { get; set; }
        /// <summary>
        /// Metadata about a Google Membership field.
        /// </summary>
        public FieldMetadata Metadata { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="Google.Apis.Kiota.People.Models.Membership"/> and sets the default values.
        /// </summary>
        public Membership() 
        {
            this.AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="Google.Apis.Kiota.People.Models.Membership"/></returns>
        public static Membership CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new Membership();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>> {
                {"contactGroupMembership", n => { ContactGroupMembership = n.GetObjectValue<ContactGroupMembership>(ContactGroupMembership.CreateFromDiscriminatorValue); } },
                {"domainMembership", n => { DomainMembership = n.GetObjectValue<DomainMembership>(DomainMembership.CreateFromDiscriminatorValue); } },
                {"metadata", n => { Metadata = n.GetObjectValue<FieldMetadata>(FieldMetadata.CreateFromDiscriminatorValue); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<ContactGroupMembership>("contactGroupMembership", ContactGroupMembership);
            writer.WriteObjectValue<DomainMembership>("domainMembership", DomainMembership);
            writer.WriteObjectValue<FieldMetadata>("metadata", Metadata);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
