#pragma warning disable CS0618
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
namespace Google.Apis.Kiota.Gmail.Models {
    /// <summary>
    /// Body for a watch call. It carries the target topic name, the label ids and two separate
    /// label-filter enums.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class WatchRequest : IAdditionalDataHolder, IParsable 
    {
        /// <summary>Gets or sets additional data.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        /// <summary>Filtering behavior of labelIds list specified.</summary>
        [Obsolete("")]
#pragma warning disable CS1591
        public WatchRequest_labelFilterAction? LabelFilterAction { get; set; }
#pragma warning restore CS1591
        /// <summary>Filtering behavior of labelIds list specified.</summary>
#pragma warning disable CS1591
        public WatchRequest_labelFilterBehavior? LabelFilterBehavior { get; set; }
#pragma warning restore CS1591
        /// <summary>List of label_ids to restrict notifications about. By default, if unspecified, all changes are pushed out. If specified then dictates which labels are required for a push notification to be generated.</summary>
        public List<string> LabelIds { get; set; }
        /// <summary>A fully qualified Google Cloud Pub/Sub API topic name to publish the events to. This topic name **must** already exist in Cloud Pub/Sub and you **must** have already granted gmail "publish" permission on it. For example, "projects/my-project-identifier/topics/my-topic-name" (using the Cloud Pub/Sub "v1" topic naming format). Note that the "my-project-identifier" portion must exactly match your Google developer project id (the one executing this watch request).</summary>
#pragma warning disable CS1591
        public string TopicName { get; set; }
#pragma warning restore CS1591
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Models.WatchRequest"/> and sets the default values.
        /// </summary>
        public WatchRequest()
        {
            // Starts non-null for the same reason as in the other models: unknown properties need
            // a home and Serialize passes it on unchecked.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.WatchRequest"/></returns>
        public static global::Google.Apis.Kiota.Gmail.Models.WatchRequest CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // There are no subtypes, so the parse node is not read beyond its null check.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Gmail.Models.WatchRequest();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // The two filter properties have different JSON names and are filled on their own.
            // Setting one never clears or changes the other.
            return new Dictionary<string, Action<IParseNode>> {
                {"labelFilterAction", (n) => { LabelFilterAction = n.GetEnumValue<WatchRequest_labelFilterAction>(); } },
                {"labelFilterBehavior", (n) => { LabelFilterBehavior = n.GetEnumValue<WatchRequest_labelFilterBehavior>(); } },
                {"labelIds", (n) => { LabelIds = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                {"topicName", (n) => { TopicName = n.GetStringValue(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Both filter enums are written every time, the obsolete one included. A request can
            // therefore carry both at once if both were set.
            writer.WriteEnumValue<WatchRequest_labelFilterAction>("labelFilterAction", LabelFilterAction);
            writer.WriteEnumValue<WatchRequest_labelFilterBehavior>("labelFilterBehavior", LabelFilterBehavior);
            // A null LabelIds and an empty list are both passed straight to the writer; nothing
            // here normalises one into the other.
            writer.WriteCollectionOfPrimitiveValues<string>("labelIds", LabelIds);
            writer.WriteStringValue("topicName", TopicName);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
