/*
 * Maps each age range to the exact string given by EnumMember, so the serialized value stays the
 * same even if a C# member name changes.
 */
using System.Runtime.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>Represents a bounded range of ages.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum AgeRangeType_ageRange
    {
        /// <summary>
        /// Declared first, so it has the integer value 0 and is what an unset field of this type
        /// holds.
        /// </summary>
        [EnumMember(Value = "AGE_RANGE_UNSPECIFIED")]
        AGE_RANGE_UNSPECIFIED,
        [EnumMember(Value = "LESS_THAN_EIGHTEEN")]
#pragma warning disable CS1591
        LESS_THAN_EIGHTEEN,
        [EnumMember(Value = "EIGHTEEN_TO_TWENTY")]
        EIGHTEEN_TO_TWENTY,
        [EnumMember(Value = "TWENTY_ONE_OR_OLDER")]
        TWENTY_ONE_OR_OLDER,
#pragma warning restore CS1591
    }
}
