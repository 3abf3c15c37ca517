// Model of the sync service's client (RenriVel.Sync.Client.Generated), whose generated code is not in the
// first commit: written as the Kiota generator writes it, with the fields the sync code uses.
#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Extensions;
using Microsoft.Kiota.Abstractions.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
namespace RenriVel.Sync.Client.Generated.Models
{
    /// <summary>A sent change the server refused, with the server's copy of the entity.</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class ConflictRecord : IAdditionalDataHolder, IParsable
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        public Guid? Id { get; set; }
        public global::RenriVel.Sync.Client.Generated.Models.Operation? Operation { get; set; }
        public global::RenriVel.Sync.Client.Generated.Models.ConflictReason? Reason { get; set; }
        public global::RenriVel.Sync.Client.Generated.Models.ChangedItem? ServerItem { get; set; }
        public long? ServerVersion { get; set; }
        public ConflictRecord()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        public static global::RenriVel.Sync.Client.Generated.Models.ConflictRecord CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Sync.Client.Generated.Models.ConflictRecord();
        }
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                { "id", n => { Id = n.GetGuidValue(); } },
                { "operation", n => { Operation = n.GetEnumValue<global::RenriVel.Sync.Client.Generated.Models.Operation>(); } },
                { "reason", n => { Reason = n.GetEnumValue<global::RenriVel.Sync.Client.Generated.Models.ConflictReason>(); } },
                { "serverItem", n => { ServerItem = n.GetObjectValue<global::RenriVel.Sync.Client.Generated.Models.ChangedItem>(global::RenriVel.Sync.Client.Generated.Models.ChangedItem.CreateFromDiscriminatorValue); } },
                { "serverVersion", n => { ServerVersion = n.GetLongValue(); } },
            };
        }
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteGuidValue("id", Id);
            writer.WriteEnumValue<global::RenriVel.Sync.Client.Generated.Models.Operation>("operation", Operation);
            writer.WriteEnumValue<global::RenriVel.Sync.Client.Generated.Models.ConflictReason>("reason", Reason);
            writer.WriteObjectValue<global::RenriVel.Sync.Client.Generated.Models.ChangedItem>("serverItem", ServerItem);
            writer.WriteLongValue("serverVersion", ServerVersion);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
