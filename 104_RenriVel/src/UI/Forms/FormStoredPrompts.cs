/*
 * Edits the stored prompt collection in place. Selecting a prompt in the left list loads its name
 * and body into the text boxes. The edits are written back to that prompt when another prompt is
 * selected, when one is added and when the form closes, not on each keystroke. Add and Delete go
 * through Program.StoredPrompts, and the list is then rebuilt from its sorted prompts.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Storage.Application.Prompt;

namespace RenriVel.UI.Forms;

/// <summary>
/// Lists the AI prompts the user stored (<see cref="Program.StoredPrompts"/>) and lets them be
/// added, edited (name and text) and deleted; every change is stored at once.
/// </summary>
public class FormStoredPrompts : BorderlessBaseForm
{
	private readonly ListBox listPrompts;
	private readonly TextBox textName;
	private readonly TextBox textBody;
	private readonly Button buttonDelete;
	/// <summary>
	/// The prompt the text boxes currently belong to; null disables the boxes and Delete.
	/// </summary>
	private StoredPrompt? shownPrompt;

	public FormStoredPrompts()
	{
		Text = Resources.UI.Forms.Manage2;
		FormBorderStyle = FormBorderStyle.Sizable;
		StartPosition = FormStartPosition.CenterParent;
		MaximizeBox = MinimizeBox = false;
		ShowInTaskbar = false;
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(640, 400);

		var layout = new TableLayoutPanel { ColumnCount = 2, RowCount = 4, Dock = DockStyle.Fill, Padding = new Padding(10) };
		layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200));
		layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
		layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
		layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
		layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
		layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));

		listPrompts = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
		listPrompts.SelectedIndexChanged += (sender, e) => ShowPrompt(listPrompts.SelectedItem as StoredPrompt);
		layout.Controls.Add(listPrompts, 0, 0);
		layout.SetRowSpan(listPrompts, 3);

		layout.Controls.Add(new Label { Text = Resources.UI.Forms.Name, AutoSize = true }, 1, 0);
		textName = new TextBox { Dock = DockStyle.Fill };
		layout.Controls.Add(textName, 1, 1);
		textBody = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };
		layout.Controls.Add(textBody, 1, 2);

		var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.LeftToRight, AutoSize = true, Dock = DockStyle.Fill };
		var buttonAdd = new Button { Text = Resources.UI.Forms.AddStoredPrompt, AutoSize = true };
		buttonAdd.Click += (sender, e) => AddPrompt();
		buttonDelete = new Button { Text = Resources.UI.Controls_base.Delete, AutoSize = true, Enabled = false };
		buttonDelete.Click += (sender, e) => DeletePrompt();
		var buttonClose = new Button { Text = Resources.UI.Forms.Close, AutoSize = true, DialogResult = DialogResult.Cancel };
		buttons.Controls.Add(buttonAdd);
		buttons.Controls.Add(buttonDelete);
		buttons.Controls.Add(buttonClose);
		layout.Controls.Add(buttons, 0, 3);
		layout.SetColumnSpan(buttons, 2);

		Controls.Add(layout);
		CancelButton = buttonClose;

		// Starts with nothing selected, so the boxes are empty and disabled.
		ReloadList(null);
	}

	protected override void OnFormClosing(FormClosingEventArgs e)
	{
		// Closing by the Close button or the window frame still writes back pending edits.
		StoreShownPrompt();
		base.OnFormClosing(e);
	}

	private void ReloadList(StoredPrompt? select)
	{
		listPrompts.Items.Clear();
		listPrompts.Items.AddRange(Program.StoredPrompts.SortedPrompts.Cast<object>().ToArray());
		// Selecting an item shows it through the SelectedIndexChanged handler. When select is null
		// or not in the list, nothing gets selected, so the boxes are cleared here.
		listPrompts.SelectedItem = select;
		if (listPrompts.SelectedItem == null)
			ShowPrompt(null);
	}

	/// <summary>
	/// Stores the edits of the shown prompt, then shows <paramref name="prompt"/> for editing.
	/// </summary>
	private void ShowPrompt(StoredPrompt? prompt)
	{
		// Re-selecting the prompt already shown returns early, so unsaved box text isn't replaced
		// by the stored values. Null always passes, so the boxes can be cleared.
		if (prompt == shownPrompt && prompt != null)
			return;
		StoreShownPrompt();
		shownPrompt = prompt;
		textName.Text = prompt?.Name ?? string.Empty;
		textBody.Text = prompt?.Body ?? string.Empty;
		textName.Enabled = textBody.Enabled = buttonDelete.Enabled = prompt != null;
	}

	private void StoreShownPrompt()
	{
		// Returns when no prompt is shown or both texts are unchanged, so merely switching prompts
		// doesn't touch Modified (&& binds before ||).
		if (shownPrompt == null || shownPrompt.Name == textName.Text && shownPrompt.Body == textBody.Text)
			return;

		shownPrompt.BeginUpdate();
		shownPrompt.Name = textName.Text;
		shownPrompt.Body = textBody.Text;
		shownPrompt.Modified = DateTime.UtcNow;
		shownPrompt.EndUpdate();
		// Assigning the item at its own index makes the list redraw the entry with the new name.
		int index = listPrompts.Items.IndexOf(shownPrompt);
		if (index >= 0)
			listPrompts.Items[index] = shownPrompt;
	}

	private void AddPrompt()
	{
		StoreShownPrompt();
		// The new prompt gets the placeholder name and an empty body; its name is then focused and
		// selected so typing replaces it.
		var prompt = Program.StoredPrompts.Add(Resources.UI.Forms.NewPrompt, string.Empty);
		ReloadList(prompt);
		textName.Focus();
		textName.SelectAll();
	}

	private void DeletePrompt()
	{
		if (shownPrompt == null)
			return;
		var prompt = shownPrompt;
		// Cleared before removal so the ShowPrompt(null) in ReloadList doesn't write the box text
		// back into the removed prompt.
		shownPrompt = null;
		Program.StoredPrompts.Remove(prompt);
		ReloadList(null);
	}
}
