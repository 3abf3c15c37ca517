namespace RenriVel;

/// <summary>
/// Assembly configuration.
/// </summary>
public partial class AssemblyConfiguration
{
    /// <summary>
    /// Gets the assembly edition.
    /// </summary>
    public static string Edition => "Interop";

    /// <summary>
    /// Gets true if the specified features is enabled, otherwise false.
    /// </summary>
    public static bool Feature(Feature feature)
        => feature switch
        {
            RenriVel.Feature.HelpDesk => false,
            RenriVel.Feature.Diagnostics => false,
            RenriVel.Feature.Development => false,
            RenriVel.Feature.Encryption => true,
            RenriVel.Feature.CloudStorage => false,
            RenriVel.Feature.Backup => false,
            RenriVel.Feature.Stats => false,
            RenriVel.Feature.Import => false,
            _ => true
        };
}
