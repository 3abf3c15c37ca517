#pragma warning disable CS0618
using global::Google.Apis.Kiota.Tasks;
using Microsoft.Kiota.Abstractions.Serialization;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
namespace Google.Apis.Kiota.Tasks.Tasks.V1.Lists.Item.Tasks {
    [GeneratedCode("Kiota", "1.0.0")]
    public enum GetXgafvQueryParameterType {
        [EnumMember(Value = "1")]
        One,
        [EnumMember(Value = "2")]
        Two,
    }
}
#pragma warning restore CS0618
