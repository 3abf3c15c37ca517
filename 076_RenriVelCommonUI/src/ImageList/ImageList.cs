using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;

namespace RenriVel.Common.UI.ImageList
{
    /// <summary>
    /// One icon in several pixel sizes. Standard sizes are added as loaders and read on first use;
    /// custom sizes are added as ready images. A request for a size picks the nearest stored image
    /// (the smallest one not smaller, else the largest) and scales it, caching the result.
    /// </summary>
    public class ImageList : Component
    {
        private readonly Dictionary<Size, Func<Image>> loaders = new();
        private readonly Dictionary<Size, Image> images = new();
        private readonly HashSet<Size> customSizes = new();
        private readonly Dictionary<(Size, bool), Image> scaledCache = new();
        private readonly Dictionary<(Size, Color, Color), Image> recoloredCache = new();
        private readonly object sync = new();
        private ImageList invertedList;

        public ImageList()
        {
        }

        public ImageList(IContainer container)
            : this()
        {
            container?.Add(this);
        }

        /// <summary>
        /// Adds the loader of the image of a standard size; the image is read when first needed.
        /// </summary>
        public void AddImage(Func<Image> loader, ImageListSize size)
        {
            lock (sync)
            {
                Size key = new((int)size, (int)size);
                loaders[key] = loader;
                images.Remove(key);
                ClearCaches();
            }
        }

        /// <summary>
        /// Adds a ready image of a standard size.
        /// </summary>
        public void AddImage(Image image, ImageListSize size) => AddImage(() => image, size);

        /// <summary>
        /// Adds a ready image of any size.
        /// </summary>
        public void AddImageCustomSize(Image image, Size size)
        {
            lock (sync)
            {
                images[size] = image;
                customSizes.Add(size);
                ClearCaches();
            }
        }

        /// <summary>
        /// The sizes this list holds, smallest first; without <paramref name="includeCustomSizes"/>
        /// only the standard sizes added through <see cref="AddImage"/>.
        /// </summary>
        public List<Size> GetAvailableSizes(bool includeCustomSizes)
        {
            lock (sync)
            {
                return loaders.Keys.Concat(images.Keys)
                    .Where(s => includeCustomSizes || !customSizes.Contains(s))
                    .Distinct()
                    .OrderBy(s => s.Width * s.Height)
                    .ToList();
            }
        }

        /// <summary>
        /// The image for <paramref name="size"/>: the stored one of that size, else the nearest
        /// stored one scaled to it; null when the list is empty. Without
        /// <paramref name="autoUpScale"/>, a nearest stored image smaller than that size is
        /// returned as it is.
        /// </summary>
        public Image GetSuitableImageForSize(Size size, bool fastResize = false, bool autoUpScale = true)
        {
            lock (sync)
            {
                if (!autoUpScale && FindNearestSize(size) is Size nearest && nearest.Width <= size.Width && nearest.Height <= size.Height)
                {
                    return GetStoredImage(nearest);
                }

                if (scaledCache.TryGetValue((size, fastResize), out Image cached))
                {
                    return cached;
                }

                Size? sourceSize = FindNearestSize(size);

                if (sourceSize == null)
                {
                    return null;
                }

                Image source = GetStoredImage(sourceSize.Value);

                if (source == null)
                {
                    return null;
                }

                Image result = sourceSize.Value == size ? source : Resize(source, size, fastResize);
                scaledCache[(size, fastResize)] = result;
                return result;
            }
        }

        /// <summary>
        /// The image for <paramref name="size"/>, scaled with full quality when no stored image
        /// has that size.
        /// </summary>
        public Image GetSuitableImageForSize(Size size)
        {
            return GetSuitableImageForSize(size, false);
        }

        /// <summary>
        /// The image for <paramref name="size"/>, from the colour-inverted list when
        /// <paramref name="invert"/> is set (for dark backgrounds).
        /// </summary>
        public Image GetSuitableImageForSize(Graphics graphics, Size size, bool invert = false)
        {
            if (!invert)
            {
                return GetSuitableImageForSize(size, false);
            }

            lock (sync)
            {
                invertedList ??= Inverted();
            }

            return invertedList.GetSuitableImageForSize(size, false);
        }

        /// <summary>
        /// The size <paramref name="size"/> covers on the device of <paramref name="graphics"/>,
        /// whose transform may scale the drawing; the size itself without a graphics.
        /// </summary>
        public static Size GetSuitableImageSize(Graphics graphics, Size size)
        {
            if (graphics == null)
                return size;

            using (System.Drawing.Drawing2D.Matrix transform = graphics.Transform)
            {
                float[] m = transform.Elements;
                float scaleX = (float)Math.Sqrt(m[0] * m[0] + m[1] * m[1]);
                float scaleY = (float)Math.Sqrt(m[2] * m[2] + m[3] * m[3]);
                return scaleX > 0 && scaleY > 0 ? new Size((int)Math.Round(size.Width * scaleX), (int)Math.Round(size.Height * scaleY)) : size;
            }
        }

        /// <summary>
        /// As <see cref="GetSuitableImageForSize(Graphics, Size, bool)"/>, for a graphics that may be
        /// scaled by its transform: the image is picked for the size it will cover on the device, so
        /// a scaled drawing stays sharp.
        /// </summary>
        public Image GetSuitableImageForSizeWithScale(Graphics graphics, Size size, bool invert)
        {
            if (graphics != null)
            {
                using (System.Drawing.Drawing2D.Matrix transform = graphics.Transform)
                {
                    float[] m = transform.Elements;
                    float scaleX = (float)Math.Sqrt(m[0] * m[0] + m[1] * m[1]);
                    float scaleY = (float)Math.Sqrt(m[2] * m[2] + m[3] * m[3]);

                    if (scaleX > 0 && scaleY > 0)
                    {
                        size = new Size((int)Math.Round(size.Width * scaleX), (int)Math.Round(size.Height * scaleY));
                    }
                }
            }

            return GetSuitableImageForSize(graphics, size, invert);
        }

        /// <summary>
        /// The image for <paramref name="size"/> with every pixel of colour <paramref name="from"/>
        /// painted in <paramref name="to"/>, keeping each pixel's alpha.
        /// </summary>
        public Image GetSuitableImageForSizeRecolored(Graphics graphics, Size size, Color from, Color to)
        {
            lock (sync)
            {
                if (recoloredCache.TryGetValue((size, from, to), out Image cached))
                {
                    return cached;
                }

                Image source = GetSuitableImageForSize(size, false);

                if (source == null)
                {
                    return null;
                }

                Bitmap bitmap = new(source);

                for (int y = 0; y < bitmap.Height; y++)
                {
                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        Color pixel = bitmap.GetPixel(x, y);

                        if (pixel.A != 0 && pixel.R == from.R && pixel.G == from.G && pixel.B == from.B)
                        {
                            bitmap.SetPixel(x, y, Color.FromArgb(pixel.A * to.A / 255, to.R, to.G, to.B));
                        }
                    }
                }

                recoloredCache[(size, from, to)] = bitmap;
                return bitmap;
            }
        }

        /// <summary>
        /// A new list holding every image of this one with its colours inverted (for dark
        /// backgrounds); alpha is kept.
        /// </summary>
        public ImageList Inverted()
        {
            ImageList result = new();

            foreach (Size size in GetAvailableSizes(true))
            {
                Image source;

                lock (sync)
                {
                    source = GetStoredImage(size);
                }

                if (source == null)
                {
                    continue;
                }

                Bitmap bitmap = new(source.Width, source.Height, PixelFormat.Format32bppArgb);

                using (Graphics g = Graphics.FromImage(bitmap))
                using (ImageAttributes attributes = new())
                {
                    attributes.SetColorMatrix(new ColorMatrix(new[]
                    {
                        new float[] { -1, 0, 0, 0, 0 },
                        new float[] { 0, -1, 0, 0, 0 },
                        new float[] { 0, 0, -1, 0, 0 },
                        new float[] { 0, 0, 0, 1, 0 },
                        new float[] { 1, 1, 1, 0, 1 },
                    }));
                    g.DrawImage(source, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, attributes);
                }

                if (customSizes.Contains(size))
                {
                    result.AddImageCustomSize(bitmap, size);
                }
                else
                {
                    result.AddImage(() => bitmap, (ImageListSize)size.Width);
                }
            }

            return result;
        }

        /// <summary>
        /// A new list holding every image of this one with each pixel of colour
        /// <paramref name="from"/> painted in <paramref name="to"/>; alpha is kept.
        /// </summary>
        public ImageList Recolored(Color from, Color to)
        {
            ImageList result = new();

            foreach (Size size in GetAvailableSizes(true))
            {
                Image source;

                lock (sync)
                {
                    source = GetStoredImage(size);
                }

                if (source == null)
                {
                    continue;
                }

                Bitmap bitmap = source.RecolorImage(from, to);

                if (customSizes.Contains(size))
                {
                    result.AddImageCustomSize(bitmap, size);
                }
                else
                {
                    result.AddImage(() => bitmap, (ImageListSize)size.Width);
                }
            }

            return result;
        }

        /// <summary>
        /// Takes the images (and the loaders not yet read) of <paramref name="source"/> in place of
        /// what this list held.
        /// </summary>
        public void Copy(ImageList source)
        {
            lock (source.sync)
            lock (sync)
            {
                loaders.Clear();
                images.Clear();
                customSizes.Clear();
                foreach (var pair in source.loaders)
                    loaders[pair.Key] = pair.Value;
                foreach (var pair in source.images)
                    images[pair.Key] = pair.Value;
                customSizes.UnionWith(source.customSizes);
                ClearCaches();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (sync)
                {
                    foreach (Image image in scaledCache.Values.Concat(recoloredCache.Values).Except(images.Values))
                    {
                        image.Dispose();
                    }

                    ClearCaches();
                }
            }

            base.Dispose(disposing);
        }

        private void ClearCaches()
        {
            invertedList = null;
            scaledCache.Clear();
            recoloredCache.Clear();
        }

        private Image GetStoredImage(Size size)
        {
            if (images.TryGetValue(size, out Image image))
            {
                return image;
            }

            if (loaders.TryGetValue(size, out Func<Image> loader))
            {
                image = loader();
                images[size] = image;
                return image;
            }

            return null;
        }

        private Size? FindNearestSize(Size size)
        {
            List<Size> sizes = loaders.Keys.Concat(images.Keys).Distinct().OrderBy(s => s.Width * s.Height).ToList();

            if (sizes.Count == 0)
            {
                return null;
            }

            foreach (Size candidate in sizes)
            {
                if (candidate.Width >= size.Width && candidate.Height >= size.Height)
                {
                    return candidate;
                }
            }

            return sizes[sizes.Count - 1];
        }

        private static Image Resize(Image source, Size size, bool fastResize)
        {
            Bitmap bitmap = new(Math.Max(1, size.Width), Math.Max(1, size.Height), PixelFormat.Format32bppArgb);

            using Graphics g = Graphics.FromImage(bitmap);
            g.InterpolationMode = fastResize ? InterpolationMode.Bilinear : InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.DrawImage(source, new Rectangle(Point.Empty, bitmap.Size));

            return bitmap;
        }
    }
}
