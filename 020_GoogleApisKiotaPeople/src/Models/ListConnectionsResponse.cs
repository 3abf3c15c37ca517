using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// The response to a request for the authenticated user's connections.
    /// </summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public class ListConnectionsResponse : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// The list of people that the requestor is connected to.
        /// </summary>
        public List<Google.Apis.Kiota.People.Models.Person> Connections { get; set; }
        /// <summary>
        /// A token, which can be sent as `pageToken` to retrieve the next page. If this field is omitted, there are no more subsequent pages. Corresponds to JSON field "nextPageToken"
        /// </summary>
        public string NextPageToken { get; set; }
        /// <summary>
        /// A token, which can be sent as `sync_token` to retrieve changes since the last request. Request must set `requestSyncToken` to return the sync token. When the response is the last page of results, this token can be used in the next sync request. When the response is not the last page of results, this field is not included; instead, `nextPageToken` is included to retrieve the next page of results in the current sync request. Corresponds to JSON field "nextSyncToken"
        /// </summary>
        public string NextSyncToken { get; set; }
        /// <summary>
        /// The total number of items in the list without pagination.
        /// </summary>
        public int? TotalItems { get; set; }
        /// <summary>
        /// The total number of people in the list without pagination.
        /// </summary>
        [Obsolete("")]
        public int? TotalPeople { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="Google.Apis.Kiota.People.Models.ListConnectionsResponse"/> and sets the default values.
        /// </summary>
        public ListConnectionsResponse() 
        {
            this.AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="Google.Apis.Kiota.People.Models.ListConnectionsResponse"/></returns>
        public static ListConnectionsResponse CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new ListConnectionsResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>> {
                {"connections", n => { Connections = n.GetCollectionOfObjectValues<Person>(Person.CreateFromDiscriminatorValue)?.AsList(); } },
                {"nextPageToken", n => { NextPageToken = n.GetStringValue(); } },
                {"nextSyncToken", n => { NextSyncToken = n.GetStringValue(); } },
                {"totalItems", n => { TotalItems = n.GetIntValue(); } },
                {"totalPeople", n => { TotalPeople = n.GetIntValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfObjectValues<Person>("connections", Connections);
            writer.WriteStringValue("nextPageToken", NextPageToken);
            writer.WriteStringValue("nextSyncToken", NextSyncToken);
            writer.WriteIntValue("totalItems", TotalItems);
            writer.WriteIntValue("totalPeople", TotalPeople);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
