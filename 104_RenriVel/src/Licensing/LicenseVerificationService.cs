/*
 * Checks license strings by picking a decoding routine that matches the string's format. The
 * one-argument overload works out the format and calls the two-argument overload, which passes the
 * string to a DecryptAndVerify built from branding key material.
 */
using System;
using Licensing.Encryption;
using RenriVel;

namespace RenriVel.Licensing;

internal static class LicenseVerificationService
{
    public static bool TryDecodeAndVerifyLicense(string inputString, out string? decryptedText)
    {
        // Only a string detected as ThreeOctal goes to the V2 routine. A detected Base64 string,
        // or one whose format can't be detected, falls through to the TwoOctal routine.
        if (LicenseFormatDetector.TryDetect(inputString, out LicenseFormatVersion formatVersion) &&
            formatVersion == LicenseFormatVersion.ThreeOctal)
        {
            return TryDecodeAndVerifyLicense(inputString, LicenseFormatVersion.ThreeOctal, out decryptedText);
        }

        return TryDecodeAndVerifyLicense(inputString, LicenseFormatVersion.TwoOctal, out decryptedText);
    }

    public static bool TryDecodeAndVerifyLicense(string inputString, LicenseFormatVersion formatVersion, out string? decryptedText)
    {
        // Disposed when the method returns.
        using var decryptAndVerify = new DecryptAndVerify(BrandingUtils.ServerPublicKey, BrandingUtils.ClientPrivateKey, BrandingUtils.LicensingServerEcdsaPublicKey);
        // Any format value outside the three listed cases throws ArgumentException.
        bool isValidLicense = formatVersion switch
        {
            LicenseFormatVersion.Base64 => decryptAndVerify.DecryptAndVerifyString(inputString, out decryptedText),
            LicenseFormatVersion.TwoOctal => decryptAndVerify.DecryptAndVerifyStringV1(inputString, out decryptedText),
            LicenseFormatVersion.ThreeOctal => decryptAndVerify.DecodeAndVerifyStringV2(inputString, out decryptedText),
            _ => throw new ArgumentException("Invalid license format version"),
        };

        return isValidLicense;
    }
}
