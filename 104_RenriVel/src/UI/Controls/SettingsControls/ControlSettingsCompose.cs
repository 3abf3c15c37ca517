/*
 * Builds a two-column settings page with two drop-down lists and a check box, and copies values
 * between them and Program.Settings. LoadSettings fills the controls and clamps stored values the
 * lists cannot show, and SaveSettingsInternal writes the selections back. The paste format is
 * stored as its list position, while the account policy is mapped through a fixed array.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Settings;

namespace RenriVel.UI.Controls.SettingsControls;

/// <summary>
/// The "Compose" settings page, which the editor's paste options open to set the default paste: what
/// a paste keeps by default, which account a new message is written from, and whether the external
/// content of a message being answered is downloaded.
/// </summary>
public class ControlSettingsCompose : ControlSettingsBase
{
	/// <summary>
	/// Its order matches the labels added to comboAccountPolicy, so a list position and an array
	/// index name the same policy.
	/// </summary>
	private static readonly MailComposeSelectedAccountPolicyOption[] accountPolicies =
	[
		MailComposeSelectedAccountPolicyOption.FallbackToDefaultAccount,
		MailComposeSelectedAccountPolicyOption.AlwaysUseDefaultAccount,
		MailComposeSelectedAccountPolicyOption.DoNotSelectAnyAccount,
	];

	private readonly ComboBox comboPasteFormat;
	private readonly ComboBox comboAccountPolicy;
	private readonly CheckBox checkDownloadExternalContent;

	public ControlSettingsCompose()
	{
		comboPasteFormat = new ComboBox { Name = "comboPasteFormat", DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
		// Position 0 is keep formatting and position 1 is keep text, and that position is what
		// gets stored as DefaultPasteFormat.
		comboPasteFormat.Items.AddRange([Resources.UI.Forms.DefaultPasteKeepFormatting, Resources.UI.Forms.DefaultPasteKeepText]);
		comboAccountPolicy = new ComboBox { Name = "comboAccountPolicy", DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
		comboAccountPolicy.Items.AddRange([Resources.UI.Forms.MailComposeSelectedAccountPolicy_FallbackToDefaultAccount,
			Resources.UI.Forms.MailComposeSelectedAccountPolicy_AlwaysUseDefaultAccount, Resources.UI.Forms.MailComposeSelectedAccountPolicy_DoNotSelectAnyAccount]);
		checkDownloadExternalContent = new CheckBox { Name = "checkDownloadExternalContent", Text = "Download external content of the message answered or forwarded", AutoSize = true };

		var table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
		table.Controls.Add(new Label { Text = "Default paste:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
		table.Controls.Add(comboPasteFormat, 1, 0);
		table.Controls.Add(new Label { Text = "Account of a new message:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
		table.Controls.Add(comboAccountPolicy, 1, 1);
		table.Controls.Add(checkDownloadExternalContent, 0, 2);
		table.SetColumnSpan(checkDownloadExternalContent, 2);
		Controls.Add(table);
		AutoSize = true;
	}

	public override void LoadSettings()
	{
		// Values outside 0 to 1 fall back to 0; for example, a stored 5 shows keep formatting.
		comboPasteFormat.SelectedIndex = Program.Settings.DefaultPasteFormat is >= 0 and < 2 ? Program.Settings.DefaultPasteFormat : 0;
		// IndexOf returns -1 for a policy not in the array, which Max turns into 0,
		// FallbackToDefaultAccount.
		comboAccountPolicy.SelectedIndex = System.Math.Max(0, System.Array.IndexOf(accountPolicies, Program.Settings.MailComposeSelectedAccountPolicyOptions));
		checkDownloadExternalContent.Checked = Program.Settings.ComposeDownloadExternalContent;
	}

	public override void SaveSettingsInternal()
	{
		Program.Settings.DefaultPasteFormat = comboPasteFormat.SelectedIndex;
		// Relies on a selection having been made, as LoadSettings does, since the selected index
		// reads the array directly.
		Program.Settings.MailComposeSelectedAccountPolicyOptions = accountPolicies[comboAccountPolicy.SelectedIndex];
		Program.Settings.ComposeDownloadExternalContent = checkDownloadExternalContent.Checked;
	}

	protected override Dictionary<string, Control[]> GetAllowedControls()
	{
		// Maps each setting name to the controls that edit it.
		return new Dictionary<string, Control[]>
		{
			["DefaultPasteFormat"] = [comboPasteFormat],
			["MailComposeSelectedAccountPolicy"] = [comboAccountPolicy],
			["ComposeDownloadExternalContent"] = [checkDownloadExternalContent],
		};
	}
}
