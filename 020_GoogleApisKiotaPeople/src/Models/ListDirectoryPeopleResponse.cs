using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// The response to a ListDirectoryPeople request.
    /// </summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public class ListDirectoryPeopleResponse : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// A token, which can be sent as `pageToken` to retrieve the next page. If this field is omitted, there are no subsequent pages. Corresponds to JSON field "nextPageToken"
        /// </summary>
        public string NextPageToken { get; set; }
        /// <summary>
        /// A token, which can be sent as `sync_token` to retrieve changes since the last request. If the response contains `nextPageToken`, it is not populated in the last page and `nextSyncToken` is populated instead. Corresponds to JSON field "nextSyncToken"
        /// </summary>
        public string NextSyncToken { get; set; }
        /// <summary>
        /// The list of people in the Domain Profile.
        /// </summary>
        public List<Google.Apis.Kiota.People.Models.Person> People { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="Google.Apis.Kiota.People.Models.ListDirectoryPeopleResponse"/> and sets the default values.
        /// </summary>
        public ListDirectoryPeopleResponse() 
        {
            this.AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="Google.Apis.Kiota.People.Models.ListDirectoryPeopleResponse"/></returns>
        public static ListDirectoryPeopleResponse CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new ListDirectoryPeopleResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>> {
                {"nextPageToken", n => { NextPageToken = n.GetStringValue(); } },
                {"nextSyncToken", n => { NextSyncToken = n.GetStringValue(); } },
                {"people", n => { People = n.GetCollectionOfObjectValues<Person>(Person.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("nextPageToken", NextPageToken);
            writer.WriteStringValue("nextSyncToken", NextSyncToken);
            writer.WriteCollectionOfObjectValues<Google.Apis.Kiota.People.Models.Person>("people", People);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
