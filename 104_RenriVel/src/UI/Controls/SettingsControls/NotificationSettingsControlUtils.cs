/*
 * Moves notification settings between the persisted defaults, per-account configuration and the
 * ControlNotificationSettingsBasics editor. Popup, Icon and Sound are each a three-state value:
 * Force shows as a checked box, Never as unchecked, and anything else as indeterminate, which
 * stands for inheriting the default. Defaults are stored as booleans, so on save an indeterminate
 * default falls back to the handler's built-in value. The popup row is hidden when the handler
 * forces popups. The icon row is shown only when the handler shows the icon by default or
 * implements IAllowNotifyIcon. Hidden rows are never written back from the control.
 */
namespace RenriVel.UI.Controls.SettingsControls;

#region Imports
using RenriVel.Accounts;
using RenriVel.UI.Notifications;
using System.Windows.Forms;
using static RenriVel.Program;
#endregion

#region NotificationSettingsControlUtils
internal static class NotificationSettingsControlUtils
{
    #region GetDefaultNotificationSettings
    /// <summary>
    /// Gets the default notification settings from persisted settings.
    /// </summary>
    public static NotificationSetting GetDefaultNotificationSettings(INotificationHandler handler)
    {
        static NotificationSettingValue ToSettingValue(bool value)
            => value ? NotificationSettingValue.Force : NotificationSettingValue.Never;

        // The same condition is used when saving and in SetIconAndPopupVisibility. Without an icon
        // setting, Icon is reported as Unknown.
        bool defaultIcon = handler.DefaultShowNotifyIcon || handler is IAllowNotifyIcon;

        string savedSoundPath = Settings.GetNotificationSoundPath(handler.SettingsName, handler.DefaultSoundPath);

        // A forced popup reads as Force whatever is stored. The other values fall back to the
        // handler defaults when nothing has been persisted.
        return new NotificationSetting
        {
            Popup = handler.IsForcedPopup ? NotificationSettingValue.Force : ToSettingValue(Settings.GetNotificationPopup(handler.SettingsName, handler.DefaultShowPopup)),
            Icon = defaultIcon ? ToSettingValue(Settings.GetNotificationShowIcon(handler.SettingsName, handler.DefaultShowNotifyIcon)) : NotificationSettingValue.Unknown,
            Sound = ToSettingValue(Settings.GetNotificationPlaySound(handler.SettingsName, handler.DefaultPlaySound)),
            SoundFile = UINotificationSetting.FixSoundPath(savedSoundPath, handler.DefaultSoundPath)
        };
    }
    #endregion

    #region SaveDefaultNotificationSettings
    /// <summary>
    /// Persists default notification settings.
    /// Popup forced always behaves as enabled and is not persisted.
    /// </summary>
    public static void SaveDefaultNotificationSettings(INotificationHandler handler, NotificationSetting settings)
    {
        string settingName = handler.SettingsName;
        // A forced popup is neither read nor written.
        if (!handler.IsForcedPopup)
        {
            // The stored value is a boolean, so an indeterminate choice is saved as the handler's
            // default.
            Settings.SetNotificationPopup(settingName, settings.Popup switch
            {
                NotificationSettingValue.Force => true,
                NotificationSettingValue.Never => false,
                _ => handler.DefaultShowPopup
            });
        }

        Settings.SetNotificationPlaySound(settingName, settings.Sound switch
        {
            NotificationSettingValue.Force => true,
            NotificationSettingValue.Never => false,
            _ => handler.DefaultPlaySound
        });
        bool hasTaskbarIconSetting = handler.DefaultShowNotifyIcon || handler is IAllowNotifyIcon;
        if (hasTaskbarIconSetting)
        {
            Settings.SetNotificationShowIcon(settingName, settings.Icon switch
            {
                NotificationSettingValue.Force => true,
                NotificationSettingValue.Never => false,
                _ => handler.DefaultShowNotifyIcon
            });
        }

        // A null sound file is stored as an empty string.
        Settings.SetNotificationSoundPath(settingName, settings.SoundFile ?? string.Empty);
    }
    #endregion

    #region GetAccountNotificationSettings
    /// <summary>
    /// Gets resolved account notification settings with inheritance and normalized sound path.
    /// </summary>
    public static NotificationSetting GetAccountNotificationSettings(INotificationHandler handler, IAccount account)
    {
        // The cast assumes the account configuration implements
        // IAccountConfigurationWithNotificationSettings. Only non-blank sound paths are run
        // through FixSoundPath.
        NotificationSetting settings = ((IAccountConfigurationWithNotificationSettings)account.Configuration).NotificationSettings[handler.SettingsName];
        if (!string.IsNullOrWhiteSpace(settings.SoundFile))
            settings.SoundFile = UINotificationSetting.FixSoundPath(settings.SoundFile, handler.DefaultSoundPath);

        return settings;
    }
    #endregion

    #region FillNotificationSettingsControl
    /// <summary>
    /// Fills control state from account settings and optional inherited defaults.
    /// </summary>
    public static void FillNotificationSettingsControl(
        ControlNotificationSettingsBasics settingsBasics,
        NotificationSetting settings,
        NotificationSetting? defaultSettings = null)
    {
        // Defaults are present, so this is an account-level view: the boxes are tri-state and the
        // default-checked hints show what indeterminate will inherit.
        if (defaultSettings is not null)
        {
            // If the account inherits sound (Unknown) and the default plays sound (Force), the
            // default's file is shown, since that is the file that will play. Otherwise the
            // account's file is shown, falling back to the default's.
            if (settings.Sound == NotificationSettingValue.Unknown && defaultSettings.Sound == NotificationSettingValue.Force)
                settingsBasics.SoundFile = defaultSettings.SoundFile;
            else
                settingsBasics.SoundFile = settings.SoundFile ?? defaultSettings.SoundFile;
            settingsBasics.AllowOverride = true;
            settingsBasics.DisplayPopupDefaultChecked = defaultSettings.Popup == NotificationSettingValue.Force;
            settingsBasics.DisplayTaskbarIconDefaultChecked = defaultSettings.Icon == NotificationSettingValue.Force;
            settingsBasics.PlaySoundDefaultChecked = defaultSettings.Sound == NotificationSettingValue.Force;

            settingsBasics.DisplayPopup = ToCheckState(settings.Popup);
            settingsBasics.DisplayTaskbarIcon = ToCheckState(settings.Icon);
            settingsBasics.PlaySound = ToCheckState(settings.Sound);
        }
        else
        {
            // Without defaults, the defaults themselves are being edited. Any value other than
            // Force shows as unchecked, never as indeterminate.
            settingsBasics.SoundFile = settings.SoundFile;
            settingsBasics.AllowOverride = false;
            settingsBasics.DisplayPopup = settings.Popup == NotificationSettingValue.Force ? CheckState.Checked : CheckState.Unchecked;
            settingsBasics.DisplayTaskbarIcon = settings.Icon == NotificationSettingValue.Force ? CheckState.Checked : CheckState.Unchecked;
            settingsBasics.PlaySound = settings.Sound == NotificationSettingValue.Force ? CheckState.Checked : CheckState.Unchecked;
        }
    }

    #endregion

    #region SyncNotificationSoundFile
    /// <summary>
    /// Keeps sound file in sync with control state rules.
    /// </summary>
    public static void SyncNotificationSoundFile(
        ControlNotificationSettingsBasics settingsBasics,
        NotificationSetting? currentSettings,
        NotificationSetting? inheritedSettings)
    {
        // PlaySound is captured here and written back after SoundFile is assigned, so the checkbox
        // ends in the state it had on entry.
        var playSoundState = settingsBasics.PlaySound;

        // When sound is inherited from a default that plays sound, the inherited file is shown.
        // Otherwise the current file, then the inherited file, then an empty string is used.
        if (settingsBasics.PlaySoundDefaultChecked && settingsBasics.PlaySound == CheckState.Indeterminate)
            settingsBasics.SoundFile = inheritedSettings?.SoundFile ?? string.Empty;
        else
            settingsBasics.SoundFile = currentSettings?.SoundFile ?? inheritedSettings?.SoundFile ?? string.Empty;

        settingsBasics.PlaySound = playSoundState;
    }
    #endregion

    #region ToNotificationSettingValue
    /// <summary>
    /// Maps setting value to control checkbox state.
    /// </summary>
    public static CheckState ToCheckState(this NotificationSettingValue value)
        => value switch
        {
            NotificationSettingValue.Force => CheckState.Checked,
            NotificationSettingValue.Never => CheckState.Unchecked,
            _ => CheckState.Indeterminate
        };

    /// <summary>
    /// Maps checkbox state to setting value.
    /// </summary>
    public static NotificationSettingValue ToNotificationSettingValue(this CheckState checkState)
        => checkState switch
        {
            CheckState.Checked => NotificationSettingValue.Force,
            CheckState.Unchecked => NotificationSettingValue.Never,
            _ => NotificationSettingValue.Unknown
        };
    #endregion

    #region SetIconAndPopupVisibility
    /// <summary>
    /// Applies visibility behavior for popup and taskbar-icon rows based on handler rules.
    /// </summary>
    public static void SetIconAndPopupVisibility(this ControlNotificationSettingsBasics control, INotificationHandler handler)
    {
        // Hides the popup row for forced popups and shows the icon row only when the handler
        // supports an icon.
        control.ShowDisplayPopup = !handler.IsForcedPopup;
        control.ShowTaskbarIcon = handler.DefaultShowNotifyIcon || handler is IAllowNotifyIcon;
    }
    #endregion

    #region UpdateNotificationSettingFromControl
    /// <summary>
    /// Writes editable control state to notification setting model.
    /// </summary>
    public static void UpdateNotificationSettingFromControl(ControlNotificationSettingsBasics control, NotificationSetting settings)
    {
        // Hidden rows leave the matching setting unchanged.
        if (control.ShowDisplayPopup)
        {
            settings.Popup = ToNotificationSettingValue(control.DisplayPopup);
        }

        if (control.ShowTaskbarIcon)
        {
            settings.Icon = ToNotificationSettingValue(control.DisplayTaskbarIcon);
        }

        settings.Sound = ToNotificationSettingValue(control.PlaySound);
        // The sound file is copied only when sound is forced on. For Never or Unknown the previous
        // file stays on the setting.
        if (settings.Sound == NotificationSettingValue.Force)
        {
            settings.SoundFile = control.SoundFile;
        }
    }
    #endregion

    #region NormalizeNotificationSetting
    /// <summary>
    /// Forced sound with a blank file, such as Sound=Force and SoundFile="", becomes Unknown so the
    /// default is inherited. A null setting is ignored.
    /// </summary>
    public static void NormalizeNotificationSetting(NotificationSetting settings)
    {
        if (settings is null)
        {
            return;
        }
        if (settings.Sound == NotificationSettingValue.Force && string.IsNullOrWhiteSpace(settings.SoundFile))
        {
            settings.Sound = NotificationSettingValue.Unknown;
        }
    }
    #endregion
}
#endregion
