/*
 * Holds one setting's name, its value and an optional edit flag that may stay null, and orders
 * instances by name.
 */
using System;

namespace RenriVel.Utils
{
    public class SettingState : IComparable
    {
        public string SettingName, SettingValue;
        public bool? SettingIsAllowedToEdit;

        public SettingState(string settingName, string settingValue, bool? settingIsAllowedToEdit = null)
        {
            SettingName = settingName;
            SettingValue = settingValue;
            SettingIsAllowedToEdit = settingIsAllowedToEdit;
        }

        #region IComparable Members

        /// <summary>
        /// Sorting uses only a culture-sensitive comparison of names; the value and the edit flag
        /// are ignored, and a null SettingName on this instance throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            var setting = obj as SettingState;
            if (setting == null)
                return 1; // this instance is greater than obj (if obj is null)
            return this.SettingName.CompareTo(setting.SettingName);
        }

        #endregion
    }
}
