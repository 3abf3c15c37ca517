/*
 * Names two choices serialized by EnumMember as "1" and "2"; a zero-initialized value means One.
 */
namespace Google.Apis.Kiota.Drive.Operations.WithNameCancel {
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum PostXgafvQueryParameterType {
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
