/*
 * Colors a borderless form's header and caption buttons from a startup profile's color, falling
 * back to the theme's header colors when the profile has none. SetProfile stores the profile and
 * applies its colors with the caption strip set to the active color. ApplyProfileHeaderColors
 * reuses the stored profile against a given theme and picks the active or inactive color by focus.
 * Each path first computes the header color, then updates the form, then the caption toolstrip,
 * whose background reads the header colors just set.
 */
using System.Drawing;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Forms;
using RenriVel.Common.UI.Profiles;
using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Utils;

namespace RenriVel.UI.Forms
{
	internal sealed class ProfileHeaderColorHelper
	{
		//=======================================================
		//Private
		//=======================================================

		#region private StartupProfile currentProfile;
		private StartupProfile currentProfile;
		#endregion


		//=======================================================
		//Public
		//=======================================================

		#region public void SetProfile(BorderlessForm form, StartupProfile profile)
		public void SetProfile(BorderlessForm form, StartupProfile profile)
		{
			// Stored so that ApplyProfileHeaderColors can reapply it later; until SetProfile runs
			// it is null, which GetHeaderColor treats as no profile.
			this.currentProfile = profile;

			IColorTheme theme = ThemeManager.Instance.GetActiveTheme(form);

			ProfileHeaderColorHelper.UpdateProfileHeaderColors(form, profile, theme);
			this.UpdateCaptionToolStrip(form, theme, false);
		}
		#endregion

		#region public void ApplyProfileHeaderColors(BorderlessForm form, IColorTheme theme)
		public void ApplyProfileHeaderColors(BorderlessForm form, IColorTheme theme)
		{
			ProfileHeaderColorHelper.UpdateProfileHeaderColors(form, this.currentProfile, theme);
			this.UpdateCaptionToolStrip(form, theme, true);
		}
		#endregion


		//=======================================================
		//Private static
		//=======================================================

		#region private static void UpdateProfileHeaderColors(BorderlessForm form, StartupProfile profile, IColorTheme theme)
		private static void UpdateProfileHeaderColors(BorderlessForm form, StartupProfile? profile, IColorTheme theme)
		{
			Color profileColor = ProfileHeaderColorHelper.GetHeaderColor(profile, theme);

			// An empty color means no profile color: the theme's headers are used and the hover,
			// press and checked colors are cleared to null, while the header fore colors keep
			// their previous values.
			if (profileColor.IsEmpty)
			{
				form.ActiveHeaderColor = theme.FormHeaderActive;
				form.InactiveHeaderColor = theme.FormHeader;
				form.MouseOverColor = null;
				form.MousePressColor = null;
				form.CheckedColor = null;
			}
			else
			{
				form.ActiveHeaderColor = profileColor;
				form.InactiveHeaderColor = profileColor;
				form.ActiveHeaderForeColor = ProfileHeaderColorHelper.GetHeaderForeColor(form, profileColor);
				form.InactiveHeaderForeColor = form.ActiveHeaderForeColor;
				// The hover, press and checked shades all come from the profile color through
				// Lighten, with second amounts of -40, -60 and -20.
				form.MouseOverColor = CommonPaintUtils.Lighten(profileColor, 1f, -40f);
				form.MousePressColor = CommonPaintUtils.Lighten(profileColor, 1f, -60f);
				form.CheckedColor = CommonPaintUtils.Lighten(profileColor, 1f, -20f);
			}
		}
		#endregion

		#region internal static Color GetHeaderColor(StartupProfile? profile, IColorTheme theme)
		internal static Color GetHeaderColor(StartupProfile? profile, IColorTheme theme)
		{
			// A null, empty or transparent profile color returns Color.Empty, which is the value
			// UpdateProfileHeaderColors checks for.
			if (profile == null || profile.Color.IsEmptyOrTransparent())
			{
				return Color.Empty;
			}

			// Light themes use the profile color unchanged, while dark themes get it passed
			// through Lighten with -100.
			if (!theme.IsDarkTheme)
			{
				return profile.Color;
			}

			return CommonPaintUtils.Lighten(profile.Color, 1f, -100f);
		}
		#endregion


		//=======================================================
		//Private
		//=======================================================

		#region private void UpdateCaptionToolStrip(BorderlessForm form, IColorTheme theme, bool checkFocus)
		private void UpdateCaptionToolStrip(BorderlessForm form, IColorTheme theme, bool checkFocus)
		{
			if (form.CaptionToolStrip == null)
			{
				return;
			}

			foreach (var item in form.CaptionToolStrip.Items)
				(item as ControlToolStripButton)?.ApplyColors(theme.FormCaptionButtonColors);

			// With checkFocus false, as from SetProfile, the active color is used; otherwise it is
			// used only while the form holds focus. A header color with zero alpha also falls back
			// to the inactive color.
			bool darkms = !checkFocus || form.ContainsFocus;

			darkms = darkms && (form.ActiveHeaderColor.A > 0);

			form.CaptionToolStrip.BackColor = darkms ? form.ActiveHeaderColor : form.InactiveHeaderColor;
		}
		#endregion


		//=======================================================
		//Private static
		//=======================================================

		#region internal static Color GetHeaderForeColor(BorderlessForm form, Color color)
		internal static Color GetHeaderForeColor(BorderlessForm form, Color color)
		{
			// A header color that is not dark gets the form's dark button color and a dark one
			// gets the light button color, so caption text contrasts with the header.
			if (color.IsDarkColor() == false)
			{
				return form.DarkButtonColor;
			}

			return form.LightButtonColor;
		}
		#endregion
	}
}
