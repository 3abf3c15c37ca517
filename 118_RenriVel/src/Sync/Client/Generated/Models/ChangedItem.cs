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
    /// <summary>An entity as stored on the server, with its encrypted payload.</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class ChangedItem : IAdditionalDataHolder, IParsable
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        public global::RenriVel.Sync.Client.Generated.Models.EntityType? Entity { get; set; }
        public Guid? Id { get; set; }
        public bool? IsDeleted { get; set; }
        public List<string>? Labels { get; set; }
        public DateTimeOffset? ModifiedAt { get; set; }
        public global::RenriVel.Sync.Client.Generated.Models.ClientInformation? ModifiedBy { get; set; }
        public string? PayloadBase64 { get; set; }
        public long? Version { get; set; }
        public ChangedItem()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        public static global::RenriVel.Sync.Client.Generated.Models.ChangedItem CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Sync.Client.Generated.Models.ChangedItem();
        }
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                { "entity", n => { Entity = n.GetEnumValue<global::RenriVel.Sync.Client.Generated.Models.EntityType>(); } },
                { "id", n => { Id = n.GetGuidValue(); } },
                { "isDeleted", n => { IsDeleted = n.GetBoolValue(); } },
                { "labels", n => { Labels = n.GetCollectionOfPrimitiveValues<string>()?.AsList(); } },
                { "modifiedAt", n => { ModifiedAt = n.GetDateTimeOffsetValue(); } },
                { "modifiedBy", n => { ModifiedBy = n.GetObjectValue<global::RenriVel.Sync.Client.Generated.Models.ClientInformation>(global::RenriVel.Sync.Client.Generated.Models.ClientInformation.CreateFromDiscriminatorValue); } },
                { "payloadBase64", n => { PayloadBase64 = n.GetStringValue(); } },
                { "version", n => { Version = n.GetLongValue(); } },
            };
        }
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteEnumValue<global::RenriVel.Sync.Client.Generated.Models.EntityType>("entity", Entity);
            writer.WriteGuidValue("id", Id);
            writer.WriteBoolValue("isDeleted", IsDeleted);
            writer.WriteCollectionOfPrimitiveValues<string>("labels", Labels);
            writer.WriteDateTimeOffsetValue("modifiedAt", ModifiedAt);
            writer.WriteObjectValue<global::RenriVel.Sync.Client.Generated.Models.ClientInformation>("modifiedBy", ModifiedBy);
            writer.WriteStringValue("payloadBase64", PayloadBase64);
            writer.WriteLongValue("version", Version);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
