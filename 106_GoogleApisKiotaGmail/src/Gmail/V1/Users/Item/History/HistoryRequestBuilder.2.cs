namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.History
{
    /// <summary>
    /// Lists the history of all changes to the given mailbox. History results are returned in chronological order (increasing historyId).
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum GetAltQueryParameterType
    {
        /// <summary>
        /// The query value comes from EnumMember, so "json", "media" or "proto" is sent.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
    /// <summary>
    /// Lists the history of all changes to the given mailbox. History results are returned in chronological order (increasing historyId).
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum GetXgafvQueryParameterType
    {
        /// <summary>
        /// Sent as the string "1" or "2", never as an ordinal.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
