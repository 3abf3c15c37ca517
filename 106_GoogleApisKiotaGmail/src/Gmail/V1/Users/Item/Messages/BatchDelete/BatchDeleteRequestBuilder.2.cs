namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchDelete
{
    /// <summary>
    /// Deletes many messages by message ID. Provides no guarantees that messages were not already deleted or even existed at all.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum PostAltQueryParameterType
    {
        /// <summary>
        /// The alt values for batch delete. Because it is a POST, the format applies to whatever
        /// response the service returns.
        /// </summary>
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
        /// <summary>
        /// Serialized as the string "1" or "2".
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
