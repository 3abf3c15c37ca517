/*
 * Xgafv values One and Two, serialized through EnumMember as 1 and 2.
 */
using System.Runtime.Serialization;
namespace Google.Apis.Kiota.People.V1.PeopleBatchGet {
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public enum GetXgafvQueryParameterType
    {
        /// <summary>
        /// One is integer 0; the digit is only in the string.
        /// </summary>
        [EnumMember(Value = "1")]
        One,
        [EnumMember(Value = "2")]
        Two,
    }
    #pragma warning restore CS1591
}
