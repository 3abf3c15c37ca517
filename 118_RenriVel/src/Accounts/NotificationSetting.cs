/*
 * Holds one account's notification choices: popup, icon and sound levels plus an optional sound
 * file path. Each setter raises PropertyChanged only when its value actually changes. Two
 * instances are equal when the levels match and the sound files either match or are both blank.
 */
using System;
using System.ComponentModel;

namespace RenriVel.Accounts
{
    public class NotificationSetting
    {
        public event PropertyChangedEventHandler PropertyChanged;
         
        private NotificationSettingValue popup;
        private NotificationSettingValue icon;
        private NotificationSettingValue sound;
        private string soundFile;
        /// <summary>
        /// Starts every level at Unknown and the sound file at an empty string rather than null.
        /// </summary>
        public NotificationSetting()
        {
            popup = NotificationSettingValue.Unknown;
            icon = NotificationSettingValue.Unknown;
            sound = NotificationSettingValue.Unknown;
            soundFile = string.Empty;
        }

        public NotificationSetting(NotificationSetting setting)
        {
            popup = setting.popup;
            icon = setting.icon;
            sound = setting.sound;
            // Copies the fields directly, so no PropertyChanged fires. A blank or whitespace-only
            // sound file becomes null.
            soundFile = string.IsNullOrWhiteSpace(setting.soundFile) ? null : setting.soundFile;
        }

        /// <summary>
        /// Goes through the property setters, so listeners hear one event per value that differs
        /// and none when the two settings already match.
        /// </summary>
        public void UpdateFrom(NotificationSetting setting)
        {
            Popup = setting.Popup;
            Icon = setting.Icon;
            Sound = setting.Sound;
            // Stores a blank source file name as null, as the copy constructor does.
            SoundFile = string.IsNullOrWhiteSpace(setting.soundFile) ? null : setting.soundFile;
        }

        public NotificationSettingValue Popup
        {
            get
            {
                return popup;
            }
            set
            {
                if (popup != value)
                {
                    popup = value;
                    OnPropertyChanged(nameof(Popup));
                }
            }
        }
        public NotificationSettingValue Icon
        {
            get
            {
                return icon;
            }
            set
            {
                if (icon != value)
                {
                    icon = value;
                    OnPropertyChanged(nameof(Icon));
                }
            }
        }
        public NotificationSettingValue Sound
        {
            get
            {
                return sound;
            }
            set
            {
                if (sound != value)
                {
                    sound = value;
                    OnPropertyChanged(nameof(Sound));
                }
            }
        }
        public string SoundFile
        {
            get
            {
                return soundFile;
            }
            set
            {
                // Plain string comparison, so replacing an empty string with null counts as a
                // change and raises the event.
                if (soundFile != value)
                {
                    soundFile = value;
                    OnPropertyChanged(nameof(SoundFile));
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override bool Equals(object obj)
        {
            // Null, empty and whitespace-only sound files all match each other. Otherwise the
            // paths must be equal under ordinal, case-sensitive comparison.
            if (obj is NotificationSetting that &&
                this.popup == that.popup &&
                this.icon == that.icon &&
                this.sound == that.sound &&
                (
                    (string.IsNullOrWhiteSpace(this.soundFile) && string.IsNullOrWhiteSpace(that.soundFile)) ||
                    this.soundFile == that.soundFile
                )
            )
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Null is folded into the empty string, so a null and an empty sound file give the
            // same hash, matching Equals for those two cases.
            return HashCode.Combine(popup, icon, sound, soundFile ?? string.Empty);
        }
    }
}
