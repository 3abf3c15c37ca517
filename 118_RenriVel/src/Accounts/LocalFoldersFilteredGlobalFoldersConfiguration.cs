using System;
using System.ComponentModel;
using RenriVel.Settings;
using RenriVel.Storage.Data;

namespace RenriVel.Accounts
{
    /// <summary>
    /// Provides Local Folders as an optional source for aggregated Filtered global folders session.
    /// </summary>
    internal sealed class LocalFoldersFilteredGlobalFoldersConfiguration : AccountConfiguration, IAccountConfigurationWithFilteredGlobalFolders
    {
        private readonly Settings.Settings appSettings;

        /// <summary>
        /// Starts at true to match the DefaultValue attribute. When the stored setting is also
        /// true, the constructor's assignment is a no-op.
        /// </summary>
        private bool includeInFilteredGlobalFolders = true;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="LocalFoldersFilteredGlobalFoldersConfiguration"/> class.
        /// </summary>
        public LocalFoldersFilteredGlobalFoldersConfiguration(Settings.Settings settings)
            : base("Local Folders", CredentialsConfiguration.None, true, 0)
        {
            this.appSettings = settings;
            ConfigurationUID = "Local Folders";
            // The setter runs before PropertyChanged is subscribed on the next line, so loading
            // the stored value never writes it back to the settings. Swapping these two lines
            // would trigger a redundant settings write during construction.
            IncludeInFilteredGlobalFolders = settings.IncludeLocalFoldersInFilteredGlobalFolders;
            PropertyChanged += LocalFoldersFilteredGlobalFoldersConfiguration_PropertyChanged;
        }

        /// <summary>
        /// Gets the type of the account.
        /// </summary>
        public override AccountType AccountType => AccountType.Mail;

        /// <summary>
        /// Gets the protocol name.
        /// </summary>
        public override string ProtocolName => string.Empty;

        /// <summary>
        /// Gets or sets whether Local Folders should be included in Filtered global folders.
        /// </summary>
        [DefaultValue(true)]
        public bool IncludeInFilteredGlobalFolders
        {
            get => includeInFilteredGlobalFolders;
            set
            {
                // Returning early on an unchanged value keeps PropertyChanged, and with it the
                // settings write, from firing when nothing changed.
                if (includeInFilteredGlobalFolders == value)
                {
                    return;
                }

                includeInFilteredGlobalFolders = value;
                OnPropertyChanged(nameof(IncludeInFilteredGlobalFolders));
            }
        }

        /// <summary>
        /// Creates a new account using the current account configuration.
        /// </summary>
        /// <param name="localDataStore">The data store to use.</param>
        /// <param name="roamingDataStore">The roaming data store to use.</param>
        /// <param name="bindingAccount">The binding account to use.</param>
        /// <param name="interactionController">The interaction controller to use.</param>
        /// <returns>The new account.</returns>
        public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount? bindingAccount, IInteractionController interactionController)
        {
            // This configuration only carries the Local Folders inclusion flag, so it never
            // produces an account. Callers must not treat it as an account factory.
            throw new NotSupportedException("Local Folders filtered global folders inclusion configuration cannot create accounts.");
        }

        private void LocalFoldersFilteredGlobalFoldersConfiguration_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IncludeInFilteredGlobalFolders))
            {
                return;
            }

            // This is the only path that persists the flag. Any change made through the property
            // is therefore saved to the application settings immediately.
            this.appSettings.IncludeLocalFoldersInFilteredGlobalFolders = IncludeInFilteredGlobalFolders;
        }
    }
}
