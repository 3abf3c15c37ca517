/*
 * Declares an enum with one member and silences CS0618 obsolete warnings for the file.
 */
#pragma warning disable CS0618
using System.Runtime.Serialization;
using System.CodeDom.Compiler;
namespace Google.Apis.Kiota.Calendar.Calendars.Item.Acl.Item {
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum PatchAltQueryParameterType
    {
        /// <summary>
        /// Json equals 0, the default; EnumMember gives its serialized text as lowercase "json".
        /// </summary>
        [EnumMember(Value = "json")]
        Json,
    }
}
#pragma warning restore CS0618
