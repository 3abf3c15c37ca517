namespace RenriVel.UI.Controls
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.Windows.Forms;
	using Common.UI;
	using Common.UI.Controls;
	using Utils;

	public class RemovableLabel : PreferredSizeControl
	{
		/// <summary>
		/// Occurs when the X button is clicked.
		/// </summary>
		public event EventHandler NeedsRemove;

		/// <inheritdoc/>
		public override string Text
		{
			get => base.Text;
			[param: AllowNull] set => base.Text = value;
		}

		private bool mouseOver = false;
		private bool mouseOverCross = false;
		private Rectangle crossRect;
		private Font font;

		// Cache to avoid expensive TextRenderer measurements every call.
		private Size cachedSize = Size.Empty;

		public RemovableLabel()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            // Cache a reasonable starting font; will be adapted if Font changes.
            font = FontCache.TryCreateSemiboldFont(this.Font.FontFamily.Name, this.Font.SizeInPoints * 1.1f);
			AutoSize = true;
		}

		protected override Size GetPreferredSizeInternal(Size proposedSize)
		{
			// Return cached size when available
			if (cachedSize.IsEmpty)
			{
				// Measure directly with the cached font instance.
				TextFormatFlags flags = TextFormatFlags.Default | TextFormatFlags.HidePrefix;
				var textSize = TextRenderer.MeasureText(Text, font, new Size(int.MaxValue, int.MaxValue), flags);

				// Compose size from measured text size plus padding and the cross area (font.Height = square on Cross sign)
				cachedSize = new Size(textSize.Width + Padding.Horizontal + font.Height, textSize.Height + Padding.Vertical);
			}

			return cachedSize;
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);

			Invalidate();

			// Invalidate cached size and notify parent layout.
			cachedSize = Size.Empty;
			ResetPreferredSize();
		}
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
            // Cleared before scaling so layout during the scale measures again.
            cachedSize = Size.Empty; // Invalidate cached size before scaling
			base.ScaleControl(factor, specified);
		}

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
   
            cachedSize = Size.Empty;
            
			// Refresh local font cache to reflect primary control font.
			// font will be used to indent horizontal size of crossRect on OnLayout
			font = FontCache.TryCreateSemiboldFont(this.Font.FontFamily.Name, this.Font.SizeInPoints * 1.1f);
 
			ResetPreferredSize();
        }

        protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

            // Draw directly with the cached font instance.
            TextRenderer.DrawText(e.Graphics, this.Text, this.font, new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical), ForeColor, TextFormatFlags.Default | TextFormatFlags.VerticalCenter | TextFormatFlags.HidePrefix);

			if (mouseOver)
			{
				using (Pen pen = new Pen(mouseOverCross ? ForeColor : Color.Gray, ScaleUtils.Scale(this, 2)))
				{
					e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					Rectangle innerRect = crossRect;
					// Shrunk once more so the pen width stays inside the cross area.
					innerRect.Inflate(-1, -1);
					e.Graphics.DrawLine(pen, innerRect.Left, innerRect.Top, innerRect.Right, innerRect.Bottom);
					e.Graphics.DrawLine(pen, innerRect.Left, innerRect.Bottom, innerRect.Right, innerRect.Top);
					e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
				}
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);

			mouseOver = true;
			Invalidate();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			mouseOver = false;
			Invalidate();
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);

            int crossSize = font.Height; // Get font height
			// The cross sits at the right edge, vertically centred. A font height of 16 gives a
			// 10-pixel square after the 3-pixel inset on each side.
			crossRect = new Rectangle(Width - crossSize, (Height - crossSize) / 2, crossSize, crossSize);
            crossRect.Inflate(-3, -3);
        }

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			bool oldOverCross = mouseOverCross;
			mouseOverCross = crossRect.Contains(e.Location);
			if (oldOverCross != mouseOverCross) Invalidate();
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			// A click on the cross only raises NeedsRemove, and Click is never raised for it.
			if (crossRect.Contains(e.Location))
			{
				if (NeedsRemove != null) NeedsRemove(this, EventArgs.Empty);
			}
			else base.OnClick(EventArgs.Empty);
		}

		/// <summary>
		/// Left empty so Click fires only through OnMouseClick, never for a click on the cross.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			// Click is raised from OnMouseClick only, outside the cross
		}
	}
}
