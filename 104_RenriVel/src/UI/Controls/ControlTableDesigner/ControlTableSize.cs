using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;

namespace RenriVel.UI.Controls.ControlTableDesigner
{
	/// <summary>
	/// A grid of cells to pick a table size with the mouse or the arrow keys: the cells from the
	/// top left corner to the one under the pointer are marked, a click or Enter picks that size.
	/// </summary>
	[DesignerCategory("code")]
	public class ControlTableSize : Control
	{
		private const int GridColumns = 10;
		private const int GridRows = 8;
		private const int CellSize = 16;
		private const int CellSpacing = 3;

		private int tableRows = 1;
		private int tableColumns = 1;

		/// <summary>
		/// Raised when the marked size changes.
		/// </summary>
		public event EventHandler TableSizeChanged;

		/// <summary>
		/// Raised when the user picks the marked size.
		/// </summary>
		public event EventHandler TableSizeSelected;

		public ControlTableSize()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
				| ControlStyles.UserPaint | ControlStyles.Selectable, true);
		}

		[DefaultValue(1)]
		public int TableRows
		{
			get { return tableRows; }
			set { SetTableSize(value, tableColumns); }
		}

		[DefaultValue(1)]
		public int TableColumns
		{
			get { return tableColumns; }
			set { SetTableSize(tableRows, value); }
		}

		private int ScaledCell => ScaleUtils.Scale(this, CellSize);

		private int ScaledSpacing => ScaleUtils.Scale(this, CellSpacing);

		private void SetTableSize(int rows, int columns)
		{
			rows = Math.Max(1, Math.Min(GridRows, rows));
			columns = Math.Max(1, Math.Min(GridColumns, columns));
			if (rows == tableRows && columns == tableColumns)
				return;
			tableRows = rows;
			tableColumns = columns;
			Invalidate();
			TableSizeChanged?.Invoke(this, EventArgs.Empty);
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			int step = ScaledCell + ScaledSpacing;
			return new Size(GridColumns * step + ScaledSpacing, GridRows * step + ScaledSpacing);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int step = ScaledCell + ScaledSpacing;
			SetTableSize(e.Y / step + 1, e.X / step + 1);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (e.Button == MouseButtons.Left)
				TableSizeSelected?.Invoke(this, EventArgs.Empty);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Up:
				case Keys.Down:
				case Keys.Enter:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			switch (e.KeyCode)
			{
				case Keys.Left: SetTableSize(tableRows, tableColumns - 1); break;
				case Keys.Right: SetTableSize(tableRows, tableColumns + 1); break;
				case Keys.Up: SetTableSize(tableRows - 1, tableColumns); break;
				case Keys.Down: SetTableSize(tableRows + 1, tableColumns); break;
				case Keys.Enter: TableSizeSelected?.Invoke(this, EventArgs.Empty); break;
				default: return;
			}
			e.Handled = true;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			var theme = ThemeManager.Instance.ActiveTheme;
			int cell = ScaledCell;
			int step = cell + ScaledSpacing;
			using (var border = new Pen(theme.DarkLine))
			using (var marked = new SolidBrush(theme.HighlightColor))
			{
				for (int row = 0; row < GridRows; row++)
				{
					for (int column = 0; column < GridColumns; column++)
					{
						var rect = new Rectangle(ScaledSpacing + column * step, ScaledSpacing + row * step, cell - 1, cell - 1);
						if (row < tableRows && column < tableColumns)
							e.Graphics.FillRectangle(marked, rect);
						e.Graphics.DrawRectangle(border, rect);
					}
				}
			}
		}
	}
}
