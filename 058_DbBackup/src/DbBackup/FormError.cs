/*
 * Builds its whole layout in code: a read-only text box with the exception's full ToString text,
 * the message label above it and an OK button below.
 */
using System;
using System.Windows.Forms;

namespace DbBackup
{
	/// <summary>
	/// Tells that the backup or restore failed: the message on top, the exception's details below.
	/// </summary>
	public class FormError : Form
	{
		public FormError(string message, Exception exception, string title)
		{
			this.Text = title;
			this.StartPosition = FormStartPosition.CenterParent;
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ClientSize = new System.Drawing.Size(520, 320);

			var details = new TextBox
			{
				Dock = DockStyle.Fill,
				Multiline = true,
				ReadOnly = true,
				ScrollBars = ScrollBars.Both,
				WordWrap = false,
				Text = exception.ToString()
			};
			var label = new Label { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(8), Text = message };
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };

			// The Fill text box is added first so it is docked last and gets only the space the
			// Top label and Bottom button leave.
			this.Controls.Add(details);
			this.Controls.Add(label);
			this.Controls.Add(ok);
			this.AcceptButton = ok;
		}
	}
}
