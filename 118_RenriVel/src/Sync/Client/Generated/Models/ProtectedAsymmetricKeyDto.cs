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
    /// <summary>A key pair whose private key is encrypted with the user's symmetric key.</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class ProtectedAsymmetricKeyDto : IAdditionalDataHolder, IParsable
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        public string? EncryptedAsymmetricKey { get; set; }
        public string? PublicKey { get; set; }
        public int? Version { get; set; }
        public ProtectedAsymmetricKeyDto()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        public static global::RenriVel.Sync.Client.Generated.Models.ProtectedAsymmetricKeyDto CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Sync.Client.Generated.Models.ProtectedAsymmetricKeyDto();
        }
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                { "encryptedAsymmetricKey", n => { EncryptedAsymmetricKey = n.GetStringValue(); } },
                { "publicKey", n => { PublicKey = n.GetStringValue(); } },
                { "version", n => { Version = n.GetIntValue(); } },
            };
        }
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("encryptedAsymmetricKey", EncryptedAsymmetricKey);
            writer.WriteStringValue("publicKey", PublicKey);
            writer.WriteIntValue("version", Version);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
