/*
 * Enumerates the kinds of nickname, each mapped through EnumMember to the string used when the
 * value is serialized or parsed.
 */
using System.Runtime.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>The type of the nickname.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum Nickname_type
    {
        /// <summary>
        /// There is no unspecified member: DEFAULT comes first, so it is 0 and
        /// default(Nickname_type).
        /// </summary>
        [EnumMember(Value = "DEFAULT")]
        DEFAULT,
        [EnumMember(Value = "MAIDEN_NAME")]
#pragma warning disable CS1591
        MAIDEN_NAME,
        [EnumMember(Value = "INITIALS")]
        INITIALS,
        [EnumMember(Value = "GPLUS")]
        GPLUS,
        [EnumMember(Value = "OTHER_NAME")]
        OTHER_NAME,
        [EnumMember(Value = "ALTERNATE_NAME")]
        ALTERNATE_NAME,
        [EnumMember(Value = "SHORT_NAME")]
        SHORT_NAME,
#pragma warning restore CS1591
    }
}
