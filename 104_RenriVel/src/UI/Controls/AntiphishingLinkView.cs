/*
 * Shows one line of text in a themed bar with a filled background and a border on the left, top
 * and right, and sizes itself to fit. Width is recalculated when the text changes, when visibility
 * changes, and when DefaultWidth is set while the control is visible. Height follows the font and
 * is set when the font changes and when the handle is created. The pen and brush come from the
 * active theme and are rebuilt on ThemeChanged, whose subscription is skipped in design mode.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
	public class AntiphishingLinkView : Control
	{
		private string linkText = "";
		/// <summary>
		/// Lower bound for the width that setWidth computes.
		/// </summary>
		private int defaultWidth = 50;
		private Pen borderPen;
		private Brush backBrush;

		[System.ComponentModel.DefaultValue(50)]
		public int DefaultWidth
		{
			get { return defaultWidth; }
			set
			{
				defaultWidth = value;
				if (this.Visible)
				{
					setWidth();
				}
			}
		}

		public AntiphishingLinkView()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);

			if (!UIUtils.DesignMode)
			{
				ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
			}

			var theme = ThemeManager.Instance.GetActiveTheme(this);

			borderPen = new Pen(theme.LightLine);
			backBrush = new SolidBrush(theme.AntiphishingBarBackground);
		}

		public void SetText(string text)
		{
			linkText = text;
			setWidth();
			this.Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			e.Graphics.FillRectangle(backBrush, this.ClientRectangle);

			// NoPrefix draws '&' literally, and EndEllipsis cuts text that does not fit the client
			// area.
			TextRendererEx.DrawText(
				e.Graphics,
				linkText,
				this.Font,
				this.ClientRectangle,
				this.ForeColor,
				TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);

			// Only three sides are drawn, with no bottom edge, and Width - 1 keeps the right edge
			// inside the last visible pixel column.
			e.Graphics.DrawLines(borderPen, new Point[]
			{
				new Point(0, this.Height),
				new Point(0, 0),
				new Point(this.Width - 1, 0),
				new Point(this.Width - 1, this.Height)
			});
		}

		protected override void Dispose(bool disposing)
		{
			if (!UIUtils.DesignMode && disposing)
			{
				ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
			}

			borderPen.Dispose();
			backBrush.Dispose();

			base.Dispose(disposing);
		}

		private void ThemeManager_ThemeChanged(object sender, EventArgs e)
		{
			var theme = ThemeManager.Instance.GetActiveTheme(this);

			borderPen.Dispose();
			backBrush.Dispose();
			borderPen = new Pen(theme.LightLine);
			backBrush = new SolidBrush(theme.AntiphishingBarBackground);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			setWidth();
		}

		private void setWidth()
		{
			var textSize = TextRenderer.MeasureText(linkText, this.Font);

			// Adds 15 px of padding to the measured text, so text measuring 80 px gives a width of
			// 95, while empty or short text falls back to defaultWidth (50 by default).
			this.Width = Math.Max(defaultWidth, textSize.Width + 15);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			setHeight();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);

			setHeight();
		}

		private void setHeight()
		{
			// Adds 6 DPI-scaled pixels to the font height, so a 15 px font at 100% scaling gives a
			// height of 21.
			this.Height = this.Font.Height + ScaleUtils.Scale(this, 6);
		}
	}
}
