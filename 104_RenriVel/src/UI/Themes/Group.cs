/*
 * Attribute that tags a property with a ThemeGroup value, falling back to ThemeGroup.None when
 * none is given.
 */
using System;

namespace RenriVel.UI.Themes
{
	[AttributeUsage(AttributeTargets.Property)]
	public class Group : Attribute
	{
		public ThemeGroup ThemeGroup;

		public Group()
		{
			this.ThemeGroup = ThemeGroup.None;
		}

		public Group(ThemeGroup themeGroup)
		{
			this.ThemeGroup = themeGroup;
		}
	}
}
