using System;
using System.Windows.Forms;
using RenriVel.Mail;

namespace RenriVel.UI.Forms;

/// <summary>
/// A small dialog that edits one alias of an account: a display name and an e-mail address, OK and
/// Cancel. OK is taken only for a valid address; the result is in <see cref="Alias"/>.
/// </summary>
public class formEditAlias : BorderlessBaseForm
{
	private readonly TextBox textBoxName;
	private readonly TextBox textBoxAddress;
	private readonly Button buttonOk;

	/// <param name="alias">The alias the dialog starts with; none for a new one.</param>
	public formEditAlias(MailAddress? alias = null)
	{
		FormBorderStyle = FormBorderStyle.FixedDialog;
		StartPosition = FormStartPosition.CenterParent;
		MaximizeBox = MinimizeBox = false;
		ShowInTaskbar = false;
		AutoScaleMode = AutoScaleMode.Font;
		AutoSize = true;
		AutoSizeMode = AutoSizeMode.GrowAndShrink;

		var layout = new TableLayoutPanel { ColumnCount = 3, RowCount = 3, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(10) };
		layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
		layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
		layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

		textBoxName = new TextBox { Text = alias?.Name ?? string.Empty, Width = 300, Dock = DockStyle.Fill };
		textBoxAddress = new TextBox { Text = alias?.Address ?? string.Empty, Width = 300, Dock = DockStyle.Fill };
		addRow(layout, 0, Resources.UI.Forms.Name, textBoxName);
		addRow(layout, 1, Resources.UI.Forms.EmailAddress, textBoxAddress);

		buttonOk = new Button { Text = Resources.UI.Forms.Ok, AutoSize = true, Margin = new Padding(3, 10, 3, 3) };
		var buttonCancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true, Margin = new Padding(3, 10, 3, 3) };
		buttonOk.Click += buttonOk_Click;
		layout.Controls.Add(buttonOk, 1, 2);
		layout.Controls.Add(buttonCancel, 2, 2);

		Controls.Add(layout);
		AcceptButton = buttonOk;
		CancelButton = buttonCancel;
	}

	/// <summary>The alias the user entered; set when the dialog closes with OK.</summary>
	public MailAddress Alias { get; private set; } = MailAddress.Invalid;

	private static void addRow(TableLayoutPanel layout, int row, string caption, TextBox box)
	{
		var panel = new TableLayoutPanel { ColumnCount = 2, RowCount = 1, AutoSize = true, Dock = DockStyle.Fill };
		panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110f));
		panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
		panel.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
		panel.Controls.Add(box, 1, 0);
		layout.Controls.Add(panel, 0, row);
		layout.SetColumnSpan(panel, 3);
	}

	private void buttonOk_Click(object? sender, EventArgs e)
	{
		string name = textBoxName.Text.Trim();
		if (textBoxAddress.Text.Trim().Length == 0 || !MailAddress.TryCreate(name.Length > 0 ? name : null, textBoxAddress.Text.Trim(), out MailAddress alias))
		{
			textBoxAddress.Focus();
			textBoxAddress.SelectAll();
			return;
		}

		Alias = alias;
		DialogResult = DialogResult.OK;
	}
}
