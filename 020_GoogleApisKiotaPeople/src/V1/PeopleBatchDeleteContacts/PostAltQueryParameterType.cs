/*
 * Alt values for batch contact deletion, each serialized as the lowercase string json, media or
 * proto given in its EnumMember.
 */
using System.Runtime.Serialization;
namespace Google.Apis.Kiota.People.V1.PeopleBatchDeleteContacts {
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    #pragma warning disable CS1591
    public enum PostAltQueryParameterType
    {
        /// <summary>
        /// Json comes first, so it is 0 and the default.
        /// </summary>
        [EnumMember(Value = "json")]
        Json,
        [EnumMember(Value = "media")]
        Media,
        [EnumMember(Value = "proto")]
        Proto,
    }
    #pragma warning restore CS1591
}
