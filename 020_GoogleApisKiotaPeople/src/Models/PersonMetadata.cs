using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Google.Apis.Kiota.People.Models
{
    /// <summary>
    /// Model for the metadata block of a person. Only the sources list is written back, because the
    /// other properties have private setters and are filled only by deserialization.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class PersonMetadata : IAdditionalDataHolder, IParsable 
    {
        /// <summary>
        /// Holds JSON properties that have no deserializer entry here, so they can be written back
        /// unchanged by Serialize. The constructor starts it as an empty dictionary, never null.
        /// </summary>
        public IDictionary<string, object> AdditionalData
        {
            get;set;
        }
#nullable enable
        /// <summary>
        /// Indicates whether the source person resource has been deleted. Populated only for  syncToken requests from `ListConnections` and `SearchDirectoryPeople`.
        /// </summary>
        public bool? Deleted
        {
            // Private setter, so this flag can be set only by the "deleted" deserializer, and
            // Serialize never writes it.
            get; private set;
        }
#nullable restore
        /// <summary>
        /// Resource names of people linked to the source person for the context.
        /// </summary>
        public List<string>? LinkedPeopleResourceNames
        {
            // Filled only from the payload. A JSON null or a missing property leaves it null
            // rather than an empty list.
            get; private set;
        }
#nullable enable
        /// <summary>
        /// **DEPRECATED** (Please use `person.sources.metadata.objectType` instead) The type of the person object.
        /// </summary>
        [Obsolete("")]
        public PersonMetadata_objectType? ObjectType
        {
            // Read-only and obsolete. If the payload sends an enum string this client does not
            // know, the result is whatever GetEnumValue yields for it, usually null.
            get; private set;
        }
#nullable restore
        /// <summary>
        /// Resource names of person resources that have been merged with this person. The resource names cannot be used directly with `GetPerson` or `UpdateContact`, but are present to help map the resource name to the previously merged person when resource names cannot change. The original person resource name can change when the primary source of an account has changed. Resource names that have been merged (do not represent an active person) can be found in the `EmailAddress`, `PhoneNumber`, or `Photo` details. Populated only when `sync_token` is supplied.
        /// </summary>
        public List<string>? PreviousResourceNames
        {
            // Filled only from the payload and never serialized, so changing it locally would have
            // no effect on a request body.
            get; private set;
        }
#nullable enable
        /// <summary>
        /// The sources of data for the person.
        /// </summary>
        public List<global::Google.Apis.Kiota.People.Models.Source>? Sources
        {
            // This is the only typed property that Serialize writes, so it is the only one a
            // caller can send back.
            get;set;
        }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.PersonMetadata"/> and sets the default values.
        /// </summary>
        public PersonMetadata()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.PersonMetadata"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.PersonMetadata CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The node is not inspected, because this model has no subtypes. The check only
            // rejects a null node early.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.PersonMetadata();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Keys must match the JSON property names exactly. Any property without a key here is
            // kept in AdditionalData instead.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"deleted", n => { Deleted = n.GetBoolValue(); } },
                {"linkedPeopleResourceNames", n => { LinkedPeopleResourceNames = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                {"objectType", n => { ObjectType = n.GetEnumValue<PersonMetadata_objectType>(); } },
                {"previousResourceNames", n => { PreviousResourceNames = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                {"sources", n => { Sources = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Source>(global::Google.Apis.Kiota.People.Models.Source.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // The deleted flag, the linked and previous resource names and the object type are
            // left out on purpose, since they are read-only values from the payload.
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Source>("sources", Sources);
            // Unknown properties are written last, after the typed ones.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
