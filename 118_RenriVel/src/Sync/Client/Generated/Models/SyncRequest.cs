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
    /// <summary>The body of sync/pull: the global version the client has, optionally one entity type.</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class SyncRequest : IAdditionalDataHolder, IParsable
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        public global::RenriVel.Sync.Client.Generated.Models.EntityType? EntityFilter { get; set; }
        public int? GlobalVersion { get; set; }
        public SyncRequest()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        public static global::RenriVel.Sync.Client.Generated.Models.SyncRequest CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Sync.Client.Generated.Models.SyncRequest();
        }
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                { "entityFilter", n => { EntityFilter = n.GetEnumValue<global::RenriVel.Sync.Client.Generated.Models.EntityType>(); } },
                { "globalVersion", n => { GlobalVersion = n.GetIntValue(); } },
            };
        }
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteEnumValue<global::RenriVel.Sync.Client.Generated.Models.EntityType>("entityFilter", EntityFilter);
            writer.WriteIntValue("globalVersion", GlobalVersion);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
