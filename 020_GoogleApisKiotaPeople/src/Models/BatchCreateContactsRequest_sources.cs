/*
 * Lists the read source types as enum members, each tied by EnumMember to the identical string
 * used when the value is serialized or parsed.
 */
using System.Runtime.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// Specifies the source type of the contact.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum BatchCreateContactsRequest_sources
    {
        /// <summary>
        /// First member, so it holds 0 and is the value an enum field of this type has before
        /// anything is assigned.
        /// </summary>
        [EnumMember(Value = "READ_SOURCE_TYPE_UNSPECIFIED")]
        READ_SOURCE_TYPE_UNSPECIFIED,
        /// <summary>
        /// Inserting or reordering members shifts the implicit integer values that follow, but
        /// leaves these EnumMember strings unchanged.
        /// </summary>
        [EnumMember(Value = "READ_SOURCE_TYPE_PROFILE")]
#pragma warning disable CS1591
        READ_SOURCE_TYPE_PROFILE,
        [EnumMember(Value = "READ_SOURCE_TYPE_CONTACT")]
        READ_SOURCE_TYPE_CONTACT,
        [EnumMember(Value = "READ_SOURCE_TYPE_DOMAIN_CONTACT")]
        READ_SOURCE_TYPE_DOMAIN_CONTACT,
        [EnumMember(Value = "READ_SOURCE_TYPE_OTHER_CONTACT")]
        READ_SOURCE_TYPE_OTHER_CONTACT,
#pragma warning restore CS1591
    }
}
