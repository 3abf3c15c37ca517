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
    /// <summary>A protected symmetric key and the hash that tells whether a password can unwrap it.</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class ProtectedSymmetricKeyWithHashDto : IAdditionalDataHolder, IParsable
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        public string? Hash { get; set; }
        public global::RenriVel.Sync.Client.Generated.Models.ProtectedSymmetricKeyDto? Value { get; set; }
        public ProtectedSymmetricKeyWithHashDto()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        public static global::RenriVel.Sync.Client.Generated.Models.ProtectedSymmetricKeyWithHashDto CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Sync.Client.Generated.Models.ProtectedSymmetricKeyWithHashDto();
        }
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                { "hash", n => { Hash = n.GetStringValue(); } },
                { "value", n => { Value = n.GetObjectValue<global::RenriVel.Sync.Client.Generated.Models.ProtectedSymmetricKeyDto>(global::RenriVel.Sync.Client.Generated.Models.ProtectedSymmetricKeyDto.CreateFromDiscriminatorValue); } },
            };
        }
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("hash", Hash);
            writer.WriteObjectValue<global::RenriVel.Sync.Client.Generated.Models.ProtectedSymmetricKeyDto>("value", Value);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
