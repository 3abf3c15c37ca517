using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
    

namespace RenriVel.UI.Controls
{
    public class ControlButtonAutoSize : controlButton
    {
        [DefaultValue(10)]
        public int BackgroundImageCornerPixels
        {
            get { return backgroundImageCornerPixels; }
            set { backgroundImageCornerPixels = value; }
        }
        int backgroundImageCornerPixels = 10;
        System.EventHandler onPreferredSizeChangedHandler;
        Size preferredSize=Size.Empty;
        public ControlButtonAutoSize()
        {
            AutoSize = true;
        }
        protected override void drawBackgroundImage(PaintEventArgs e, Image image, Rectangle dest, Rectangle src)
        {
            // The image is split into a fixed left corner, a stretched middle and a fixed right
            // corner, so rounded ends keep their shape at any width. With 10 corner pixels and
            // Width 100 the middle strip is 80 pixels. At Width 20 or less there is no middle
            // left, so the base drawing is used.
            if (this.Width > 2 * backgroundImageCornerPixels)
            {
                e.Graphics.DrawImage(image, new Rectangle(dest.Location, new Size(backgroundImageCornerPixels, dest.Height)),
                    new Rectangle(src.Location, new Size(backgroundImageCornerPixels, src.Height)), GraphicsUnit.Pixel);
                e.Graphics.DrawImage(image, new Rectangle(dest.X + backgroundImageCornerPixels, dest.Y, this.Width - 2 * backgroundImageCornerPixels, dest.Height),
                    new Rectangle(src.X + backgroundImageCornerPixels, src.Y, this.Width - 2 * backgroundImageCornerPixels, src.Height), GraphicsUnit.Pixel);
                // The right corner is placed at this.Width rather than dest.Right, so it assumes
                // dest spans the whole control width.
                e.Graphics.DrawImage(image, new Rectangle(this.Width - backgroundImageCornerPixels, dest.Y, backgroundImageCornerPixels, dest.Height),
                    new Rectangle(src.Right - backgroundImageCornerPixels, src.Y, backgroundImageCornerPixels, src.Height), GraphicsUnit.Pixel);
            }
            else
            {
                base.drawBackgroundImage(e, image, dest, src);
            }
        }
        /// <summary>
        /// Calculate the preferred size of the control, based on the proposed size.
        /// </summary>
        /// <param name="proposedSize">A size representing the width and height constraints to apply.</param>
        /// <returns>An ordered pair of type <seealso cref="T:System.Drawing.Size"/> representing the width 
        /// and height of a preferred rectangular area for control text.</returns>
        /// <remarks>If an empty proposed size is passed, the base preferred size will be used, otherwise the 
        /// width and/or height of the proposed size is used if it contains a non-zero element.</remarks>
        public override Size GetPreferredSize(Size proposedSize)
        {
            // An empty size means it was reset by a change of text or image, so it is measured
            // lazily on the next layout request.
            if (preferredSize.IsEmpty)
                UpdatePreferredSize();

            if (proposedSize.IsEmpty)
                return preferredSize;
            else
            {
                Size adjustedPreferredSize = preferredSize;
                if (adjustedPreferredSize.Width == 0)
                    adjustedPreferredSize.Width = proposedSize.Width < System.Int32.MaxValue ? proposedSize.Width : Width;
                if (adjustedPreferredSize.Height == 0)
                    adjustedPreferredSize.Height = proposedSize.Height < System.Int32.MaxValue ? proposedSize.Height : Height;
                // When docked and able to shrink, the result never falls below the current size,
                // so the dock layout does not collapse the button.
                if (GetAutoSizeMode() == AutoSizeMode.GrowAndShrink && Dock != DockStyle.None)
                    adjustedPreferredSize = new Size(Math.Max(adjustedPreferredSize.Width, Width), Math.Max(adjustedPreferredSize.Height, Height));

                return adjustedPreferredSize;
            }
        }

        /// <summary>
        /// Sets the value of the <see cref="PreferredSize" /> property to the
        /// specified value and raises a <see cref="PreferredSizeChanged" />
        /// event if the new value is different from the previous value.
        /// </summary>
        /// <param name="value">The new value of the <see cref="PreferredSize" /> property.</param>
        protected virtual void setPreferredSize(Size value)
        {
            // The comparison prevents a layout loop: an unchanged size raises no event and
            // triggers no relayout.
            if (preferredSize != value)
            {
                preferredSize = value;
                OnPreferredSizeChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Resets the value of the <see cref="PreferredSize" /> property back
        /// to the default value, <see cref="Size.Empty" />.
        /// </summary>
        public void ResetPreferredSize()
        {
            setPreferredSize(Size.Empty);
        }

        /// <summary>
        /// Determines the preferred size of this <see cref="ControlButtonAutoSize" />
        /// instance based on the size of its text and raises the 
        /// <see cref="PreferredSizeChanged" /> event.
        /// </summary>
        protected virtual void UpdatePreferredSize()
        {
            // Height is the font height plus 4. Width is the text width plus 15, and an image adds
            // its width plus 8. For 40-pixel text and a 16-pixel image that gives 0 + 24 + 55 =
            // 79.
            Size newPreferredSize = new Size(0, Font.Height + 4);
            if (Image != null)
                newPreferredSize.Width = newPreferredSize.Width + Image.Width + 8;

            // CreateGraphics forces a window handle, so this must run on the UI thread.
            using (Graphics g = CreateGraphics())
            {
                newPreferredSize.Width = newPreferredSize.Width +
                    TextRenderer.MeasureText(g, Text, Font).Width + 15;
            }

            setPreferredSize(newPreferredSize);
        }
        /// <summary>
        /// Raises the <see cref="PreferredSizeChanged" /> event and adjusts
        /// the size of this <see cref="ControlButtonAutoSize" /> if the
        /// <see cref="AutoSize" /> property is set to true.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
        protected virtual void OnPreferredSizeChanged(EventArgs e)
        {
            if (onPreferredSizeChangedHandler != null)
                onPreferredSizeChangedHandler(this, e);

            if (AutoSize)
            {
                Control parent = Parent;

                if (parent == null)
                {
                    // Without a parent nobody runs layout, so the size is applied directly;
                    // otherwise the parent relays out with this control as the affected one.
                    Size = PreferredSize;
                }
                else
                {
                    parent.PerformLayout(this, "PreferredSize");
                }
            }
        }

        /// <summary>
        /// This event is raised when the value of the <see cref="PreferredSize" />
        /// property has changed.  This gives any parent controls an opportunity 
        /// to resize and/or reposition as appropriate when the size of this object
        /// changes.
        /// </summary>
        public event EventHandler PreferredSizeChanged
        {
            add { onPreferredSizeChangedHandler += value; }
            remove { onPreferredSizeChangedHandler -= value; }
        }

        /// <summary>
        /// Raises the TextChanged event and updates the <see cref="PreferredSize" />, if appropriate.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Only clears the cached size, so text measurement waits until the next
            // GetPreferredSize.
            ResetPreferredSize();
        }

        /// <summary>
        /// Gets or sets the image displayed on a <see cref="ControlButtonAutoSize" />.
        /// </summary>
        /// <value>
        /// An <see cref="Image" /> displayed by the control.  The default is a
        /// value of null.
        /// </value>
        public override Image Image
        {
            get
            {
                return image;
            }

            set
            {
                image = value;
                ResetPreferredSize();
            }
        }
    }
}
