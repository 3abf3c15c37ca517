/*
 * Names three choices whose EnumMember values supply lowercase wire text, such as "media" for
 * Media; an unassigned variable holds Json.
 */
namespace Google.Apis.Kiota.Drive.Operations.WithNameCancel {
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
