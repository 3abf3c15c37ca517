/*
 * Reads the message-compose font from settings, with its overrides applied, and reports whether it
 * is bold, italic or underlined by copying the three style flags from that Font.
 */
using System.Drawing;

namespace RenriVel.UI.Mail.Composing
{
    public class DefaultFontStyleProvider : IDefaultFontStyleProvider
    {
        public void GetDefaultFontStyle(out bool bold, out bool italic, out bool underline)
        {
            bold = italic = underline = false;

            Font messageComposeFont = UIUtils.GetFontFromSettingsWithOverridden(UIUtils.FontType.MessageSend);

            bold = messageComposeFont.Bold;
            italic = messageComposeFont.Italic;
            underline = messageComposeFont.Underline;
        }
    }
}
