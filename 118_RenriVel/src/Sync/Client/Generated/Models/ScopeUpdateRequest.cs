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
    /// <summary>The changes of one scope (the user) and the global version they are based on.</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class ScopeUpdateRequest : IAdditionalDataHolder, IParsable
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        public int? BaseGlobalVersion { get; set; }
        public List<global::RenriVel.Sync.Client.Generated.Models.UpdateCommand>? Updates { get; set; }
        public ScopeUpdateRequest()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        public static global::RenriVel.Sync.Client.Generated.Models.ScopeUpdateRequest CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Sync.Client.Generated.Models.ScopeUpdateRequest();
        }
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                { "baseGlobalVersion", n => { BaseGlobalVersion = n.GetIntValue(); } },
                { "updates", n => { Updates = n.GetCollectionOfObjectValues<global::RenriVel.Sync.Client.Generated.Models.UpdateCommand>(global::RenriVel.Sync.Client.Generated.Models.UpdateCommand.CreateFromDiscriminatorValue)?.AsList(); } },
            };
        }
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteIntValue("baseGlobalVersion", BaseGlobalVersion);
            writer.WriteCollectionOfObjectValues<global::RenriVel.Sync.Client.Generated.Models.UpdateCommand>("updates", Updates);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
