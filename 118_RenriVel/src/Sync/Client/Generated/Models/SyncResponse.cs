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
    /// <summary>The answer of sync/pull.</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class SyncResponse : IAdditionalDataHolder, IParsable
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        public global::RenriVel.Sync.Client.Generated.Models.SyncResponse_organizations? Organizations { get; set; }
        public global::RenriVel.Sync.Client.Generated.Models.SyncResponseFolder? User { get; set; }
        public SyncResponse()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        public static global::RenriVel.Sync.Client.Generated.Models.SyncResponse CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Sync.Client.Generated.Models.SyncResponse();
        }
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                { "organizations", n => { Organizations = n.GetObjectValue<global::RenriVel.Sync.Client.Generated.Models.SyncResponse_organizations>(global::RenriVel.Sync.Client.Generated.Models.SyncResponse_organizations.CreateFromDiscriminatorValue); } },
                { "user", n => { User = n.GetObjectValue<global::RenriVel.Sync.Client.Generated.Models.SyncResponseFolder>(global::RenriVel.Sync.Client.Generated.Models.SyncResponseFolder.CreateFromDiscriminatorValue); } },
            };
        }
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<global::RenriVel.Sync.Client.Generated.Models.SyncResponse_organizations>("organizations", Organizations);
            writer.WriteObjectValue<global::RenriVel.Sync.Client.Generated.Models.SyncResponseFolder>("user", User);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
