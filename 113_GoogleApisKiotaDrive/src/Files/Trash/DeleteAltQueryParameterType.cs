/*
 * Names three choices whose EnumMember values give the lowercase wire text, for example Proto
 * becomes "proto"; an unassigned value defaults to Json.
 */
namespace Google.Apis.Kiota.Drive.Files.Trash {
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
