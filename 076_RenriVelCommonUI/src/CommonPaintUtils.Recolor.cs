using System.Drawing;

namespace RenriVel.Common.UI
{
    // Recolouring images: the image lists and the sidebar boxes draw status-coloured icons with it.
    public static partial class CommonPaintUtils
    {
        /// <summary>
        /// A new bitmap of <paramref name="image"/> with every pixel of colour <paramref name="from"/>
        /// (alpha aside) drawn in <paramref name="to"/>, the pixel's alpha kept.
        /// </summary>
        public static Bitmap RecolorImage(this Image image, Color from, Color to)
        {
            var bitmap = new Bitmap(image);
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    var pixel = bitmap.GetPixel(x, y);
                    if (pixel.R == from.R && pixel.G == from.G && pixel.B == from.B)
                        bitmap.SetPixel(x, y, Color.FromArgb(pixel.A, to));
                }
            }
            return bitmap;
        }
    }
}
