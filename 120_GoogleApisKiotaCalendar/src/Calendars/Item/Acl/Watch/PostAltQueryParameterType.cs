/*
 * Defines an enum holding one member, with CS0618 obsolete warnings muted for the file.
 */
#pragma warning disable CS0618
using System.Runtime.Serialization;
using System.CodeDom.Compiler;
namespace Google.Apis.Kiota.Calendar.Calendars.Item.Acl.Watch {
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum PostAltQueryParameterType
    {
        /// <summary>
        /// Json, the sole member, is 0 and therefore the default; its EnumMember text is "json".
        /// </summary>
        [EnumMember(Value = "json")]
        Json,
    }
}
#pragma warning restore CS0618
