/*
 * Names three choices whose serialized form comes from EnumMember, giving lowercase strings such
 * as "json"; a zero-initialized value is Json.
 */
namespace Google.Apis.Kiota.Drive.Operations.Item {
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum DeleteAltQueryParameterType {
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
}
