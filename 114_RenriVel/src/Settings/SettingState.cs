namespace RenriVel.Settings
{
    /// <summary>
    /// Instances of <see cref="SettingState"/> contain information about a single setting,
    /// which can be retrieved or changed via the <see cref="SettingValue"/> field.
    /// </summary>
    public class SettingState : System.IComparable
    {
        public string SettingName;

        public string SettingValue;

        /// <summary>
        /// Null means edit permission was not stated, as distinct from true or false.
        /// </summary>
        public bool? SettingIsAllowedToEdit;


        /// <summary>
        /// Creates a new instance of the <see cref="SettingState"/> class.
        /// </summary>
        /// <param name="settingName">The name of the setting which this instance will represent.</param>
        /// <param name="settingValue">The current value of the setting, which this instance will represent</param>
        public SettingState(string settingName, string settingValue, bool? settingIsAllowedToEdit = null)
        {
            this.SettingName = settingName;
            this.SettingValue = settingValue;
            this.SettingIsAllowedToEdit = settingIsAllowedToEdit;
        }


        /// <summary>
        /// Orders by SettingName with culture-sensitive string comparison; any object that is not a
        /// SettingState sorts before this one, including null.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is SettingState state)
            {
                // Throws if this instance's SettingName is null; a null name on the other side
                // sorts first.
                return this.SettingName.CompareTo(state.SettingName);
            }
            return 1;
        }
    }
}
