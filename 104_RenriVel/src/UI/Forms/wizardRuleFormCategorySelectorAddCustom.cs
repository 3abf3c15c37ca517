using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.UI.Categories;

namespace RenriVel.UI.Forms;

/// <summary>
/// Asks for the name of a custom category (tag) that a rule sets or tests and that no account
/// has yet; OK is taken only for a valid category name.
/// </summary>
public class wizardRuleFormCategorySelectorAddCustom : BorderlessBaseForm
{
	private readonly TextBox textName;

	public wizardRuleFormCategorySelectorAddCustom()
	{
		Text = Resources.UI.Controls_base.AddTag;
		FormBorderStyle = FormBorderStyle.FixedDialog;
		StartPosition = FormStartPosition.CenterParent;
		MaximizeBox = MinimizeBox = false;
		ShowInTaskbar = false;
		AutoScaleMode = AutoScaleMode.Font;
		AutoSize = true;
		AutoSizeMode = AutoSizeMode.GrowAndShrink;

		var layout = new TableLayoutPanel { ColumnCount = 1, RowCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(10) };
		textName = new TextBox { Width = 280 };
		layout.Controls.Add(textName, 0, 0);

		var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
		var buttonCancel = new Button { Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true };
		var buttonOk = new Button { Text = Resources.UI.Forms.Ok, AutoSize = true, Enabled = false };
		buttonOk.Click += (sender, e) => DialogResult = DialogResult.OK;
		textName.TextChanged += (sender, e) =>
		{
			string name = textName.Text.Trim();
			buttonOk.Enabled = name.Length > 0 && BaseCommonOperations.IsValidCategoryName(name);
		};
		buttons.Controls.Add(buttonCancel);
		buttons.Controls.Add(buttonOk);
		layout.Controls.Add(buttons, 0, 1);

		Controls.Add(layout);
		AcceptButton = buttonOk;
		CancelButton = buttonCancel;
	}

	/// <summary>The category name typed in.</summary>
	public string TagName => textName.Text;
}
