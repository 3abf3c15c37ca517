/*
 * Stores character secrets in JSON as strings encrypted by the master password manager, and turns
 * them back into secrets on read.
 */
using System.Buffers;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Security;

namespace RenriVel.Json;

public class JsonSecretConverter : JsonConverter<Secret<char>>
{
    private readonly IMasterPasswordManager? masterPasswordManager;

    public JsonSecretConverter()
    {

    }

    public JsonSecretConverter(IMasterPasswordManager masterPasswordManager)
    {
        this.masterPasswordManager = masterPasswordManager;
    }

    public override Secret<char> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // A non-string token, such as null, or an empty string reads as no secret instead of
        // throwing.
        if (reader.TokenType != JsonTokenType.String)
        {
            return Sensitive.None;
        }

        var value = reader.GetString();

        if (string.IsNullOrEmpty(value))
        {
            return Sensitive.None;
        }

        try
        {
            return Sensitive.From(masterPasswordManager.Decrypt(value));
        }
        catch
        {
            // return nothing if the credential can't be decrypted. This
            // can, for example, happen if the user runs RenriVel using
            // a different Windows account.
            return Sensitive.None;
        }
    }

    public override void Write(Utf8JsonWriter writer, Secret<char> value, JsonSerializerOptions options)
    {
        // The secret is revealed only to pass it to Encrypt. The written string is the encrypted
        // form.
        writer.WriteStringValue(masterPasswordManager.Encrypt(value.Reveal()));
    }
}
