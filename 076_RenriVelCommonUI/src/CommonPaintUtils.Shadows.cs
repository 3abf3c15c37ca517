using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using RenriVel.Common.UI.Controls;

namespace RenriVel.Common.UI
{
    public static partial class CommonPaintUtils
    {
        /// <summary>
        /// A transparent bitmap of <paramref name="size"/> with a soft shadow around <paramref name="contentBounds"/>:
        /// <paramref name="shadowSize"/> rings, each a step lighter outwards, up to <paramref name="maxAlpha"/>
        /// at the content's edge, following its rounded corners.
        /// </summary>
        public static Bitmap CreateShadowBitmap(Size size, Rectangle contentBounds, int shadowSize, int cornerRadius, RoundedCornerSides cornerSides, int maxAlpha)
        {
            return CreateShadowBitmap(size, shadowSize, maxAlpha, inflate => CreateShadowRegion(contentBounds, cornerRadius, cornerSides, inflate));
        }

        /// <summary>
        /// Like <see cref="CreateShadowBitmap(Size, Rectangle, int, int, RoundedCornerSides, int)"/>, for a popup
        /// joined to the control it opens from: the shadow follows the outline of both together.
        /// </summary>
        public static Bitmap CreateConnectedShadowBitmap(
            Size size,
            Rectangle popupContentBounds,
            RoundedCornerSides popupCornerSides,
            int popupCornerRadius,
            Rectangle sourceContentBounds,
            RoundedCornerSides sourceCornerSides,
            int sourceCornerRadius,
            int shadowSize,
            int maxAlpha)
        {
            return CreateShadowBitmap(size, shadowSize, maxAlpha, inflate =>
            {
                Region region = CreateShadowRegion(popupContentBounds, popupCornerRadius, popupCornerSides, inflate);
                using Region sourceRegion = CreateShadowRegion(sourceContentBounds, sourceCornerRadius, sourceCornerSides, inflate);
                region.Union(sourceRegion);
                return region;
            });
        }

        /// <summary>
        /// The size the image shows at once turned as its EXIF orientation says (width and height
        /// swapped for the orientations 5 to 8, which turn it a quarter).
        /// </summary>
        public static Size GetImageSizeWithExifRotation(this Image image)
        {
            const int ExifOrientationId = 0x0112;
            if (Array.IndexOf(image.PropertyIdList, ExifOrientationId) >= 0)
            {
                byte[]? value = image.GetPropertyItem(ExifOrientationId)?.Value;
                if (value != null && value.Length > 0 && value[0] >= 5 && value[0] <= 8)
                {
                    return new Size(image.Height, image.Width);
                }
            }
            return image.Size;
        }

        /// <summary>
        /// Saves the image as a PNG file in the application's temporary folder; returns its path.
        /// </summary>
        public static string SaveToTemporaryFile(this Image image)
        {
            string fileName = RenriVel.Utils.TemporaryFilesManager.GetTemporaryFileName("image.png", true);
            image.Save(fileName, ImageFormat.Png);
            return fileName;
        }

        private static Bitmap CreateShadowBitmap(Size size, int shadowSize, int maxAlpha, Func<int, Region> createRegion)
        {
            Bitmap bitmap = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height), PixelFormat.Format32bppArgb);
            using Graphics graphics = Graphics.FromImage(bitmap);
            graphics.Clear(Color.Transparent);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            int steps = Math.Max(1, shadowSize);
            // The rings are laid over each other from the outermost inwards, so the alpha adds up
            // towards the content.
            int stepAlpha = Math.Max(1, maxAlpha / steps);
            using SolidBrush brush = new SolidBrush(Color.FromArgb(Math.Min(255, stepAlpha), Color.Black));
            for (int inflate = steps; inflate > 0; inflate--)
            {
                using Region region = createRegion(inflate);
                graphics.FillRegion(brush, region);
            }
            return bitmap;
        }

        private static Region CreateShadowRegion(Rectangle bounds, int cornerRadius, RoundedCornerSides cornerSides, int inflate)
        {
            RectangleF rect = RectangleF.Inflate(bounds, inflate, inflate);
            if (cornerRadius <= 0 || cornerSides == RoundedCornerSides.None)
            {
                return new Region(rect);
            }
            using GraphicsPath path = ExtendedGraphics.GetRoundedRect(
                rect,
                cornerRadius + inflate,
                cornerSides.HasFlag(RoundedCornerSides.TopLeft),
                cornerSides.HasFlag(RoundedCornerSides.BottomLeft),
                cornerSides.HasFlag(RoundedCornerSides.TopRight),
                cornerSides.HasFlag(RoundedCornerSides.BottomRight));
            return new Region(path);
        }
    }
}
