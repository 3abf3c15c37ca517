using System.Runtime.Serialization;
namespace Google.Apis.Kiota.People.V1.PeopleCreateContact
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Kiota", "1.0.0")]
    public enum PostXgafvQueryParameterType
    {
        [EnumMember(Value = "1")]
        One,
        [EnumMember(Value = "2")]
        Two,
    }
}
