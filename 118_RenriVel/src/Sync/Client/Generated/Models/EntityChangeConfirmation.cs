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
    /// <summary>A sent change the server accepted, with the version it now has.</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class EntityChangeConfirmation : IAdditionalDataHolder, IParsable
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        public global::RenriVel.Sync.Client.Generated.Models.EntityType? Entity { get; set; }
        public Guid? Id { get; set; }
        public global::RenriVel.Sync.Client.Generated.Models.Operation? Operation { get; set; }
        public int? Version { get; set; }
        public EntityChangeConfirmation()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        public static global::RenriVel.Sync.Client.Generated.Models.EntityChangeConfirmation CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Sync.Client.Generated.Models.EntityChangeConfirmation();
        }
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                { "entity", n => { Entity = n.GetEnumValue<global::RenriVel.Sync.Client.Generated.Models.EntityType>(); } },
                { "id", n => { Id = n.GetGuidValue(); } },
                { "operation", n => { Operation = n.GetEnumValue<global::RenriVel.Sync.Client.Generated.Models.Operation>(); } },
                { "version", n => { Version = n.GetIntValue(); } },
            };
        }
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteEnumValue<global::RenriVel.Sync.Client.Generated.Models.EntityType>("entity", Entity);
            writer.WriteGuidValue("id", Id);
            writer.WriteEnumValue<global::RenriVel.Sync.Client.Generated.Models.Operation>("operation", Operation);
            writer.WriteIntValue("version", Version);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
