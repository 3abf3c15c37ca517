namespace RenriVel.Security;

/// <summary>
/// Gets the PGP Sign Hash Algorithm.
/// </summary>
public enum PGPSignHashAlgorithm
{
    /// <summary>
    /// SHA 1 Algorithm.
    /// </summary>
    SHA1 = 0,

    /// <summary>
    /// SHA256 Algorithm.
    /// </summary>
    SHA256 = 1,

    /// <summary>
    /// SHA384 Algorithm.
    /// </summary>
    SHA384 = 2,

    /// <summary>
    /// SHA512 Algorithm.
    /// </summary>
    SHA512 = 3,
}
