using System.ComponentModel;
using System.Drawing;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Forms;
using RenriVel.Common.UI.Themes;
using RenriVel.Utils;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Colors a borderless form's header, caption tool strip and menu button from the colour of the
	/// account of the shown item; without one the profile colour is used, and without that the theme.
	/// </summary>
	internal static class AccountHeaderColorHelper
	{
		/// <summary>
		/// The account and profile colours (Color.Empty when unset) and the form's own button colours,
		/// restored when the header falls back to the theme.
		/// </summary>
		internal readonly record struct Options(Color AccountColor, Color ProfileColor, Color DefaultLightButtonColor, Color DefaultDarkButtonColor);

		internal static void Apply(BorderlessForm form, ControlToolStrip captionToolStrip, ControlToolStripButton menuButton, IColorTheme theme, Options options)
		{
			form.LightButtonColor = options.DefaultLightButtonColor;
			form.DarkButtonColor = options.DefaultDarkButtonColor;

			// In dark themes the account colour is darkened like the profile colour.
			Color color = options.AccountColor.IsEmptyOrTransparent()
				? options.ProfileColor
				: theme.IsDarkTheme ? CommonPaintUtils.Lighten(options.AccountColor, 1f, -100f) : options.AccountColor;

			if (color.IsEmpty)
			{
				form.ActiveHeaderColor = theme.FormHeaderActive;
				form.InactiveHeaderColor = theme.FormHeader;
				form.ActiveHeaderForeColor = theme.FormHeaderActiveForeground;
				form.InactiveHeaderForeColor = theme.FormHeaderForeground;
			}
			else
			{
				form.ActiveHeaderColor = color;
				form.InactiveHeaderColor = color;
				form.ActiveHeaderForeColor = ProfileHeaderColorHelper.GetHeaderForeColor(form, color);
				form.InactiveHeaderForeColor = form.ActiveHeaderForeColor;
			}

			if (captionToolStrip != null)
				captionToolStrip.BackColor = form.ActiveHeaderColor;
			if (menuButton != null)
				menuButton.ForeColor = form.ActiveHeaderForeColor;
			form.Invalidate();
		}

		/// <summary>
		/// Moves the colour-change handler from the observed configuration to the given one and
		/// returns the one now observed.
		/// </summary>
		internal static MailAccountConfiguration ObserveAccountConfiguration(MailAccountConfiguration observed, MailAccountConfiguration configuration, PropertyChangedEventHandler handler)
		{
			if (ReferenceEquals(observed, configuration))
				return observed;

			if (observed != null)
				observed.PropertyChanged -= handler;
			if (configuration != null)
				configuration.PropertyChanged += handler;
			return configuration;
		}
	}
}
