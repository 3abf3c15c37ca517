using System.Text;

namespace RenriVel.Imap.Base;

/// <summary>
/// The modified UTF-7 of IMAP mailbox names (RFC 3501, 5.1.3): printable ASCII stands for itself
/// ("&amp;" as "&amp;-"), any other run of characters goes as "&amp;" + base64 of its UTF-16 (with ','
/// for '/', no padding) + "-". Like WTF-8, it takes any UTF-16, lone surrogates included, and a
/// name that is not well-formed decodes to its raw text instead of failing.
/// </summary>
public sealed class WTF7Encoding : Encoding
{
    public static WTF7Encoding Instance { get; } = new();

    public override int GetByteCount(char[] chars, int index, int count) => Encode(new string(chars, index, count)).Length;

    public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
    {
        string encoded = Encode(new string(chars, charIndex, charCount));
        for (int i = 0; i < encoded.Length; i++)
            bytes[byteIndex + i] = (byte)encoded[i];
        return encoded.Length;
    }

    public override int GetCharCount(byte[] bytes, int index, int count) => Decode(bytes, index, count).Length;

    public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
    {
        string decoded = Decode(bytes, byteIndex, byteCount);
        decoded.CopyTo(0, chars, charIndex, decoded.Length);
        return decoded.Length;
    }

    // Each char needs at most "&" + 3 base64 chars + "-".
    public override int GetMaxByteCount(int charCount) => charCount * 5 + 2;

    public override int GetMaxCharCount(int byteCount) => byteCount;

    private static bool IsDirect(char c) => c >= '\u0020' && c <= '\u007e';

    private static string Encode(string text)
    {
        var builder = new StringBuilder(text.Length);
        int i = 0;
        while (i < text.Length)
        {
            char c = text[i];
            if (IsDirect(c))
            {
                builder.Append(c == '&' ? "&-" : c.ToString());
                i++;
                continue;
            }

            int start = i;
            while (i < text.Length && !IsDirect(text[i]))
                i++;

            var utf16 = new byte[(i - start) * 2];
            for (int j = start; j < i; j++)
            {
                utf16[(j - start) * 2] = (byte)(text[j] >> 8);
                utf16[(j - start) * 2 + 1] = (byte)text[j];
            }

            builder.Append('&').Append(System.Convert.ToBase64String(utf16).TrimEnd('=').Replace('/', ',')).Append('-');
        }

        return builder.ToString();
    }

    private static string Decode(byte[] bytes, int index, int count)
    {
        var builder = new StringBuilder(count);
        int end = index + count;
        int i = index;
        while (i < end)
        {
            char c = (char)bytes[i];
            if (c != '&')
            {
                builder.Append(c);
                i++;
                continue;
            }

            int close = Array.IndexOf(bytes, (byte)'-', i + 1, end - i - 1);
            if (close < 0)
            {
                // No closing '-': the rest is taken as it is.
                for (; i < end; i++)
                    builder.Append((char)bytes[i]);
                break;
            }

            if (close == i + 1)
            {
                builder.Append('&');
                i = close + 1;
                continue;
            }

            string base64 = Encoding.ASCII.GetString(bytes, i + 1, close - i - 1).Replace(',', '/');
            base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
            try
            {
                byte[] utf16 = System.Convert.FromBase64String(base64);
                for (int j = 0; j + 1 < utf16.Length; j += 2)
                    builder.Append((char)((utf16[j] << 8) | utf16[j + 1]));
            }
            catch (FormatException)
            {
                builder.Append(Encoding.ASCII.GetString(bytes, i, close - i + 1));
            }

            i = close + 1;
        }

        return builder.ToString();
    }
}
