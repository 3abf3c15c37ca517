/*
 * Reads and writes signature positions as enum names, mapping any value that cannot be read to
 * BeforeQuotedText.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Accounts.Mail;

namespace RenriVel.Json;

public class JsonSignaturePositionConverter : JsonConverter<SignaturePosition>
{
    /// <summary>
    /// Built lazily on first use from the options of that call, then reused afterwards.
    /// </summary>
    private JsonConverter<SignaturePosition> _converter;

    public override SignaturePosition Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (_converter == null)
        {
            _converter = (JsonConverter<SignaturePosition>)new JsonStringEnumConverter<SignaturePosition>().CreateConverter(typeof(SignaturePosition), options);
        }

        try
        {
            return _converter.Read(ref reader, typeToConvert, options);
        }
        catch
        {
            // An unrecognized name or an unexpected token yields this position instead of failing
            // the enclosing read.
            return SignaturePosition.BeforeQuotedText;
        }
    }

    public override void Write(Utf8JsonWriter writer, SignaturePosition value, JsonSerializerOptions options)
    {
        if (_converter == null)
        {
            _converter = (JsonConverter<SignaturePosition>)new JsonStringEnumConverter<SignaturePosition>().CreateConverter(typeof(SignaturePosition), options);
        }

        _converter.Write(writer, value, options);
    }
}
