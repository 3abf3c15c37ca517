/*
 * Gathers the cloud storage account configurations found for locally installed provider clients
 * into one list. The constructor only passes its dependencies to the base class. The discovery
 * method then reads the inherited settings and master password manager. Providers are queried in a
 * fixed order, so the results are grouped by provider in that order, and each group keeps the
 * order its provider yields.
 */
using RenriVel.Accounts;
using RenriVel.Protocols.CloudStorage.DropBox;
using RenriVel.Protocols.CloudStorage.GoogleDrive;
using RenriVel.Protocols.CloudStorage.IceWarp;
using RenriVel.Protocols.CloudStorage.LeitzCloud;
using RenriVel.Protocols.CloudStorage.NextCloud;
using RenriVel.Protocols.CloudStorage.OneDrive;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Protocols.CloudStorage.VBoxxCloud;
using RenriVel.Storage.Data;
using RenriVel.Settings;
using System.Collections.Generic;
using RenriVel.Security;

namespace RenriVel.Protocols.CloudStorage.CloudStorageManager;

public class DesktopCloudStorageManager : CloudStorageManagerBase
{
    public DesktopCloudStorageManager(
        IInteractionController interactionController,
        DataStore dataStore,
        IMasterPasswordManager masterPasswordManager,
        Settings.Settings settings)
        :base(
            interactionController,
            dataStore,
            masterPasswordManager,
            settings)
    {
    }

    /// <summary>
    /// Reads each provider's results into the list right away. If nothing is detected the result is
    /// an empty list, not null. There is no try/catch, so an exception from any provider ends the
    /// whole call and no partial list is returned.
    /// </summary>
    public override IEnumerable<ICloudStorageAccountConfiguration> FindDefaultConfigurations()
    {
        List<ICloudStorageAccountConfiguration> configurations = [];

        foreach (ICloudStorageAccountConfiguration configuration in DropboxCloudStorageProvider.LoadConfigurationFromInstalledProvider(settings))
        {
            configurations.Add(configuration);
        }

        foreach (ICloudStorageAccountConfiguration configuration in OneDriveCloudStorageProvider.LoadConfigurationFromInstalledProvider(settings))
        {
            configurations.Add(configuration);
        }

        foreach (ICloudStorageAccountConfiguration configuration in GoogleDriveCloudStorageProvider.LoadConfigurationFromInstalledProvider(settings))
        {
            configurations.Add(configuration);
        }

        // ownCloud and Nextcloud also receive the master password manager, unlike the earlier
        // providers, and the last three calls take no arguments at all.
        foreach (ICloudStorageAccountConfiguration configuration in OwnCloudCloudStorageProvider.LoadConfigurationFromInstalledProvider(settings, masterPasswordManager))
        {
            configurations.Add(configuration);
        }

        foreach (ICloudStorageAccountConfiguration configuration in NextCloudCloudStorageProvider.LoadConfigurationFromInstalledProvider(settings, masterPasswordManager))
        {
            configurations.Add(configuration);
        }

        foreach (ICloudStorageAccountConfiguration configuration in IceWarpCloudStorageProvider.LoadConfigurationFromInstalledProvider())
        {
            configurations.Add(configuration);
        }

        foreach (ICloudStorageAccountConfiguration configuration in LeitzCloudCloudStorageProvider.LoadConfigurationFromInstalledProvider())
        {
            configurations.Add(configuration);
        }

        foreach (ICloudStorageAccountConfiguration configuration in VboxxCloudCloudStorageProvider.LoadConfigurationFromInstalledProvider())
        {
            configurations.Add(configuration);
        }

        // Entries are not deduplicated, so an account reported twice appears twice.
        return configurations;
    }
}
