/*
 * Names two choices serialized as "1" and "2" through EnumMember; zero-initialized values mean
 * One.
 */
namespace Google.Apis.Kiota.Drive.Files.Trash {
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum DeleteXgafvQueryParameterType {
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
