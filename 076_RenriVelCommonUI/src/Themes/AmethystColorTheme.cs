/*
 * Builds a complete dark purple palette in a single parameterless constructor. It fills the theme
 * properties inherited from SerializableColorTheme: plain colors, flags and sizes, plus grouped
 * color objects for grids, tree views, calendars, cards, tabs, buttons, check boxes, radio buttons
 * and menus. Most values are literal Color.FromArgb(r, g, b) calls, which give a fully opaque
 * color (alpha 255). A few later steps read earlier assignments: the sidebar box header copies the
 * maximized sidebar colors, ToggleColors is filled from CheckBoxColors, and the AI suggestion
 * hover reads the tool strip hover color. The constructor then calls CheckAllColorsAssigned with
 * DefaultColorTheme.Instance and builds the tool strip renderer from MenuColors, so those two
 * calls must stay last.
 */
using System.Drawing;

using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.ContextualRepliesColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.TreeViewColors;


namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Color theme.
    /// </summary>
    public class AmethystColorTheme : SerializableColorTheme
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AmethystColorTheme"/> class.
        /// </summary>
        public AmethystColorTheme()
        {
            // The values below pair light text, mostly (242, 244, 248), with dark fills such as
            // (27, 21, 30) and (38, 30, 42). A light background added here would not match this
            // flag.
            IsDarkTheme = true;
            // The constructor takes no arguments. Every instance therefore gets this same name and
            // the same values set below.
            Name = "Amethyst";
            // Header colors for the general data grid. Start, Middle and End hold the same value
            // in each state, so each state is one flat color. Hovered (27, 21, 30) is darker than
            // normal (38, 30, 42), and pressed (20, 16, 22) is darker again. The multiline sort
            // and select font colors use the lighter accent (212, 188, 238) normally and (182,
            // 150, 224) when hovered.
            DataGridHeaderColors = new CustomDataGridHeaderColors()
            {
                GridHeaderBorder = Color.FromArgb(27, 21, 30),

                GridHeaderStart = Color.FromArgb(38, 30, 42),
                GridHeaderMiddle = Color.FromArgb(38, 30, 42),
                GridHeaderEnd = Color.FromArgb(38, 30, 42),

                GridHeaderHoveredStart = Color.FromArgb(27, 21, 30),
                GridHeaderHoveredMiddle = Color.FromArgb(27, 21, 30),
                GridHeaderHoveredEnd = Color.FromArgb(27, 21, 30),

                GridHeaderPressedStart = Color.FromArgb(20, 16, 22),
                GridHeaderPressedMiddle = Color.FromArgb(20, 16, 22),
                GridHeaderPressedEnd = Color.FromArgb(20, 16, 22),

                GridHeaderFontColor = Color.FromArgb(168, 158, 173),
                GridMultilineHeaderSortFontColor = Color.FromArgb(212, 188, 238),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(182, 150, 224),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(212, 188, 238),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(182, 150, 224),
            };
            // Every Start/End pair here holds one color, so any gradient between them is flat.
            // Selected, focused, group-selected and sub-item-selected backgrounds all use the
            // accent (118, 80, 157). The matching inactive variants use (54, 43, 60). Each value
            // is its own FromArgb literal, and Color is a value type, so changing a color here
            // does not change the same color in the main-form or sidebar sets below.
            DataGridColors = new CustomDataGridColors()
            {
                GroupsBackgroundStart = Color.FromArgb(27, 21, 30),
                GroupsBackgroundEnd = Color.FromArgb(27, 21, 30),
                GroupsForeground = Color.FromArgb(168, 158, 173),
                GroupsBorder = Color.FromArgb(57, 45, 63),
                GroupsItemsCount = Color.FromArgb(142, 129, 148),

                GroupsSelectedBackgroundStart = Color.FromArgb(118, 80, 157),
                GroupsSelectedBackgroundEnd = Color.FromArgb(118, 80, 157),
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),
                GroupsFocusedBackgroundStart = Color.FromArgb(118, 80, 157),
                GroupsFocusedBackgroundEnd = Color.FromArgb(118, 80, 157),

                Background = Color.FromArgb(27, 21, 30),
                FontColor = Color.FromArgb(242, 244, 248),
                OddItemBackground = Color.FromArgb(44, 35, 48),
                SelectedItemBackgroundStart = Color.FromArgb(118, 80, 157),
                SelectedItemBackgroundEnd = Color.FromArgb(118, 80, 157),
                SelectedItemBackgroundInactiveStart = Color.FromArgb(54, 43, 60),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(54, 43, 60),

                SubItemsBackgroundStart = Color.FromArgb(47, 37, 52),
                SubItemsBackgroundEnd = Color.FromArgb(47, 37, 52),
                SubItemsSelectedBackgroundStart = Color.FromArgb(118, 80, 157),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(118, 80, 157),
                SubItemsBackgroundInactiveStart = Color.FromArgb(54, 43, 60),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(54, 43, 60),
                SubItemsFocusedBackgroundStart = Color.FromArgb(118, 80, 157),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(118, 80, 157),
                FocusedItemBackgroundStart = Color.FromArgb(118, 80, 157),
                FocusedItemBackgroundEnd = Color.FromArgb(118, 80, 157),

                SelectedItemBorder = Color.FromArgb(38, 30, 42),
                DisabledItemBorder = Color.FromArgb(38, 30, 42),
                SelectedItemFontColor = Color.FromArgb(242, 244, 248),

                GridColor = Color.FromArgb(38, 30, 42),
                AddItemLineColor = Color.FromArgb(182, 150, 224),
                AddItemLineForeColor = Color.FromArgb(168, 158, 173),

                UseRoundedCornersForDatagridSelection = true,

                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),

                FolderNameRSVPBorderColor = Color.FromArgb(72, 58, 79),
            };

            // Matches DataGridHeaderColors above field for field. It is still built from its own
            // literals, so a change made to one header set must be repeated in the other for the
            // two to stay alike.
            MainFormDataGridHeaderColors = new CustomDataGridHeaderColors()
            {
                GridHeaderBorder = Color.FromArgb(27, 21, 30),
                GridHeaderStart = Color.FromArgb(38, 30, 42),
                GridHeaderMiddle = Color.FromArgb(38, 30, 42),
                GridHeaderEnd = Color.FromArgb(38, 30, 42),

                GridHeaderHoveredStart = Color.FromArgb(27, 21, 30),
                GridHeaderHoveredMiddle = Color.FromArgb(27, 21, 30),
                GridHeaderHoveredEnd = Color.FromArgb(27, 21, 30),

                GridHeaderPressedStart = Color.FromArgb(20, 16, 22),
                GridHeaderPressedMiddle = Color.FromArgb(20, 16, 22),
                GridHeaderPressedEnd = Color.FromArgb(20, 16, 22),

                GridHeaderFontColor = Color.FromArgb(168, 158, 173),
                GridMultilineHeaderSortFontColor = Color.FromArgb(212, 188, 238),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(182, 150, 224),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(212, 188, 238),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(182, 150, 224),
            };
            // Differs from DataGridColors in six fields: GroupsForeground (192, 185, 195) instead
            // of (168, 158, 173), Background (32, 26, 35) instead of (27, 21, 30),
            // OddItemBackground (37, 29, 41) instead of (44, 35, 48), SelectedItemBorder set to
            // the accent (182, 150, 224), GridColor (20, 16, 22), and FolderNameRSVPBorderColor
            // set to Transparent. Every other field repeats the general grid values.
            MainFormDataGridColors = new CustomDataGridColors()
            {
                GroupsBackgroundStart = Color.FromArgb(27, 21, 30),
                GroupsBackgroundEnd = Color.FromArgb(27, 21, 30),
                GroupsForeground = Color.FromArgb(192, 185, 195),
                GroupsBorder = Color.FromArgb(57, 45, 63),
                GroupsItemsCount = Color.FromArgb(142, 129, 148),

                GroupsSelectedBackgroundStart = Color.FromArgb(118, 80, 157),
                GroupsSelectedBackgroundEnd = Color.FromArgb(118, 80, 157),
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),
                GroupsFocusedBackgroundStart = Color.FromArgb(118, 80, 157),
                GroupsFocusedBackgroundEnd = Color.FromArgb(118, 80, 157),

                Background = Color.FromArgb(32, 26, 35),
                FontColor = Color.FromArgb(242, 244, 248),
                OddItemBackground = Color.FromArgb(37, 29, 41),
                SelectedItemBackgroundStart = Color.FromArgb(118, 80, 157),
                SelectedItemBackgroundEnd = Color.FromArgb(118, 80, 157),
                SelectedItemBackgroundInactiveStart = Color.FromArgb(54, 43, 60),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(54, 43, 60),
                SubItemsBackgroundStart = Color.FromArgb(47, 37, 52),
                SubItemsBackgroundEnd = Color.FromArgb(47, 37, 52),
                SubItemsSelectedBackgroundStart = Color.FromArgb(118, 80, 157),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(118, 80, 157),
                SubItemsBackgroundInactiveStart = Color.FromArgb(54, 43, 60),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(54, 43, 60),
                SubItemsFocusedBackgroundStart = Color.FromArgb(118, 80, 157),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(118, 80, 157),
                FocusedItemBackgroundStart = Color.FromArgb(118, 80, 157),
                FocusedItemBackgroundEnd = Color.FromArgb(118, 80, 157),
                SelectedItemBorder = Color.FromArgb(182, 150, 224),
                DisabledItemBorder = Color.FromArgb(38, 30, 42),
                SelectedItemFontColor = Color.FromArgb(242, 244, 248),
                GridColor = Color.FromArgb(20, 16, 22),
                AddItemLineColor = Color.FromArgb(182, 150, 224),
                AddItemLineForeColor = Color.FromArgb(168, 158, 173),
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
                FolderNameRSVPBorderColor = Color.Transparent,
            };
            // Differs from DataGridColors only in the group background pair and Background. All
            // three are (38, 30, 42) here instead of (27, 21, 30), so groups and rows share one
            // fill. The remaining fields, including the odd-row shade (44, 35, 48), repeat the
            // general grid set.
            SidebarDataGridColors = new CustomDataGridColors()
            {
                GroupsBackgroundStart = Color.FromArgb(38, 30, 42),
                GroupsBackgroundEnd = Color.FromArgb(38, 30, 42),
                GroupsForeground = Color.FromArgb(168, 158, 173),
                GroupsBorder = Color.FromArgb(57, 45, 63),
                GroupsItemsCount = Color.FromArgb(142, 129, 148),

                GroupsSelectedBackgroundStart = Color.FromArgb(118, 80, 157),
                GroupsSelectedBackgroundEnd = Color.FromArgb(118, 80, 157),
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),
                GroupsFocusedBackgroundStart = Color.FromArgb(118, 80, 157),
                GroupsFocusedBackgroundEnd = Color.FromArgb(118, 80, 157),

                Background = Color.FromArgb(38, 30, 42),
                FontColor = Color.FromArgb(242, 244, 248),
                OddItemBackground = Color.FromArgb(44, 35, 48),
                SelectedItemBackgroundStart = Color.FromArgb(118, 80, 157),
                SelectedItemBackgroundEnd = Color.FromArgb(118, 80, 157),
                SelectedItemBackgroundInactiveStart = Color.FromArgb(54, 43, 60),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(54, 43, 60),
                SubItemsBackgroundStart = Color.FromArgb(47, 37, 52),
                SubItemsBackgroundEnd = Color.FromArgb(47, 37, 52),
                SubItemsSelectedBackgroundStart = Color.FromArgb(118, 80, 157),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(118, 80, 157),
                SubItemsBackgroundInactiveStart = Color.FromArgb(54, 43, 60),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(54, 43, 60),
                SubItemsFocusedBackgroundStart = Color.FromArgb(118, 80, 157),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(118, 80, 157),
                FocusedItemBackgroundStart = Color.FromArgb(118, 80, 157),
                FocusedItemBackgroundEnd = Color.FromArgb(118, 80, 157),
                SelectedItemBorder = Color.FromArgb(38, 30, 42),
                DisabledItemBorder = Color.FromArgb(38, 30, 42),
                SelectedItemFontColor = Color.FromArgb(242, 244, 248),
                GridColor = Color.FromArgb(38, 30, 42),
                AddItemLineColor = Color.FromArgb(182, 150, 224),
                AddItemLineForeColor = Color.FromArgb(168, 158, 173),
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
                FolderNameRSVPBorderColor = Color.FromArgb(72, 58, 79),
            };

            // A neutral gray with equal red, green and blue, unlike the purple-leaning grays used
            // elsewhere in this palette.
            NoItemsImageTintColor = Color.FromArgb(90, 90, 90);

            // The snooze text uses the accent (182, 150, 224). The same value is used for
            // AddItemLineColor, the search box active border and the focused input border.
            MainFormGridSnoozeFontColor = Color.FromArgb(182, 150, 224);
            // The conversation count badge uses background (47, 37, 52) with near-white text (242,
            // 244, 248). Its background matches the grid SubItemsBackground pair.
            MainFormGridConversationCountBackground = Color.FromArgb(47, 37, 52);
            MainFormGridConversationCountForeground = Color.FromArgb(242, 244, 248);
            // The row image tint (208, 203, 211) is brighter than the header image tint on the
            // next line, (153, 142, 159).
            MainFormGridImageTintColor = Color.FromArgb(208, 203, 211);
            MainFormGridHeaderImageTintColor = Color.FromArgb(153, 142, 159);
            // Matches MainFormDataGridColors.Background (32, 26, 35), so the folder header and the
            // main grid rows share one color.
            MainFormGridFolderHeader = Color.FromArgb(32, 26, 35);

            // The minimized and maximized sidebar backgrounds all hold (27, 21, 30), which equals
            // FormBackground. Both states and both gradient ends therefore look the same.
            SidebarMinimizedBackgroundStart = Color.FromArgb(27, 21, 30);
            SidebarMinimizedBackgroundEnd = Color.FromArgb(27, 21, 30);
            // These two maximized values are read back further down for
            // SidebarBoxExpandedHeaderStart and End. They must be assigned before those lines.
            SidebarMaximizedBackgroundStart = Color.FromArgb(27, 21, 30);
            SidebarMaximizedBackgroundEnd = Color.FromArgb(27, 21, 30);
            // The add-event text in the sidebar calendar's upper panel uses the accent (182, 150,
            // 224).
            SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(182, 150, 224);

            SidebarContactDetailsCaptionForeground = Color.FromArgb(242, 244, 248);

            // The settings icon color is the same (242, 244, 248) with and without the pointer
            // over it. Hovering therefore shows no color change.
            SidebarBoxSettingsIconOverColor = Color.FromArgb(242, 244, 248);
            SidebarBoxSettingsIconColor = Color.FromArgb(242, 244, 248);
            // Set to the integer 0. ItemHeaderFontSizeFactor further down is also set to 0.
            SidebarBoxHeaderFontSizeFactor = 0;
            SidebarBoxHeaderFontColor = Color.FromArgb(242, 244, 248);
            // The subtitle color (142, 129, 148) is dimmer than the header font (242, 244, 248) on
            // the line above. It matches GroupsItemsCount in the grid sets.
            SidebarBoxSubtitleFontColor = Color.FromArgb(142, 129, 148);
            // Color is a struct, so this copies the value SidebarMaximizedBackgroundStart holds
            // right now, which is (27, 21, 30). A later change to the maximized color elsewhere in
            // this constructor would not reach this property. Moving this line above the maximized
            // assignment would copy that property's earlier value instead.
            SidebarBoxExpandedHeaderStart = SidebarMaximizedBackgroundStart;
            // Same copy for the End value, which is also (27, 21, 30). It follows the same
            // ordering rule as the Start line above.
            SidebarBoxExpandedHeaderEnd = SidebarMaximizedBackgroundEnd;
            // Sidebar grid text is dimmer on each line: the first line (242, 244, 248), the second
            // (180, 171, 184), and the time (168, 158, 173).
            SidebarGridFirstLineColor = Color.FromArgb(242, 244, 248);
            SidebarGridSecondLineColor = Color.FromArgb(180, 171, 184);
            SidebarGridTimeColor = Color.FromArgb(168, 158, 173);

            // The popup form fill (38, 30, 42) is flat because Start and End are equal. Its border
            // (57, 45, 63) matches GroupsBorder and MenuBorder.
            PopupFormBackgroundStart = Color.FromArgb(38, 30, 42);
            PopupFormBackgroundEnd = Color.FromArgb(38, 30, 42);
            PopupFormBorder = Color.FromArgb(57, 45, 63);
            PopupFormForeground = Color.FromArgb(242, 244, 248);

            // The search box's active border uses the same accent as the focused input border,
            // (182, 150, 224).
            SearchBoxActiveBorderColor = Color.FromArgb(182, 150, 224);

            // These lines follow the sidebar grid pattern: the first line (242, 244, 248), the
            // second (180, 171, 184), then a third line (153, 142, 159), with the time at (168,
            // 158, 173).
            MessagesMultilineFirstLineColor = Color.FromArgb(242, 244, 248);
            MessagesMultilineSecondLineColor = Color.FromArgb(180, 171, 184);
            MessagesMultilineThirdLineColor = Color.FromArgb(153, 142, 159);
            MessagesMultilineTimeColor = Color.FromArgb(168, 158, 173);
            // The unread marker uses the accent (182, 150, 224). The hover flag color on the next
            // line is Transparent, which has alpha 0.
            MessagesUnreadMarkerColor = Color.FromArgb(182, 150, 224);
            MessagesHoverFlagUnreadColor = Color.Transparent;
            // The unread message fill (41, 31, 50) is flat because Start and End are equal. It is
            // a little more purple than the row background (27, 21, 30).
            MessagesUnreadBackgroundStart = Color.FromArgb(41, 31, 50);
            MessagesUnreadBackgroundEnd = Color.FromArgb(41, 31, 50);
            // The unread foreground is Transparent (alpha 0). UseMessagesUnreadColorsByDefault on
            // the next line is false.
            MessagesUnreadForeground = Color.Transparent;
            UseMessagesUnreadColorsByDefault = false;

            // Mail body text (229, 226, 231) is slightly dimmer than the subject color (242, 244,
            // 248) on this line.
            MailSubject = Color.FromArgb(242, 244, 248);
            MessagePanelBackground = Color.FromArgb(38, 30, 42);
            MailBackground = Color.FromArgb(38, 30, 42);
            MailForeground = Color.FromArgb(229, 226, 231);
            // The link color (212, 188, 238) is reused for Link, MailHeaderLink, tree first-level
            // text and the calendar today links. Visited links use (214, 168, 228) instead.
            MailLink = Color.FromArgb(212, 188, 238);
            MailLinkVisited = Color.FromArgb(214, 168, 228);
            // The anti-phishing bar uses the same (38, 30, 42) as MailBackground and
            // MessagePanelBackground, so it has no separate fill.
            AntiphishingBarBackground = Color.FromArgb(38, 30, 42);

            // The type is written as ContextualRepliesColors.ContextualRepliesColors because,
            // inside namespace RenriVel.Common.UI.Themes, the bare name first finds the child
            // namespace of that name. The inner `ButtonColors = { ... }` blocks have no `new`. C#
            // therefore assigns into objects that the ContextualRepliesColors constructor must
            // already have created. A null sub-object would throw NullReferenceException here. Two
            // palettes are filled: a light one with a white fill and (18, 19, 22) text, and a dark
            // one with a (35, 37, 35) fill.
            ContextualRepliesColors = new ContextualRepliesColors.ContextualRepliesColors()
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

            // The mail header fill (47, 37, 52) is slightly lighter than the mail body (38, 30,
            // 42). Its link color repeats MailLink.
            MailHeaderBackground = Color.FromArgb(47, 37, 52);
            MailHeaderLink = Color.FromArgb(212, 188, 238);
            MailHeaderForeground = Color.FromArgb(168, 158, 173);
            // The conversation line (72, 58, 79) matches DarkLine and the attachment borders.
            MailHeaderConversationLine = Color.FromArgb(72, 58, 79);
            // On hover only the badge background changes, from (54, 43, 60) to (63, 50, 70). The
            // foreground stays (180, 171, 184) in both states.
            MailHeaderConversationCountForeground = Color.FromArgb(180, 171, 184);
            MailHeaderConversationCountBackground = Color.FromArgb(54, 43, 60);
            MailHeaderConversationCountForegroundHover = Color.FromArgb(180, 171, 184);
            MailHeaderConversationCountBackgroundHover = Color.FromArgb(63, 50, 70);

            // The inactive and active form headers are both Transparent, and both header
            // foregrounds are (168, 158, 173). Header colors therefore do not tell an active form
            // from an inactive one.
            FormHeader = Color.Transparent;
            FormHeaderActive = Color.Transparent;
            FormHeaderForeground = Color.FromArgb(168, 158, 173);
            FormHeaderActiveForeground = Color.FromArgb(168, 158, 173);

            // (27, 21, 30) is the darkest common surface here. Grid rows, tree backgrounds, the
            // sidebar and widget-free areas reuse it.
            FormBackground = Color.FromArgb(27, 21, 30);
            FormForeground = Color.FromArgb(242, 244, 248);

            // Caption buttons have every border Transparent and a Transparent normal background.
            // Only hover (123, 91, 154), checked (108, 73, 143) and pressed (20, 16, 22) get a
            // fill. All invert flags are true except the two disabled ones. The split-line colors
            // match ButtonColors below, but the fill and text colors differ.
            FormCaptionButtonColors = new CustomButtonColors()
            {
                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(94, 75, 104),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(168, 158, 173),
                ButtonHoverBackColor = Color.FromArgb(123, 91, 154),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,
                ButtonCheckedBackColor = Color.FromArgb(108, 73, 143),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonPressedBackColor = Color.FromArgb(20, 16, 22),
                ButtonPressedTextColor = Color.FromArgb(168, 158, 173),
                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(109, 98, 114),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false,
            };
            // The pressed value (20, 16, 22) repeats ButtonPressedBackColor in
            // FormCaptionButtonColors. The over and checked values on the next two lines both
            // equal FormBackground (27, 21, 30).
            FormCaptionButtonBackgroundPressed = Color.FromArgb(20, 16, 22);
            FormCaptionButtonBackgroundOver = Color.FromArgb(27, 21, 30);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(27, 21, 30);

            // The send-mail and read-mail forms share (38, 30, 42), the same value as
            // MailBackground.
            SendMailFormBackground = Color.FromArgb(38, 30, 42);
            ReadMailFormBackground = Color.FromArgb(38, 30, 42);

            MainFormBackgroundStart = Color.FromArgb(38, 30, 42);
            MainFormBackgroundEnd = Color.FromArgb(38, 30, 42);
            MainFormHeader = Color.FromArgb(38, 30, 42);
            MainFormHeaderActive = Color.Transparent;

            // The border line (82, 65, 90) matches UnfocusedInputControlBorder and the
            // ButtonColors normal border. BorderLineActive on the next line is Transparent.
            BorderLine = Color.FromArgb(82, 65, 90);
            BorderLineActive = Color.Transparent;
            // DarkLine (72, 58, 79) and LightLine (57, 45, 63) are separate values. DarkLine is
            // reused for the mail header conversation line and the attachment borders.
            DarkLine = Color.FromArgb(72, 58, 79);
            LightLine = Color.FromArgb(57, 45, 63);

            // The information bar uses a yellow-brown fill (51, 46, 28) with pale yellow text
            // (237, 223, 163), set apart from the purple palette. ChatStarredMessageBackColor
            // reuses this fill.
            InformationBarBackground = Color.FromArgb(51, 46, 28);
            InformationBarForeground = Color.FromArgb(237, 223, 163);

            // The main form's information bar does not use the yellow pair above. It takes the
            // ordinary surface (38, 30, 42) and near-white text instead.
            MainFormInformationBarBackground = Color.FromArgb(38, 30, 42);
            MainFormInformationBarForeground = Color.FromArgb(242, 244, 248);

            // The placeholder gray (121, 108, 127) is also used for the calendar month-view week
            // numbers.
            PlaceholderText = Color.FromArgb(121, 108, 127);
            Link = Color.FromArgb(212, 188, 238);

            // A focused input gets the accent border (182, 150, 224). Other focused controls get
            // pure white (255, 255, 255). Unfocused inputs fall back to (82, 65, 90).
            FocusedInputControlBorder = Color.FromArgb(182, 150, 224);
            FocusedControlBorder = Color.FromArgb(255, 255, 255);
            UnfocusedInputControlBorder = Color.FromArgb(82, 65, 90);

            // Another factor set to the integer 0, matching SidebarBoxHeaderFontSizeFactor.
            ItemHeaderFontSizeFactor = 0;
            Label = Color.FromArgb(168, 158, 173);
            // (109, 98, 114) is the disabled text color used across the button sets, menus and the
            // slider bar background.
            LabelDisabled = Color.FromArgb(109, 98, 114);

            TextBoxBackground = Color.FromArgb(38, 30, 42);
            TextBoxForeground = Color.FromArgb(242, 244, 248);
            // The disabled and read-only text boxes use identical pairs: background (54, 43, 60)
            // and text (168, 158, 173). These colors alone cannot tell the two states apart.
            TextBoxDisabledBackground = Color.FromArgb(54, 43, 60);
            TextBoxDisabledForeground = Color.FromArgb(168, 158, 173);
            TextBoxReadOnlyBackground = Color.FromArgb(54, 43, 60);
            TextBoxReadOnlyForeground = Color.FromArgb(168, 158, 173);

            // A contact entry uses a dark purple fill (53, 39, 64) with an accent border. The
            // selected variant below changes only its fill, to (130, 91, 170), and keeps the same
            // text and border.
            TextBoxContactForeground = Color.FromArgb(242, 244, 248);
            TextBoxContactBackground = Color.FromArgb(53, 39, 64);
            TextBoxContactBorder = Color.FromArgb(182, 150, 224);

            TextBoxSelectedContactForeground = Color.FromArgb(242, 244, 248);
            TextBoxSelectedContactBackground = Color.FromArgb(130, 91, 170);
            TextBoxSelectedContactBorder = Color.FromArgb(182, 150, 224);

            // The text selection highlight uses the shared accent (118, 80, 157), the same color
            // as selected grid rows and tree items.
            TextBoxHighlight = Color.FromArgb(118, 80, 157);
            TextBoxHighlightText = Color.FromArgb(242, 244, 248);

            // Six state blocks are filled through nested initializers, which assign into
            // sub-objects that the CustomRadioButtonColors constructor must already hold. No
            // pressed states are set. The enabled states keep a white (255, 255, 255) fill even
            // though the theme is dark. Only the two hover states use (95, 60, 131): as the inner
            // border when checked and as the outer border when unchecked.
            RadioButtonColors = new CustomRadioButtonColors()
            {
                CheckedColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.Transparent,
                    BorderShadow = Color.Transparent,
                    InnerBorder = Color.FromArgb(182, 150, 224)
                },
                CheckedHoverColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.Transparent,
                    BorderShadow = Color.Transparent,
                    InnerBorder = Color.FromArgb(95, 60, 131)
                },
                UncheckedColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.FromArgb(219, 219, 219),
                    BorderShadow = Color.FromArgb(229, 229, 229),
                    InnerBorder = Color.Transparent
                },
                UncheckedHoverColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.FromArgb(95, 60, 131),
                    BorderShadow = Color.FromArgb(229, 229, 229),
                    InnerBorder = Color.Transparent
                },
                DisabledCheckedColors =
                {
                    Background = Color.FromArgb(188, 188, 188),
                    Border = Color.FromArgb(214, 214, 214),
                    BorderShadow = Color.Transparent,
                    InnerBorder = Color.FromArgb(237, 237, 237)
                },
                DisabledUncheckedColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    BorderShadow = Color.FromArgb(237, 237, 237),
                    InnerBorder = Color.Transparent
                }
            };
            // Twenty-four state blocks: twelve plain ones and twelve Override blocks with the same
            // state names. Plain checked and indeterminate states use (118, 80, 157). Override
            // states use (156, 6, 220), with (105, 1, 149) on hover, and unchecked override fills
            // are (239, 199, 255). Checked hover lightens to (126, 90, 163), while indeterminate
            // hover darkens to (95, 60, 131). Every disabled block, plain or override, uses (237,
            // 237, 237), (219, 219, 219) and (188, 188, 188).
            CheckBoxColors = new CustomCheckBoxColors()
            {
                CheckedColors =
                {
                    Background = Color.FromArgb(118, 80, 157),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255),
                },
                CheckedPressedColors =
                {
                    Background = Color.FromArgb(118, 80, 157),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedHoverColors =
                {
                    Background = Color.FromArgb(126, 90, 163),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedDisabledColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.FromArgb(188, 188, 188)
                },
                UncheckedColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.Transparent
                },
                UncheckedPressedColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.Transparent
                },
                UncheckedHoverColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.FromArgb(95, 60, 131),
                    Checkmark = Color.Transparent
                },
                UncheckedDisabledColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.Transparent
                },
                IndeterminateColors =
                {
                    Background = Color.FromArgb(118, 80, 157),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminatePressedColors =
                {
                    Background = Color.FromArgb(118, 80, 157),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminateHoverColors =
                {
                    Background = Color.FromArgb(95, 60, 131),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminateDisabledColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.FromArgb(188, 188, 188)
                },
                CheckedOverrideColors =
                {
                    Background = Color.FromArgb(156, 6, 220),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255),
                },
                CheckedPressedOverrideColors =
                {
                    Background = Color.FromArgb(156, 6, 220),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedHoverOverrideColors =
                {
                    Background = Color.FromArgb(105, 1, 149),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedDisabledOverrideColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.FromArgb(188, 188, 188)
                },
                UncheckedOverrideColors =
                {
                    Background = Color.FromArgb(239, 199, 255),
                    Border = Color.FromArgb(156, 6, 220),
                    Checkmark = Color.Transparent
                },
                UncheckedPressedOverrideColors =
                {
                    Background = Color.FromArgb(239, 199, 255),
                    Border = Color.FromArgb(156, 6, 220),
                    Checkmark = Color.Transparent
                },
                UncheckedHoverOverrideColors =
                {
                    Background = Color.FromArgb(239, 199, 255),
                    Border = Color.FromArgb(105, 1, 149),
                    Checkmark = Color.Transparent
                },
                UncheckedDisabledOverrideColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.Transparent
                },
                IndeterminateOverrideColors =
                {
                    Background = Color.FromArgb(156, 6, 220),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminatePressedOverrideColors =
                {
                    Background = Color.FromArgb(156, 6, 220),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminateHoverOverrideColors =
                {
                    Background = Color.FromArgb(105, 1, 149),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminateDisabledOverrideColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.FromArgb(188, 188, 188)
                }
            };
            // ToggleColors is created empty and then filled from CheckBoxColors on the next line.
            // That line must stay below the CheckBoxColors block, or it would read whatever
            // CheckBoxColors held earlier. The cast reaches ReadFromCheckBoxColors on the instance
            // just stored. It cannot fail here, because the property was assigned a
            // CustomToggleColors one line earlier.
            ToggleColors = new CustomToggleColors();
            ((CustomToggleColors)ToggleColors).ReadFromCheckBoxColors(CheckBoxColors);

            // Both splitter-line flags are set to true.
            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;

            GroupHeaderBackground = Color.FromArgb(47, 37, 52);
            GroupHeaderForeground = Color.FromArgb(242, 244, 248);

            WizardHeaderBackground = Color.FromArgb(27, 21, 30);
            WizardHeaderForeground = Color.FromArgb(242, 244, 248);

            // Tree view colors for general use, with background (38, 30, 42). Selected items get
            // the accent fill and accent border. Inactive selections get (54, 43, 60) with a
            // Transparent border. Item images are tinted (168, 137, 191), brightening to (238,
            // 224, 250) when selected.
            TreeViewColors = new CustomTreeViewColors()
            {
                FirstLevelForeground = Color.FromArgb(212, 188, 238),
                Foreground = Color.FromArgb(242, 244, 248),
                Background = Color.FromArgb(38, 30, 42),
                SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemBackgroundStart = Color.FromArgb(118, 80, 157),
                SelectedItemBackgroundEnd = Color.FromArgb(118, 80, 157),
                SelectedItemBorder = Color.FromArgb(182, 150, 224),
                SelectedInactiveItemBackgroundStart = Color.FromArgb(54, 43, 60),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(54, 43, 60),
                SelectedInactiveItemBorder = Color.Transparent,
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(212, 188, 238),
                UnselectableNodeForeground = Color.FromArgb(109, 109, 109),
                ItemImageColor = Color.FromArgb(168, 137, 191),
                SelectedItemImageColor = Color.FromArgb(238, 224, 250),
                SelectedInactiveItemImageColor = Color.FromArgb(153, 142, 159)
            };
            // Identical to TreeViewColors above except Background, which is (27, 21, 30) here
            // instead of (38, 30, 42). The two sets come from separate literals, so an edit must
            // be made in both.
            MainFormTreeViewColors = new CustomTreeViewColors()
            {
                FirstLevelForeground = Color.FromArgb(212, 188, 238),
                Foreground = Color.FromArgb(242, 244, 248),
                Background = Color.FromArgb(27, 21, 30),
                SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemBackgroundStart = Color.FromArgb(118, 80, 157),
                SelectedItemBackgroundEnd = Color.FromArgb(118, 80, 157),
                SelectedItemBorder = Color.FromArgb(182, 150, 224),
                SelectedInactiveItemBackgroundStart = Color.FromArgb(54, 43, 60),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(54, 43, 60),
                SelectedInactiveItemBorder = Color.Transparent,
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(212, 188, 238),
                UnselectableNodeForeground = Color.FromArgb(109, 109, 109),
                ItemImageColor = Color.FromArgb(168, 137, 191),
                SelectedItemImageColor = Color.FromArgb(238, 224, 250),
                SelectedInactiveItemImageColor = Color.FromArgb(153, 142, 159)
            };

            // The corner radius is the integer 100. MessageDetailAttachmentCornerRadius,
            // CategoryCornerRadius and the dot radii use the same literal.
            AttachmentCornerRadius = 100;
            // Attachments sit on (27, 21, 30) with a (72, 58, 79) border. When selected, they
            // switch to the fill (130, 91, 170) and the border (168, 158, 173).
            AttachmentBackground = Color.FromArgb(27, 21, 30);
            AttachmentBorder = Color.FromArgb(72, 58, 79);
            AttachmentSelectedBorder = Color.FromArgb(168, 158, 173);
            AttachmentSelectedBackground = Color.FromArgb(130, 91, 170);

            // The inactive arrows (142, 129, 148) match GroupsItemsCount and
            // SidebarBoxSubtitleFontColor.
            AttachmentsInactiveArrows = Color.FromArgb(142, 129, 148);

            // Text is (242, 244, 248) whether selected or not. Selection shows only through fill
            // and border.
            AttachmentText = Color.FromArgb(242, 244, 248);
            AttachmentSelectedText = Color.FromArgb(242, 244, 248);

            // These seven message-detail values repeat the Attachment values one for one: radius
            // 100, border (72, 58, 79), selected border (168, 158, 173), selected fill (130, 91,
            // 170), both text colors, and background (27, 21, 30).
            MessageDetailAttachmentCornerRadius = 100;
            MessageDetailAttachmentBorder = Color.FromArgb(72, 58, 79);
            MessageDetailAttachmentSelectedBorder = Color.FromArgb(168, 158, 173);
            MessageDetailAttachmentSelectedBackground = Color.FromArgb(130, 91, 170);
            MessageDetailAttachmentText = Color.FromArgb(242, 244, 248);
            MessageDetailAttachmentSelectedText = Color.FromArgb(242, 244, 248);
            MessageDetailAttachmentBackground = Color.FromArgb(27, 21, 30);

            CategoryCornerRadius = 100;

            // The header icon goes from (168, 158, 173) to (242, 244, 248) under the pointer,
            // unlike the sidebar settings icon, which keeps one color.
            NotificationWindowHeaderIconColor = Color.FromArgb(168, 158, 173);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(242, 244, 248);
            NotificationWindowHeaderForeground = Color.FromArgb(242, 244, 248);
            NotificationWindowForeground = Color.FromArgb(242, 244, 248);
            NotificationWindowGrayText = Color.FromArgb(180, 171, 184);
            // The window body (38, 30, 42) and header (27, 21, 30) each have equal Start and End
            // values. The header border is Transparent, and the outer border is (57, 45, 63).
            NotificationWindowBackgroundStart = Color.FromArgb(38, 30, 42);
            NotificationWindowBackgroundEnd = Color.FromArgb(38, 30, 42);
            NotificationWindowHeaderStart = Color.FromArgb(27, 21, 30);
            NotificationWindowHeaderEnd = Color.FromArgb(27, 21, 30);
            NotificationWindowHeaderBorder = Color.Transparent;
            NotificationWindowBorder = Color.FromArgb(57, 45, 63);
            // The gradient angle is the integer 0, and the next line turns rounded corners on.
            NotificationWindowBackgroundGradientAngle = 0;
            NotificationWindowUseRoundedCorners = true;

            // Both unread count styles have Transparent backgrounds and outlines, so only the text
            // color shows. Normal counts use (212, 188, 238), and warnings use red (240, 85, 93).
            UnreadCountBackground = Color.Transparent;
            UnreadCountWarningBackground = Color.Transparent;
            UnreadCountForeground = Color.FromArgb(212, 188, 238);
            UnreadCountWarningForeground = Color.FromArgb(240, 85, 93);
            UnreadCountOutline = Color.Transparent;
            UnreadCountWarningOutline = Color.Transparent;

            // Account warnings use orange (245, 166, 35), lightening to (247, 184, 74) on hover.
            AccountWarning = Color.FromArgb(245, 166, 35);
            AccountWarningHover = Color.FromArgb(247, 184, 74);

            // Recent counts and the recent dot share red (240, 85, 93). Their backgrounds and
            // outlines are Transparent except the dot fill.
            RecentCountForeground = Color.FromArgb(240, 85, 93);
            RecentCountBackground = Color.Transparent;
            RecentCountOutline = Color.Transparent;
            RecentDotBackground = Color.FromArgb(240, 85, 93);
            RecentDotOutline = Color.Transparent;
            RecentDotCornerRadius = 100;

            // Both tab badges sit on (63, 50, 70). Recent text is red (240, 85, 93), and unread
            // text is near-white.
            CategoryTabRecentCountBadgeForeground = Color.FromArgb(240, 85, 93);
            CategoryTabUnreadCountBadgeForeground = Color.FromArgb(242, 244, 248);
            CategoryTabRecentCountBadgeBackground = Color.FromArgb(63, 50, 70);
            CategoryTabUnreadCountBadgeBackground = Color.FromArgb(63, 50, 70);
            CategoryTabRecentCountBadgeOutline = Color.Transparent;
            CategoryTabUnreadCountBadgeOutline = Color.Transparent;
            // Both badge corner radii are the integer 4, both vertical offsets are 50, and the
            // shared font-size value is 80.
            CategoryTabRecentCountBadgeCornerRadius = 4;
            CategoryTabUnreadCountBadgeCornerRadius = 4;
            CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabCountBadgeFontSizePercentage = 80;
            // The recent dot is red, and the unread dot uses the selection accent (118, 80, 157).
            // Both have Transparent outlines.
            CategoryTabRecentDotBackground = Color.FromArgb(240, 85, 93);
            CategoryTabUnreadDotBackground = Color.FromArgb(118, 80, 157);
            CategoryTabRecentDotOutline = Color.Transparent;
            CategoryTabUnreadDotOutline = Color.Transparent;
            // Both dot radii are 100 and the diameter is 5. Both vertical offsets are 50, matching
            // the badge offsets.
            CategoryTabRecentDotCornerRadius = 100;
            CategoryTabUnreadDotCornerRadius = 100;
            CategoryTabDotDiameter = 5;
            CategoryTabRecentDotVerticalOffsetPercentage = 50;
            CategoryTabUnreadDotVerticalOffsetPercentage = 50;

            // The widget header, body and border are all (20, 16, 22), so none of the three stands
            // apart from the others by color.
            WidgetHeaderStart = Color.FromArgb(20, 16, 22);
            WidgetHeaderEnd = Color.FromArgb(20, 16, 22);
            // Two header font colors are stored: a Dark variant (222, 218, 224) and a Light
            // variant (20, 16, 22).
            WidgetHeaderFontColorDark = Color.FromArgb(222, 218, 224);
            WidgetHeaderFontColorLight = Color.FromArgb(20, 16, 22);
            WidgetBackgroundStart = Color.FromArgb(20, 16, 22);
            WidgetBackgroundEnd = Color.FromArgb(20, 16, 22);
            WidgetBorder = Color.FromArgb(20, 16, 22);

            // The calendar has three text-area fills: working hours and the main background (32,
            // 26, 35), non-working hours (27, 21, 30), and all-day plus hours columns (38, 30,
            // 42). The current time line is red (240, 85, 93). The selected day and the today
            // circle use the accent (118, 80, 157). Both border-rendering flags are true, and the
            // transparency and gradient flags are false.
            CalendarColors = new CustomCalendarColors()
            {
                AllDayBackground = Color.FromArgb(38, 30, 42),
                HeaderBackgroundStart = Color.FromArgb(27, 21, 30),
                HeaderBackgroundEnd = Color.FromArgb(27, 21, 30),
                TodayHeaderBackgroundStart = Color.FromArgb(54, 43, 60),
                TodayHeaderBackgroundEnd = Color.FromArgb(54, 43, 60),
                HoursBackground = Color.FromArgb(38, 30, 42),
                MainNavigationBackground = Color.FromArgb(38, 30, 42),
                MainNavigationForeground = Color.FromArgb(242, 244, 248),
                HeaderFontColor = Color.FromArgb(242, 244, 248),
                TodayHeaderFontColor = Color.FromArgb(242, 244, 248),
                SubheaderBackground = Color.FromArgb(32, 26, 35),
                Background = Color.FromArgb(32, 26, 35),
                WorkingHoursBackground = Color.FromArgb(32, 26, 35),
                NonWorkingHoursBackground = Color.FromArgb(27, 21, 30),
                AllDayFontColor = Color.FromArgb(242, 244, 248),
                HoursFontColor = Color.FromArgb(242, 244, 248),
                SelectedDayBackground = Color.FromArgb(118, 80, 157),
                GridStrongLine = Color.FromArgb(57, 45, 63),
                GridLightLine = Color.FromArgb(47, 37, 52),
                GridVeryLightLine = Color.FromArgb(57, 45, 63),
                GridDarkLine = Color.FromArgb(57, 45, 63),
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(121, 108, 127),
                MonthViewTodayBorder = Color.FromArgb(182, 150, 224),
                MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderStart = Color.Transparent,
                MonthViewDayHeaderEnd = Color.Transparent,
                EvenMonthBackground = Color.FromArgb(38, 30, 42),
                HeaderBorder = Color.FromArgb(82, 65, 90),
                CurrentTimeLine = Color.FromArgb(240, 85, 93),
                SelectedEventBorder = Color.FromArgb(242, 244, 248),
                InvitationBorder = Color.FromArgb(20, 16, 22),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = Color.FromArgb(118, 80, 157),
                TodayLinkColor = Color.FromArgb(212, 188, 238),
                MoreEventsLinkColor = Color.FromArgb(212, 188, 238),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(25, 20, 27),
                AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248),
            };
            // Identical to CalendarColors field for field. It is still a separate object built
            // from its own literals, so the two must be edited together to stay alike.
            SidebarCalendarColors = new CustomCalendarColors()
            {
                AllDayBackground = Color.FromArgb(38, 30, 42),
                HeaderBackgroundStart = Color.FromArgb(27, 21, 30),
                HeaderBackgroundEnd = Color.FromArgb(27, 21, 30),
                TodayHeaderBackgroundStart = Color.FromArgb(54, 43, 60),
                TodayHeaderBackgroundEnd = Color.FromArgb(54, 43, 60),
                HoursBackground = Color.FromArgb(38, 30, 42),
                MainNavigationBackground = Color.FromArgb(38, 30, 42),
                MainNavigationForeground = Color.FromArgb(242, 244, 248),
                HeaderFontColor = Color.FromArgb(242, 244, 248),
                TodayHeaderFontColor = Color.FromArgb(242, 244, 248),
                SubheaderBackground = Color.FromArgb(32, 26, 35),
                Background = Color.FromArgb(32, 26, 35),
                WorkingHoursBackground = Color.FromArgb(32, 26, 35),
                NonWorkingHoursBackground = Color.FromArgb(27, 21, 30),
                AllDayFontColor = Color.FromArgb(242, 244, 248),
                HoursFontColor = Color.FromArgb(242, 244, 248),
                SelectedDayBackground = Color.FromArgb(118, 80, 157),
                GridStrongLine = Color.FromArgb(57, 45, 63),
                GridLightLine = Color.FromArgb(47, 37, 52),
                GridVeryLightLine = Color.FromArgb(57, 45, 63),
                GridDarkLine = Color.FromArgb(57, 45, 63),
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(121, 108, 127),
                MonthViewTodayBorder = Color.FromArgb(182, 150, 224),
                MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderStart = Color.Transparent,
                MonthViewDayHeaderEnd = Color.Transparent,
                EvenMonthBackground = Color.FromArgb(38, 30, 42),
                HeaderBorder = Color.FromArgb(82, 65, 90),
                CurrentTimeLine = Color.FromArgb(240, 85, 93),
                SelectedEventBorder = Color.FromArgb(242, 244, 248),
                InvitationBorder = Color.FromArgb(20, 16, 22),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = Color.FromArgb(118, 80, 157),
                TodayLinkColor = Color.FromArgb(212, 188, 238),
                MoreEventsLinkColor = Color.FromArgb(212, 188, 238),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(25, 20, 27),
                AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248),
            };

            // The date-picker drop-down calendar hovers and marks today with the accent (118, 80,
            // 157). The selection uses the muted (57, 45, 63) for both fill and border.
            DateTimePickerCalendarColors = new CustomMonthCalendarColors()
            {
                Arrow = Color.FromArgb(192, 185, 195),
                Background = Color.FromArgb(38, 30, 42),
                Foreground = Color.FromArgb(242, 244, 248),
                HeaderForeground = Color.FromArgb(242, 244, 248),
                HigherViewHeaderForeground = Color.FromArgb(212, 188, 238),
                HoverBackground = Color.FromArgb(118, 80, 157),
                InactiveForeground = Color.FromArgb(192, 185, 195),
                SelectionBackground = Color.FromArgb(57, 45, 63),
                SelectionBorder = Color.FromArgb(57, 45, 63),
                SelectionForeground = Color.FromArgb(242, 244, 248),
                TodayBackground = Color.FromArgb(118, 80, 157),
                TodayForeground = Color.FromArgb(255, 255, 255),
                TodayLinkForeground = Color.FromArgb(212, 188, 238),
            };
            // Differs from DateTimePickerCalendarColors in two fields only: Background (27, 21,
            // 30) instead of (38, 30, 42), and HeaderForeground (192, 185, 195) instead of (242,
            // 244, 248).
            SidebarDateSelectorColors = new CustomMonthCalendarColors()
            {
                Arrow = Color.FromArgb(192, 185, 195),
                Background = Color.FromArgb(27, 21, 30),
                Foreground = Color.FromArgb(242, 244, 248),
                HeaderForeground = Color.FromArgb(192, 185, 195),
                HigherViewHeaderForeground = Color.FromArgb(212, 188, 238),
                HoverBackground = Color.FromArgb(118, 80, 157),
                InactiveForeground = Color.FromArgb(192, 185, 195),
                SelectionBackground = Color.FromArgb(57, 45, 63),
                SelectionBorder = Color.FromArgb(57, 45, 63),
                SelectionForeground = Color.FromArgb(242, 244, 248),
                TodayBackground = Color.FromArgb(118, 80, 157),
                TodayForeground = Color.FromArgb(255, 255, 255),
                TodayLinkForeground = Color.FromArgb(212, 188, 238),
            };

            // The tasks header uses (27, 21, 30). The dragged-task pointer uses the same red (240,
            // 85, 93) as the calendar's current time line.
            CalendarTasksHeaderBackground = Color.FromArgb(27, 21, 30);
            CalendarTasksDraggedTaskPointer = Color.FromArgb(240, 85, 93);

            // Date selector text is near-white. Inactive days use (192, 185, 195), matching
            // InactiveForeground in the month calendar sets.
            DateSelectorForeground = Color.FromArgb(242, 244, 248);
            DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(72, 58, 79);
            DateSelectorWeekNumbers = Color.FromArgb(168, 158, 173);
            DateSelectorInactiveForeground = Color.FromArgb(192, 185, 195);
            DateSelectorSelectionBorder = Color.FromArgb(57, 45, 63);
            DateSelectorSelectionBackgroundStart = Color.FromArgb(57, 45, 63);
            DateSelectorSelectionBackgroundEnd = Color.FromArgb(57, 45, 63);
            UseRoundedCornersForDateSelector = true;

            // Business cards draw a (72, 58, 79) border, switching to the accent border and accent
            // fill when selected. The card body and the area behind it are both (38, 30, 42).
            BusinessCardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.FromArgb(72, 58, 79),
                CardsSelectedBorder = Color.FromArgb(182, 150, 224),
                CardsSelectedBackground = Color.FromArgb(118, 80, 157),
                CardsSelectedInactiveBackground = Color.FromArgb(54, 43, 60),
                Background = Color.FromArgb(38, 30, 42),
                CardsBackground = Color.FromArgb(38, 30, 42),
                CardsHorizontalLine = Color.Transparent,
            };
            // Identical to BusinessCardsColors in every field, built from separate literals.
            AttachmentCardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.FromArgb(72, 58, 79),
                CardsSelectedBorder = Color.FromArgb(182, 150, 224),
                CardsSelectedBackground = Color.FromArgb(118, 80, 157),
                CardsSelectedInactiveBackground = Color.FromArgb(54, 43, 60),
                Background = Color.FromArgb(38, 30, 42),
                CardsBackground = Color.FromArgb(38, 30, 42),
                CardsHorizontalLine = Color.Transparent,
            };
            // Same as the two card sets above except CardsBorder, which is Transparent here, so
            // unselected cards show no border color.
            CardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.Transparent,
                CardsSelectedBorder = Color.FromArgb(182, 150, 224),
                CardsSelectedBackground = Color.FromArgb(118, 80, 157),
                CardsSelectedInactiveBackground = Color.FromArgb(54, 43, 60),
                Background = Color.FromArgb(38, 30, 42),
                CardsBackground = Color.FromArgb(38, 30, 42),
                CardsHorizontalLine = Color.Transparent,
            };
            // Compared with CardsColors, the area behind the cards becomes (54, 43, 60) and the
            // card body becomes Transparent. Cards therefore show the (54, 43, 60) area through
            // them.
            WizardCardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.Transparent,
                CardsSelectedBorder = Color.FromArgb(182, 150, 224),
                CardsSelectedBackground = Color.FromArgb(118, 80, 157),
                CardsSelectedInactiveBackground = Color.FromArgb(54, 43, 60),
                Background = Color.FromArgb(54, 43, 60),
                CardsBackground = Color.Transparent,
                CardsHorizontalLine = Color.Transparent
            };

            // Selector items sit on (20, 16, 22) with muted text (153, 142, 159). The selector
            // itself has a Transparent background and the same text color.
            ContactsSelectorItemBackground = Color.FromArgb(20, 16, 22);
            ContactsSelectorItemForeground = Color.FromArgb(153, 142, 159);
            ContactsSelectorForeground = Color.FromArgb(153, 142, 159);
            ContactsSelectorBackground = Color.Transparent;

            // The indeterminate bar runs the accent over (20, 16, 22). The determinate bar runs
            // the same accent over the lighter (54, 43, 60). The spinning wheel reuses the accent.
            ProgressBarInfiniteProgress = Color.FromArgb(182, 150, 224);
            ProgressBarInfiniteProgressBackground = Color.FromArgb(20, 16, 22);
            ProgressBarProgress = Color.FromArgb(182, 150, 224);
            ProgressBarBackground = Color.FromArgb(54, 43, 60);
            SpinningWheelForeground = Color.FromArgb(182, 150, 224);

            // The custom scrollbar colors on the next two lines go with this flag set to false.
            // The thumb brightens from (82, 65, 90) to (109, 98, 114) on hover.
            UseSystemScrollbar = false;
            ScrollbarThumb = Color.FromArgb(82, 65, 90);
            ScrollbarThumbHover = Color.FromArgb(109, 98, 114);

            // The slider has a near-white thumb and an accent-filled bar over a (109, 98, 114)
            // track.
            SliderThumb = Color.FromArgb(242, 244, 248);
            SliderBarBackground = Color.FromArgb(109, 98, 114);
            SliderBar = Color.FromArgb(182, 150, 224);

            // Tab pages use the standard surface (38, 30, 42) with near-white text.
            TabPageForeColor = Color.FromArgb(242, 244, 248);
            TabPageBackColor = Color.FromArgb(38, 30, 42);

            // Fore colors are white and back colors are Transparent for the active, inactive and
            // hover states alike, so these fields give the three states no distinct color.
            // TabUnderlineColor is the only accent. TabSpace is 6. SidebarTabColors below repeats
            // this set field for field.
            TabColors = new CustomTabColors()
            {
                TabForeColor = Color.FromArgb(255, 255, 255),
                TabBackColor = Color.Transparent,
                TabInactiveForeColor = Color.FromArgb(255, 255, 255),
                TabInactiveBackColor = Color.Transparent,
                TabHoverForeColor = Color.FromArgb(255, 255, 255),
                TabHoverBackColor = Color.Transparent,
                TabUnderlineColor = Color.FromArgb(182, 150, 224),
                TabBorderColor = Color.Transparent,
                TabSpace = 6
            };

            // Tab groups for sidebars (tabs over a header).
            SidebarTabColors = new CustomTabColors()
            {
                TabForeColor = Color.FromArgb(255, 255, 255),
                TabBackColor = Color.Transparent,
                TabInactiveForeColor = Color.FromArgb(255, 255, 255),
                TabInactiveBackColor = Color.Transparent,
                TabHoverForeColor = Color.FromArgb(255, 255, 255),
                TabHoverBackColor = Color.Transparent,
                TabUnderlineColor = Color.FromArgb(182, 150, 224),
                TabBorderColor = Color.Transparent,
                TabSpace = 6
            };

            // The collapsed and expanded headers, both borders and the box background all hold
            // (54, 43, 60). Expanding or collapsing therefore changes none of these colors. The
            // header icon uses (153, 142, 159), and spacing is 8.
            AccountWizardBoxHeaderCollapsed = Color.FromArgb(54, 43, 60);
            AccountWizardBoxHeaderExpanded = Color.FromArgb(54, 43, 60);
            AccountWizardBoxBorderCollapsed = Color.FromArgb(54, 43, 60);
            AccountWizardBoxBorderExpanded = Color.FromArgb(54, 43, 60);
            AccountWizardBoxBackground = Color.FromArgb(54, 43, 60);
            AccountWizardBoxHeaderIconColor = Color.FromArgb(153, 142, 159);
            AccountWizardBoxSpacing = 8;

            // The popup fill (63, 50, 70) matches ButtonColors.ButtonBackColor and the category
            // tab badge backgrounds.
            PopupBackground = Color.FromArgb(63, 50, 70);
            PopupText = Color.FromArgb(242, 244, 248);

            // The rounded corner radius is 8, the same literal as
            // ChatMessageSendButtonCornerRadius.
            RoundedCornersRadius = 8;

            // Three nested button sets plus a separator color are filled through initializers
            // without `new`, so CustomToolStripColors must construct those sub-objects itself.
            // ButtonColors gives every state a visible fill and border. HighlightedButtonColors
            // matches the top-level HighlightedButtonColors in every field except
            // ButtonDisabledInvertDropDownArrow, which is true here. UnderlinedButtonColors keeps
            // every background Transparent, so its states differ only through the underline fields
            // and the disabled text color.
            ToolStripColors = new CustomToolStripColors()
            {
                ButtonColors =
                {
                    ButtonDropDownSplitLineColor = Color.FromArgb(72, 58, 79),
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(212, 188, 238),
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                    ButtonInvertDropDownArrow = true,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = true,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = false,
                    ButtonBackColor = Color.FromArgb(47, 37, 52),
                    ButtonTextColor = Color.FromArgb(242, 244, 248),
                    ButtonHoverBackColor = Color.FromArgb(111, 80, 143),
                    ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                    ButtonBorderColor = Color.FromArgb(72, 58, 79),
                    ButtonBorderHoverColor = Color.FromArgb(182, 150, 224),
                    ButtonBorderPressedColor = Color.FromArgb(182, 150, 224),
                    ButtonBorderCheckedColor = Color.FromArgb(182, 150, 224),
                    ButtonBorderDisabledColor = Color.FromArgb(109, 98, 114),
                    ButtonCheckedBackColor = Color.FromArgb(95, 60, 131),
                    ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                    ButtonPressedBackColor = Color.FromArgb(95, 60, 131),
                    ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                    ButtonDisabledBackColor = Color.Transparent,
                    ButtonDisabledTextColor = Color.FromArgb(109, 98, 114),
                    ButtonInvertImage = true,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = false,
                },
                HighlightedButtonColors =
                {
                    ButtonDropDownSplitLineColor = Color.FromArgb(95, 60, 131),
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(95, 60, 131),
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                    ButtonInvertDropDownArrow = true,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = true,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = true,
                    ButtonBackColor = Color.FromArgb(118, 80, 157),
                    ButtonTextColor = Color.FromArgb(242, 244, 248),
                    ButtonHoverBackColor = Color.FromArgb(111, 80, 143),
                    ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                    ButtonBorderColor = Color.Transparent,
                    ButtonBorderHoverColor = Color.Transparent,
                    ButtonBorderPressedColor = Color.Transparent,
                    ButtonBorderCheckedColor = Color.Transparent,
                    ButtonBorderDisabledColor = Color.Transparent,
                    ButtonCheckedBackColor = Color.FromArgb(95, 60, 131),
                    ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                    ButtonPressedBackColor = Color.FromArgb(95, 60, 131),
                    ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                    ButtonDisabledBackColor = Color.FromArgb(67, 46, 83),
                    ButtonDisabledTextColor = Color.FromArgb(109, 98, 114),
                    ButtonInvertImage = true,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = false,
                },
                UnderlinedButtonColors =
                {
                    ButtonUnderline = Color.Transparent,
                    ButtonHoverUnderline = Color.FromArgb(182, 150, 224),
                    ButtonCheckedUnderline = Color.FromArgb(182, 150, 224),
                    ButtonPressedUnderline = Color.FromArgb(182, 150, 224),
                    ButtonDropDownSplitLineColor = Color.Transparent,
                    ButtonDropDownSplitLineHoverColor = Color.Transparent,
                    ButtonDropDownSplitLinePressedColor = Color.Transparent,
                    ButtonDropDownSplitLineCheckedColor = Color.Transparent,
                    ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                    ButtonInvertDropDownArrow = true,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = true,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = false,
                    ButtonBackColor = Color.Transparent,
                    ButtonTextColor = Color.FromArgb(242, 244, 248),
                    ButtonHoverBackColor = Color.Transparent,
                    ButtonHoverTextColor = Color.FromArgb(242, 244, 248),
                    ButtonBorderColor = Color.Transparent,
                    ButtonBorderHoverColor = Color.Transparent,
                    ButtonBorderPressedColor = Color.Transparent,
                    ButtonBorderCheckedColor = Color.Transparent,
                    ButtonBorderDisabledColor = Color.Transparent,
                    ButtonCheckedBackColor = Color.Transparent,
                    ButtonCheckedTextColor = Color.FromArgb(242, 244, 248),
                    ButtonPressedBackColor = Color.Transparent,
                    ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                    ButtonDisabledBackColor = Color.Transparent,
                    ButtonDisabledTextColor = Color.FromArgb(109, 98, 114),
                    ButtonInvertImage = true,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = false,
                },
                SeparatorColor = Color.FromArgb(72, 58, 79)
            };

            // Compared with ToolStripColors.UnderlinedButtonColors, this set adds visible fills
            // and different text. Hover gets (44, 40, 45) with white text. Checked and pressed get
            // (20, 16, 22), with white and accent text respectively. The underline, split-line,
            // border and invert fields are identical to that set.
            SidebarSelectorButtonColors = new CustomUnderlinedButtonColors()
            {
                ButtonUnderline = Color.Transparent,
                ButtonHoverUnderline = Color.FromArgb(182, 150, 224),
                ButtonCheckedUnderline = Color.FromArgb(182, 150, 224),
                ButtonPressedUnderline = Color.FromArgb(182, 150, 224),
                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.Transparent,
                ButtonDropDownSplitLinePressedColor = Color.Transparent,
                ButtonDropDownSplitLineCheckedColor = Color.Transparent,
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(242, 244, 248),
                ButtonHoverBackColor = Color.FromArgb(44, 40, 45),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,
                ButtonCheckedBackColor = Color.FromArgb(20, 16, 22),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonPressedBackColor = Color.FromArgb(20, 16, 22),
                ButtonPressedTextColor = Color.FromArgb(182, 150, 224),
                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(109, 98, 114),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false,
            };

            // The standard button fill is (63, 50, 70) with a (82, 65, 90) border. All borders
            // other than the normal one are Transparent. Hover (111, 80, 143) matches the tool
            // strip hover. Checked uses (95, 60, 131), pressed (53, 42, 58) and disabled (47, 37,
            // 52). The split-line values repeat FormCaptionButtonColors.
            ButtonColors = new CustomButtonColors()
            {
                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(94, 75, 104),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = Color.FromArgb(63, 50, 70),
                ButtonTextColor = Color.FromArgb(242, 244, 248),
                ButtonHoverBackColor = Color.FromArgb(111, 80, 143),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderColor = Color.FromArgb(82, 65, 90),
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,
                ButtonCheckedBackColor = Color.FromArgb(95, 60, 131),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonPressedBackColor = Color.FromArgb(53, 42, 58),
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                ButtonDisabledBackColor = Color.FromArgb(47, 37, 52),
                ButtonDisabledTextColor = Color.FromArgb(109, 98, 114),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false,
            };
            // The highlighted button is filled with the accent (118, 80, 157) and has no visible
            // border in any state. Checked and pressed share (95, 60, 131), and disabled uses (67,
            // 46, 83). ButtonDisabledInvertDropDownArrow is false here, the one difference from
            // the tool strip's highlighted set.
            HighlightedButtonColors = new CustomButtonColors()
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(95, 60, 131),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(95, 60, 131),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(118, 80, 157),
                ButtonTextColor = Color.FromArgb(242, 244, 248),
                ButtonHoverBackColor = Color.FromArgb(111, 80, 143),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,
                ButtonCheckedBackColor = Color.FromArgb(95, 60, 131),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonPressedBackColor = Color.FromArgb(95, 60, 131),
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                ButtonDisabledBackColor = Color.FromArgb(67, 46, 83),
                ButtonDisabledTextColor = Color.FromArgb(109, 98, 114),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false,
            };
            // CustomButtonBaseColors carries no split-line or drop-down arrow fields, so only
            // fills, borders, text and image flags are set. ButtonDisabledInvertImage is true
            // here, while every other button set in this constructor sets it to false. Checked
            // (108, 73, 143) and pressed (118, 80, 157) also differ from the standard button.
            OptionSelectorButtonColors = new CustomButtonBaseColors()
            {
                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(242, 244, 248),
                ButtonHoverBackColor = Color.FromArgb(123, 91, 154),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderColor = Color.FromArgb(82, 65, 90),
                ButtonBorderHoverColor = Color.FromArgb(182, 150, 224),
                ButtonBorderPressedColor = Color.FromArgb(182, 150, 224),
                ButtonBorderCheckedColor = Color.FromArgb(182, 150, 224),
                ButtonBorderDisabledColor = Color.Transparent,
                ButtonCheckedBackColor = Color.FromArgb(108, 73, 143),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonPressedBackColor = Color.FromArgb(118, 80, 157),
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(109, 98, 114),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = true
            };

            // Menus use the standard surface, with the accent for both the pressed and the
            // selected item. The checked item background is a light (235, 235, 235), and
            // MenuItemCheckedInvertImage is false, while the other invert flags are true. The
            // renderer on the last line is built from this object, so this assignment must come
            // before it.
            MenuColors = new MenuColors()
            {
                MenuBackColor = Color.FromArgb(38, 30, 42),
                MenuBorder = Color.FromArgb(57, 45, 63),
                MenuItemBorder = Color.Transparent,
                MenuItemPressedBackColor = Color.FromArgb(118, 80, 157),
                MenuItemSelectedBackColor = Color.FromArgb(118, 80, 157),
                MenuItemTextColor = Color.FromArgb(242, 244, 248),
                MenuItemDisabledTextColor = Color.FromArgb(109, 98, 114),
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
                SeparatorColor = Color.FromArgb(57, 45, 63),
                RoundedCorners = RoundedCorners.Default
            };

            // HighlightColor (92, 77, 30) matches SelectedItemHighlightColor in all three grid
            // sets above.
            HighlightColor = Color.FromArgb(92, 77, 30);


            // Mentions of others use the link color on (53, 39, 64). Reactions by the current user
            // (1233-1234) use the same pair. Mentions of the current user switch to gold (240,
            // 198, 116) on (58, 50, 32).
            ChatMentionForeColor = Color.FromArgb(212, 188, 238);
            ChatMentionBackColor = Color.FromArgb(53, 39, 64);
            ChatMentionMeForeColor = Color.FromArgb(240, 198, 116);
            ChatMentionMeBackColor = Color.FromArgb(58, 50, 32);
            // Other users' reactions use (222, 218, 224) on (63, 50, 70), the popup and badge
            // background.
            ChatReactionForeColor = Color.FromArgb(222, 218, 224);
            ChatReactionBackColor = Color.FromArgb(63, 50, 70);
            ChatReactionMeForeColor = Color.FromArgb(212, 188, 238);
            ChatReactionMeBackColor = Color.FromArgb(53, 39, 64);
            ChatThreadReplyForeColor = Color.FromArgb(212, 188, 238);
            ChatAddMemberIconColor = Color.FromArgb(182, 150, 224);
            // The new-message separator uses the shared red (240, 85, 93). The selected message
            // uses the inactive selection shade (54, 43, 60).
            ChatNewMessageSeparatorColor = Color.FromArgb(240, 85, 93);
            ChatSelectedMessageBackColor = Color.FromArgb(54, 43, 60);
            ChatSelectedMessageForeColor = Color.FromArgb(242, 244, 248);
            // A starred message reuses the information bar's yellow-brown (51, 46, 28). The date
            // separator line reuses (54, 43, 60).
            ChatStarredMessageBackColor = Color.FromArgb(51, 46, 28);
            ChatDateSeparatorLine = Color.FromArgb(54, 43, 60);

            // The tooltip fill (25, 20, 27) matches AllAttendeesFreebusyBackground in both
            // calendar sets. The menu item hover fill matches the grid sub-item background (47,
            // 37, 52).
            ChatMessageMenuTooltipBackColor = Color.FromArgb(25, 20, 27);
            ChatMessageMenuTooltipForeColor = Color.FromArgb(242, 244, 248);
            ChatMessageMenuItemHoverBackColor = Color.FromArgb(47, 37, 52);
            ChatMessageSendButtonCornerRadius = 8;
            ChatThreadBoxBackColor = Color.FromArgb(38, 30, 42);
            ChatThreadBoxCornerRadius = 16;
            ChatThreadBoxBorderColor = Color.FromArgb(57, 45, 63);
            ChatMessageMenuBorderColor = Color.FromArgb(57, 45, 63);
            ChatMessageMenuBackground = Color.FromArgb(47, 37, 52);
            ChatMessageMenuForeground = Color.FromArgb(180, 171, 184);
            // The date separator pill uses (54, 43, 60), the same color as the separator line,
            // with dimmer text (180, 171, 184).
            ChatDateSeparatorBackground = Color.FromArgb(54, 43, 60);
            ChatDateSeparatorForeground = Color.FromArgb(180, 171, 184);

            // The summary border (194, 198, 206) is a blue-leaning light gray outside the purple
            // palette. SummarizeButtonColors uses it for every border state.
            ConversationSummaryBorderColor = Color.FromArgb(194, 198, 206);
            ConversationSummarySubjectColor = Color.FromArgb(242, 244, 248);
            // The error text is (141, 146, 164).
            ConversationSummaryErrorColor = Color.FromArgb(141, 146, 164);

            // Every invert flag in this set is false, unlike the other button sets here. Normal
            // text is white on a Transparent fill. Hover switches to a light (235, 235, 235) fill
            // with dark (18, 19, 22) text. Checked and pressed keep a Transparent fill but use the
            // dark text color too. Disabled text is (130, 131, 134).
            SummarizeButtonColors = new CustomButtonColors()
            {
                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.Transparent,
                ButtonDropDownSplitLinePressedColor = Color.Transparent,
                ButtonDropDownSplitLineCheckedColor = Color.Transparent,
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = false,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = false,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(255, 255, 255),
                ButtonHoverBackColor = Color.FromArgb(235, 235, 235),
                ButtonHoverTextColor = Color.FromArgb(18, 19, 22),
                ButtonBorderColor = Color.FromArgb(194, 198, 206),
                ButtonBorderHoverColor = Color.FromArgb(194, 198, 206),
                ButtonBorderPressedColor = Color.FromArgb(194, 198, 206),
                ButtonBorderCheckedColor = Color.FromArgb(194, 198, 206),
                ButtonBorderDisabledColor = Color.FromArgb(194, 198, 206),
                ButtonCheckedBackColor = Color.Transparent,
                ButtonCheckedTextColor = Color.FromArgb(18, 19, 22),
                ButtonPressedBackColor = Color.Transparent,
                ButtonPressedTextColor = Color.FromArgb(18, 19, 22),
                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(130, 131, 134),
                ButtonInvertImage = false,
                ButtonCheckedInvertImage = false,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = false,
                ButtonDisabledInvertImage = false
            };

            // The suggestion background is the standard surface (38, 30, 42).
            AIChatSuggestionBackground = Color.FromArgb(38, 30, 42);
            // Reads the tool strip's normal hover fill, (111, 80, 143), assigned in the
            // ToolStripColors block. Color is a struct, so the value is copied now. The line must
            // stay below that block, and a later change to the tool strip hover would not be seen
            // here.
            AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // This runs only after every property above is set, with the shared
            // DefaultColorTheme.Instance as its argument. A property assigned below this call
            // falls outside whatever it inspects, so new theme values belong above it.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);

            // The tool strip renderer is built last from the finished MenuColors. It is created
            // once per theme instance, in this constructor.
            renderer = new ThemeToolStripRenderer(MenuColors);
        }
    }
}
