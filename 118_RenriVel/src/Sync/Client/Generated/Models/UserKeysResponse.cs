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
    /// <summary>The answer of user/keys.</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class UserKeysResponse : IAdditionalDataHolder, IParsable
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        public global::RenriVel.Sync.Client.Generated.Models.ProtectedSymmetricKeyWithHashDto? EncryptedUserPrivateKey { get; set; }
        public global::RenriVel.Sync.Client.Generated.Models.ProtectedAsymmetricKeyDto? EncryptedUserPublicKey { get; set; }
        public UserKeysResponse()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        public static global::RenriVel.Sync.Client.Generated.Models.UserKeysResponse CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Sync.Client.Generated.Models.UserKeysResponse();
        }
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                { "encryptedUserPrivateKey", n => { EncryptedUserPrivateKey = n.GetObjectValue<global::RenriVel.Sync.Client.Generated.Models.ProtectedSymmetricKeyWithHashDto>(global::RenriVel.Sync.Client.Generated.Models.ProtectedSymmetricKeyWithHashDto.CreateFromDiscriminatorValue); } },
                { "encryptedUserPublicKey", n => { EncryptedUserPublicKey = n.GetObjectValue<global::RenriVel.Sync.Client.Generated.Models.ProtectedAsymmetricKeyDto>(global::RenriVel.Sync.Client.Generated.Models.ProtectedAsymmetricKeyDto.CreateFromDiscriminatorValue); } },
            };
        }
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteObjectValue<global::RenriVel.Sync.Client.Generated.Models.ProtectedSymmetricKeyWithHashDto>("encryptedUserPrivateKey", EncryptedUserPrivateKey);
            writer.WriteObjectValue<global::RenriVel.Sync.Client.Generated.Models.ProtectedAsymmetricKeyDto>("encryptedUserPublicKey", EncryptedUserPublicKey);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
