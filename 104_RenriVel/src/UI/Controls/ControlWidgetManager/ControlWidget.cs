using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.Widget;

namespace RenriVel.UI.Controls.ControlWidgetManager
{
	/// <summary>
	/// One widget on the widget page: a rounded box with a header that shows the widget's image and
	/// title; the widget's own content sits below the header. The header is where the user grabs
	/// the widget to move it (<see cref="ControlWidgetManager"/>).
	/// </summary>
	public class ControlWidget : UserControl
	{
		protected const int HeaderHeight = 24;

		protected const int BorderRadius = 7;

		/// <summary>
		/// The title drawn in the header.
		/// </summary>
		protected string text = string.Empty;

		private Image image;

		public ControlWidget()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
				| ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
			Padding = new Padding(1, HeaderHeight, 1, 1);
		}

		/// <summary>
		/// The stored widget this control shows; null for a widget not from the store.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public WidgetPattern Pattern { get; set; }

		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get { return text; }
			set
			{
				text = value ?? string.Empty;
				Invalidate();
			}
		}

		/// <summary>
		/// The image drawn at the left of the header.
		/// </summary>
		[DefaultValue(null)]
		public Image Image
		{
			get { return image; }
			set
			{
				image = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The header, in client coordinates.
		/// </summary>
		public Rectangle HeaderRectangle => new Rectangle(0, 0, Width, ScaleUtils.Scale(this, HeaderHeight));

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			Invalidate();
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
			Padding = new Padding(1, ScaleUtils.Scale(this, HeaderHeight), 1, 1);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			DrawBorders(e.Graphics);
		}

		/// <summary>
		/// Draws the background, the header with image and title, and the border.
		/// </summary>
		protected virtual void DrawBorders(Graphics g)
		{
			if (g == null || Width <= 1 || Height <= 1)
				return;

			var theme = ThemeManager.Instance.ActiveTheme;
			var bounds = new Rectangle(0, 0, Width - 1, Height - 1);
			var header = HeaderRectangle;

			using (var background = new LinearGradientBrush(bounds, theme.WidgetBackgroundStart, theme.WidgetBackgroundEnd, LinearGradientMode.Vertical))
				g.FillRoundRectangle(background, bounds, BorderRadius);

			if (header.Height > 0)
			{
				using (var headerBrush = new LinearGradientBrush(header, theme.WidgetHeaderStart, theme.WidgetHeaderEnd, LinearGradientMode.Vertical))
					g.FillRoundRectangle(headerBrush, header.X, header.Y, header.Width - 1, header.Height, BorderRadius, true, false);

				int textLeft = ScaleUtils.Scale(this, 6);
				if (image != null)
				{
					int imageSize = Math.Min(header.Height - ScaleUtils.Scale(this, 6), image.Height);
					g.DrawImage(image, new Rectangle(textLeft, (header.Height - imageSize) / 2, imageSize, imageSize));
					textLeft += imageSize + ScaleUtils.Scale(this, 4);
				}

				var textRect = new Rectangle(textLeft, 0, Math.Max(0, header.Width - textLeft - ScaleUtils.Scale(this, 6)), header.Height);
				const TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix;
				// The light colour is the shadow one pixel below the text.
				textRect.Offset(0, 1);
				TextRenderer.DrawText(g, text, Font, textRect, theme.WidgetHeaderFontColorLight, flags);
				textRect.Offset(0, -1);
				TextRenderer.DrawText(g, text, Font, textRect, theme.WidgetHeaderFontColorDark, flags);
			}

			using (var border = new Pen(theme.WidgetBorder))
				g.DrawRoundRectangle(border, bounds, BorderRadius);
		}

		/// <summary>
		/// Takes a picture of the widget as it is shown, for the copy dragged while it is moved.
		/// </summary>
		public virtual Bitmap CustomDrawToBitmap()
		{
			var bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
			DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
			return bitmap;
		}

		/// <summary>
		/// Reloads the widget's content.
		/// </summary>
		public virtual void RefreshWidgetData()
		{
		}
	}
}
