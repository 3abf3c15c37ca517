/*
 * Names two choices whose EnumMember text is "1" and "2"; an unset value is One.
 */
namespace Google.Apis.Kiota.Drive.Teamdrives {
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum PostXgafvQueryParameterType {
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
