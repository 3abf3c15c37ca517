/*
 * Names two choices whose EnumMember attributes make One serialize as the text "1" and Two as "2";
 * default value is One.
 */
namespace Google.Apis.Kiota.Drive.Files.Item.Revisions.Item {
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum PatchXgafvQueryParameterType {
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
