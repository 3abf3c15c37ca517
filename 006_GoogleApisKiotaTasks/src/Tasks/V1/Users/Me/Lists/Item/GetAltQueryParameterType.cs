#pragma warning disable CS0618
using global::Google.Apis.Kiota.Tasks;
using Microsoft.Kiota.Abstractions.Serialization;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
namespace Google.Apis.Kiota.Tasks.Tasks.V1.Users.Me.Lists.Item {
    [GeneratedCode("Kiota", "1.0.0")]
    public enum GetAltQueryParameterType {
        [EnumMember(Value = "json")]
        Json,
        [EnumMember(Value = "media")]
        Media,
        [EnumMember(Value = "proto")]
        Proto,
    }
}
#pragma warning restore CS0618
