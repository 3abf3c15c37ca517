/*
 * Defines the enum types for two query options, response data format and error format, in each
 * request-path namespace, so same-named types stay distinct per namespace. Each member's
 * EnumMember attribute gives the string form it maps to, which is separate from the member's
 * implicit integer value. Warning CS0618, about use of obsolete members, is disabled here and
 * restored after the last namespace.
 */
#pragma warning disable CS0618
using Microsoft.Kiota.Abstractions.Serialization;
using System.CodeDom.Compiler;
namespace Google.Apis.Kiota.Drive.About {
    /// <summary>
    /// Data format for the response.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum GetAltQueryParameterType {
        /// <summary>
        /// Json is implicitly 0, Media 1 and Proto 2. The string form comes from the EnumMember
        /// Value, so renaming a member keeps its text but reordering members changes their
        /// integers.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
    /// <summary>
    /// V1 error format.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum GetXgafvQueryParameterType {
        /// <summary>
        /// The Value strings do not match the integers: One is 0 but maps to "1", and Two is 1 but
        /// maps to "2". Casting the integer 2 to this type therefore gives an undefined value, not
        /// Two.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
namespace Google.Apis.Kiota.Drive.Apps {
    /// <summary>
    /// Data format for the response.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum GetAltQueryParameterType {
        /// <summary>
        /// This type has the same name as the About enum but is separate, so a value of one cannot
        /// be assigned to the other without a cast.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
    /// <summary>
    /// V1 error format.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum GetXgafvQueryParameterType {
        /// <summary>
        /// The same One to "1" and Two to "2" mapping is repeated here, so a change to the strings
        /// must be made in every namespace to stay consistent.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
namespace Google.Apis.Kiota.Drive.Apps.Item {
    /// <summary>
    /// Data format for the response.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum GetAltQueryParameterType {
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
    /// <summary>
    /// V1 error format.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum GetXgafvQueryParameterType {
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
namespace Google.Apis.Kiota.Drive.Changes {
    /// <summary>
    /// Data format for the response.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum GetAltQueryParameterType {
        /// <summary>
        /// Declaring the enum again in Changes keeps this namespace's request code independent of
        /// the others' types.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
    /// <summary>
    /// V1 error format.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum GetXgafvQueryParameterType {
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
namespace Google.Apis.Kiota.Drive.Changes.StartPageToken {
    /// <summary>
    /// Data format for the response.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum GetAltQueryParameterType {
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
    /// <summary>
    /// V1 error format.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum GetXgafvQueryParameterType {
        [global::System.Runtime.Serialization.EnumMember(Value = "1")]
        One,
        [global::System.Runtime.Serialization.EnumMember(Value = "2")]
        Two,
    }
}
namespace Google.Apis.Kiota.Drive.Changes.Watch {
    /// <summary>
    /// Data format for the response.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Kiota", "1.0.0")]
    public enum PostAltQueryParameterType {
        /// <summary>
        /// The Watch namespace declares only this Post-prefixed data-format enum and no
        /// error-format enum, unlike the Get-prefixed pairs above.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "json")]
        Json,
        [global::System.Runtime.Serialization.EnumMember(Value = "media")]
        Media,
        /// <summary>
        /// As the third member, Proto has the implicit value 2 and the string "proto".
        /// </summary>
        [global::System.Runtime.Serialization.EnumMember(Value = "proto")]
        Proto,
    }
}
#pragma warning restore CS0618
