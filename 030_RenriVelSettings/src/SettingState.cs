/*
 * Holds one setting's name, string value and optional edit permission, and sorts instances by
 * name.
 */
namespace RenriVel.Settings;

public class SettingState : IComparable
{
    public string SettingName;
    public string SettingValue;
    /// <summary>
    /// Stays null when the constructor is given no third argument.
    /// </summary>
    public bool? SettingIsAllowedToEdit;

    public SettingState(string settingName, string settingValue, bool? settingIsAllowedToEdit = null)
    {
        SettingName = settingName;
        SettingValue = settingValue;
        SettingIsAllowedToEdit = settingIsAllowedToEdit;
    }

    /// <summary>
    /// Uses string.CompareTo, which is culture-sensitive; any other object, or null, gets 1 and
    /// sorts before this one.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj is SettingState setting)
            return SettingName.CompareTo(setting.SettingName);

        return 1;
    }
}
