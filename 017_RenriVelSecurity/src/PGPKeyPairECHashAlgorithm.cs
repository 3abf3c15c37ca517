namespace RenriVel.Security;

/// <summary>
/// Gets the PGP Hash Algorithm.
/// </summary>
public enum PGPKeyPairECHashAlgorithm
{
    /// <summary>
    /// SHA256 Algorithm.
    /// </summary>
    SHA256 = 0,

    /// <summary>
    /// SHA384 Algorithm.
    /// </summary>
    SHA384 = 1,

    /// <summary>
    /// SHA512 Algorithm.
    /// </summary>
    SHA512 = 2,
}
