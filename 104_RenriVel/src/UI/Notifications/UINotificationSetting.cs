using System.IO;
using System.Windows.Forms;
using RenriVel.Accounts;

namespace RenriVel.UI.Notifications
{
    /// <summary>
    /// Whether a kind of notification shows its pop-up and plays its sound, as stored for its
    /// handler; and the sound files, named relative to the program's sounds folder.
    /// </summary>
    public class UINotificationSetting
    {
        private readonly INotificationHandler handler;

        /// <summary>The stored setting of the handler's notifications (of the account, if any).</summary>
        public UINotificationSetting(INotificationHandler handler, IAccount account, bool? showPopup, bool? playSound)
        {
            this.handler = handler;
            Account = account;
            ShowPopup = showPopup ?? handler.IsForcedPopup || Program.Settings.GetNotificationPopup(handler.SettingsName, handler.DefaultShowPopup);
            PlaySound = playSound ?? Program.Settings.GetNotificationPlaySound(handler.SettingsName, handler.DefaultPlaySound);
        }

        public IAccount Account { get; }

        public bool ShowPopup { get; set; }

        public bool PlaySound { get; set; }

        /// <summary>The sound file the handler's notifications play, as a full path.</summary>
        public string SoundPath => ExpandSoundPath(FixSoundPath(Program.Settings.GetNotificationSoundPath(handler.SettingsName, handler.DefaultSoundPath), handler.DefaultSoundPath));

        /// <summary>Stores the setting (a forced pop-up keeps showing whatever is stored).</summary>
        public void SaveSetting()
        {
            if (!handler.IsForcedPopup)
                Program.Settings.SetNotificationPopup(handler.SettingsName, ShowPopup);
            Program.Settings.SetNotificationPlaySound(handler.SettingsName, PlaySound);
        }

        private static string SoundsDirectory => Path.Combine(Program.ResourcePath, "Sounds");

        /// <summary>
        /// The sound path as stored: the default sound when none is given, and only the file name
        /// for a sound of the program's sounds folder.
        /// </summary>
        public static string FixSoundPath(string soundPath, string defaultSoundPath)
        {
            if (string.IsNullOrWhiteSpace(soundPath))
                return defaultSoundPath;

            return Path.IsPathRooted(soundPath) &&
                   string.Equals(Path.GetDirectoryName(Path.GetFullPath(soundPath)), Path.GetFullPath(SoundsDirectory), System.StringComparison.OrdinalIgnoreCase)
                ? Path.GetFileName(soundPath)
                : soundPath;
        }

        /// <summary>The full path of a stored sound path (a bare name is a sound of the program's sounds folder).</summary>
        public static string ExpandSoundPath(string soundPath)
        {
            if (string.IsNullOrEmpty(soundPath) || Path.IsPathRooted(soundPath))
                return soundPath;

            return RenriVel.Utils.Integration.TryFindNotificationSoundPath(soundPath, out var expandedPath)
                ? expandedPath
                : Path.Combine(SoundsDirectory, soundPath);
        }

        /// <summary>Whether the chosen sound file exists; tells the user when it does not.</summary>
        public static bool CheckSelectedSoundPathIsValid(IWin32Window owner, object sharedSettings, string soundPath)
        {
            if (string.IsNullOrEmpty(soundPath) || File.Exists(ExpandSoundPath(soundPath)))
                return true;

            RenriVel.Common.UI.MessageBox.Show(owner, soundPath, BrandingUtils.BrandName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
    }
}
