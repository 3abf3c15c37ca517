/*
 * Lists twelve attribution types a keyword entry can carry: eight OUTLOOK_ members, HOME, WORK,
 * OTHER and an unspecified default. EnumMember gives each member its serialized string, and in
 * this enum every string matches its member name.
 */
using System.Runtime.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>The attribution type for the entry.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum MiscKeyword_type
    {
        /// <summary>
        /// Holds 0, so it is what the type defaults to.
        /// </summary>
        [EnumMember(Value = "TYPE_UNSPECIFIED")]
        TYPE_UNSPECIFIED,
        [EnumMember(Value = "OUTLOOK_BILLING_INFORMATION")]
#pragma warning disable CS1591
        OUTLOOK_BILLING_INFORMATION,
        [EnumMember(Value = "OUTLOOK_DIRECTORY_SERVER")]
        OUTLOOK_DIRECTORY_SERVER,
        [EnumMember(Value = "OUTLOOK_KEYWORD")]
        OUTLOOK_KEYWORD,
        [EnumMember(Value = "OUTLOOK_MILEAGE")]
        OUTLOOK_MILEAGE,
        [EnumMember(Value = "OUTLOOK_PRIORITY")]
        OUTLOOK_PRIORITY,
        [EnumMember(Value = "OUTLOOK_SENSITIVITY")]
        OUTLOOK_SENSITIVITY,
        [EnumMember(Value = "OUTLOOK_SUBJECT")]
        OUTLOOK_SUBJECT,
        [EnumMember(Value = "OUTLOOK_USER")]
        OUTLOOK_USER,
        /// <summary>
        /// Only the EnumMember string is written or matched, so renaming HOME in C# alone leaves
        /// serialized data unchanged.
        /// </summary>
        [EnumMember(Value = "HOME")]
        HOME,
        [EnumMember(Value = "WORK")]
        WORK,
        [EnumMember(Value = "OTHER")]
        OTHER,
#pragma warning restore CS1591
    }
}
