// The application's own images (Properties.Resources of the main project): window icons, empty-folder
// pictures, theme screenshots, what's-new pictures and small button images. The first commit holds no
// image resources, so each is a blank, transparent placeholder of its size (the green button faces a plain fill).
using System.Drawing;
using System.Drawing.Imaging;

namespace RenriVel.Properties
{
    /// <summary>
    /// Every property is expression-bodied, so each read builds a new image and nothing is cached.
    /// Two reads of btnGreen give two distinct bitmaps, so reference comparison between reads never
    /// matches. Whoever reads a property owns that object and must dispose it.
    /// </summary>
    internal static class Resources
    {
        /// <summary>A new transparent bitmap of the given size (the caller owns it).</summary>
        private static Bitmap Blank(int width, int height) => new Bitmap(width, height, PixelFormat.Format32bppArgb);

        /// <summary>A new bitmap of the given size filled with one colour (the caller owns it).</summary>
        private static Bitmap Filled(int width, int height, Color color)
        {
            // Starts from a transparent 32-bit ARGB bitmap, so the fill below sets every pixel,
            // alpha included.
            var bitmap = Blank(width, height);
            // The Graphics is disposed at the end of this statement, before the bitmap leaves the
            // method; the bitmap itself is the return value and is not disposed here.
            using (var graphics = Graphics.FromImage(bitmap))
                graphics.Clear(color);
            return bitmap;
        }

        /// <summary>A new transparent 16 by 16 icon (the caller owns it).</summary>
        private static Icon BlankIcon()
        {
            // The bitmap lives only for this method: using var disposes it on return, after
            // GetHicon has produced a separate icon handle from it.
            using var bitmap = Blank(16, 16);
            // Each call yields a new Icon, so each read of an icon property below gets its own
            // object.
            return Icon.FromHandle(bitmap.GetHicon());
        }

        // The frames round a theme preview in the first-run wizard (selected and not).
        internal static Bitmap theme_selected => Blank(100, 80);
        internal static Bitmap theme_unselected => Blank(100, 80);
        /// <summary>
        /// All what's-new pictures are 480 by 270, a 16:9 frame (480 / 270 = 16 / 9).
        /// </summary>
        internal static Bitmap WhatsNewAIAssistant => Blank(480, 270);
        internal static Bitmap WhatsNewAIFeatures => Blank(480, 270);
        internal static Bitmap WhatsNewAIWriting => Blank(480, 270);
        internal static Bitmap WhatsNewARM64 => Blank(480, 270);
        internal static Bitmap WhatsNewAccountColors => Blank(480, 270);
        internal static Bitmap WhatsNewCommandPalette => Blank(480, 270);
        internal static Bitmap WhatsNewEmSync => Blank(480, 270);
        internal static Bitmap WhatsNewMCP => Blank(480, 270);
        internal static Bitmap WhatsNewMSGraph => Blank(480, 270);
        internal static Bitmap WhatsNewMatrix => Blank(480, 270);
        internal static Bitmap WhatsNewMultipleReminders => Blank(480, 270);
        internal static Bitmap WhatsNewNotifications => Blank(480, 270);
        internal static Bitmap WhatsNewPin => Blank(480, 270);
        internal static Bitmap WhatsNewProfileColors => Blank(480, 270);
        internal static Bitmap WhatsNewRules => Blank(480, 270);
        internal static Bitmap WhatsNewTimezones => Blank(480, 270);
        /// <summary>
        /// The small list and toolbar images are 16 by 16, the same size as the icons BlankIcon
        /// makes.
        /// </summary>
        internal static Bitmap account_jabber => Blank(16, 16);
        internal static Bitmap arrow_down => Blank(16, 16);
        internal static Bitmap arrow_incoming => Blank(16, 16);
        internal static Bitmap arrow_outgoing => Blank(16, 16);
        internal static Bitmap attachment_history => Blank(16, 16);
        /// <summary>
        /// The blue button face is 80 by 24: the same height as the green faces below, but much
        /// narrower than their 300 pixels.
        /// </summary>
        internal static Bitmap btnBlue => Blank(80, 24);
        // The faces of the green push buttons, under their white text: plain fills of their colour, wide enough for the
        // stretched middle of a wide button (ControlButtonAutoSize).
        internal static Bitmap btnGreen => Filled(300, 24, Color.FromArgb(46, 160, 67));
        /// <summary>
        /// Same 300 by 24 size as btnGreen, so the enabled and disabled faces can replace each
        /// other without a size change. FromArgb with three arguments gives full alpha, so both
        /// faces are opaque: grey (160, 160, 160) against green (46, 160, 67).
        /// </summary>
        internal static Bitmap btnGreenDisabled => Filled(300, 24, Color.FromArgb(160, 160, 160));
        /// <summary>
        /// The share buttons use 32 by 32 images, twice the side of the small images.
        /// </summary>
        internal static Bitmap buttonShareEmail => Blank(32, 32);
        internal static Bitmap buttonShareFacebook => Blank(32, 32);
        internal static Bitmap buttonShareTwitter => Blank(32, 32);
        internal static Bitmap communication_history => Blank(16, 16);
        internal static Bitmap contact_details => Blank(16, 16);
        internal static Bitmap contact_list => Blank(16, 16);
        internal static Bitmap copy => Blank(16, 16);
        internal static Bitmap cross => Blank(16, 16);
        /// <summary>
        /// The empty-folder pictures are 64 by 64: a general one, then one for each kind of folder.
        /// </summary>
        internal static Bitmap empty_folder => Blank(64, 64);
        internal static Bitmap empty_folder_attachments => Blank(64, 64);
        internal static Bitmap empty_folder_calendar => Blank(64, 64);
        internal static Bitmap empty_folder_chat => Blank(64, 64);
        internal static Bitmap empty_folder_contacts => Blank(64, 64);
        internal static Bitmap empty_folder_mail => Blank(64, 64);
        internal static Bitmap empty_folder_notes => Blank(64, 64);
        internal static Bitmap empty_folder_tasks => Blank(64, 64);
        /// <summary>
        /// Every icon property calls BlankIcon. Each icon comes as a plain and a _white pair of
        /// equal size: edithtml, event, mailsource, quickaction, quicktext, task and user, seven
        /// pairs in all.
        /// </summary>
        internal static Icon icon_edithtml => BlankIcon();
        internal static Icon icon_edithtml_white => BlankIcon();
        internal static Icon icon_event => BlankIcon();
        internal static Icon icon_event_white => BlankIcon();
        internal static Icon icon_mailsource => BlankIcon();
        internal static Icon icon_mailsource_white => BlankIcon();
        internal static Icon icon_quickaction => BlankIcon();
        internal static Icon icon_quickaction_white => BlankIcon();
        internal static Icon icon_quicktext => BlankIcon();
        internal static Icon icon_quicktext_white => BlankIcon();
        internal static Icon icon_task => BlankIcon();
        internal static Icon icon_task_white => BlankIcon();
        internal static Icon icon_user => BlankIcon();
        internal static Icon icon_user_white => BlankIcon();
        /// <summary>
        /// The move and resize arrows come in up and down pairs, each 16 by 16.
        /// </summary>
        internal static Bitmap move_down => Blank(16, 16);
        internal static Bitmap move_up => Blank(16, 16);
        internal static Bitmap open => Blank(16, 16);
        internal static Bitmap read_mail_small => Blank(16, 16);
        internal static Bitmap resize_down => Blank(16, 16);
        internal static Bitmap resize_up => Blank(16, 16);
        /// <summary>
        /// The theme screenshots are 320 by 200, an 8:5 frame; screen_custom and screenshot_im
        /// below share that size.
        /// </summary>
        internal static Bitmap screen_amethyst => Blank(320, 200);
        internal static Bitmap screen_apricot => Blank(320, 200);
        internal static Bitmap screen_aqua => Blank(320, 200);
        internal static Bitmap screen_arctic => Blank(320, 200);
        internal static Bitmap screen_bluelight => Blank(320, 200);
        internal static Bitmap screen_bordeaux => Blank(320, 200);
        internal static Bitmap screen_cacao => Blank(320, 200);
        internal static Bitmap screen_cobalt => Blank(320, 200);
        internal static Bitmap screen_dark => Blank(320, 200);
        internal static Bitmap screen_deepwater => Blank(320, 200);
        internal static Bitmap screen_ember => Blank(320, 200);
        internal static Bitmap screen_glacier => Blank(320, 200);
        internal static Bitmap screen_graphite => Blank(320, 200);
        internal static Bitmap screen_green => Blank(320, 200);
        internal static Bitmap screen_hc_black => Blank(320, 200);
        internal static Bitmap screen_hc_ivory => Blank(320, 200);
        internal static Bitmap screen_hc_night => Blank(320, 200);
        internal static Bitmap screen_hc_paper => Blank(320, 200);
        internal static Bitmap screen_industry => Blank(320, 200);
        internal static Bitmap screen_lagoon => Blank(320, 200);
        internal static Bitmap screen_linen => Blank(320, 200);
        internal static Bitmap screen_meadow => Blank(320, 200);
        internal static Bitmap screen_moss => Blank(320, 200);
        internal static Bitmap screen_mystic => Blank(320, 200);
        internal static Bitmap screen_nocturne => Blank(320, 200);
        internal static Bitmap screen_obsidian => Blank(320, 200);
        internal static Bitmap screen_pine => Blank(320, 200);
        internal static Bitmap screen_pink => Blank(320, 200);
        internal static Bitmap screen_pistachio => Blank(320, 200);
        internal static Bitmap screen_porcelain => Blank(320, 200);
        internal static Bitmap screen_redeffect => Blank(320, 200);
        internal static Bitmap screen_rose => Blank(320, 200);
        internal static Bitmap screen_signal => Blank(320, 200);
        internal static Bitmap screen_sorbet => Blank(320, 200);
        internal static Bitmap screen_velvet => Blank(320, 200);
        internal static Bitmap screen_viola => Blank(320, 200);
        internal static Bitmap screen_yellow_jacket => Blank(320, 200);
        internal static Bitmap screen_custom => Blank(320, 200);
        internal static Bitmap screenshot_im => Blank(320, 200);
        internal static Bitmap skype1 => Blank(16, 16);
        internal static Bitmap skype_icon => Blank(16, 16);
        /// <summary>
        /// The collapsed and expanded tree-view arrows are both 16 by 16, so a node's glyph can
        /// switch without a size change.
        /// </summary>
        internal static Bitmap treeview_arrow_collapsed => Blank(16, 16);
        internal static Bitmap treeview_arrow_expanded => Blank(16, 16);
        internal static Bitmap user_gray => Blank(16, 16);
        internal static Bitmap zoom_icon => Blank(16, 16);
        internal static Bitmap zoom_in => Blank(16, 16);
        internal static Bitmap zoom_out => Blank(16, 16);
    }
}
