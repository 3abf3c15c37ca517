/*
 * A self-drawn, focusable option tile with an optional image from an image list, beside a bold
 * caption and a description underneath. Checking one tile unchecks every other ControlOptionButton
 * under the same parent. A click, the space key, or gaining focus checks it; the focus case
 * applies unless a derived class turns CheckOnFocus off. GetPreferredSize and OnPaint use the same
 * padding, image column and wrapped text, so the measured size matches what is drawn. Derived
 * options can take over the caption through DrawText.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Controls
{
	/// <summary>
	/// A large selectable option: an image, a caption and a description under it. Options that share
	/// a parent act like radio buttons: checking one unchecks the others.
	/// </summary>
	public class ControlOptionButton : Control
	{
		private bool isChecked;
		/// <summary>
		/// True between MouseEnter and MouseLeave; it gives a lighter background tint than the
		/// checked one.
		/// </summary>
		private bool mouseOver;
		private string description = "";
		private RenriVel.Common.UI.ImageList.ImageList? imageList;
		private Size imageSize = new Size(32, 32);

		/// <summary>The caption's font (bold form of the control's font) and its last drawn rectangle.</summary>
		protected Font captionFont;
		/// <summary>
		/// Reset on each paint, after DrawText may have changed it.
		/// </summary>
		protected Rectangle textRect;

		public ControlOptionButton()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
				| ControlStyles.UserPaint | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor, true);
			// Built from the font current at construction; OnFontChanged replaces it whenever Font
			// changes.
			captionFont = new Font(Font, FontStyle.Bold);
			TabStop = true;
			AutoSize = true;
		}

		protected override Size DefaultSize => new Size(300, 64);

		public event EventHandler? CheckedChanged;

		[DefaultValue(false)]
		public bool Checked
		{
			get => isChecked;
			set
			{
				if (isChecked == value)
					return;
				isChecked = value;
				// There is no group here: every option tile sharing the parent is unchecked, each
				// raising its own CheckedChanged before this one raises its own.
				if (value && Parent != null)
				{
					foreach (Control sibling in Parent.Controls)
					{
						if (sibling != this && sibling is ControlOptionButton other)
							other.Checked = false;
					}
				}
				Invalidate();
				OnCheckedChanged(EventArgs.Empty);
			}
		}

		/// <summary>Text shown under the caption.</summary>
		[DefaultValue("")]
		public string Description
		{
			get => description;
			set
			{
				// Null is stored as an empty string, which painting and measuring treat as having
				// no description.
				description = value ?? "";
				Invalidate();
			}
		}

		public RenriVel.Common.UI.ImageList.ImageList? ImageList
		{
			get => imageList;
			set
			{
				imageList = value;
				Invalidate();
			}
		}

		public Size ImageSize
		{
			get => imageSize;
			set
			{
				imageSize = value;
				Invalidate();
			}
		}

		[DefaultValue(true)]
		public bool AllowImageInvert { get; set; } = true;

		public ImageInvertAlgorithm ImageInvertAlgorithm { get; set; }

		/// <summary>Whether moving the focus onto the option checks it, as with radio buttons.</summary>
		protected virtual bool CheckOnFocus => true;

		protected virtual void OnCheckedChanged(EventArgs e)
		{
			CheckedChanged?.Invoke(this, e);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			// The old bold font is disposed before a new one is built from the new Font.
			captionFont.Dispose();
			captionFont = new Font(Font, FontStyle.Bold);
			base.OnFontChanged(e);
		}

		protected override void OnClick(EventArgs e)
		{
			// Focus comes first: with CheckOnFocus, OnGotFocus has already checked the option, and
			// the explicit set covers derived options where it is off.
			Focus();
			Checked = true;
			base.OnClick(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			if (CheckOnFocus)
				Checked = true;
			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			mouseOver = true;
			Invalidate();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			mouseOver = false;
			Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Space checks the option and raises Click as a mouse click would, then marks the key
			// handled.
			if (e.KeyCode == Keys.Space)
			{
				Checked = true;
				OnClick(EventArgs.Empty);
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			Invalidate();
			base.OnTextChanged(e);
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			Padding pad = ScaleUtils.Scale(this, new Padding(8));
			Size image = imageList != null ? ScaleUtils.Scale(this, imageSize) : Size.Empty;
			// A proposed width of 0 or 1, or an unbounded one, means no width limit, so the
			// current Width is kept with a floor of 200; for example, a Width of 150 gives 200.
			int width = proposedSize.Width > 1 && proposedSize.Width < int.MaxValue ? proposedSize.Width : Math.Max(Width, 200);
			// The width left for text: with 8-pixel padding and a 32-pixel image, 300 - 16 - (32 +
			// 8) = 244. It never drops below 1.
			int textWidth = Math.Max(1, width - pad.Horizontal - (image.Width > 0 ? image.Width + pad.Left : 0));
			TextFormatFlags flags = TextFormatFlags.WordBreak | TextFormatFlags.HidePrefix;
			int textHeight = TextRenderer.MeasureText(Text, captionFont, new Size(textWidth, int.MaxValue), flags).Height;
			if (description.Length > 0)
				textHeight += TextRenderer.MeasureText(description, Font, new Size(textWidth, int.MaxValue), flags).Height;
			// The height is the taller of the text block and the image, plus top and bottom
			// padding.
			return new Size(width, Math.Max(textHeight, image.Height) + pad.Vertical);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle bounds = ClientRectangle;
			Color fore = Enabled ? ForeColor : SystemColors.GrayText;
			if (isChecked || mouseOver)
			{
				// The highlight colour is drawn at alpha 48 when checked and 24 when only hovered.
				using var back = new SolidBrush(Color.FromArgb(isChecked ? 48 : 24, SystemColors.Highlight));
				g.FillRectangle(back, bounds);
			}
			if (isChecked)
			{
				using var pen = new Pen(SystemColors.Highlight);
				// Subtracting one from width and height keeps the right and bottom border lines
				// inside the client area.
				g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			}

			Padding pad = ScaleUtils.Scale(this, new Padding(8));
			Rectangle content = new Rectangle(bounds.X + pad.Left, bounds.Y + pad.Top, bounds.Width - pad.Horizontal, bounds.Height - pad.Vertical);
			if (imageList != null)
			{
				Size size = ScaleUtils.Scale(this, imageSize);
				// Dark-on-light images are inverted on a dark background.
				Image img = imageList.GetSuitableImageForSize(g, size, AllowImageInvert && BackColor.IsDarkColor());
				// The image sits at the content's left edge, centred vertically; the text then
				// starts one left padding after it.
				var imageRect = new Rectangle(content.Left, content.Top + (content.Height - size.Height) / 2, size.Width, size.Height);
				if (Enabled)
					g.DrawImage(img, imageRect);
				else
					ControlPaint.DrawImageDisabled(g, img, imageRect.X, imageRect.Y, BackColor);
				content = Rectangle.FromLTRB(imageRect.Right + pad.Left, content.Top, content.Right, content.Bottom);
			}

			TextFormatFlags flags = TextFormatFlags.WordBreak | TextFormatFlags.HidePrefix;
			int captionHeight = TextRenderer.MeasureText(Text, captionFont, new Size(content.Width, int.MaxValue), flags).Height;
			int descriptionHeight = description.Length > 0 ? TextRenderer.MeasureText(description, Font, new Size(content.Width, int.MaxValue), flags).Height : 0;
			// Caption and description are centred as one block. When they are taller than the
			// content, Math.Max pins them to the top instead.
			int top = content.Top + Math.Max(0, (content.Height - captionHeight - descriptionHeight) / 2);
			textRect = new Rectangle(content.Left, top, content.Width, captionHeight);
			// textRect is passed by reference and the description is placed below its Bottom, so a
			// derived DrawText that moves or resizes it moves the description too.
			DrawText(Text, e, fore, ref textRect, flags, content.Width);
			if (descriptionHeight > 0)
				TextRenderer.DrawText(g, description, Font, new Rectangle(content.Left, textRect.Bottom, content.Width, descriptionHeight), fore, flags);

			// The focus rectangle is drawn 2 pixels inside the control's edges.
			if (Focused && ShowFocusCues)
				ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(bounds, -2, -2));
			base.OnPaint(e);
		}

		/// <summary>Draws the caption into <paramref name="textRectangle"/>; a derived option may add to it.</summary>
		protected virtual void DrawText(string text, PaintEventArgs e, Color foreColor, ref Rectangle textRectangle, TextFormatFlags flagsToUse, int textWidth)
		{
			TextRenderer.DrawText(e.Graphics, text, captionFont, textRectangle, foreColor, flagsToUse);
		}

		protected override void Dispose(bool disposing)
		{
			// The caption font is created by this control, so it is disposed here.
			if (disposing)
				captionFont.Dispose();
			base.Dispose(disposing);
		}
	}
}
