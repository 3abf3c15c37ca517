/*
 * Draws a picture box that, when an image list is set, also paints the list's image at
 * ImageListDefaultSize scaled with ScaleUtils.Scale, positioned by ImageAlign. Changing the list
 * or the size re-applies auto-sizing and repaints, while alignment and inversion only repaint.
 * Auto-sizing and painting use the same scaled size, so with AutoSizing on the image fills the
 * client area. After the image is drawn, the base PictureBox painting still runs.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
    /// <summary>
    /// The kit's picture box: a <see cref="PictureBox"/> that can instead show a multi-size image from
    /// the kit's <see cref="RenriVel.Common.UI.ImageList.ImageList"/> at <see cref="ImageListDefaultSize"/>
    /// (scaled to the display), placed by <see cref="ImageAlign"/>, inverted for dark backgrounds when
    /// <see cref="Invert"/> is set.
    /// </summary>
    public class PictureBoxEx : PictureBox
    {
        /// <summary>
        /// Null makes the box paint as a plain PictureBox.
        /// </summary>
        private RenriVel.Common.UI.ImageList.ImageList imageList;
        private ContentAlignment imageAlign = ContentAlignment.MiddleCenter;
        /// <summary>
        /// Unscaled; it is scaled to the display each time it is used.
        /// </summary>
        private Size imageListDefaultSize = new Size(16, 16);
        /// <summary>
        /// Passed to the image-list lookup as its inversion flag.
        /// </summary>
        private bool invert;
        /// <summary>
        /// Has an effect only while an image list is set.
        /// </summary>
        private bool autoSizing;

        [DefaultValue(null)]
        public RenriVel.Common.UI.ImageList.ImageList ImageList
        {
            get { return imageList; }
            set { imageList = value; applyAutoSizing(); Invalidate(); }
        }

        [DefaultValue(ContentAlignment.MiddleCenter)]
        public ContentAlignment ImageAlign
        {
            get { return imageAlign; }
            set { imageAlign = value; Invalidate(); }
        }

        public Size ImageListDefaultSize
        {
            get { return imageListDefaultSize; }
            set { imageListDefaultSize = value; applyAutoSizing(); Invalidate(); }
        }

        [DefaultValue(false)]
        public bool Invert
        {
            get { return invert; }
            set { invert = value; Invalidate(); }
        }

        /// <summary>
        /// Whether the box takes the size of the image-list image it shows
        /// (<see cref="ImageListDefaultSize"/>, scaled to the display).
        /// </summary>
        [DefaultValue(false)]
        public bool AutoSizing
        {
            get { return autoSizing; }
            set { autoSizing = value; applyAutoSizing(); }
        }

        /// <summary>
        /// Resizes only when both conditions hold; turning AutoSizing off, or clearing the list,
        /// leaves the current Size unchanged.
        /// </summary>
        private void applyAutoSizing()
        {
            if (autoSizing && imageList != null)
            {
                Size = ScaleUtils.Scale(this, imageListDefaultSize);
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            if (imageList == null)
            {
                base.OnPaint(pe);
                return;
            }

            // The same scaled size that applyAutoSizing gives the box.
            Size size = ScaleUtils.Scale(this, imageListDefaultSize);
            // May return null; then no image is drawn, but the base painting still runs.
            Image image = imageList.GetSuitableImageForSize(pe.Graphics, size, invert);
            if (image != null)
            {
                Rectangle client = ClientRectangle;
                int x = client.X, y = client.Y;
                // Left alignments keep x at client.X; horizontal and vertical placement are chosen
                // separately.
                switch (imageAlign)
                {
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        // Example: a client width of 40 and an image width of 16 move x by 12. An
                        // image wider than the client gives a negative offset and is cut off on
                        // both sides.
                        x += (client.Width - size.Width) / 2;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        x += client.Width - size.Width;
                        break;
                }
                // Top alignments keep y at client.Y.
                switch (imageAlign)
                {
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        y += (client.Height - size.Height) / 2;
                        break;
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        // Bottom alignment puts the image's lower edge on the client's lower edge.
                        y += client.Height - size.Height;
                        break;
                }
                pe.Graphics.DrawImage(image, new Rectangle(new Point(x, y), size));
            }
            // Paint handlers attached by callers still run after the image.
            base.OnPaint(pe);
        }
    }
}
