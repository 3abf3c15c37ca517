namespace RenriVel.Security;

/// <summary>
/// Gets the PGP RSA Key Strength.
/// </summary>
public enum PGPKeyPairRSAStrength
{
    /// <summary>
    /// 1024 bits asymmetric key.
    /// </summary>
    Bits_1024 = 1024,

    /// <summary>
    /// 2048 bits asymmetric key.
    /// </summary>
    Bits_2048 = 2048,

    /// <summary>
    /// 4096 bits asymmetric key.
    /// </summary>
    Bits_4096 = 4096
}
