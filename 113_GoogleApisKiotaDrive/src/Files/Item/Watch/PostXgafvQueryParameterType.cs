/*
 * Names two choices serialized by EnumMember as "1" for One and "2" for Two; default is One.
 */
namespace Google.Apis.Kiota.Drive.Files.Item.Watch {
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum PostXgafvQueryParameterType {
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
