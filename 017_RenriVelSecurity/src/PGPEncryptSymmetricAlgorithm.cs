namespace RenriVel.Security;

/// <summary>
/// Gets the PGP Encrypt Symmetric Algorithm.
/// </summary>
public enum PGPEncryptSymmetricAlgorithm
{
    /// <summary>
    /// AES 256 Encrypt Symmetric Algorithm.
    /// </summary>
    Aes256 = 0,

    /// <summary>
    /// Camellia 256 Encrypt Symmetric Algorithm.
    /// </summary>
    Camellia256 = 1,

    /// <summary>
    /// Twofish Encrypt Symmetric Algorithm.
    /// </summary>
    Twofish = 2,

    /// <summary>
    /// AES 192 Encrypt Symmetric Algorithm.
    /// </summary>
    Aes192 = -1,

    /// <summary>
    /// Camellia 192 Encrypt Symmetric Algorithm.
    /// </summary>
    Camellia192 = -2,

    /// <summary>
    /// Triple des Encrypt Symmetric Algorithm.
    /// </summary>
    TripleDes = -3,
    
    /// <summary>
    /// AES 128 Encrypt Symmetric Algorithm.
    /// </summary>
    Aes128 = -4,
    
    /// <summary>
    /// Camellia 128 Encrypt Symmetric Algorithm.
    /// </summary>
    Camellia128 = -5,

    /// <summary>
    /// Cast5 Encrypt Symmetric Algorithm.
    /// </summary>
    Cast5 = -6,

    /// <summary>
    /// Blowfish Encrypt Symmetric Algorithm.
    /// </summary>
    Blowfish = -7
}
