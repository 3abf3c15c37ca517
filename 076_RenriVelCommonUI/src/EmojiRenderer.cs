/*
 * Draws emoji text into square bitmaps with the Segoe UI Emoji font. Each result is cached by text
 * and size under one lock, so repeat requests return the same Image object. A render that throws
 * is cached as null and is not retried. GetEmojiImageList wraps these renders into an image list
 * over seven fixed sizes and substitutes a caller-supplied or blank image when a render gives
 * null. Dispose empties the cache and disposes every cached image, including images already handed
 * out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI.ImageList;
using Drawing = System.Drawing;

namespace RenriVel.Common.UI;

public sealed class EmojiRenderer : IDisposable
{
    private readonly Dictionary<EmojiLookup, Image> emojiCache = new();
    private readonly object cacheLock = new();

    private static EmojiRenderer instance;
    public static EmojiRenderer Instance
    {
        get
        {
            // Created on first read; this creation is not guarded by the lock.
            return instance ?? (instance = new EmojiRenderer());
        }
    }

    /// <summary>
    /// Renders an emoji into a bitmap
    /// </summary>
    /// <param name="emoji">The emoji sequence</param>
    /// <param name="imageSize">Image size, must be greater than 0.</param>
    /// <returns>Null if the font does not exist and the emoji could not be rendered</returns>
    public Image GetEmojiImage(string emoji, int imageSize)
    {
        EmojiLookup lookup = new(emoji, imageSize);
        return GetEmojiImage(in lookup);
    }

    /// <summary>
    /// Renders an emoji into a bitmap
    /// </summary>
    /// <param name="emoji">The emoji, UTF-16 surrogate pairs are supported</param>
    /// <param name="imageSize">Image size, must be greater than 0.</param>
    /// <returns>Null if the font does not exist and the emoji could not be rendered</returns>
    public Image GetEmojiImage(char emoji, int imageSize)
    {
        EmojiLookup lookup = new(emoji, imageSize);
        return GetEmojiImage(in lookup);
    }

    /// <summary>
    /// The whole lookup and render run inside the lock, so concurrent first requests for one key
    /// render only once. The font size is three quarters of the image size: 32 pixels gives 24.
    /// </summary>
    private Image GetEmojiImage(in EmojiLookup key)
    {
        lock (cacheLock)
        {
            if (!emojiCache.TryGetValue(key, out Image cachedImage))
            {
                try
                {
                    int targetSize = key.size;
                    int fontSize = (int)Math.Round(targetSize * .75);
                    cachedImage = RenderEmoji(fontSize, targetSize, key.Sequence);
                }
                catch (Exception)
                {
                    // Remembers the failure so that later calls for this key return null at once.
                    emojiCache[key] = null;
                    return null;
                }

                emojiCache[key] = cachedImage;
            }

            return cachedImage;
        }
    }

    public ImageList.ImageList GetEmojiImageList(string emoji, Func<int, Drawing.Image> fallback = null)
    {
        ImageList.ImageList imageList = new ImageList.ImageList();
        ImageListSize[] sizes = [
            ImageListSize.Size128x128,
            ImageListSize.Size64x64,
            ImageListSize.Size48x48,
            ImageListSize.Size32x32,
            ImageListSize.Size24x24,
            ImageListSize.Size20x20,
            ImageListSize.Size16x16
            ];

        // Returns the cached render, or else the fallback for that size, or else an empty bitmap,
        // so it never returns null.
        Image CreateImage(ImageListSize size)
        {
            Image img = GetEmojiImage(emoji, (int)size);

            img ??= fallback?.Invoke((int)size) ?? new Bitmap((int)size, (int)size);
            return img;
        }
        for (int i = 0; i < sizes.Length; i++)
        {
            ImageListSize size = sizes[i];
            if (size > 0)
            {
                // size is a per-iteration local, so each lambda captures its own value; the list
                // receives a factory rather than an image.
                imageList.AddImage(() => CreateImage(size), size);
            }
        }

        return imageList;
    }

    /// <summary>
    /// Cache key built either from a string or from a single char. A char key and a string key
    /// holding the same text differ in both Equals and GetHashCode, so they are cached separately.
    /// </summary>
    private readonly struct EmojiLookup(string sequence, int size) : IEquatable<EmojiLookup>
    {
        private readonly string sequence = sequence;
        private readonly char singleChar = '\0';
        public readonly int size = size;

        public string Sequence
        {
            // Char keys have a null sequence, so the char is turned into text here.
            get { return sequence ?? singleChar.ToString(); }
        }

        /// <summary>
        /// Chains to the primary constructor with a null sequence, then records the char.
        /// </summary>
        public EmojiLookup(char ch, int size) : this(null, size)
        {
            singleChar = ch;
        }

        public override int GetHashCode()
        {
            HashCode hc = new();
            hc.Add(size);
            if (sequence != null)
            {
                // Uses ordinal hashing to match the ordinal comparison in Equals.
                hc.Add(sequence, StringComparer.Ordinal);
            }
            else
            {
                hc.Add(singleChar);
            }

            return hc.ToHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is not EmojiLookup other)
            {
                return false;
            }

            return Equals(other);
        }

        public bool Equals(EmojiLookup other)
        {
            if (size != other.size)
            {
                return false;
            }

            return sequence == null ? singleChar == other.singleChar : sequence.Equals(other.sequence, StringComparison.Ordinal);
        }
    }

    private Image RenderEmoji(float fontSize, int imageSize, string emoji)
    {
        // Converts pixels to points at 96 DPI, so 24 becomes 18.
        int pointSize = (int)(fontSize * 72f / 96f);
        Font font = FontCache.CreateFont("Segoe UI Emoji", pointSize);

        int fontHeight = (int)font.GetHeight();
        // Centers the font's line height in the square; the offset is negative when the line is
        // taller than the image.
        int offsetY = (imageSize - fontHeight) / 2;

        TextFormatFlags textFlags = TextFormatFlags.HorizontalCenter |
                                    TextFormatFlags.VerticalCenter |
                                    TextFormatFlags.SingleLine |
                                    TextFormatFlags.NoClipping |
                                    TextFormatFlags.NoPadding;

        Drawing.Rectangle rect = new(0, offsetY, imageSize, imageSize);
        Bitmap bitmap = new(imageSize, imageSize);
        using Graphics g = Graphics.FromImage(bitmap);
        TextRenderer.DrawText(g, emoji.ToString(), font, rect, Color.White, textFlags);
        return bitmap;
    }

    public void Dispose()
    {
        lock (cacheLock)
        {
            // Copies the keys first, because removing entries from a Dictionary while enumerating
            // its key collection is not allowed.
            foreach (EmojiLookup key in emojiCache.Keys.ToList())
            {
                if (emojiCache.Remove(key, out Image img))
                {
                    // Null entries left by failed renders are skipped by the null-conditional
                    // call.
                    img?.Dispose();
                }
            }
        }
    }
};
