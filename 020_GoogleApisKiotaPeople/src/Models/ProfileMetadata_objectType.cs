/*
 * Tells person profiles from page profiles, or leaves the type unspecified, with EnumMember giving
 * each member its serialized string.
 */
using System.Runtime.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>The profile object type.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum ProfileMetadata_objectType
    {
        /// <summary>
        /// Value 0, the default.
        /// </summary>
        [EnumMember(Value = "OBJECT_TYPE_UNSPECIFIED")]
        OBJECT_TYPE_UNSPECIFIED,
        [EnumMember(Value = "PERSON")]
#pragma warning disable CS1591
        PERSON,
        [EnumMember(Value = "PAGE")]
        PAGE,
#pragma warning restore CS1591
    }
}
