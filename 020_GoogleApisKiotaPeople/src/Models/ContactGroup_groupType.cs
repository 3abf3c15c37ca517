/*
 * Tells user contact groups from system contact groups, with each member carrying its serialized
 * string in EnumMember.
 */
using System.Runtime.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>The read-only contact group type.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum ContactGroup_groupType
    {
        /// <summary>
        /// First member, so it is 0 and the default of the type.
        /// </summary>
        [EnumMember(Value = "GROUP_TYPE_UNSPECIFIED")]
        GROUP_TYPE_UNSPECIFIED,
        [EnumMember(Value = "USER_CONTACT_GROUP")]
#pragma warning disable CS1591
        USER_CONTACT_GROUP,
        [EnumMember(Value = "SYSTEM_CONTACT_GROUP")]
        SYSTEM_CONTACT_GROUP,
#pragma warning restore CS1591
    }
}
