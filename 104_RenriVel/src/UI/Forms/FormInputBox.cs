using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ControlContactTextBox = RenriVel.UI.Controls.TextBox.ControlContactTextBox;
using TextConversionContactWithAddress = RenriVel.Storage.Query.TextConversion.ContactWithAddress;

namespace RenriVel.UI.Forms;

/// <summary>
/// A small dialog that asks for one line of text: a caption, a description above the box, OK and
/// Cancel. In contact mode the box suggests contacts and the dialog returns the chosen addresses.
/// </summary>
public class FormInputBox : BorderlessBaseForm
{
	private readonly Label labelDescription;
	private readonly TextBox? textBox;
	private readonly ControlContactTextBox? contactTextBox;
	private readonly Button buttonOk;
	private readonly Button buttonCancel;

	/// <param name="caption">The window title.</param>
	/// <param name="description">The text above the input box.</param>
	/// <param name="text">The text the box starts with.</param>
	/// <param name="contacts">Whether the box takes contacts and addresses instead of plain text.</param>
	public FormInputBox(string caption, string description, string? text = null, bool contacts = false)
	{
		Text = caption;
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

		labelDescription = new Label { Text = description, AutoSize = true, MaximumSize = new System.Drawing.Size(400, 0), Margin = new Padding(3, 3, 3, 6) };
		layout.Controls.Add(labelDescription, 0, 0);
		layout.SetColumnSpan(labelDescription, 3);

		Control input;
		if (contacts)
		{
			contactTextBox = new ControlContactTextBox { Text = text ?? string.Empty, Width = 400 };
			input = contactTextBox;
		}
		else
		{
			textBox = new TextBox { Text = text ?? string.Empty, Width = 400 };
			input = textBox;
		}
		input.Dock = DockStyle.Fill;
		layout.Controls.Add(input, 0, 1);
		layout.SetColumnSpan(input, 3);

		buttonOk = new Button { Text = Resources.UI.Forms.Ok, DialogResult = DialogResult.OK, AutoSize = true, Margin = new Padding(3, 10, 3, 3) };
		buttonCancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true, Margin = new Padding(3, 10, 3, 3) };
		layout.Controls.Add(buttonOk, 1, 2);
		layout.Controls.Add(buttonCancel, 2, 2);

		Controls.Add(layout);
		AcceptButton = buttonOk;
		CancelButton = buttonCancel;
	}

	/// <summary>The text the user entered.</summary>
	public string Result => textBox?.Text ?? contactTextBox?.Text ?? string.Empty;

	/// <summary>In contact mode, the contacts and addresses the user entered.</summary>
	public IEnumerable<TextConversionContactWithAddress> ResultContact =>
		contactTextBox?.GetContactsWithAddresses().ToList()
		?? Enumerable.Empty<TextConversionContactWithAddress>();

	/// <summary>Whether the text can only be read and copied, not changed.</summary>
	public bool ReadOnly
	{
		get => textBox?.ReadOnly ?? false;
		set
		{
			if (textBox != null)
				textBox.ReadOnly = value;
		}
	}

	/// <summary>Whether the Cancel button is shown.</summary>
	public bool ShowCancel
	{
		get => buttonCancel.Visible;
		set => buttonCancel.Visible = value;
	}

	/// <summary>Selects the whole text, so typing replaces it.</summary>
	public void SelectResultText()
	{
		textBox?.SelectAll();
		ActiveControl = textBox != null ? textBox : contactTextBox;
	}
}
