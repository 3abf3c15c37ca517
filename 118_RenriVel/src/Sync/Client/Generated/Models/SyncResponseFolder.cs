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
    /// <summary>The changed items of one scope and the global version they reach.</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class SyncResponseFolder : IAdditionalDataHolder, IParsable
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        public int? GlobalVersion { get; set; }
        public List<global::RenriVel.Sync.Client.Generated.Models.ChangedItem>? Items { get; set; }
        public SyncResponseFolder()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        public static global::RenriVel.Sync.Client.Generated.Models.SyncResponseFolder CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Sync.Client.Generated.Models.SyncResponseFolder();
        }
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                { "globalVersion", n => { GlobalVersion = n.GetIntValue(); } },
                { "items", n => { Items = n.GetCollectionOfObjectValues<global::RenriVel.Sync.Client.Generated.Models.ChangedItem>(global::RenriVel.Sync.Client.Generated.Models.ChangedItem.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteIntValue("globalVersion", GlobalVersion);
            writer.WriteCollectionOfObjectValues<global::RenriVel.Sync.Client.Generated.Models.ChangedItem>("items", Items);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
