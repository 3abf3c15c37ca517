/*
 * Names the three choices for resolving a proposal, each serialized through EnumMember with text
 * equal to its member name; an unset value is ACTION_UNSPECIFIED.
 */
namespace Google.Apis.Kiota.Drive.Models
{
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum ResolveAccessProposalRequest_action
    {
        [global::System.Runtime.Serialization.EnumMember(Value = "ACTION_UNSPECIFIED")]
        ACTION_UNSPECIFIED,
        [global::System.Runtime.Serialization.EnumMember(Value = "ACCEPT")]
        ACCEPT,
        [global::System.Runtime.Serialization.EnumMember(Value = "DENY")]
        DENY,
    }
}
