/*
 * Builds a dark color theme entirely in its constructor by writing colors, flags and sizes into
 * properties inherited from StandardSerializableColorTheme. Each control family (data grids, tree
 * views, calendars, month calendars, cards, buttons, tool strips, menus) gets its own color-set
 * objects. Each object is created, assigned to its theme property and then filled through a local
 * variable. Main-form and sidebar variants are built as separate objects, even when their values
 * match exactly. A few late steps read back what earlier blocks set: toggle colors come from the
 * finished check box colors, and the AI suggestion hover color comes from the tool strip buttons.
 * The constructor ends by calling CheckAllColorsAssigned and building the tool strip renderer from
 * the menu colors.
 */
using System.Drawing;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.TreeViewColors;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// The class has no fields or methods of its own besides the constructor. Every value lives in
    /// the base class and is fixed when the object is built, so changing the theme means editing
    /// the constructor body.
    /// </summary>
    public class SignalColorTheme : StandardSerializableColorTheme
    {
        /// <summary>
        /// Assignments run top to bottom. Most blocks are independent and can be moved. Some later
        /// lines read back objects or values set earlier, so moving those blocks above their
        /// sources changes what they receive.
        /// </summary>
        public SignalColorTheme()
        {
            // IsDarkTheme is set true to match the palette. Its surfaces run from (16, 18, 22) to
            // (51, 58, 69), while primary text is (242, 244, 248).
            Name = "Signal";
            Author = "Alex Morgan";
            IsDarkTheme = true;

            // Header colors step down per state: normal (30, 34, 42), hovered (22, 24, 29),
            // pressed (16, 18, 22). Each channel falls as interaction deepens; red, for example,
            // goes 30 → 22 → 16. Start, Middle and End get the same color in every state, so any
            // gradient between them comes out as a flat fill.
            CustomDataGridHeaderColors dataGridHeaderColors = new CustomDataGridHeaderColors();
            DataGridHeaderColors = dataGridHeaderColors;
            dataGridHeaderColors.GridHeaderBorder = Color.FromArgb(22, 24, 29);
            dataGridHeaderColors.GridHeaderStart = Color.FromArgb(30, 34, 42);
            dataGridHeaderColors.GridHeaderMiddle = Color.FromArgb(30, 34, 42);
            dataGridHeaderColors.GridHeaderEnd = Color.FromArgb(30, 34, 42);
            dataGridHeaderColors.GridHeaderHoveredStart = Color.FromArgb(22, 24, 29);
            dataGridHeaderColors.GridHeaderHoveredMiddle = Color.FromArgb(22, 24, 29);
            dataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(22, 24, 29);
            dataGridHeaderColors.GridHeaderPressedStart = Color.FromArgb(16, 18, 22);
            dataGridHeaderColors.GridHeaderPressedMiddle = Color.FromArgb(16, 18, 22);
            dataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(16, 18, 22);
            // Header text is the mid-grey (153, 163, 178). The multiline sort and select labels
            // use the lighter accent (143, 179, 255) at rest. On hover they use deeper shades:
            // (93, 138, 255) for sort and (62, 106, 224) for select.
            dataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(153, 163, 178);
            dataGridHeaderColors.GridMultilineHeaderSortFontColor = Color.FromArgb(143, 179, 255);
            dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(93, 138, 255);
            dataGridHeaderColors.GridMultilineHeaderSelectFontColor = Color.FromArgb(143, 179, 255);
            dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(62, 106, 224);

            // Selection, focus, group selection and sub-item selection all use the accent (62,
            // 106, 224). Each Start/End pair is identical, so these highlights are solid blocks.
            // The inactive selection variants get the neutral (44, 50, 59) instead of the accent.
            CustomDataGridColors dataGridColors = new CustomDataGridColors();
            DataGridColors = dataGridColors;
            // Group rows are a flat (22, 24, 29) with (153, 163, 178) text and a (46, 52, 62)
            // border. The item count is dimmer at (126, 135, 151). Selected and focused groups
            // both switch to the accent.
            dataGridColors.GroupsBackgroundStart = Color.FromArgb(22, 24, 29);
            dataGridColors.GroupsBackgroundEnd = Color.FromArgb(22, 24, 29);
            dataGridColors.GroupsForeground = Color.FromArgb(153, 163, 178);
            dataGridColors.GroupsBorder = Color.FromArgb(46, 52, 62);
            dataGridColors.GroupsItemsCount = Color.FromArgb(126, 135, 151);
            dataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(62, 106, 224);
            dataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(62, 106, 224);
            dataGridColors.GroupsSelectedForeground = Color.FromArgb(242, 244, 248);
            dataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(62, 106, 224);
            dataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(62, 106, 224);
            // The Background (22, 24, 29) and OddItemBackground (35, 40, 48) differ by 13, 16 and
            // 19 in red, green and blue. That gives a clearly visible row stripe, much stronger
            // than in the main-form grid further down.
            dataGridColors.Background = Color.FromArgb(22, 24, 29);
            dataGridColors.FontColor = Color.FromArgb(242, 244, 248);
            dataGridColors.OddItemBackground = Color.FromArgb(35, 40, 48);
            // Sub-item rows (38, 43, 51) sit slightly above odd rows. When inactive they drop to
            // (44, 50, 59), the same neutral used for inactive selected items.
            dataGridColors.SubItemsBackgroundStart = Color.FromArgb(38, 43, 51);
            dataGridColors.SubItemsBackgroundEnd = Color.FromArgb(38, 43, 51);
            dataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(62, 106, 224);
            dataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(62, 106, 224);
            dataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(44, 50, 59);
            dataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(44, 50, 59);
            dataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(62, 106, 224);
            dataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(62, 106, 224);
            dataGridColors.SelectedItemBackgroundStart = Color.FromArgb(62, 106, 224);
            dataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(62, 106, 224);
            dataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(44, 50, 59);
            dataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(44, 50, 59);
            dataGridColors.FocusedItemBackgroundStart = Color.FromArgb(62, 106, 224);
            dataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(62, 106, 224);
            // Selected and disabled item borders reuse the grid line color (30, 34, 42), so this
            // grid draws no accent outline around a selected row. The main-form grid below sets
            // SelectedItemBorder to the accent instead.
            dataGridColors.SelectedItemBorder = Color.FromArgb(30, 34, 42);
            dataGridColors.DisabledItemBorder = Color.FromArgb(30, 34, 42);
            dataGridColors.SelectedItemFontColor = Color.FromArgb(242, 244, 248);
            dataGridColors.GridColor = Color.FromArgb(30, 34, 42);
            // AddItemLineColor takes the warm accent (232, 101, 79). The same triple appears for
            // the active search border, unread markers, the calendar time line and button
            // underlines. No shared constant is used, so changing the accent means finding every
            // copy.
            dataGridColors.AddItemLineColor = Color.FromArgb(232, 101, 79);
            dataGridColors.AddItemLineForeColor = Color.FromArgb(153, 163, 178);
            // Rounded selection corners are turned on in all three grid color sets: this one, the
            // main form's and the sidebar's.
            dataGridColors.UseRoundedCornersForDatagridSelection = true;
            // SelectedItemHighlightColor (92, 77, 30) is the same triple that HighlightColor gets
            // near the end of the constructor. The two are independent assignments and must be
            // changed together to stay matched.
            dataGridColors.SelectedItemHighlightColor = Color.FromArgb(92, 77, 30);
            dataGridColors.FolderNameRSVPBorderColor = Color.FromArgb(59, 66, 78);

            // The main-form grid gets its own header color object, filled with exactly the same
            // values as the header set above. They are two objects, so editing one block leaves
            // the other untouched.
            CustomDataGridHeaderColors mainFormDataGridHeaderColors = new CustomDataGridHeaderColors();
            MainFormDataGridHeaderColors = mainFormDataGridHeaderColors;
            mainFormDataGridHeaderColors.GridHeaderBorder = Color.FromArgb(22, 24, 29);
            mainFormDataGridHeaderColors.GridHeaderStart = Color.FromArgb(30, 34, 42);
            mainFormDataGridHeaderColors.GridHeaderMiddle = Color.FromArgb(30, 34, 42);
            mainFormDataGridHeaderColors.GridHeaderEnd = Color.FromArgb(30, 34, 42);
            mainFormDataGridHeaderColors.GridHeaderHoveredStart = Color.FromArgb(22, 24, 29);
            mainFormDataGridHeaderColors.GridHeaderHoveredMiddle = Color.FromArgb(22, 24, 29);
            mainFormDataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(22, 24, 29);
            mainFormDataGridHeaderColors.GridHeaderPressedStart = Color.FromArgb(16, 18, 22);
            mainFormDataGridHeaderColors.GridHeaderPressedMiddle = Color.FromArgb(16, 18, 22);
            mainFormDataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(16, 18, 22);
            mainFormDataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(153, 163, 178);
            mainFormDataGridHeaderColors.GridMultilineHeaderSortFontColor = Color.FromArgb(143, 179, 255);
            mainFormDataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(93, 138, 255);
            mainFormDataGridHeaderColors.GridMultilineHeaderSelectFontColor = Color.FromArgb(143, 179, 255);
            mainFormDataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(62, 106, 224);

            // The main-form grid colors differ from the general grid set in only a few entries: a
            // lighter group foreground (179, 187, 201), background (26, 29, 35), odd rows (29, 33,
            // 41), an accent selected-item border, a darker grid line (16, 18, 22) and a
            // transparent folder RSVP border. Every other entry matches the general set.
            CustomDataGridColors mainFormDataGridColors = new CustomDataGridColors();
            MainFormDataGridColors = mainFormDataGridColors;
            mainFormDataGridColors.GroupsBackgroundStart = Color.FromArgb(22, 24, 29);
            mainFormDataGridColors.GroupsBackgroundEnd = Color.FromArgb(22, 24, 29);
            mainFormDataGridColors.GroupsForeground = Color.FromArgb(179, 187, 201);
            mainFormDataGridColors.GroupsBorder = Color.FromArgb(46, 52, 62);
            mainFormDataGridColors.GroupsItemsCount = Color.FromArgb(126, 135, 151);
            mainFormDataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(62, 106, 224);
            mainFormDataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(62, 106, 224);
            mainFormDataGridColors.GroupsSelectedForeground = Color.FromArgb(242, 244, 248);
            mainFormDataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(62, 106, 224);
            mainFormDataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(62, 106, 224);
            // Background (26, 29, 35) and OddItemBackground (29, 33, 41) differ by only 3, 4 and 6
            // per channel. That stripe is far fainter than the 13, 16, 19 step in the general
            // grid.
            mainFormDataGridColors.Background = Color.FromArgb(26, 29, 35);
            mainFormDataGridColors.FontColor = Color.FromArgb(242, 244, 248);
            mainFormDataGridColors.OddItemBackground = Color.FromArgb(29, 33, 41);
            mainFormDataGridColors.SubItemsBackgroundStart = Color.FromArgb(38, 43, 51);
            mainFormDataGridColors.SubItemsBackgroundEnd = Color.FromArgb(38, 43, 51);
            mainFormDataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(62, 106, 224);
            mainFormDataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(62, 106, 224);
            mainFormDataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(44, 50, 59);
            mainFormDataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(44, 50, 59);
            mainFormDataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(62, 106, 224);
            mainFormDataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(62, 106, 224);
            mainFormDataGridColors.SelectedItemBackgroundStart = Color.FromArgb(62, 106, 224);
            mainFormDataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(62, 106, 224);
            mainFormDataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(44, 50, 59);
            mainFormDataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(44, 50, 59);
            mainFormDataGridColors.FocusedItemBackgroundStart = Color.FromArgb(62, 106, 224);
            mainFormDataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(62, 106, 224);
            // Here the selected item border is the accent (62, 106, 224), the same value as the
            // selected background. The outline merges with the fill instead of contrasting with
            // it.
            mainFormDataGridColors.SelectedItemBorder = Color.FromArgb(62, 106, 224);
            mainFormDataGridColors.DisabledItemBorder = Color.FromArgb(30, 34, 42);
            mainFormDataGridColors.SelectedItemFontColor = Color.FromArgb(242, 244, 248);
            // GridColor (16, 18, 22) is darker than the background (26, 29, 35) on every channel.
            mainFormDataGridColors.GridColor = Color.FromArgb(16, 18, 22);
            mainFormDataGridColors.AddItemLineColor = Color.FromArgb(232, 101, 79);
            mainFormDataGridColors.AddItemLineForeColor = Color.FromArgb(153, 163, 178);
            mainFormDataGridColors.UseRoundedCornersForDatagridSelection = true;
            mainFormDataGridColors.SelectedItemHighlightColor = Color.FromArgb(92, 77, 30);
            // The four-argument Color.FromArgb takes alpha first, so alpha 0 with white channels
            // gives a fully transparent color. This border therefore adds nothing when painted.
            // The (0, 255, 255, 255) pattern recurs throughout the theme wherever a fill, border
            // or line should not show.
            mainFormDataGridColors.FolderNameRSVPBorderColor = Color.FromArgb(0, 255, 255, 255);

            // The sidebar grid colors match the general grid set except that group rows and the
            // grid background use (30, 34, 42) instead of (22, 24, 29). That makes the sidebar a
            // shade lighter than the main surfaces.
            CustomDataGridColors sidebarDataGridColors = new CustomDataGridColors();
            SidebarDataGridColors = sidebarDataGridColors;
            sidebarDataGridColors.GroupsBackgroundStart = Color.FromArgb(30, 34, 42);
            sidebarDataGridColors.GroupsBackgroundEnd = Color.FromArgb(30, 34, 42);
            sidebarDataGridColors.GroupsForeground = Color.FromArgb(153, 163, 178);
            sidebarDataGridColors.GroupsBorder = Color.FromArgb(46, 52, 62);
            sidebarDataGridColors.GroupsItemsCount = Color.FromArgb(126, 135, 151);
            sidebarDataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(62, 106, 224);
            sidebarDataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(62, 106, 224);
            sidebarDataGridColors.GroupsSelectedForeground = Color.FromArgb(242, 244, 248);
            sidebarDataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(62, 106, 224);
            sidebarDataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(62, 106, 224);
            // Background (30, 34, 42) and odd rows (35, 40, 48) give a sidebar stripe of 5, 6 and
            // 6 per channel.
            sidebarDataGridColors.Background = Color.FromArgb(30, 34, 42);
            sidebarDataGridColors.FontColor = Color.FromArgb(242, 244, 248);
            sidebarDataGridColors.OddItemBackground = Color.FromArgb(35, 40, 48);
            sidebarDataGridColors.SubItemsBackgroundStart = Color.FromArgb(38, 43, 51);
            sidebarDataGridColors.SubItemsBackgroundEnd = Color.FromArgb(38, 43, 51);
            sidebarDataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(62, 106, 224);
            sidebarDataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(62, 106, 224);
            sidebarDataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(44, 50, 59);
            sidebarDataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(44, 50, 59);
            sidebarDataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(62, 106, 224);
            sidebarDataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(62, 106, 224);
            sidebarDataGridColors.SelectedItemBackgroundStart = Color.FromArgb(62, 106, 224);
            sidebarDataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(62, 106, 224);
            sidebarDataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(44, 50, 59);
            sidebarDataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(44, 50, 59);
            sidebarDataGridColors.FocusedItemBackgroundStart = Color.FromArgb(62, 106, 224);
            sidebarDataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(62, 106, 224);
            // SelectedItemBorder and GridColor equal the sidebar background (30, 34, 42) exactly,
            // so against it both blend in even though they are opaque.
            sidebarDataGridColors.SelectedItemBorder = Color.FromArgb(30, 34, 42);
            sidebarDataGridColors.DisabledItemBorder = Color.FromArgb(30, 34, 42);
            sidebarDataGridColors.SelectedItemFontColor = Color.FromArgb(242, 244, 248);
            sidebarDataGridColors.GridColor = Color.FromArgb(30, 34, 42);
            sidebarDataGridColors.AddItemLineColor = Color.FromArgb(232, 101, 79);
            sidebarDataGridColors.AddItemLineForeColor = Color.FromArgb(153, 163, 178);
            sidebarDataGridColors.UseRoundedCornersForDatagridSelection = true;
            sidebarDataGridColors.SelectedItemHighlightColor = Color.FromArgb(92, 77, 30);
            sidebarDataGridColors.FolderNameRSVPBorderColor = Color.FromArgb(59, 66, 78);

            // The no-items tint is a neutral grey with equal channels (90, 90, 90). Most other
            // greys in this theme have a higher blue channel than red, for example (153, 163,
            // 178).
            NoItemsImageTintColor = Color.FromArgb(90, 90, 90);
            // Snooze text in the main grid uses the selection accent (62, 106, 224). The
            // conversation count badge pairs the sub-item background (38, 43, 51) with primary
            // text.
            MainFormGridSnoozeFontColor = Color.FromArgb(62, 106, 224);
            MainFormGridConversationCountBackground = Color.FromArgb(38, 43, 51);
            MainFormGridConversationCountForeground = Color.FromArgb(242, 244, 248);

            // The row image tint (198, 205, 216) is higher on every channel than the header image
            // tint (138, 147, 163), so row icons are drawn brighter than header icons.
            MainFormGridImageTintColor = Color.FromArgb(198, 205, 216);
            MainFormGridHeaderImageTintColor = Color.FromArgb(138, 147, 163);

            // The folder header repeats the main-form grid background (26, 29, 35), so it matches
            // the rows beneath it.
            MainFormGridFolderHeader = Color.FromArgb(26, 29, 35);

            // Minimized and maximized sidebar backgrounds are the same flat (22, 24, 29). With
            // Start equal to End, neither state shows a gradient, and resizing the sidebar does
            // not change its color.
            SidebarMinimizedBackgroundStart = Color.FromArgb(22, 24, 29);
            SidebarMinimizedBackgroundEnd = Color.FromArgb(22, 24, 29);
            SidebarMaximizedBackgroundStart = Color.FromArgb(22, 24, 29);
            SidebarMaximizedBackgroundEnd = Color.FromArgb(22, 24, 29);

            // The add-new-event link uses (242, 160, 143), which is higher on every channel than
            // the warm accent (232, 101, 79).
            SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(242, 160, 143);
            SidebarContactDetailsCaptionForeground = Color.FromArgb(242, 244, 248);

            // The settings icon is (242, 244, 248) both with and without the pointer over it, so
            // hovering changes nothing in color.
            SidebarBoxSettingsIconOverColor = Color.FromArgb(242, 244, 248);
            SidebarBoxSettingsIconColor = Color.FromArgb(242, 244, 248);
            // This is a number, not a color. It is set to 0 here, and so is
            // ItemHeaderFontSizeFactor further down.
            SidebarBoxHeaderFontSizeFactor = 0;
            SidebarBoxHeaderFontColor = Color.FromArgb(242, 244, 248);
            SidebarBoxSubtitleFontColor = Color.FromArgb(126, 135, 151);
            // Expanded sidebar box headers are a flat (30, 34, 42), a step above the sidebar
            // background (22, 24, 29). Subtitles use the dimmer (126, 135, 151).
            SidebarBoxExpandedHeaderStart = Color.FromArgb(30, 34, 42);
            SidebarBoxExpandedHeaderEnd = Color.FromArgb(30, 34, 42);

            // Two-line sidebar items use the same brightness ladder as the message list: first
            // line (242, 244, 248), second line (166, 175, 189), time (153, 163, 178).
            SidebarGridFirstLineColor = Color.FromArgb(242, 244, 248);
            SidebarGridSecondLineColor = Color.FromArgb(166, 175, 189);
            SidebarGridTimeColor = Color.FromArgb(153, 163, 178);

            // The popup form background matches the message panel and mail background (30, 34,
            // 42). Its border (46, 52, 62) is the value also used for grid group borders and menu
            // borders.
            PopupFormBackgroundStart = Color.FromArgb(30, 34, 42);
            PopupFormBackgroundEnd = Color.FromArgb(30, 34, 42);
            PopupFormBorder = Color.FromArgb(46, 52, 62);
            PopupFormForeground = Color.FromArgb(242, 244, 248);

            // The active search box border uses the warm accent (232, 101, 79), not the blue (93,
            // 138, 255) given to FocusedInputControlBorder for other inputs.
            SearchBoxActiveBorderColor = Color.FromArgb(232, 101, 79);

            // Message list lines get dimmer one by one: first (242, 244, 248), second (166, 175,
            // 189), third (138, 147, 163). The time stamp (153, 163, 178) falls between the second
            // and third.
            MessagesMultilineFirstLineColor = Color.FromArgb(242, 244, 248);
            MessagesMultilineSecondLineColor = Color.FromArgb(166, 175, 189);
            MessagesMultilineThirdLineColor = Color.FromArgb(138, 147, 163);
            MessagesMultilineTimeColor = Color.FromArgb(153, 163, 178);
            // The unread marker takes the warm accent. The hover flag color and the unread
            // foreground are both fully transparent (alpha 0).
            MessagesUnreadMarkerColor = Color.FromArgb(232, 101, 79);
            MessagesHoverFlagUnreadColor = Color.FromArgb(0, 255, 255, 255);
            // The unread row background (29, 38, 53) has a higher blue channel than the neutral
            // surfaces around it, such as (30, 34, 42).
            MessagesUnreadBackgroundStart = Color.FromArgb(29, 38, 53);
            MessagesUnreadBackgroundEnd = Color.FromArgb(29, 38, 53);
            MessagesUnreadForeground = Color.FromArgb(0, 255, 255, 255);
            // This flag is false in this theme. The unread colors above are still assigned
            // whatever its value.
            UseMessagesUnreadColorsByDefault = false;

            // The subject is in primary text, and the body text (222, 227, 235) is slightly
            // dimmer. The panel and mail background are (30, 34, 42). Links use the light accent
            // (143, 179, 255), and visited links use (167, 139, 250).
            MailSubject = Color.FromArgb(242, 244, 248);
            MessagePanelBackground = Color.FromArgb(30, 34, 42);
            MailBackground = Color.FromArgb(30, 34, 42);
            MailForeground = Color.FromArgb(222, 227, 235);
            MailLink = Color.FromArgb(143, 179, 255);
            MailLinkVisited = Color.FromArgb(167, 139, 250);

            // The anti-phishing bar uses the same (30, 34, 42) as the mail background.
            AntiphishingBarBackground = Color.FromArgb(30, 34, 42);

            // The type sits in a namespace with the same name, and no using directive at the top
            // imports it, so it is named through that namespace here.
            ContextualRepliesColors.ContextualRepliesColors contextualRepliesColors = new ContextualRepliesColors.ContextualRepliesColors();
            ContextualRepliesColors = contextualRepliesColors;
            // Two sets are filled, each with Normal and Hover states: a light ButtonColors set
            // (white background, (18, 19, 22) text) and a dark DarkButtonColors set. The nested
            // objects are written into directly, so a fresh ContextualRepliesColors must already
            // hold them. Otherwise these lines throw NullReferenceException during construction.
            contextualRepliesColors.ButtonColors.Normal.Background = Color.FromArgb(255, 255, 255);
            contextualRepliesColors.ButtonColors.Normal.Foreground = Color.FromArgb(18, 19, 22);
            contextualRepliesColors.ButtonColors.Normal.Border = Color.FromArgb(200, 200, 200);
            contextualRepliesColors.ButtonColors.Hover.Background = Color.FromArgb(240, 240, 240);
            contextualRepliesColors.ButtonColors.Hover.Foreground = Color.FromArgb(18, 19, 22);
            contextualRepliesColors.ButtonColors.Hover.Border = Color.FromArgb(173, 173, 173);
            // In the dark set, hover lifts the background from (35, 37, 35) to (82, 82, 82). It
            // also brightens the text from (210, 210, 210) to (227, 227, 227) and the border from
            // (200, 200, 200) to (227, 227, 227).
            contextualRepliesColors.DarkButtonColors.Normal.Background = Color.FromArgb(35, 37, 35);
            contextualRepliesColors.DarkButtonColors.Normal.Foreground = Color.FromArgb(210, 210, 210);
            contextualRepliesColors.DarkButtonColors.Normal.Border = Color.FromArgb(200, 200, 200);
            contextualRepliesColors.DarkButtonColors.Hover.Background = Color.FromArgb(82, 82, 82);
            contextualRepliesColors.DarkButtonColors.Hover.Foreground = Color.FromArgb(227, 227, 227);
            contextualRepliesColors.DarkButtonColors.Hover.Border = Color.FromArgb(227, 227, 227);
            contextualRepliesColors.RoundedCorners = true;

            // The mail header has a (38, 43, 51) background, links in the light accent and (153,
            // 163, 178) text. The conversation count badge keeps its foreground on hover and only
            // lifts its background from (44, 50, 59) to (51, 58, 69).
            MailHeaderBackground = Color.FromArgb(38, 43, 51);
            MailHeaderLink = Color.FromArgb(143, 179, 255);
            MailHeaderForeground = Color.FromArgb(153, 163, 178);
            MailHeaderConversationLine = Color.FromArgb(59, 66, 78);
            MailHeaderConversationCountForeground = Color.FromArgb(166, 175, 189);
            MailHeaderConversationCountBackground = Color.FromArgb(44, 50, 59);
            MailHeaderConversationCountForegroundHover = Color.FromArgb(166, 175, 189);
            MailHeaderConversationCountBackgroundHover = Color.FromArgb(51, 58, 69);

            // Form header backgrounds are fully transparent in both active and inactive states.
            // The header text is (153, 163, 178) in both, so active and inactive headers look the
            // same in color.
            FormHeader = Color.FromArgb(0, 255, 255, 255);
            FormHeaderActive = Color.FromArgb(0, 255, 255, 255);
            FormHeaderForeground = Color.FromArgb(153, 163, 178);
            FormHeaderActiveForeground = Color.FromArgb(153, 163, 178);
            // The form body (22, 24, 29) is the darkest regular surface. Only the pressed shade
            // (16, 18, 22) and the free/busy row (20, 22, 27) are darker.
            FormBackground = Color.FromArgb(22, 24, 29);
            FormForeground = Color.FromArgb(242, 244, 248);

            // Caption buttons cover five states (normal, hover, checked, pressed, disabled), each
            // with back, text and border colors. There are also split line colors and image and
            // arrow invert flags. Backgrounds and borders are transparent at rest and when
            // disabled, so only hover (70, 100, 183), checked (49, 83, 175) and pressed (16, 18,
            // 22) paint a fill.
            CustomButtonColors formCaptionButtonColors = new CustomButtonColors();
            FormCaptionButtonColors = formCaptionButtonColors;
            formCaptionButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255);
            formCaptionButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            formCaptionButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            formCaptionButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(77, 86, 102);
            formCaptionButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);
            // Images and drop-down arrows are inverted in every state except disabled. Most button
            // sets here repeat this pattern, with three exceptions. The summarize button sets
            // every invert flag false. The option selector also inverts its disabled image. The
            // highlighted tool strip buttons also invert the disabled arrow.
            formCaptionButtonColors.ButtonInvertDropDownArrow = true;
            formCaptionButtonColors.ButtonCheckedInvertDropDownArrow = true;
            formCaptionButtonColors.ButtonPressedInvertDropDownArrow = true;
            formCaptionButtonColors.ButtonHoverInvertDropDownArrow = true;
            formCaptionButtonColors.ButtonDisabledInvertDropDownArrow = false;
            formCaptionButtonColors.ButtonBackColor = Color.FromArgb(0, 255, 255, 255);
            formCaptionButtonColors.ButtonTextColor = Color.FromArgb(153, 163, 178);
            formCaptionButtonColors.ButtonBorderColor = Color.FromArgb(0, 255, 255, 255);
            // Checked (49, 83, 175) is darker than hover (70, 100, 183) on every channel, so a
            // checked button can still be told apart from one under the pointer.
            formCaptionButtonColors.ButtonHoverBackColor = Color.FromArgb(70, 100, 183);
            formCaptionButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            formCaptionButtonColors.ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255);
            formCaptionButtonColors.ButtonCheckedBackColor = Color.FromArgb(49, 83, 175);
            formCaptionButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            formCaptionButtonColors.ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255);
            // Pressed gets a (16, 18, 22) background but keeps the (153, 163, 178) text. Hover and
            // checked both switch their text to white.
            formCaptionButtonColors.ButtonPressedBackColor = Color.FromArgb(16, 18, 22);
            formCaptionButtonColors.ButtonPressedTextColor = Color.FromArgb(153, 163, 178);
            formCaptionButtonColors.ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255);
            formCaptionButtonColors.ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255);
            // The disabled text (95, 104, 117) is shared with LabelDisabled and most button sets
            // here. The summarize button uses (130, 131, 134) instead.
            formCaptionButtonColors.ButtonDisabledTextColor = Color.FromArgb(95, 104, 117);
            formCaptionButtonColors.ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255);
            formCaptionButtonColors.ButtonInvertImage = true;
            formCaptionButtonColors.ButtonCheckedInvertImage = true;
            formCaptionButtonColors.ButtonPressedInvertImage = true;
            formCaptionButtonColors.ButtonHoverInvertImage = true;
            formCaptionButtonColors.ButtonDisabledInvertImage = false;

            // These three backgrounds are separate properties from the caption button set above.
            // Pressed matches that set's ButtonPressedBackColor (16, 18, 22). Over and checked use
            // (22, 24, 29), not the set's hover and checked blues.
            FormCaptionButtonBackgroundPressed = Color.FromArgb(16, 18, 22);
            FormCaptionButtonBackgroundOver = Color.FromArgb(22, 24, 29);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(22, 24, 29);

            // The send and read mail windows share (30, 34, 42), the same surface as the message
            // panel and popup forms.
            SendMailFormBackground = Color.FromArgb(30, 34, 42);
            ReadMailFormBackground = Color.FromArgb(30, 34, 42);

            // The main form background is a flat (30, 34, 42). Its header uses the same value when
            // inactive and is fully transparent when active. The active border line is also
            // transparent, while the inactive border is (67, 75, 88).
            MainFormBackgroundStart = Color.FromArgb(30, 34, 42);
            MainFormBackgroundEnd = Color.FromArgb(30, 34, 42);
            MainFormHeader = Color.FromArgb(30, 34, 42);
            MainFormHeaderActive = Color.FromArgb(0, 255, 255, 255);
            BorderLine = Color.FromArgb(67, 75, 88);
            BorderLineActive = Color.FromArgb(0, 255, 255, 255);
            // DarkLine (59, 66, 78) has higher channel values than LightLine (46, 52, 62), so
            // against these dark backgrounds DarkLine stands out more.
            DarkLine = Color.FromArgb(59, 66, 78);
            LightLine = Color.FromArgb(46, 52, 62);
            // The general information bar pairs a (51, 46, 28) background with (237, 223, 163)
            // text. The main form's information bar uses the neutral (30, 34, 42) with primary
            // text instead.
            InformationBarBackground = Color.FromArgb(51, 46, 28);
            InformationBarForeground = Color.FromArgb(237, 223, 163);
            MainFormInformationBarBackground = Color.FromArgb(30, 34, 42);
            MainFormInformationBarForeground = Color.FromArgb(242, 244, 248);

            // Placeholder text (107, 116, 128) is dimmer than labels (153, 163, 178) but brighter
            // than disabled labels (95, 104, 117).
            PlaceholderText = Color.FromArgb(107, 116, 128);
            Link = Color.FromArgb(143, 179, 255);

            // A focused input gets a (93, 138, 255) border. Any other focused control gets white.
            // An unfocused input gets (67, 75, 88), the same value as BorderLine.
            FocusedInputControlBorder = Color.FromArgb(93, 138, 255);
            FocusedControlBorder = Color.FromArgb(255, 255, 255);
            UnfocusedInputControlBorder = Color.FromArgb(67, 75, 88);
            ItemHeaderFontSizeFactor = 0;

            Label = Color.FromArgb(153, 163, 178);
            LabelDisabled = Color.FromArgb(95, 104, 117);

            // Editable text boxes are (30, 34, 42) with primary text. Disabled and read-only boxes
            // are both (44, 50, 59) with (153, 163, 178) text, so the two look identical in color.
            TextBoxBackground = Color.FromArgb(30, 34, 42);
            TextBoxForeground = Color.FromArgb(242, 244, 248);
            TextBoxDisabledBackground = Color.FromArgb(44, 50, 59);
            TextBoxDisabledForeground = Color.FromArgb(153, 163, 178);
            TextBoxReadOnlyBackground = Color.FromArgb(44, 50, 59);
            TextBoxReadOnlyForeground = Color.FromArgb(153, 163, 178);
            // Unselected contact chips sit on (36, 48, 79) with an accent border (62, 106, 224). A
            // selected chip is filled and outlined with the brighter (93, 138, 255). Text
            // selection uses the accent with primary text.
            TextBoxContactForeground = Color.FromArgb(242, 244, 248);
            TextBoxContactBackground = Color.FromArgb(36, 48, 79);
            TextBoxContactBorder = Color.FromArgb(62, 106, 224);
            TextBoxSelectedContactForeground = Color.FromArgb(242, 244, 248);
            TextBoxSelectedContactBackground = Color.FromArgb(93, 138, 255);
            TextBoxSelectedContactBorder = Color.FromArgb(93, 138, 255);
            TextBoxHighlight = Color.FromArgb(62, 106, 224);
            TextBoxHighlightText = Color.FromArgb(242, 244, 248);

            // Radio buttons have six state objects: checked, checked hover, unchecked, unchecked
            // hover, disabled checked and disabled unchecked. Each has background, border, border
            // shadow and inner border colors. They are filled with light values (white
            // backgrounds, greys from 214 to 237), not the dark palette used elsewhere.
            CustomRadioButtonColors radioButtonColors = new CustomRadioButtonColors();
            // Each state property is cast to CustomRadioButtonStateColors before writing, so
            // CustomRadioButtonColors must supply objects of that type. Any other type throws
            // InvalidCastException while the theme is built. Checked and checked hover differ only
            // in InnerBorder: (209, 74, 52) versus (176, 58, 40), lower by 33, 16 and 12.
            // Unchecked hover uses (176, 58, 40) for its outer border.
            RadioButtonColors = radioButtonColors;
            ((CustomRadioButtonStateColors)radioButtonColors.CheckedColors).Background = Color.FromArgb(255, 255, 255);
            ((CustomRadioButtonStateColors)radioButtonColors.CheckedColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomRadioButtonStateColors)radioButtonColors.CheckedColors).BorderShadow = Color.FromArgb(0, 255, 255, 255);
            ((CustomRadioButtonStateColors)radioButtonColors.CheckedColors).InnerBorder = Color.FromArgb(209, 74, 52);

            ((CustomRadioButtonStateColors)radioButtonColors.CheckedHoverColors).Background = Color.FromArgb(255, 255, 255);
            ((CustomRadioButtonStateColors)radioButtonColors.CheckedHoverColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomRadioButtonStateColors)radioButtonColors.CheckedHoverColors).BorderShadow = Color.FromArgb(0, 255, 255, 255);
            ((CustomRadioButtonStateColors)radioButtonColors.CheckedHoverColors).InnerBorder = Color.FromArgb(176, 58, 40);

            ((CustomRadioButtonStateColors)radioButtonColors.UncheckedColors).Background = Color.FromArgb(255, 255, 255);
            ((CustomRadioButtonStateColors)radioButtonColors.UncheckedColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomRadioButtonStateColors)radioButtonColors.UncheckedColors).BorderShadow = Color.FromArgb(229, 229, 229);
            ((CustomRadioButtonStateColors)radioButtonColors.UncheckedColors).InnerBorder = Color.FromArgb(0, 255, 255, 255);

            ((CustomRadioButtonStateColors)radioButtonColors.UncheckedHoverColors).Background = Color.FromArgb(255, 255, 255);
            ((CustomRadioButtonStateColors)radioButtonColors.UncheckedHoverColors).Border = Color.FromArgb(176, 58, 40);
            ((CustomRadioButtonStateColors)radioButtonColors.UncheckedHoverColors).BorderShadow = Color.FromArgb(229, 229, 229);
            ((CustomRadioButtonStateColors)radioButtonColors.UncheckedHoverColors).InnerBorder = Color.FromArgb(0, 255, 255, 255);

            ((CustomRadioButtonStateColors)radioButtonColors.DisabledCheckedColors).Background = Color.FromArgb(188, 188, 188);
            ((CustomRadioButtonStateColors)radioButtonColors.DisabledCheckedColors).Border = Color.FromArgb(214, 214, 214);
            ((CustomRadioButtonStateColors)radioButtonColors.DisabledCheckedColors).BorderShadow = Color.FromArgb(0, 255, 255, 255);
            ((CustomRadioButtonStateColors)radioButtonColors.DisabledCheckedColors).InnerBorder = Color.FromArgb(237, 237, 237);

            ((CustomRadioButtonStateColors)radioButtonColors.DisabledUncheckedColors).Background = Color.FromArgb(237, 237, 237);
            ((CustomRadioButtonStateColors)radioButtonColors.DisabledUncheckedColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomRadioButtonStateColors)radioButtonColors.DisabledUncheckedColors).BorderShadow = Color.FromArgb(237, 237, 237);
            ((CustomRadioButtonStateColors)radioButtonColors.DisabledUncheckedColors).InnerBorder = Color.FromArgb(0, 255, 255, 255);

            // Check boxes have 24 state objects. There are checked, unchecked and indeterminate,
            // each in normal, pressed, hover and disabled variants, plus the same twelve in an
            // Override family. Each gets a background, border and checkmark. Pressed repeats the
            // normal values. Hover darkens the fill from (209, 74, 52) to (176, 58, 40), or from
            // (156, 6, 220) to (105, 1, 149) in the Override family.
            CustomCheckBoxColors checkBoxColors = new CustomCheckBoxColors();
            // Each state is cast to CustomCheckBoxStateColors before writing, and a different
            // runtime type throws InvalidCastException. Every unchecked checkmark is transparent.
            // Every disabled state uses background (237, 237, 237) and border (219, 219, 219),
            // with a (188, 188, 188) checkmark except in the unchecked ones.
            CheckBoxColors = checkBoxColors;
            ((CustomCheckBoxStateColors)checkBoxColors.CheckedColors).Background = Color.FromArgb(209, 74, 52);
            ((CustomCheckBoxStateColors)checkBoxColors.CheckedColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.CheckedColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.CheckedPressedColors).Background = Color.FromArgb(209, 74, 52);
            ((CustomCheckBoxStateColors)checkBoxColors.CheckedPressedColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.CheckedPressedColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.CheckedHoverColors).Background = Color.FromArgb(176, 58, 40);
            ((CustomCheckBoxStateColors)checkBoxColors.CheckedHoverColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.CheckedHoverColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledColors).Background = Color.FromArgb(237, 237, 237);
            ((CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledColors).Checkmark = Color.FromArgb(188, 188, 188);

            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedColors).Background = Color.FromArgb(255, 255, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedColors).Checkmark = Color.FromArgb(0, 255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedColors).Background = Color.FromArgb(255, 255, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedColors).Checkmark = Color.FromArgb(0, 255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverColors).Background = Color.FromArgb(255, 255, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverColors).Border = Color.FromArgb(176, 58, 40);
            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverColors).Checkmark = Color.FromArgb(0, 255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledColors).Background = Color.FromArgb(237, 237, 237);
            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledColors).Checkmark = Color.FromArgb(0, 255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateColors).Background = Color.FromArgb(209, 74, 52);
            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedColors).Background = Color.FromArgb(209, 74, 52);
            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverColors).Background = Color.FromArgb(176, 58, 40);
            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledColors).Background = Color.FromArgb(237, 237, 237);
            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledColors).Checkmark = Color.FromArgb(188, 188, 188);

            ((CustomCheckBoxStateColors)checkBoxColors.CheckedOverrideColors).Background = Color.FromArgb(156, 6, 220);
            ((CustomCheckBoxStateColors)checkBoxColors.CheckedOverrideColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.CheckedOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.CheckedPressedOverrideColors).Background = Color.FromArgb(156, 6, 220);
            ((CustomCheckBoxStateColors)checkBoxColors.CheckedPressedOverrideColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.CheckedPressedOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.CheckedHoverOverrideColors).Background = Color.FromArgb(105, 1, 149);
            ((CustomCheckBoxStateColors)checkBoxColors.CheckedHoverOverrideColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.CheckedHoverOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledOverrideColors).Background = Color.FromArgb(237, 237, 237);
            ((CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledOverrideColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledOverrideColors).Checkmark = Color.FromArgb(188, 188, 188);

            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedOverrideColors).Background = Color.FromArgb(239, 199, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedOverrideColors).Border = Color.FromArgb(156, 6, 220);
            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedOverrideColors).Checkmark = Color.FromArgb(0, 255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedOverrideColors).Background = Color.FromArgb(239, 199, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedOverrideColors).Border = Color.FromArgb(156, 6, 220);
            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedOverrideColors).Checkmark = Color.FromArgb(0, 255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverOverrideColors).Background = Color.FromArgb(239, 199, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverOverrideColors).Border = Color.FromArgb(105, 1, 149);
            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverOverrideColors).Checkmark = Color.FromArgb(0, 255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledOverrideColors).Background = Color.FromArgb(237, 237, 237);
            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledOverrideColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledOverrideColors).Checkmark = Color.FromArgb(0, 255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateOverrideColors).Background = Color.FromArgb(156, 6, 220);
            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateOverrideColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedOverrideColors).Background = Color.FromArgb(156, 6, 220);
            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedOverrideColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverOverrideColors).Background = Color.FromArgb(105, 1, 149);
            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverOverrideColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledOverrideColors).Background = Color.FromArgb(237, 237, 237);
            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledOverrideColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledOverrideColors).Checkmark = Color.FromArgb(188, 188, 188);

            CustomToggleColors toggleColors = new CustomToggleColors();
            ToggleColors = toggleColors;
            // Toggle colors are not written out; they are taken from the finished check box set.
            // This call must stay below the whole check box block. If moved earlier, it would run
            // before the 72 state colors above are written.
            toggleColors.ReadFromCheckBoxColors(checkBoxColors);

            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;
            // Group headers (38, 43, 51) and wizard headers (22, 24, 29) both use primary text,
            // with the wizard header the darker of the two.
            GroupHeaderBackground = Color.FromArgb(38, 43, 51);
            GroupHeaderForeground = Color.FromArgb(242, 244, 248);
            WizardHeaderBackground = Color.FromArgb(22, 24, 29);
            WizardHeaderForeground = Color.FromArgb(242, 244, 248);

            // The selected item has an accent fill with a brighter (93, 138, 255) border. The
            // inactive selected item uses (44, 50, 59) with a transparent border. Item images are
            // tinted (109, 132, 193) normally, (220, 230, 255) when selected and (138, 147, 163)
            // when selected but inactive.
            CustomTreeViewColors treeViewColors = new CustomTreeViewColors();
            TreeViewColors = treeViewColors;
            treeViewColors.FirstLevelForeground = Color.FromArgb(143, 179, 255);
            treeViewColors.Foreground = Color.FromArgb(242, 244, 248);
            treeViewColors.Background = Color.FromArgb(30, 34, 42);
            treeViewColors.SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248);
            treeViewColors.SelectedItemForeground = Color.FromArgb(242, 244, 248);
            treeViewColors.SelectedItemBackgroundStart = Color.FromArgb(62, 106, 224);
            treeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(62, 106, 224);
            treeViewColors.SelectedItemBorder = Color.FromArgb(93, 138, 255);
            treeViewColors.SelectedInactiveItemBackgroundStart = Color.FromArgb(44, 50, 59);
            treeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(44, 50, 59);
            treeViewColors.SelectedInactiveItemBorder = Color.FromArgb(0, 255, 255, 255);
            treeViewColors.UseRoundedCornersForSelection = true;
            treeViewColors.NodeShowMoreForeground = Color.FromArgb(143, 179, 255);
            treeViewColors.ItemImageColor = Color.FromArgb(109, 132, 193);
            treeViewColors.SelectedItemImageColor = Color.FromArgb(220, 230, 255);
            treeViewColors.SelectedInactiveItemImageColor = Color.FromArgb(138, 147, 163);
            // Unselectable nodes use (109, 109, 109), a grey with equal channels, unlike the other
            // tree colors.
            treeViewColors.UnselectableNodeForeground = Color.FromArgb(109, 109, 109);

            // The main-form tree view set matches the one above value for value except Background,
            // which is (22, 24, 29) here instead of (30, 34, 42). They are separate objects, so
            // any palette change must be copied into both.
            CustomTreeViewColors mainFormTreeViewColors = new CustomTreeViewColors();
            MainFormTreeViewColors = mainFormTreeViewColors;
            mainFormTreeViewColors.FirstLevelForeground = Color.FromArgb(143, 179, 255);
            mainFormTreeViewColors.Foreground = Color.FromArgb(242, 244, 248);
            mainFormTreeViewColors.Background = Color.FromArgb(22, 24, 29);
            mainFormTreeViewColors.SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248);
            mainFormTreeViewColors.SelectedItemForeground = Color.FromArgb(242, 244, 248);
            mainFormTreeViewColors.SelectedItemBackgroundStart = Color.FromArgb(62, 106, 224);
            mainFormTreeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(62, 106, 224);
            mainFormTreeViewColors.SelectedItemBorder = Color.FromArgb(93, 138, 255);
            mainFormTreeViewColors.SelectedInactiveItemBackgroundStart = Color.FromArgb(44, 50, 59);
            mainFormTreeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(44, 50, 59);
            mainFormTreeViewColors.SelectedInactiveItemBorder = Color.FromArgb(0, 255, 255, 255);
            mainFormTreeViewColors.UseRoundedCornersForSelection = true;
            mainFormTreeViewColors.NodeShowMoreForeground = Color.FromArgb(143, 179, 255);
            mainFormTreeViewColors.ItemImageColor = Color.FromArgb(109, 132, 193);
            mainFormTreeViewColors.SelectedItemImageColor = Color.FromArgb(220, 230, 255);
            mainFormTreeViewColors.SelectedInactiveItemImageColor = Color.FromArgb(138, 147, 163);
            mainFormTreeViewColors.UnselectableNodeForeground = Color.FromArgb(109, 109, 109);

            // The attachment radius is 100, as are the message-detail attachment, category, dot
            // and badge radii below; RoundedCornersRadius is 8. Selected attachments are filled
            // with (209, 74, 52) and outlined with (153, 163, 178). Unselected ones have a (22,
            // 24, 29) fill and a (59, 66, 78) border.
            AttachmentCornerRadius = 100;
            AttachmentBackground = Color.FromArgb(22, 24, 29);
            AttachmentBorder = Color.FromArgb(59, 66, 78);
            AttachmentSelectedBorder = Color.FromArgb(153, 163, 178);
            AttachmentSelectedBackground = Color.FromArgb(209, 74, 52);
            AttachmentsInactiveArrows = Color.FromArgb(126, 135, 151);
            AttachmentText = Color.FromArgb(242, 244, 248);
            AttachmentSelectedText = Color.FromArgb(242, 244, 248);

            // Message-detail attachments repeat the colors and radius of the attachment block
            // above through their own properties. The two blocks must be edited together to stay
            // matched.
            MessageDetailAttachmentCornerRadius = 100;
            MessageDetailAttachmentBorder = Color.FromArgb(59, 66, 78);
            MessageDetailAttachmentSelectedBorder = Color.FromArgb(153, 163, 178);
            MessageDetailAttachmentSelectedBackground = Color.FromArgb(209, 74, 52);
            MessageDetailAttachmentText = Color.FromArgb(242, 244, 248);
            MessageDetailAttachmentSelectedText = Color.FromArgb(242, 244, 248);
            MessageDetailAttachmentBackground = Color.FromArgb(22, 24, 29);

            CategoryCornerRadius = 100;

            // Header icons brighten on hover from (153, 163, 178) to primary text. The window body
            // (30, 34, 42) sits below a darker header (22, 24, 29) that has a transparent border.
            NotificationWindowHeaderIconColor = Color.FromArgb(153, 163, 178);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(242, 244, 248);
            NotificationWindowHeaderForeground = Color.FromArgb(242, 244, 248);
            NotificationWindowForeground = Color.FromArgb(242, 244, 248);
            NotificationWindowGrayText = Color.FromArgb(166, 175, 189);
            NotificationWindowBackgroundStart = Color.FromArgb(30, 34, 42);
            NotificationWindowBackgroundEnd = Color.FromArgb(30, 34, 42);
            NotificationWindowHeaderStart = Color.FromArgb(22, 24, 29);
            NotificationWindowHeaderEnd = Color.FromArgb(22, 24, 29);
            NotificationWindowHeaderBorder = Color.FromArgb(0, 255, 255, 255);
            NotificationWindowBorder = Color.FromArgb(46, 52, 62);
            // The gradient angle is 0, but every Start/End pair in this block is equal, so the
            // angle has no visible effect with these colors.
            NotificationWindowBackgroundGradientAngle = 0;
            NotificationWindowUseRoundedCorners = true;

            // Unread and warning counts have transparent backgrounds and outlines, so only their
            // text colors show: (240, 155, 133) normally and (240, 85, 93) for warnings.
            UnreadCountBackground = Color.FromArgb(0, 255, 255, 255);
            UnreadCountWarningBackground = Color.FromArgb(0, 255, 255, 255);
            UnreadCountForeground = Color.FromArgb(240, 155, 133);
            UnreadCountWarningForeground = Color.FromArgb(240, 85, 93);
            UnreadCountOutline = Color.FromArgb(0, 255, 255, 255);
            UnreadCountWarningOutline = Color.FromArgb(0, 255, 255, 255);

            // The account warning color rises on every channel on hover, from (245, 166, 35) to
            // (247, 184, 74).
            AccountWarning = Color.FromArgb(245, 166, 35);
            AccountWarningHover = Color.FromArgb(247, 184, 74);

            // The recent count has only a text color, the warm accent (232, 101, 79), with a
            // transparent background and outline, like the unread counts above.
            RecentCountForeground = Color.FromArgb(232, 101, 79);
            RecentCountBackground = Color.FromArgb(0, 255, 255, 255);
            RecentCountOutline = Color.FromArgb(0, 255, 255, 255);

            // The recent dot is the warm accent with no outline.
            RecentDotBackground = Color.FromArgb(232, 101, 79);
            RecentDotOutline = Color.FromArgb(0, 255, 255, 255);
            RecentDotCornerRadius = 100;
            // Both category tab badges use primary text and have transparent outlines. Recent
            // badges are filled with (209, 74, 52) and unread badges with the accent (62, 106,
            // 224).
            CategoryTabRecentCountBadgeForeground = Color.FromArgb(242, 244, 248);
            CategoryTabUnreadCountBadgeForeground = Color.FromArgb(242, 244, 248);
            CategoryTabRecentCountBadgeBackground = Color.FromArgb(209, 74, 52);
            CategoryTabUnreadCountBadgeBackground = Color.FromArgb(62, 106, 224);
            CategoryTabRecentCountBadgeOutline = Color.FromArgb(0, 255, 255, 255);
            CategoryTabUnreadCountBadgeOutline = Color.FromArgb(0, 255, 255, 255);
            CategoryTabRecentCountBadgeCornerRadius = 100;
            CategoryTabUnreadCountBadgeCornerRadius = 100;
            // Recent and unread badges share the same shape settings: radius 100 and vertical
            // offset percentage 50. The shared font size percentage is 80.
            CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabCountBadgeFontSizePercentage = 80;

            // The unread tab dot shares (232, 101, 79) with RecentDotBackground above. The recent
            // tab dot uses (240, 85, 93), the same value as UnreadCountWarningForeground.
            CategoryTabRecentDotBackground = Color.FromArgb(240, 85, 93);
            CategoryTabUnreadDotBackground = Color.FromArgb(232, 101, 79);
            CategoryTabRecentDotOutline = Color.FromArgb(0, 255, 255, 255);
            CategoryTabUnreadDotOutline = Color.FromArgb(0, 255, 255, 255);
            CategoryTabRecentDotCornerRadius = 100;
            CategoryTabUnreadDotCornerRadius = 100;
            // Both tab dots share diameter 5, radius 100 and vertical offset percentage 50.
            CategoryTabDotDiameter = 5;
            CategoryTabRecentDotVerticalOffsetPercentage = 50;
            CategoryTabUnreadDotVerticalOffsetPercentage = 50;

            // The widget header, background and border are all (16, 18, 22), so the edge and
            // header match the body. WidgetHeaderFontColorDark is (213, 219, 229), and
            // WidgetHeaderFontColorLight is (16, 18, 22), the same value as the header fill.
            WidgetHeaderStart = Color.FromArgb(16, 18, 22);
            WidgetHeaderEnd = Color.FromArgb(16, 18, 22);
            WidgetHeaderFontColorDark = Color.FromArgb(213, 219, 229);
            WidgetHeaderFontColorLight = Color.FromArgb(16, 18, 22);
            WidgetBackgroundStart = Color.FromArgb(16, 18, 22);
            WidgetBackgroundEnd = Color.FromArgb(16, 18, 22);
            WidgetBorder = Color.FromArgb(16, 18, 22);

            // Headers are (22, 24, 29) and today's header is (44, 50, 59). The body and working
            // hours are (26, 29, 35), and non-working hours are darker at (22, 24, 29). The accent
            // marks the selected day, today's month border and the today circle. The warm accent
            // draws the current time line.
            CustomCalendarColors calendarColors = new CustomCalendarColors();
            CalendarColors = calendarColors;
            calendarColors.AllDayBackground = Color.FromArgb(30, 34, 42);
            calendarColors.HeaderBackgroundStart = Color.FromArgb(22, 24, 29);
            calendarColors.HeaderBackgroundEnd = Color.FromArgb(22, 24, 29);
            calendarColors.TodayHeaderBackgroundStart = Color.FromArgb(44, 50, 59);
            calendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(44, 50, 59);
            // The hours and all-day backgrounds (30, 34, 42) are a step lighter than the body (26,
            // 29, 35).
            calendarColors.HoursBackground = Color.FromArgb(30, 34, 42);
            
            calendarColors.MainNavigationBackground = Color.FromArgb(30, 34, 42);
            calendarColors.MainNavigationForeground = Color.FromArgb(242, 244, 248);

            calendarColors.HeaderFontColor = Color.FromArgb(242, 244, 248);
            calendarColors.TodayHeaderFontColor = Color.FromArgb(242, 244, 248);
            calendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(107, 116, 128);
            calendarColors.SubheaderBackground = Color.FromArgb(26, 29, 35);
            calendarColors.Background = Color.FromArgb(26, 29, 35);
            calendarColors.WorkingHoursBackground = Color.FromArgb(26, 29, 35);
            calendarColors.NonWorkingHoursBackground = Color.FromArgb(22, 24, 29);
            calendarColors.AllDayFontColor = Color.FromArgb(242, 244, 248);
            calendarColors.HoursFontColor = Color.FromArgb(242, 244, 248);
            calendarColors.SelectedDayBackground = Color.FromArgb(62, 106, 224);
            // Three of the four grid line colors are (46, 52, 62). Only GridLightLine differs, at
            // the dimmer (38, 43, 51).
            calendarColors.GridStrongLine = Color.FromArgb(46, 52, 62);
            calendarColors.GridLightLine = Color.FromArgb(38, 43, 51);
            calendarColors.GridVeryLightLine = Color.FromArgb(46, 52, 62);
            calendarColors.GridDarkLine = Color.FromArgb(46, 52, 62);
            calendarColors.MonthViewTodayBorder = Color.FromArgb(62, 106, 224);
            calendarColors.MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248);
            calendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248);
            // Month view day headers have transparent start and end colors, so no header fill is
            // painted. The even-month background (30, 34, 42) differs from the body (26, 29, 35).
            calendarColors.MonthViewDayHeaderStart = Color.FromArgb(0, 255, 255, 255);
            calendarColors.MonthViewDayHeaderEnd = Color.FromArgb(0, 255, 255, 255);
            calendarColors.EvenMonthBackground = Color.FromArgb(30, 34, 42);
            calendarColors.HeaderBorder = Color.FromArgb(67, 75, 88);
            calendarColors.CurrentTimeLine = Color.FromArgb(232, 101, 79);
            calendarColors.SelectedEventBorder = Color.FromArgb(242, 244, 248);
            calendarColors.InvitationBorder = Color.FromArgb(16, 18, 22);
            // Event and invitation borders are both turned on. The invitation border (16, 18, 22)
            // is darker than any calendar background, and a selected event gets a primary-text
            // border.
            calendarColors.RenderEventInvitationsBorders = true;
            calendarColors.RenderEventBorders = true;
            calendarColors.HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255);
            calendarColors.HeaderTodayCircleColor = Color.FromArgb(62, 106, 224);

            calendarColors.TodayLinkColor = Color.FromArgb(143, 179, 255);
            calendarColors.MoreEventsLinkColor = Color.FromArgb(143, 179, 255);

            calendarColors.UseTransparencyForUnselectedEvents = false;
            calendarColors.UseLinearGradientsForEvents = false;

            // The free/busy rows for all attendees use (20, 22, 27), darker than non-working hours
            // (22, 24, 29).
            calendarColors.AllAttendeesFreebusyBackground = Color.FromArgb(20, 22, 27);
            calendarColors.AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248);

            // The sidebar calendar is a separate object with exactly the same values as the main
            // calendar set. Keep the two blocks in step when editing either one.
            CustomCalendarColors sidebarCalendarColors = new CustomCalendarColors();
            SidebarCalendarColors = sidebarCalendarColors;
            sidebarCalendarColors.AllDayBackground = Color.FromArgb(30, 34, 42);
            sidebarCalendarColors.HeaderBackgroundStart = Color.FromArgb(22, 24, 29);
            sidebarCalendarColors.HeaderBackgroundEnd = Color.FromArgb(22, 24, 29);
            sidebarCalendarColors.TodayHeaderBackgroundStart = Color.FromArgb(44, 50, 59);
            sidebarCalendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(44, 50, 59);
            sidebarCalendarColors.HoursBackground = Color.FromArgb(30, 34, 42);
            
            sidebarCalendarColors.MainNavigationBackground = Color.FromArgb(30, 34, 42);
            sidebarCalendarColors.MainNavigationForeground = Color.FromArgb(242, 244, 248);

            sidebarCalendarColors.HeaderFontColor = Color.FromArgb(242, 244, 248);
            sidebarCalendarColors.TodayHeaderFontColor = Color.FromArgb(242, 244, 248);
            sidebarCalendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(107, 116, 128);
            sidebarCalendarColors.SubheaderBackground = Color.FromArgb(26, 29, 35);
            sidebarCalendarColors.Background = Color.FromArgb(26, 29, 35);
            sidebarCalendarColors.WorkingHoursBackground = Color.FromArgb(26, 29, 35);
            sidebarCalendarColors.NonWorkingHoursBackground = Color.FromArgb(22, 24, 29);
            sidebarCalendarColors.AllDayFontColor = Color.FromArgb(242, 244, 248);
            sidebarCalendarColors.HoursFontColor = Color.FromArgb(242, 244, 248);
            sidebarCalendarColors.SelectedDayBackground = Color.FromArgb(62, 106, 224);
            sidebarCalendarColors.GridStrongLine = Color.FromArgb(46, 52, 62);
            sidebarCalendarColors.GridLightLine = Color.FromArgb(38, 43, 51);
            sidebarCalendarColors.GridVeryLightLine = Color.FromArgb(46, 52, 62);
            sidebarCalendarColors.GridDarkLine = Color.FromArgb(46, 52, 62);
            sidebarCalendarColors.MonthViewTodayBorder = Color.FromArgb(62, 106, 224);
            sidebarCalendarColors.MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248);
            sidebarCalendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248);
            sidebarCalendarColors.MonthViewDayHeaderStart = Color.FromArgb(0, 255, 255, 255);
            sidebarCalendarColors.MonthViewDayHeaderEnd = Color.FromArgb(0, 255, 255, 255);
            sidebarCalendarColors.EvenMonthBackground = Color.FromArgb(30, 34, 42);
            sidebarCalendarColors.HeaderBorder = Color.FromArgb(67, 75, 88);
            sidebarCalendarColors.CurrentTimeLine = Color.FromArgb(232, 101, 79);
            sidebarCalendarColors.SelectedEventBorder = Color.FromArgb(242, 244, 248);
            sidebarCalendarColors.InvitationBorder = Color.FromArgb(16, 18, 22);
            sidebarCalendarColors.RenderEventInvitationsBorders = true;
            sidebarCalendarColors.RenderEventBorders = true;
            sidebarCalendarColors.HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255);
            sidebarCalendarColors.HeaderTodayCircleColor = Color.FromArgb(62, 106, 224);

            sidebarCalendarColors.TodayLinkColor = Color.FromArgb(143, 179, 255);
            sidebarCalendarColors.MoreEventsLinkColor = Color.FromArgb(143, 179, 255);

            sidebarCalendarColors.UseTransparencyForUnselectedEvents = false;
            sidebarCalendarColors.UseLinearGradientsForEvents = false;

            sidebarCalendarColors.AllAttendeesFreebusyBackground = Color.FromArgb(20, 22, 27);
            sidebarCalendarColors.AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248);

            // HoverBackground uses the four-argument form with alpha 32. That is the accent (62,
            // 106, 224) at 32/255, about 12.5% opacity, blended over what lies beneath. Selection
            // is a neutral (46, 52, 62) fill with a warm accent border. Today is a solid accent
            // fill with white text.
            CustomMonthCalendarColors dateTimePickerCalendarColors = new CustomMonthCalendarColors();
            DateTimePickerCalendarColors = dateTimePickerCalendarColors;
            dateTimePickerCalendarColors.Arrow = Color.FromArgb(179, 187, 201);
            dateTimePickerCalendarColors.Background = Color.FromArgb(30, 34, 42);
            dateTimePickerCalendarColors.Foreground = Color.FromArgb(242, 244, 248);
            dateTimePickerCalendarColors.HeaderForeground = Color.FromArgb(242, 244, 248);
            dateTimePickerCalendarColors.HigherViewHeaderForeground = Color.FromArgb(143, 179, 255);
            dateTimePickerCalendarColors.HoverBackground = Color.FromArgb(32, 62, 106, 224);
            dateTimePickerCalendarColors.InactiveForeground = Color.FromArgb(179, 187, 201);
            dateTimePickerCalendarColors.SelectionBackground = Color.FromArgb(46, 52, 62);
            dateTimePickerCalendarColors.SelectionBorder = Color.FromArgb(232, 101, 79);
            dateTimePickerCalendarColors.SelectionForeground = Color.FromArgb(242, 244, 248);
            dateTimePickerCalendarColors.TodayBackground = Color.FromArgb(62, 106, 224);
            dateTimePickerCalendarColors.TodayForeground = Color.FromArgb(255, 255, 255);
            dateTimePickerCalendarColors.TodayLinkForeground = Color.FromArgb(143, 179, 255);

            // The sidebar date selector matches the date picker set except for Background (22, 24,
            // 29 instead of 30, 34, 42) and HeaderForeground (179, 187, 201 instead of primary
            // text).
            CustomMonthCalendarColors sidebarDateSelectorColors = new CustomMonthCalendarColors();
            SidebarDateSelectorColors = sidebarDateSelectorColors;
            sidebarDateSelectorColors.Arrow = Color.FromArgb(179, 187, 201);
            sidebarDateSelectorColors.Background = Color.FromArgb(22, 24, 29);
            sidebarDateSelectorColors.Foreground = Color.FromArgb(242, 244, 248);
            sidebarDateSelectorColors.HeaderForeground = Color.FromArgb(179, 187, 201);
            sidebarDateSelectorColors.HigherViewHeaderForeground = Color.FromArgb(143, 179, 255);
            sidebarDateSelectorColors.HoverBackground = Color.FromArgb(32, 62, 106, 224);
            sidebarDateSelectorColors.InactiveForeground = Color.FromArgb(179, 187, 201);
            sidebarDateSelectorColors.SelectionBackground = Color.FromArgb(46, 52, 62);
            sidebarDateSelectorColors.SelectionBorder = Color.FromArgb(232, 101, 79);
            sidebarDateSelectorColors.SelectionForeground = Color.FromArgb(242, 244, 248);
            sidebarDateSelectorColors.TodayBackground = Color.FromArgb(62, 106, 224);
            sidebarDateSelectorColors.TodayForeground = Color.FromArgb(255, 255, 255);
            sidebarDateSelectorColors.TodayLinkForeground = Color.FromArgb(143, 179, 255);

            // The task header matches the sidebar background. The dragged task pointer uses (240,
            // 85, 93).
            CalendarTasksHeaderBackground = Color.FromArgb(22, 24, 29);
            CalendarTasksDraggedTaskPointer = Color.FromArgb(240, 85, 93);

            // These standalone properties repeat the month calendar selection: a warm accent
            // border and a flat (46, 52, 62) fill with equal start and end. Week numbers are (153,
            // 163, 178), with a (59, 66, 78) delimiter line.
            DateSelectorForeground = Color.FromArgb(242, 244, 248);
            DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(59, 66, 78);
            DateSelectorWeekNumbers = Color.FromArgb(153, 163, 178);
            DateSelectorInactiveForeground = Color.FromArgb(179, 187, 201);
            DateSelectorSelectionBorder = Color.FromArgb(232, 101, 79);
            DateSelectorSelectionBackgroundStart = Color.FromArgb(46, 52, 62);
            DateSelectorSelectionBackgroundEnd = Color.FromArgb(46, 52, 62);

            UseRoundedCornersForDateSelector = true;

            // Four card sets follow. Business and attachment cards are identical and have a
            // visible (59, 66, 78) border; the general and wizard sets make it transparent. All
            // four select with an accent fill and a (93, 138, 255) border, and all make the
            // horizontal line transparent.
            CustomItemCardsColors businessCardsColors = new CustomItemCardsColors();
            BusinessCardsColors = businessCardsColors;
            businessCardsColors.CardsForeground = Color.FromArgb(242, 244, 248);
            businessCardsColors.CardsBorder = Color.FromArgb(59, 66, 78);
            businessCardsColors.CardsSelectedBorder = Color.FromArgb(93, 138, 255);
            businessCardsColors.CardsSelectedBackground = Color.FromArgb(62, 106, 224);
            businessCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(44, 50, 59);
            businessCardsColors.Background = Color.FromArgb(30, 34, 42);
            businessCardsColors.CardsBackground = Color.FromArgb(30, 34, 42);
            businessCardsColors.CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255);

            CustomItemCardsColors attachmentCardsColors = new CustomItemCardsColors();
            AttachmentCardsColors = attachmentCardsColors;
            attachmentCardsColors.CardsForeground = Color.FromArgb(242, 244, 248);
            attachmentCardsColors.CardsBorder = Color.FromArgb(59, 66, 78);
            attachmentCardsColors.CardsSelectedBorder = Color.FromArgb(93, 138, 255);
            attachmentCardsColors.CardsSelectedBackground = Color.FromArgb(62, 106, 224);
            attachmentCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(44, 50, 59);
            attachmentCardsColors.Background = Color.FromArgb(30, 34, 42);
            attachmentCardsColors.CardsBackground = Color.FromArgb(30, 34, 42);
            attachmentCardsColors.CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255);

            CustomItemCardsColors cardsColors = new CustomItemCardsColors();
            CardsColors = cardsColors;
            cardsColors.CardsForeground = Color.FromArgb(242, 244, 248);
            cardsColors.CardsBorder = Color.FromArgb(0, 255, 255, 255);
            cardsColors.CardsSelectedBorder = Color.FromArgb(93, 138, 255);
            cardsColors.CardsSelectedBackground = Color.FromArgb(62, 106, 224);
            cardsColors.CardsSelectedInactiveBackground = Color.FromArgb(44, 50, 59);
            cardsColors.Background = Color.FromArgb(30, 34, 42);
            cardsColors.CardsBackground = Color.FromArgb(30, 34, 42);
            cardsColors.CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255);

            // The wizard area background is (44, 50, 59), while the card background is fully
            // transparent, so no separate card fill is painted over the area.
            CustomItemCardsColors wizardCardsColors = new CustomItemCardsColors();
            WizardCardsColors = wizardCardsColors;
            wizardCardsColors.CardsForeground = Color.FromArgb(242, 244, 248);
            wizardCardsColors.CardsBorder = Color.FromArgb(0, 255, 255, 255);
            wizardCardsColors.CardsSelectedBorder = Color.FromArgb(93, 138, 255);
            wizardCardsColors.CardsSelectedBackground = Color.FromArgb(62, 106, 224);
            wizardCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(44, 50, 59);
            wizardCardsColors.Background = Color.FromArgb(44, 50, 59);
            wizardCardsColors.CardsBackground = Color.FromArgb(0, 255, 255, 255);
            wizardCardsColors.CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255);

            // Selector items sit on (16, 18, 22) with dimmed (138, 147, 163) text. The selector's
            // own background is transparent.
            ContactsSelectorItemBackground = Color.FromArgb(16, 18, 22);
            ContactsSelectorItemForeground = Color.FromArgb(138, 147, 163);
            ContactsSelectorForeground = Color.FromArgb(138, 147, 163);
            ContactsSelectorBackground = Color.FromArgb(0, 255, 255, 255);

            // The infinite progress bar uses the accent on a (16, 18, 22) background. The regular
            // bar uses the warm accent (232, 101, 79) on (44, 50, 59).
            ProgressBarInfiniteProgress = Color.FromArgb(62, 106, 224);
            ProgressBarInfiniteProgressBackground = Color.FromArgb(16, 18, 22);
            ProgressBarProgress = Color.FromArgb(232, 101, 79);
            ProgressBarBackground = Color.FromArgb(44, 50, 59);

            // The spinning wheel reuses the selection accent (62, 106, 224).
            SpinningWheelForeground = Color.FromArgb(62, 106, 224);
            
            // The system scrollbar is turned off. The thumb colors below brighten on hover from
            // (67, 75, 88) to (95, 104, 117).
            UseSystemScrollbar = false;

            ScrollbarThumb = Color.FromArgb(67, 75, 88);
            ScrollbarThumbHover = Color.FromArgb(95, 104, 117);

            // The slider thumb is primary text on a (95, 104, 117) bar background, and SliderBar
            // takes the accent.
            SliderThumb = Color.FromArgb(242, 244, 248);
            SliderBarBackground = Color.FromArgb(95, 104, 117);
            SliderBar = Color.FromArgb(62, 106, 224);

            // Tab pages use primary text on (30, 34, 42).
            TabPageForeColor = Color.FromArgb(242, 244, 248);
            TabPageBackColor = Color.FromArgb(30, 34, 42);

            // White text and a transparent background apply in the normal, inactive and hover
            // states alike, so those three states do not differ in color. The underline (209, 74,
            // 52) is the one colored element, the border is transparent and TabSpace is 6.
            CustomTabColors tabColors = new CustomTabColors();
            TabColors = tabColors;
            tabColors.TabForeColor = Color.FromArgb(255, 255, 255);
            tabColors.TabBackColor = Color.FromArgb(0, 255, 255, 255);
            tabColors.TabInactiveForeColor = Color.FromArgb(255, 255, 255);
            tabColors.TabInactiveBackColor = Color.FromArgb(0, 255, 255, 255);
            tabColors.TabHoverForeColor = Color.FromArgb(255, 255, 255);
            tabColors.TabHoverBackColor = Color.FromArgb(0, 255, 255, 255);
            tabColors.TabUnderlineColor = Color.FromArgb(209, 74, 52);
            tabColors.TabBorderColor = Color.FromArgb(0, 255, 255, 255);
            tabColors.TabSpace = 6;

            // The sidebar tabs get a separate object with the same values as the tab set above.
            CustomTabColors sidebarTabColors = new CustomTabColors();
            SidebarTabColors = sidebarTabColors;
            sidebarTabColors.TabForeColor = Color.FromArgb(255, 255, 255);
            sidebarTabColors.TabBackColor = Color.FromArgb(0, 255, 255, 255);
            sidebarTabColors.TabInactiveForeColor = Color.FromArgb(255, 255, 255);
            sidebarTabColors.TabInactiveBackColor = Color.FromArgb(0, 255, 255, 255);
            sidebarTabColors.TabHoverForeColor = Color.FromArgb(255, 255, 255);
            sidebarTabColors.TabHoverBackColor = Color.FromArgb(0, 255, 255, 255);
            sidebarTabColors.TabUnderlineColor = Color.FromArgb(209, 74, 52);
            sidebarTabColors.TabBorderColor = Color.FromArgb(0, 255, 255, 255);
            sidebarTabColors.TabSpace = 6;

            // Header, border and background are all (44, 50, 59) in both collapsed and expanded
            // states. Collapsing or expanding changes no color, and the border blends into the
            // fill. The header icon is (138, 147, 163), and spacing is 8.
            AccountWizardBoxHeaderCollapsed = Color.FromArgb(44, 50, 59);
            AccountWizardBoxHeaderExpanded = Color.FromArgb(44, 50, 59);
            AccountWizardBoxBorderCollapsed = Color.FromArgb(44, 50, 59);
            AccountWizardBoxBorderExpanded = Color.FromArgb(44, 50, 59);
            AccountWizardBoxBackground = Color.FromArgb(44, 50, 59);
            AccountWizardBoxHeaderIconColor = Color.FromArgb(138, 147, 163);
            AccountWizardBoxSpacing = 8;

            // Generic popups use (51, 58, 69), lighter than PopupFormBackground (30, 34, 42).
            // RoundedCornersRadius 8 is the same figure used for the chat send button.
            PopupBackground = Color.FromArgb(51, 58, 69);
            PopupText = Color.FromArgb(242, 244, 248);
            RoundedCornersRadius = 8;

            // The tool strip color object is not given new button sets. Its ButtonColors,
            // HighlightedButtonColors and UnderlinedButtonColors are read off it, cast and filled
            // in place.
            CustomToolStripColors toolStripColors = new CustomToolStripColors();
            ToolStripColors = toolStripColors;
            // The cast requires ButtonColors to hold a CustomButtonColors at run time; any other
            // type throws InvalidCastException and the theme is not built. Unlike caption buttons,
            // tool strip buttons have a visible resting fill (38, 43, 51) and border (59, 66, 78).
            CustomButtonColors toolStripButtonColors = (CustomButtonColors)toolStripColors.ButtonColors;
            toolStripButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(59, 66, 78);
            toolStripButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            toolStripButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            toolStripButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(242, 160, 143);
            toolStripButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);
            toolStripButtonColors.ButtonInvertDropDownArrow = true;
            toolStripButtonColors.ButtonCheckedInvertDropDownArrow = true;
            toolStripButtonColors.ButtonPressedInvertDropDownArrow = true;
            toolStripButtonColors.ButtonHoverInvertDropDownArrow = true;
            toolStripButtonColors.ButtonDisabledInvertDropDownArrow = false;
            toolStripButtonColors.ButtonBackColor = Color.FromArgb(38, 43, 51);
            toolStripButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
            toolStripButtonColors.ButtonBorderColor = Color.FromArgb(59, 66, 78);
            // Hover (70, 100, 183) and checked (49, 83, 175) are the same pair the caption buttons
            // use; here each also gets a (93, 138, 255) border. This hover color is read back at
            // the end of the constructor for the AI suggestion hover background.
            toolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(70, 100, 183);
            toolStripButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            toolStripButtonColors.ButtonBorderHoverColor = Color.FromArgb(93, 138, 255);
            toolStripButtonColors.ButtonCheckedBackColor = Color.FromArgb(49, 83, 175);
            toolStripButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            toolStripButtonColors.ButtonBorderCheckedColor = Color.FromArgb(93, 138, 255);
            // Pressing switches to the warm range: a (209, 74, 52) fill with a (232, 101, 79)
            // border. The split line turns (242, 160, 143) when pressed.
            toolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(209, 74, 52);
            toolStripButtonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
            toolStripButtonColors.ButtonBorderPressedColor = Color.FromArgb(232, 101, 79);
            toolStripButtonColors.ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255);
            toolStripButtonColors.ButtonDisabledTextColor = Color.FromArgb(95, 104, 117);
            // Disabled tool strip buttons keep a (95, 104, 117) border, the same as their text,
            // while the fill goes transparent.
            toolStripButtonColors.ButtonBorderDisabledColor = Color.FromArgb(95, 104, 117);
            toolStripButtonColors.ButtonInvertImage = true;
            toolStripButtonColors.ButtonCheckedInvertImage = true;
            toolStripButtonColors.ButtonPressedInvertImage = true;
            toolStripButtonColors.ButtonHoverInvertImage = true;
            toolStripButtonColors.ButtonDisabledInvertImage = false;

            // Highlighted tool strip buttons use warm fills: rest (209, 74, 52), hover (171, 73,
            // 59), checked (162, 53, 37), pressed (176, 58, 40), disabled (74, 42, 34). Borders
            // are transparent in every state. The set matches the standalone
            // HighlightedButtonColors below except that here the disabled drop-down arrow is also
            // inverted.
            CustomButtonColors toolStripHighlightedButtonColors = (CustomButtonColors)toolStripColors.HighlightedButtonColors;
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(176, 58, 40);
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            toolStripHighlightedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(176, 58, 40);
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);
            toolStripHighlightedButtonColors.ButtonInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonDisabledInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonBackColor = Color.FromArgb(209, 74, 52);
            toolStripHighlightedButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
            toolStripHighlightedButtonColors.ButtonBorderColor = Color.FromArgb(0, 255, 255, 255);
            toolStripHighlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(171, 73, 59);
            toolStripHighlightedButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            toolStripHighlightedButtonColors.ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255);
            toolStripHighlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(162, 53, 37);
            toolStripHighlightedButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            toolStripHighlightedButtonColors.ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255);
            toolStripHighlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(176, 58, 40);
            toolStripHighlightedButtonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
            toolStripHighlightedButtonColors.ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255);
            toolStripHighlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(74, 42, 34);
            toolStripHighlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(95, 104, 117);
            toolStripHighlightedButtonColors.ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255);
            toolStripHighlightedButtonColors.ButtonInvertImage = true;
            toolStripHighlightedButtonColors.ButtonCheckedInvertImage = true;
            toolStripHighlightedButtonColors.ButtonPressedInvertImage = true;
            toolStripHighlightedButtonColors.ButtonHoverInvertImage = true;
            toolStripHighlightedButtonColors.ButtonDisabledInvertImage = false;

            // Underlined tool strip buttons have transparent fills, borders and split lines in
            // every state. They differ only in the underline, transparent at rest and (232, 101,
            // 79) on hover, checked and pressed, and in the text, which drops to (95, 104, 117)
            // when disabled. This cast has the same runtime type requirement as those above.
            CustomUnderlinedButtonColors toolStripUnderlinedButtonColors = (CustomUnderlinedButtonColors)toolStripColors.UnderlinedButtonColors;
            toolStripUnderlinedButtonColors.ButtonUnderline = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonHoverUnderline = Color.FromArgb(232, 101, 79);
            toolStripUnderlinedButtonColors.ButtonCheckedUnderline = Color.FromArgb(232, 101, 79);
            toolStripUnderlinedButtonColors.ButtonPressedUnderline = Color.FromArgb(232, 101, 79);
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonInvertDropDownArrow = true;
            toolStripUnderlinedButtonColors.ButtonCheckedInvertDropDownArrow = true;
            toolStripUnderlinedButtonColors.ButtonPressedInvertDropDownArrow = true;
            toolStripUnderlinedButtonColors.ButtonHoverInvertDropDownArrow = true;
            toolStripUnderlinedButtonColors.ButtonDisabledInvertDropDownArrow = false;
            toolStripUnderlinedButtonColors.ButtonBackColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
            toolStripUnderlinedButtonColors.ButtonBorderColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonHoverBackColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonHoverTextColor = Color.FromArgb(242, 244, 248);
            toolStripUnderlinedButtonColors.ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonCheckedBackColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonCheckedTextColor = Color.FromArgb(242, 244, 248);
            toolStripUnderlinedButtonColors.ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonPressedBackColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
            toolStripUnderlinedButtonColors.ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonDisabledTextColor = Color.FromArgb(95, 104, 117);
            toolStripUnderlinedButtonColors.ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonInvertImage = true;
            toolStripUnderlinedButtonColors.ButtonCheckedInvertImage = true;
            toolStripUnderlinedButtonColors.ButtonPressedInvertImage = true;
            toolStripUnderlinedButtonColors.ButtonHoverInvertImage = true;
            toolStripUnderlinedButtonColors.ButtonDisabledInvertImage = false;

            // The separator uses (59, 66, 78), the same value as the tool strip button border.
            toolStripColors.SeparatorColor = Color.FromArgb(59, 66, 78);

            // This set is created here rather than taken from the tool strip. It follows the
            // underlined tool strip layout: transparent at rest, warm underline on hover, checked
            // and pressed. Unlike that set, it paints fills for hover (67, 98, 194), checked (46,
            // 81, 187) and pressed (49, 87, 201).
            CustomUnderlinedButtonColors sidebarSelectorButtonColors = new CustomUnderlinedButtonColors();
            SidebarSelectorButtonColors = sidebarSelectorButtonColors;
            sidebarSelectorButtonColors.ButtonUnderline = Color.FromArgb(0, 255, 255, 255);
            sidebarSelectorButtonColors.ButtonHoverUnderline = Color.FromArgb(232, 101, 79);
            sidebarSelectorButtonColors.ButtonCheckedUnderline = Color.FromArgb(232, 101, 79);
            sidebarSelectorButtonColors.ButtonPressedUnderline = Color.FromArgb(232, 101, 79);
            sidebarSelectorButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255);
            sidebarSelectorButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(0, 255, 255, 255);
            sidebarSelectorButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0, 255, 255, 255);
            sidebarSelectorButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 255, 255, 255);
            sidebarSelectorButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);
            sidebarSelectorButtonColors.ButtonInvertDropDownArrow = true;
            sidebarSelectorButtonColors.ButtonCheckedInvertDropDownArrow = true;
            sidebarSelectorButtonColors.ButtonPressedInvertDropDownArrow = true;
            sidebarSelectorButtonColors.ButtonHoverInvertDropDownArrow = true;
            sidebarSelectorButtonColors.ButtonDisabledInvertDropDownArrow = false;
            sidebarSelectorButtonColors.ButtonBackColor = Color.FromArgb(0, 255, 255, 255);
            sidebarSelectorButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
            sidebarSelectorButtonColors.ButtonBorderColor = Color.FromArgb(0, 255, 255, 255);
            sidebarSelectorButtonColors.ButtonHoverBackColor = Color.FromArgb(67, 98, 194);
            sidebarSelectorButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            sidebarSelectorButtonColors.ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255);
            sidebarSelectorButtonColors.ButtonCheckedBackColor = Color.FromArgb(46, 81, 187);
            sidebarSelectorButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            sidebarSelectorButtonColors.ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255);
            sidebarSelectorButtonColors.ButtonPressedBackColor = Color.FromArgb(49, 87, 201);
            sidebarSelectorButtonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
            sidebarSelectorButtonColors.ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255);
            sidebarSelectorButtonColors.ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255);
            sidebarSelectorButtonColors.ButtonDisabledTextColor = Color.FromArgb(95, 104, 117);
            sidebarSelectorButtonColors.ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255);
            sidebarSelectorButtonColors.ButtonInvertImage = true;
            sidebarSelectorButtonColors.ButtonCheckedInvertImage = true;
            sidebarSelectorButtonColors.ButtonPressedInvertImage = true;
            sidebarSelectorButtonColors.ButtonHoverInvertImage = true;
            sidebarSelectorButtonColors.ButtonDisabledInvertImage = false;

            // General buttons rest on a (51, 58, 69) fill with a (67, 75, 88) border. Hover (67,
            // 98, 194) and checked (46, 81, 187) are the same blues as the sidebar selector.
            // Pressed (42, 48, 58) is darker than the resting fill. Every border except the
            // resting one is transparent.
            CustomButtonColors buttonColors = new CustomButtonColors();
            ButtonColors = buttonColors;
            buttonColors.ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255);
            buttonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            buttonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            buttonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(77, 86, 102);
            buttonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);
            buttonColors.ButtonInvertDropDownArrow = true;
            buttonColors.ButtonCheckedInvertDropDownArrow = true;
            buttonColors.ButtonPressedInvertDropDownArrow = true;
            buttonColors.ButtonHoverInvertDropDownArrow = true;
            buttonColors.ButtonDisabledInvertDropDownArrow = false;
            buttonColors.ButtonBackColor = Color.FromArgb(51, 58, 69);
            buttonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
            buttonColors.ButtonBorderColor = Color.FromArgb(67, 75, 88);
            buttonColors.ButtonHoverBackColor = Color.FromArgb(67, 98, 194);
            buttonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            buttonColors.ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255);
            buttonColors.ButtonCheckedBackColor = Color.FromArgb(46, 81, 187);
            buttonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            buttonColors.ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255);
            buttonColors.ButtonPressedBackColor = Color.FromArgb(42, 48, 58);
            buttonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
            buttonColors.ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255);
            // Disabled general buttons keep an opaque (38, 43, 51) fill. The caption, tool strip
            // and option selector sets make the disabled fill transparent.
            buttonColors.ButtonDisabledBackColor = Color.FromArgb(38, 43, 51);
            buttonColors.ButtonDisabledTextColor = Color.FromArgb(95, 104, 117);
            buttonColors.ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255);
            buttonColors.ButtonInvertImage = true;
            buttonColors.ButtonCheckedInvertImage = true;
            buttonColors.ButtonPressedInvertImage = true;
            buttonColors.ButtonHoverInvertImage = true;
            buttonColors.ButtonDisabledInvertImage = false;

            // Standalone highlighted buttons use the warm range: rest (209, 74, 52), hover (171,
            // 73, 59), checked (162, 53, 37), pressed (176, 58, 40), disabled (74, 42, 34), all
            // without borders. Their disabled drop-down arrow is not inverted.
            CustomButtonColors highlightedButtonColors = new CustomButtonColors();
            HighlightedButtonColors = highlightedButtonColors;
            highlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(176, 58, 40);
            highlightedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            highlightedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            highlightedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(176, 58, 40);
            highlightedButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);
            highlightedButtonColors.ButtonInvertDropDownArrow = true;
            highlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
            highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
            highlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
            highlightedButtonColors.ButtonDisabledInvertDropDownArrow = false;
            highlightedButtonColors.ButtonBackColor = Color.FromArgb(209, 74, 52);
            highlightedButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
            highlightedButtonColors.ButtonBorderColor = Color.FromArgb(0, 255, 255, 255);
            highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(171, 73, 59);
            highlightedButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            highlightedButtonColors.ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255);
            highlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(162, 53, 37);
            highlightedButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            highlightedButtonColors.ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255);
            highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(176, 58, 40);
            highlightedButtonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
            highlightedButtonColors.ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255);
            highlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(74, 42, 34);
            highlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(95, 104, 117);
            highlightedButtonColors.ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255);
            highlightedButtonColors.ButtonInvertImage = true;

            highlightedButtonColors.ButtonCheckedInvertImage = true;
            highlightedButtonColors.ButtonPressedInvertImage = true;
            highlightedButtonColors.ButtonHoverInvertImage = true;
            highlightedButtonColors.ButtonDisabledInvertImage = false;

            // Option selector buttons use CustomButtonBaseColors and get only back, text, border
            // and image-invert settings; no split line or arrow values are set. This is the only
            // set here that also inverts the image when disabled. It keeps (93, 138, 255) borders
            // on hover, checked and pressed.
            CustomButtonBaseColors optionSelectorButtonColors = new CustomButtonBaseColors();
            OptionSelectorButtonColors = optionSelectorButtonColors;
            optionSelectorButtonColors.ButtonBackColor = Color.FromArgb(0, 255, 255, 255);
            optionSelectorButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
            optionSelectorButtonColors.ButtonBorderColor = Color.FromArgb(67, 75, 88);
            optionSelectorButtonColors.ButtonHoverBackColor = Color.FromArgb(70, 100, 183);
            optionSelectorButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            optionSelectorButtonColors.ButtonBorderHoverColor = Color.FromArgb(93, 138, 255);
            optionSelectorButtonColors.ButtonCheckedBackColor = Color.FromArgb(49, 83, 175);
            optionSelectorButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            optionSelectorButtonColors.ButtonBorderCheckedColor = Color.FromArgb(93, 138, 255);
            // Pressed uses the accent (62, 106, 224), whose blue channel is higher than both hover
            // (183) and checked (175).
            optionSelectorButtonColors.ButtonPressedBackColor = Color.FromArgb(62, 106, 224);
            optionSelectorButtonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
            optionSelectorButtonColors.ButtonBorderPressedColor = Color.FromArgb(93, 138, 255);
            optionSelectorButtonColors.ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255);
            optionSelectorButtonColors.ButtonDisabledTextColor = Color.FromArgb(95, 104, 117);
            optionSelectorButtonColors.ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255);
            optionSelectorButtonColors.ButtonInvertImage = true;
            optionSelectorButtonColors.ButtonCheckedInvertImage = true;
            optionSelectorButtonColors.ButtonPressedInvertImage = true;
            optionSelectorButtonColors.ButtonHoverInvertImage = true;
            optionSelectorButtonColors.ButtonDisabledInvertImage = true;

            // Menus have a (30, 34, 42) background, (46, 52, 62) border and separator, and
            // transparent item borders. Pressed and selected items both use the accent with
            // primary text.
            MenuColors menuColors = new MenuColors();
            MenuColors = menuColors;
            menuColors.MenuBackColor = Color.FromArgb(30, 34, 42);
            menuColors.MenuBorder = Color.FromArgb(46, 52, 62);
            menuColors.MenuItemBorder = Color.FromArgb(0, 255, 255, 255);
            menuColors.MenuItemPressedBackColor = Color.FromArgb(62, 106, 224);
            menuColors.MenuItemSelectedBackColor = Color.FromArgb(62, 106, 224);
            menuColors.MenuItemTextColor = Color.FromArgb(242, 244, 248);
            menuColors.MenuItemDisabledTextColor = Color.FromArgb(95, 104, 117);
            menuColors.MenuItemPressedTextColor = Color.FromArgb(242, 244, 248);
            menuColors.MenuItemSelectedTextColor = Color.FromArgb(242, 244, 248);
            // The checked item background is a light (235, 235, 235). It is the one menu state
            // whose image is not inverted; every other invert flag for images and expand arrows is
            // true.
            menuColors.MenuItemCheckedBackColor = Color.FromArgb(235, 235, 235);
            menuColors.MenuItemCheckedInvertImage = false;
            menuColors.MenuItemInvertImage = true;
            menuColors.MenuItemPressedInvertImage = true;
            menuColors.MenuItemSelectedInvertImage = true;
            menuColors.MenuItemInvertExpandArrow = true;
            menuColors.MenuItemPressedInvertExpandArrow = true;
            menuColors.MenuItemSelectedInvertExpandArrow = true;
            menuColors.SeparatorColor = Color.FromArgb(46, 52, 62);
            menuColors.RoundedCorners = Controls.RoundedCorners.Default;

            // HighlightColor repeats (92, 77, 30), the value given to SelectedItemHighlightColor
            // in all three grid sets.
            HighlightColor = Color.FromArgb(92, 77, 30);

            // Mentions pair the light accent text (143, 179, 255) with (36, 48, 79), the same
            // background as unselected contact chips. The Me variants switch to (240, 198, 116) on
            // (58, 50, 32). Reactions use (213, 219, 229) on (51, 58, 69), and the Me reaction
            // variants reuse the mention colors.
            ChatMentionForeColor = Color.FromArgb(143, 179, 255);
            ChatMentionBackColor = Color.FromArgb(36, 48, 79);
            ChatMentionMeForeColor = Color.FromArgb(240, 198, 116);
            ChatMentionMeBackColor = Color.FromArgb(58, 50, 32);
            ChatReactionForeColor = Color.FromArgb(213, 219, 229);
            ChatReactionBackColor = Color.FromArgb(51, 58, 69);
            ChatReactionMeForeColor = Color.FromArgb(143, 179, 255);
            ChatReactionMeBackColor = Color.FromArgb(36, 48, 79);
            ChatThreadReplyForeColor = Color.FromArgb(143, 179, 255);
            ChatAddMemberIconColor = Color.FromArgb(93, 138, 255);
            // The new-message separator uses (240, 85, 93), the warning count color. Starred
            // messages reuse the information bar background (51, 46, 28).
            ChatNewMessageSeparatorColor = Color.FromArgb(240, 85, 93);
            ChatSelectedMessageBackColor = Color.FromArgb(44, 50, 59);
            ChatSelectedMessageForeColor = Color.FromArgb(242, 244, 248);
            ChatStarredMessageBackColor = Color.FromArgb(51, 46, 28);
            ChatDateSeparatorLine = Color.FromArgb(44, 50, 59);
            ChatMessageMenuTooltipBackColor = Color.FromArgb(20, 22, 27);
            ChatMessageMenuTooltipForeColor = Color.FromArgb(242, 244, 248);
            ChatMessageMenuItemHoverBackColor = Color.FromArgb(38, 43, 51);
            // The send button radius is 8, and the thread box radius is 16, twice
            // RoundedCornersRadius.
            ChatMessageSendButtonCornerRadius = 8;
            ChatThreadBoxBackColor = Color.FromArgb(30, 34, 42);
            ChatThreadBoxCornerRadius = 16;
            ChatThreadBoxBorderColor = Color.FromArgb(46, 52, 62);
            ChatMessageMenuBorderColor = Color.FromArgb(46, 52, 62);
            // The message menu background and its hover item background are both (38, 43, 51), so
            // hovering an item changes no fill with these values. Its text is (166, 175, 189).
            ChatMessageMenuBackground = Color.FromArgb(38, 43, 51);
            ChatMessageMenuForeground = Color.FromArgb(166, 175, 189);
            ChatDateSeparatorBackground = Color.FromArgb(44, 50, 59);
            ChatDateSeparatorForeground = Color.FromArgb(166, 175, 189);

            // The summary border is a light (194, 198, 206), and the subject is primary text.
            // Errors use (141, 146, 164).
            ConversationSummaryBorderColor = Color.FromArgb(194, 198, 206);
            ConversationSummarySubjectColor = Color.FromArgb(242, 244, 248);
            ConversationSummaryErrorColor = Color.FromArgb(141, 146, 164);

            // This is the one set here with every invert flag false and every split line
            // transparent. Text is white at rest and (18, 19, 22) when hovered, checked or
            // pressed. Hover fills with (235, 235, 235), while checked and pressed stay
            // transparent. The border is (194, 198, 206) in every state, the same value as
            // ConversationSummaryBorderColor.
            CustomButtonColors summarizeButtonColors = new CustomButtonColors();
            SummarizeButtonColors = summarizeButtonColors;
            summarizeButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255);
            summarizeButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(0, 255, 255, 255);
            summarizeButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0, 255, 255, 255);
            summarizeButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 255, 255, 255);
            summarizeButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);
            summarizeButtonColors.ButtonInvertDropDownArrow = false;
            summarizeButtonColors.ButtonCheckedInvertDropDownArrow = false;
            summarizeButtonColors.ButtonPressedInvertDropDownArrow = false;
            summarizeButtonColors.ButtonHoverInvertDropDownArrow = false;
            summarizeButtonColors.ButtonDisabledInvertDropDownArrow = false;
            summarizeButtonColors.ButtonBackColor = Color.FromArgb(0, 255, 255, 255);
            summarizeButtonColors.ButtonTextColor = Color.FromArgb(255, 255, 255);
            summarizeButtonColors.ButtonBorderColor = Color.FromArgb(194, 198, 206);
            summarizeButtonColors.ButtonHoverBackColor = Color.FromArgb(235, 235, 235);
            summarizeButtonColors.ButtonHoverTextColor = Color.FromArgb(18, 19, 22);
            summarizeButtonColors.ButtonBorderHoverColor = Color.FromArgb(194, 198, 206);
            summarizeButtonColors.ButtonCheckedBackColor = Color.FromArgb(0, 255, 255, 255);
            summarizeButtonColors.ButtonCheckedTextColor = Color.FromArgb(18, 19, 22);
            summarizeButtonColors.ButtonBorderCheckedColor = Color.FromArgb(194, 198, 206);
            summarizeButtonColors.ButtonPressedBackColor = Color.FromArgb(0, 255, 255, 255);
            summarizeButtonColors.ButtonPressedTextColor = Color.FromArgb(18, 19, 22);
            summarizeButtonColors.ButtonBorderPressedColor = Color.FromArgb(194, 198, 206);
            summarizeButtonColors.ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255);
            // The disabled text (130, 131, 134) differs from the (95, 104, 117) used by the other
            // button sets here.
            summarizeButtonColors.ButtonDisabledTextColor = Color.FromArgb(130, 131, 134);
            summarizeButtonColors.ButtonBorderDisabledColor = Color.FromArgb(194, 198, 206);
            summarizeButtonColors.ButtonInvertImage = false;
            summarizeButtonColors.ButtonCheckedInvertImage = false;
            summarizeButtonColors.ButtonPressedInvertImage = false;
            summarizeButtonColors.ButtonHoverInvertImage = false;
            summarizeButtonColors.ButtonDisabledInvertImage = false;

            // AI chat suggestions rest on (30, 34, 42), the same surface as the popup and mail
            // backgrounds.
            AIChatSuggestionBackground = Color.FromArgb(30, 34, 42);
            // The hover color is read back from the tool strip buttons, so at this point it gets
            // (70, 100, 183). Color is a value type, so the current value is copied, and later
            // changes to the tool strip hover color do not follow. If moved above the tool strip
            // block, ToolStripColors would not yet hold the object created in this constructor.
            AIChatSuggestionHoverBackground = this.ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // The default theme's shared instance is passed in, and the call comes after every
            // assignment, so whatever it examines sees this theme's final state. Any property
            // newly set in this constructor must go above this call.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);

            // The renderer field is built last from MenuColors, after the menu block has attached
            // and filled that object. Creating it before the menu block would pass whatever
            // MenuColors held at that point.
            renderer = new ThemeToolStripRenderer(MenuColors);
        }
    }
}
