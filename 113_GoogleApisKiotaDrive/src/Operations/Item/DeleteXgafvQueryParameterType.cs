/*
 * Names two choices serialized by EnumMember as the digits "1" and "2"; an unset value stays One.
 */
namespace Google.Apis.Kiota.Drive.Operations.Item {
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum DeleteXgafvQueryParameterType {
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
