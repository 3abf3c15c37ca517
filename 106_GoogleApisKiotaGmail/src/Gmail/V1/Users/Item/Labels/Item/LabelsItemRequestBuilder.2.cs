namespace Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Labels.Item
{
    /// <summary>
    /// Immediately and permanently deletes the specified label and removes it from any messages and threads that it is applied to.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum DeleteAltQueryParameterType
    {
        /// <summary>
        /// Delete on a label shares these alt values. The EnumMember text is what gets sent.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
    /// <summary>
    /// Immediately and permanently deletes the specified label and removes it from any messages and threads that it is applied to.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum DeleteXgafvQueryParameterType
    {
        /// <summary>
        /// "1" and "2" are the serialized strings for "$.xgafv".
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
    /// <summary>
    /// Gets the specified label.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum GetAltQueryParameterType
    {
        /// <summary>
        /// These are the alt values for getting a label, serialized from EnumMember.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
    /// <summary>
    /// Gets the specified label.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum GetXgafvQueryParameterType
    {
        /// <summary>
        /// The wire values are "1" and "2".
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
    /// <summary>
    /// Updates the specified label. This method supports patch semantics.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum PatchAltQueryParameterType
    {
        /// <summary>
        /// PATCH has its own enum type even though its values match those of PUT.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
    /// <summary>
    /// Updates the specified label. This method supports patch semantics.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum PatchXgafvQueryParameterType
    {
        /// <summary>
        /// Serialized as "1" or "2" rather than as ordinals.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
    /// <summary>
    /// Updates the specified label.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum PutAltQueryParameterType
    {
        /// <summary>
        /// The alt values for PUT, serialized through EnumMember.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
    /// <summary>
    /// Updates the specified label.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum PutXgafvQueryParameterType
    {
        /// <summary>
        /// Sent as "1" or "2".
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
