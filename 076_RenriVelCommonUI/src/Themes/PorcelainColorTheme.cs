/*
 * Builds a complete light colour theme in one constructor by setting a long list of colours, flags
 * and sizes on the StandardSerializableColorTheme base. The list covers grids, sidebars, forms,
 * check boxes, calendars, tool strips, menus and chat. Most values are literal triples:
 * Color.FromArgb(r, g, b) yields an opaque colour, and the four-argument form with alpha 0 yields
 * fully transparent white. A few members are derived rather than literal: toggle colours are read
 * from the check-box set, one AI chat hover colour is copied from the tool-strip buttons, and the
 * tool-strip renderer is built from the menu colours, so those lines depend on the order of
 * assignment. The constructor ends by calling CheckAllColorsAssigned with
 * DefaultColorTheme.Instance and then creating the renderer.
 */
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Porcelain theme: a light theme built on tones of blue contrasting with off-whites.
    /// </summary>
    public class PorcelainColorTheme : StandardSerializableColorTheme
    {
        /// <summary>
        /// base() runs before any assignment below, so each line here overwrites whatever value the
        /// base constructor left in that property, and a property this constructor never touches
        /// keeps its base value. The palette has no shared constants. A tone such as the accent 37,
        /// 99, 235 is written out literally in more than twenty places, so retuning it means
        /// editing every occurrence by hand.
        /// </summary>
        public PorcelainColorTheme() : base()
        {
            // The display name is set first, together with the other identity fields, before any
            // colour is assigned; its position does not affect any of the colour values.
            Name = "Porcelain";
            Author = "Alex Sample";
            // The flag agrees with the values that follow: surfaces sit near white (247, 248, 250
            // and 255, 255, 255), while the main text colour is the dark 30, 37, 46. A maintainer
            // who darkens the surfaces should revisit this flag as well.
            IsDarkTheme = false;

            // DataGridColors - Message list (identifies message blocks)
            DataGridHeaderColors = new DataGridColors.CustomDataGridHeaderColors
            {
                GridHeaderBorder = Color.FromArgb(247, 248, 250), // #f7f8fa
                GridHeaderStart = Color.FromArgb(255, 255, 255), // #ffffff
                GridHeaderMiddle = Color.FromArgb(255, 255, 255), // #ffffff
                GridHeaderEnd = Color.FromArgb(255, 255, 255), // #ffffff
                GridHeaderHoveredStart = Color.FromArgb(247, 248, 250), // #f7f8fa
                GridHeaderHoveredMiddle = Color.FromArgb(247, 248, 250), // #f7f8fa
                GridHeaderHoveredEnd = Color.FromArgb(247, 248, 250), // #f7f8fa
                GridHeaderPressedStart = Color.FromArgb(226, 230, 236), // #e2e6ec
                GridHeaderPressedMiddle = Color.FromArgb(226, 230, 236), // #e2e6ec
                GridHeaderPressedEnd = Color.FromArgb(226, 230, 236), // #e2e6ec
                GridHeaderFontColor = Color.FromArgb(92, 102, 117), // #5c6675
                GridMultilineHeaderSortFontColor = Color.FromArgb(29, 95, 216), // #1d5fd8
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(74, 128, 240), // #4a80f0
                GridMultilineHeaderSelectFontColor = Color.FromArgb(29, 95, 216), // #1d5fd8
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(37, 99, 235), // #2563eb
            };
            // Selected, focused and sub-item-selected rows all share 214, 228, 255, and every
            // inactive variant shares 234, 237, 242. Each Start/End pair holds one colour, so any
            // blend between the two ends gives a single flat tone. SelectedItemHighlightColor here
            // is the same 243, 233, 184 later assigned to HighlightColor. DataGridHeaderColors,
            // set just above, uses the same pattern of equal Start, Middle and End values for each
            // state.
            DataGridColors = new DataGridColors.CustomDataGridColors
            {
                GroupsBackgroundStart = Color.FromArgb(247, 248, 250), // #f7f8fa
                GroupsBackgroundEnd = Color.FromArgb(247, 248, 250), // #f7f8fa
                GroupsForeground = Color.FromArgb(92, 102, 117), // #5c6675
                GroupsBorder = Color.FromArgb(229, 232, 237), // #e5e8ed
                GroupsItemsCount = Color.FromArgb(120, 129, 143), // #78818f
                GroupsSelectedBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                GroupsSelectedBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                GroupsSelectedForeground = Color.FromArgb(30, 37, 46), // #1e252e
                GroupsFocusedBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                GroupsFocusedBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                Background = Color.FromArgb(247, 248, 250), // #f7f8fa
                FontColor = Color.FromArgb(30, 37, 46), // #1e252e
                OddItemBackground = Color.FromArgb(245, 246, 249), // #f5f6f9
                SubItemsBackgroundStart = Color.FromArgb(242, 244, 247), // #f2f4f7
                SubItemsBackgroundEnd = Color.FromArgb(242, 244, 247), // #f2f4f7
                SubItemsSelectedBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                SubItemsSelectedBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                SubItemsBackgroundInactiveStart = Color.FromArgb(234, 237, 242), // #eaedf2
                SubItemsBackgroundInactiveEnd = Color.FromArgb(234, 237, 242), // #eaedf2
                SubItemsFocusedBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                SubItemsFocusedBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                SelectedItemBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                SelectedItemBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                SelectedItemBackgroundInactiveStart = Color.FromArgb(234, 237, 242), // #eaedf2
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(234, 237, 242), // #eaedf2
                FocusedItemBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                FocusedItemBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                SelectedItemBorder = Color.FromArgb(37, 99, 235), // #2563eb
                DisabledItemBorder = Color.FromArgb(255, 255, 255), // #ffffff
                SelectedItemFontColor = Color.FromArgb(30, 37, 46), // #1e252e
                GridColor = Color.FromArgb(255, 255, 255), // #ffffff
                AddItemLineColor = Color.FromArgb(37, 99, 235), // #2563eb
                AddItemLineForeColor = Color.FromArgb(92, 102, 117), // #5c6675
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(243, 233, 184), // #f3e9b8
                FolderNameRSVPBorderColor = Color.FromArgb(215, 219, 226), // #d7dbe2
            };
            // Value for value, this header block matches DataGridHeaderColors, yet it is a
            // separate new instance, so either header can be retuned without touching the other.
            // In both blocks each state steps darker: rest 255, 255, 255, hover 247, 248, 250,
            // pressed 226, 230, 236. The sort and select font colours move between the blues 29,
            // 95, 216, 74, 128, 240 and 37, 99, 235.
            MainFormDataGridHeaderColors = new DataGridColors.CustomDataGridHeaderColors
            {
                GridHeaderBorder = Color.FromArgb(247, 248, 250), // #f7f8fa
                GridHeaderStart = Color.FromArgb(255, 255, 255), // #ffffff
                GridHeaderMiddle = Color.FromArgb(255, 255, 255), // #ffffff
                GridHeaderEnd = Color.FromArgb(255, 255, 255), // #ffffff
                GridHeaderHoveredStart = Color.FromArgb(247, 248, 250), // #f7f8fa
                GridHeaderHoveredMiddle = Color.FromArgb(247, 248, 250), // #f7f8fa
                GridHeaderHoveredEnd = Color.FromArgb(247, 248, 250), // #f7f8fa
                GridHeaderPressedStart = Color.FromArgb(226, 230, 236), // #e2e6ec
                GridHeaderPressedMiddle = Color.FromArgb(226, 230, 236), // #e2e6ec
                GridHeaderPressedEnd = Color.FromArgb(226, 230, 236), // #e2e6ec
                GridHeaderFontColor = Color.FromArgb(92, 102, 117), // #5c6675
                GridMultilineHeaderSortFontColor = Color.FromArgb(29, 95, 216), // #1d5fd8
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(74, 128, 240), // #4a80f0
                GridMultilineHeaderSelectFontColor = Color.FromArgb(29, 95, 216), // #1d5fd8
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(37, 99, 235), // #2563eb
            };
            // This block repeats DataGridColors except for five members. GroupsForeground is
            // darker (70, 80, 95 instead of 92, 102, 117). Background is pure white instead of
            // 247, 248, 250, and OddItemBackground is 250, 251, 252. GridColor becomes the visible
            // 226, 230, 236 instead of white, and FolderNameRSVPBorderColor is alpha 0. Each block
            // is its own object, so a change to one never reaches the others.
            MainFormDataGridColors = new DataGridColors.CustomDataGridColors
            {
                GroupsBackgroundStart = Color.FromArgb(247, 248, 250), // #f7f8fa
                GroupsBackgroundEnd = Color.FromArgb(247, 248, 250), // #f7f8fa
                GroupsForeground = Color.FromArgb(70, 80, 95), // #46505f
                GroupsBorder = Color.FromArgb(229, 232, 237), // #e5e8ed
                GroupsItemsCount = Color.FromArgb(120, 129, 143), // #78818f
                GroupsSelectedBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                GroupsSelectedBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                GroupsSelectedForeground = Color.FromArgb(30, 37, 46), // #1e252e
                GroupsFocusedBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                GroupsFocusedBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                Background = Color.FromArgb(255, 255, 255), // #ffffff
                FontColor = Color.FromArgb(30, 37, 46), // #1e252e
                OddItemBackground = Color.FromArgb(250, 251, 252), // #fafbfc
                SubItemsBackgroundStart = Color.FromArgb(242, 244, 247), // #f2f4f7
                SubItemsBackgroundEnd = Color.FromArgb(242, 244, 247), // #f2f4f7
                SubItemsSelectedBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                SubItemsSelectedBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                SubItemsBackgroundInactiveStart = Color.FromArgb(234, 237, 242), // #eaedf2
                SubItemsBackgroundInactiveEnd = Color.FromArgb(234, 237, 242), // #eaedf2
                SubItemsFocusedBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                SubItemsFocusedBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                SelectedItemBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                SelectedItemBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                SelectedItemBackgroundInactiveStart = Color.FromArgb(234, 237, 242), // #eaedf2
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(234, 237, 242), // #eaedf2
                FocusedItemBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                FocusedItemBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                SelectedItemBorder = Color.FromArgb(37, 99, 235), // #2563eb
                DisabledItemBorder = Color.FromArgb(255, 255, 255), // #ffffff
                SelectedItemFontColor = Color.FromArgb(30, 37, 46), // #1e252e
                GridColor = Color.FromArgb(226, 230, 236), // #e2e6ec
                AddItemLineColor = Color.FromArgb(37, 99, 235), // #2563eb
                AddItemLineForeColor = Color.FromArgb(92, 102, 117), // #5c6675
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(243, 233, 184), // #f3e9b8
                FolderNameRSVPBorderColor = Color.FromArgb(0, 255, 255, 255), // no outline
            };
            // SidebarDataGridColors differs from DataGridColors in only three members:
            // GroupsBackgroundStart, GroupsBackgroundEnd and Background are pure white rather than
            // 247, 248, 250. The odd-row tone 245, 246, 249, the white GridColor and the 215, 219,
            // 226 RSVP border are unchanged from that block.
            SidebarDataGridColors = new DataGridColors.CustomDataGridColors
            {
                GroupsBackgroundStart = Color.FromArgb(255, 255, 255), // #ffffff
                GroupsBackgroundEnd = Color.FromArgb(255, 255, 255), // #ffffff
                GroupsForeground = Color.FromArgb(92, 102, 117), // #5c6675
                GroupsBorder = Color.FromArgb(229, 232, 237), // #e5e8ed
                GroupsItemsCount = Color.FromArgb(120, 129, 143), // #78818f
                GroupsSelectedBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                GroupsSelectedBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                GroupsSelectedForeground = Color.FromArgb(30, 37, 46), // #1e252e
                GroupsFocusedBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                GroupsFocusedBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                Background = Color.FromArgb(255, 255, 255), // #ffffff
                FontColor = Color.FromArgb(30, 37, 46), // #1e252e
                OddItemBackground = Color.FromArgb(245, 246, 249), // #f5f6f9
                SubItemsBackgroundStart = Color.FromArgb(242, 244, 247), // #f2f4f7
                SubItemsBackgroundEnd = Color.FromArgb(242, 244, 247), // #f2f4f7
                SubItemsSelectedBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                SubItemsSelectedBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                SubItemsBackgroundInactiveStart = Color.FromArgb(234, 237, 242), // #eaedf2
                SubItemsBackgroundInactiveEnd = Color.FromArgb(234, 237, 242), // #eaedf2
                SubItemsFocusedBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                SubItemsFocusedBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                SelectedItemBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                SelectedItemBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                SelectedItemBackgroundInactiveStart = Color.FromArgb(234, 237, 242), // #eaedf2
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(234, 237, 242), // #eaedf2
                FocusedItemBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                FocusedItemBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                SelectedItemBorder = Color.FromArgb(37, 99, 235), // #2563eb
                DisabledItemBorder = Color.FromArgb(255, 255, 255), // #ffffff
                SelectedItemFontColor = Color.FromArgb(30, 37, 46), // #1e252e
                GridColor = Color.FromArgb(255, 255, 255), // #ffffff
                AddItemLineColor = Color.FromArgb(37, 99, 235), // #2563eb
                AddItemLineForeColor = Color.FromArgb(92, 102, 117), // #5c6675
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(243, 233, 184), // #f3e9b8
                FolderNameRSVPBorderColor = Color.FromArgb(215, 219, 226), // #d7dbe2
            };

            // Main form message list colors
            NoItemsImageTintColor = Color.FromArgb(90, 90, 90); // #5a5a5a
            // The snooze text uses the accent 37, 99, 235, the same value as the unread marker at
            // 213 and the unread count text at 660.
            MainFormGridSnoozeFontColor = Color.FromArgb(37, 99, 235); // #2563eb
            // The conversation count badge pairs the pale 242, 244, 247 fill with the main text
            // colour 30, 37, 46. The same fill appears as GroupHeaderBackground and
            // MailHeaderBackground.
            MainFormGridConversationCountBackground = Color.FromArgb(242, 244, 247); // #f2f4f7
            MainFormGridConversationCountForeground = Color.FromArgb(30, 37, 46); // #1e252e
            // The grid image tint 61, 70, 84 is darker than the header image tint 110, 120, 135 on
            // the next line, so row icons carry more contrast than header icons.
            MainFormGridImageTintColor = Color.FromArgb(61, 70, 84); // #3d4654
            MainFormGridHeaderImageTintColor = Color.FromArgb(110, 120, 135); // #6e7887
            // The folder header is opaque white, matching the main form grid Background set in
            // MainFormDataGridColors.
            MainFormGridFolderHeader = Color.FromArgb(255, 255, 255); // #ffffff

            // Sidebar - Calendar/Tasks
            SidebarMinimizedBackgroundStart = Color.FromArgb(247, 248, 250); // #f7f8fa
            // The minimized and maximized sidebar backgrounds, both Start and End, all use 247,
            // 248, 250, so the sidebar keeps one flat tone in either state and matches
            // FormBackground at 282.
            SidebarMinimizedBackgroundEnd = Color.FromArgb(247, 248, 250); // #f7f8fa
            SidebarMaximizedBackgroundStart = Color.FromArgb(247, 248, 250); // #f7f8fa
            SidebarMaximizedBackgroundEnd = Color.FromArgb(247, 248, 250); // #f7f8fa
            // The add-new-event link uses the lighter accent 74, 128, 240, the same value as
            // FocusedInputControlBorder at 355.
            SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(74, 128, 240); // #4a80f0
            SidebarContactDetailsCaptionForeground = Color.FromArgb(30, 37, 46); // #1e252e
            // The settings icon keeps 30, 37, 46 with and without the pointer over it, so these
            // values give it no hover change.
            SidebarBoxSettingsIconOverColor = Color.FromArgb(30, 37, 46); // #1e252e
            SidebarBoxSettingsIconColor = Color.FromArgb(30, 37, 46); // #1e252e
            // This is a number, not a colour; it is left at 0 here, as is ItemHeaderFontSizeFactor
            // at 358.
            SidebarBoxHeaderFontSizeFactor = 0;
            SidebarBoxHeaderFontColor = Color.FromArgb(30, 37, 46); // #1e252e
            // The subtitle grey 120, 129, 143 matches GroupsItemsCount in the grid blocks and
            // AttachmentsInactiveArrows at 630.
            SidebarBoxSubtitleFontColor = Color.FromArgb(120, 129, 143); // #78818f
            SidebarBoxExpandedHeaderStart = Color.FromArgb(247, 248, 250); // #f7f8fa
            SidebarBoxExpandedHeaderEnd = Color.FromArgb(247, 248, 250); // #f7f8fa
            // The sidebar grid lines step from 30, 37, 46 to 80, 90, 105, with the time at 92,
            // 102, 117. These are the same three values used for the first, second and time lines
            // of multi-line messages at 209 to 212.
            SidebarGridFirstLineColor = Color.FromArgb(30, 37, 46); // #1e252e
            SidebarGridSecondLineColor = Color.FromArgb(80, 90, 105); // #505a69
            SidebarGridTimeColor = Color.FromArgb(92, 102, 117); // #5c6675

            // Popup form
            PopupFormBackgroundStart = Color.FromArgb(255, 255, 255); // #ffffff
            // Both popup background ends are white, so the fill is flat. The border 229, 232, 237
            // is the same as LightLine at 345 and MenuBorder in the menu colours.
            PopupFormBackgroundEnd = Color.FromArgb(255, 255, 255); // #ffffff
            PopupFormBorder = Color.FromArgb(229, 232, 237); // #e5e8ed
            PopupFormForeground = Color.FromArgb(30, 37, 46); // #1e252e

            // MainForm colors
            SearchBoxActiveBorderColor = Color.FromArgb(37, 99, 235); // #2563eb
            // The three message lines lighten in steps: 30, 37, 46 for the first, 80, 90, 105 for
            // the second and 110, 120, 135 for the third, with the time at 92, 102, 117 between
            // the second and third lines.
            MessagesMultilineFirstLineColor = Color.FromArgb(30, 37, 46); // #1e252e
            MessagesMultilineSecondLineColor = Color.FromArgb(80, 90, 105); // #505a69
            MessagesMultilineThirdLineColor = Color.FromArgb(110, 120, 135); // #6e7887
            MessagesMultilineTimeColor = Color.FromArgb(92, 102, 117); // #5c6675
            MessagesUnreadMarkerColor = Color.FromArgb(37, 99, 235); // #2563eb
            // MessagesHoverFlagUnreadColor and MessagesUnreadForeground (at 217) have alpha 0, so
            // anything painted with them leaves no visible mark. Of the unread tones set here,
            // only the marker 37, 99, 235 and the background 234, 241, 255 are visible.
            MessagesHoverFlagUnreadColor = Color.FromArgb(0, 255, 255, 255); // transparent
            MessagesUnreadBackgroundStart = Color.FromArgb(234, 241, 255); // #eaf1ff
            MessagesUnreadBackgroundEnd = Color.FromArgb(234, 241, 255); // #eaf1ff
            MessagesUnreadForeground = Color.FromArgb(0, 255, 255, 255); // transparent
            // The unread colours above are assigned even though this flag is false, so switching
            // the flag on later needs no further colour values.
            UseMessagesUnreadColorsByDefault = false;

            // MessagePanel and MailBrowser colors
            MailSubject = Color.FromArgb(30, 37, 46); // #1e252e
            // The message panel and mail body are both white. Body text is 43, 51, 63, slightly
            // lighter than the 30, 37, 46 used for the subject.
            MessagePanelBackground = Color.FromArgb(255, 255, 255); // #ffffff
            MailBackground = Color.FromArgb(255, 255, 255); // #ffffff
            MailForeground = Color.FromArgb(43, 51, 63); // #2b333f
            // The link blue 29, 95, 216 recurs as MailHeaderLink, Link and the calendar link
            // colours. The visited colour on the next line is a violet, 124, 92, 201, so visited
            // links differ in hue and not just in shade.
            MailLink = Color.FromArgb(29, 95, 216); // #1d5fd8
            MailLinkVisited = Color.FromArgb(124, 92, 201); // #7c5cc9

            // Anti-phishing colors
            AntiphishingBarBackground = Color.FromArgb(255, 255, 255); // #ffffff

            // Contextual Replies button colors
            ContextualRepliesColors = new ContextualRepliesColors.ContextualRepliesColors
            {
                ButtonColors =
                {
                    Normal =
                    {
                        Background = Color.FromArgb(255, 255, 255), // #ffffff
                        Foreground = Color.FromArgb(18, 19, 22), // #121316
                        Border = Color.FromArgb(200, 200, 200), // #c8c8c8
                    },
                    Hover =
                    {
                        Background = Color.FromArgb(240, 240, 240), // #f0f0f0
                        Foreground = Color.FromArgb(18, 19, 22), // #121316
                        Border = Color.FromArgb(173, 173, 173), // #adadad
                    },
                },
                DarkButtonColors =
                {
                    Normal =
                    {
                        Background = Color.FromArgb(35, 37, 35), // #232523
                        Foreground = Color.FromArgb(210, 210, 210), // #d2d2d2
                        Border = Color.FromArgb(200, 200, 200), // #c8c8c8
                    },
                    Hover =
                    {
                        Background = Color.FromArgb(82, 82, 82), // #525252
                        Foreground = Color.FromArgb(227, 227, 227), // #e3e3e3
                        Border = Color.FromArgb(227, 227, 227), // #e3e3e3
                    },
                },
                RoundedCorners = true,
            };

            // Mail header colors
            MailHeaderBackground = Color.FromArgb(242, 244, 247); // #f2f4f7
            // Header links reuse MailLink's 29, 95, 216. The header background set just above,
            // 242, 244, 247, is the same as GroupHeaderBackground at 578.
            MailHeaderLink = Color.FromArgb(29, 95, 216); // #1d5fd8
            MailHeaderForeground = Color.FromArgb(92, 102, 117); // #5c6675
            MailHeaderConversationLine = Color.FromArgb(215, 219, 226); // #d7dbe2
            MailHeaderConversationCountForeground = Color.FromArgb(80, 90, 105); // #505a69
            MailHeaderConversationCountBackground = Color.FromArgb(234, 237, 242); // #eaedf2
            MailHeaderConversationCountForegroundHover = Color.FromArgb(80, 90, 105); // #505a69
            MailHeaderConversationCountBackgroundHover = Color.FromArgb(223, 227, 234); // #dfe3ea

            // Form colors
            FormHeader = Color.FromArgb(0, 255, 255, 255); // transparent
            // Both FormHeader values have alpha 0, and the active and inactive foregrounds at 280
            // and 281 are both 92, 102, 117. From these values alone, the caption looks the same
            // whether or not the form is active.
            FormHeaderActive = Color.FromArgb(0, 255, 255, 255); // transparent
            FormHeaderForeground = Color.FromArgb(92, 102, 117); // #5c6675
            FormHeaderActiveForeground = Color.FromArgb(92, 102, 117); // #5c6675
            // The form background 247, 248, 250 sits one step below white, so white panels such as
            // MessagePanelBackground stand out against it.
            FormBackground = Color.FromArgb(247, 248, 250); // #f7f8fa
            FormForeground = Color.FromArgb(30, 37, 46); // #1e252e

            // Caption buttons share the split-line colours and invert flags with ButtonColors at
            // 1127, but they rest with no fill or border (alpha 0) and secondary text 92, 102,
            // 117. Hover uses 52, 99, 201 and checked uses 30, 82, 195, both with white text;
            // pressed falls back to 226, 230, 236 with grey text. In every button set in this
            // constructor, the image and drop-down-arrow invert flags are true only in states
            // whose text is white, so change a flag whenever you change that state's text colour.
            FormCaptionButtonColors = new ToolStripColors.CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255), // transparent
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(194, 200, 210), // #c2c8d2
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255), // transparent
                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                ButtonTextColor = Color.FromArgb(92, 102, 117), // #5c6675
                ButtonBorderColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonHoverBackColor = Color.FromArgb(52, 99, 201), // #3463c9
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonCheckedBackColor = Color.FromArgb(30, 82, 195), // #1e52c3
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonPressedBackColor = Color.FromArgb(226, 230, 236), // #e2e6ec
                ButtonPressedTextColor = Color.FromArgb(92, 102, 117), // #5c6675
                ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                ButtonDisabledTextColor = Color.FromArgb(154, 163, 175), // #9aa3af
                ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false,
            };

            // The pressed background equals ButtonPressedBackColor in the caption set above (226,
            // 230, 236). The "over" value at 326, 247, 248, 250, differs from that set's hover
            // fill 52, 99, 201, so these three members and the set are separate values, and
            // keeping them aligned is a manual job.
            FormCaptionButtonBackgroundPressed = Color.FromArgb(226, 230, 236); // #e2e6ec
            FormCaptionButtonBackgroundOver = Color.FromArgb(247, 248, 250); // #f7f8fa
            FormCaptionButtonBackgroundChecked = Color.FromArgb(247, 248, 250); // #f7f8fa

            // Mail form colors
            SendMailFormBackground = Color.FromArgb(255, 255, 255); // #ffffff

            // Read mail form colors
            ReadMailFormBackground = Color.FromArgb(255, 255, 255); // #ffffff

            // Account wizard colors
            MainFormBackgroundStart = Color.FromArgb(255, 255, 255); // #ffffff
            // Both ends are white, so this background has no visible gradient.
            MainFormBackgroundEnd = Color.FromArgb(255, 255, 255); // #ffffff

            // Main form colors
            MainFormHeader = Color.FromArgb(255, 255, 255); // #ffffff
            // The main form header is opaque white, but its active variant has alpha 0.
            // BorderLineActive at 343 likewise has alpha 0, while BorderLine at 342 is the visible
            // 201, 207, 216.
            MainFormHeaderActive = Color.FromArgb(0, 255, 255, 255); // transparent
            BorderLine = Color.FromArgb(201, 207, 216); // #c9cfd8
            BorderLineActive = Color.FromArgb(0, 255, 255, 255); // transparent
            // DarkLine 215, 219, 226 is one step darker than LightLine 229, 232, 237. Both greys
            // recur elsewhere: DarkLine as a card and attachment border, LightLine as popup and
            // menu borders.
            DarkLine = Color.FromArgb(215, 219, 226); // #d7dbe2
            LightLine = Color.FromArgb(229, 232, 237); // #e5e8ed

            // The information bar pairs the warm 255, 246, 217 with the dark olive 107, 90, 23,
            // standing apart from the blue-grey palette. ChatStarredMessageBackColor reuses 255,
            // 246, 217. The main form variant at 349 and 350 is plain white with main text.
            InformationBarBackground = Color.FromArgb(255, 246, 217); // #fff6d9
            InformationBarForeground = Color.FromArgb(107, 90, 23); // #6b5a17
            MainFormInformationBarBackground = Color.FromArgb(255, 255, 255); // #ffffff
            MainFormInformationBarForeground = Color.FromArgb(30, 37, 46); // #1e252e

            // Other colors
            PlaceholderText = Color.FromArgb(141, 150, 163); // #8d96a3
            // The link blue 29, 95, 216 again. Focused input borders use 74, 128, 240, other
            // focused controls use pure black (0, 0, 0), and unfocused inputs use 201, 207, 216,
            // the same grey as BorderLine and ScrollbarThumb.
            Link = Color.FromArgb(29, 95, 216); // #1d5fd8
            FocusedInputControlBorder = Color.FromArgb(74, 128, 240); // #4a80f0
            FocusedControlBorder = Color.FromArgb(0, 0, 0); // #000000
            UnfocusedInputControlBorder = Color.FromArgb(201, 207, 216); // #c9cfd8
            ItemHeaderFontSizeFactor = 0;
            // Labels use the secondary grey 92, 102, 117. Disabled labels use 154, 163, 175, the
            // value every button set in this constructor uses for disabled text.
            Label = Color.FromArgb(92, 102, 117); // #5c6675
            LabelDisabled = Color.FromArgb(154, 163, 175); // #9aa3af

            TextBoxBackground = Color.FromArgb(255, 255, 255); // #ffffff
            TextBoxForeground = Color.FromArgb(30, 37, 46); // #1e252e
            // Disabled and read-only text boxes get identical pairs, 234, 237, 242 behind 92, 102,
            // 117, so these colours alone do not tell the two states apart.
            TextBoxDisabledBackground = Color.FromArgb(234, 237, 242); // #eaedf2
            TextBoxDisabledForeground = Color.FromArgb(92, 102, 117); // #5c6675
            TextBoxReadOnlyBackground = Color.FromArgb(234, 237, 242); // #eaedf2
            TextBoxReadOnlyForeground = Color.FromArgb(92, 102, 117); // #5c6675
            TextBoxContactForeground = Color.FromArgb(30, 37, 46); // #1e252e
            // A contact chip is 227, 236, 255 with an accent border. Once selected (371 to 373),
            // it turns to white text on 74, 128, 240 with a border of that same value, so the
            // border merges into the fill.
            TextBoxContactBackground = Color.FromArgb(227, 236, 255); // #e3ecff
            TextBoxContactBorder = Color.FromArgb(37, 99, 235); // #2563eb
            TextBoxSelectedContactForeground = Color.FromArgb(255, 255, 255); // #ffffff
            TextBoxSelectedContactBackground = Color.FromArgb(74, 128, 240); // #4a80f0
            TextBoxSelectedContactBorder = Color.FromArgb(74, 128, 240); // #4a80f0
            // The highlight 195, 215, 255 keeps dark text 30, 37, 46 on top, unlike selected
            // contacts, which switch to white.
            TextBoxHighlight = Color.FromArgb(195, 215, 255); // #c3d7ff
            TextBoxHighlightText = Color.FromArgb(30, 37, 46); // #1e252e

            // State blocks such as CheckedColors = { ... } carry no new, so C# assigns the members
            // onto the object the property getter already returns. CustomRadioButtonColors must
            // therefore create every state object itself, or these lines throw
            // NullReferenceException. The same pattern is used for ContextualRepliesColors,
            // CheckBoxColors and ToolStripColors. Checked states use Background white, alpha-0
            // Border and BorderShadow, and an accent InnerBorder that darkens to 29, 78, 216 on
            // hover. Unchecked hover moves that 29, 78, 216 to the outer Border instead.
            RadioButtonColors = new CustomRadioButtonColors
            {
                CheckedColors =
                {
                    Background = Color.FromArgb(255, 255, 255), // #ffffff
                    Border = Color.FromArgb(0, 255, 255, 255), // transparent
                    BorderShadow = Color.FromArgb(0, 255, 255, 255), // transparent
                    InnerBorder = Color.FromArgb(37, 99, 235), // #2563eb
                },
                CheckedHoverColors =
                {
                    Background = Color.FromArgb(255, 255, 255), // #ffffff
                    Border = Color.FromArgb(0, 255, 255, 255), // transparent
                    BorderShadow = Color.FromArgb(0, 255, 255, 255), // transparent
                    InnerBorder = Color.FromArgb(29, 78, 216), // #1d4ed8
                },
                UncheckedColors =
                {
                    Background = Color.FromArgb(255, 255, 255), // #ffffff
                    Border = Color.FromArgb(219, 219, 219), // #dbdbdb
                    BorderShadow = Color.FromArgb(229, 229, 229), // #e5e5e5
                    InnerBorder = Color.FromArgb(0, 255, 255, 255), // transparent
                },
                UncheckedHoverColors =
                {
                    Background = Color.FromArgb(255, 255, 255), // #ffffff
                    Border = Color.FromArgb(29, 78, 216), // #1d4ed8
                    BorderShadow = Color.FromArgb(229, 229, 229), // #e5e5e5
                    InnerBorder = Color.FromArgb(0, 255, 255, 255), // transparent
                },
                DisabledCheckedColors =
                {
                    Background = Color.FromArgb(188, 188, 188), // #bcbcbc
                    Border = Color.FromArgb(214, 214, 214), // #d6d6d6
                    BorderShadow = Color.FromArgb(0, 255, 255, 255), // transparent
                    InnerBorder = Color.FromArgb(237, 237, 237), // #ededed
                },
                DisabledUncheckedColors =
                {
                    Background = Color.FromArgb(237, 237, 237), // #ededed
                    Border = Color.FromArgb(219, 219, 219), // #dbdbdb
                    BorderShadow = Color.FromArgb(237, 237, 237), // #ededed
                    InnerBorder = Color.FromArgb(0, 255, 255, 255), // transparent
                },
            };

            // The block fills twelve state sets (checked, unchecked and indeterminate, each at
            // rest, pressed, hover and disabled), then twelve Override sets with the same state
            // names. The first family uses the accent 37, 99, 235; the Override family uses the
            // violet 156, 6, 220, hovering to 105, 1, 149, with 239, 199, 255 as the unchecked
            // fill. In both families, pressed repeats the rest values, and the four disabled sets
            // use the same greys. Every unchecked set gives Checkmark alpha 0.
            CheckBoxColors = new CustomCheckBoxColors
            {
                CheckedColors =
                {
                    Background = Color.FromArgb(37, 99, 235), // #2563eb
                    Border = Color.FromArgb(0, 255, 255, 255), // transparent
                    Checkmark = Color.FromArgb(255, 255, 255), // #ffffff
                },
                CheckedPressedColors =
                {
                    Background = Color.FromArgb(37, 99, 235), // #2563eb
                    Border = Color.FromArgb(0, 255, 255, 255), // transparent
                    Checkmark = Color.FromArgb(255, 255, 255), // #ffffff
                },
                CheckedHoverColors =
                {
                    Background = Color.FromArgb(50, 108, 236), // #326cec
                    Border = Color.FromArgb(0, 255, 255, 255), // transparent
                    Checkmark = Color.FromArgb(255, 255, 255), // #ffffff
                },
                CheckedDisabledColors =
                {
                    Background = Color.FromArgb(237, 237, 237), // #ededed
                    Border = Color.FromArgb(219, 219, 219), // #dbdbdb
                    Checkmark = Color.FromArgb(188, 188, 188), // #bcbcbc
                },
                UncheckedColors =
                {
                    Background = Color.FromArgb(255, 255, 255), // #ffffff
                    Border = Color.FromArgb(219, 219, 219), // #dbdbdb
                    Checkmark = Color.FromArgb(0, 255, 255, 255), // transparent
                },
                UncheckedPressedColors =
                {
                    Background = Color.FromArgb(255, 255, 255), // #ffffff
                    Border = Color.FromArgb(219, 219, 219), // #dbdbdb
                    Checkmark = Color.FromArgb(0, 255, 255, 255), // transparent
                },
                UncheckedHoverColors =
                {
                    Background = Color.FromArgb(255, 255, 255), // #ffffff
                    Border = Color.FromArgb(29, 78, 216), // #1d4ed8
                    Checkmark = Color.FromArgb(0, 255, 255, 255), // transparent
                },
                UncheckedDisabledColors =
                {
                    Background = Color.FromArgb(237, 237, 237), // #ededed
                    Border = Color.FromArgb(219, 219, 219), // #dbdbdb
                    Checkmark = Color.FromArgb(0, 255, 255, 255), // transparent
                },
                IndeterminateColors =
                {
                    Background = Color.FromArgb(37, 99, 235), // #2563eb
                    Border = Color.FromArgb(0, 255, 255, 255), // transparent
                    Checkmark = Color.FromArgb(255, 255, 255), // #ffffff
                },
                IndeterminatePressedColors =
                {
                    Background = Color.FromArgb(37, 99, 235), // #2563eb
                    Border = Color.FromArgb(0, 255, 255, 255), // transparent
                    Checkmark = Color.FromArgb(255, 255, 255), // #ffffff
                },
                IndeterminateHoverColors =
                {
                    Background = Color.FromArgb(29, 78, 216), // #1d4ed8
                    Border = Color.FromArgb(0, 255, 255, 255), // transparent
                    Checkmark = Color.FromArgb(255, 255, 255), // #ffffff
                },
                IndeterminateDisabledColors =
                {
                    Background = Color.FromArgb(237, 237, 237), // #ededed
                    Border = Color.FromArgb(219, 219, 219), // #dbdbdb
                    Checkmark = Color.FromArgb(188, 188, 188), // #bcbcbc
                },

                CheckedOverrideColors =
                {
                    Background = Color.FromArgb(156, 6, 220), // #9c06dc
                    Border = Color.FromArgb(0, 255, 255, 255), // transparent
                    Checkmark = Color.FromArgb(255, 255, 255), // #ffffff
                },
                CheckedPressedOverrideColors =
                {
                    Background = Color.FromArgb(156, 6, 220), // #9c06dc
                    Border = Color.FromArgb(0, 255, 255, 255), // transparent
                    Checkmark = Color.FromArgb(255, 255, 255), // #ffffff
                },
                CheckedHoverOverrideColors =
                {
                    Background = Color.FromArgb(105, 1, 149), // #690195
                    Border = Color.FromArgb(0, 255, 255, 255), // transparent
                    Checkmark = Color.FromArgb(255, 255, 255), // #ffffff
                },
                CheckedDisabledOverrideColors =
                {
                    Background = Color.FromArgb(237, 237, 237), // #ededed
                    Border = Color.FromArgb(219, 219, 219), // #dbdbdb
                    Checkmark = Color.FromArgb(188, 188, 188), // #bcbcbc
                },
                UncheckedOverrideColors =
                {
                    Background = Color.FromArgb(239, 199, 255), // #efc7ff
                    Border = Color.FromArgb(156, 6, 220), // #9c06dc
                    Checkmark = Color.FromArgb(0, 255, 255, 255), // transparent
                },
                UncheckedPressedOverrideColors =
                {
                    Background = Color.FromArgb(239, 199, 255), // #efc7ff
                    Border = Color.FromArgb(156, 6, 220), // #9c06dc
                    Checkmark = Color.FromArgb(0, 255, 255, 255), // transparent
                },
                UncheckedHoverOverrideColors =
                {
                    Background = Color.FromArgb(239, 199, 255), // #efc7ff
                    Border = Color.FromArgb(105, 1, 149), // #690195
                    Checkmark = Color.FromArgb(0, 255, 255, 255), // transparent
                },
                UncheckedDisabledOverrideColors =
                {
                    Background = Color.FromArgb(237, 237, 237), // #ededed
                    Border = Color.FromArgb(219, 219, 219), // #dbdbdb
                    Checkmark = Color.FromArgb(0, 255, 255, 255), // transparent
                },
                IndeterminateOverrideColors =
                {
                    Background = Color.FromArgb(156, 6, 220), // #9c06dc
                    Border = Color.FromArgb(0, 255, 255, 255), // transparent
                    Checkmark = Color.FromArgb(255, 255, 255), // #ffffff
                },
                IndeterminatePressedOverrideColors =
                {
                    Background = Color.FromArgb(156, 6, 220), // #9c06dc
                    Border = Color.FromArgb(0, 255, 255, 255), // transparent
                    Checkmark = Color.FromArgb(255, 255, 255), // #ffffff
                },
                IndeterminateHoverOverrideColors =
                {
                    Background = Color.FromArgb(105, 1, 149), // #690195
                    Border = Color.FromArgb(0, 255, 255, 255), // transparent
                    Checkmark = Color.FromArgb(255, 255, 255), // #ffffff
                },
                IndeterminateDisabledOverrideColors =
                {
                    Background = Color.FromArgb(237, 237, 237), // #ededed
                    Border = Color.FromArgb(219, 219, 219), // #dbdbdb
                    Checkmark = Color.FromArgb(188, 188, 188), // #bcbcbc
                },
            };

            // Toggle colours are not listed here; they are derived from CheckBoxColors, so this
            // call must stay after the CheckBoxColors assignment, or it would read whatever value
            // the base constructor left. The cast assumes the ToggleColors getter returns the
            // CustomToggleColors just assigned; if it returned another type, the cast would throw
            // InvalidCastException.
            ToggleColors = new CustomToggleColors();
            ((CustomToggleColors)ToggleColors).ReadFromCheckBoxColors(CheckBoxColors);

            // Two layout flags sit among the colours; both are switched on here.
            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;

            // Group headers use the pale 242, 244, 247 with main text. The wizard header at 581
            // uses the one-step-lighter 247, 248, 250, the same as FormBackground.
            GroupHeaderBackground = Color.FromArgb(242, 244, 247); // #f2f4f7
            GroupHeaderForeground = Color.FromArgb(30, 37, 46); // #1e252e

            WizardHeaderBackground = Color.FromArgb(247, 248, 250); // #f7f8fa
            WizardHeaderForeground = Color.FromArgb(30, 37, 46); // #1e252e

            // FirstLevelForeground, the navy 20, 54, 126, appears only in the two tree view
            // blocks. Selection follows the grids: 214, 228, 255 with an accent border while
            // active, 234, 237, 242 with an alpha-0 border while inactive. Text stays 30, 37, 46
            // in both states, and only the inactive image colour greys to 110, 120, 135.
            TreeViewColors = new TreeViewColors.CustomTreeViewColors
            {
                FirstLevelForeground = Color.FromArgb(20, 54, 126), // #14367e
                Foreground = Color.FromArgb(30, 37, 46), // #1e252e
                Background = Color.FromArgb(255, 255, 255), // #ffffff
                SelectedInactiveItemForeground = Color.FromArgb(30, 37, 46), // #1e252e
                SelectedItemForeground = Color.FromArgb(30, 37, 46), // #1e252e
                SelectedItemBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                SelectedItemBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                SelectedItemBorder = Color.FromArgb(37, 99, 235), // #2563eb
                SelectedInactiveItemBackgroundStart = Color.FromArgb(234, 237, 242), // #eaedf2
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(234, 237, 242), // #eaedf2
                SelectedInactiveItemBorder = Color.FromArgb(0, 255, 255, 255), // transparent
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(29, 95, 216), // #1d5fd8
                ItemImageColor = Color.FromArgb(37, 99, 235), // #2563eb
                SelectedItemImageColor = Color.FromArgb(37, 99, 235), // #2563eb
                SelectedInactiveItemImageColor = Color.FromArgb(110, 120, 135), // #6e7887
                UnselectableNodeForeground = Color.FromArgb(109, 109, 109), // #6d6d6d
            };
            // This block matches TreeViewColors member for member except Background, which is 247,
            // 248, 250 rather than white, in line with FormBackground. The two remain separate
            // objects.
            MainFormTreeViewColors = new TreeViewColors.CustomTreeViewColors
            {
                FirstLevelForeground = Color.FromArgb(20, 54, 126), // #14367e
                Foreground = Color.FromArgb(30, 37, 46), // #1e252e
                Background = Color.FromArgb(247, 248, 250), // #f7f8fa
                SelectedInactiveItemForeground = Color.FromArgb(30, 37, 46), // #1e252e
                SelectedItemForeground = Color.FromArgb(30, 37, 46), // #1e252e
                SelectedItemBackgroundStart = Color.FromArgb(214, 228, 255), // #d6e4ff
                SelectedItemBackgroundEnd = Color.FromArgb(214, 228, 255), // #d6e4ff
                SelectedItemBorder = Color.FromArgb(37, 99, 235), // #2563eb
                SelectedInactiveItemBackgroundStart = Color.FromArgb(234, 237, 242), // #eaedf2
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(234, 237, 242), // #eaedf2
                SelectedInactiveItemBorder = Color.FromArgb(0, 255, 255, 255), // transparent
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(29, 95, 216), // #1d5fd8
                ItemImageColor = Color.FromArgb(37, 99, 235), // #2563eb
                SelectedItemImageColor = Color.FromArgb(37, 99, 235), // #2563eb
                SelectedInactiveItemImageColor = Color.FromArgb(110, 120, 135), // #6e7887
                UnselectableNodeForeground = Color.FromArgb(109, 109, 109), // #6d6d6d
            };

            // The attachment radius is the same 100 that CategoryCornerRadius,
            // RecentDotCornerRadius and the category tab dot radii use.
            AttachmentCornerRadius = 100; // force max rounding possible
            AttachmentBackground = Color.FromArgb(247, 248, 250); // #f7f8fa
            AttachmentBorder = Color.FromArgb(215, 219, 226); // #d7dbe2
            AttachmentSelectedBorder = Color.FromArgb(92, 102, 117); // #5c6675
            // A selected attachment inverts to white text (632) on 74, 128, 240, with the border
            // darkening from 215, 219, 226 to 92, 102, 117.
            AttachmentSelectedBackground = Color.FromArgb(74, 128, 240); // #4a80f0
            AttachmentsInactiveArrows = Color.FromArgb(120, 129, 143); // #78818f
            AttachmentText = Color.FromArgb(30, 37, 46); // #1e252e
            AttachmentSelectedText = Color.FromArgb(255, 255, 255); // #ffffff

            // Every MessageDetailAttachment colour equals its Attachment counterpart above:
            // border, selected border, selected background, text, selected text and background.
            // They are still separate properties, so each pair must be edited together to stay
            // matched.
            MessageDetailAttachmentCornerRadius = 100; // force max rounding possible
            MessageDetailAttachmentBorder = Color.FromArgb(215, 219, 226); // #d7dbe2
            MessageDetailAttachmentSelectedBorder = Color.FromArgb(92, 102, 117); // #5c6675
            MessageDetailAttachmentSelectedBackground = Color.FromArgb(74, 128, 240); // #4a80f0
            MessageDetailAttachmentText = Color.FromArgb(30, 37, 46); // #1e252e
            MessageDetailAttachmentSelectedText = Color.FromArgb(255, 255, 255); // #ffffff
            MessageDetailAttachmentBackground = Color.FromArgb(247, 248, 250); // #f7f8fa

            // Category chips use the same 100 radius as the attachment blocks.
            CategoryCornerRadius = 100; // force max rounding possible

            // The notification header icon darkens from 92, 102, 117 to 30, 37, 46 when the
            // pointer is over it.
            NotificationWindowHeaderIconColor = Color.FromArgb(92, 102, 117); // #5c6675
            NotificationWindowHeaderIconOverColor = Color.FromArgb(30, 37, 46); // #1e252e
            NotificationWindowHeaderForeground = Color.FromArgb(30, 37, 46); // #1e252e
            NotificationWindowForeground = Color.FromArgb(30, 37, 46); // #1e252e
            NotificationWindowGrayText = Color.FromArgb(80, 90, 105); // #505a69
            NotificationWindowBackgroundStart = Color.FromArgb(255, 255, 255); // #ffffff
            NotificationWindowBackgroundEnd = Color.FromArgb(255, 255, 255); // #ffffff
            NotificationWindowHeaderStart = Color.FromArgb(247, 248, 250); // #f7f8fa
            NotificationWindowHeaderEnd = Color.FromArgb(247, 248, 250); // #f7f8fa
            // The header border has alpha 0, while the outer window border (654) is the visible
            // 229, 232, 237, so only the window outline shows.
            NotificationWindowHeaderBorder = Color.FromArgb(0, 255, 255, 255); // transparent
            NotificationWindowBorder = Color.FromArgb(229, 232, 237); // #e5e8ed
            NotificationWindowBackgroundGradientAngle = 0;
            NotificationWindowUseRoundedCorners = true;

            // Backgrounds and outlines for both unread count variants have alpha 0, so the visible
            // colours set here are the foregrounds: the accent 37, 99, 235 normally, and 213, 48,
            // 62 in the warning variant.
            UnreadCountBackground = Color.FromArgb(0, 255, 255, 255); // transparent
            UnreadCountWarningBackground = Color.FromArgb(0, 255, 255, 255); // transparent
            UnreadCountForeground = Color.FromArgb(37, 99, 235); // #2563eb
            UnreadCountWarningForeground = Color.FromArgb(213, 48, 62); // #d5303e
            UnreadCountOutline = Color.FromArgb(0, 255, 255, 255); // transparent
            UnreadCountWarningOutline = Color.FromArgb(0, 255, 255, 255); // transparent

            // The hover amber is lighter in every channel than the rest amber: 216 > 199, 148 >
            // 126 and 37 > 12.
            AccountWarning = Color.FromArgb(199, 126, 12); // #c77e0c
            AccountWarningHover = Color.FromArgb(216, 148, 37); // #d89425

            // Recent counts use the same red 213, 48, 62 as the unread warning text, again with
            // alpha-0 background and outline.
            RecentCountForeground = Color.FromArgb(213, 48, 62); // #d5303e
            RecentCountBackground = Color.FromArgb(0, 255, 255, 255); // transparent
            RecentCountOutline = Color.FromArgb(0, 255, 255, 255); // transparent

            // The recent dot is filled with that red, has no visible outline and uses the shared
            // 100 radius.
            RecentDotBackground = Color.FromArgb(213, 48, 62); // #d5303e
            RecentDotOutline = Color.FromArgb(0, 255, 255, 255); // transparent
            RecentDotCornerRadius = 100;

            // The two tab badges share everything except their text colour: recent is red 213, 48,
            // 62 and unread is 30, 37, 46. Both use background 223, 227, 234, alpha-0 outlines, a
            // radius of 4 and an offset value of 50.
            CategoryTabRecentCountBadgeForeground = Color.FromArgb(213, 48, 62); // #d5303e
            CategoryTabUnreadCountBadgeForeground = Color.FromArgb(30, 37, 46); // #1e252e
            CategoryTabRecentCountBadgeBackground = Color.FromArgb(223, 227, 234); // #dfe3ea
            CategoryTabUnreadCountBadgeBackground = Color.FromArgb(223, 227, 234); // #dfe3ea
            CategoryTabRecentCountBadgeOutline = Color.FromArgb(0, 255, 255, 255); // transparent
            CategoryTabUnreadCountBadgeOutline = Color.FromArgb(0, 255, 255, 255); // transparent
            CategoryTabRecentCountBadgeCornerRadius = 4;
            CategoryTabUnreadCountBadgeCornerRadius = 4;
            CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;

            // A single size value covers both badge kinds; there is no recent/unread split for it.
            CategoryTabCountBadgeFontSizePercentage = 80;

            // The recent dot is red and the unread dot is the accent 37, 99, 235. Both have
            // alpha-0 outlines and the 100 radius, while the diameter (695) is only 5.
            CategoryTabRecentDotBackground = Color.FromArgb(213, 48, 62); // #d5303e
            CategoryTabUnreadDotBackground = Color.FromArgb(37, 99, 235); // #2563eb
            CategoryTabRecentDotOutline = Color.FromArgb(0, 255, 255, 255); // transparent
            CategoryTabUnreadDotOutline = Color.FromArgb(0, 255, 255, 255); // transparent
            CategoryTabRecentDotCornerRadius = 100;
            CategoryTabUnreadDotCornerRadius = 100;
            CategoryTabDotDiameter = 5;
            CategoryTabRecentDotVerticalOffsetPercentage = 50;
            CategoryTabUnreadDotVerticalOffsetPercentage = 50;

            // The widget header ends, background ends and border all share 226, 230, 236, so these
            // colours draw no edge between header and body. The header font on a light fill is the
            // dark 51, 60, 73.
            WidgetHeaderStart = Color.FromArgb(226, 230, 236); // #e2e6ec
            WidgetHeaderEnd = Color.FromArgb(226, 230, 236); // #e2e6ec
            WidgetHeaderFontColorDark = Color.FromArgb(51, 60, 73); // #333c49
            WidgetHeaderFontColorLight = Color.FromArgb(226, 230, 236); // #e2e6ec
            WidgetBackgroundStart = Color.FromArgb(226, 230, 236); // #e2e6ec
            WidgetBackgroundEnd = Color.FromArgb(226, 230, 236); // #e2e6ec
            WidgetBorder = Color.FromArgb(226, 230, 236); // #e2e6ec

            // Calendar dialog colors
            CalendarColors = new CalendarColors.CustomCalendarColors
            {
                AllDayBackground = Color.FromArgb(255, 255, 255), // #ffffff
                HeaderBackgroundStart = Color.FromArgb(247, 248, 250), // #f7f8fa
                HeaderBackgroundEnd = Color.FromArgb(247, 248, 250), // #f7f8fa
                TodayHeaderBackgroundStart = Color.FromArgb(234, 237, 242), // #eaedf2
                TodayHeaderBackgroundEnd = Color.FromArgb(234, 237, 242), // #eaedf2
                HoursBackground = Color.FromArgb(255, 255, 255), // #ffffff
                MainNavigationBackground = Color.FromArgb(255, 255, 255), // #ffffff
                MainNavigationForeground = Color.FromArgb(30, 37, 46), // #1e252e
                HeaderFontColor = Color.FromArgb(30, 37, 46), // #1e252e
                TodayHeaderFontColor = Color.FromArgb(30, 37, 46), // #1e252e
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(141, 150, 163), // #8d96a3
                SubheaderBackground = Color.FromArgb(255, 255, 255), // #ffffff
                Background = Color.FromArgb(255, 255, 255), // #ffffff
                WorkingHoursBackground = Color.FromArgb(255, 255, 255), // #ffffff
                NonWorkingHoursBackground = Color.FromArgb(247, 248, 250), // #f7f8fa
                AllDayFontColor = Color.FromArgb(30, 37, 46), // #1e252e
                HoursFontColor = Color.FromArgb(30, 37, 46), // #1e252e
                SelectedDayBackground = Color.FromArgb(214, 228, 255), // #d6e4ff
                GridStrongLine = Color.FromArgb(229, 232, 237), // #e5e8ed
                GridLightLine = Color.FromArgb(242, 244, 247), // #f2f4f7
                GridVeryLightLine = Color.FromArgb(229, 232, 237), // #e5e8ed
                GridDarkLine = Color.FromArgb(229, 232, 237), // #e5e8ed
                MonthViewTodayBorder = Color.FromArgb(37, 99, 235), // #2563eb
                MonthViewDayHeaderFontColor = Color.FromArgb(30, 37, 46), // #1e252e
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(30, 37, 46), // #1e252e
                MonthViewDayHeaderStart = Color.FromArgb(0, 255, 255, 255), // transparent
                MonthViewDayHeaderEnd = Color.FromArgb(0, 255, 255, 255), // transparent
                EvenMonthBackground = Color.FromArgb(255, 255, 255), // #ffffff
                HeaderBorder = Color.FromArgb(201, 207, 216), // #c9cfd8
                CurrentTimeLine = Color.FromArgb(213, 48, 62), // #d5303e
                SelectedEventBorder = Color.FromArgb(30, 37, 46), // #1e252e
                InvitationBorder = Color.FromArgb(226, 230, 236), // #e2e6ec
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255), // #ffffff
                HeaderTodayCircleColor = Color.FromArgb(37, 99, 235), // #2563eb
                TodayLinkColor = Color.FromArgb(29, 95, 216), // #1d5fd8
                MoreEventsLinkColor = Color.FromArgb(29, 95, 216), // #1d5fd8
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(237, 240, 244), // #edf0f4
                AllAttendeesFreebusyFontColor = Color.FromArgb(30, 37, 46), // #1e252e
            };
            // SidebarCalendarColors matches the CalendarColors block above member for member, yet
            // it is a separate instance. In both, the current-time line and the dragged-task
            // pointer use red 213, 48, 62. The today circle is the accent with white text, and the
            // month-view day header ends have alpha 0.
            SidebarCalendarColors = new CalendarColors.CustomCalendarColors
            {
                AllDayBackground = Color.FromArgb(255, 255, 255), // #ffffff
                HeaderBackgroundStart = Color.FromArgb(247, 248, 250), // #f7f8fa
                HeaderBackgroundEnd = Color.FromArgb(247, 248, 250), // #f7f8fa
                TodayHeaderBackgroundStart = Color.FromArgb(234, 237, 242), // #eaedf2
                TodayHeaderBackgroundEnd = Color.FromArgb(234, 237, 242), // #eaedf2
                HoursBackground = Color.FromArgb(255, 255, 255), // #ffffff
                MainNavigationBackground = Color.FromArgb(255, 255, 255), // #ffffff
                MainNavigationForeground = Color.FromArgb(30, 37, 46), // #1e252e
                HeaderFontColor = Color.FromArgb(30, 37, 46), // #1e252e
                TodayHeaderFontColor = Color.FromArgb(30, 37, 46), // #1e252e
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(141, 150, 163), // #8d96a3
                SubheaderBackground = Color.FromArgb(255, 255, 255), // #ffffff
                Background = Color.FromArgb(255, 255, 255), // #ffffff
                WorkingHoursBackground = Color.FromArgb(255, 255, 255), // #ffffff
                NonWorkingHoursBackground = Color.FromArgb(247, 248, 250), // #f7f8fa
                AllDayFontColor = Color.FromArgb(30, 37, 46), // #1e252e
                HoursFontColor = Color.FromArgb(30, 37, 46), // #1e252e
                SelectedDayBackground = Color.FromArgb(214, 228, 255), // #d6e4ff
                GridStrongLine = Color.FromArgb(229, 232, 237), // #e5e8ed
                GridLightLine = Color.FromArgb(242, 244, 247), // #f2f4f7
                GridVeryLightLine = Color.FromArgb(229, 232, 237), // #e5e8ed
                GridDarkLine = Color.FromArgb(229, 232, 237), // #e5e8ed
                MonthViewTodayBorder = Color.FromArgb(37, 99, 235), // #2563eb
                MonthViewDayHeaderFontColor = Color.FromArgb(30, 37, 46), // #1e252e
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(30, 37, 46), // #1e252e
                MonthViewDayHeaderStart = Color.FromArgb(0, 255, 255, 255), // transparent
                MonthViewDayHeaderEnd = Color.FromArgb(0, 255, 255, 255), // transparent
                EvenMonthBackground = Color.FromArgb(255, 255, 255), // #ffffff
                HeaderBorder = Color.FromArgb(201, 207, 216), // #c9cfd8
                CurrentTimeLine = Color.FromArgb(213, 48, 62), // #d5303e
                SelectedEventBorder = Color.FromArgb(30, 37, 46), // #1e252e
                InvitationBorder = Color.FromArgb(226, 230, 236), // #e2e6ec
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255), // #ffffff
                HeaderTodayCircleColor = Color.FromArgb(37, 99, 235), // #2563eb
                TodayLinkColor = Color.FromArgb(29, 95, 216), // #1d5fd8
                MoreEventsLinkColor = Color.FromArgb(29, 95, 216), // #1d5fd8
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(237, 240, 244), // #edf0f4
                AllAttendeesFreebusyFontColor = Color.FromArgb(30, 37, 46), // #1e252e
            };
            // HoverBackground has alpha 32, which is about 12.5% of 255. Blended over the white
            // Background, 195, 215, 255 comes out near 247, 250, 255. For example, red is 255 −
            // 0.125 × (255 − 195) ≈ 247.5, leaving only a faint blue tint. Today inverts to white
            // text on the accent.
            DateTimePickerCalendarColors = new MonthCalendarColors.CustomMonthCalendarColors
            {
                Arrow = Color.FromArgb(70, 80, 95), // #46505f
                Background = Color.FromArgb(255, 255, 255), // #ffffff
                Foreground = Color.FromArgb(30, 37, 46), // #1e252e
                HeaderForeground = Color.FromArgb(30, 37, 46), // #1e252e
                HigherViewHeaderForeground = Color.FromArgb(29, 95, 216), // #1d5fd8
                HoverBackground = Color.FromArgb(32, 195, 215, 255), // #20c3d7ff
                InactiveForeground = Color.FromArgb(70, 80, 95), // #46505f
                SelectionBackground = Color.FromArgb(229, 232, 237), // #e5e8ed
                SelectionBorder = Color.FromArgb(229, 232, 237), // #e5e8ed
                SelectionForeground = Color.FromArgb(30, 37, 46), // #1e252e
                TodayBackground = Color.FromArgb(37, 99, 235), // #2563eb
                TodayForeground = Color.FromArgb(255, 255, 255), // #ffffff
                TodayLinkForeground = Color.FromArgb(29, 95, 216), // #1d5fd8
            };
            // Compared with DateTimePickerCalendarColors, only Background (247, 248, 250 instead
            // of white) and HeaderForeground (70, 80, 95 instead of 30, 37, 46) differ; the
            // alpha-32 hover and the accent today cell are unchanged.
            SidebarDateSelectorColors = new MonthCalendarColors.CustomMonthCalendarColors
            {
                Arrow = Color.FromArgb(70, 80, 95), // #46505f
                Background = Color.FromArgb(247, 248, 250), // #f7f8fa
                Foreground = Color.FromArgb(30, 37, 46), // #1e252e
                HeaderForeground = Color.FromArgb(70, 80, 95), // #46505f
                HigherViewHeaderForeground = Color.FromArgb(29, 95, 216), // #1d5fd8
                HoverBackground = Color.FromArgb(32, 195, 215, 255), // #20c3d7ff
                InactiveForeground = Color.FromArgb(70, 80, 95), // #46505f
                SelectionBackground = Color.FromArgb(229, 232, 237), // #e5e8ed
                SelectionBorder = Color.FromArgb(229, 232, 237), // #e5e8ed
                SelectionForeground = Color.FromArgb(30, 37, 46), // #1e252e
                TodayBackground = Color.FromArgb(37, 99, 235), // #2563eb
                TodayForeground = Color.FromArgb(255, 255, 255), // #ffffff
                TodayLinkForeground = Color.FromArgb(29, 95, 216), // #1d5fd8
            };

            // Calendar tasks
            CalendarTasksHeaderBackground = Color.FromArgb(247, 248, 250); // #f7f8fa
            // The dragged-task pointer uses the red 213, 48, 62 shared by the calendar's
            // current-time line.
            CalendarTasksDraggedTaskPointer = Color.FromArgb(213, 48, 62); // #d5303e
            DateSelectorForeground = Color.FromArgb(30, 37, 46); // #1e252e
            // The week-number delimiter uses DarkLine's 215, 219, 226. The week numbers themselves
            // (836) use the secondary grey 92, 102, 117.
            DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(215, 219, 226); // #d7dbe2
            DateSelectorWeekNumbers = Color.FromArgb(92, 102, 117); // #5c6675
            DateSelectorInactiveForeground = Color.FromArgb(70, 80, 95); // #46505f
            // The selection border and both selection background ends are all 229, 232, 237, the
            // same value as SelectionBackground and SelectionBorder in the month calendar sets, so
            // the border does not stand out from the fill.
            DateSelectorSelectionBorder = Color.FromArgb(229, 232, 237); // #e5e8ed
            DateSelectorSelectionBackgroundStart = Color.FromArgb(229, 232, 237); // #e5e8ed
            DateSelectorSelectionBackgroundEnd = Color.FromArgb(229, 232, 237); // #e5e8ed
            UseRoundedCornersForDateSelector = true;

            // Item cards
            BusinessCardsColors = new ItemCardsColors.CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(30, 37, 46), // #1e252e
                CardsBorder = Color.FromArgb(215, 219, 226), // #d7dbe2
                CardsSelectedBorder = Color.FromArgb(74, 128, 240), // #4a80f0
                CardsSelectedBackground = Color.FromArgb(214, 228, 255), // #d6e4ff
                CardsSelectedInactiveBackground = Color.FromArgb(234, 237, 242), // #eaedf2
                Background = Color.FromArgb(255, 255, 255), // #ffffff
                CardsBackground = Color.FromArgb(255, 255, 255), // #ffffff
                CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255), // transparent
            };
            // Attachment cards currently copy business cards exactly: 215, 219, 226 border, 74,
            // 128, 240 selected border and the grid selection tones. They are separate objects, so
            // each can change alone.
            AttachmentCardsColors = new ItemCardsColors.CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(30, 37, 46), // #1e252e
                CardsBorder = Color.FromArgb(215, 219, 226), // #d7dbe2
                CardsSelectedBorder = Color.FromArgb(74, 128, 240), // #4a80f0
                CardsSelectedBackground = Color.FromArgb(214, 228, 255), // #d6e4ff
                CardsSelectedInactiveBackground = Color.FromArgb(234, 237, 242), // #eaedf2
                Background = Color.FromArgb(255, 255, 255), // #ffffff
                CardsBackground = Color.FromArgb(255, 255, 255), // #ffffff
                CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255), // transparent
            };
            // These cards match the two blocks above except that CardsBorder has alpha 0, so
            // unselected cards get no visible outline from this value.
            CardsColors = new ItemCardsColors.CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(30, 37, 46), // #1e252e
                CardsBorder = Color.FromArgb(0, 255, 255, 255), // transparent
                CardsSelectedBorder = Color.FromArgb(74, 128, 240), // #4a80f0
                CardsSelectedBackground = Color.FromArgb(214, 228, 255), // #d6e4ff
                CardsSelectedInactiveBackground = Color.FromArgb(234, 237, 242), // #eaedf2
                Background = Color.FromArgb(255, 255, 255), // #ffffff
                CardsBackground = Color.FromArgb(255, 255, 255), // #ffffff
                CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255), // transparent
            };
            // Wizard cards also drop the border. Their Background is 234, 237, 242 and
            // CardsBackground has alpha 0, so the cards have no fill tone of their own.
            WizardCardsColors = new ItemCardsColors.CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(30, 37, 46), // #1e252e
                CardsBorder = Color.FromArgb(0, 255, 255, 255), // transparent
                CardsSelectedBorder = Color.FromArgb(74, 128, 240), // #4a80f0
                CardsSelectedBackground = Color.FromArgb(214, 228, 255), // #d6e4ff
                CardsSelectedInactiveBackground = Color.FromArgb(234, 237, 242), // #eaedf2
                Background = Color.FromArgb(234, 237, 242), // #eaedf2
                CardsBackground = Color.FromArgb(0, 255, 255, 255), // transparent
                CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255), // transparent
            };

            // Contacts selector colors
            ContactsSelectorItemBackground = Color.FromArgb(226, 230, 236); // #e2e6ec
            // Contact items sit on 226, 230, 236 with 110, 120, 135 text, while the selector's own
            // background (893) has alpha 0.
            ContactsSelectorItemForeground = Color.FromArgb(110, 120, 135); // #6e7887
            ContactsSelectorForeground = Color.FromArgb(110, 120, 135); // #6e7887
            ContactsSelectorBackground = Color.FromArgb(0, 255, 255, 255); // transparent

            // Progress bar colors
            ProgressBarInfiniteProgress = Color.FromArgb(37, 99, 235); // #2563eb
            // The indeterminate track 226, 230, 236 is one step darker than the determinate track
            // 234, 237, 242 at 899; both fills use the accent.
            ProgressBarInfiniteProgressBackground = Color.FromArgb(226, 230, 236); // #e2e6ec
            ProgressBarProgress = Color.FromArgb(37, 99, 235); // #2563eb
            ProgressBarBackground = Color.FromArgb(234, 237, 242); // #eaedf2

            // Spinning wheel colors
            SpinningWheelForeground = Color.FromArgb(37, 99, 235); // #2563eb

            // Scrollbar colors
            UseSystemScrollbar = false;
            // The thumb darkens on hover from 201, 207, 216 to 154, 163, 175.
            ScrollbarThumb = Color.FromArgb(201, 207, 216); // #c9cfd8
            ScrollbarThumbHover = Color.FromArgb(154, 163, 175); // #9aa3af

            // Slider colors
            SliderThumb = Color.FromArgb(30, 37, 46); // #1e252e
            // The slider track behind is 154, 163, 175, the filled part is the accent, and the
            // thumb is the main text colour 30, 37, 46.
            SliderBarBackground = Color.FromArgb(154, 163, 175); // #9aa3af
            SliderBar = Color.FromArgb(37, 99, 235); // #2563eb

            // Folder tab colors
            TabPageForeColor = Color.FromArgb(30, 37, 46); // #1e252e
            TabPageBackColor = Color.FromArgb(255, 255, 255); // #ffffff
            // Every back and border colour in the tab set has alpha 0, so tabs differ only by text
            // and underline: active and hover text use the accent, inactive text uses 30, 37, 46,
            // and the underline is the accent. SidebarTabColors at 929 repeats this block exactly
            // as a separate object.
            TabColors = new TabColors.CustomTabColors
            {
                TabForeColor = Color.FromArgb(37, 99, 235), // #2563eb
                TabBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                TabInactiveForeColor = Color.FromArgb(30, 37, 46), // #1e252e
                TabInactiveBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                TabHoverForeColor = Color.FromArgb(37, 99, 235), // #2563eb
                TabHoverBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                TabUnderlineColor = Color.FromArgb(37, 99, 235), // #2563eb
                TabBorderColor = Color.FromArgb(0, 255, 255, 255), // transparent
                TabSpace = 6,
            };
            SidebarTabColors = new TabColors.CustomTabColors
            {
                TabForeColor = Color.FromArgb(37, 99, 235), // #2563eb
                TabBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                TabInactiveForeColor = Color.FromArgb(30, 37, 46), // #1e252e
                TabInactiveBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                TabHoverForeColor = Color.FromArgb(37, 99, 235), // #2563eb
                TabHoverBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                TabUnderlineColor = Color.FromArgb(37, 99, 235), // #2563eb
                TabBorderColor = Color.FromArgb(0, 255, 255, 255), // transparent
                TabSpace = 6,
            };

            // TabPage wizard colors
            AccountWizardBoxHeaderCollapsed = Color.FromArgb(234, 237, 242); // #eaedf2
            // All five box colours are 234, 237, 242 in both the collapsed and expanded states, so
            // from these values the box looks the same either way. Only the icon colour 110, 120,
            // 135 stands apart.
            AccountWizardBoxHeaderExpanded = Color.FromArgb(234, 237, 242); // #eaedf2
            AccountWizardBoxBorderCollapsed = Color.FromArgb(234, 237, 242); // #eaedf2
            AccountWizardBoxBorderExpanded = Color.FromArgb(234, 237, 242); // #eaedf2
            AccountWizardBoxBackground = Color.FromArgb(234, 237, 242); // #eaedf2
            AccountWizardBoxHeaderIconColor = Color.FromArgb(110, 120, 135); // #6e7887
            AccountWizardBoxSpacing = 8;

            // Settings form colors
            PopupBackground = Color.FromArgb(223, 227, 234); // #dfe3ea
            PopupText = Color.FromArgb(30, 37, 46); // #1e252e
            // The shared corner radius is 8, the same number as the chat send button's radius.
            RoundedCornersRadius = 8;

            // The three button sets inside ToolStripColors use the nested-initializer pattern, so
            // their objects must already exist. The plain set rests on 227, 236, 255 with a 191,
            // 211, 245 border, then turns to white text on dark blues for hover (52, 99, 201),
            // checked (30, 82, 195) and pressed (29, 78, 216). The highlighted set starts on the
            // accent with white text and so inverts images even at rest. The underlined set keeps
            // dark text and alpha-0 fills in every state, with only the 74, 128, 240 underline
            // appearing on hover, checked and pressed.
            ToolStripColors = new ToolStripColors.CustomToolStripColors
            {
                ButtonColors =
                {
                    ButtonDropDownSplitLineColor = Color.FromArgb(191, 211, 245), // #bfd3f5
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255), // #ffffff
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255), // #ffffff
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(74, 128, 240), // #4a80f0
                    ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255), // transparent
                    ButtonInvertDropDownArrow = false,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = true,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = false,

                    ButtonBackColor = Color.FromArgb(227, 236, 255), // #e3ecff
                    ButtonTextColor = Color.FromArgb(30, 37, 46), // #1e252e
                    ButtonBorderColor = Color.FromArgb(191, 211, 245), // #bfd3f5

                    ButtonHoverBackColor = Color.FromArgb(52, 99, 201), // #3463c9
                    ButtonHoverTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                    ButtonBorderHoverColor = Color.FromArgb(29, 78, 216), // #1d4ed8

                    ButtonCheckedBackColor = Color.FromArgb(30, 82, 195), // #1e52c3
                    ButtonCheckedTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                    ButtonBorderCheckedColor = Color.FromArgb(29, 78, 216), // #1d4ed8

                    ButtonPressedBackColor = Color.FromArgb(29, 78, 216), // #1d4ed8
                    ButtonPressedTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                    ButtonBorderPressedColor = Color.FromArgb(74, 128, 240), // #4a80f0

                    ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                    ButtonDisabledTextColor = Color.FromArgb(154, 163, 175), // #9aa3af
                    ButtonBorderDisabledColor = Color.FromArgb(154, 163, 175), // #9aa3af

                    ButtonInvertImage = false,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = false
                },
                HighlightedButtonColors =
                {
                    ButtonDropDownSplitLineColor = Color.FromArgb(29, 78, 216), // #1d4ed8
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255), // #ffffff
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255), // #ffffff
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(29, 78, 216), // #1d4ed8
                    ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255), // transparent
                    ButtonInvertDropDownArrow = true,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = true,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = false,

                    ButtonBackColor = Color.FromArgb(37, 99, 235), // #2563eb
                    ButtonTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                    ButtonBorderColor = Color.FromArgb(0, 255, 255, 255), // transparent

                    ButtonHoverBackColor = Color.FromArgb(52, 99, 201), // #3463c9
                    ButtonHoverTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                    ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255), // transparent

                    ButtonCheckedBackColor = Color.FromArgb(30, 82, 195), // #1e52c3
                    ButtonCheckedTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                    ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255), // transparent

                    ButtonPressedBackColor = Color.FromArgb(29, 78, 216), // #1d4ed8
                    ButtonPressedTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                    ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255), // transparent

                    ButtonDisabledBackColor = Color.FromArgb(166, 189, 240), // #a6bdf0
                    ButtonDisabledTextColor = Color.FromArgb(154, 163, 175), // #9aa3af
                    ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255), // transparent

                    ButtonInvertImage = true,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = false
                },
                UnderlinedButtonColors =
                {
                    ButtonUnderline = Color.FromArgb(0, 255, 255, 255), // transparent
                    ButtonHoverUnderline = Color.FromArgb(74, 128, 240), // #4a80f0
                    ButtonCheckedUnderline = Color.FromArgb(74, 128, 240), // #4a80f0
                    ButtonPressedUnderline = Color.FromArgb(74, 128, 240), // #4a80f0

                    ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255), // transparent
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(0, 255, 255, 255), // transparent
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0, 255, 255, 255), // transparent
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 255, 255, 255), // transparent
                    ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255), // transparent
                    ButtonInvertDropDownArrow = false,
                    ButtonCheckedInvertDropDownArrow = false,
                    ButtonPressedInvertDropDownArrow = false,
                    ButtonHoverInvertDropDownArrow = false,
                    ButtonDisabledInvertDropDownArrow = false,

                    ButtonBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                    ButtonTextColor = Color.FromArgb(30, 37, 46), // #1e252e
                    ButtonBorderColor = Color.FromArgb(0, 255, 255, 255), // transparent

                    ButtonHoverBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                    ButtonHoverTextColor = Color.FromArgb(30, 37, 46), // #1e252e
                    ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255), // transparent

                    ButtonCheckedBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                    ButtonCheckedTextColor = Color.FromArgb(30, 37, 46), // #1e252e
                    ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255), // transparent

                    ButtonPressedBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                    ButtonPressedTextColor = Color.FromArgb(30, 37, 46), // #1e252e
                    ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255), // transparent

                    ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                    ButtonDisabledTextColor = Color.FromArgb(154, 163, 175), // #9aa3af
                    ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255), // transparent

                    ButtonInvertImage = false,
                    ButtonCheckedInvertImage = false,
                    ButtonPressedInvertImage = false,
                    ButtonHoverInvertImage = false,
                    ButtonDisabledInvertImage = false
                },

                SeparatorColor = Color.FromArgb(215, 219, 226), // #d7dbe2
            };
            // This set keeps the UnderlinedButtonColors underline values but, unlike them, fills
            // hover with 52, 99, 201 and checked with 30, 82, 195, both with white text, and
            // inverts images and drop-down arrows in those two states. Pressed uses 226, 230, 236
            // with 74, 128, 240 text, and no inversion.
            SidebarSelectorButtonColors = new ToolStripColors.CustomUnderlinedButtonColors
            {
                ButtonUnderline = Color.FromArgb(0, 255, 255, 255), // transparent
                ButtonHoverUnderline = Color.FromArgb(74, 128, 240), // #4a80f0
                ButtonCheckedUnderline = Color.FromArgb(74, 128, 240), // #4a80f0
                ButtonPressedUnderline = Color.FromArgb(74, 128, 240), // #4a80f0

                ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255), // transparent
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(0, 255, 255, 255), // transparent
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0, 255, 255, 255), // transparent
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 255, 255, 255), // transparent
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255), // transparent
                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                ButtonTextColor = Color.FromArgb(30, 37, 46), // #1e252e
                ButtonBorderColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonHoverBackColor = Color.FromArgb(52, 99, 201), // #3463c9
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonCheckedBackColor = Color.FromArgb(30, 82, 195), // #1e52c3
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonPressedBackColor = Color.FromArgb(226, 230, 236), // #e2e6ec
                ButtonPressedTextColor = Color.FromArgb(74, 128, 240), // #4a80f0
                ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                ButtonDisabledTextColor = Color.FromArgb(154, 163, 175), // #9aa3af
                ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false,
            };
            // General buttons rest on 223, 227, 234 with a 201, 207, 216 border and dark text.
            // Hover and checked use the same dark blues and white text as the caption set at 285.
            // Pressed stays light, at 221, 225, 232, with dark text, so its invert flags remain
            // false. Disabled buttons keep a visible 242, 244, 247 fill, whereas caption buttons
            // go fully transparent.
            ButtonColors = new ToolStripColors.CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255), // transparent
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(194, 200, 210), // #c2c8d2
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255), // transparent
                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(223, 227, 234), // #dfe3ea
                ButtonTextColor = Color.FromArgb(30, 37, 46), // #1e252e
                ButtonBorderColor = Color.FromArgb(201, 207, 216), // #c9cfd8

                ButtonHoverBackColor = Color.FromArgb(52, 99, 201), // #3463c9
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonCheckedBackColor = Color.FromArgb(30, 82, 195), // #1e52c3
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonPressedBackColor = Color.FromArgb(221, 225, 232), // #dde1e8
                ButtonPressedTextColor = Color.FromArgb(30, 37, 46), // #1e252e
                ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonDisabledBackColor = Color.FromArgb(242, 244, 247), // #f2f4f7
                ButtonDisabledTextColor = Color.FromArgb(154, 163, 175), // #9aa3af
                ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // This block equals ToolStripColors.HighlightedButtonColors value for value, but it is
            // a separate object, so a change to one is not reflected in the other. Disabled falls
            // to 166, 189, 240 behind 154, 163, 175 text.
            HighlightedButtonColors = new ToolStripColors.CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(29, 78, 216), // #1d4ed8
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(29, 78, 216), // #1d4ed8
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255), // transparent
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(37, 99, 235), // #2563eb
                ButtonTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonBorderColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonHoverBackColor = Color.FromArgb(52, 99, 201), // #3463c9
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonCheckedBackColor = Color.FromArgb(30, 82, 195), // #1e52c3
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonPressedBackColor = Color.FromArgb(29, 78, 216), // #1d4ed8
                ButtonPressedTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonDisabledBackColor = Color.FromArgb(166, 189, 240), // #a6bdf0
                ButtonDisabledTextColor = Color.FromArgb(154, 163, 175), // #9aa3af
                ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // The option selector uses the smaller CustomButtonBaseColors type, so it sets no
            // split lines or arrow flags. It rests with an alpha-0 fill and the 201, 207, 216
            // border. The border switches to 74, 128, 240 for hover, checked and pressed, and each
            // of those states has white text with image inversion on.
            OptionSelectorButtonColors = new CustomButtonBaseColors
            {
                ButtonBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                ButtonTextColor = Color.FromArgb(30, 37, 46), // #1e252e
                ButtonBorderColor = Color.FromArgb(201, 207, 216), // #c9cfd8

                ButtonHoverBackColor = Color.FromArgb(52, 99, 201), // #3463c9
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonBorderHoverColor = Color.FromArgb(74, 128, 240), // #4a80f0

                ButtonCheckedBackColor = Color.FromArgb(30, 82, 195), // #1e52c3
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonBorderCheckedColor = Color.FromArgb(74, 128, 240), // #4a80f0

                ButtonPressedBackColor = Color.FromArgb(37, 99, 235), // #2563eb
                ButtonPressedTextColor = Color.FromArgb(255, 255, 255), // #ffffff
                ButtonBorderPressedColor = Color.FromArgb(74, 128, 240), // #4a80f0

                ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255), // transparent
                ButtonDisabledTextColor = Color.FromArgb(154, 163, 175), // #9aa3af
                ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255), // transparent

                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false,
            };
            // Menu items use the grid selection blue 214, 228, 255 for both the selected and
            // pressed states, with dark text in every state, which is why every invert flag here
            // is false. Checked items use the neutral grey 235, 235, 235. This object is also the
            // one handed to the renderer at 1342.
            MenuColors = new MenuColors
            {
                MenuBackColor = Color.FromArgb(255, 255, 255), // #ffffff
                MenuBorder = Color.FromArgb(229, 232, 237), // #e5e8ed
                MenuItemBorder = Color.FromArgb(0, 255, 255, 255), // transparent

                MenuItemPressedBackColor = Color.FromArgb(214, 228, 255), // #d6e4ff
                MenuItemSelectedBackColor = Color.FromArgb(214, 228, 255), // #d6e4ff

                MenuItemTextColor = Color.FromArgb(30, 37, 46), // #1e252e
                MenuItemDisabledTextColor = Color.FromArgb(154, 163, 175), // #9aa3af
                MenuItemPressedTextColor = Color.FromArgb(30, 37, 46), // #1e252e
                MenuItemSelectedTextColor = Color.FromArgb(30, 37, 46), // #1e252e

                MenuItemCheckedBackColor = Color.FromArgb(235, 235, 235), // #ebebeb

                MenuItemCheckedInvertImage = false,
                MenuItemInvertImage = false,
                MenuItemPressedInvertImage = false,
                MenuItemSelectedInvertImage = false,

                MenuItemInvertExpandArrow = false,
                MenuItemPressedInvertExpandArrow = false,
                MenuItemSelectedInvertExpandArrow = false,

                SeparatorColor = Color.FromArgb(229, 232, 237), // #e5e8ed
                RoundedCorners = Controls.RoundedCorners.Default,
            };

            // The highlight 243, 233, 184 is the same as SelectedItemHighlightColor in all three
            // grid colour blocks.
            HighlightColor = Color.FromArgb(243, 233, 184); // #f3e9b8

            // Chat form colors
            ChatMentionForeColor = Color.FromArgb(29, 95, 216); // #1d5fd8
            ChatMentionBackColor = Color.FromArgb(227, 236, 255); // #e3ecff
            ChatMentionMeForeColor = Color.FromArgb(138, 109, 21); // #8a6d15
            ChatMentionMeBackColor = Color.FromArgb(247, 235, 200); // #f7ebc8
            // Other people's reactions use 51, 60, 73 on 223, 227, 234; the user's own reactions
            // use the link blue pair.
            ChatReactionForeColor = Color.FromArgb(51, 60, 73); // #333c49
            ChatReactionBackColor = Color.FromArgb(223, 227, 234); // #dfe3ea
            ChatReactionMeForeColor = Color.FromArgb(29, 95, 216); // #1d5fd8
            ChatReactionMeBackColor = Color.FromArgb(227, 236, 255); // #e3ecff
            ChatThreadReplyForeColor = Color.FromArgb(29, 95, 216); // #1d5fd8
            ChatAddMemberIconColor = Color.FromArgb(74, 128, 240); // #4a80f0
            // The new-message separator uses the same red 213, 48, 62 as the calendar's
            // current-time line and the recent counts.
            ChatNewMessageSeparatorColor = Color.FromArgb(213, 48, 62); // #d5303e
            ChatSelectedMessageBackColor = Color.FromArgb(234, 237, 242); // #eaedf2
            ChatSelectedMessageForeColor = Color.FromArgb(30, 37, 46); // #1e252e
            ChatStarredMessageBackColor = Color.FromArgb(255, 246, 217); // #fff6d9
            // The date separator line and its background (1292) are both 234, 237, 242, with 80,
            // 90, 105 text.
            ChatDateSeparatorLine = Color.FromArgb(234, 237, 242); // #eaedf2
            ChatMessageMenuTooltipBackColor = Color.FromArgb(237, 240, 244); // #edf0f4
            ChatMessageMenuTooltipForeColor = Color.FromArgb(30, 37, 46); // #1e252e
            ChatMessageMenuItemHoverBackColor = Color.FromArgb(242, 244, 247); // #f2f4f7
            // The send button radius is 8, and the thread box radius at 1287 is twice that, 16.
            ChatMessageSendButtonCornerRadius = 8;
            ChatThreadBoxBackColor = Color.FromArgb(255, 255, 255); // #ffffff
            ChatThreadBoxCornerRadius = 16;
            ChatThreadBoxBorderColor = Color.FromArgb(229, 232, 237); // #e5e8ed
            ChatMessageMenuBorderColor = Color.FromArgb(229, 232, 237); // #e5e8ed
            // The message menu uses 242, 244, 247 with a 229, 232, 237 border. Item hover (1284)
            // uses the same 242, 244, 247, so hovered items match the menu background.
            ChatMessageMenuBackground = Color.FromArgb(242, 244, 247); // #f2f4f7
            ChatMessageMenuForeground = Color.FromArgb(80, 90, 105); // #505a69
            ChatDateSeparatorBackground = Color.FromArgb(234, 237, 242); // #eaedf2
            ChatDateSeparatorForeground = Color.FromArgb(80, 90, 105); // #505a69

            // Conversation summary colors
            ConversationSummaryBorderColor = Color.FromArgb(194, 198, 206); // #c2c6ce
            // The summary subject is pure black (0, 0, 0), darker than the 30, 37, 46 used for
            // other headings. The error text is the muted 141, 146, 164.
            ConversationSummarySubjectColor = Color.FromArgb(0, 0, 0); // #000000
            ConversationSummaryErrorColor = Color.FromArgb(141, 146, 164); // #8d92a4
            // Split lines here are Color.Empty, a different value from the alpha-0 white used
            // elsewhere, so code comparing against either one will not treat them alike. The
            // border 194, 198, 206 is #c2c6ce, matching ConversationSummaryBorderColor. The hover,
            // checked and pressed text colours have alpha 128, about 50%: over white, 18, 19, 22
            // blends to roughly 136, 137, 138, close to the opaque disabled text 130, 131, 134.
            SummarizeButtonColors = new CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.Empty,
                ButtonDropDownSplitLineHoverColor = Color.Empty,
                ButtonDropDownSplitLineCheckedColor = Color.Empty,
                ButtonDropDownSplitLinePressedColor = Color.Empty,
                ButtonDropDownSplitLineDisabledColor = Color.Empty,
                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = false,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = false,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonTextColor = Color.FromArgb(18, 19, 22),
                ButtonBorderColor = Color.FromArgb(194, 198, 206),

                ButtonHoverBackColor = Color.FromArgb(235, 235, 235),
                ButtonHoverTextColor = Color.FromArgb(128, 18, 19, 22),
                ButtonBorderHoverColor = Color.FromArgb(194, 198, 206),

                ButtonCheckedBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonCheckedTextColor = Color.FromArgb(128, 18, 19, 22),
                ButtonBorderCheckedColor = Color.FromArgb(194, 198, 206),

                ButtonPressedBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonPressedTextColor = Color.FromArgb(128, 18, 19, 22),
                ButtonBorderPressedColor = Color.FromArgb(194, 198, 206),

                ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDisabledTextColor = Color.FromArgb(130, 131, 134), // #828386
                ButtonBorderDisabledColor = Color.FromArgb(128, 194, 198, 206),

                ButtonInvertImage = false,
                ButtonCheckedInvertImage = false,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = false,
                ButtonDisabledInvertImage = false,
            };
            // The suggestion background is white.
            AIChatSuggestionBackground = Color.FromArgb(255, 255, 255); // #ffffff
            // This reads the plain tool-strip button hover fill, 52, 99, 201, so it must stay
            // below the ToolStripColors assignment. Color is a struct, so the value is copied at
            // this point; changing the tool-strip colour later does not update this property.
            AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // The call receives the default theme instance and stays after every assignment, so
            // whatever it reads from this object sees the Porcelain values. New theme properties
            // should be set above this line.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);
            // The renderer is built from the MenuColors object assigned at 1235, so it must come
            // after that assignment. It is the last step of the constructor.
            renderer = new ThemeToolStripRenderer(MenuColors);
        }
    }
}
