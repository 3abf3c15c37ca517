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
    /// <summary>The body of sync/push.</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class SyncChangesRequest : IAdditionalDataHolder, IParsable
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        public global::RenriVel.Sync.Client.Generated.Models.ClientActivityLog? Client { get; set; }
        public global::RenriVel.Sync.Client.Generated.Models.ScopeUpdateRequest? User { get; set; }
        public SyncChangesRequest()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        public static global::RenriVel.Sync.Client.Generated.Models.SyncChangesRequest CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Sync.Client.Generated.Models.SyncChangesRequest();
        }
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                { "client", n => { Client = n.GetObjectValue<global::RenriVel.Sync.Client.Generated.Models.ClientActivityLog>(global::RenriVel.Sync.Client.Generated.Models.ClientActivityLog.CreateFromDiscriminatorValue); } },
                { "user", n => { User = n.GetObjectValue<global::RenriVel.Sync.Client.Generated.Models.ScopeUpdateRequest>(global::RenriVel.Sync.Client.Generated.Models.ScopeUpdateRequest.CreateFromDiscriminatorValue); } },
            };
        }
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<global::RenriVel.Sync.Client.Generated.Models.ClientActivityLog>("client", Client);
            writer.WriteObjectValue<global::RenriVel.Sync.Client.Generated.Models.ScopeUpdateRequest>("user", User);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
