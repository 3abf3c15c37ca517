/*
 * Draws and plays a 9 by 9 minesweeper board with 10 mines, keeping mines, uncovered cells and
 * flags in three grids indexed [column, row]. NewGame clears the grids and scatters the mines.
 * OnMouseUp turns a release into a cell, then toggles a flag or uncovers the cell and checks for a
 * loss or a win. OnPaint redraws every cell from the three grids and the game-over state. Once a
 * game has ended, the next mouse release of any button starts a new one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MineSweeper
{
	/// <summary>
	/// A small minesweeper game the progress window offers while a long operation runs. A left click
	/// uncovers a cell (an empty cell uncovers its neighbours), a right click flags it; uncovering a
	/// mine loses, uncovering every other cell wins. NewGame lays out new mines.
	/// </summary>
	public class MineSweeperControl : Control
	{
		private const int Columns = 9;
		private const int Rows = 9;
		private const int Mines = 10;
		private const int CellSize = 20;

		private readonly bool[,] mines = new bool[Columns, Rows];
		private readonly bool[,] uncovered = new bool[Columns, Rows];
		private readonly bool[,] flagged = new bool[Columns, Rows];
		private readonly Random random = new Random();
		private bool gameOver;
		private bool won;

		public MineSweeperControl()
		{
			DoubleBuffered = true;
			// The extra pixel fits the right and bottom grid lines, since DrawRectangle draws one
			// pixel past the cell's width and height.
			Size = new Size(Columns * CellSize + 1, Rows * CellSize + 1);
		}

		public void NewGame()
		{
			Array.Clear(mines, 0, mines.Length);
			Array.Clear(uncovered, 0, uncovered.Length);
			Array.Clear(flagged, 0, flagged.Length);
			gameOver = false;
			won = false;

			// A draw that lands on an already mined cell doesn't count, so exactly Mines distinct
			// cells end up mined; Mines must stay below Columns * Rows for this loop to end.
			int placed = 0;
			while (placed < Mines)
			{
				int x = random.Next(Columns);
				int y = random.Next(Rows);
				if (!mines[x, y])
				{
					mines[x, y] = true;
					placed++;
				}
			}

			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (gameOver)
			{
				NewGame();
				return;
			}

			// Integer division maps pixels to cells: with 20-pixel cells, a release at (45, 10)
			// hits column 2, row 0. An uncovered cell ignores both buttons.
			int x = e.X / CellSize;
			int y = e.Y / CellSize;
			if (x < 0 || y < 0 || x >= Columns || y >= Rows || uncovered[x, y])
				return;

			if (e.Button == MouseButtons.Right)
			{
				flagged[x, y] = !flagged[x, y];
			}
			else if (e.Button == MouseButtons.Left && !flagged[x, y])
			{
				if (mines[x, y])
				{
					gameOver = true;
				}
				else
				{
					Uncover(x, y);
					// Mines are never uncovered, so the covered count falls to Mines exactly when
					// every safe cell is open: 81 cells minus 71 uncovered leaves 10.
					if (CoveredCells() == Mines)
					{
						gameOver = true;
						won = true;
					}
				}
			}

			Invalidate();
		}

		private void Uncover(int x, int y)
		{
			// Stopping at uncovered cells ends the flood fill, since each cell is opened once;
			// mines and off-board neighbours are skipped.
			if (x < 0 || y < 0 || x >= Columns || y >= Rows || uncovered[x, y] || mines[x, y])
				return;

			uncovered[x, y] = true;
			// Opening a cell drops any flag the user had set on it.
			flagged[x, y] = false;
			// Only a cell with no mined neighbour spreads to its eight neighbours, so numbered
			// cells form the edge of the opened area.
			if (CountNeighbourMines(x, y) == 0)
			{
				for (int dx = -1; dx <= 1; dx++)
					for (int dy = -1; dy <= 1; dy++)
						if (dx != 0 || dy != 0)
							Uncover(x + dx, y + dy);
			}
		}

		private int CountNeighbourMines(int x, int y)
		{
			int count = 0;
			for (int dx = -1; dx <= 1; dx++)
				for (int dy = -1; dy <= 1; dy++)
				{
					int nx = x + dx, ny = y + dy;
					if ((dx != 0 || dy != 0) && nx >= 0 && ny >= 0 && nx < Columns && ny < Rows && mines[nx, ny])
						count++;
				}
			return count;
		}

		private int CoveredCells()
		{
			int count = 0;
			foreach (bool cell in uncovered)
				if (!cell)
					count++;
			return count;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			using var gridPen = new Pen(SystemColors.ControlDark);
			for (int x = 0; x < Columns; x++)
			{
				for (int y = 0; y < Rows; y++)
				{
					var cell = new Rectangle(x * CellSize, y * CellSize, CellSize, CellSize);
					// Mines show only after the game ends, green on a win and red on a loss, and
					// they are drawn instead of flags.
					bool showMine = mines[x, y] && gameOver;
					g.FillRectangle(uncovered[x, y] ? SystemBrushes.Window : SystemBrushes.Control, cell);
					g.DrawRectangle(gridPen, cell);

					string text = null;
					Brush brush = SystemBrushes.ControlText;
					if (showMine)
					{
						text = "*";
						brush = won ? Brushes.Green : Brushes.Red;
					}
					else if (flagged[x, y])
					{
						text = "F";
						brush = Brushes.Red;
					}
					else if (uncovered[x, y])
					{
						int count = CountNeighbourMines(x, y);
						if (count > 0)
							text = count.ToString();
					}

					if (text != null)
					{
						// TextRenderer takes a colour, so a solid brush gives its own colour and
						// any other brush falls back to ForeColor.
						TextRenderer.DrawText(g, text, Font, cell, brush is SolidBrush solid ? solid.Color : ForeColor,
							TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
					}
				}
			}
		}
	}
}
