namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.Item
{
    /// <summary>
    /// Immediately and permanently deletes the specified message. This operation cannot be undone. Prefer messages.trash instead.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum DeleteAltQueryParameterType
    {
        /// <summary>
        /// The alt values for permanent message deletion. Only the alt type appears here.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
}
