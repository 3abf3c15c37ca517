namespace RenriVel.Settings
{
    using RenriVel.Security;

    /// <summary>
    /// Represents settings related to safety of application
    /// </summary>
    public partial interface ISecuritySettingsReader
    {
        /// <summary>
        /// Gets a policy about how the PGP passphrase should be stored
        /// </summary>
        PassphraseStoragePolicy PGPPassphraseRemember { get; }

        /// <summary>
        /// Gets or sets whether biometrics are required to access passwords
        /// </summary>
        bool BiometricsRequiredForPasswordsAccess { get; set; }

        /// <summary>
        /// Gets a policy about how the chat end-to-end passphrase should be stored
        /// </summary>
        PassphraseStoragePolicy ChatEndToEndPassphraseRemember { get; }
    }
}
