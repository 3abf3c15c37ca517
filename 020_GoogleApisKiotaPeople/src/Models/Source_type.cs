/*
 * Enumerates six source kinds plus an unspecified default, each paired through EnumMember with the
 * string written when serializing and matched when parsing.
 */
using System.Runtime.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// The source type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum Source_type
    {
        /// <summary>
        /// Value 0 and the default of the type.
        /// </summary>
        [EnumMember(Value = "SOURCE_TYPE_UNSPECIFIED")]
        SOURCE_TYPE_UNSPECIFIED,
        [EnumMember(Value = "ACCOUNT")]
#pragma warning disable CS1591
        ACCOUNT,
        [EnumMember(Value = "PROFILE")]
        PROFILE,
        [EnumMember(Value = "DOMAIN_PROFILE")]
        DOMAIN_PROFILE,
        [EnumMember(Value = "CONTACT")]
        CONTACT,
        [EnumMember(Value = "OTHER_CONTACT")]
        OTHER_CONTACT,
        /// <summary>
        /// Added last, so inserting a member earlier would change this member's integer value but
        /// not its serialized string.
        /// </summary>
        [EnumMember(Value = "DOMAIN_CONTACT")]
        DOMAIN_CONTACT,
#pragma warning restore CS1591
    }
}
