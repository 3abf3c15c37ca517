/*
 * Lists the user type values, each bound by EnumMember to the string written when serializing and
 * matched when parsing.
 */
using System.Runtime.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// Output only. The user types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum ProfileMetadata_userTypes
    {
        /// <summary>
        /// USER_TYPE_UNKNOWN comes first, so it is 0 and the value an unset field reads as.
        /// </summary>
        [EnumMember(Value = "USER_TYPE_UNKNOWN")]
        USER_TYPE_UNKNOWN,
        [EnumMember(Value = "GOOGLE_USER")]
#pragma warning disable CS1591
        GOOGLE_USER,
        [EnumMember(Value = "GPLUS_USER")]
        GPLUS_USER,
        [EnumMember(Value = "GOOGLE_APPS_USER")]
        GOOGLE_APPS_USER,
#pragma warning restore CS1591
    }
}
