/*
 * Names the TEXT_PLAIN and TEXT_HTML content types, plus an unspecified default, each bound by
 * EnumMember to its serialized string.
 */
using System.Runtime.Serialization;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>The content type of the biography.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum Biography_contentType
    {
        /// <summary>
        /// Value 0, the default when nothing was set.
        /// </summary>
        [EnumMember(Value = "CONTENT_TYPE_UNSPECIFIED")]
        CONTENT_TYPE_UNSPECIFIED,
        [EnumMember(Value = "TEXT_PLAIN")]
#pragma warning disable CS1591
        TEXT_PLAIN,
        [EnumMember(Value = "TEXT_HTML")]
        TEXT_HTML,
#pragma warning restore CS1591
    }
}
