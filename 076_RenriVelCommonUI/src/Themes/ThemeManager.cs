using System;
using System.Windows.Forms;
using RenriVel.Common.UI.Profiles;

namespace RenriVel.Common.UI.Themes
{
	/// <summary>
	/// Holds the program's active colour theme and tells listeners through ThemeChanged when it is
	/// replaced or must be reapplied. The theme choice itself is read by the settings loader.
	/// </summary>
	public class ThemeManager
	{
		private static readonly object instanceLock = new object();
		private static ThemeManager instance;

		private IColorTheme activeColorTheme;

		public static ThemeManager Instance
		{
			get
			{
				lock (instanceLock)
				{
					if (instance == null)
						instance = new ThemeManager();
					return instance;
				}
			}
		}

		private ThemeManager()
		{
		}

		public event EventHandler ThemeChanged;

		/// <summary>Reads the theme choice from settings; set by the application at start-up.</summary>
		public IThemeSettingsLoader SettingsLoader { get; set; }

		/// <summary>Gives the current start-up profile (its colours tint form headers).</summary>
		public IProfilesProvider ProfilesProvider { get; set; }

		/// <summary>
		/// The active theme; the system colours theme until one has been set.
		/// </summary>
		public IColorTheme ActiveTheme
		{
			get
			{
				if (activeColorTheme == null)
					activeColorTheme = new SystemColorTheme();
				return activeColorTheme;
			}
		}

		/// <summary>
		/// The theme a control is drawn with.
		/// </summary>
		public IColorTheme GetActiveTheme(Control control)
		{
			return ActiveTheme;
		}

		/// <summary>
		/// Reads the theme choice again from settings and makes it active.
		/// </summary>
		public void InitTheme()
		{
			SettingsLoader?.InitTheme();
		}

		/// <summary>Sets the active color theme.</summary>
		public void SetActiveColorTheme(IColorTheme theme)
		{
			// Setting the same instance again, or one system theme over another, is no change.
			if (activeColorTheme != null
				&& (ReferenceEquals(theme, activeColorTheme) || theme is SystemColorTheme && activeColorTheme is SystemColorTheme))
				return;

			activeColorTheme = theme;
			OnThemeChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Raises ThemeChanged without replacing the theme, so listeners reapply its colours.
		/// </summary>
		public void ReloadTheme()
		{
			OnThemeChanged(EventArgs.Empty);
		}

		/// <summary>
		/// The system light/dark appearance or colours changed: the choice is read again and the
		/// theme reapplied, so themes that follow the system pick up the new colours.
		/// </summary>
		public void OnSystemAppearanceChanged()
		{
			InitTheme();
			ReloadTheme();
		}

		private void OnThemeChanged(EventArgs e)
		{
			ThemeChanged?.Invoke(this, e);
		}
	}
}
