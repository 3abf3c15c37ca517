/*
 * Moves the backup setup of a packaged install over to the current user. It reads the
 * backup-related values under the settings key, writes each one back through the store and checks
 * it, then registers the backup task and deletes the older task names. Each run ends in a result
 * that either completes or asks for a retry. Settings I/O and task work are passed in as a store
 * and delegates, so Execute can run without BackupManager or the registry.
 */
using System;
using System.Collections.Generic;
using RenriVel.ErrorReporter;
using RenriVel.Utils;

namespace RenriVel.UI.Backup;

internal sealed class WindowsBackupMigrator
{
    private readonly IBackupMigrationSettingsStore settingsStore;
    private readonly Action applyCurrentUserBackupTaskSettings;
    private readonly Action deleteLegacyBackupTasks;
    /// <summary>
    /// Optional. When null, failures are only turned into results and not reported.
    /// </summary>
    private readonly Action<Exception> reportException;

    internal WindowsBackupMigrator(
        IBackupMigrationSettingsStore settingsStore,
        Action applyCurrentUserBackupTaskSettings,
        Action deleteLegacyBackupTasks,
        Action<Exception> reportException = null)
    {
        this.settingsStore = settingsStore;
        this.applyCurrentUserBackupTaskSettings = applyCurrentUserBackupTaskSettings;
        this.deleteLegacyBackupTasks = deleteLegacyBackupTasks;
        this.reportException = reportException;
    }

    internal static MsixStartupMigrationResult ExecuteCurrentUser(string brandName)
    {
        void ReportMigrationException(Exception exception)
        {
            Program.ErrorReporterFactory.Create().ReportException(exception, ReporterMode.ShowForm);
        }

        // Unpackaged installs have nothing to move and complete with no message.
        if (!Licensing.MicrosoftStore.MicrosoftStoreAPI.IsPackagedApp())
        {
            return MsixStartupMigrationResult.Completed(null);
        }

        try
        {
            // This constructor does not schedule anything on a packaged install, so all task work
            // happens in Execute.
            BackupManager backupManager = new(brandName, Program.ExecutablePath, Program.ErrorReporterFactory);
            RegistryBackupMigrationSettingsStore settingsStore = new();
            WindowsBackupMigrator migrator = new(
                settingsStore,
                backupManager.ApplyCurrentUserBackupTaskSettings,
                backupManager.DeleteLegacyBackupTasks,
                ReportMigrationException);

            return migrator.Execute();
        }
        catch (Exception exception)
        {
            // A failure while building the objects asks for a retry, like a failure inside
            // Execute.
            ReportMigrationException(exception);
            return MsixStartupMigrationResult.RetryRequired("Scheduled backup migration could not be completed.");
        }
    }

    internal MsixStartupMigrationResult Execute()
    {
        try
        {
            foreach (BackupMigrationSetting setting in this.settingsStore.ReadEffectiveBackupSettings())
            {
                // The first value that does not read back as written stops the import and asks for
                // a retry. Later values are not written.
                if (!this.settingsStore.WritePackageBackupSetting(setting))
                {
                    return MsixStartupMigrationResult.RetryRequired("Scheduled backup settings could not be imported.");
                }
            }

            try
            {
                this.applyCurrentUserBackupTaskSettings();
            }
            catch (UnauthorizedAccessException exception)
            {
                this.reportException?.Invoke(exception);
                // Access and definition errors complete without retry, since retrying would hit
                // the same refusal. The legacy tasks are then left in place.
                return MsixStartupMigrationResult.Completed("Scheduled backup task could not be registered due to insufficient access.");
            }
            catch (ArgumentException exception)
            {
                this.reportException?.Invoke(exception);
                return MsixStartupMigrationResult.Completed("Scheduled backup task definition was rejected.");
            }

            this.deleteLegacyBackupTasks();
            return MsixStartupMigrationResult.Completed("Scheduled backup settings were applied.");
        }
        catch (Exception exception)
        {
            // Any other failure, such as a missing SID, a read error or an error in legacy
            // cleanup, asks for a retry.
            this.reportException?.Invoke(exception);
            return MsixStartupMigrationResult.RetryRequired("Scheduled backup migration could not be completed.");
        }
    }
}

/// <summary>
/// The registry kind is kept so that each value is written back with the same type it was read
/// with.
/// </summary>
internal sealed record BackupMigrationSetting(
    string Name,
    object Value,
    Microsoft.Win32.RegistryValueKind Kind);

internal sealed class RegistryBackupMigrationSettingsStore : IBackupMigrationSettingsStore
{
    /// <summary>
    /// Besides the backup values, the database locations are moved too, since the tool's arguments
    /// are built from them.
    /// </summary>
    internal static readonly string[] BackupSettingNames =
    [
        "BackupLastDate",
        "BackupTargetDirectory",
        "BackupFreq",
        "BackupPreserveNumber",
        "BackupIsEnabled",
        "DBLocation",
        "DBLocationPreview"
    ];

    public IReadOnlyList<BackupMigrationSetting> ReadEffectiveBackupSettings()
    {
        List<BackupMigrationSetting> settings = [];

        using Microsoft.Win32.RegistryKey settingsKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegistrySettings.SettingsKey, writable: false);
        // A missing settings key yields an empty list, so Execute writes nothing and goes straight
        // to the task.
        if (settingsKey is null)
        {
            return settings;
        }

        foreach (string settingName in BackupSettingNames)
        {
            // Environment names are left unexpanded so the value is written back exactly as
            // stored. Missing names are skipped, and the order follows BackupSettingNames.
            object value = settingsKey.GetValue(settingName, null, Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames);
            if (value is not null)
            {
                settings.Add(new BackupMigrationSetting(
                    settingName,
                    value,
                    settingsKey.GetValueKind(settingName)));
            }
        }

        return settings;
    }

    public bool WritePackageBackupSetting(BackupMigrationSetting setting)
    {
        using Microsoft.Win32.RegistryKey settingsKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegistrySettings.SettingsKey, writable: true);
        // CreateSubKey opens the key, or creates it first if needed, so the write does not fail on
        // a new key.
        settingsKey.SetValue(setting.Name, setting.Value, setting.Kind);

        object storedValue = settingsKey.GetValue(setting.Name, null, Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames);
        // The write counts only if both the kind and the unexpanded value read back equal to what
        // was written.
        return setting.Kind == settingsKey.GetValueKind(setting.Name) && object.Equals(setting.Value, storedValue);
    }
}
