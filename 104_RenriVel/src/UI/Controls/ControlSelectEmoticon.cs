/*
 * Shows every emoticon held by the program-wide emoticon manager as a grid of up to five columns
 * and sizes itself to fit them. Mouse movement and the arrow, Home, End, PageUp and PageDown keys
 * move a shared hovered index, and each change triggers a repaint that highlights that cell. A
 * click or Enter stores the chosen emoticon and raises EmoticonSelected. Painting and hit-testing
 * share the same cell geometry, including an extra vertical gap before index 20, so they must be
 * changed together.
 */
using RenriVel.Common.UI.Themes;
using RenriVel.Emoticons.Emoticons;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Emoticons drop control.
	/// </summary>
	public class ControlSelectEmoticon : Control
	{
		private const int SPACE = 8;
		private const int EMOTICON_PADDING = 2;
		private const int colsDefault = 5;

		/// <summary>
		/// Fixed in the constructor from the emoticon count; both are zero when there are no
		/// emoticons.
		/// </summary>
		private readonly int cols, rows;

		private Emoticon selectedEmoticon;
		/// <summary>
		/// Gets selected emoticon.
		/// </summary>
		public Emoticon SelectedEmoticon
		{
			get
			{
				return selectedEmoticon;
			}
		}

		/// <summary>
		/// Occurs when emoticon is selected.
		/// </summary>
		public event EventHandler EmoticonSelected;

		private int margin = 5;
		private int emoticonSize = 24;
		/// <summary>
		/// -1 means no cell is hovered; the paint, keyboard and mouse handlers all read or write
		/// this value.
		/// </summary>
		private int hoveredEmoticonIndex = -1;
		private EmoticonManager emoticonManager = Program.EmoticonManager;

		public ControlSelectEmoticon()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			Margin = Padding.Empty;
			// calculate rows and columns
			if (emoticonManager.Emoticons.Count > 0)
			{
				if (emoticonManager.Emoticons.Count <= colsDefault)
				{
					cols = emoticonManager.Emoticons.Count;
					rows = 1;
				}
				else
				{
					cols = colsDefault;
					// Ceiling division: 12 emoticons give (12 - 1) / 5 + 1 = 3 rows.
					rows = (emoticonManager.Emoticons.Count - 1) / cols + 1;
				}
			}
			else
			{
				rows = 0;
				cols = 0;
			}
			setSize();
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			// Only the width factor is used and the result is truncated, so a factor of 1.5 turns
			// 24 into 36 and 5 into 7.
			emoticonSize = (int)(emoticonSize * factor.Width);
			margin = (int)(margin * factor.Width);
			setSize();
		}
		private void setSize()
		{
			Width = (emoticonSize + margin) * cols + margin;
			// With the defaults and 5 columns the width is (24 + 5) * 5 + 5 = 150; the height
			// gains SPACE once there are more than 19 emoticons.
			Height = (emoticonSize + margin) * rows + margin + (emoticonManager.Emoticons.Count > 19 ? SPACE : 0);
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			for (int i = 0; i < emoticonManager.Emoticons.Count; i++)
			{
				Image image = emoticonManager.Emoticons[i].Image;
				// Without a fixed image, the image list is asked for one suited to the current
				// cell size.
				if (image == null && emoticonManager.Emoticons[i].ImageList != null)
				{
					image = emoticonManager.Emoticons[i].ImageList.GetSuitableImageForSize(
						e.Graphics,
						new Size(emoticonSize, emoticonSize),
						false);
				}
				Rectangle imageBounds = getEmoticonRect(i);
				if (i == hoveredEmoticonIndex)
				{
					using (Brush backgroundBrush = new SolidBrush(ThemeManager.Instance.GetActiveTheme(this).MenuColors.MenuItemSelectedBackColor))
					{
						e.Graphics.FillRectangle(backgroundBrush, imageBounds);
					}
				}
				// getEmoticonRect grows each cell by EMOTICON_PADDING for the highlight, so
				// shrinking it back draws the image at exactly emoticonSize.
				imageBounds.Inflate(-EMOTICON_PADDING, -EMOTICON_PADDING);
				e.Graphics.DrawImage(image, imageBounds);
			}
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			bool changed = false;
			int lastValue = hoveredEmoticonIndex;
			// Masking drops modifier bits, so Shift+Left still moves the highlight.
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Home:
				case Keys.PageUp:
					// jump to first emoticon
					hoveredEmoticonIndex = 0;
					changed = true;
					break;
				case Keys.End:
				case Keys.PageDown:
					// jump to end
					hoveredEmoticonIndex = emoticonManager.Emoticons.Count - 1;
					changed = true;
					break;
				case Keys.Left:
					// jump to previous emoticon
					hoveredEmoticonIndex = Math.Max(hoveredEmoticonIndex - 1, 0);
					changed = true;
					break;
				case Keys.Right:
					// jump to next emoticon
					hoveredEmoticonIndex = Math.Min(hoveredEmoticonIndex + 1, emoticonManager.Emoticons.Count - 1);
					changed = true;
					break;
				case Keys.Up:
					// jump to previous row
					hoveredEmoticonIndex = Math.Max(hoveredEmoticonIndex - cols, 0);
					changed = true;
					break;
				case Keys.Down:
					if (lastValue == -1)
					{
						// jump to first row
						hoveredEmoticonIndex = 0;
					}
					else
					{
						// jump to next row
						hoveredEmoticonIndex = Math.Min(hoveredEmoticonIndex + cols, emoticonManager.Emoticons.Count - 1);
					}
					changed = true;
					break;
			}
			// Returning true consumes the key; keys not handled here fall through to normal dialog
			// processing.
			if (changed)
			{
				Invalidate();
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// keyData is compared whole, so Enter with a modifier does not select, and the key is
			// still passed on to the base handler.
			if (keyData == Keys.Enter &&
				hoveredEmoticonIndex >= 0 &&
				hoveredEmoticonIndex < emoticonManager.Emoticons.Count)
			{
				selectedEmoticon = emoticonManager.Emoticons[hoveredEmoticonIndex];
				if (selectedEmoticon != null)
				{
					EmoticonSelected?.Invoke(this, EventArgs.Empty);
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			int emoticonIndex = getEmoticonIndexAt(e.Location);
			if (emoticonIndex >= 0 && emoticonIndex < emoticonManager.Emoticons.Count)
			{
				selectedEmoticon = emoticonManager.Emoticons[emoticonIndex];
			}
			// When the click misses every cell, selectedEmoticon keeps its earlier value and the
			// event is raised for it.
			if (selectedEmoticon != null)
			{
				EmoticonSelected?.Invoke(this, EventArgs.Empty);
			}
		}

		private Rectangle getEmoticonRect(int emoticonIndex)
		{
			// Index 7 with 5 columns lies in column 2, row 1: (63, 34, 24, 24), inflated to (61,
			// 32, 28, 28).
			Rectangle result = new Rectangle(margin + (emoticonIndex % cols) * (emoticonSize + margin),
					margin + (emoticonIndex / cols) * (emoticonSize + margin),
					emoticonSize,
					emoticonSize);
			result.Inflate(EMOTICON_PADDING, EMOTICON_PADDING);
			if (emoticonIndex >= 20)
			{
				result.Y += SPACE;
			}
			return result;
		}

		private int getEmoticonIndexAt(Point pt)
		{
			if (pt.X >= margin && pt.X < Width - margin &&
				pt.Y >= margin && pt.Y < Height - margin)
			{
				int x = (pt.X - margin) / (emoticonSize + margin);
				int emoticonIndex = ((pt.Y - margin) / (emoticonSize + margin)) * cols + x;
				// Indexes from 20 on lie below the SPACE gap, so the row is recomputed with the
				// gap removed.
				if (emoticonIndex >= 20)
				{
					emoticonIndex = (((pt.Y - margin) - SPACE) / (emoticonSize + margin)) * cols + x;
				}
				// The final Contains test rejects points that fall in the margins between cells.
				if (getEmoticonRect(emoticonIndex).Contains(pt))
				{
					return emoticonIndex;
				}
			}
			return -1;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int emoticonIndex = getEmoticonIndexAt(e.Location);
			if (emoticonIndex != hoveredEmoticonIndex)
			{
				hoveredEmoticonIndex = emoticonIndex;
				Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// Clearing the index removes the highlight once the pointer leaves the control.
			hoveredEmoticonIndex = -1;
			Invalidate();
		}
	}
}
