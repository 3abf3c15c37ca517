/*
 * Builds a complete dark color theme by assigning, inside one constructor, a long run of colors,
 * flags and sizes on the inherited StandardSerializableColorTheme. Plain colors use the
 * three-argument Color.FromArgb, which is fully opaque. The four-argument form with alpha 0, as in
 * (0, 255, 255, 255), gives a fully transparent color; it appears wherever a fill, border or
 * outline should not show. Each grouped palette (grids, trees, calendars, cards, tabs, buttons,
 * menus) gets its own new object, so areas with identical values still never share an instance. A
 * few late steps read earlier results and must stay in order: toggle colors after the check box
 * states, the AI chat hover color after the tool strip buttons, the renderer after MenuColors, and
 * CheckAllColorsAssigned after everything else.
 */
using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.TreeViewColors;
using RenriVel.Common.UI.Themes.ContextualRepliesColors;
using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Adds no fields or methods of its own: the whole theme is expressed as property assignments
    /// on the inherited base in the constructor, so every visible value of this class comes from
    /// that one sequence.
    /// </summary>
    public class GraphiteColorTheme : StandardSerializableColorTheme
    {
        /// <summary>
        /// Assigns values in a fixed order. Most lines write a single property and could move
        /// freely, but some steps read what earlier ones wrote: ToggleColors reads CheckBoxColors,
        /// AIChatSuggestionHoverBackground reads ToolStripColors, and the renderer is built from
        /// MenuColors. CheckAllColorsAssigned sits at the very end so it sees the finished theme,
        /// and each of these steps must stay below the values it depends on.
        /// </summary>
        public GraphiteColorTheme()
        {
            // Plain string identifying the theme; any code that reads Name receives exactly this
            // spelling, so renaming it changes what that code sees.
            Name = "Graphite";
            // Credit text stored in the inherited Author property; nothing later in this
            // constructor reads it back.
            Author = "Alex Morgan";

            // Flags the palette as dark. The values below fit that: most backgrounds fall between
            // 17 and 53 per channel, while primary text uses 242, 244, 248.
            IsDarkTheme = true;

            // Header palette for the general data grid. Start, middle and end hold the same value
            // in each state, so any blend across them is one flat color: 32, 34, 38 at rest, 23,
            // 24, 26 when hovered and 17, 18, 20 when pressed. Each state is therefore one step
            // darker than the one before. Sort and select header text uses the lighter 111, 199,
            // 214 and turns darker on hover.
            DataGridHeaderColors = new CustomDataGridHeaderColors
            {
                GridHeaderBorder = Color.FromArgb(23, 24, 26),
                GridHeaderStart = Color.FromArgb(32, 34, 38),
                GridHeaderMiddle = Color.FromArgb(32, 34, 38),
                GridHeaderEnd = Color.FromArgb(32, 34, 38),
                GridHeaderHoveredStart = Color.FromArgb(23, 24, 26),
                GridHeaderHoveredMiddle = Color.FromArgb(23, 24, 26),
                GridHeaderHoveredEnd = Color.FromArgb(23, 24, 26),
                GridHeaderPressedStart = Color.FromArgb(17, 18, 20),
                GridHeaderPressedMiddle = Color.FromArgb(17, 18, 20),
                GridHeaderPressedEnd = Color.FromArgb(17, 18, 20),
                GridHeaderFontColor = Color.FromArgb(154, 160, 168),
                GridMultilineHeaderSortFontColor = Color.FromArgb(111, 199, 214),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(43, 163, 180),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(111, 199, 214),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(33, 128, 144)
            };

            // Row palette for the general data grid. Selected, focused and selected-subitem
            // backgrounds all use 33, 128, 144, while the inactive variants drop to the neutral
            // 46, 48, 53. A selection therefore keeps its shape but loses that color in the
            // inactive state. Odd rows use 37, 39, 43 against the 23, 24, 26 background, giving a
            // 14-point stripe per channel. SelectedItemHighlightColor 92, 77, 30 matches
            // HighlightColor set further down.
            DataGridColors = new CustomDataGridColors()
            {
                GroupsBackgroundStart = Color.FromArgb(23, 24, 26),
                GroupsBackgroundEnd = Color.FromArgb(23, 24, 26),
                GroupsForeground = Color.FromArgb(154, 160, 168),
                GroupsBorder = Color.FromArgb(48, 50, 55),
                GroupsItemsCount = Color.FromArgb(127, 132, 140),
                GroupsSelectedBackgroundStart = Color.FromArgb(33, 128, 144),
                GroupsSelectedBackgroundEnd = Color.FromArgb(33, 128, 144),
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),
                GroupsFocusedBackgroundStart = Color.FromArgb(33, 128, 144),
                GroupsFocusedBackgroundEnd = Color.FromArgb(33, 128, 144),
                Background = Color.FromArgb(23, 24, 26),
                FontColor = Color.FromArgb(242, 244, 248),
                OddItemBackground = Color.FromArgb(37, 39, 43),
                SubItemsBackgroundStart = Color.FromArgb(39, 41, 46),
                SubItemsBackgroundEnd = Color.FromArgb(39, 41, 46),
                SubItemsSelectedBackgroundStart = Color.FromArgb(33, 128, 144),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(33, 128, 144),
                SubItemsBackgroundInactiveStart = Color.FromArgb(46, 48, 53),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(46, 48, 53),
                SubItemsFocusedBackgroundStart = Color.FromArgb(33, 128, 144),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(33, 128, 144),
                SelectedItemBackgroundStart = Color.FromArgb(33, 128, 144),
                SelectedItemBackgroundEnd = Color.FromArgb(33, 128, 144),
                SelectedItemBackgroundInactiveStart = Color.FromArgb(46, 48, 53),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(46, 48, 53),
                FocusedItemBackgroundStart = Color.FromArgb(33, 128, 144),
                FocusedItemBackgroundEnd = Color.FromArgb(33, 128, 144),
                SelectedItemBorder = Color.FromArgb(32, 34, 38),
                DisabledItemBorder = Color.FromArgb(32, 34, 38),
                SelectedItemFontColor = Color.FromArgb(242, 244, 248),
                GridColor = Color.FromArgb(32, 34, 38),
                AddItemLineColor = Color.FromArgb(33, 128, 144),
                AddItemLineForeColor = Color.FromArgb(154, 160, 168),

                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
                FolderNameRSVPBorderColor = Color.FromArgb(61, 64, 70)
            };

            // Header palette for the main form's grid. It matches DataGridHeaderColors value for
            // value, but it is a separate object, so a later edit to either one leaves the other
            // as it is.
            MainFormDataGridHeaderColors = new CustomDataGridHeaderColors
            {
                GridHeaderBorder = Color.FromArgb(23, 24, 26),
                GridHeaderStart = Color.FromArgb(32, 34, 38),
                GridHeaderMiddle = Color.FromArgb(32, 34, 38),
                GridHeaderEnd = Color.FromArgb(32, 34, 38),
                GridHeaderHoveredStart = Color.FromArgb(23, 24, 26),
                GridHeaderHoveredMiddle = Color.FromArgb(23, 24, 26),
                GridHeaderHoveredEnd = Color.FromArgb(23, 24, 26),
                GridHeaderPressedStart = Color.FromArgb(17, 18, 20),
                GridHeaderPressedMiddle = Color.FromArgb(17, 18, 20),
                GridHeaderPressedEnd = Color.FromArgb(17, 18, 20),
                GridHeaderFontColor = Color.FromArgb(154, 160, 168),
                GridMultilineHeaderSortFontColor = Color.FromArgb(111, 199, 214),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(43, 163, 180),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(111, 199, 214),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(33, 128, 144)
            };

            // Main form grid rows, which differ from DataGridColors in a few places. Group text is
            // brighter (180, 186, 194 instead of 154, 160, 168). The background is 27, 28, 31 with
            // odd rows at 31, 32, 35, so the stripe is only 4 points per channel. The selected
            // item border takes the selection fill 33, 128, 144, which makes it invisible against
            // the fill. Grid lines are 17, 18, 20. FolderNameRSVPBorderColor has alpha 0, so that
            // border does not show.
            MainFormDataGridColors = new CustomDataGridColors()
            {
                GroupsBackgroundStart = Color.FromArgb(23, 24, 26),
                GroupsBackgroundEnd = Color.FromArgb(23, 24, 26),
                GroupsForeground = Color.FromArgb(180, 186, 194),
                GroupsBorder = Color.FromArgb(48, 50, 55),
                GroupsItemsCount = Color.FromArgb(127, 132, 140),
                GroupsSelectedBackgroundStart = Color.FromArgb(33, 128, 144),
                GroupsSelectedBackgroundEnd = Color.FromArgb(33, 128, 144),
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),
                GroupsFocusedBackgroundStart = Color.FromArgb(33, 128, 144),
                GroupsFocusedBackgroundEnd = Color.FromArgb(33, 128, 144),
                Background = Color.FromArgb(27, 28, 31),
                FontColor = Color.FromArgb(242, 244, 248),
                OddItemBackground = Color.FromArgb(31, 32, 35),
                SubItemsBackgroundStart = Color.FromArgb(39, 41, 46),
                SubItemsBackgroundEnd = Color.FromArgb(39, 41, 46),
                SubItemsSelectedBackgroundStart = Color.FromArgb(33, 128, 144),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(33, 128, 144),
                SubItemsBackgroundInactiveStart = Color.FromArgb(46, 48, 53),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(46, 48, 53),
                SubItemsFocusedBackgroundStart = Color.FromArgb(33, 128, 144),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(33, 128, 144),
                SelectedItemBackgroundStart = Color.FromArgb(33, 128, 144),
                SelectedItemBackgroundEnd = Color.FromArgb(33, 128, 144),
                SelectedItemBackgroundInactiveStart = Color.FromArgb(46, 48, 53),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(46, 48, 53),
                FocusedItemBackgroundStart = Color.FromArgb(33, 128, 144),
                FocusedItemBackgroundEnd = Color.FromArgb(33, 128, 144),
                SelectedItemBorder = Color.FromArgb(33, 128, 144),
                DisabledItemBorder = Color.FromArgb(32, 34, 38),
                SelectedItemFontColor = Color.FromArgb(242, 244, 248),
                GridColor = Color.FromArgb(17, 18, 20),
                AddItemLineColor = Color.FromArgb(33, 128, 144),
                AddItemLineForeColor = Color.FromArgb(154, 160, 168),

                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
                FolderNameRSVPBorderColor = Color.FromArgb(0, 255, 255, 255)
            };

            // Sidebar grid rows. Group rows and the grid background both use 32, 34, 38, so group
            // rows get no fill contrast against the rest of the grid. All remaining values repeat
            // those in DataGridColors.
            SidebarDataGridColors = new CustomDataGridColors()
            {
                GroupsBackgroundStart = Color.FromArgb(32, 34, 38),
                GroupsBackgroundEnd = Color.FromArgb(32, 34, 38),
                GroupsForeground = Color.FromArgb(154, 160, 168),
                GroupsBorder = Color.FromArgb(48, 50, 55),
                GroupsItemsCount = Color.FromArgb(127, 132, 140),
                GroupsSelectedBackgroundStart = Color.FromArgb(33, 128, 144),
                GroupsSelectedBackgroundEnd = Color.FromArgb(33, 128, 144),
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),
                GroupsFocusedBackgroundStart = Color.FromArgb(33, 128, 144),
                GroupsFocusedBackgroundEnd = Color.FromArgb(33, 128, 144),
                Background = Color.FromArgb(32, 34, 38),
                FontColor = Color.FromArgb(242, 244, 248),
                OddItemBackground = Color.FromArgb(37, 39, 43),
                SubItemsBackgroundStart = Color.FromArgb(39, 41, 46),
                SubItemsBackgroundEnd = Color.FromArgb(39, 41, 46),
                SubItemsSelectedBackgroundStart = Color.FromArgb(33, 128, 144),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(33, 128, 144),
                SubItemsBackgroundInactiveStart = Color.FromArgb(46, 48, 53),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(46, 48, 53),
                SubItemsFocusedBackgroundStart = Color.FromArgb(33, 128, 144),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(33, 128, 144),
                SelectedItemBackgroundStart = Color.FromArgb(33, 128, 144),
                SelectedItemBackgroundEnd = Color.FromArgb(33, 128, 144),
                SelectedItemBackgroundInactiveStart = Color.FromArgb(46, 48, 53),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(46, 48, 53),
                FocusedItemBackgroundStart = Color.FromArgb(33, 128, 144),
                FocusedItemBackgroundEnd = Color.FromArgb(33, 128, 144),
                SelectedItemBorder = Color.FromArgb(32, 34, 38),
                DisabledItemBorder = Color.FromArgb(32, 34, 38),
                SelectedItemFontColor = Color.FromArgb(242, 244, 248),
                GridColor = Color.FromArgb(32, 34, 38),
                AddItemLineColor = Color.FromArgb(33, 128, 144),
                AddItemLineForeColor = Color.FromArgb(154, 160, 168),

                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
                FolderNameRSVPBorderColor = Color.FromArgb(61, 64, 70)
            };

            // Tint for the empty-list image. Its channels are equal at 90 each, unlike the
            // slightly cool greys used for the rest of the theme.
            NoItemsImageTintColor = Color.FromArgb(90, 90, 90);
            // Snooze text reuses the selection color 33, 128, 144 that appears throughout this
            // theme.
            MainFormGridSnoozeFontColor = Color.FromArgb(33, 128, 144);
            // Count badge background 39, 41, 46, the same value the grids use for subitem
            // backgrounds.
            MainFormGridConversationCountBackground = Color.FromArgb(39, 41, 46);
            MainFormGridConversationCountForeground = Color.FromArgb(242, 244, 248);
            // Image tints for grid rows and the grid header: rows get the lighter 199, 205, 212
            // and the header gets the dimmer 139, 144, 152.
            MainFormGridImageTintColor = Color.FromArgb(199, 205, 212);
            MainFormGridHeaderImageTintColor = Color.FromArgb(139, 144, 152);

            // Equal to MainFormDataGridColors.Background (27, 28, 31), so folder headers carry no
            // fill contrast against the main grid.
            MainFormGridFolderHeader = Color.FromArgb(27, 28, 31);

            // Minimized and maximized sidebar backgrounds are all 23, 24, 26, so switching between
            // the two sizes does not change the fill. Start equal to end also leaves no visible
            // blend.
            SidebarMinimizedBackgroundStart = Color.FromArgb(23, 24, 26);
            SidebarMinimizedBackgroundEnd = Color.FromArgb(23, 24, 26);
            SidebarMaximizedBackgroundStart = Color.FromArgb(23, 24, 26);
            SidebarMaximizedBackgroundEnd = Color.FromArgb(23, 24, 26);

            // The lighter accent 43, 163, 180 is also used for focused input borders and the hover
            // underlines of tool strip buttons.
            SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(43, 163, 180);

            SidebarContactDetailsCaptionForeground = Color.FromArgb(242, 244, 248);

            // Icon color is identical with and without the pointer over it (242, 244, 248), so
            // hovering shows no color change here.
            SidebarBoxSettingsIconOverColor = Color.FromArgb(242, 244, 248);
            SidebarBoxSettingsIconColor = Color.FromArgb(242, 244, 248);
            // Set to 0, the same value as ItemHeaderFontSizeFactor further down.
            SidebarBoxHeaderFontSizeFactor = 0;
            SidebarBoxHeaderFontColor = Color.FromArgb(242, 244, 248);
            SidebarBoxSubtitleFontColor = Color.FromArgb(127, 132, 140);
            // Expanded sidebar box header uses the same start and end (32, 34, 38), which gives a
            // flat header.
            SidebarBoxExpandedHeaderStart = Color.FromArgb(32, 34, 38);
            SidebarBoxExpandedHeaderEnd = Color.FromArgb(32, 34, 38);

            SidebarGridFirstLineColor = Color.FromArgb(242, 244, 248);
            SidebarGridSecondLineColor = Color.FromArgb(167, 173, 181);
            SidebarGridTimeColor = Color.FromArgb(154, 160, 168);
            // Popup form fill is flat (start equals end), with a 48, 50, 55 border that is only
            // slightly lighter than the fill.
            PopupFormBackgroundStart = Color.FromArgb(32, 34, 38);
            PopupFormBackgroundEnd = Color.FromArgb(32, 34, 38);
            PopupFormBorder = Color.FromArgb(48, 50, 55);
            PopupFormForeground = Color.FromArgb(242, 244, 248);

            // Border drawn around an active search box; uses the shared selection color 33, 128,
            // 144.
            SearchBoxActiveBorderColor = Color.FromArgb(33, 128, 144);

            // The three lines of a message row fade in brightness: 242, then 167, then 139 on the
            // red channel. The time sits between the last two at 154, 160, 168.
            MessagesMultilineFirstLineColor = Color.FromArgb(242, 244, 248);
            MessagesMultilineSecondLineColor = Color.FromArgb(167, 173, 181);
            MessagesMultilineThirdLineColor = Color.FromArgb(139, 144, 152);
            MessagesMultilineTimeColor = Color.FromArgb(154, 160, 168);
            // Unread marker reuses the selection color 33, 128, 144.
            MessagesUnreadMarkerColor = Color.FromArgb(33, 128, 144);
            // Alpha 0, so the unread hover flag is transparent in this theme.
            MessagesHoverFlagUnreadColor = Color.FromArgb(0, 255, 255, 255);
            // Unread row background 22, 39, 43 is flat because start equals end.
            // MessagesUnreadForeground below has alpha 0, so it does not show.
            MessagesUnreadBackgroundStart = Color.FromArgb(22, 39, 43);
            MessagesUnreadBackgroundEnd = Color.FromArgb(22, 39, 43);
            MessagesUnreadForeground = Color.FromArgb(0, 255, 255, 255);
            // False here even though the unread colors above are filled in; those values stay on
            // the theme for any code that reads them.
            UseMessagesUnreadColorsByDefault = false;

            // Mail reading view: the subject uses 242, 244, 248 and the body 223, 227, 233, both
            // over a 32, 34, 38 background.
            MailSubject = Color.FromArgb(242, 244, 248);
            MessagePanelBackground = Color.FromArgb(32, 34, 38);
            MailBackground = Color.FromArgb(32, 34, 38);
            MailForeground = Color.FromArgb(223, 227, 233);
            // Links use 111, 199, 214 and visited links 159, 184, 217, so the two kinds stay
            // distinguishable.
            MailLink = Color.FromArgb(111, 199, 214);
            MailLinkVisited = Color.FromArgb(159, 184, 217);
            // Anti-phishing bar shares the 32, 34, 38 mail background, so the bar has no fill
            // contrast with the message.
            AntiphishingBarBackground = Color.FromArgb(32, 34, 38);

            // Qualified in full because, inside this class, the bare name ContextualRepliesColors
            // resolves to the inherited property rather than to the imported type. The nested
            // forms such as ButtonColors = { Normal = { ... } } carry no new, so C# sets
            // properties on the objects those getters already return. Those objects must exist
            // after construction, or assignment throws NullReferenceException. Both a light set
            // (white backgrounds) and a dark set (35, 37, 35) are filled in here.
            ContextualRepliesColors = new RenriVel.Common.UI.Themes.ContextualRepliesColors.ContextualRepliesColors
            {
                ButtonColors =
                {
                    Normal =
                    {
                        Background = Color.FromArgb(255, 255, 255),
                        Foreground = Color.FromArgb(18, 19, 22),
                        Border = Color.FromArgb(200, 200, 200)
                    },
                    Hover =
                    {
                        Background = Color.FromArgb(240, 240, 240),
                        Foreground = Color.FromArgb(18, 19, 22),
                        Border = Color.FromArgb(173, 173, 173)
                    }
                },
                DarkButtonColors =
                {
                    Normal =
                    {
                        Background = Color.FromArgb(35, 37, 35),
                        Foreground = Color.FromArgb(210, 210, 210),
                        Border = Color.FromArgb(200, 200, 200)
                    },
                    Hover =
                    {
                        Background = Color.FromArgb(82, 82, 82),
                        Foreground = Color.FromArgb(227, 227, 227),
                        Border = Color.FromArgb(227, 227, 227)
                    }
                },
                RoundedCorners = true
            };

            // Mail header block sits one step lighter than the mail body: 39, 41, 46 against 32,
            // 34, 38.
            MailHeaderBackground = Color.FromArgb(39, 41, 46);
            MailHeaderLink = Color.FromArgb(111, 199, 214);
            MailHeaderForeground = Color.FromArgb(154, 160, 168);
            MailHeaderConversationLine = Color.FromArgb(61, 64, 70);
            MailHeaderConversationCountForeground = Color.FromArgb(167, 173, 181);
            MailHeaderConversationCountBackground = Color.FromArgb(46, 48, 53);
            // On hover, the count badge's background moves from 46, 48, 53 to 53, 56, 61, while
            // its text stays at 167, 173, 181, so the change shows only in the fill.
            MailHeaderConversationCountForegroundHover = Color.FromArgb(167, 173, 181);
            MailHeaderConversationCountBackgroundHover = Color.FromArgb(53, 56, 61);

            // Both header fills have alpha 0, and the header text is 154, 160, 168 whether active
            // or not, so this header looks the same in both states.
            FormHeader = Color.FromArgb(0, 255, 255, 255);
            FormHeaderActive = Color.FromArgb(0, 255, 255, 255);
            FormHeaderForeground = Color.FromArgb(154, 160, 168);
            FormHeaderActiveForeground = Color.FromArgb(154, 160, 168);
            // Form body 23, 24, 26 with text 242, 244, 248, the darkest general surface in the
            // theme.
            FormBackground = Color.FromArgb(23, 24, 26);
            FormForeground = Color.FromArgb(242, 244, 248);
            // Caption button palette. At rest and when disabled, the back and border colors have
            // alpha 0, so only text or image shows. Hover fills with 48, 112, 124, checked with
            // 25, 96, 109 and pressed with 17, 18, 20. Image and drop-down arrow inversion is on
            // in every state except disabled.
            FormCaptionButtonColors = new CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(79, 83, 90),
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonTextColor = Color.FromArgb(154, 160, 168),
                ButtonBorderColor = Color.FromArgb(0, 255, 255, 255),

                ButtonHoverBackColor = Color.FromArgb(48, 112, 124),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),

                ButtonCheckedBackColor = Color.FromArgb(25, 96, 109),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(17, 18, 20),
                ButtonPressedTextColor = Color.FromArgb(154, 160, 168),
                ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),

                ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDisabledTextColor = Color.FromArgb(96, 100, 107),
                ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),

                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };
            // Separate caption button backgrounds kept as their own properties. They do not follow
            // the palette above: over is 23, 24, 26 here, while ButtonHoverBackColor there is 48,
            // 112, 124.
            FormCaptionButtonBackgroundPressed = Color.FromArgb(17, 18, 20);
            FormCaptionButtonBackgroundOver = Color.FromArgb(23, 24, 26);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(23, 24, 26);
            // Send and read mail forms share 32, 34, 38, the same value as the mail body.
            SendMailFormBackground = Color.FromArgb(32, 34, 38);
            ReadMailFormBackground = Color.FromArgb(32, 34, 38);

            // Start equals end, so the main form background is a flat 32, 34, 38.
            MainFormBackgroundStart = Color.FromArgb(32, 34, 38);
            MainFormBackgroundEnd = Color.FromArgb(32, 34, 38);

            // The main form header is 32, 34, 38, but its active variant has alpha 0.
            MainFormHeader = Color.FromArgb(32, 34, 38);
            MainFormHeaderActive = Color.FromArgb(0, 255, 255, 255);
            // BorderLine is 69, 72, 79, while BorderLineActive has alpha 0.
            BorderLine = Color.FromArgb(69, 72, 79);
            BorderLineActive = Color.FromArgb(0, 255, 255, 255);
            // In this palette DarkLine (61, 64, 70) is brighter than LightLine (48, 50, 55), so
            // choose by value rather than by name when editing either.
            DarkLine = Color.FromArgb(61, 64, 70);
            LightLine = Color.FromArgb(48, 50, 55);

            // Information bar uses 51, 46, 28 with 237, 223, 163 text, colors outside the grey
            // range used by most other surfaces.
            InformationBarBackground = Color.FromArgb(51, 46, 28);
            InformationBarForeground = Color.FromArgb(237, 223, 163);

            // The main form's information bar, unlike the general one above, uses the ordinary 32,
            // 34, 38 surface with 242, 244, 248 text.
            MainFormInformationBarBackground = Color.FromArgb(32, 34, 38);
            MainFormInformationBarForeground = Color.FromArgb(242, 244, 248);

            // Placeholder text 108, 112, 119, dimmer than labels at 154, 160, 168 but brighter
            // than disabled labels at 96, 100, 107.
            PlaceholderText = Color.FromArgb(108, 112, 119);
            Link = Color.FromArgb(111, 199, 214);
            // Focused input borders use 43, 163, 180 and other focused controls use pure white,
            // while unfocused inputs use 69, 72, 79.
            FocusedInputControlBorder = Color.FromArgb(43, 163, 180);
            FocusedControlBorder = Color.FromArgb(255, 255, 255);
            UnfocusedInputControlBorder = Color.FromArgb(69, 72, 79);
            // Set to 0, like SidebarBoxHeaderFontSizeFactor above.
            ItemHeaderFontSizeFactor = 0;
            Label = Color.FromArgb(154, 160, 168);
            LabelDisabled = Color.FromArgb(96, 100, 107);
            // Text box states: disabled and read-only share both colors (46, 48, 53 background,
            // 154, 160, 168 text), so the two look identical in this theme.
            TextBoxBackground = Color.FromArgb(32, 34, 38);
            TextBoxForeground = Color.FromArgb(242, 244, 248);
            TextBoxDisabledBackground = Color.FromArgb(46, 48, 53);
            TextBoxDisabledForeground = Color.FromArgb(154, 160, 168);
            TextBoxReadOnlyBackground = Color.FromArgb(46, 48, 53);
            TextBoxReadOnlyForeground = Color.FromArgb(154, 160, 168);
            // Contact tokens in a text box: normal tokens fill with 23, 51, 58 and have a 33, 128,
            // 144 border. Selected tokens use 43, 163, 180 for both fill and border, so their
            // border blends into the fill.
            TextBoxContactForeground = Color.FromArgb(242, 244, 248);
            TextBoxContactBackground = Color.FromArgb(23, 51, 58);
            TextBoxContactBorder = Color.FromArgb(33, 128, 144);
            TextBoxSelectedContactForeground = Color.FromArgb(242, 244, 248);
            TextBoxSelectedContactBackground = Color.FromArgb(43, 163, 180);
            TextBoxSelectedContactBorder = Color.FromArgb(43, 163, 180);
            // Text selection uses the shared 33, 128, 144 fill with 242, 244, 248 text.
            TextBoxHighlight = Color.FromArgb(33, 128, 144);
            TextBoxHighlightText = Color.FromArgb(242, 244, 248);
            // Must come before the casts below, which write into this new instance's state
            // objects. Each state property is cast to CustomRadioButtonStateColors to reach its
            // setters, and an explicit cast throws InvalidCastException if the state object is of
            // another type. Checked states show a 33, 128, 144 inner border (24, 95, 107 on hover)
            // with transparent outer borders. The unchecked hover border is 24, 95, 107, and the
            // disabled states use greys from 188 to 237.
            RadioButtonColors = new CustomRadioButtonColors();

            ((CustomRadioButtonStateColors)RadioButtonColors.CheckedColors).Background = Color.FromArgb(255, 255, 255);
            ((CustomRadioButtonStateColors)RadioButtonColors.CheckedColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomRadioButtonStateColors)RadioButtonColors.CheckedColors).BorderShadow = Color.FromArgb(0, 255, 255, 255);
            ((CustomRadioButtonStateColors)RadioButtonColors.CheckedColors).InnerBorder = Color.FromArgb(33, 128, 144);

            ((CustomRadioButtonStateColors)RadioButtonColors.CheckedHoverColors).Background = Color.FromArgb(255, 255, 255);
            ((CustomRadioButtonStateColors)RadioButtonColors.CheckedHoverColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomRadioButtonStateColors)RadioButtonColors.CheckedHoverColors).BorderShadow = Color.FromArgb(0, 255, 255, 255);
            ((CustomRadioButtonStateColors)RadioButtonColors.CheckedHoverColors).InnerBorder = Color.FromArgb(24, 95, 107);

            ((CustomRadioButtonStateColors)RadioButtonColors.UncheckedColors).Background = Color.FromArgb(255, 255, 255);
            ((CustomRadioButtonStateColors)RadioButtonColors.UncheckedColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomRadioButtonStateColors)RadioButtonColors.UncheckedColors).BorderShadow = Color.FromArgb(229, 229, 229);
            ((CustomRadioButtonStateColors)RadioButtonColors.UncheckedColors).InnerBorder = Color.FromArgb(0, 255, 255, 255);

            ((CustomRadioButtonStateColors)RadioButtonColors.UncheckedHoverColors).Background = Color.FromArgb(255, 255, 255);
            ((CustomRadioButtonStateColors)RadioButtonColors.UncheckedHoverColors).Border = Color.FromArgb(24, 95, 107);
            ((CustomRadioButtonStateColors)RadioButtonColors.UncheckedHoverColors).BorderShadow = Color.FromArgb(229, 229, 229);
            ((CustomRadioButtonStateColors)RadioButtonColors.UncheckedHoverColors).InnerBorder = Color.FromArgb(0, 255, 255, 255);

            ((CustomRadioButtonStateColors)RadioButtonColors.DisabledCheckedColors).Background = Color.FromArgb(188, 188, 188);
            ((CustomRadioButtonStateColors)RadioButtonColors.DisabledCheckedColors).Border = Color.FromArgb(214, 214, 214);
            ((CustomRadioButtonStateColors)RadioButtonColors.DisabledCheckedColors).BorderShadow = Color.FromArgb(0, 255, 255, 255);
            ((CustomRadioButtonStateColors)RadioButtonColors.DisabledCheckedColors).InnerBorder = Color.FromArgb(237, 237, 237);

            ((CustomRadioButtonStateColors)RadioButtonColors.DisabledUncheckedColors).Background = Color.FromArgb(237, 237, 237);
            ((CustomRadioButtonStateColors)RadioButtonColors.DisabledUncheckedColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomRadioButtonStateColors)RadioButtonColors.DisabledUncheckedColors).BorderShadow = Color.FromArgb(237, 237, 237);
            ((CustomRadioButtonStateColors)RadioButtonColors.DisabledUncheckedColors).InnerBorder = Color.FromArgb(0, 255, 255, 255);

            // Same pattern and cast rule as the radio buttons, over 24 state objects: checked,
            // unchecked and indeterminate, each in normal, pressed, hover and disabled forms, plus
            // an override copy of all twelve. Unchecked states set Checkmark to alpha 0, so no
            // mark is drawn. Checked hover is 35, 129, 145, only 2, 1 and 1 points off the checked
            // fill 33, 128, 144, while indeterminate hover is the darker 24, 95, 107. The override
            // set uses 156, 6, 220, with hover at 105, 1, 149.
            CheckBoxColors = new CustomCheckBoxColors();

            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedColors).Background = Color.FromArgb(33, 128, 144);
            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedPressedColors).Background = Color.FromArgb(33, 128, 144);
            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedPressedColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedPressedColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedHoverColors).Background = Color.FromArgb(35, 129, 145);
            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedHoverColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedHoverColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedDisabledColors).Background = Color.FromArgb(237, 237, 237);
            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedDisabledColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedDisabledColors).Checkmark = Color.FromArgb(188, 188, 188);

            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedColors).Background = Color.FromArgb(255, 255, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedColors).Checkmark = Color.FromArgb(0, 255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedPressedColors).Background = Color.FromArgb(255, 255, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedPressedColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedPressedColors).Checkmark = Color.FromArgb(0, 255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedHoverColors).Background = Color.FromArgb(255, 255, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedHoverColors).Border = Color.FromArgb(24, 95, 107);
            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedHoverColors).Checkmark = Color.FromArgb(0, 255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedDisabledColors).Background = Color.FromArgb(237, 237, 237);
            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedDisabledColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedDisabledColors).Checkmark = Color.FromArgb(0, 255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateColors).Background = Color.FromArgb(33, 128, 144);
            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminatePressedColors).Background = Color.FromArgb(33, 128, 144);
            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminatePressedColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminatePressedColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateHoverColors).Background = Color.FromArgb(24, 95, 107);
            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateHoverColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateHoverColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateDisabledColors).Background = Color.FromArgb(237, 237, 237);
            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateDisabledColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateDisabledColors).Checkmark = Color.FromArgb(188, 188, 188);

            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedOverrideColors).Background = Color.FromArgb(156, 6, 220);
            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedOverrideColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedPressedOverrideColors).Background = Color.FromArgb(156, 6, 220);
            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedPressedOverrideColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedPressedOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedHoverOverrideColors).Background = Color.FromArgb(105, 1, 149);
            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedHoverOverrideColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedHoverOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedDisabledOverrideColors).Background = Color.FromArgb(237, 237, 237);
            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedDisabledOverrideColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomCheckBoxStateColors)CheckBoxColors.CheckedDisabledOverrideColors).Checkmark = Color.FromArgb(188, 188, 188);

            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedOverrideColors).Background = Color.FromArgb(239, 199, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedOverrideColors).Border = Color.FromArgb(156, 6, 220);
            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedOverrideColors).Checkmark = Color.FromArgb(0, 255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedPressedOverrideColors).Background = Color.FromArgb(239, 199, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedPressedOverrideColors).Border = Color.FromArgb(156, 6, 220);
            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedPressedOverrideColors).Checkmark = Color.FromArgb(0, 255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedHoverOverrideColors).Background = Color.FromArgb(239, 199, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedHoverOverrideColors).Border = Color.FromArgb(105, 1, 149);
            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedHoverOverrideColors).Checkmark = Color.FromArgb(0, 255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedDisabledOverrideColors).Background = Color.FromArgb(237, 237, 237);
            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedDisabledOverrideColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedDisabledOverrideColors).Checkmark = Color.FromArgb(0, 255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateOverrideColors).Background = Color.FromArgb(156, 6, 220);
            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateOverrideColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminatePressedOverrideColors).Background = Color.FromArgb(156, 6, 220);
            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminatePressedOverrideColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminatePressedOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateHoverOverrideColors).Background = Color.FromArgb(105, 1, 149);
            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateHoverOverrideColors).Border = Color.FromArgb(0, 255, 255, 255);
            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateHoverOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateDisabledOverrideColors).Background = Color.FromArgb(237, 237, 237);
            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateDisabledOverrideColors).Border = Color.FromArgb(219, 219, 219);
            ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateDisabledOverrideColors).Checkmark = Color.FromArgb(188, 188, 188);

            // The cast reaches ReadFromCheckBoxColors on the concrete toggle type and throws
            // InvalidCastException if ToggleColors is ever given another type. The call sits after
            // all 24 check box states are written, so what it reads already holds this theme's
            // values. Moving it above the check box block would hand it a palette still as a fresh
            // CustomCheckBoxColors leaves it.
            ToggleColors = new CustomToggleColors();
            ((CustomToggleColors)ToggleColors).ReadFromCheckBoxColors(CheckBoxColors);

            // Both main form divider options are switched on for this theme.
            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;
            
            // Group headers use 39, 41, 46, one step lighter than the 32, 34, 38 surfaces, while
            // wizard headers use the darker 23, 24, 26.
            GroupHeaderBackground = Color.FromArgb(39, 41, 46);
            GroupHeaderForeground = Color.FromArgb(242, 244, 248);
            WizardHeaderBackground = Color.FromArgb(23, 24, 26);
            WizardHeaderForeground = Color.FromArgb(242, 244, 248);
            // General tree palette. Selected items fill with 33, 128, 144 and are outlined with
            // the lighter 43, 163, 180. Inactive selections fill with 46, 48, 53 and have a border
            // with alpha 0. Item images change per state: 95, 152, 163 normal, 199, 234, 242
            // selected, and 139, 144, 152 selected inactive.
            TreeViewColors = new CustomTreeViewColors
            {
                FirstLevelForeground = Color.FromArgb(111, 199, 214),
                Foreground = Color.FromArgb(242, 244, 248),
                Background = Color.FromArgb(32, 34, 38),
                SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemBackgroundStart = Color.FromArgb(33, 128, 144),
                SelectedItemBackgroundEnd = Color.FromArgb(33, 128, 144),
                SelectedItemBorder = Color.FromArgb(43, 163, 180),
                SelectedInactiveItemBackgroundStart = Color.FromArgb(46, 48, 53),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(46, 48, 53),
                SelectedInactiveItemBorder = Color.FromArgb(0, 255, 255, 255),

                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(111, 199, 214),
                ItemImageColor = Color.FromArgb(95, 152, 163),
                SelectedItemImageColor = Color.FromArgb(199, 234, 242),
                SelectedInactiveItemImageColor = Color.FromArgb(139, 144, 152),
                UnselectableNodeForeground = Color.FromArgb(109, 109, 109)
            };
            // Main form tree palette, identical to TreeViewColors except for the background (23,
            // 24, 26 instead of 32, 34, 38). It is a separate object, so the two can be changed
            // independently.
            MainFormTreeViewColors = new CustomTreeViewColors
            {
                FirstLevelForeground = Color.FromArgb(111, 199, 214),
                Foreground = Color.FromArgb(242, 244, 248),
                Background = Color.FromArgb(23, 24, 26),
                SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemBackgroundStart = Color.FromArgb(33, 128, 144),
                SelectedItemBackgroundEnd = Color.FromArgb(33, 128, 144),
                SelectedItemBorder = Color.FromArgb(43, 163, 180),
                SelectedInactiveItemBackgroundStart = Color.FromArgb(46, 48, 53),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(46, 48, 53),
                SelectedInactiveItemBorder = Color.FromArgb(0, 255, 255, 255),

                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(111, 199, 214),
                ItemImageColor = Color.FromArgb(95, 152, 163),
                SelectedItemImageColor = Color.FromArgb(199, 234, 242),
                SelectedInactiveItemImageColor = Color.FromArgb(139, 144, 152),
                UnselectableNodeForeground = Color.FromArgb(109, 109, 109)
            };

            // The value 100 is shared with MessageDetailAttachmentCornerRadius,
            // CategoryCornerRadius, RecentDotCornerRadius and the two category tab dot radii.
            // Count badges use 4 and RoundedCornersRadius is 8.
            AttachmentCornerRadius = 100;
            // Attachment chips: 23, 24, 26 fill with a 61, 64, 70 border. Once selected they
            // switch to a 43, 163, 180 fill with a 154, 160, 168 border, and the text stays 242,
            // 244, 248 either way.
            AttachmentBackground = Color.FromArgb(23, 24, 26);
            AttachmentBorder = Color.FromArgb(61, 64, 70);
            AttachmentSelectedBorder = Color.FromArgb(154, 160, 168);
            AttachmentSelectedBackground = Color.FromArgb(43, 163, 180);
            // Arrows in their inactive state use 127, 132, 140, the same value as the grids' group
            // item counts.
            AttachmentsInactiveArrows = Color.FromArgb(127, 132, 140);

            AttachmentText = Color.FromArgb(242, 244, 248);
            AttachmentSelectedText = Color.FromArgb(242, 244, 248);

            // The message detail attachment values repeat the attachment values above one for one,
            // but they are separate properties, so changing one set does not move the other.
            MessageDetailAttachmentCornerRadius = 100;
            MessageDetailAttachmentBorder = Color.FromArgb(61, 64, 70);
            MessageDetailAttachmentSelectedBorder = Color.FromArgb(154, 160, 168);
            MessageDetailAttachmentSelectedBackground = Color.FromArgb(43, 163, 180);

            MessageDetailAttachmentText = Color.FromArgb(242, 244, 248);
            MessageDetailAttachmentSelectedText = Color.FromArgb(242, 244, 248);
            MessageDetailAttachmentBackground = Color.FromArgb(23, 24, 26);

            // Category corner radius also set to 100, matching the attachment radii.
            CategoryCornerRadius = 100;

            // Header icon brightens from 154, 160, 168 to 242, 244, 248 when the pointer is over
            // it. The secondary grey text is 167, 173, 181.
            NotificationWindowHeaderIconColor = Color.FromArgb(154, 160, 168);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(242, 244, 248);
            NotificationWindowHeaderForeground = Color.FromArgb(242, 244, 248);
            NotificationWindowForeground = Color.FromArgb(242, 244, 248);
            NotificationWindowGrayText = Color.FromArgb(167, 173, 181);

            // Start equals end for both the body and the header, so the 0 gradient angle below has
            // no visible effect; it would only matter once the two ends differ. The header border
            // has alpha 0, and the outer border is 48, 50, 55.
            NotificationWindowBackgroundStart = Color.FromArgb(32, 34, 38);
            NotificationWindowBackgroundEnd = Color.FromArgb(32, 34, 38);
            NotificationWindowHeaderStart = Color.FromArgb(23, 24, 26);
            NotificationWindowHeaderEnd = Color.FromArgb(23, 24, 26);
            NotificationWindowHeaderBorder = Color.FromArgb(0, 255, 255, 255);
            NotificationWindowBorder = Color.FromArgb(48, 50, 55);
            NotificationWindowBackgroundGradientAngle = 0;
            NotificationWindowUseRoundedCorners = true;

            // Backgrounds and outlines for both unread count kinds have alpha 0, so only the
            // digits show: 111, 199, 214 normally and 240, 85, 93 in the warning case.
            UnreadCountBackground = Color.FromArgb(0, 255, 255, 255);
            UnreadCountWarningBackground = Color.FromArgb(0, 255, 255, 255);
            UnreadCountForeground = Color.FromArgb(111, 199, 214);
            UnreadCountWarningForeground = Color.FromArgb(240, 85, 93);
            UnreadCountOutline = Color.FromArgb(0, 255, 255, 255);
            UnreadCountWarningOutline = Color.FromArgb(0, 255, 255, 255);

            // Account warning 245, 166, 35, with a lighter 247, 184, 74 on hover.
            AccountWarning = Color.FromArgb(245, 166, 35);
            AccountWarningHover = Color.FromArgb(247, 184, 74);
            // Recent counts and dots use 240, 85, 93, the same value as the unread warning digits.
            // Their backgrounds and outlines have alpha 0, apart from the dot fill itself.
            RecentCountForeground = Color.FromArgb(240, 85, 93);
            RecentCountBackground = Color.FromArgb(0, 255, 255, 255);
            RecentCountOutline = Color.FromArgb(0, 255, 255, 255);
            RecentDotBackground = Color.FromArgb(240, 85, 93);
            RecentDotOutline = Color.FromArgb(0, 255, 255, 255);
            // Dot radius 100, matching the attachment and category radii.
            RecentDotCornerRadius = 100;
            // Recent and unread badges on category tabs share the 53, 56, 61 background, radius 4
            // and offset 50. They differ only in text color: 240, 85, 93 for recent and 242, 244,
            // 248 for unread.
            CategoryTabRecentCountBadgeForeground = Color.FromArgb(240, 85, 93);
            CategoryTabUnreadCountBadgeForeground = Color.FromArgb(242, 244, 248);
            CategoryTabRecentCountBadgeBackground = Color.FromArgb(53, 56, 61);
            CategoryTabUnreadCountBadgeBackground = Color.FromArgb(53, 56, 61);
            CategoryTabRecentCountBadgeOutline = Color.FromArgb(0, 255, 255, 255);
            CategoryTabUnreadCountBadgeOutline = Color.FromArgb(0, 255, 255, 255);
            CategoryTabRecentCountBadgeCornerRadius = 4;
            CategoryTabUnreadCountBadgeCornerRadius = 4;
            CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
            // Font size percentage set to 80 for both badge kinds on category tabs.
            CategoryTabCountBadgeFontSizePercentage = 80;
            // Category tab dots: recent uses 240, 85, 93 and unread uses 33, 128, 144, both
            // without outline (alpha 0). The diameter is 5 and the vertical offset is 50 for each.
            CategoryTabRecentDotBackground = Color.FromArgb(240, 85, 93);
            CategoryTabUnreadDotBackground = Color.FromArgb(33, 128, 144);
            CategoryTabRecentDotOutline = Color.FromArgb(0, 255, 255, 255);
            CategoryTabUnreadDotOutline = Color.FromArgb(0, 255, 255, 255);
            CategoryTabRecentDotCornerRadius = 100;
            CategoryTabUnreadDotCornerRadius = 100;
            CategoryTabDotDiameter = 5;
            CategoryTabRecentDotVerticalOffsetPercentage = 50;
            CategoryTabUnreadDotVerticalOffsetPercentage = 50;

            // Widget header, body and border are all 17, 18, 20, so a widget shows no edge or
            // header band against its own fill. Two header font colors are kept: 214, 219, 225 as
            // the dark variant and 17, 18, 20 as the light one.
            WidgetHeaderStart = Color.FromArgb(17, 18, 20);
            WidgetHeaderEnd = Color.FromArgb(17, 18, 20);
            WidgetHeaderFontColorDark = Color.FromArgb(214, 219, 225);
            WidgetHeaderFontColorLight = Color.FromArgb(17, 18, 20);
            WidgetBackgroundStart = Color.FromArgb(17, 18, 20);
            WidgetBackgroundEnd = Color.FromArgb(17, 18, 20);
            WidgetBorder = Color.FromArgb(17, 18, 20);

            // Main calendar palette. Working hours use 27, 28, 31 and non-working hours the darker
            // 23, 24, 26, a 4-point difference per channel. The today header is 46, 48, 53 and the
            // selected day 33, 128, 144. The current time line uses 240, 85, 93, matching the
            // recent counts. Month day header start and end have alpha 0.
            CalendarColors = new CustomCalendarColors
            {
                AllDayBackground = Color.FromArgb(32, 34, 38),
                HeaderBackgroundStart = Color.FromArgb(23, 24, 26),
                HeaderBackgroundEnd = Color.FromArgb(23, 24, 26),
                TodayHeaderBackgroundStart = Color.FromArgb(46, 48, 53),
                TodayHeaderBackgroundEnd = Color.FromArgb(46, 48, 53),
                HoursBackground = Color.FromArgb(32, 34, 38),
                MainNavigationBackground = Color.FromArgb(32, 34, 38),
                MainNavigationForeground = Color.FromArgb(242, 244, 248),
                HeaderFontColor = Color.FromArgb(242, 244, 248),
                TodayHeaderFontColor = Color.FromArgb(242, 244, 248),
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(108, 112, 119),
                SubheaderBackground = Color.FromArgb(27, 28, 31),
                Background = Color.FromArgb(27, 28, 31),
                WorkingHoursBackground = Color.FromArgb(27, 28, 31),
                NonWorkingHoursBackground = Color.FromArgb(23, 24, 26),
                AllDayFontColor = Color.FromArgb(242, 244, 248),
                HoursFontColor = Color.FromArgb(242, 244, 248),
                SelectedDayBackground = Color.FromArgb(33, 128, 144),
                GridStrongLine = Color.FromArgb(48, 50, 55),
                GridLightLine = Color.FromArgb(39, 41, 46),
                GridVeryLightLine = Color.FromArgb(48, 50, 55),
                GridDarkLine = Color.FromArgb(48, 50, 55),
                MonthViewTodayBorder = Color.FromArgb(33, 128, 144),
                MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderStart = Color.FromArgb(0, 255, 255, 255),
                MonthViewDayHeaderEnd = Color.FromArgb(0, 255, 255, 255),
                EvenMonthBackground = Color.FromArgb(32, 34, 38),
                HeaderBorder = Color.FromArgb(69, 72, 79),
                CurrentTimeLine = Color.FromArgb(240, 85, 93),
                SelectedEventBorder = Color.FromArgb(242, 244, 248),
                InvitationBorder = Color.FromArgb(17, 18, 20),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = Color.FromArgb(33, 128, 144),
                TodayLinkColor = Color.FromArgb(111, 199, 214),
                MoreEventsLinkColor = Color.FromArgb(111, 199, 214),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(21, 22, 24),
                AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248)
            };

            // Sidebar calendar palette, equal to CalendarColors in every value but a separate
            // object, so the sidebar can change without touching the main calendar.
            SidebarCalendarColors = new CustomCalendarColors
            {
                AllDayBackground = Color.FromArgb(32, 34, 38),
                HeaderBackgroundStart = Color.FromArgb(23, 24, 26),
                HeaderBackgroundEnd = Color.FromArgb(23, 24, 26),
                TodayHeaderBackgroundStart = Color.FromArgb(46, 48, 53),
                TodayHeaderBackgroundEnd = Color.FromArgb(46, 48, 53),
                HoursBackground = Color.FromArgb(32, 34, 38),
                MainNavigationBackground = Color.FromArgb(32, 34, 38),
                MainNavigationForeground = Color.FromArgb(242, 244, 248),
                HeaderFontColor = Color.FromArgb(242, 244, 248),
                TodayHeaderFontColor = Color.FromArgb(242, 244, 248),
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(108, 112, 119),
                SubheaderBackground = Color.FromArgb(27, 28, 31),
                Background = Color.FromArgb(27, 28, 31),
                WorkingHoursBackground = Color.FromArgb(27, 28, 31),
                NonWorkingHoursBackground = Color.FromArgb(23, 24, 26),
                AllDayFontColor = Color.FromArgb(242, 244, 248),
                HoursFontColor = Color.FromArgb(242, 244, 248),
                SelectedDayBackground = Color.FromArgb(33, 128, 144),
                GridStrongLine = Color.FromArgb(48, 50, 55),
                GridLightLine = Color.FromArgb(39, 41, 46),
                GridVeryLightLine = Color.FromArgb(48, 50, 55),
                GridDarkLine = Color.FromArgb(48, 50, 55),
                MonthViewTodayBorder = Color.FromArgb(33, 128, 144),
                MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderStart = Color.FromArgb(0, 255, 255, 255),
                MonthViewDayHeaderEnd = Color.FromArgb(0, 255, 255, 255),
                EvenMonthBackground = Color.FromArgb(32, 34, 38),
                HeaderBorder = Color.FromArgb(69, 72, 79),
                CurrentTimeLine = Color.FromArgb(240, 85, 93),
                SelectedEventBorder = Color.FromArgb(242, 244, 248),
                InvitationBorder = Color.FromArgb(17, 18, 20),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = Color.FromArgb(33, 128, 144),
                TodayLinkColor = Color.FromArgb(111, 199, 214),
                MoreEventsLinkColor = Color.FromArgb(111, 199, 214),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(21, 22, 24),
                AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248)
            };

            // Date picker drop-down calendar. Today is drawn white on 33, 128, 144. Selection fill
            // and border are both 48, 50, 55, so the selection border merges into its fill.
            DateTimePickerCalendarColors = new CustomMonthCalendarColors
            {
                Arrow = Color.FromArgb(180, 186, 194),
                Background = Color.FromArgb(32, 34, 38),
                Foreground = Color.FromArgb(242, 244, 248),
                HeaderForeground = Color.FromArgb(242, 244, 248),
                HigherViewHeaderForeground = Color.FromArgb(111, 199, 214),
                HoverBackground = Color.FromArgb(33, 128, 144),
                InactiveForeground = Color.FromArgb(180, 186, 194),
                SelectionBackground = Color.FromArgb(48, 50, 55),
                SelectionBorder = Color.FromArgb(48, 50, 55),
                SelectionForeground = Color.FromArgb(242, 244, 248),
                TodayBackground = Color.FromArgb(33, 128, 144),
                TodayForeground = Color.FromArgb(255, 255, 255),
                TodayLinkForeground = Color.FromArgb(111, 199, 214)
            };

            // Sidebar date selector, matching the picker above except for a 23, 24, 26 background
            // and a dimmer header text (180, 186, 194 instead of 242, 244, 248).
            SidebarDateSelectorColors = new CustomMonthCalendarColors
            {
                Arrow = Color.FromArgb(180, 186, 194),
                Background = Color.FromArgb(23, 24, 26),
                Foreground = Color.FromArgb(242, 244, 248),
                HeaderForeground = Color.FromArgb(180, 186, 194),
                HigherViewHeaderForeground = Color.FromArgb(111, 199, 214),
                HoverBackground = Color.FromArgb(33, 128, 144),
                InactiveForeground = Color.FromArgb(180, 186, 194),
                SelectionBackground = Color.FromArgb(48, 50, 55),
                SelectionBorder = Color.FromArgb(48, 50, 55),
                SelectionForeground = Color.FromArgb(242, 244, 248),
                TodayBackground = Color.FromArgb(33, 128, 144),
                TodayForeground = Color.FromArgb(255, 255, 255),
                TodayLinkForeground = Color.FromArgb(111, 199, 214)
            };

            // Tasks header 23, 24, 26. The dragged task pointer uses 240, 85, 93, the same value
            // as the current time line.
            CalendarTasksHeaderBackground = Color.FromArgb(23, 24, 26);
            CalendarTasksDraggedTaskPointer = Color.FromArgb(240, 85, 93);
            DateSelectorForeground = Color.FromArgb(242, 244, 248);
            // Delimiter between week numbers 61, 64, 70, with the week numbers themselves drawn at
            // 154, 160, 168.
            DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(61, 64, 70);
            DateSelectorWeekNumbers = Color.FromArgb(154, 160, 168);
            DateSelectorInactiveForeground = Color.FromArgb(180, 186, 194);
            // Selection border and both fill ends are 48, 50, 55, so the date selector's selection
            // is a flat block with no separate outline.
            DateSelectorSelectionBorder = Color.FromArgb(48, 50, 55);
            DateSelectorSelectionBackgroundStart = Color.FromArgb(48, 50, 55);
            DateSelectorSelectionBackgroundEnd = Color.FromArgb(48, 50, 55);

            UseRoundedCornersForDateSelector = true;

            // Business cards: 61, 64, 70 borders on a 32, 34, 38 fill that matches the surrounding
            // background. Selection fills 33, 128, 144 and is outlined by 43, 163, 180. The
            // horizontal line has alpha 0.
            BusinessCardsColors = new CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.FromArgb(61, 64, 70),
                CardsSelectedBorder = Color.FromArgb(43, 163, 180),
                CardsSelectedBackground = Color.FromArgb(33, 128, 144),
                CardsSelectedInactiveBackground = Color.FromArgb(46, 48, 53),
                Background = Color.FromArgb(32, 34, 38),
                CardsBackground = Color.FromArgb(32, 34, 38),
                CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255)
            };

            // Attachment cards repeat the business card values exactly, as a separate object.
            AttachmentCardsColors = new CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.FromArgb(61, 64, 70),
                CardsSelectedBorder = Color.FromArgb(43, 163, 180),
                CardsSelectedBackground = Color.FromArgb(33, 128, 144),
                CardsSelectedInactiveBackground = Color.FromArgb(46, 48, 53),
                Background = Color.FromArgb(32, 34, 38),
                CardsBackground = Color.FromArgb(32, 34, 38),
                CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255)
            };

            // General cards match the two sets above except that CardsBorder has alpha 0, so
            // unselected cards show no outline.
            CardsColors = new CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.FromArgb(0, 255, 255, 255),
                CardsSelectedBorder = Color.FromArgb(43, 163, 180),
                CardsSelectedBackground = Color.FromArgb(33, 128, 144),
                CardsSelectedInactiveBackground = Color.FromArgb(46, 48, 53),
                Background = Color.FromArgb(32, 34, 38),
                CardsBackground = Color.FromArgb(32, 34, 38),
                CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255)
            };

            // Wizard cards sit on a 46, 48, 53 background, and their own card fill has alpha 0, so
            // cards show the wizard background through them. The selected-inactive fill is 20,
            // 106, 251.
            WizardCardsColors = new CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.FromArgb(0, 255, 255, 255),
                CardsSelectedBorder = Color.FromArgb(43, 163, 180),
                CardsSelectedBackground = Color.FromArgb(33, 128, 144),
                CardsSelectedInactiveBackground = Color.FromArgb(20, 106, 251),
                Background = Color.FromArgb(46, 48, 53),
                CardsBackground = Color.FromArgb(0, 255, 255, 255),
                CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255)
            };

            // Contact selector items fill with 17, 18, 20 inside a selector whose own background
            // has alpha 0. Both use 139, 144, 152 text.
            ContactsSelectorItemBackground = Color.FromArgb(17, 18, 20);
            ContactsSelectorItemForeground = Color.FromArgb(139, 144, 152);
            ContactsSelectorForeground = Color.FromArgb(139, 144, 152);
            ContactsSelectorBackground = Color.FromArgb(0, 255, 255, 255);

            // Progress colors: both indicator kinds use 33, 128, 144. The infinite bar runs over
            // 17, 18, 20, while the normal bar sits on 46, 48, 53.
            ProgressBarInfiniteProgress = Color.FromArgb(33, 128, 144);
            ProgressBarInfiniteProgressBackground = Color.FromArgb(17, 18, 20);
            ProgressBarProgress = Color.FromArgb(33, 128, 144);
            ProgressBarBackground = Color.FromArgb(46, 48, 53);
            SpinningWheelForeground = Color.FromArgb(33, 128, 144);
            // False, so the thumb colors that follow are the ones that apply. They go from 69, 72,
            // 79 to the brighter 96, 100, 107 on hover.
            UseSystemScrollbar = false;
            ScrollbarThumb = Color.FromArgb(69, 72, 79);
            ScrollbarThumbHover = Color.FromArgb(96, 100, 107);
            // Slider thumb 242, 244, 248 over a 96, 100, 107 track, with the filled part in 33,
            // 128, 144.
            SliderThumb = Color.FromArgb(242, 244, 248);
            SliderBarBackground = Color.FromArgb(96, 100, 107);
            SliderBar = Color.FromArgb(33, 128, 144);
            // Tab page body 32, 34, 38 with 242, 244, 248 text.
            TabPageForeColor = Color.FromArgb(242, 244, 248);
            TabPageBackColor = Color.FromArgb(32, 34, 38);
            // Main tabs. Text is 255, 255, 255 in the normal, inactive and hover states, and all
            // back colors and the border have alpha 0, so those three states do not differ in text
            // or fill. TabUnderlineColor 33, 128, 144 is the one colored value here. TabSpace is
            // 6.
            TabColors = new CustomTabColors()
            {
                TabForeColor = Color.FromArgb(255, 255, 255),
                TabBackColor = Color.FromArgb(0, 255, 255, 255),

                TabInactiveForeColor = Color.FromArgb(255, 255, 255),
                TabInactiveBackColor = Color.FromArgb(0, 255, 255, 255),

                TabHoverForeColor = Color.FromArgb(255, 255, 255),
                TabHoverBackColor = Color.FromArgb(0, 255, 255, 255),

                TabUnderlineColor = Color.FromArgb(33, 128, 144),
                TabBorderColor = Color.FromArgb(0, 255, 255, 255),

                TabSpace = 6
            };
            // Sidebar tabs use the same values as TabColors, kept in their own object.
            SidebarTabColors = new CustomTabColors()
            {
                TabForeColor = Color.FromArgb(255, 255, 255),
                TabBackColor = Color.FromArgb(0, 255, 255, 255),

                TabInactiveForeColor = Color.FromArgb(255, 255, 255),
                TabInactiveBackColor = Color.FromArgb(0, 255, 255, 255),

                TabHoverForeColor = Color.FromArgb(255, 255, 255),
                TabHoverBackColor = Color.FromArgb(0, 255, 255, 255),

                TabUnderlineColor = Color.FromArgb(33, 128, 144),
                TabBorderColor = Color.FromArgb(0, 255, 255, 255),

                TabSpace = 6
            };

            // All five account wizard box colors are 46, 48, 53, so collapsed and expanded boxes
            // look the same and their borders do not stand out from the fill. The header icon is
            // 139, 144, 152 and the spacing is 8.
            AccountWizardBoxHeaderCollapsed = Color.FromArgb(46, 48, 53);
            AccountWizardBoxHeaderExpanded = Color.FromArgb(46, 48, 53);
            AccountWizardBoxBorderCollapsed = Color.FromArgb(46, 48, 53);
            AccountWizardBoxBorderExpanded = Color.FromArgb(46, 48, 53);
            AccountWizardBoxBackground = Color.FromArgb(46, 48, 53);
            AccountWizardBoxHeaderIconColor = Color.FromArgb(139, 144, 152);
            AccountWizardBoxSpacing = 8;
            // Popup 53, 56, 61, among the lightest surfaces in the theme, with 242, 244, 248 text.
            PopupBackground = Color.FromArgb(53, 56, 61);
            PopupText = Color.FromArgb(242, 244, 248);

            // General rounded corner radius 8, the same value as ChatMessageMenu's send button
            // radius.
            RoundedCornersRadius = 8;

            // Created and handed to ToolStripColors before its sub-palettes are edited. The blocks
            // below reach those sub-palettes through this local, and
            // AIChatSuggestionHoverBackground later reads them back through ToolStripColors.
            CustomToolStripColors toolStripColors = new CustomToolStripColors();
            ToolStripColors = toolStripColors;

            // The cast exposes the setters of the concrete button palette and throws
            // InvalidCastException if ButtonColors holds another type. Plain tool strip buttons
            // rest on 39, 41, 46 with a 61, 64, 70 border. Hover moves to 47, 111, 122 with a 43,
            // 163, 180 border, and checked and pressed both use 24, 95, 107.
            CustomButtonColors toolStripButtonColors = (CustomButtonColors)toolStripColors.ButtonColors;
            // Split line for drop-down buttons: 61, 64, 70 at rest, white on hover and checked,
            // 111, 199, 214 when pressed, and alpha 0 when disabled.
            toolStripButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(61, 64, 70);
            toolStripButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            toolStripButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            toolStripButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(111, 199, 214);
            toolStripButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);
            // Arrow inversion is on in every state except disabled, in line with the image
            // inversion flags further down.
            toolStripButtonColors.ButtonInvertDropDownArrow = true;
            toolStripButtonColors.ButtonCheckedInvertDropDownArrow = true;
            toolStripButtonColors.ButtonPressedInvertDropDownArrow = true;
            toolStripButtonColors.ButtonHoverInvertDropDownArrow = true;
            toolStripButtonColors.ButtonDisabledInvertDropDownArrow = false;

            toolStripButtonColors.ButtonBackColor = Color.FromArgb(39, 41, 46);
            toolStripButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
            toolStripButtonColors.ButtonBorderColor = Color.FromArgb(61, 64, 70);

            toolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(47, 111, 122);
            toolStripButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            toolStripButtonColors.ButtonBorderHoverColor = Color.FromArgb(43, 163, 180);

            toolStripButtonColors.ButtonCheckedBackColor = Color.FromArgb(24, 95, 107);
            toolStripButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            toolStripButtonColors.ButtonBorderCheckedColor = Color.FromArgb(43, 163, 180);

            toolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(24, 95, 107);
            toolStripButtonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
            toolStripButtonColors.ButtonBorderPressedColor = Color.FromArgb(43, 163, 180);

            // A disabled button keeps a visible 96, 100, 107 border even though its fill has alpha
            // 0.
            toolStripButtonColors.ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255);
            toolStripButtonColors.ButtonDisabledTextColor = Color.FromArgb(96, 100, 107);
            toolStripButtonColors.ButtonBorderDisabledColor = Color.FromArgb(96, 100, 107);

            // Image inversion is on in every state except disabled.
            toolStripButtonColors.ButtonInvertImage = true;
            toolStripButtonColors.ButtonCheckedInvertImage = true;
            toolStripButtonColors.ButtonPressedInvertImage = true;
            toolStripButtonColors.ButtonHoverInvertImage = true;
            toolStripButtonColors.ButtonDisabledInvertImage = false;

            // Same cast rule as above. Highlighted tool strip buttons fill with 33, 128, 144, move
            // to 47, 111, 122 on hover and to 24, 95, 107 when checked or pressed. Their borders
            // have alpha 0 in every state, so only fill and text change.
            CustomButtonColors toolStripHighlightedButtonColors = (CustomButtonColors)toolStripColors.HighlightedButtonColors;
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(24, 95, 107);
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            toolStripHighlightedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(24, 95, 107);
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);
            // Drop-down arrow inversion is true for all five states of highlighted tool strip
            // buttons, the disabled one included.
            toolStripHighlightedButtonColors.ButtonInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonDisabledInvertDropDownArrow = true;

            toolStripHighlightedButtonColors.ButtonBackColor = Color.FromArgb(33, 128, 144);
            toolStripHighlightedButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
            toolStripHighlightedButtonColors.ButtonBorderColor = Color.FromArgb(0, 255, 255, 255);

            toolStripHighlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(47, 111, 122);
            toolStripHighlightedButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            toolStripHighlightedButtonColors.ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255);

            toolStripHighlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(24, 95, 107);
            toolStripHighlightedButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            toolStripHighlightedButtonColors.ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255);

            toolStripHighlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(24, 95, 107);
            toolStripHighlightedButtonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
            toolStripHighlightedButtonColors.ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255);

            // Disabled highlighted buttons keep a fill (30, 67, 76) instead of going transparent.
            toolStripHighlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(30, 67, 76);
            toolStripHighlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(96, 100, 107);
            toolStripHighlightedButtonColors.ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255);

            toolStripHighlightedButtonColors.ButtonInvertImage = true;
            toolStripHighlightedButtonColors.ButtonCheckedInvertImage = true;
            toolStripHighlightedButtonColors.ButtonPressedInvertImage = true;
            toolStripHighlightedButtonColors.ButtonHoverInvertImage = true;
            toolStripHighlightedButtonColors.ButtonDisabledInvertImage = false;

            // Same cast rule, for the underlined palette. Every back and border color here has
            // alpha 0, and text stays 242, 244, 248 in all states except disabled (96, 100, 107).
            // The only visible state change is therefore the underline, which has alpha 0 at rest
            // and becomes 43, 163, 180 on hover, checked and pressed.
            CustomUnderlinedButtonColors toolStripUnderlinedButtonColors = (CustomUnderlinedButtonColors)toolStripColors.UnderlinedButtonColors;
            toolStripUnderlinedButtonColors.ButtonUnderline = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonHoverUnderline = Color.FromArgb(43, 163, 180);
            toolStripUnderlinedButtonColors.ButtonCheckedUnderline = Color.FromArgb(43, 163, 180);
            toolStripUnderlinedButtonColors.ButtonPressedUnderline = Color.FromArgb(43, 163, 180);

            // All five split line colors have alpha 0, so underlined buttons draw no split line in
            // any state.
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 255, 255, 255);
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);
            // Inversion flags follow the same pattern as the plain buttons: on, except for
            // disabled.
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
            toolStripUnderlinedButtonColors.ButtonDisabledTextColor = Color.FromArgb(96, 100, 107);
            toolStripUnderlinedButtonColors.ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255);

            toolStripUnderlinedButtonColors.ButtonInvertImage = true;
            toolStripUnderlinedButtonColors.ButtonCheckedInvertImage = true;
            toolStripUnderlinedButtonColors.ButtonPressedInvertImage = true;
            toolStripUnderlinedButtonColors.ButtonHoverInvertImage = true;
            toolStripUnderlinedButtonColors.ButtonDisabledInvertImage = false;

            // Tool strip separator 61, 64, 70, the same value as the plain button border.
            toolStripColors.SeparatorColor = Color.FromArgb(61, 64, 70);

            // Sidebar selector buttons follow the underline pattern of the tool strip set but add
            // fills. Hover uses 41, 42, 44, and checked and pressed use 17, 18, 20. Pressed text
            // switches to 43, 163, 180.
            SidebarSelectorButtonColors = new CustomUnderlinedButtonColors()
            {
                ButtonUnderline = Color.FromArgb(0, 255, 255, 255),
                ButtonHoverUnderline = Color.FromArgb(43, 163, 180),
                ButtonCheckedUnderline = Color.FromArgb(43, 163, 180),
                ButtonPressedUnderline = Color.FromArgb(43, 163, 180),

                ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonTextColor = Color.FromArgb(242, 244, 248),
                ButtonBorderColor = Color.FromArgb(0, 255, 255, 255),

                ButtonHoverBackColor = Color.FromArgb(41, 42, 44),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),

                ButtonCheckedBackColor = Color.FromArgb(17, 18, 20),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(17, 18, 20),
                ButtonPressedTextColor = Color.FromArgb(43, 163, 180),
                ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),

                ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDisabledTextColor = Color.FromArgb(96, 100, 107),
                ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),

                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };
            // General buttons rest on 53, 56, 61 with a 69, 72, 79 border. Hover uses 47, 111,
            // 122, checked 24, 95, 107, pressed 44, 46, 51 and disabled 39, 41, 46. Borders have
            // alpha 0 in every state except rest.
            ButtonColors = new CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(79, 83, 90),
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(53, 56, 61),
                ButtonTextColor = Color.FromArgb(242, 244, 248),
                ButtonBorderColor = Color.FromArgb(69, 72, 79),

                ButtonHoverBackColor = Color.FromArgb(47, 111, 122),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),

                ButtonCheckedBackColor = Color.FromArgb(24, 95, 107),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(44, 46, 51),
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),

                ButtonDisabledBackColor = Color.FromArgb(39, 41, 46),
                ButtonDisabledTextColor = Color.FromArgb(96, 100, 107),
                ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),

                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };
            // General highlighted buttons carry the same color values as the tool strip's
            // highlighted set, in a separate object, so changing one does not change the other.
            HighlightedButtonColors = new CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(24, 95, 107),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(24, 95, 107),
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(33, 128, 144),
                ButtonTextColor = Color.FromArgb(242, 244, 248),
                ButtonBorderColor = Color.FromArgb(0, 255, 255, 255),

                ButtonHoverBackColor = Color.FromArgb(47, 111, 122),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),

                ButtonCheckedBackColor = Color.FromArgb(24, 95, 107),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(24, 95, 107),
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),

                ButtonDisabledBackColor = Color.FromArgb(30, 67, 76),
                ButtonDisabledTextColor = Color.FromArgb(96, 100, 107),
                ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),

                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // CustomButtonBaseColors has no split line or arrow settings, so only fill, text,
            // border and image inversion are set here. The border is 69, 72, 79 at rest and 43,
            // 163, 180 on hover, checked and pressed, while the fill steps through 48, 112, 124,
            // then 25, 96, 109, then 33, 128, 144.
            OptionSelectorButtonColors = new CustomButtonBaseColors()
            {
                ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonTextColor = Color.FromArgb(242, 244, 248),
                ButtonBorderColor = Color.FromArgb(69, 72, 79),

                ButtonHoverBackColor = Color.FromArgb(48, 112, 124),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderHoverColor = Color.FromArgb(43, 163, 180),

                ButtonCheckedBackColor = Color.FromArgb(25, 96, 109),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderCheckedColor = Color.FromArgb(43, 163, 180),

                ButtonPressedBackColor = Color.FromArgb(33, 128, 144),
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                ButtonBorderPressedColor = Color.FromArgb(43, 163, 180),

                ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDisabledTextColor = Color.FromArgb(96, 100, 107),
                ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),

                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = true
            };

            // Passed to ThemeToolStripRenderer at the end of the constructor, so it must be
            // assigned before that line. Pressed and selected items share the 33, 128, 144 fill.
            // Checked items get the light 235, 235, 235 fill, and image inversion is off for that
            // state while it is on for the normal, pressed and selected states.
            MenuColors = new MenuColors
            {
                MenuBackColor = Color.FromArgb(32, 34, 38),
                MenuBorder = Color.FromArgb(48, 50, 55),

                MenuItemBorder = Color.FromArgb(0, 255, 255, 255),
                MenuItemPressedBackColor = Color.FromArgb(33, 128, 144),
                MenuItemSelectedBackColor = Color.FromArgb(33, 128, 144),

                MenuItemTextColor = Color.FromArgb(242, 244, 248),
                MenuItemDisabledTextColor = Color.FromArgb(96, 100, 107),
                MenuItemPressedTextColor = Color.FromArgb(242, 244, 248),
                MenuItemSelectedTextColor = Color.FromArgb(242, 244, 248),

                MenuItemCheckedBackColor = Color.FromArgb(235, 235, 235),

                MenuItemCheckedInvertImage = false,
                MenuItemInvertImage = true,
                MenuItemPressedInvertImage = true,
                MenuItemSelectedInvertImage = true,

                MenuItemInvertExpandArrow = true,
                MenuItemPressedInvertExpandArrow = true,
                MenuItemSelectedInvertExpandArrow = true,

                SeparatorColor = Color.FromArgb(48, 50, 55),
                RoundedCorners = Controls.RoundedCorners.Default
            };

            // Same 92, 77, 30 the three grid palettes use for SelectedItemHighlightColor.
            HighlightColor = Color.FromArgb(92, 77, 30);

            // Mentions of others use 111, 199, 214 on 23, 51, 58, the same fill as contact tokens.
            // Mentions of the current user use 240, 198, 116 on 58, 50, 32.
            ChatMentionForeColor = Color.FromArgb(111, 199, 214);
            ChatMentionBackColor = Color.FromArgb(23, 51, 58);
            ChatMentionMeForeColor = Color.FromArgb(240, 198, 116);
            ChatMentionMeBackColor = Color.FromArgb(58, 50, 32);
            // Reactions use 214, 219, 225 on 53, 56, 61. The current user's own reactions reuse
            // the mention colors 111, 199, 214 on 23, 51, 58.
            ChatReactionForeColor = Color.FromArgb(214, 219, 225);
            ChatReactionBackColor = Color.FromArgb(53, 56, 61);
            ChatReactionMeForeColor = Color.FromArgb(111, 199, 214);
            ChatReactionMeBackColor = Color.FromArgb(23, 51, 58);
            ChatThreadReplyForeColor = Color.FromArgb(111, 199, 214);

            // Add member icon uses 43, 163, 180, the lighter accent also used for focus borders.
            ChatAddMemberIconColor = Color.FromArgb(43, 163, 180);

            // New message separator uses 240, 85, 93, the same value as the current time line and
            // recent counts.
            ChatNewMessageSeparatorColor = Color.FromArgb(240, 85, 93);
            ChatSelectedMessageBackColor = Color.FromArgb(46, 48, 53);
            ChatSelectedMessageForeColor = Color.FromArgb(242, 244, 248);
            // Starred messages reuse InformationBarBackground (51, 46, 28).
            ChatStarredMessageBackColor = Color.FromArgb(51, 46, 28);
            ChatDateSeparatorLine = Color.FromArgb(46, 48, 53);

            // Tooltip 21, 22, 24, almost as dark as the freebusy background. Menu items on hover
            // use 39, 41, 46.
            ChatMessageMenuTooltipBackColor = Color.FromArgb(21, 22, 24);
            ChatMessageMenuTooltipForeColor = Color.FromArgb(242, 244, 248);
            ChatMessageMenuItemHoverBackColor = Color.FromArgb(39, 41, 46);
            // Send button radius 8, the same as RoundedCornersRadius.
            ChatMessageSendButtonCornerRadius = 8;

            // Thread box 32, 34, 38 with a 48, 50, 55 border and radius 16, twice the general
            // rounded corner radius.
            ChatThreadBoxBackColor = Color.FromArgb(32, 34, 38);
            ChatThreadBoxCornerRadius = 16;
            ChatThreadBoxBorderColor = Color.FromArgb(48, 50, 55);

            // Message menu: 39, 41, 46 background and 167, 173, 181 text. The date separator fill
            // 46, 48, 53 matches ChatDateSeparatorLine, so the line and its label background carry
            // no contrast.
            ChatMessageMenuBorderColor = Color.FromArgb(48, 50, 55);
            ChatMessageMenuBackground = Color.FromArgb(39, 41, 46);
            ChatMessageMenuForeground = Color.FromArgb(167, 173, 181);
            ChatDateSeparatorBackground = Color.FromArgb(46, 48, 53);
            ChatDateSeparatorForeground = Color.FromArgb(167, 173, 181);

            // Summary border 194, 198, 206, the same value SummarizeButtonColors uses for its
            // border in all states.
            ConversationSummaryBorderColor = Color.FromArgb(194, 198, 206);
            ConversationSummarySubjectColor = Color.FromArgb(242, 244, 248);
            ConversationSummaryErrorColor = Color.FromArgb(141, 146, 164);

            // All inversion flags are false and all split lines have alpha 0. At rest, text is
            // white over a transparent fill. On hover the fill becomes 235, 235, 235 with 18, 19,
            // 22 text, and checked and pressed keep that dark text over a transparent fill.
            SummarizeButtonColors = new CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = false,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = false,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderColor = Color.FromArgb(194, 198, 206),

                ButtonHoverBackColor = Color.FromArgb(235, 235, 235),
                ButtonHoverTextColor = Color.FromArgb(18, 19, 22),
                ButtonBorderHoverColor = Color.FromArgb(194, 198, 206),

                ButtonCheckedBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonCheckedTextColor = Color.FromArgb(18, 19, 22),
                ButtonBorderCheckedColor = Color.FromArgb(194, 198, 206),

                ButtonPressedBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonPressedTextColor = Color.FromArgb(18, 19, 22),
                ButtonBorderPressedColor = Color.FromArgb(194, 198, 206),

                ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDisabledTextColor = Color.FromArgb(130, 131, 134),
                ButtonBorderDisabledColor = Color.FromArgb(194, 198, 206),

                ButtonInvertImage = false,
                ButtonCheckedInvertImage = false,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = false,
                ButtonDisabledInvertImage = false
            };

            // Suggestion background 32, 34, 38, the same value as the mail body.
            AIChatSuggestionBackground = Color.FromArgb(32, 34, 38);
            // Reads the hover fill from the tool strip's plain button palette, which was set to
            // 47, 111, 122 above. This line must stay after that block; placed earlier it would
            // read whatever the palette held before this theme set it.
            AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // Placed after the last assignment, so whatever it examines is the finished theme,
            // with DefaultColorTheme.Instance passed in as its argument.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);

            // Built last, from the MenuColors object assigned above; the renderer receives that
            // object as it stands at this point.
            renderer = new ThemeToolStripRenderer(MenuColors);
        }
    }
}
