/*
 * Names three choices whose EnumMember values give lowercase text, for example Proto written as
 * "proto"; an unset value is Json.
 */
namespace Google.Apis.Kiota.Drive.Teamdrives.Item {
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
