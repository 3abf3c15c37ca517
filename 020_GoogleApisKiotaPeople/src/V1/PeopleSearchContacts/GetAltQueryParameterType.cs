using System.Runtime.Serialization;
namespace Google.Apis.Kiota.People.V1.PeopleSearchContacts
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum GetAltQueryParameterType
    {
        [EnumMember(Value = "json")]
        Json,
        [EnumMember(Value = "media")]
        Media,
        [EnumMember(Value = "proto")]
        Proto,
    }
}
