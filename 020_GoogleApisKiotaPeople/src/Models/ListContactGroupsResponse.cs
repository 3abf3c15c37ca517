using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// The response to a ListContactGroups request.
    /// </summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public class ListContactGroupsResponse : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>
        /// The list of contact groups. Members of the contact groups are not populated.
        /// </summary>
        public List<ContactGroup> ContactGroups { get; set; }
        /// <summary>
        /// A token, which can be sent as `pageToken` to retrieve the next page. If this field is omitted, there are no subsequent pages. Corresponds to JSON field "nextPageToken"
        /// </summary>
        public string NextPageToken { get; set; }
        /// <summary>
        /// A token, which can be sent as `sync_token` to retrieve changes since the last request. Request must set `return_sync_token` to `true` to receive the `next_sync_token` value. When the response is the last page of results, this token can be used in the next sync request. When the response is not the last page of results, this field is not included; instead, `next_page_token` is included to retrieve the next page of results in the current sync request. Corresponds to JSON field "nextSyncToken"
        /// </summary>
        public string NextSyncToken { get; set; }
        /// <summary>
        /// The total number of items in the list without pagination.
        /// </summary>
        public int? TotalItems { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="Google.Apis.Kiota.People.Models.ListContactGroupsResponse"/> and sets the default values.
        /// </summary>
        public ListContactGroupsResponse() 
        {
            this.AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="Google.Apis.Kiota.People.Models.ListContactGroupsResponse"/></returns>
        public static ListContactGroupsResponse CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new ListContactGroupsResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>> {
                {"contactGroups", n => { ContactGroups = n.GetCollectionOfObjectValues<ContactGroup>(ContactGroup.CreateFromDiscriminatorValue)?.AsList(); } },
                {"nextPageToken", n => { NextPageToken = n.GetStringValue(); } },
                {"nextSyncToken", n => { NextSyncToken = n.GetStringValue(); } },
                {"totalItems", n => { TotalItems = n.GetIntValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteCollectionOfObjectValues<ContactGroup>("contactGroups", ContactGroups);
            writer.WriteStringValue("nextPageToken", NextPageToken);
            writer.WriteStringValue("nextSyncToken", NextSyncToken);
            writer.WriteIntValue("totalItems", TotalItems);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
