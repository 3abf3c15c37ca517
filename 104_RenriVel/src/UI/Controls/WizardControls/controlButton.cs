/*
 * Draws a button from a face bitmap stretched over the control, a translucent state overlay, and
 * an image and text centred together, all in OnPaint. The mouse overrides set two flags, hover and
 * pressed, and invalidate on each change. OnPaint reads those flags with Enabled to choose the
 * face, the overlay, the text colour and a one-pixel press offset. Every property setter and a
 * text change also invalidate, so changes show at once.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// A bitmap button: its face is <see cref="BitmapSource"/> (or <see cref="DisabledBitmapSource"/>
    /// while disabled) drawn over the whole control, with <see cref="Image"/> and the text centred on it.
    /// <see cref="ButtonType.PushAndHighlight"/> lightens the face under the mouse and darkens it while
    /// pressed.
    /// </summary>
    public class controlButton : Control
    {
        public enum ButtonType
        {
            PushAndHighlight,
        }

        protected Image image;
        private Image bitmapSource;
        private Image disabledBitmapSource;
        private ButtonType type = ButtonType.PushAndHighlight;
        private bool hover;
        private bool pressed;

        public controlButton()
        {
            // UserPaint with AllPaintingInWmPaint and double buffering lets OnPaint draw every
            // layer without flicker. ResizeRedraw repaints after a resize, so the stretched face
            // keeps filling the control.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
        }

        [DefaultValue(ButtonType.PushAndHighlight)]
        public ButtonType Type
        {
            get { return type; }
            set { type = value; Invalidate(); }
        }

        [DefaultValue(null)]
        public Image BitmapSource
        {
            get { return bitmapSource; }
            set { bitmapSource = value; Invalidate(); }
        }

        [DefaultValue(null)]
        public Image DisabledBitmapSource
        {
            get { return disabledBitmapSource; }
            set { disabledBitmapSource = value; Invalidate(); }
        }

        [DefaultValue(null)]
        public virtual Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        /// <summary>
        /// Subclasses can override this to change how the face is drawn; src is the whole bitmap
        /// and dest the client area.
        /// </summary>
        protected virtual void drawBackgroundImage(PaintEventArgs e, Image image, Rectangle dest, Rectangle src)
        {
            e.Graphics.DrawImage(image, dest, src, GraphicsUnit.Pixel);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Without a disabled bitmap, a disabled button keeps its normal face; only the missing
            // overlay and the grey text show that it is disabled.
            Image face = !Enabled && disabledBitmapSource != null ? disabledBitmapSource : bitmapSource;
            if (face != null)
                drawBackgroundImage(e, face, ClientRectangle, new Rectangle(Point.Empty, face.Size));

            if (Enabled && type == ButtonType.PushAndHighlight && (hover || pressed))
            {
                // Pressed wins over hover: alpha 48 of 255 darkens the face when pressed and
                // lightens it otherwise.
                using (var brush = new SolidBrush(pressed ? Color.FromArgb(48, Color.Black) : Color.FromArgb(48, Color.White)))
                    e.Graphics.FillRectangle(brush, ClientRectangle);
            }

            Size textSize = string.IsNullOrEmpty(Text) ? Size.Empty : TextRenderer.MeasureText(e.Graphics, Text, Font);
            // The 8-pixel gap is added only when there is both an image and text. For example,
            // width 100, image 16 and text 40 give imageWidth 24 and x = (100-24-40)/2 = 18, so
            // the image sits at 18 and the text at 42.
            int imageWidth = image == null ? 0 : image.Width + (textSize.Width > 0 ? 8 : 0);
            // While pressed, the content moves one pixel right and one down.
            int x = (Width - imageWidth - textSize.Width) / 2 + (pressed ? 1 : 0);
            int offsetY = pressed ? 1 : 0;
            if (image != null)
            {
                e.Graphics.DrawImage(image, new Rectangle(x, (Height - image.Height) / 2 + offsetY, image.Width, image.Height));
                x += imageWidth;
            }
            if (textSize.Width > 0)
                TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(x, (Height - textSize.Height) / 2 + offsetY, textSize.Width, textSize.Height),
                    Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.NoPadding);

            base.OnPaint(e);
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            hover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            hover = false;
            // Leaving also clears pressed, so the darkened face ends when the pointer leaves.
            pressed = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button shows the pressed look.
            if (e.Button == MouseButtons.Left)
            {
                pressed = true;
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // A release of any button clears pressed.
            pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }
    }
}
