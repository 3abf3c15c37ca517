using System;

namespace Licensing.Encryption;

/// <summary>The layouts a licence text comes in.</summary>
public enum LicenseFormatVersion
{
    /// <summary>One Base64 text of the RSA-encrypted licence (DecryptAndVerifyString).</summary>
    Base64,

    /// <summary>Base64 chunks, one per RSA block, each with its own padding (DecryptAndVerifyStringV1).</summary>
    TwoOctal,

    /// <summary>The signed (not encrypted) layout checked with the server's ECDSA key (DecodeAndVerifyStringV2).</summary>
    ThreeOctal
}

/// <summary>
/// Tells the layout of a licence text from its characters. Only the two Base64 layouts are known
/// here; a text that is not Base64 is not detected, so it never counts as the ECDSA-signed layout.
/// </summary>
public static class LicenseFormatDetector
{
    public static bool TryDetect(string input, out LicenseFormatVersion formatVersion)
    {
        formatVersion = LicenseFormatVersion.Base64;
        if (string.IsNullOrEmpty(input))
        {
            return false;
        }

        int firstPadding = -1;
        for (int index = 0; index < input.Length; index++)
        {
            char c = input[index];
            bool isBase64 = (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '+' || c == '/';
            if (c == '=')
            {
                if (firstPadding < 0)
                {
                    firstPadding = index;
                }
            }
            else if (!isBase64)
            {
                return false;
            }
        }

        // Padding followed by more text means several padded chunks were joined.
        formatVersion = firstPadding >= 0 && input.TrimEnd('=').Length > firstPadding
            ? LicenseFormatVersion.TwoOctal
            : LicenseFormatVersion.Base64;
        return true;
    }
}
