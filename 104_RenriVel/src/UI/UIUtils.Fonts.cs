using System.ComponentModel;
using System.Drawing;
using RenriVel.Common.UI;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// The fonts the user can choose in the settings.
        /// </summary>
        public enum FontType
        {
            List,
            ListGroup,
            FolderList,
            MessageRead,
            MessageSend
        }

        /// <summary>The lists' font when the settings name none.</summary>
        public static string DefaultListsFont => "Segoe UI, 9pt";

        /// <summary>The list group headers' font when the settings name none.</summary>
        public static string DefaultGroupsFont => "Segoe UI, 9pt, style=Bold";

        /// <summary>
        /// The font the settings hold for <paramref name="type"/> (stored in invariant text form),
        /// or the default font when they hold none or it cannot be read.
        /// </summary>
        public static Font GetFontFromSettingsWithOverridden(FontType type)
        {
            return GetFontFromSettingsWithOverridden(type, out _, out Font font)
                ? font
                : FontCache.CreateFontFromString(type == FontType.ListGroup ? DefaultGroupsFont : DefaultListsFont, null, null);
        }

        /// <summary>
        /// True when the settings hold a readable font for <paramref name="type"/>; its stored
        /// text and the font come out.
        /// </summary>
        public static bool GetFontFromSettingsWithOverridden(FontType type, out string name, out Font font)
        {
            name = type switch
            {
                FontType.List => Program.Settings.GetListsFontInvariant(null),
                FontType.ListGroup => Program.Settings.GetListsGroupFontInvariant(null),
                FontType.FolderList => Program.Settings.GetFolderListsFontInvariant(null),
                FontType.MessageRead => Program.Settings.GetDefaultMessageFontInvariant(null),
                _ => Program.Settings.GetDefaultSendMessageFontInvariant(null)
            };
            font = FontCache.CreateFontFromString(name, null, null);
            return font != null;
        }

        /// <summary>The font as shown to the user: "Segoe UI, 9pt, Bold".</summary>
        public static string PresentationFontString(Font font)
        {
            return font.Style == FontStyle.Regular
                ? string.Format("{0}, {1}pt", font.Name, font.SizeInPoints)
                : string.Format("{0}, {1}pt, {2}", font.Name, font.SizeInPoints, font.Style);
        }

        /// <summary>The font in the invariant text form the settings store and FontCache reads.</summary>
        public static string SerializationFontString(Font font)
        {
            return TypeDescriptor.GetConverter(typeof(Font)).ConvertToInvariantString(font);
        }
    }
}
