namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchModify
{
    /// <summary>
    /// Modifies the labels on the specified messages.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum PostAltQueryParameterType
    {
        /// <summary>
        /// The alt values for batch label changes, serialized from EnumMember.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
    /// <summary>
    /// Modifies the labels on the specified messages.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum PostXgafvQueryParameterType
    {
        /// <summary>
        /// "1" and "2" are the wire strings, not the ordinals.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
