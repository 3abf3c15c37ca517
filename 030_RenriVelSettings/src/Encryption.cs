/*
 * Defines two encryption modes with explicit int values.
 */
namespace RenriVel.Settings;

public enum Encryption : int
{
    /// <summary>
    /// Zero makes this the default(Encryption) value.
    /// </summary>
    EncryptedByCustomPassword = 0,
    Plain = 1
}
