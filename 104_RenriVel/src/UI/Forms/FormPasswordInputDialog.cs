using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Asks for a password with a prompt and a caption. The caller checks the password in
	/// FormClosing and, when it is wrong, calls ShowIncorrectPasswordMessage and keeps the window open.
	/// </summary>
	public class FormPasswordInputDialog : Form
	{
		private readonly TextBox textPassword;

		public FormPasswordInputDialog(string prompt, string caption)
		{
			Text = caption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;

			var layout = new TableLayoutPanel { ColumnCount = 1, AutoSize = true, Padding = new Padding(12), Dock = DockStyle.Fill };
			layout.Controls.Add(new Label { Text = prompt, AutoSize = true, MaximumSize = new Size(360, 0) });
			textPassword = new TextBox { UseSystemPasswordChar = true, Width = 360 };
			layout.Controls.Add(textPassword);

			var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
			var buttonCancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true };
			var buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
			buttons.Controls.Add(buttonCancel);
			buttons.Controls.Add(buttonOk);
			layout.Controls.Add(buttons);
			Controls.Add(layout);

			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
			Shown += (sender, e) => textPassword.Focus();
		}

		public string Password => textPassword.Text;

		/// <summary>
		/// Tells the user that the password is wrong, then clears it for another try.
		/// </summary>
		public void ShowIncorrectPasswordMessage()
		{
			MessageBox.Show(this, Resources.UI.Forms.IncorrectPassword, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			textPassword.Text = string.Empty;
			textPassword.Focus();
		}
	}
}
