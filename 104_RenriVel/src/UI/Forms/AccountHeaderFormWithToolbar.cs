using System.Drawing;

using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;

namespace RenriVel.UI.Forms;

/// <summary>
/// Toolbar form whose header takes the colour of the account the edited item belongs to (the
/// event, task or contact editors); without an account colour the header keeps the profile or
/// theme colour. The derived form names the account and its menu button.
/// </summary>
public class AccountHeaderFormWithToolbar : BorderlessBaseFormWithToolbar
{
	/// <summary>The account whose colour the header shows; null when none is chosen.</summary>
	protected virtual IAccount HeaderAccount => null;

	/// <summary>The menu button in the header, drawn in a colour readable on the header.</summary>
	protected virtual ControlToolStripButton HeaderMenuButton => null;

	/// <summary>Repaints the header after the account (e.g. the chosen folder) changed.</summary>
	protected void UpdateHeaderColor()
	{
		ApplyHeaderColors(ThemeManager.Instance.GetActiveTheme(this));
		Invalidate();
	}

	protected override void ApplyHeaderColors(IColorTheme theme)
	{
		base.ApplyHeaderColors(theme);

		var accountColor = GetHeaderAccountColor();
		if (accountColor.IsEmpty || accountColor.A == 0)
			return;

		ActiveHeaderColor = accountColor;
		InactiveHeaderColor = accountColor;
		if (HeaderMenuButton is { } menuButton)
			menuButton.ForeColor = accountColor.GetBrightness() > 0.5f ? Color.Black : Color.White;
	}

	private Color GetHeaderAccountColor()
	{
		var account = HeaderAccount;
		if (account == null)
			return Color.Empty;

		return AccountUtils.GetBindingAccount<MailAccount>(account)?.MailConfiguration?.AccountColor is { } accountColor
			? Color.FromArgb(accountColor)
			: Color.Empty;
	}
}
