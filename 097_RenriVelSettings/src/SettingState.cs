/*
 * Holds one setting's name, its value and an optional edit permission, and orders settings by name
 * so that lists of them can be sorted.
 */
namespace RenriVel.Settings
{
    using System;

    public class SettingState : IComparable
    {
        public string SettingName;

        public string SettingValue;

        public bool? SettingIsAllowedToEdit;

        public SettingState(string settingName, string settingValue, bool? settingIsAllowedToEdit = null)
        {
            this.SettingName = settingName;
            this.SettingValue = settingValue;
            this.SettingIsAllowedToEdit = settingIsAllowedToEdit;
        }

        public int CompareTo(object obj)
        {
            // Null, or any object that is not a SettingState, compares as greater, so this
            // instance sorts after it; otherwise the names decide, using culture-sensitive string
            // comparison.
            var another = obj as SettingState;
            if (another == null)
            {
                return 1;
            }
            return SettingName.CompareTo(another.SettingName);
        }
    }
}
