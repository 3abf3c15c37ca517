/*
 * Supplies the GET and POST value sets for the alt and xgafv query options in the labels
 * namespace. Each member's EnumMember Value, not its C# name, is the string that gets serialized.
 * Renaming a member therefore leaves requests unchanged, while editing a Value changes what is
 * sent.
 */
using System.Runtime.Serialization;
namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Labels
{
    /// <summary>
    /// Lists all labels in the user's mailbox.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum GetAltQueryParameterType
    {
        /// <summary>
        /// Declaration order fixes the underlying values Json 0, Media 1 and Proto 2. Only the
        /// lowercase Value strings appear when serialized.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum GetXgafvQueryParameterType
    {
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
    /// <summary>
    /// Creates a new label.
    /// </summary>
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
    /// <summary>
    /// Creates a new label.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum PostXgafvQueryParameterType
    {
        /// <summary>
        /// Value "1" belongs to member One, whose underlying integer is 0.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
