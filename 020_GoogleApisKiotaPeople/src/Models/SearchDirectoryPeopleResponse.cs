using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
namespace Google.Apis.Kiota.People.Models
{
    /// <summary>
    /// Model for one page of directory search results, with the token for the next page.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class SearchDirectoryPeopleResponse : IAdditionalDataHolder, IParsable 
    {
        public IDictionary<string, object> AdditionalData
        {
            // Holds JSON properties that this model does not map, so they can be written back.
            get;set;
        }
#nullable enable
        /// <summary>
        /// Token to retrieve the next page of results, or empty if there are no more results available for listing.
        /// </summary>
        public string? NextPageToken
        {
            // An empty string means there are no more pages, so callers should stop paging on null
            // or empty.
            get;set;
        }
#nullable restore
        /// <summary>
        /// The list of people that match the request.
        /// </summary>
        public List<global::Google.Apis.Kiota.People.Models.Person>? People
        {
            // A JSON null or a missing property leaves this null rather than an empty list.
            get;set;
        }
        /// <summary>
        /// The total number of results in the list.
        /// </summary>
        public int? TotalSize
        {
            // Nullable: null means the payload did not include a count. The count may differ from
            // the number of people on this page.
            get;set;
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.People.Models.SearchDirectoryPeopleResponse"/> and sets the default values.
        /// </summary>
        public SearchDirectoryPeopleResponse()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.People.Models.SearchDirectoryPeopleResponse"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.People.Models.SearchDirectoryPeopleResponse CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The node is not read; the null check only rejects a null argument.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.People.Models.SearchDirectoryPeopleResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Each person is built through Person.CreateFromDiscriminatorValue, so nested parsing
            // follows that model's rules.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"nextPageToken", n => { NextPageToken = n.GetStringValue(); } },
                {"people", n => { People = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Person>(global::Google.Apis.Kiota.People.Models.Person.CreateFromDiscriminatorValue)?.AsList(); } },
                {"totalSize", n => { TotalSize = n.GetIntValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // All three typed properties are written, in the same order as they are read.
            writer.WriteStringValue("nextPageToken", NextPageToken);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.People.Models.Person>("people", People);
            writer.WriteIntValue("totalSize", TotalSize);
            // Unknown properties are appended after the typed ones.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
