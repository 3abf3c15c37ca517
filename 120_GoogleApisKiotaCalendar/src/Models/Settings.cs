using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.Calendar.Models {
    /// <summary>
    /// One page of user settings. Only one of NextPageToken and NextSyncToken is expected, so a
    /// caller keeps paging while NextPageToken is set.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class Settings : IAdditionalDataHolder, IParsable 
    {
        /// <summary>
        /// Gets or sets additional data which was not parsed.
        /// </summary>
        public IDictionary<string, object> AdditionalData
        {
            get;set;
        }
        /// <summary>
        /// ETag of the collection.
        /// </summary>
        public string Etag
        {
            get;set;
        }
        /// <summary>
        /// List of user settings.
        /// </summary>
        public List<global::Google.Apis.Kiota.Calendar.Models.Setting>? Items
        {
            get;set;
        }
        /// <summary>
        /// Type of the collection (&quot;calendar#settings&quot;).
        /// </summary>
        public string Kind
        {
            get;set;
        }
        /// <summary>
        /// Token used to access the next page of this result. Omitted if no further results are available, in which case nextSyncToken is provided.
        /// </summary>
        public string NextPageToken
        {
            get;set;
        }
        /// <summary>
        /// Token used at a later point in time to retrieve only the entries that have changed since this result was returned. Omitted if further results are available, in which case nextPageToken is provided.
        /// </summary>
        public string NextSyncToken
        {
            get;set;
        }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.Settings"/> and sets the default values.
        /// </summary>
        public Settings()
        {
            // Empty dictionary so unparsed fields have somewhere to go and Serialize never writes
            // a null map.
            AdditionalData = new Dictionary<string, object>();
            // Preset so a new Settings carries its collection type; a parsed "kind" value replaces
            // it.
            Kind = "calendar#settings";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.Settings"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.Settings CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // Checked but unused; there are no derived collection types to choose from.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.Settings();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // "items" is read with Setting's factory, so each element is a plain Setting; the
            // null-conditional leaves Items null when the collection node gives nothing, instead
            // of an empty list.
            return new Dictionary<string, Action<IParseNode>>
            {
                { "etag", n => { Etag = n.GetStringValue(); } },
                { "items", n => { Items = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.Setting>(global::Google.Apis.Kiota.Calendar.Models.Setting.CreateFromDiscriminatorValue)?.AsList(); } },
                { "kind", n => { Kind = n.GetStringValue(); } },
                { "nextPageToken", n => { NextPageToken = n.GetStringValue(); } },
                { "nextSyncToken", n => { NextSyncToken = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("etag", Etag);
            // Items may be null here; the field is passed as it stands, with no empty list put in
            // its place.
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.Setting>("items", Items);
            writer.WriteStringValue("kind", Kind);
            writer.WriteStringValue("nextPageToken", NextPageToken);
            writer.WriteStringValue("nextSyncToken", NextSyncToken);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
