/*
 * Holds a setting's name, its value and an optional editability flag, and orders instances by
 * name.
 */
using System;

namespace RenriVel
{
	public class SettingState : IComparable
	{
		public string SettingName;

		public string SettingValue;

		public bool? SettingIsAllowedToEdit;

		public SettingState(string settingName, string settingValue, bool? settingIsAllowedToEdit = default(bool?))
		{
			SettingName = settingName;
			SettingValue = settingValue;
			SettingIsAllowedToEdit = settingIsAllowedToEdit;
		}

		public int CompareTo(object obj)
		{
			if (obj is SettingState settingState)
			{
				return SettingName.CompareTo(settingState.SettingName);
			}
			// Anything that is not a SettingState, including null, compares as smaller, so this
			// instance sorts after it.
			return 1;
		}
	}
}
