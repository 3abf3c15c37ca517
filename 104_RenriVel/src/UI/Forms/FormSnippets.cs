using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Storage.Snippet.Data;
using RenriVel.UI.Mail;
using RenriVel.UI.Controls.SettingsControls;

namespace RenriVel.UI.Forms;

/// <summary>
/// Manages the signatures or the quick texts: their settings page in a dialog. OK saves the
/// changes; <see cref="WasChanged"/> then tells the caller to reload its menus.
/// </summary>
public class FormSnippets : BorderlessBaseForm
{
	private readonly ControlSettingsBase settingsControl;

	public FormSnippets(SnippetType type)
	{
		settingsControl = type == SnippetType.QuickText ? new ControlSettingsQuickText() : new ControlSettingsTemplatesSignatures();
		settingsControl.Dock = DockStyle.Fill;

		Text = type == SnippetType.QuickText ? Resources.UI.Forms.QuickTexts : Resources.UI.Controls_base.Signature;
		StartPosition = FormStartPosition.CenterParent;
		ShowInTaskbar = false;
		Size = new Size(720, 520);

		var buttonOk = new ControlButton { Text = Resources.UI.Controls_base.Ok, AutoSize = true };
		var buttonCancel = new ControlButton { Text = Resources.UI.Controls_base.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true };
		buttonOk.Click += buttonOk_Click;

		var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Bottom, Padding = new Padding(6) };
		buttons.Controls.Add(buttonCancel);
		buttons.Controls.Add(buttonOk);

		Controls.Add(settingsControl);
		Controls.Add(buttons);
		AcceptButton = buttonOk;
		CancelButton = buttonCancel;
	}

	/// <summary>The quick text selected in the list; signatures have none.</summary>
	public UISnippet? SelectedSnippet
	{
		get => (settingsControl as ControlSettingsQuickText)?.SelectedSnippet;
		set
		{
			if (settingsControl is ControlSettingsQuickText quickTexts)
				quickTexts.SelectedSnippet = value;
		}
	}

	/// <summary>
	/// Asks whether the snippets, each named in the question, are to be deleted; signatures tells
	/// signatures from quick texts.
	/// </summary>
	public static bool ConfirmSnippetRemoval(IWin32Window owner, IEnumerable<UISnippet> snippets, bool signatures)
	{
		string question = signatures ? Resources.UI.Forms.AreYouSureYouWantToDeleteSelectedSignatures : Resources.UI.Forms.AreYouSureYouWantToDeleteSelectedQuickTexts;
		string caption = signatures ? Resources.UI.Controls_base.Signature : Resources.UI.Forms.QuickTexts;
		return Common.UI.MessageBox.Show(owner, question + Environment.NewLine + Environment.NewLine + string.Join(Environment.NewLine, snippets.Select(s => s.Name)),
			caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
	}

	/// <summary>True when OK saved changed signatures or quick texts.</summary>
	public bool WasChanged { get; private set; }

	private void buttonOk_Click(object sender, EventArgs e)
	{
		if (!settingsControl.CheckSettings())
			return;

		WasChanged = settingsControl.DidSettingsChange();
		settingsControl.SaveSettings();
		DialogResult = DialogResult.OK;
	}
}
