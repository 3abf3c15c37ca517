using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Mail.Json
{
    /// <summary>
    /// JsonConverter specialized for converting MailAddress to and from JSON.
    /// </summary>
    public class MailAddressJsonConverter : JsonConverter<MailAddress>
    {
        /// <summary>
        /// Reads a JSON string and converts it to a MailAddress object.
        /// </summary>
        /// <param name="reader">The Utf8JsonReader to read from.</param>
        /// <param name="typeToConvert">The type to convert to.</param>
        /// <param name="options">Serializer options.</param>
        /// <returns>A new MailAddress instance or Invalid if parsing fails.</returns>
        /// <exception cref="InvalidOperationException">Thrown if typeToConvert is not MailAddress.</exception>
        /// <exception cref="JsonException">Thrown if the JSON token is not a string.</exception>
        public override MailAddress Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // The guard rejects any requested type other than MailAddress itself, so this
            // converter cannot be reused for a derived or wrapping type.
            if (typeToConvert != typeof(MailAddress))
                throw new InvalidOperationException($"{nameof(MailAddressJsonConverter)} is unable to read {typeToConvert}.");

            // A JSON null or number fails here with a JsonException, so only string tokens ever
            // reach parsing.
            if (reader.TokenType != JsonTokenType.String)
                throw new JsonException();

            // Unparsable text yields MailAddress.Invalid instead of throwing, so one bad address
            // does not abort the surrounding deserialization.
            return MailAddress.TryCreateFromDisplay(reader.GetString() ?? string.Empty, out MailAddress mailAddress)
                ? mailAddress
                : MailAddress.Invalid;
        }

        /// <summary>
        /// Writes a MailAddress object to JSON as a string.
        /// </summary>
        /// <param name="writer">The Utf8JsonWriter to write to.</param>
        /// <param name="value">The MailAddress value to write.</param>
        /// <param name="options">Serializer options.</param>
        public override void Write(Utf8JsonWriter writer, MailAddress value, JsonSerializerOptions options) => writer.WriteStringValue(value.ToString());
    }
}
