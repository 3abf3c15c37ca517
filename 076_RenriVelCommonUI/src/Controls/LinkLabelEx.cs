/*
 * Draws a link label whose text is followed by an image from the kit's image list. Room for the
 * image is reserved by widening the right padding whenever the list, the spacing or the font
 * changes. OnPaint then draws the image just after the measured text, centred on it vertically.
 * The image side is two thirds of the font height, and the spacing is scaled with ScaleUtils.Scale
 * in both places, so the reserved room and the drawn offset agree.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
    /// <summary>
    /// The kit's link label: a <see cref="LinkLabel"/> that can show a multi-size image from the kit's
    /// <see cref="RenriVel.Common.UI.ImageList.ImageList"/> after its text (e.g. the arrow of an "advanced options" link),
    /// <see cref="ImageSpacing"/> pixels away, optionally tinted in the link colour.
    /// </summary>
    public class LinkLabelEx : LinkLabel
    {
        /// <summary>
        /// Null means no image is drawn and no extra right padding is kept.
        /// </summary>
        private RenriVel.Common.UI.ImageList.ImageList imageList;
        private int imageSpacing;
        private bool tintImageWithLinkColor;

        /// <summary>
        /// Hides LinkLabel's own ImageList with the kit's type; setting it recomputes the padding.
        /// </summary>
        [DefaultValue(null)]
        public new RenriVel.Common.UI.ImageList.ImageList ImageList
        {
            get { return imageList; }
            set
            {
                imageList = value;
                updateImagePadding();
            }
        }

        /// <summary>
        /// Unscaled pixels; they are scaled wherever they are used.
        /// </summary>
        [DefaultValue(0)]
        public int ImageSpacing
        {
            get { return imageSpacing; }
            set
            {
                imageSpacing = value;
                updateImagePadding();
            }
        }

        /// <summary>
        /// Only repaints, because the padding does not depend on tinting.
        /// </summary>
        [DefaultValue(false)]
        public bool TintImageWithLinkColor
        {
            get { return tintImageWithLinkColor; }
            set
            {
                tintImageWithLinkColor = value;
                Invalidate();
            }
        }

        private Size imageSize
        {
            get
            {
                // Integer division: a font height of 15 gives a side of 10.
                int side = Font.Height * 2 / 3;
                return new Size(side, side);
            }
        }

        private void updateImagePadding()
        {
            // Only the right padding changes. Example: side 10 and spacing 4 scaled to 4 give a
            // right padding of 14; without a list it goes back to 0, replacing any value set by
            // hand.
            Padding = new Padding(Padding.Left, Padding.Top, imageList == null ? 0 : imageSize.Width + ScaleUtils.Scale(this, imageSpacing), Padding.Bottom);
            Invalidate();
        }

        protected override void OnFontChanged(System.EventArgs e)
        {
            base.OnFontChanged(e);
            // The image size follows the font height, so the reserved room must follow too.
            updateImagePadding();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paints the text first; the image goes beside it.
            base.OnPaint(e);
            if (imageList == null)
                return;

            Size size = imageSize;
            Image image = tintImageWithLinkColor
                ? imageList.GetSuitableImageForSizeRecolored(e.Graphics, size, Color.Black, Enabled ? LinkColor : DisabledLinkColor)
                : imageList.GetSuitableImageForSize(size, false);
            // The list may have no image suited to the size; then nothing extra is drawn.
            if (image == null)
                return;

            Size textSize = TextRenderer.MeasureText(e.Graphics, Text, Font);
            int x = Padding.Left + textSize.Width + ScaleUtils.Scale(this, imageSpacing);
            // Centres on the text line: text height 17 and image height 10 give an offset of 3.
            int y = Padding.Top + (textSize.Height - size.Height) / 2;
            e.Graphics.DrawImage(image, new Rectangle(new Point(x, y), size));
        }
    }
}
