using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace RenriVel.Utils
{
    /// <summary>
    /// Builds four variants of one icon: as given, crossed out, and faded versions of each.
    /// </summary>
    public class SettingImages
    {
        #region Class Variables
        private Image[] images;
        #endregion
        #region Constructor
        public SettingImages(Image image)
        {
            //Get thickness of red x's
            float lineWidth = 2.5f;
            //Get the distance the x's fall from the edge
            float strokeOffset = (float)((Math.Sqrt(2.0) * lineWidth));
            //Create the pen for the red x's
            Pen redPen = new Pen(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00), 1.8f);
            //Set some alpha constants
            float lowAlpha = 0.4f;
            // Alpha multipliers: 0.4 for the faded variants, 0.8 for the crossed-out one.
            float highAlpha = 0.8f;

            //Create the 2 ImageAttributes for alpha blending
            ColorMatrix lowAlphaColorMatrix;
            ImageAttributes lowAlphaAttributes = new ImageAttributes();
            //Create the value for the low alpha matrix
            lowAlphaColorMatrix = new ColorMatrix();
            //Set the appropriate value in the 4th row / 4th column
            lowAlphaColorMatrix.Matrix33 *= lowAlpha;
            lowAlphaAttributes.SetColorMatrix(lowAlphaColorMatrix);

            //Create high alpha matrix
            ColorMatrix highAlphaColorMatrix;
            ImageAttributes highAlphaAttributes = new ImageAttributes();
            //Create the value for the high alpha matrix
            highAlphaColorMatrix = new ColorMatrix(
                new float[][]{ new float[] {.3f, .3f, .3f, 0f, 0f},
                new float[] {.59f, .59f, .59f, 0f, 0f}, 
                new float[] {.11f, .11f, .11f, 0f, 0f},
                new float[] {0f, 0f, 0f, 1f, 0f}, 
                new float[] {0f, 0f, 0f, 0f, 1f},
                new float[] {0f, 0f, 0f, 0f, 1f}});
            highAlphaColorMatrix.Matrix33 *= highAlpha;
            highAlphaAttributes.SetColorMatrix(highAlphaColorMatrix);

            //Create the rectangle for the full image size
            Image templateImage = image;
            Rectangle imageRectangle = new Rectangle(0, 0, image.Width, image.Height);
            // Offsets are sqrt(2) x 2.5 ≈ 3.54 px from each edge so the line ends stay inside the
            // image.
            RectangleF tcRect = new RectangleF(strokeOffset, strokeOffset,
                image.Width - ((2.0f * strokeOffset) + 1), image.Height - ((2.0f * strokeOffset) + 1));

            //Create the two-state image with the red X
            Bitmap twoState = new Bitmap(image.Width, image.Height);

            Graphics gfx = Graphics.FromImage(twoState);
            // Greyed icon is drawn before the smoothing settings are applied, so those settings
            // affect only the red lines.
            gfx.DrawImage(image, imageRectangle, 0, 0, image.Width, image.Height,
                GraphicsUnit.Pixel, highAlphaAttributes);
            //Use anti-aliasing, hQBic, and smoothing to make it pretty
            gfx.CompositingQuality = CompositingQuality.HighQuality;
            gfx.InterpolationMode = InterpolationMode.HighQualityBilinear;
            gfx.SmoothingMode = SmoothingMode.HighQuality;
            //Draw the x's on the two state image
            gfx.DrawLine(redPen, strokeOffset, strokeOffset,
                image.Width - strokeOffset - 1, image.Height - strokeOffset - 1);
            gfx.DrawLine(redPen, strokeOffset, image.Height - strokeOffset - 1,
                image.Width - strokeOffset - 1, strokeOffset);

            //Create the two-state disabled image
            Bitmap twoStateAlpha = new Bitmap(image.Width, image.Height);
            gfx = Graphics.FromImage(twoStateAlpha);
            gfx.DrawImage(image, imageRectangle, 0, 0, image.Width, image.Height,
                GraphicsUnit.Pixel, lowAlphaAttributes);

            //Create the three-state disabled image
            Bitmap threeStateAlpha = new Bitmap(image.Width, image.Height);
            gfx = Graphics.FromImage(threeStateAlpha);
            // Fades the crossed-out bitmap, so it must already carry its red lines at this point.
            gfx.DrawImage(twoState, imageRectangle, 0, 0, image.Width, image.Height,
                GraphicsUnit.Pixel, lowAlphaAttributes);

            // Order matters: Yes, No, YesAlpha and NoAlpha read indexes 0 to 3. Index 0 is the
            // caller's own image object.
            images = new Image[]{ templateImage, twoState, twoStateAlpha, threeStateAlpha };
        }
        #endregion

        #region Class Properties
        public Image Yes
        {
            get { return images[0]; }
        }

        public Image No
        {
            get { return images[1]; }
        }

        public Image YesAlpha
        {
            get { return images[2]; }
        }

        public Image NoAlpha
        {
            get { return images[3]; }
        }
        #endregion
    }
}
