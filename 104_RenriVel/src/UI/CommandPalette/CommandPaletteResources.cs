namespace RenriVel.UI.CommandPalette
{
    /// <summary>
    /// The palette's texts by key (titles, descriptions, keywords, placeholders), from the
    /// CommandPalette resources; a key without a text reads as itself.
    /// </summary>
    internal static class CommandPaletteResources
    {
        public static string GetString(string key)
        {
            string? text = null;
            try
            {
                text = RenriVel.Resources.UI.CommandPalette.ResourceManager.GetString(key);
            }
            catch (System.Resources.MissingManifestResourceException)
            {
            }

            return text ?? key;
        }
    }
}
