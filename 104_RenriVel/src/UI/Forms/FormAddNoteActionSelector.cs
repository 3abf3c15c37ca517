/*
 * Builds a small auto-sized dialog in code for the add-note step of a quick action. It has a
 * multiline note box, a check box and a drop-down list of the four existing-note choices. The
 * properties read and write the controls directly, so a caller sets them before showing the dialog
 * and reads them after OK. existingChoices fixes the order of the list items and maps list
 * positions back to AddNoteActionExistingNote values.
 */
using System.Drawing;
using System.Windows.Forms;
using RenriVel.QuickActions;
using Base = RenriVel.QuickActions.Resources.Base;

namespace RenriVel.UI.Forms;

/// <summary>
/// Sets up the add-note step of a quick action: the note's text, whether the note window opens,
/// and what happens to a note the message already has. OK and Cancel.
/// </summary>
public class FormAddNoteActionSelector : BorderlessBaseForm
{
	/// <summary>
	/// Item i in the drop-down list stands for existingChoices[i]; Ask comes first, so it is the
	/// initial selection.
	/// </summary>
	private static readonly AddNoteActionExistingNote[] existingChoices =
	{
		AddNoteActionExistingNote.Ask, AddNoteActionExistingNote.Append, AddNoteActionExistingNote.Overwrite, AddNoteActionExistingNote.Ignore
	};

	private readonly TextBox textNote;
	private readonly CheckBox checkOpenForm;
	private readonly ComboBox comboExisting;

	public FormAddNoteActionSelector()
	{
		Text = Resources.UI.Forms.RuleActionAddNote;
		FormBorderStyle = FormBorderStyle.FixedDialog;
		StartPosition = FormStartPosition.CenterParent;
		MaximizeBox = MinimizeBox = false;
		ShowInTaskbar = false;
		AutoScaleMode = AutoScaleMode.Font;
		AutoSize = true;
		AutoSizeMode = AutoSizeMode.GrowAndShrink;

		var layout = new TableLayoutPanel { ColumnCount = 2, RowCount = 4, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(10) };
		textNote = new TextBox { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Size = new Size(400, 120) };
		layout.Controls.Add(textNote, 0, 0);
		layout.SetColumnSpan(textNote, 2);

		checkOpenForm = new CheckBox { Text = Base.AddNoteOpenForm, AutoSize = true };
		layout.Controls.Add(checkOpenForm, 0, 1);
		layout.SetColumnSpan(checkOpenForm, 2);

		comboExisting = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 400 };
		foreach (var choice in existingChoices)
			comboExisting.Items.Add(existingText(choice));
		// Selecting index 0 here means the Existing getter never indexes the array with -1.
		comboExisting.SelectedIndex = 0;
		layout.Controls.Add(comboExisting, 0, 2);
		layout.SetColumnSpan(comboExisting, 2);

		// OK closes the dialog through its DialogResult value; no AcceptButton is set, and because
		// the note box accepts Return, Enter there adds a line break.
		var buttonOk = new Button { Text = Resources.UI.Forms.Ok, DialogResult = DialogResult.OK, AutoSize = true, Margin = new Padding(3, 10, 3, 3), Anchor = AnchorStyles.Right };
		var buttonCancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true, Margin = new Padding(3, 10, 3, 3) };
		layout.Controls.Add(buttonOk, 0, 3);
		layout.Controls.Add(buttonCancel, 1, 3);

		Controls.Add(layout);
		CancelButton = buttonCancel;
	}

	/// <summary>The text the note gets.</summary>
	public string Note
	{
		get => textNote.Text;
		set => textNote.Text = value ?? string.Empty;
	}

	/// <summary>Whether the note window opens for the message.</summary>
	public bool OpenForm
	{
		get => checkOpenForm.Checked;
		set => checkOpenForm.Checked = value;
	}

	/// <summary>What happens to a note the message already has.</summary>
	public AddNoteActionExistingNote Existing
	{
		get => existingChoices[comboExisting.SelectedIndex];
		// A value missing from the array makes IndexOf return -1, which is clamped to 0 and
		// selects Ask; Overwrite, for example, selects index 2.
		set => comboExisting.SelectedIndex = System.Math.Max(0, System.Array.IndexOf(existingChoices, value));
	}

	/// <summary>
	/// Any value without its own arm, Ask included, gets the Ask text.
	/// </summary>
	private static string existingText(AddNoteActionExistingNote choice) => choice switch
	{
		AddNoteActionExistingNote.Ignore => Base.AddNoteExistingIgnore,
		AddNoteActionExistingNote.Overwrite => Base.AddNoteExistingOverwrite,
		AddNoteActionExistingNote.Append => Base.AddNoteExistingAppend,
		_ => Base.AddNoteExistingAsk
	};
}
