using RenriVel.Accounts;
using RenriVel.Mail;

using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel;

public interface IAccountJsonSerializerContext : IJsonTypeInfoResolver
{
    /// <summary>
    /// Gets the type information for serializing a specific account configuration.
    /// </summary>
    JsonTypeInfo GetAccountTypeInfo(
        string typeName,
        JsonSerializerOptions options);

    /// <summary>
    /// Deserializes an account configuration payload from JSON.
    /// </summary>
    object? DeserializeAccountConfiguration(
        string typeName,
        ref Utf8JsonReader reader,
        JsonSerializerOptions options);
}
