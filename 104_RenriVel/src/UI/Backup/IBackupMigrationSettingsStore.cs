/*
 * Reads the effective backup settings and writes one package backup setting, returning a bool.
 */
using System.Collections.Generic;

namespace RenriVel.UI.Backup
{
    internal interface IBackupMigrationSettingsStore
    {
        IReadOnlyList<BackupMigrationSetting> ReadEffectiveBackupSettings();
        bool WritePackageBackupSetting(BackupMigrationSetting setting);
    }
}
