/*
 * A control paints a caption above a framed theme preview, changing the caption colour and frame
 * image when selected. The caption font is rebuilt at construction, on font change and on scaling.
 * Each paint recomputes the caption, frame and preview rectangles from the current width and scale
 * factor. Setting Image, IsSelected or Text invalidates the control so it repaints.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;

namespace RenriVel.UI.Controls.WizardControls
{
	public class ThemeSelector : Control
	{
		private const int SHADOW_WIDTH = 3;
		private const int SHADOW_TOP_MARGIN = 10;

		private Image image = null;
		private Font font = null;
		/// <summary>
		/// These are recomputed on every paint and are not kept up to date between paints.
		/// </summary>
		private Rectangle imageRect, textRect, shadowImageRect;
		private bool isSelected = false;

		[System.ComponentModel.DefaultValue(null)]
		public Image Image
		{
			get
			{
				return image;
			}

			set
			{
				image = value;
				Invalidate();
			}
		}

		[System.ComponentModel.DefaultValue(false)]
		public bool IsSelected
		{
			get
			{
				return isSelected;
			}

			set
			{
				isSelected = value;
				Invalidate();
			}
		}

		public ThemeSelector()
			: base()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
			setFont();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);

			Invalidate();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			setFont();
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);

			setFont();
		}

		private void setFont()
		{
			// The caption uses an 18-point semibold face of the system message-box font, scaled
			// for this control, so the control's own Font property only triggers this rebuild and
			// is not drawn.
			this.font = ScaleUtils.ScaleFont(this, FontCache.TryCreateSemiboldFont(SystemFonts.MessageBoxFont.Name, 18));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			textRect = new Rectangle(0, 0, Width, font.Height);

			SizeF factor = ScaleUtils.GetScaleFactor(this);

			var imageSize = new Size(ScaleUtils.Scale(factor, Properties.Resources.theme_unselected.Width),
				ScaleUtils.Scale(factor, Properties.Resources.theme_unselected.Height));

			// The frame's size comes from the unselected image, so the selected image is also
			// stretched to that size.
			shadowImageRect = new Rectangle((Width - imageSize.Width) / 2, textRect.Bottom + SHADOW_TOP_MARGIN, imageSize.Width, imageSize.Height);

			imageRect = shadowImageRect;
			// If the scaled shadow width is 3, a 100-wide frame yields a 94-wide preview.
			imageRect.Inflate(ScaleUtils.Scale(factor, -SHADOW_WIDTH), ScaleUtils.Scale(factor, -SHADOW_WIDTH));

			TextRendererEx.DrawText(e.Graphics, Text, font, textRect,
				isSelected ? Color.FromArgb(132, 172, 221) : ForeColor,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix);

			// The frame is drawn first so that the preview covers its inner area.
			e.Graphics.DrawImage(isSelected ? Properties.Resources.theme_selected : Properties.Resources.theme_unselected, shadowImageRect);

			if (image != null)
			{
				e.Graphics.DrawImage(image, imageRect);
			}
		}
	}
}
