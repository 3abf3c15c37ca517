/*
 * Rates RSA key sizes: 1024 bits gives false, 2048 bits gives true, and every other size gives
 * null, meaning no rating.
 */
using System;

namespace RenriVel.Security;

public static class PGPKeyPairRSAStrengthExtensions
{
    public static bool? IsRecommended(this PGPKeyPairRSAStrength strength)
    {
        return strength switch
        {
            PGPKeyPairRSAStrength.Bits_1024 => false, // Obsolete
            PGPKeyPairRSAStrength.Bits_2048 => true,
            _ => null
        };
    }
}
