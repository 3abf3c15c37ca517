using System.Drawing;
using System.Windows.Forms;

namespace HtmlEditorControl
{
	/// <summary>
	/// Layout shared by the editor's small dialogs: labelled fields in rows above an accept and a
	/// Cancel button.
	/// </summary>
	public class HtmlEditorDialogForm : Form
	{
		private readonly TableLayoutPanel table;
		private readonly FlowLayoutPanel buttons;

		public HtmlEditorDialogForm(string caption, DialogResult acceptResult)
		{
			Text = caption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			Padding = new Padding(8);

			table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
			buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Bottom };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			Button accept = new Button { Text = "OK", DialogResult = acceptResult };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(accept);
			AcceptButton = accept;
			CancelButton = cancel;
			Controls.Add(table);
			Controls.Add(buttons);
		}

		/// <summary>
		/// Adds a row of <paramref name="label"/> (none when null) and <paramref name="control"/>.
		/// </summary>
		protected T AddRow<T>(string? label, T control) where T : Control
		{
			int row = table.RowCount++;
			if (label != null)
			{
				table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
			}
			if (control is TextBox || control is ComboBox)
			{
				control.Width = 300;
			}
			table.Controls.Add(control, 1, row);
			return control;
		}

		/// <summary>
		/// Adds a button beside the Cancel button.
		/// </summary>
		protected Button AddButton(string text)
		{
			Button button = new Button { Text = text, AutoSize = true };
			buttons.Controls.Add(button);
			return button;
		}
	}
}
