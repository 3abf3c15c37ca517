/*
 * Builds a fixed dialog with three radio buttons and OK and Cancel buttons. SelectedType is
 * computed from the radio states, and setting it also sets those states, so the constructor can
 * only set it once all three radios exist. The caller sets it before showing the dialog and reads
 * it back after OK.
 */
using System.Drawing;
using System.Windows.Forms;
using RenriVel.UI.Commands;

namespace RenriVel.UI.Forms;

/// <summary>
/// Asks how a message goes to the Junk folder: only moved, or moved with its sender or its
/// sender's domain blacklisted. OK and Cancel; the choice is in <see cref="SelectedType"/>.
/// </summary>
public class FormMoveToJunkTypeSelector : BorderlessBaseForm
{
	private readonly RadioButton radioMoveOnly;
	private readonly RadioButton radioBlacklistEmail;
	private readonly RadioButton radioBlacklistDomain;

	public FormMoveToJunkTypeSelector()
	{
		Text = Resources.UI.Forms.MoveToJunk;
		FormBorderStyle = FormBorderStyle.FixedDialog;
		StartPosition = FormStartPosition.CenterParent;
		MaximizeBox = MinimizeBox = false;
		ShowInTaskbar = false;
		AutoScaleMode = AutoScaleMode.Font;
		AutoSize = true;
		AutoSizeMode = AutoSizeMode.GrowAndShrink;

		// The table has two columns and four rows. Rows 0 to 2 each hold one radio spanning both
		// columns, and row 3 holds OK in column 0, anchored right, and Cancel in column 1.
		var layout = new TableLayoutPanel { ColumnCount = 2, RowCount = 4, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(10) };
		radioMoveOnly = addChoice(layout, 0, Resources.UI.Forms.MoveToJunkMoveOnly);
		radioBlacklistEmail = addChoice(layout, 1, Resources.UI.Forms.MoveToJunkAndBlacklistEmail);
		radioBlacklistDomain = addChoice(layout, 2, Resources.UI.Forms.MoveToJunkAndBlacklistDomain);

		var buttonOk = new Button { Text = Resources.UI.Forms.Ok, DialogResult = DialogResult.OK, AutoSize = true, Margin = new Padding(3, 10, 3, 3), Anchor = AnchorStyles.Right };
		var buttonCancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true, Margin = new Padding(3, 10, 3, 3) };
		layout.Controls.Add(buttonOk, 0, 3);
		layout.Controls.Add(buttonCancel, 1, 3);

		Controls.Add(layout);
		AcceptButton = buttonOk;
		CancelButton = buttonCancel;
		// This must come after the three radios are created, because the setter writes to every
		// one of them.
		SelectedType = MoveToSpamCommand.MoveToSpamType.JustMove;
	}

	/// <summary>The chosen way; the dialog starts with the one set before it is shown.</summary>
	public MoveToSpamCommand.MoveToSpamType SelectedType
	{
		// The domain radio is checked first, then the email radio. JustMove is returned when
		// neither is checked, which includes the case where no radio is checked at all.
		get => radioBlacklistDomain.Checked ? MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain
			: radioBlacklistEmail.Checked ? MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail
			: MoveToSpamCommand.MoveToSpamType.JustMove;
		set
		{
			// Each radio gets its own comparison, so a known value leaves exactly one checked. An
			// unlisted value unchecks all three, and the getter then reports JustMove.
			radioMoveOnly.Checked = value == MoveToSpamCommand.MoveToSpamType.JustMove;
			radioBlacklistEmail.Checked = value == MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail;
			radioBlacklistDomain.Checked = value == MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain;
		}
	}

	private static RadioButton addChoice(TableLayoutPanel layout, int row, string text)
	{
		// The width is capped at 420, while a height of 0 leaves the height unbounded.
		var radio = new RadioButton { Text = text, AutoSize = true, MaximumSize = new Size(420, 0) };
		layout.Controls.Add(radio, 0, row);
		// Spanning both columns keeps the choice from sharing width with the Cancel column in row
		// 3.
		layout.SetColumnSpan(radio, 2);
		return radio;
	}
}
