namespace RenriVel;

/// <summary>
/// The optional parts of the program that an edition turns on or off (see
/// <see cref="AssemblyConfiguration.Feature"/>).
/// </summary>
public enum Feature
{
    HelpDesk,
    Diagnostics,
    Development,
    Encryption,
    CloudStorage,
    Backup,
    Stats,
    Import,
}
