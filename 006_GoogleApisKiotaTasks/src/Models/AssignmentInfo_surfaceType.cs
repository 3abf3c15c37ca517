#pragma warning disable CS0618
using Google.Apis.Kiota;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
namespace Google.Apis.Kiota.Tasks.Models {
    [GeneratedCode("Kiota", "1.0.0")]
    public enum AssignmentInfo_surfaceType
    {
        [EnumMember(Value = "CONTEXT_TYPE_UNSPECIFIED")]
        CONTEXT_TYPE_UNSPECIFIED,
        [EnumMember(Value = "GMAIL")]
        GMAIL,
        [EnumMember(Value = "DOCUMENT")]
        DOCUMENT,
        [EnumMember(Value = "SPACE")]
        SPACE,
    }
}
#pragma warning restore CS0618
