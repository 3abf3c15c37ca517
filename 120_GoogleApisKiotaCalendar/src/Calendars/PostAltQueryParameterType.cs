/*
 * Defines a single-member enum, with CS0618 obsolete warnings muted for the file.
 */
#pragma warning disable CS0618
using System.Runtime.Serialization;
using System.CodeDom.Compiler;
namespace Google.Apis.Kiota.Calendar.Calendars {
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum PostAltQueryParameterType
    {
        /// <summary>
        /// Json, value 0 and the default, serializes through EnumMember as "json".
        /// </summary>
        [EnumMember(Value = "json")]
        Json,
    }
}
#pragma warning restore CS0618
