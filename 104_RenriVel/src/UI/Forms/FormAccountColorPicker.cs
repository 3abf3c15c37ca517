using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Lets the user pick an account or profile colour from <see cref="ControlAccountColorGridPicker"/>;
	/// a double-click picks and closes at once.
	/// </summary>
	public class FormAccountColorPicker : BorderlessBaseForm
	{
		private ControlAccountColorGridPicker colorGrid;
		private Button buttonOk;
		private Button buttonCancel;

		public FormAccountColorPicker()
		{
			InitializeComponent();
		}

		/// <summary>Whether the swatches are shown as a dark theme shows the colours.</summary>
		public bool DarkenColors
		{
			get => colorGrid.DarkenColors;
			set => colorGrid.DarkenColors = value;
		}

		/// <summary>The colour selected in the grid.</summary>
		public Color SelectedColor
		{
			get => colorGrid.SelectedColor;
			set => colorGrid.SelectedColor = value;
		}

		/// <summary>The colour to store: the palette colour picked, as it is, not the one shown.</summary>
		public Color StoredSelectedColor { get; private set; } = Color.Empty;

		private void accept()
		{
			StoredSelectedColor = colorGrid.SelectedColor;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void InitializeComponent()
		{
			colorGrid = new ControlAccountColorGridPicker();
			buttonOk = new Button();
			buttonCancel = new Button();
			SuspendLayout();

			colorGrid.Padding = new Padding(4);
			colorGrid.Size = colorGrid.GetPreferredSize(Size.Empty);
			colorGrid.Location = new Point(8, 8);
			colorGrid.ColorChosen += (sender, e) => accept();

			buttonOk.Text = Resources.UI.Controls_base.Ok;
			buttonOk.Location = new Point(colorGrid.Right - 2 * 80 - 6, colorGrid.Bottom + 8);
			buttonOk.Size = new Size(80, 26);
			buttonOk.Click += (sender, e) => accept();

			buttonCancel.Text = Resources.UI.Controls_base.Cancel;
			buttonCancel.Location = new Point(colorGrid.Right - 80, colorGrid.Bottom + 8);
			buttonCancel.Size = new Size(80, 26);
			buttonCancel.DialogResult = DialogResult.Cancel;

			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
			ClientSize = new Size(colorGrid.Right + 8, buttonOk.Bottom + 8);
			Controls.Add(colorGrid);
			Controls.Add(buttonOk);
			Controls.Add(buttonCancel);
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = "FormAccountColorPicker";
			ResumeLayout(false);
		}
	}
}
