/*
 * Names three choices serialized by EnumMember as "json", "media" and "proto"; members count from
 * zero, so default is Json.
 */
namespace Google.Apis.Kiota.Drive.Teamdrives.Item {
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum GetAltQueryParameterType {
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
}
