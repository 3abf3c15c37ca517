using System;
using System.Drawing;
using System.IO;
using RenriVel.Avatar;
using System.Drawing.Drawing2D;
using RenriVel.Common.UI;
using System.Drawing.Text;
using System.Runtime.CompilerServices;

namespace RenriVel.UI
{
    /// <summary>
    /// An avatar from an image, from stored image data decoded when first needed, or from a letter
    /// badge drawn on a coloured circle; Key names it for caching.
    /// </summary>
    public class UIAvatar : IDisposable
    {
        private string key;
        private string monogram;
        private Color monogramBackColor;
        private byte[] imageData;

        private Image image;
        /// <summary>
        /// Only owned images are disposed; the shared default and images from the downloader are
        /// not.
        /// </summary>
        private bool owned;

        public static UIAvatar Default = new UIAvatar("avatar_empty", Resources.user_gray, false);

        public static UIAvatar FromContactAvatar(string componentUid, byte[] imageData)
        {
            return
                new UIAvatar(
                    componentUid != null ? AvatarHelper.GetContactAvatarCacheKey(componentUid) : null,
                    imageData);
        }

        public static UIAvatar FromDownloadedAvatar(string emailAddress, Image image)
        {
            return
                new UIAvatar(emailAddress != null ? AvatarHelper.GetDownloadedAvatarImageCacheKey(emailAddress) : null,
                    image, false);
        }

        public static UIAvatar FromDownloadedAvatar(string emailAddress, AvatarUpdatedEventArgs e)
        {
            return FromDownloadedAvatar(emailAddress, e.GetImage());
        }

        public static UIAvatar FromDownloadedAvatar(string emailAddress, Stream image)
        {
            return
                new UIAvatar(emailAddress != null ? AvatarHelper.GetDownloadedAvatarImageCacheKey(emailAddress) : null,
                    Image.FromStream(image), true);
        }

        public static UIAvatar FromMonogram(string monogram, string hashString)
        {
            Color monogramColor;

            // Trimmed so the same address with extra spaces always gives the same badge colour.
            ReadOnlySpan<char> buffer = hashString.Trim().AsSpan();

            monogramColor = ColorPreset.GetPseudoRandomDefault(ref buffer).BaseColor;

            var avatar = new UIAvatar(
                AvatarMonogramHelper.GetMonogramImageCacheKey(monogram,
                    ColorTranslator.ToHtml(monogramColor)),
                monogram, monogramColor);

            return avatar;
        }

        private UIAvatar(string key, Image image, bool owned)
        {
            this.image = image;
            this.key = key;
            this.owned = owned;
        }

        private UIAvatar(string key, byte[] imageData)
        {
            this.imageData = imageData;
            this.key = key;
            this.owned = true;
        }

        private UIAvatar(string key, string monogram, Color monogramBackColor)
        {
            this.monogram = monogram;
            this.monogramBackColor = monogramBackColor;
            this.key = key;
            this.owned = true;
        }

        public void Dispose()
        {
            if (owned)
                image?.Dispose();
        }

        public Image Image
        {
            get
            {
                if (monogram != null)
                {
                    // Early init so we don't re-create monogram every time this property is called
                    if (image == null)
                        image = GetImage(AvatarHelper.StandardAvatarSize);
                }
                else if (imageData != null)
                {
                    // imageData init can take some time so we init it lazily only when needed,
                    // i.e. contact avatars stored in the database. For downloaded avatars, image instance
                    // is created by the avatar downloader (AvatarUpdatedEventArgs.GetImage), so we don't need to init it
                    image = AvatarHelper.FromData(imageData);
                    imageData = null;
                }

                // A failed or absent image falls back to the default picture.
                return image ?? Default.Image;
            }
        }

        public string Key
        {
            get { return key; }
        }

        /// <summary>
        /// Scales to cover the canvas, then centres it, cropping the overflow. Example: 100x50 into
        /// 40x40 gives factor 0.8, a 80x40 image at x -20.
        /// </summary>
        private static Rectangle CalcAvatarScaledRect(Size imageSize, Size scaledCanvasSize)
        {
            double factorX = (double)scaledCanvasSize.Width / imageSize.Width;
            double factorY = (double)scaledCanvasSize.Height / imageSize.Height;

            double factor = Math.Max(factorX, factorY);

            var newImageWidth = (int)(imageSize.Width * factor);
            var newImageHeight = (int)(imageSize.Height * factor);

            // Centering
            var imagePosX = scaledCanvasSize.Width / 2 - newImageWidth / 2;
            var imagePosY = scaledCanvasSize.Height / 2 - newImageHeight / 2;

            return new Rectangle(imagePosX, imagePosY, newImageWidth, newImageHeight);
        }

        public Image GetImage(Size scaledCanvasSize)
        {
            return GetImageSingleRes(scaledCanvasSize);
        }

        public Image GetImageSingleRes(Size scaledCanvasSize)
        {
            try
            {
                if (monogram != null)
                {
                    var imageMonogram = new Bitmap(scaledCanvasSize.Width, scaledCanvasSize.Height);

                    using (Graphics g = Graphics.FromImage(imageMonogram))
                    using (Brush bg = new SolidBrush(monogramBackColor))
                    {
                        g.SmoothingMode = SmoothingMode.AntiAlias;

                        // One pixel less than the canvas so the anti-aliased edge is not cut off.
                        g.FillEllipse(bg, 0, 0, scaledCanvasSize.Width - 1, scaledCanvasSize.Height - 1);

                        var fontStyle = FontStyle.Bold;
                        var fontFamily = FontManager.UIFont.FontFamily;

                        Font drawFont = FontCache.CreateFont(fontFamily,
                            (float)(int)(monogram.Length == 1 ? scaledCanvasSize.Height / 2.7 * 1.3 : scaledCanvasSize.Height / 3.5 * 1.3),
                            fontStyle,
                            GraphicsUnit.Pixel);

                        var stringFormat = new StringFormat
                        {
                            Alignment = StringAlignment.Center,
                            LineAlignment = StringAlignment.Center
                        };

                        g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                        g.DrawString(monogram, drawFont, Brushes.White,
                            scaledCanvasSize.Width / 2f, scaledCanvasSize.Height / 2f, stringFormat);
                    }

                    return imageMonogram;
                }
                else
                {
                    Image image = Image;
                    Rectangle imageRect = CalcAvatarScaledRect(new Size(image.Width, image.Height), scaledCanvasSize);

                    var bitmap = new Bitmap(scaledCanvasSize.Width, scaledCanvasSize.Height);

                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.InterpolationMode = InterpolationMode.High;

                        try
                        {
                            g.DrawImage(image, imageRect.X, imageRect.Y, imageRect.Width, imageRect.Height);
                        }
                        catch (OutOfMemoryException)
                        {
                            try
                            {
                                Image defaultImage = Resources.user_gray;
                                Rectangle defaultImageRect = CalcAvatarScaledRect(
                                    new Size(defaultImage.Width, defaultImage.Height), scaledCanvasSize);

                                g.DrawImage(defaultImage, defaultImageRect.X, defaultImageRect.Y,
                                    defaultImageRect.Width, defaultImageRect.Height);
                            }
                            catch (OutOfMemoryException)
                            {
                                return (Image)image.Clone();
                            }
                        }
                    }

                    return bitmap;
                }

            }
            catch
            {
                return (Image)Image.Clone();
            }
        }

        public Image GetRoundImage(Size scaledCanvasSize)
        {
            return GetRoundImageSingleRes(scaledCanvasSize);
        }

        public Image GetRoundImageSingleRes(Size scaledCanvasSize)
        {
            // The intermediate image is always a new one here, so it is disposed once drawn.
            using (Image image = GetImage(scaledCanvasSize))
            {
                var avatar = new Bitmap(scaledCanvasSize.Width, scaledCanvasSize.Height);

                using (Graphics g = Graphics.FromImage(avatar))
                {
                    AvatarPaintUtils.DrawAvatar(g, image, new Rectangle(new Point(0, 0), scaledCanvasSize));
                }

                return avatar;
            }
        }
    }
}
