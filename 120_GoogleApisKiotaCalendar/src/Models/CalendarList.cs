#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
namespace Google.Apis.Kiota.Calendar.Models
{
    /// <summary>
    /// One page of the user's calendar list. Only one of NextPageToken and NextSyncToken is
    /// expected in a given page.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class CalendarList : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable enable
        /// <summary>ETag of the collection.</summary>
        public string? Etag { get; set; }
#nullable restore
#nullable enable
        /// <summary>Calendars that are present on the user's calendar list.</summary>
        public List<global::Google.Apis.Kiota.Calendar.Models.CalendarListEntry>? Items { get; set; }
#nullable restore
#nullable enable
        /// <summary>Type of the collection ("calendar#calendarList").</summary>
        public string? Kind { get; set; }
#nullable restore
#nullable enable
        /// <summary>Token used to access the next page of this result. Omitted if no further results are available, in which case nextSyncToken is provided.</summary>
        public string? NextPageToken { get; set; }
#nullable restore
#nullable enable
        /// <summary>Token used at a later point in time to retrieve only the entries that have changed since this result was returned. Omitted if further results are available, in which case nextPageToken is provided.</summary>
        public string? NextSyncToken { get; set; }
#nullable restore
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Calendar.Models.CalendarList"/> and sets the default values.
        /// </summary>
        public CalendarList()
        {
            // Starts empty so that round-tripped unknown fields always have a place to go.
            AdditionalData = new Dictionary<string, object>();
            // The default Kind is written out unless the caller clears it or parsing replaces it.
            Kind = "calendar#calendarList";
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Calendar.Models.CalendarList"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Calendar.Models.CalendarList CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // Only a null node is rejected. The returned instance is always a CalendarList.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Calendar.Models.CalendarList();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary<string, Action<IParseNode>></returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // The key set decides which JSON fields become properties. Anything else goes to
            // AdditionalData.
            return new Dictionary<string, Action<IParseNode>>
            {
                { "etag", n => { Etag = n.GetStringValue(); } },
                { "items", n => { Items = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.CalendarListEntry>(global::Google.Apis.Kiota.Calendar.Models.CalendarListEntry.CreateFromDiscriminatorValue)?.AsList(); } },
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
            // Each entry is serialized in full, including its own AdditionalData.
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Calendar.Models.CalendarListEntry>("items", Items);
            writer.WriteStringValue("kind", Kind);
            writer.WriteStringValue("nextPageToken", NextPageToken);
            writer.WriteStringValue("nextSyncToken", NextSyncToken);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
