using System.Text;

namespace RenriVel.Mail;

/// <summary>
/// One byte is one character and back (ISO 8859-1 mapping of all 256 byte values), so 8-bit mail
/// data passes through a text reader or writer unchanged. Characters above U+00FF become '?'.
/// </summary>
public class Trivial8BitEncoding : Encoding
{
    public override bool IsSingleByte => true;

    public override int GetByteCount(char[] chars, int index, int count) => count;

    public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
    {
        for (int i = 0; i < charCount; i++)
        {
            char c = chars[charIndex + i];
            bytes[byteIndex + i] = c <= '\u00ff' ? (byte)c : (byte)'?';
        }

        return charCount;
    }

    public override int GetCharCount(byte[] bytes, int index, int count) => count;

    public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
    {
        for (int i = 0; i < byteCount; i++)
            chars[charIndex + i] = (char)bytes[byteIndex + i];

        return byteCount;
    }

    public override int GetMaxByteCount(int charCount) => charCount;

    public override int GetMaxCharCount(int byteCount) => byteCount;
}
