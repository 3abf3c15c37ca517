/*
 * Names three choices whose EnumMember values supply lowercase wire text, like "media" for Media;
 * a zero-initialized value holds Json.
 */
namespace Google.Apis.Kiota.Drive.Teamdrives.Item {
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum PatchAltQueryParameterType {
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
}
