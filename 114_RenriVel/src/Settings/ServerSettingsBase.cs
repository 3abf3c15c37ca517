/*
 * Collects the server's settings into a sorted list of name, value and edit-flag entries. Stored
 * values are read from the shared settings object and brought to one form, with colors converted
 * by the subclass and booleans written as "true" or "false". Backup keys with no stored value take
 * their values from the subclass's abstract backup properties instead.
 */
using System;
using System.Collections.Generic;
using RenriVel.Settings.Extensions;
using RenriVel.Settings.Schema;

namespace RenriVel.Settings;

public abstract class ServerSettingsBase
{
    public const string TRUE = "true";
    public const string ALLOW_EDIT_POSTFIX = "-AllowEdit";

    public const string BACKUP_SETTING_PREFIX = "Backup_";
    public const string BACKUP_SETTING_KEY_ENABLED = "Backup_PeriodicBackup";
    public const string BACKUP_SETTING_KEY_FREQUENCY = "Backup_BackupFrequency";
    public const string BACKUP_SETTING_KEY_PRESERVED = "Backup_PreserveLatestBackups";
    protected const string SIGNATURES_DIR_NAME = "signatures";
    protected const string TEMPLATES_DIR_NAME = "templates";

    /// <summary>
    /// Supplied by the subclass and read only for backup keys whose value lookup fails.
    /// </summary>
    protected abstract bool BackupEnabled { get; }
    protected abstract int BackupFrequency { get; }
    protected abstract int BackupPreserveCount { get; }

    protected readonly Settings settings;

    protected abstract string ColorToHexCode(string htmlColor);

    public ServerSettingsBase(Settings settings)
    {
        this.settings = settings;
    }

    public bool IsSettingAllowedToEdit(string settingName) => settings.GetAllowEdit(settingName);

    private bool? ExportAllowEdit(string settingName)
    {
        // Always-editable settings export a null edit flag instead of a boolean, so no edit state
        // is recorded for them.
        if (!GeneralSettings.AlwaysEditableSettings.Contains(settingName))
            return IsSettingAllowedToEdit(settingName);

        return null;
    }

    private SettingState ExportBackupSetting(string settingName, string settingValue)
        => new(settingName, settingValue, ExportAllowEdit(settingName));

    public List<SettingState> GetAllChangedSettings()
    {
        List<SettingState> settingStates = [];
        string settingValueType;
        string smartValue;

        foreach (string key in GeneralSettings.GetValidSettingKeys(new Version(229, 0)))
        {
            settingValueType = GeneralSettings.GetSettingValueType(key);

            // Keys with no value found here fall through to the backup branch, and any that are
            // not backup keys are left out of the result.
            if (settings.TryGetDynamicKeyStringValue(key, out smartValue, includeDefaults: true))
            {
                // Transform now all variants:
                if (key.Equals("DefaultMessageBackgroudColor") || key.Equals("DefaultMessageTextColor"))
                {
                    smartValue = ColorToHexCode(smartValue);
                }
                else if (settingValueType.Equals("core:boolType"))
                {
                    // The match is case-sensitive: "1" and "true" give "true", while "True", "0"
                    // or any other text gives "false".
                    smartValue = smartValue is "1" or TRUE ? TRUE : "false";
                }

                // A null value becomes an empty string, so each entry carries a non-null value.
                settingStates.Add(new SettingState(key, smartValue ?? string.Empty, ExportAllowEdit(key)));
            }

            // We always export the edit state for backup settings, since they are mapping
            // to a different storage than a local setting, which always relays on a default value.
            else if (key.StartsWith(BACKUP_SETTING_PREFIX))
            {
                // Each backup key matches at most one of these three checks, so it adds at most
                // one entry.
                if (key == BACKUP_SETTING_KEY_ENABLED) settingStates.Add(ExportBackupSetting(BACKUP_SETTING_KEY_ENABLED, BackupEnabled ? TRUE : "false"));
                if (key == BACKUP_SETTING_KEY_FREQUENCY) settingStates.Add(ExportBackupSetting(BACKUP_SETTING_KEY_FREQUENCY, BackupFrequency.ToString()));
                if (key == BACKUP_SETTING_KEY_PRESERVED) settingStates.Add(ExportBackupSetting(BACKUP_SETTING_KEY_PRESERVED, BackupPreserveCount.ToString()));
            }
        }

        settingStates.Sort(); // By default it sorts ascending by settings key.
        return settingStates;
    }
}
