/*
 * Names three choices serialized through EnumMember as lowercase text, so Media is written
 * "media"; an unset variable of this type holds Json.
 */
namespace Google.Apis.Kiota.Drive.Files.Item.Watch {
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum PostAltQueryParameterType {
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
}
