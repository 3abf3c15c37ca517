/*
 * Loads every entry of the sticker resource set for the current UI culture at construction. Each
 * image is registered with the image protocol under its prefixed key, and the keys are kept in a
 * list.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using RenriVel.Resources.Stickers;

namespace RenriVel.Emoticons.Stickers
{
    public class StickersManager
    {
        public static readonly string STICKER_PREFIX = "sticker_";

        private List<string> stickersList = new List<string>();

        /// <summary>
        /// Returns the list itself, not a copy.
        /// </summary>
        public List<string> AllStickers => stickersList;

        public StickersManager()
        {
            LoadStickers();
        }

        private static string GetKey(string resourceKey)
        {
            return STICKER_PREFIX + resourceKey;
        }
        private void LoadStickers()
        {
            // A null set leaves the list empty. Every resource value must be an Image, or the cast
            // throws.
            ResourceSet resourceSet = RenriVel.Resources.Stickers.Stickers.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.CurrentUICulture, true, true);
            if (resourceSet == null)
                return;

            foreach (System.Collections.DictionaryEntry resxEntry in resourceSet)
            {
                string key = GetKey((string)resxEntry.Key);
                InternetProtocol.ImageProtocol.AddImage(key, (Image)resxEntry.Value);
                stickersList.Add(key);
            }
        }
    }
}
