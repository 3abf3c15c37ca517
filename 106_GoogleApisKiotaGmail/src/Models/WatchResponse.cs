#pragma warning disable CS0618
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.Gmail.Models {
    /// <summary>
    /// Reply to a watch call. Expiration and HistoryId stay strings and are never parsed here. For
    /// example, an Expiration of "60000" means 60000 ms, one minute after the Unix epoch; turn it
    /// into a number before comparing it with a time.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WatchResponse : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Gets or sets additional data.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>When Gmail will stop sending notifications for mailbox updates (epoch millis). Call watch again before this time to renew the watch.</summary>
        public string Expiration { get; set; }
        /// <summary>The ID of the mailbox's current history record.</summary>
        public string HistoryId { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Models.WatchResponse"/> and sets the default values.
        /// </summary>
        public WatchResponse()
        {
            // Starts non-null so response properties this model does not know about are kept in
            // AdditionalData.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.WatchResponse"/></returns>
        public static global::Google.Apis.Kiota.Gmail.Models.WatchResponse CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // The parse node is not consulted; the result is always a WatchResponse.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Gmail.Models.WatchResponse();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Only "expiration" and "historyId" reach typed fields. Any other response property is
            // not set on one and is left for AdditionalData.
            return new Dictionary<string, Action<IParseNode>> {
                {"expiration", (n) => { Expiration = n.GetStringValue(); } },
                {"historyId", (n) => { HistoryId = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("expiration", Expiration);
            writer.WriteStringValue("historyId", HistoryId);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
