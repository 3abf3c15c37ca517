/*
 * Wraps a mail message identifier, which may be null, and creates, parses, encodes and compares
 * it. New ids join "em", a fresh GUID and a domain. That domain is either the sender's IdnHost or
 * a random hex domain chosen once per process by the static constructor. TryParse reads header
 * text through HeaderParser, and FromEncodedString falls back to a null-Id instance when parsing
 * fails. Equality and hashing both ignore case ordinally, so they agree with each other.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
namespace RenriVel.Mail;

using System;

public class MessageId : IEquatable<MessageId>
{
    private static readonly string clientDomain;

    public string? Id { get; private init; }

    static MessageId()
    {
        // Generate a random domain upon startup
        var bytes = new byte[4];
        RandomNumberGenerator.Fill(bytes);
        // Four random bytes become eight lowercase hex digits, e.g. 0x0a,0xff,0x01,0x20 gives
        // "0aff0120.com", shared by every GenerateNewId call in the process.
        clientDomain = $"{bytes[0]:x2}{bytes[1]:x2}{bytes[2]:x2}{bytes[3]:x2}.com";
    }

    public static string GenerateNewId()
    {
        return $"em{Guid.NewGuid()}@{clientDomain}";
    }

    /// <summary>
    /// The cast to string selects the string constructor over the MailAddress one; Id is then
    /// overwritten through its init accessor.
    /// </summary>
    public static MessageId Random => new MessageId(null as string) { Id = GenerateNewId() };

    public MessageId(MailAddress sender)
    {
        Id = $"em{Guid.NewGuid()}@{sender.IdnHost}";
    }

    public MessageId(string? rawMessageId)
    {
        Id = rawMessageId;
    }
    public static bool TryParse(string encoded, out MessageId messageId)
    {
        messageId = new MessageId(null as string);
    
        // Empty input or "<>" counts as success and leaves a null Id.
        if (string.IsNullOrEmpty(encoded) || encoded == "<>")
            return true;

        var parser = new HeaderParser(encoded.AsSpan());
        try
        {
            parser.SkipCommentAndWhitespace();
        
            string text;
            if (parser.NextCharacter() == '<')
            {
                parser.ReadCharacter();
                text = parser.ReadWord(strict: true);

                int next;
                // Colon-separated words inside the brackets are rejoined with ':'; the character
                // that ends the loop has already been consumed before the '@' check.
                while ((next = parser.ReadCharacter()) == ':')
                {
                    text += ":" + parser.ReadWord(strict: true);
                }

                if (next == '@')
                {
                    text += "@" + parser.ReadAddressSpecDomain();
                }
            }
            else if (parser.NextCharacter() == '"')
            {
                text = parser.ReadPhrase();
            }
            else
            {
                // Text not starting with '<' or '"' is kept as-is after trimming.
                text = encoded.Trim();
            }

            messageId = new MessageId(text);
        }
        catch (FormatException)
        {
            // Only FormatException becomes false; any other exception propagates.
            return false;
        }

        return true;
    }
    
    public static MessageId FromEncodedString(string encoded)
    {
        if (TryParse(encoded, out var id))
            return id;
        // A failed parse yields a null-Id instance instead of throwing.
        return new MessageId((string)null);
    }
    
    public static implicit operator string?(MessageId? messageId)
    {
        return messageId.Id;
    }

    public string? ToEncodedString()
    {
        if (this.Id != null)
            return "<" + this.Id + ">";
        return null;
    }

    public override string ToString()
    {
        return this.Id ?? string.Empty;
    }

    private static string RemoveDiacritics(string input)
    {
        // Normalize the string to decompose diacritics
        var normalized = input.Normalize(System.Text.NormalizationForm.FormD);
        var builder = new System.Text.StringBuilder(normalized.Length);

        foreach (var c in normalized)
        {
            // Check if the character is a combined diacritic character (e.g., o followed by combining diaeresis)
            if (!(c >= 0x0300 && c <= 0x036F) && // Diacritical Marks
                !(c >= 0x1DC0 && c <= 0x1DFF) && // Combining Diacritical Marks Supplement
                !(c >= 0x20D0 && c <= 0x20FF))   // Combining Diacritical Marks for Symbols
            {
                builder.Append(char.ToLowerInvariant(c));
            }
        }

        return builder.ToString();
    }
    public override bool Equals(object? obj)
    {
        return this.Equals(obj as MessageId);
    }

    public bool Equals([NotNullWhen(true)] MessageId? other)
    {
        if (other == null)
            return false;

        if (other.Id == null)
            return this.Id == null;

        // Ordinal case-insensitive comparison matches the comparer in GetHashCode, so equal ids
        // hash alike.
        return other.Id.Equals(this.Id, StringComparison.OrdinalIgnoreCase);
    }

    public override int GetHashCode()
    {
        return Id is null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Id);
    }
}
