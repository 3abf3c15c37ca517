namespace RenriVel.Security;

/// <summary>
/// Gets the PGP Encrypt Algorithm.
/// </summary>
public enum PGPKeyPairRSAEncryptionAlgorithm
{
    /// <summary>
    /// AES 128 Algorithm.
    /// </summary>
    Aes128 = 0,

    /// <summary>
    /// AES 192 Algorithm.
    /// </summary>
    Aes192 = 1,

    /// <summary>
    /// AES 256 Algorithm.
    /// </summary>
    Aes256 = 2
}
