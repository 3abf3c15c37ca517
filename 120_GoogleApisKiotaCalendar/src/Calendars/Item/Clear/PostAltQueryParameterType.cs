/*
 * Declares a single-member enum and disables obsolete-member warning CS0618 until restored.
 */
#pragma warning disable CS0618
using System.Runtime.Serialization;
using System.CodeDom.Compiler;
namespace Google.Apis.Kiota.Calendar.Calendars.Item.Clear {
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum PostAltQueryParameterType
    {
        /// <summary>
        /// As value 0, Json is the default here; EnumMember makes its wire text "json".
        /// </summary>
        [EnumMember(Value = "json")]
        Json,
    }
}
#pragma warning restore CS0618
