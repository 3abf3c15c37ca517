using System.Runtime.Serialization;
using System;
namespace Google.Apis.Kiota.People.Models {
    /// <summary>**Output only.** The type of the person object. Only populated for persons who are of type [`PERSON`](#PersonMetadata.ObjectType.enum.PERSON)<br/>*Deprecated*: Use `ProfileMetadata.objectType` instead.</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    [Obsolete("")]
    public enum PersonMetadata_objectType
    {
        /// <summary>
        /// The whole enum is marked Obsolete, so every use raises warning CS0618. Other files in
        /// this library suppress that warning around such uses.
        /// </summary>
        [EnumMember(Value = "OBJECT_TYPE_UNSPECIFIED")]
        OBJECT_TYPE_UNSPECIFIED,
        [EnumMember(Value = "PERSON")]
#pragma warning disable CS1591
        PERSON,
        [EnumMember(Value = "PAGE")]
        PAGE,
#pragma warning restore CS1591
    }
}
