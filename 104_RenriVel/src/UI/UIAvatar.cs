using System;
using System.Drawing;
using System.IO;
using RenriVel.Avatar;
using System.Drawing.Drawing2D;
using RenriVel.Common.UI;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using System.Drawing.Imaging;
using RenriVel.Contact;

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

        public static UIAvatar Default = new UIAvatar("avatar_empty", Properties.Resources.user_gray, false);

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
                                Image defaultImage = Properties.Resources.user_gray;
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

	// The avatars the UI shows for a contact or an address: the contact's stored picture, else the picture the avatar
	// manager has found for the address, else a monogram of the name on a coloured circle, else the default picture;
	// with the sizes avatars are drawn in and the keys they are cached under.
    internal static class AvatarHelper
    {
        /// <summary>The size avatars are looked up in and drawn at (the avatar manager looks them up at 48).</summary>
        public static readonly Size StandardAvatarSize = new Size(48, 48);

        public static readonly Size SmallAvatarSize = new Size(32, 32);

        /// <summary>The standard edge length on the system DPI.</summary>
        public static int ScaledStandardAvatarDimension => (int)Math.Round(StandardAvatarSize.Width * ScaleUtils.OSScaleFactor.Width);

        public static Size ScaledStandardAvatarSize => new Size(ScaledStandardAvatarDimension, ScaledStandardAvatarDimension);

        public static string GetContactAvatarCacheKey(string componentUid) => "contact:" + componentUid;

        public static string GetDownloadedAvatarImageCacheKey(string emailAddress) => "address:" + emailAddress.ToLowerInvariant();

        /// <summary>The picture stored as image file data; null when there is none or it cannot be read.</summary>
        public static Image FromData(byte[] data)
        {
            if (data == null || data.Length == 0)
                return null;

            try
            {
                using var stream = new MemoryStream(data);
                using var image = Image.FromStream(stream);
                // A copy, so that the image does not depend on the stream it was read from.
                return new Bitmap(image);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>The picture as PNG data to store with a contact; null for no picture.</summary>
        public static byte[] ToData(Image image)
        {
            if (image == null)
                return null;

            using var stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }

        /// <summary>
        /// The contact's own picture, else the one found for the address, else a monogram of the name (or of the
        /// contact's caption or the address), else the default picture.
        /// </summary>
        public static UIAvatar GetAvatarWithFallback(IContact contact, string emailAddress, DesktopAvatarManager avatarManager, string name = null)
        {
            if (contact?.Avatar is { Length: > 0 } data)
                return UIAvatar.FromContactAvatar(contact.ComponentUid, data);

            if (!string.IsNullOrEmpty(emailAddress) && avatarManager != null)
            {
                LookupResult found = avatarManager.TryFindAvatarMaybeAsync(emailAddress);
                if (found.Image != null)
                    return UIAvatar.FromDownloadedAvatar(emailAddress, found.Image);
            }

            string text = !string.IsNullOrWhiteSpace(name) ? name : !string.IsNullOrWhiteSpace(contact?.Caption) ? contact.Caption : emailAddress;
            string monogram = AvatarMonogramHelper.GetMonogram(text);
            if (monogram != null)
                return UIAvatar.FromMonogram(monogram, emailAddress ?? text);

            return UIAvatar.Default;
        }

        /// <summary>The avatar of a chat contact, found as for any contact.</summary>
        public static UIAvatar GetChatAvatar(IContact contact) => GetAvatarWithFallback(contact, null, Program.AvatarManager);
    }

    internal static class AvatarMonogramHelper
    {
        public static string GetMonogramImageCacheKey(string monogram, string htmlColor) => "monogram:" + monogram + ":" + htmlColor;

        /// <summary>
        /// The letters shown for a name: the first letters of its first and last words ("John Smith" gives "JS"); an
        /// address gives those of its local part ("john.smith@example.com" gives "JS"). Null when there is no letter.
        /// </summary>
        public static string GetMonogram(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;

            text = text.Trim();
            int at = text.IndexOf('@');
            if (at > 0 && text.IndexOf(' ') < 0)
                text = text.Substring(0, at);

            string[] words = text.Split(new[] { ' ', '.', '_', '-', ',', '"', '\'', '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
            string first = null, last = null;
            foreach (string word in words)
            {
                if (!char.IsLetterOrDigit(word[0]))
                    continue;
                first ??= word;
                last = word;
            }

            if (first == null)
                return null;

            string monogram = char.ToUpperInvariant(first[0]).ToString();
            if (!ReferenceEquals(first, last))
                monogram += char.ToUpperInvariant(last[0]);
            return monogram;
        }
    }

    internal static class FontManager
    {
        /// <summary>The font the UI draws its own texts in: the system's message box font.</summary>
        public static Font UIFont => SystemFonts.MessageBoxFont;

        /// <summary>A caption (heading) in the family of <paramref name="font"/>, a third larger (12 points from 9).</summary>
        public static Font GetCaptionFont(Font font) => FontCache.CreateFont(font.FontFamily, font.SizeInPoints * 4 / 3);
    }

    /// <summary>
    /// Draws avatars as circles, with the online status or an overlay icon on a small circle at their lower right.
    /// </summary>
    internal static class AvatarPaintUtils
    {
        public static void DrawAvatar(Graphics g, Image image, Rectangle destRect)
        {
            DrawAvatar(g, image, destRect, new Rectangle(Point.Empty, image.Size));
        }

        /// <summary>Draws the <paramref name="srcRect"/> part of the image into <paramref name="destRect"/>, cut to a circle.</summary>
        public static void DrawAvatar(Graphics g, Image image, Rectangle destRect, Rectangle srcRect)
        {
            GraphicsState state = g.Save();
            try
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                using (var path = new GraphicsPath())
                {
                    path.AddEllipse(destRect);
                    g.SetClip(path, CombineMode.Intersect);
                    g.DrawImage(image, destRect, srcRect, GraphicsUnit.Pixel);
                }
            }
            finally
            {
                g.Restore(state);
            }
        }

        /// <summary>A new round avatar image of <paramref name="dimension"/> pixels square (the caller owns it).</summary>
        public static Image PrepareAvatarImage(Image image, int dimension)
        {
            var result = new Bitmap(dimension, dimension);
            using (Graphics g = Graphics.FromImage(result))
            {
                DrawAvatar(g, image, new Rectangle(0, 0, dimension, dimension));
            }
            return result;
        }

        /// <summary>
        /// Draws the avatar (when there is one) and, at its lower right, a dot of the status colour ringed in
        /// <paramref name="backgroundColor"/>; <paramref name="statusOffset"/> moves the dot in from the corner and
        /// <paramref name="statusBorder"/> is the width of the ring (both unscaled pixels). A snoozed status is drawn
        /// only with <paramref name="drawSnooze"/>.
        /// </summary>
        public static void DrawOnlineStatusWithAvatar(Graphics g, Image image, RenriVel.IM.OnlineStatus status, Rectangle rect, Color backgroundColor,
            SizeF scaleFactor, bool drawSnooze = true, int statusOffset = 0, int statusBorder = 2)
        {
            if (image != null)
                DrawAvatar(g, image, rect);

            if (status == RenriVel.IM.OnlineStatus.Snooze && !drawSnooze)
                return;

            int diameter = Math.Max(1, (int)(Math.Min(rect.Width, rect.Height) * 0.3f));
            int offset = (int)(statusOffset * scaleFactor.Width);
            int border = Math.Max(1, (int)(statusBorder * scaleFactor.Width));
            var dot = new Rectangle(rect.Right - diameter - offset, rect.Bottom - diameter - offset, diameter, diameter);

            GraphicsState state = g.Save();
            try
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (var ring = new SolidBrush(backgroundColor))
                {
                    Rectangle ringRect = dot;
                    ringRect.Inflate(border, border);
                    g.FillEllipse(ring, ringRect);
                }
                using (var fill = new SolidBrush(RenriVel.UI.IM.OnlineStatusManager.GetOnlineStatusColor(status)))
                {
                    g.FillEllipse(fill, dot);
                }
            }
            finally
            {
                g.Restore(state);
            }
        }

        /// <summary>
        /// Draws the image as a circle in <paramref name="rect"/> and the overlay icon on a circle of
        /// <paramref name="overlayBackgroundColor"/> at its lower right, ringed in <paramref name="backgroundColor"/>.
        /// <paramref name="overlayPosition"/> moves that circle and <paramref name="overlayIconOffset"/> the icon in it, as
        /// fractions of the image and of the circle (0.2 in X puts the circle a fifth of the width further right).
        /// </summary>
        public static void DrawRoundedImageWithCircle(Graphics g, Image image, Image overlay, Rectangle rect, Color backgroundColor, Color overlayBackgroundColor,
            PointF overlayPosition = default, PointF overlayIconOffset = default)
        {
            if (image != null)
                DrawAvatar(g, image, rect);

            if (overlay == null)
                return;

            int diameter = Math.Max(1, rect.Width / 2);
            var circle = new Rectangle(
                rect.Right - diameter + (int)(overlayPosition.X * rect.Width),
                rect.Bottom - diameter + (int)(overlayPosition.Y * rect.Height),
                diameter, diameter);

            GraphicsState state = g.Save();
            try
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                using (var ring = new SolidBrush(backgroundColor))
                {
                    Rectangle ringRect = circle;
                    ringRect.Inflate(Math.Max(1, diameter / 12), Math.Max(1, diameter / 12));
                    g.FillEllipse(ring, ringRect);
                }
                using (var fill = new SolidBrush(overlayBackgroundColor))
                {
                    g.FillEllipse(fill, circle);
                }

                int iconSize = diameter * 2 / 3;
                var iconRect = new Rectangle(
                    circle.X + (diameter - iconSize) / 2 + (int)(overlayIconOffset.X * diameter),
                    circle.Y + (diameter - iconSize) / 2 + (int)(overlayIconOffset.Y * diameter),
                    iconSize, iconSize);
                g.DrawImage(overlay, iconRect);
            }
            finally
            {
                g.Restore(state);
            }
        }
    }
}
