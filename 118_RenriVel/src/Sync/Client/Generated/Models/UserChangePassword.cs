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
    /// <summary>The body of user/change-password.</summary>
    [GeneratedCode("Kiota", "1.0.0")]
    public partial class UserChangePassword : IAdditionalDataHolder, IParsable
    {
        /// <summary>Stores additional data not described in the OpenAPI description found when deserializing.</summary>
        public IDictionary<string, object> AdditionalData { get; set; }
        public string? Email { get; set; }
        public string? OldPassword { get; set; }
        public string? Password { get; set; }
        public global::RenriVel.Sync.Client.Generated.Models.ProtectedAsymmetricKeyDto? UserAsymmetricKey { get; set; }
        public global::RenriVel.Sync.Client.Generated.Models.ProtectedSymmetricKeyDto? UserSymmetricKey { get; set; }
        public UserChangePassword()
        {
            AdditionalData = new Dictionary<string, object>();
        }
        public static global::RenriVel.Sync.Client.Generated.Models.UserChangePassword CreateFromDiscriminatorValue(IParseNode parseNode)
        {
            _ = parseNode ?? throw new ArgumentNullException(nameof(parseNode));
            return new global::RenriVel.Sync.Client.Generated.Models.UserChangePassword();
        }
        public virtual IDictionary<string, Action<IParseNode>> GetFieldDeserializers()
        {
            return new Dictionary<string, Action<IParseNode>>
            {
                { "email", n => { Email = n.GetStringValue(); } },
                { "oldPassword", n => { OldPassword = n.GetStringValue(); } },
                { "password", n => { Password = n.GetStringValue(); } },
                { "userAsymmetricKey", n => { UserAsymmetricKey = n.GetObjectValue<global::RenriVel.Sync.Client.Generated.Models.ProtectedAsymmetricKeyDto>(global::RenriVel.Sync.Client.Generated.Models.ProtectedAsymmetricKeyDto.CreateFromDiscriminatorValue); } },
                { "userSymmetricKey", n => { UserSymmetricKey = n.GetObjectValue<global::RenriVel.Sync.Client.Generated.Models.ProtectedSymmetricKeyDto>(global::RenriVel.Sync.Client.Generated.Models.ProtectedSymmetricKeyDto.CreateFromDiscriminatorValue); } },
            };
        }
        public virtual void Serialize(ISerializationWriter writer)
        {
            _ = writer ?? throw new ArgumentNullException(nameof(writer));
            writer.WriteStringValue("email", Email);
            writer.WriteStringValue("oldPassword", OldPassword);
            writer.WriteStringValue("password", Password);
            writer.WriteObjectValue<global::RenriVel.Sync.Client.Generated.Models.ProtectedAsymmetricKeyDto>("userAsymmetricKey", UserAsymmetricKey);
            writer.WriteObjectValue<global::RenriVel.Sync.Client.Generated.Models.ProtectedSymmetricKeyDto>("userSymmetricKey", UserSymmetricKey);
            writer.WriteAdditionalData(AdditionalData);
        }
    }
}
#pragma warning restore CS0618
