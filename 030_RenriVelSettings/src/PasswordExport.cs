namespace RenriVel.Settings;

/// <summary>
/// Persisted values follow declaration order: No=0, EncryptedByCustomPassword=1, Plain=2.
/// </summary>
public enum PasswordExport
{
    /// <summary>
    /// No
    /// </summary>
    No,

    /// <summary>
    /// Encrypted By Custom Password
    /// </summary>
    EncryptedByCustomPassword,

    /// <summary>
    /// Plain
    /// </summary>
    Plain
}
