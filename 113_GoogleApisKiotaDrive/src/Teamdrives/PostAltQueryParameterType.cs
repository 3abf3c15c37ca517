/*
 * Names three choices serialized through EnumMember as "json", "media" and "proto"; because
 * numbering starts at zero, default is Json.
 */
namespace Google.Apis.Kiota.Drive.Teamdrives {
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
