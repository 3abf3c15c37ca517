using Microsoft.Kiota.Abstractions.Extensions;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Microsoft.Kiota.Abstractions.Serialization;
using Microsoft.Kiota.Abstractions;
namespace Google.Apis.Kiota.Gmail.Models {
    /// <summary>
    /// One mailbox change record. Each kind of change has its own nullable list, so a record
    /// usually fills only the lists that apply to it and leaves the others null.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public class History : IAdditionalDataHolder, IParsable 
    {
#nullable enable
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing. Can be used for serialization as well.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
#nullable restore
        /// <summary>
        /// Gets or sets Id
        /// </summary>
        public string? Id { get; set; }
        /// <summary>
        /// Gets or sets LabelsAdded
        /// </summary>
        public List<global::Google.Apis.Kiota.Gmail.Models.HistoryLabelAdded>? LabelsAdded { get; set; }
        /// <summary>
        /// Gets or sets LabelsRemoved
        /// </summary>
        public List<global::Google.Apis.Kiota.Gmail.Models.HistoryLabelRemoved>? LabelsRemoved { get; set; }
        /// <summary>
        /// Gets or sets Messages
        /// </summary>
        public List<global::Google.Apis.Kiota.Gmail.Models.Message>? Messages { get; set; }
        /// <summary>
        /// Gets or sets MessagesAdded
        /// </summary>
        public List<global::Google.Apis.Kiota.Gmail.Models.HistoryMessageAdded>? MessagesAdded { get; set; }
        /// <summary>
        /// Gets or sets MessagesDeleted
        /// </summary>
        public List<global::Google.Apis.Kiota.Gmail.Models.HistoryMessageDeleted>? MessagesDeleted { get; set; }
        /// <summary>
        /// Instantiates a new <see cref="global::Google.Apis.Kiota.Gmail.Models.History"/> and sets the default values.
        /// </summary>
        public History()
        {
            // Starts non-null so unknown members of a record are kept across a read-write round
            // trip.
            AdditionalData = new Dictionary<string, object>();
        }
        /// <summary>
        /// Creates a new instance of the appropriate class based on discriminator value
        /// </summary>
        /// <returns>A <see cref="global::Google.Apis.Kiota.Gmail.Models.History"/></returns>
        /// <param name="parseNode">The parse node to use to read the discriminator value and create the object</param>
        public static global::Google.Apis.Kiota.Gmail.Models.History CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            // Only guards against null; this model has no subtypes, so the node is not read.
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::Google.Apis.Kiota.Gmail.Models.History();
        }
        /// <summary>
        /// The deserialization information for the current model
        /// </summary>
        /// <returns>A IDictionary&lt;string, Action&lt;IParseNode&gt;&gt;</returns>
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            // Each element of a list is built through its own type's factory. A missing or null
            // array leaves the property null, not an empty list.
            return new Dictionary<string, Action<IParseNode>>
            {
                {"id", n => { Id = n.GetStringValue(); } },
                {"labelsAdded", n => { LabelsAdded = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Gmail.Models.HistoryLabelAdded>(global::Google.Apis.Kiota.Gmail.Models.HistoryLabelAdded.CreateFromDiscriminatorValue)?.AsList(); } },
                {"labelsRemoved", n => { LabelsRemoved = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Gmail.Models.HistoryLabelRemoved>(global::Google.Apis.Kiota.Gmail.Models.HistoryLabelRemoved.CreateFromDiscriminatorValue)?.AsList(); } },
                {"messages", n => { Messages = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Gmail.Models.Message>(global::Google.Apis.Kiota.Gmail.Models.Message.CreateFromDiscriminatorValue)?.AsList(); } },
                {"messagesAdded", n => { MessagesAdded = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Gmail.Models.HistoryMessageAdded>(global::Google.Apis.Kiota.Gmail.Models.HistoryMessageAdded.CreateFromDiscriminatorValue)?.AsList(); } },
                {"messagesDeleted", n => { MessagesDeleted = n.GetCollectionOfObjectValues<global::Google.Apis.Kiota.Gmail.Models.HistoryMessageDeleted>(global::Google.Apis.Kiota.Gmail.Models.HistoryMessageDeleted.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        /// <summary>
        /// Serializes information the current object
        /// </summary>
        /// <param name="writer">Serialization writer to use to serialize this model</param>
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            // Lists are written in declared order, and a null list is passed through to the writer
            // as null.
            writer.WriteStringValue("id", Id);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Gmail.Models.HistoryLabelAdded>("labelsAdded", LabelsAdded);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Gmail.Models.HistoryLabelRemoved>("labelsRemoved", LabelsRemoved);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Gmail.Models.Message>("messages", Messages);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Gmail.Models.HistoryMessageAdded>("messagesAdded", MessagesAdded);
            writer.WriteCollectionOfObjectValues<global::Google.Apis.Kiota.Gmail.Models.HistoryMessageDeleted>("messagesDeleted", MessagesDeleted);
            // Unknown members are written last, after all the declared lists.
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
