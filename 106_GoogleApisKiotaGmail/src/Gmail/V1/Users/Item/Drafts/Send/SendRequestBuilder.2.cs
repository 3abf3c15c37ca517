/*
 * Holds the POST value sets for alt and xgafv in the drafts send namespace. They match same-named
 * enums in other namespaces but are distinct types, so values need a cast or mapping to move
 * between them.
 */
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Drafts.Send
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum PostAltQueryParameterType
    {
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum PostXgafvQueryParameterType
    {
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
