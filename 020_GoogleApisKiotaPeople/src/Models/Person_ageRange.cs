/*
 * Carries the same four age ranges and strings as AgeRangeType_ageRange, but is marked Obsolete,
 * so any use of it raises a compiler warning.
 */
using System.Runtime.Serialization;
using System;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>
    /// *Deprecated*: Use `person.ageRanges` instead.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    [Obsolete("")]
    public enum Person_ageRange
    {
        /// <summary>
        /// First member, with value 0, and the type's default.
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
