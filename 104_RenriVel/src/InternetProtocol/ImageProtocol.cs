using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace InternetProtocol
{
    /// <summary>
    /// The "image:" protocol of the embedded browser: images and image lists registered under a key
    /// are addressed by URLs of the form image:KEY?w=W&amp;h=H[&amp;inverted=1][&amp;tint=ARGB].
    /// </summary>
    public static class ImageProtocol
    {
        public const string Scheme = "image:";

        private static readonly object syncLock = new object();
        private static readonly Dictionary<string, Image> images = new Dictionary<string, Image>();
        private static readonly Dictionary<string, ImageList> imageLists = new Dictionary<string, ImageList>();

        public static void AddImage(string key, Image image)
        {
            lock (syncLock)
                images.Add(key, image);
        }

        public static void AddOrReplaceImage(string key, Image image)
        {
            lock (syncLock)
                images[key] = image;
        }

        public static void AddImageList(string key, ImageList imageList)
        {
            lock (syncLock)
                imageLists[key] = imageList;
        }

        public static Image GetImage(string key)
        {
            lock (syncLock)
                return key != null && images.TryGetValue(key, out var image) ? image : null;
        }

        public static ImageList GetImageList(string key)
        {
            lock (syncLock)
                return key != null && imageLists.TryGetValue(key, out var imageList) ? imageList : null;
        }

        /// <summary>
        /// Tells whether an image is registered under the key; image lists count too unless
        /// includeImageLists is false.
        /// </summary>
        public static bool ContainsKey(string key, bool includeImageLists = true)
        {
            lock (syncLock)
                return images.ContainsKey(key) || (includeImageLists && imageLists.ContainsKey(key));
        }

        public static void RemoveImageIfExists(string key)
        {
            lock (syncLock)
            {
                images.Remove(key);
                imageLists.Remove(key);
            }
        }

        /// <summary>
        /// Removes every image and image list whose key starts with the prefix.
        /// </summary>
        public static void RemoveImages(string keyPrefix)
        {
            lock (syncLock)
            {
                foreach (var key in images.Keys.Where(k => k.StartsWith(keyPrefix, StringComparison.Ordinal)).ToList())
                    images.Remove(key);
                foreach (var key in imageLists.Keys.Where(k => k.StartsWith(keyPrefix, StringComparison.Ordinal)).ToList())
                    imageLists.Remove(key);
            }
        }

        public static string GetImageUrl(string key, Size size = default, bool inverted = false, Color? tint = null)
        {
            string url = Scheme + Uri.EscapeDataString(key) + "?w=" + size.Width.ToString(CultureInfo.InvariantCulture) +
                "&h=" + size.Height.ToString(CultureInfo.InvariantCulture);
            if (inverted)
                url += "&inverted=1";
            if (tint.HasValue)
                url += "&tint=" + tint.Value.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
            return url;
        }

        /// <summary>
        /// Gives the key of an image URL (the part between the scheme and the query); unescape
        /// decodes the escapes GetImageUrl put into it.
        /// </summary>
        public static string GetKeyFromUrl(ReadOnlySpan<char> url, bool unescape = false)
        {
            if (url.StartsWith(Scheme.AsSpan(), StringComparison.OrdinalIgnoreCase))
                url = url.Slice(Scheme.Length);
            int query = url.IndexOf('?');
            if (query >= 0)
                url = url.Slice(0, query);
            string key = url.ToString();
            return unescape ? Uri.UnescapeDataString(key) : key;
        }

        /// <summary>
        /// Gives the size (w and h) an image URL asks for; empty when it names none.
        /// </summary>
        public static Size GetSizeFromUrl(ReadOnlySpan<char> url)
        {
            int query = url.IndexOf('?');
            if (query < 0)
                return Size.Empty;
            int width = 0, height = 0;
            foreach (string pair in url.Slice(query + 1).ToString().Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq < 0)
                    continue;
                string name = pair.Substring(0, eq);
                int.TryParse(pair.Substring(eq + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value);
                if (name == "w")
                    width = value;
                else if (name == "h")
                    height = value;
            }
            return new Size(width, height);
        }
    }
}
