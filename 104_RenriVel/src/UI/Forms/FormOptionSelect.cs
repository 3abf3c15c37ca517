using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Asks the user to pick one of several options, each shown as an option button with a title,
	/// a description and an image, under a caption; an "always use this" box can be shown below
	/// them. Choosing an option closes the dialog with OK; <see cref="SelectedOption"/> tells which
	/// one (by its order), and Escape cancels.
	/// </summary>
	public class FormOptionSelect : BorderlessBaseForm
	{
		private IContainer components;
		protected TableLayoutPanelEx tableLayoutPanelEx1;
		protected Label label_Caption;
		protected ControlCheckBox check_Always;

		private readonly List<ControlOptionButton> optionButtons = new List<ControlOptionButton>();
		private readonly bool closeOnSelect;

		protected FormOptionSelect()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Creates the dialog with its options in the order given; with <paramref name="closeOnSelect"/>
		/// choosing an option closes the dialog with OK.
		/// </summary>
		protected FormOptionSelect(IReadOnlyList<(string Title, string Description, RenriVel.Common.UI.ImageList.ImageList Image)> options, bool closeOnSelect)
			: this()
		{
			this.closeOnSelect = closeOnSelect;

			tableLayoutPanelEx1.SuspendLayout();
			// Row 0 holds the caption and the last row the "always" box; the options go between.
			tableLayoutPanelEx1.Controls.Remove(check_Always);
			tableLayoutPanelEx1.RowStyles.Clear();
			tableLayoutPanelEx1.RowCount = options.Count + 2;
			tableLayoutPanelEx1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			for (int i = 0; i < options.Count; i++)
			{
				var button = CreateOptionButton();
				button.Text = options[i].Title;
				button.Description = options[i].Description;
				button.ImageList = options[i].Image;
				button.Dock = DockStyle.Top;
				button.Click += OptionButton_Click;
				optionButtons.Add(button);

				tableLayoutPanelEx1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
				tableLayoutPanelEx1.Controls.Add(button, 0, i + 1);
			}
			tableLayoutPanelEx1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			tableLayoutPanelEx1.Controls.Add(check_Always, 0, options.Count + 1);
			tableLayoutPanelEx1.ResumeLayout(true);
		}

		/// <summary>The order of the chosen option; -1 when none is chosen.</summary>
		public int SelectedOption => GetCheckedOptionIndex();

		/// <summary>Whether the user asked to use the choice from now on without asking.</summary>
		public bool AlwaysUse => check_Always.Visible && check_Always.Checked;

		/// <summary>
		/// A dialog with two options, titled <paramref name="title"/> under the caption
		/// <paramref name="caption"/>; without <paramref name="showCloseButton"/> it cannot be
		/// closed without a choice.
		/// </summary>
		public static FormOptionSelect Create(string title, string caption,
			string option1Title, string option1Description, RenriVel.Common.UI.ImageList.ImageList option1Image,
			string option2Title, string option2Description, RenriVel.Common.UI.ImageList.ImageList option2Image,
			bool showAlwaysUse = false, bool showCloseButton = true)
		{
			var form = new FormOptionSelect(
				new[]
				{
					(option1Title, option1Description, option1Image),
					(option2Title, option2Description, option2Image)
				}, true);
			form.Text = title;
			form.label_Caption.Text = caption;
			form.check_Always.Visible = showAlwaysUse;
			form.ShowCloseButton = showCloseButton;
			form.ControlBox = showCloseButton;
			return form;
		}

		/// <summary>Shows the dialog in front of <paramref name="owner"/>, even from the background.</summary>
		public DialogResult ShowDialogInForeground(IWin32Window owner)
		{
			return CommonUIUtils.ShowDialogInForeground(this, owner);
		}

		/// <summary>The order of the checked option button; -1 when none is checked.</summary>
		protected int GetCheckedOptionIndex()
		{
			return optionButtons.FindIndex(button => button.Checked);
		}

		/// <summary>Makes the button of one option; a derived dialog may use its own kind.</summary>
		protected virtual ControlOptionButton CreateOptionButton()
		{
			return new ControlOptionButton();
		}

		private void OptionButton_Click(object sender, EventArgs e)
		{
			foreach (var button in optionButtons)
				button.Checked = button == sender;

			if (closeOnSelect)
				DialogResult = DialogResult.OK;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Enter confirms only after an option is checked; Escape cancels where closing is allowed.
			if (keyData == Keys.Enter && GetCheckedOptionIndex() >= 0)
			{
				DialogResult = DialogResult.OK;
				return true;
			}

			if (keyData == Keys.Escape && ShowCloseButton)
			{
				DialogResult = DialogResult.Cancel;
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			tableLayoutPanelEx1 = new TableLayoutPanelEx();
			label_Caption = new Label();
			check_Always = new ControlCheckBox();
			tableLayoutPanelEx1.SuspendLayout();
			SuspendLayout();
			// 
			// tableLayoutPanelEx1
			// 
			tableLayoutPanelEx1.ColumnCount = 1;
			tableLayoutPanelEx1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayoutPanelEx1.RowCount = 2;
			tableLayoutPanelEx1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			tableLayoutPanelEx1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			tableLayoutPanelEx1.Controls.Add(label_Caption, 0, 0);
			tableLayoutPanelEx1.Controls.Add(check_Always, 0, 1);
			tableLayoutPanelEx1.Dock = DockStyle.Fill;
			tableLayoutPanelEx1.Padding = new Padding(10);
			tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
			// 
			// label_Caption
			// 
			label_Caption.AutoSize = true;
			label_Caption.Dock = DockStyle.Top;
			label_Caption.Margin = new Padding(0, 0, 0, 10);
			label_Caption.Name = "label_Caption";
			// 
			// check_Always
			// 
			check_Always.AutoSize = true;
			check_Always.Margin = new Padding(0, 10, 0, 0);
			check_Always.Name = "check_Always";
			check_Always.Text = "Always use this choice";
			// 
			// FormOptionSelect
			// 
			AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = new Size(460, 260);
			Controls.Add(tableLayoutPanelEx1);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = "FormOptionSelect";
			tableLayoutPanelEx1.ResumeLayout(false);
			tableLayoutPanelEx1.PerformLayout();
			ResumeLayout(false);
		}
	}
}
