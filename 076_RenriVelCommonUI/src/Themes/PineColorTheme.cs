/*
 * Builds a complete dark color theme in one parameterless constructor by giving fixed values to
 * the properties inherited from StandardSerializableColorTheme. Most values are opaque Color
 * structs made with Color.FromArgb. Related settings for grids, trees, calendars, cards, tabs,
 * buttons and menus live in their own objects; some are created with new and others are filled in
 * place through nested object initializers. A few steps read values set earlier in the same
 * constructor: the toggle colors are derived from CheckBoxColors, the chat-suggestion hover color
 * is read from ToolStripColors, and the renderer is built from MenuColors, so the order kept here
 * matters. The constructor ends by calling CheckAllColorsAssigned with DefaultColorTheme.Instance
 * and then creating the ThemeToolStripRenderer.
 */
using System.Drawing;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.ContextualRepliesColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.TreeViewColors;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// A pine color theme.
    /// </summary>
    public class PineColorTheme : StandardSerializableColorTheme
    {
        #region Pine Color Theme

        /// <summary>
        /// A constructor initializes color theme.
        /// </summary>
        public PineColorTheme()
        {
            // Name, Author and IsDarkTheme are identifying settings rather than colors; no other
            // assignment in this constructor reads them, so editing them leaves every color below
            // unchanged.
            Name = "Pine";
            // Author is stored as a literal string alongside the other settings.
            Author = "Alex Morgan";
            // Marks the palette as dark. The values below bear this out: backgrounds sit at low
            // channel values such as (21, 26, 23) and (28, 35, 31), while most text uses (242,
            // 244, 248).
            IsDarkTheme = true;

            // Header colors for the general data grid. Within each state, Start, Middle and End
            // receive one shared value, so the three stops carry no variation. The states step
            // darker from normal (28, 35, 31) to hovered (21, 26, 23) to pressed (15, 19, 16).
            // Color.FromArgb with three arguments gives alpha 255, so these colors are fully
            // opaque.
            DataGridHeaderColors = new CustomDataGridHeaderColors()
            {
                GridHeaderBorder = Color.FromArgb(21, 26, 23),
                GridHeaderStart = Color.FromArgb(28, 35, 31),
                GridHeaderMiddle = Color.FromArgb(28, 35, 31),
                GridHeaderEnd = Color.FromArgb(28, 35, 31),
                GridHeaderHoveredStart = Color.FromArgb(21, 26, 23),
                GridHeaderHoveredMiddle = Color.FromArgb(21, 26, 23),
                GridHeaderHoveredEnd = Color.FromArgb(21, 26, 23),
                GridHeaderPressedStart = Color.FromArgb(15, 19, 16),
                GridHeaderPressedMiddle = Color.FromArgb(15, 19, 16),
                GridHeaderPressedEnd = Color.FromArgb(15, 19, 16),
                GridHeaderFontColor = Color.FromArgb(153, 163, 178),
                GridMultilineHeaderSortFontColor = Color.FromArgb(95, 203, 153),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(39, 167, 108),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(95, 203, 153),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(27, 131, 84)
            };
            // Row and group colors for the general grid. Selected, focused and group-selected
            // states share the accent (27, 131, 84), and the Inactive variants drop to (42, 51,
            // 45). OddItemBackground (32, 40, 35) is set apart from Background (21, 26, 23).
            // SelectedItemBorder and GridColor are both (28, 35, 31) here.
            // SelectedItemHighlightColor (92, 77, 30) repeats the value later given to
            // HighlightColor.
            DataGridColors = new CustomDataGridColors()
            {
                //Folder Groups
                GroupsBackgroundStart = Color.FromArgb(21, 26, 23),
                GroupsBackgroundEnd = Color.FromArgb(21, 26, 23),
                GroupsForeground = Color.FromArgb(153, 163, 178),
                GroupsBorder = Color.FromArgb(43, 53, 47),
                GroupsItemsCount = Color.FromArgb(126, 135, 151),
                GroupsSelectedBackgroundStart = Color.FromArgb(27, 131, 84),
                GroupsSelectedBackgroundEnd = Color.FromArgb(27, 131, 84),
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),
                GroupsFocusedBackgroundStart = Color.FromArgb(27, 131, 84),
                GroupsFocusedBackgroundEnd = Color.FromArgb(27, 131, 84),

                Background = Color.FromArgb(21, 26, 23),
                FontColor = Color.FromArgb(242, 244, 248),
                OddItemBackground = Color.FromArgb(32, 40, 35),

                SubItemsBackgroundStart = Color.FromArgb(35, 43, 38),
                SubItemsBackgroundEnd = Color.FromArgb(35, 43, 38),

                SubItemsSelectedBackgroundStart = Color.FromArgb(27, 131, 84),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(27, 131, 84),

                //Inactive
                SubItemsBackgroundInactiveStart = Color.FromArgb(42, 51, 45),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(42, 51, 45),

                SubItemsFocusedBackgroundStart = Color.FromArgb(27, 131, 84),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(27, 131, 84),

                SelectedItemBackgroundStart = Color.FromArgb(27, 131, 84),
                SelectedItemBackgroundEnd = Color.FromArgb(27, 131, 84),

                //Inactive
                SelectedItemBackgroundInactiveStart = Color.FromArgb(42, 51, 45),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(42, 51, 45),

                FocusedItemBackgroundStart = Color.FromArgb(27, 131, 84),
                FocusedItemBackgroundEnd = Color.FromArgb(27, 131, 84),

                SelectedItemBorder = Color.FromArgb(28, 35, 31),
                DisabledItemBorder = Color.FromArgb(28, 35, 31),

                SelectedItemFontColor = Color.FromArgb(242, 244, 248),
                GridColor = Color.FromArgb(28, 35, 31),

                AddItemLineColor = Color.FromArgb(27, 131, 84),
                AddItemLineForeColor = Color.FromArgb(153, 163, 178),

                UseRoundedCornersForDatagridSelection = true,

                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
                FolderNameRSVPBorderColor = Color.FromArgb(59, 66, 78)
            };

            // A separate header object for the main form's grid, holding the same values as
            // DataGridHeaderColors. Because the two are built with their own new, a change made to
            // one is not seen by the other; keep both in step by hand when the headers should
            // match.
            MainFormDataGridHeaderColors = new CustomDataGridHeaderColors()
            {
                GridHeaderBorder = Color.FromArgb(21, 26, 23),
                GridHeaderStart = Color.FromArgb(28, 35, 31),
                GridHeaderMiddle = Color.FromArgb(28, 35, 31),
                GridHeaderEnd = Color.FromArgb(28, 35, 31),
                GridHeaderHoveredStart = Color.FromArgb(21, 26, 23),
                GridHeaderHoveredMiddle = Color.FromArgb(21, 26, 23),
                GridHeaderHoveredEnd = Color.FromArgb(21, 26, 23),
                GridHeaderPressedStart = Color.FromArgb(15, 19, 16),
                GridHeaderPressedMiddle = Color.FromArgb(15, 19, 16),
                GridHeaderPressedEnd = Color.FromArgb(15, 19, 16),
                GridHeaderFontColor = Color.FromArgb(153, 163, 178),
                GridMultilineHeaderSortFontColor = Color.FromArgb(95, 203, 153),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(39, 167, 108),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(95, 203, 153),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(27, 131, 84)
            };
            // Main form grid colors, a second object rather than a shared one. Compared with
            // DataGridColors, it uses Background (25, 31, 27), OddItemBackground (27, 33, 29), a
            // lighter GroupsForeground (179, 187, 201), GridColor (15, 19, 16) and the accent (27,
            // 131, 84) as SelectedItemBorder. Its FolderNameRSVPBorderColor uses the four-argument
            // FromArgb, whose first argument is alpha; alpha 0 makes the color fully transparent
            // whatever the RGB values.
            MainFormDataGridColors = new CustomDataGridColors()
            {
                //Folder Groups
                GroupsBackgroundStart = Color.FromArgb(21, 26, 23),
                GroupsBackgroundEnd = Color.FromArgb(21, 26, 23),
                GroupsForeground = Color.FromArgb(179, 187, 201),
                GroupsBorder = Color.FromArgb(43, 53, 47),
                GroupsItemsCount = Color.FromArgb(126, 135, 151),
                GroupsSelectedBackgroundStart = Color.FromArgb(27, 131, 84),
                GroupsSelectedBackgroundEnd = Color.FromArgb(27, 131, 84),
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),
                GroupsFocusedBackgroundStart = Color.FromArgb(27, 131, 84),
                GroupsFocusedBackgroundEnd = Color.FromArgb(27, 131, 84),

                Background = Color.FromArgb(25, 31, 27),
                FontColor = Color.FromArgb(242, 244, 248),
                OddItemBackground = Color.FromArgb(27, 33, 29),
                SubItemsBackgroundStart = Color.FromArgb(35, 43, 38),
                SubItemsBackgroundEnd = Color.FromArgb(35, 43, 38),

                SubItemsSelectedBackgroundStart = Color.FromArgb(27, 131, 84),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(27, 131, 84),

                //Inactive
                SubItemsBackgroundInactiveStart = Color.FromArgb(42, 51, 45),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(42, 51, 45),

                SubItemsFocusedBackgroundStart = Color.FromArgb(27, 131, 84),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(27, 131, 84),

                SelectedItemBackgroundStart = Color.FromArgb(27, 131, 84),
                SelectedItemBackgroundEnd = Color.FromArgb(27, 131, 84),

                //Inactive
                SelectedItemBackgroundInactiveStart = Color.FromArgb(42, 51, 45),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(42, 51, 45),

                FocusedItemBackgroundStart = Color.FromArgb(27, 131, 84),
                FocusedItemBackgroundEnd = Color.FromArgb(27, 131, 84),

                SelectedItemBorder = Color.FromArgb(27, 131, 84),
                DisabledItemBorder = Color.FromArgb(28, 35, 31),

                SelectedItemFontColor = Color.FromArgb(242, 244, 248),
                GridColor = Color.FromArgb(15, 19, 16),

                AddItemLineColor = Color.FromArgb(27, 131, 84),
                AddItemLineForeColor = Color.FromArgb(153, 163, 178),
                UseRoundedCornersForDatagridSelection = true,

                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
                FolderNameRSVPBorderColor = Color.FromArgb(0, 255, 255, 255)
            };

            // Sidebar grid colors. Groups and rows share the background (28, 35, 31), one step
            // lighter than the general grid's (21, 26, 23). Apart from GroupsBackground and
            // Background, every value matches DataGridColors, including the selection, inactive,
            // border and highlight colors.
            SidebarDataGridColors = new CustomDataGridColors()
            {
                //Folder Groups
                GroupsBackgroundStart = Color.FromArgb(28, 35, 31),
                GroupsBackgroundEnd = Color.FromArgb(28, 35, 31),
                GroupsForeground = Color.FromArgb(153, 163, 178),
                GroupsBorder = Color.FromArgb(43, 53, 47),
                GroupsItemsCount = Color.FromArgb(126, 135, 151),
                GroupsSelectedBackgroundStart = Color.FromArgb(27, 131, 84),
                GroupsSelectedBackgroundEnd = Color.FromArgb(27, 131, 84),
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),
                GroupsFocusedBackgroundStart = Color.FromArgb(27, 131, 84),
                GroupsFocusedBackgroundEnd = Color.FromArgb(27, 131, 84),

                Background = Color.FromArgb(28, 35, 31),
                FontColor = Color.FromArgb(242, 244, 248),
                OddItemBackground = Color.FromArgb(32, 40, 35),
                SubItemsBackgroundStart = Color.FromArgb(35, 43, 38),
                SubItemsBackgroundEnd = Color.FromArgb(35, 43, 38),

                SubItemsSelectedBackgroundStart = Color.FromArgb(27, 131, 84),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(27, 131, 84),

                //Inactive
                SubItemsBackgroundInactiveStart = Color.FromArgb(42, 51, 45),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(42, 51, 45),

                SubItemsFocusedBackgroundStart = Color.FromArgb(27, 131, 84),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(27, 131, 84),

                SelectedItemBackgroundStart = Color.FromArgb(27, 131, 84),
                SelectedItemBackgroundEnd = Color.FromArgb(27, 131, 84),

                //Inactive
                SelectedItemBackgroundInactiveStart = Color.FromArgb(42, 51, 45),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(42, 51, 45),

                FocusedItemBackgroundStart = Color.FromArgb(27, 131, 84),
                FocusedItemBackgroundEnd = Color.FromArgb(27, 131, 84),

                SelectedItemBorder = Color.FromArgb(28, 35, 31),
                DisabledItemBorder = Color.FromArgb(28, 35, 31),

                SelectedItemFontColor = Color.FromArgb(242, 244, 248),
                GridColor = Color.FromArgb(28, 35, 31),

                AddItemLineColor = Color.FromArgb(27, 131, 84),
                AddItemLineForeColor = Color.FromArgb(153, 163, 178),

                UseRoundedCornersForDatagridSelection = true,

                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
                FolderNameRSVPBorderColor = Color.FromArgb(59, 66, 78)
            };
            // Equal channels give a neutral gray, unlike the tinted dark values used elsewhere in
            // this theme.
            NoItemsImageTintColor = Color.FromArgb(90, 90, 90);
            // Snooze text in the main grid reuses the accent (27, 131, 84), the same value as the
            // unread marker and the selection backgrounds.
            MainFormGridSnoozeFontColor = Color.FromArgb(27, 131, 84);

            // The conversation count badge sits on (35, 43, 38), the same value as the grids'
            // SubItemsBackground, with the common text color (242, 244, 248) on top.
            MainFormGridConversationCountBackground = Color.FromArgb(35, 43, 38);
            MainFormGridConversationCountForeground = Color.FromArgb(242, 244, 248);
            // Image tints for the main grid: row images get (198, 205, 216) and header images a
            // dimmer (138, 147, 163).
            MainFormGridImageTintColor = Color.FromArgb(198, 205, 216);
            MainFormGridHeaderImageTintColor = Color.FromArgb(138, 147, 163);
            // The main grid's folder header equals MainFormDataGridColors.Background (25, 31, 27),
            // so header and rows share one background value.
            MainFormGridFolderHeader = Color.FromArgb(25, 31, 27);

            // Minimized and maximized sidebar backgrounds all use (21, 26, 23), with Start equal
            // to End in both cases. This matches the general grid Background.
            SidebarMinimizedBackgroundStart = Color.FromArgb(21, 26, 23);
            SidebarMinimizedBackgroundEnd = Color.FromArgb(21, 26, 23);
            SidebarMaximizedBackgroundStart = Color.FromArgb(21, 26, 23);
            SidebarMaximizedBackgroundEnd = Color.FromArgb(21, 26, 23);
            // The add-new-event label in the sidebar calendar panel uses (39, 167, 108). This is
            // the lighter accent that FocusedInputControlBorder also uses.
            SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(39, 167, 108);
            // The contact caption and both settings-icon colors are the full text color, so the
            // settings icon keeps the same color when pointed at.
            SidebarContactDetailsCaptionForeground = Color.FromArgb(242, 244, 248);
            SidebarBoxSettingsIconOverColor = Color.FromArgb(242, 244, 248);
            SidebarBoxSettingsIconColor = Color.FromArgb(242, 244, 248);
            // A font size factor of zero is assigned explicitly. ItemHeaderFontSizeFactor later
            // receives the same value.
            SidebarBoxHeaderFontSizeFactor = 0;
            SidebarBoxHeaderFontColor = Color.FromArgb(242, 244, 248);
            SidebarBoxSubtitleFontColor = Color.FromArgb(126, 135, 151);
            // Expanded sidebar box header with equal Start and End values of (28, 35, 31), the
            // same value as the popup form and message panel backgrounds.
            SidebarBoxExpandedHeaderStart = Color.FromArgb(28, 35, 31);
            SidebarBoxExpandedHeaderEnd = Color.FromArgb(28, 35, 31);
            // Two-line sidebar grid entries: the first line uses the full text color, and the
            // second line (166, 175, 189) and the time (153, 163, 178) follow in their own grays.
            // MessagesMultiline reuses this exact trio.
            SidebarGridFirstLineColor = Color.FromArgb(242, 244, 248);
            SidebarGridSecondLineColor = Color.FromArgb(166, 175, 189);
            SidebarGridTimeColor = Color.FromArgb(153, 163, 178);
            // Popup form: a flat (28, 35, 31) fill with equal Start and End, a (43, 53, 47) border
            // that matches the grids' GroupsBorder, and the common text color.
            PopupFormBackgroundStart = Color.FromArgb(28, 35, 31);
            PopupFormBackgroundEnd = Color.FromArgb(28, 35, 31);
            PopupFormBorder = Color.FromArgb(43, 53, 47);
            PopupFormForeground = Color.FromArgb(242, 244, 248);

            // The active search box border uses the accent (27, 131, 84), while
            // FocusedInputControlBorder uses the lighter (39, 167, 108). The two are set
            // independently, so changing one does not change the other.
            SearchBoxActiveBorderColor = Color.FromArgb(27, 131, 84);

            // Message list text tiers: first line (242, 244, 248), second (166, 175, 189), third
            // (138, 147, 163), each with lower channel values than the one before; the time uses
            // (153, 163, 178).
            MessagesMultilineFirstLineColor = Color.FromArgb(242, 244, 248);
            MessagesMultilineSecondLineColor = Color.FromArgb(166, 175, 189);
            MessagesMultilineThirdLineColor = Color.FromArgb(138, 147, 163);
            MessagesMultilineTimeColor = Color.FromArgb(153, 163, 178);
            // The unread marker takes the accent. The hover flag color that follows has alpha 0,
            // so it is fully transparent.
            MessagesUnreadMarkerColor = Color.FromArgb(27, 131, 84);
            MessagesHoverFlagUnreadColor = Color.FromArgb(0, 255, 255, 255);

            // Unread rows get the tinted background (24, 38, 31) with equal Start and End, a
            // transparent foreground, and UseMessagesUnreadColorsByDefault set to false alongside
            // them.
            MessagesUnreadBackgroundStart = Color.FromArgb(24, 38, 31);
            MessagesUnreadBackgroundEnd = Color.FromArgb(24, 38, 31);
            MessagesUnreadForeground = Color.FromArgb(0, 255, 255, 255);
            UseMessagesUnreadColorsByDefault = false;

            // Mail reading colors: the subject uses the full text color, while body text is
            // slightly lower at (222, 227, 235) on (28, 35, 31).
            MailSubject = Color.FromArgb(242, 244, 248);
            MessagePanelBackground = Color.FromArgb(28, 35, 31);
            MailBackground = Color.FromArgb(28, 35, 31);
            MailForeground = Color.FromArgb(222, 227, 235);
            // Links use (95, 203, 153), the same value as Link, MailHeaderLink and TodayLinkColor.
            // Visited links switch to (147, 199, 176).
            MailLink = Color.FromArgb(95, 203, 153);
            MailLinkVisited = Color.FromArgb(147, 199, 176);

            // The antiphishing bar uses the same (28, 35, 31) as MailBackground.
            AntiphishingBarBackground = Color.FromArgb(28, 35, 31);

            // ContextualRepliesColors is created with new, but ButtonColors, DarkButtonColors and
            // their Normal and Hover members are nested initializers without new. C# therefore
            // sets values on the objects those getters already return, so each must be non-null
            // after the ContextualRepliesColors constructor runs, or this statement throws a
            // NullReferenceException. ButtonColors holds light values (white face, (18, 19, 22)
            // text), while DarkButtonColors holds dark ones.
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

            // Mail header: a (35, 43, 38) band with link-colored links and (153, 163, 178) text.
            MailHeaderBackground = Color.FromArgb(35, 43, 38);
            MailHeaderLink = Color.FromArgb(95, 203, 153);
            MailHeaderForeground = Color.FromArgb(153, 163, 178);
            // The conversation line (59, 66, 78) matches DarkLine and the attachment borders.
            MailHeaderConversationLine = Color.FromArgb(59, 66, 78);
            // The conversation count badge keeps its foreground (166, 175, 189) on hover and
            // changes only its background, from (42, 51, 45) to (48, 59, 52).
            MailHeaderConversationCountForeground = Color.FromArgb(166, 175, 189);
            MailHeaderConversationCountBackground = Color.FromArgb(42, 51, 45);
            MailHeaderConversationCountForegroundHover = Color.FromArgb(166, 175, 189);
            MailHeaderConversationCountBackgroundHover = Color.FromArgb(48, 59, 52);

            // The form header and the active header are both transparent, and their two
            // foregrounds are equal. As a result, the active and inactive headers differ in none
            // of these four colors.
            FormHeader = Color.FromArgb(0, 255, 255, 255);
            FormHeaderActive = Color.FromArgb(0, 255, 255, 255);
            FormHeaderForeground = Color.FromArgb(153, 163, 178);
            FormHeaderActiveForeground = Color.FromArgb(153, 163, 178);
            // The form background (21, 26, 23) matches the general grid Background, and the form
            // text uses the common (242, 244, 248).
            FormBackground = Color.FromArgb(21, 26, 23);
            FormForeground = Color.FromArgb(242, 244, 248);
            // Caption button colors. The normal, border and disabled colors are transparent. Hover
            // fills with (44, 117, 85), checked with (21, 102, 66) and pressed with (15, 19, 16).
            // The Invert flags for images and drop-down arrows are true in every state except
            // disabled.
            FormCaptionButtonColors = new CustomButtonColors
            {
                //Drop Down Arrow
                ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(77, 86, 102),
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonTextColor = Color.FromArgb(153, 163, 178),
                ButtonBorderColor = Color.FromArgb(0, 255, 255, 255),
                ButtonHoverBackColor = Color.FromArgb(44, 117, 85),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),
                ButtonCheckedBackColor = Color.FromArgb(21, 102, 66),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),
                ButtonPressedBackColor = Color.FromArgb(15, 19, 16),
                ButtonPressedTextColor = Color.FromArgb(153, 163, 178),
                ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDisabledTextColor = Color.FromArgb(95, 104, 117),
                ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false,
            };
            // Plain caption button backgrounds set outside FormCaptionButtonColors: over and
            // checked share (21, 26, 23), and pressed is (15, 19, 16). Over and checked differ
            // from the hover and checked fills in that object, so the two sets are kept
            // independently.
            FormCaptionButtonBackgroundPressed = Color.FromArgb(15, 19, 16);
            FormCaptionButtonBackgroundOver = Color.FromArgb(21, 26, 23);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(21, 26, 23);
            // The send-mail and read-mail form backgrounds both use (28, 35, 31).
            SendMailFormBackground = Color.FromArgb(28, 35, 31);
            ReadMailFormBackground = Color.FromArgb(28, 35, 31);

            // The main form background has equal Start and End values, so it carries no gradient
            // variation.
            MainFormBackgroundStart = Color.FromArgb(28, 35, 31);
            MainFormBackgroundEnd = Color.FromArgb(28, 35, 31);

            // The inactive main form header is (28, 35, 31), while the active one is transparent.
            // In the same way, BorderLineActive is transparent while BorderLine is (67, 75, 88).
            MainFormHeader = Color.FromArgb(28, 35, 31);
            MainFormHeaderActive = Color.FromArgb(0, 255, 255, 255);
            BorderLine = Color.FromArgb(67, 75, 88);
            BorderLineActive = Color.FromArgb(0, 255, 255, 255);
            // In this palette, DarkLine (59, 66, 78) has higher channel values than LightLine (43,
            // 53, 47).
            DarkLine = Color.FromArgb(59, 66, 78);
            LightLine = Color.FromArgb(43, 53, 47);
            // The information bar uses its own pair, (51, 46, 28) behind (237, 223, 163). The main
            // form's information bar instead follows the usual (28, 35, 31) background and (242,
            // 244, 248) text.
            InformationBarBackground = Color.FromArgb(51, 46, 28);
            InformationBarForeground = Color.FromArgb(237, 223, 163);
            MainFormInformationBarBackground = Color.FromArgb(28, 35, 31);
            MainFormInformationBarForeground = Color.FromArgb(242, 244, 248);
            // Placeholder text (107, 116, 128) matches the calendar's week-number color.
            PlaceholderText = Color.FromArgb(107, 116, 128);
            Link = Color.FromArgb(95, 203, 153);
            // Focus borders: input controls take the lighter accent (39, 167, 108), other focused
            // controls pure white, and unfocused inputs (67, 75, 88), the same value as
            // BorderLine.
            FocusedInputControlBorder = Color.FromArgb(39, 167, 108);
            FocusedControlBorder = Color.FromArgb(255, 255, 255);
            UnfocusedInputControlBorder = Color.FromArgb(67, 75, 88);

            // Zero is assigned explicitly, the same as SidebarBoxHeaderFontSizeFactor.
            ItemHeaderFontSizeFactor = 0;

            // LabelDisabled (95, 104, 117) is the same value the button, menu and caption sets use
            // for disabled text.
            Label = Color.FromArgb(153, 163, 178);
            LabelDisabled = Color.FromArgb(95, 104, 117);
            TextBoxBackground = Color.FromArgb(28, 35, 31);
            TextBoxForeground = Color.FromArgb(242, 244, 248);
            // Disabled and read-only text boxes share both colors, (42, 51, 45) behind (153, 163,
            // 178), so the two states cannot be told apart by color.
            TextBoxDisabledBackground = Color.FromArgb(42, 51, 45);
            TextBoxDisabledForeground = Color.FromArgb(153, 163, 178);
            TextBoxReadOnlyBackground = Color.FromArgb(42, 51, 45);
            TextBoxReadOnlyForeground = Color.FromArgb(153, 163, 178);
            TextBoxContactForeground = Color.FromArgb(242, 244, 248);
            // Contact chips in text boxes: normal chips use (23, 50, 42) with an accent border
            // (27, 131, 84), and selected chips fill and border with the lighter (39, 167, 108).
            TextBoxContactBackground = Color.FromArgb(23, 50, 42);
            TextBoxContactBorder = Color.FromArgb(27, 131, 84);
            TextBoxSelectedContactForeground = Color.FromArgb(242, 244, 248);
            TextBoxSelectedContactBackground = Color.FromArgb(39, 167, 108);

            TextBoxSelectedContactBorder = Color.FromArgb(39, 167, 108);
            // Selected text in text boxes uses the accent behind the common text color.
            TextBoxHighlight = Color.FromArgb(27, 131, 84);
            TextBoxHighlightText = Color.FromArgb(242, 244, 248);

            // The radio button state groups are nested initializers without new, so
            // CustomRadioButtonColors must already hold each group, or this statement throws. The
            // values are light, with white backgrounds and gray borders. The checked inner border
            // uses the accent (27, 131, 84), changing to (20, 102, 63) on hover. Alpha-0 entries
            // leave that part of a state without visible color.
            RadioButtonColors = new CustomRadioButtonColors
            {
                CheckedColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.FromArgb(0, 255, 255, 255),
                    BorderShadow = Color.FromArgb(0, 255, 255, 255),
                    InnerBorder = Color.FromArgb(27, 131, 84)
                },
                CheckedHoverColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.FromArgb(0, 255, 255, 255),
                    BorderShadow = Color.FromArgb(0, 255, 255, 255),
                    InnerBorder = Color.FromArgb(20, 102, 63)
                },
                UncheckedColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.FromArgb(219, 219, 219),
                    BorderShadow = Color.FromArgb(229, 229, 229),
                    InnerBorder = Color.FromArgb(0, 255, 255, 255)
                },
                UncheckedHoverColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.FromArgb(20, 102, 63),
                    BorderShadow = Color.FromArgb(229, 229, 229),
                    InnerBorder = Color.FromArgb(0, 255, 255, 255)
                },
                DisabledCheckedColors =
                {
                    Background = Color.FromArgb(188, 188, 188),
                    Border = Color.FromArgb(214, 214, 214),
                    BorderShadow = Color.FromArgb(0, 255, 255, 255),
                    InnerBorder = Color.FromArgb(237, 237, 237)
                },
                DisabledUncheckedColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    BorderShadow = Color.FromArgb(237, 237, 237),
                    InnerBorder = Color.FromArgb(0, 255, 255, 255)
                }
            };
            // Check box colors, filled in place like the radio buttons. Checked, pressed and
            // indeterminate states use the accent (27, 131, 84) with a white checkmark, and
            // unchecked states keep a transparent checkmark. Checked hover is (32, 133, 87), while
            // indeterminate hover is (20, 102, 63). Each state has an Override twin built on (156,
            // 6, 220), with (105, 1, 149) for hover and (239, 199, 255) behind unchecked boxes.
            // The disabled twins repeat the non-override disabled values.
            CheckBoxColors = new CustomCheckBoxColors
            {
                CheckedColors =
                {
                    Background = Color.FromArgb(27, 131, 84),
                    Border = Color.FromArgb(0, 255, 255, 255),
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedPressedColors =
                {
                    Background = Color.FromArgb(27, 131, 84),
                    Border = Color.FromArgb(0, 255, 255, 255),
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedHoverColors =
                {
                    Background = Color.FromArgb(32, 133, 87),
                    Border = Color.FromArgb(0, 255, 255, 255),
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
                    Checkmark = Color.FromArgb(0, 255, 255, 255)
                },
                UncheckedPressedColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.FromArgb(0, 255, 255, 255)
                },
                UncheckedHoverColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.FromArgb(20, 102, 63),
                    Checkmark = Color.FromArgb(0, 255, 255, 255)
                },
                UncheckedDisabledColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.FromArgb(0, 255, 255, 255)
                },
                IndeterminateColors =
                {
                    Background = Color.FromArgb(27, 131, 84),
                    Border = Color.FromArgb(0, 255, 255, 255),
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminatePressedColors =
                {
                    Background = Color.FromArgb(27, 131, 84),
                    Border = Color.FromArgb(0, 255, 255, 255),
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminateHoverColors =
                {
                    Background = Color.FromArgb(20, 102, 63),
                    Border = Color.FromArgb(0, 255, 255, 255),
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
                    Border = Color.FromArgb(0, 255, 255, 255),
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedPressedOverrideColors =
                {
                    Background = Color.FromArgb(156, 6, 220),
                    Border = Color.FromArgb(0, 255, 255, 255),
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedHoverOverrideColors =
                {
                    Background = Color.FromArgb(105, 1, 149),
                    Border = Color.FromArgb(0, 255, 255, 255),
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
                    Checkmark = Color.FromArgb(0, 255, 255, 255)
                },
                UncheckedPressedOverrideColors =
                {
                    Background = Color.FromArgb(239, 199, 255),
                    Border = Color.FromArgb(156, 6, 220),
                    Checkmark = Color.FromArgb(0, 255, 255, 255)
                },
                UncheckedHoverOverrideColors =
                {
                    Background = Color.FromArgb(239, 199, 255),
                    Border = Color.FromArgb(105, 1, 149),
                    Checkmark = Color.FromArgb(0, 255, 255, 255)
                },
                UncheckedDisabledOverrideColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.FromArgb(0, 255, 255, 255)
                },
                IndeterminateOverrideColors =
                {
                    Background = Color.FromArgb(156, 6, 220),
                    Border = Color.FromArgb(0, 255, 255, 255),
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminatePressedOverrideColors =
                {
                    Background = Color.FromArgb(156, 6, 220),
                    Border = Color.FromArgb(0, 255, 255, 255),
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminateHoverOverrideColors =
                {
                    Background = Color.FromArgb(105, 1, 149),
                    Border = Color.FromArgb(0, 255, 255, 255),
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminateDisabledOverrideColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.FromArgb(188, 188, 188)
                }
            };

            // Toggle colors are not written out. A new CustomToggleColors is filled by
            // ReadFromCheckBoxColors from the check box set just built, so this pair of statements
            // must stay after the CheckBoxColors assignment. The cast reaches the concrete method
            // through the ToggleColors property. The ! operator only silences the nullable warning
            // and adds no runtime check. The read happens once, at this point, and is not repeated
            // later in the constructor.
            ToggleColors = new CustomToggleColors();
            ((CustomToggleColors)ToggleColors).ReadFromCheckBoxColors(CheckBoxColors!);

            // Both splitter and top-line flags are turned on for the main form.
            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;
            // Group headers sit on (35, 43, 38), the same value as the grids' SubItemsBackground.
            GroupHeaderBackground = Color.FromArgb(35, 43, 38);
            GroupHeaderForeground = Color.FromArgb(242, 244, 248);

            // The wizard header background (21, 26, 23) matches FormBackground.
            WizardHeaderBackground = Color.FromArgb(21, 26, 23);
            WizardHeaderForeground = Color.FromArgb(242, 244, 248);
            // Tree view colors for general use. First-level nodes and the show-more node use (95,
            // 203, 153). Selected items fill with the accent and have a (39, 167, 108) border,
            // while inactive selections drop to (42, 51, 45) with a transparent border. Item image
            // tints go from (95, 155, 126) to (203, 238, 220) when selected and to (138, 147, 163)
            // when the selection is inactive.
            TreeViewColors = new CustomTreeViewColors()
            {
                FirstLevelForeground = Color.FromArgb(95, 203, 153),
                Foreground = Color.FromArgb(242, 244, 248),
                Background = Color.FromArgb(28, 35, 31),
                SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemBackgroundStart = Color.FromArgb(27, 131, 84),
                SelectedItemBackgroundEnd = Color.FromArgb(27, 131, 84),
                SelectedItemBorder = Color.FromArgb(39, 167, 108),
                SelectedInactiveItemBackgroundStart = Color.FromArgb(42, 51, 45),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(42, 51, 45),
                SelectedInactiveItemBorder = Color.FromArgb(0, 255, 255, 255),
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(95, 203, 153),
                ItemImageColor = Color.FromArgb(95, 155, 126),
                SelectedItemImageColor = Color.FromArgb(203, 238, 220),
                SelectedInactiveItemImageColor = Color.FromArgb(138, 147, 163),
                UnselectableNodeForeground = Color.FromArgb(109, 109, 109)
            };
            // Main form tree view: a separate object that repeats every TreeViewColors value
            // except Background, which is (21, 26, 23) instead of (28, 35, 31).
            MainFormTreeViewColors = new CustomTreeViewColors()
            {
                FirstLevelForeground = Color.FromArgb(95, 203, 153),
                Foreground = Color.FromArgb(242, 244, 248),
                Background = Color.FromArgb(21, 26, 23),
                SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemBackgroundStart = Color.FromArgb(27, 131, 84),
                SelectedItemBackgroundEnd = Color.FromArgb(27, 131, 84),
                SelectedItemBorder = Color.FromArgb(39, 167, 108),
                SelectedInactiveItemBackgroundStart = Color.FromArgb(42, 51, 45),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(42, 51, 45),
                SelectedInactiveItemBorder = Color.FromArgb(0, 255, 255, 255),
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(95, 203, 153),
                ItemImageColor = Color.FromArgb(95, 155, 126),
                SelectedItemImageColor = Color.FromArgb(203, 238, 220),
                SelectedInactiveItemImageColor = Color.FromArgb(138, 147, 163),
                UnselectableNodeForeground = Color.FromArgb(109, 109, 109)
            };
            // Attachment chips use corner radius 100, the value also given to message-detail
            // attachments, categories and the recent dots. Selected chips fill with (39, 167, 108)
            // and switch their border from (59, 66, 78) to (153, 163, 178).
            AttachmentCornerRadius = 100;
            AttachmentBackground = Color.FromArgb(21, 26, 23);
            AttachmentBorder = Color.FromArgb(59, 66, 78);
            AttachmentSelectedBorder = Color.FromArgb(153, 163, 178);
            AttachmentSelectedBackground = Color.FromArgb(39, 167, 108);
            AttachmentsInactiveArrows = Color.FromArgb(126, 135, 151);
            AttachmentText = Color.FromArgb(242, 244, 248);
            AttachmentSelectedText = Color.FromArgb(242, 244, 248);

            // Message-detail attachments repeat the attachment values above one for one, each
            // through its own property, so changing one set leaves the other as it is.
            MessageDetailAttachmentCornerRadius = 100;
            MessageDetailAttachmentBorder = Color.FromArgb(59, 66, 78);
            MessageDetailAttachmentSelectedBorder = Color.FromArgb(153, 163, 178);
            MessageDetailAttachmentSelectedBackground = Color.FromArgb(39, 167, 108);
            MessageDetailAttachmentText = Color.FromArgb(242, 244, 248);
            MessageDetailAttachmentSelectedText = Color.FromArgb(242, 244, 248);
            MessageDetailAttachmentBackground = Color.FromArgb(21, 26, 23);

            CategoryCornerRadius = 100;

            // The notification header icon changes from (153, 163, 178) to the full text color
            // when pointed at, and gray text uses (166, 175, 189).
            NotificationWindowHeaderIconColor = Color.FromArgb(153, 163, 178);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(242, 244, 248);
            NotificationWindowHeaderForeground = Color.FromArgb(242, 244, 248);
            NotificationWindowForeground = Color.FromArgb(242, 244, 248);
            NotificationWindowGrayText = Color.FromArgb(166, 175, 189);
            // The notification body and header each have equal Start and End values, (28, 35, 31)
            // and (21, 26, 23); the header border that follows is transparent.
            NotificationWindowBackgroundStart = Color.FromArgb(28, 35, 31);
            NotificationWindowBackgroundEnd = Color.FromArgb(28, 35, 31);
            NotificationWindowHeaderStart = Color.FromArgb(21, 26, 23);
            NotificationWindowHeaderEnd = Color.FromArgb(21, 26, 23);
            NotificationWindowHeaderBorder = Color.FromArgb(0, 255, 255, 255);

            // The gradient angle is 0, and the body's Start and End are identical, so if painted
            // as a gradient the angle cannot change the result. Rounded corners are on.
            NotificationWindowBorder = Color.FromArgb(43, 53, 47);
            NotificationWindowBackgroundGradientAngle = 0;
            NotificationWindowUseRoundedCorners = true;

            // Unread count badges have transparent backgrounds and outlines in both normal and
            // warning states. Only their text is visible in color: (95, 203, 153) normally and
            // (240, 85, 93) for warnings.
            UnreadCountBackground = Color.FromArgb(0, 255, 255, 255);
            UnreadCountWarningBackground = Color.FromArgb(0, 255, 255, 255);
            UnreadCountForeground = Color.FromArgb(95, 203, 153);
            UnreadCountWarningForeground = Color.FromArgb(240, 85, 93);
            UnreadCountOutline = Color.FromArgb(0, 255, 255, 255);
            UnreadCountWarningOutline = Color.FromArgb(0, 255, 255, 255);
            // Account warnings use (245, 166, 35), with slightly higher channel values (247, 184,
            // 74) on hover.
            AccountWarning = Color.FromArgb(245, 166, 35);
            AccountWarningHover = Color.FromArgb(247, 184, 74);

            // Recent counts and the recent dot use (240, 85, 93), the same value as
            // CurrentTimeLine, ChatNewMessageSeparatorColor and CalendarTasksDraggedTaskPointer.
            // Their backgrounds and outlines are transparent.
            RecentCountForeground = Color.FromArgb(240, 85, 93);
            RecentCountBackground = Color.FromArgb(0, 255, 255, 255);
            RecentCountOutline = Color.FromArgb(0, 255, 255, 255);
            RecentDotBackground = Color.FromArgb(240, 85, 93);
            RecentDotOutline = Color.FromArgb(0, 255, 255, 255);
            // The recent dot corner radius of 100 matches the attachment and category radii.
            RecentDotCornerRadius = 100;

            // Category tab count badges: recent and unread share the background (48, 59, 52),
            // transparent outlines, corner radius 4 and vertical offset 50. They differ only in
            // text color, (240, 85, 93) for recent and (242, 244, 248) for unread.
            CategoryTabRecentCountBadgeForeground = Color.FromArgb(240, 85, 93);
            CategoryTabUnreadCountBadgeForeground = Color.FromArgb(242, 244, 248);
            CategoryTabRecentCountBadgeBackground = Color.FromArgb(48, 59, 52);
            CategoryTabUnreadCountBadgeBackground = Color.FromArgb(48, 59, 52);
            CategoryTabRecentCountBadgeOutline = Color.FromArgb(0, 255, 255, 255);
            CategoryTabUnreadCountBadgeOutline = Color.FromArgb(0, 255, 255, 255);
            CategoryTabRecentCountBadgeCornerRadius = 4;
            CategoryTabUnreadCountBadgeCornerRadius = 4;
            CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
            // A single font size percentage of 80 serves both badge kinds, so changing it affects
            // recent and unread badges together.
            CategoryTabCountBadgeFontSizePercentage = 80;
            // Category tab dots: recent uses (240, 85, 93) and unread uses the accent. Both have
            // transparent outlines, corner radius 100, diameter 5 and vertical offset 50.
            CategoryTabRecentDotBackground = Color.FromArgb(240, 85, 93);
            CategoryTabUnreadDotBackground = Color.FromArgb(27, 131, 84);
            CategoryTabRecentDotOutline = Color.FromArgb(0, 255, 255, 255);
            CategoryTabUnreadDotOutline = Color.FromArgb(0, 255, 255, 255);
            CategoryTabRecentDotCornerRadius = 100;
            CategoryTabUnreadDotCornerRadius = 100;
            CategoryTabDotDiameter = 5;
            CategoryTabRecentDotVerticalOffsetPercentage = 50;
            CategoryTabUnreadDotVerticalOffsetPercentage = 50;

            // The widget header, background and border all use (15, 19, 16), so the border has the
            // same value as the fill it surrounds.
            WidgetHeaderStart = Color.FromArgb(15, 19, 16);
            WidgetHeaderEnd = Color.FromArgb(15, 19, 16);
            // The light header font color equals the widget header background (15, 19, 16), while
            // the dark one is (213, 219, 229).
            WidgetHeaderFontColorDark = Color.FromArgb(213, 219, 229);
            WidgetHeaderFontColorLight = Color.FromArgb(15, 19, 16);
            WidgetBackgroundStart = Color.FromArgb(15, 19, 16);
            WidgetBackgroundEnd = Color.FromArgb(15, 19, 16);
            WidgetBorder = Color.FromArgb(15, 19, 16);

            // Calendar colors. Working hours use (25, 31, 27) and non-working hours the lower (21,
            // 26, 23). The today header rises to (42, 51, 45), and the today circle uses the
            // accent. Month view day headers are transparent at both ends. Transparency for
            // unselected events and linear event gradients are off, and both event border flags
            // are on.
            CalendarColors = new CustomCalendarColors()
            {
                AllDayBackground = Color.FromArgb(28, 35, 31),
                HeaderBackgroundStart = Color.FromArgb(21, 26, 23),
                HeaderBackgroundEnd = Color.FromArgb(21, 26, 23),
                TodayHeaderBackgroundStart = Color.FromArgb(42, 51, 45),
                TodayHeaderBackgroundEnd = Color.FromArgb(42, 51, 45),
                HoursBackground = Color.FromArgb(28, 35, 31),
                MainNavigationBackground = Color.FromArgb(28, 35, 31),
                MainNavigationForeground = Color.FromArgb(242, 244, 248),
                HeaderFontColor = Color.FromArgb(242, 244, 248),
                TodayHeaderFontColor = Color.FromArgb(242, 244, 248),
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(107, 116, 128),
                SubheaderBackground = Color.FromArgb(25, 31, 27),
                Background = Color.FromArgb(25, 31, 27),
                WorkingHoursBackground = Color.FromArgb(25, 31, 27),
                NonWorkingHoursBackground = Color.FromArgb(21, 26, 23),
                AllDayFontColor = Color.FromArgb(242, 244, 248),
                HoursFontColor = Color.FromArgb(242, 244, 248),
                SelectedDayBackground = Color.FromArgb(27, 131, 84),
                GridStrongLine = Color.FromArgb(43, 53, 47),
                GridLightLine = Color.FromArgb(35, 43, 38),
                GridVeryLightLine = Color.FromArgb(43, 53, 47),
                GridDarkLine = Color.FromArgb(43, 53, 47),
                MonthViewTodayBorder = Color.FromArgb(27, 131, 84),
                MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderStart = Color.FromArgb(0, 255, 255, 255),
                MonthViewDayHeaderEnd = Color.FromArgb(0, 255, 255, 255),
                EvenMonthBackground = Color.FromArgb(28, 35, 31),
                HeaderBorder = Color.FromArgb(67, 75, 88),
                CurrentTimeLine = Color.FromArgb(240, 85, 93),
                SelectedEventBorder = Color.FromArgb(242, 244, 248),
                InvitationBorder = Color.FromArgb(15, 19, 16),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = Color.FromArgb(27, 131, 84),
                TodayLinkColor = Color.FromArgb(95, 203, 153),
                MoreEventsLinkColor = Color.FromArgb(95, 203, 153),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(19, 24, 22),
                AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248)
            };

            // Sidebar calendar: a second CustomCalendarColors object whose values match
            // CalendarColors assignment for assignment. Keep the two in step when editing either,
            // because they are separate objects.
            SidebarCalendarColors = new CustomCalendarColors()
            {
                AllDayBackground = Color.FromArgb(28, 35, 31),
                HeaderBackgroundStart = Color.FromArgb(21, 26, 23),
                HeaderBackgroundEnd = Color.FromArgb(21, 26, 23),
                TodayHeaderBackgroundStart = Color.FromArgb(42, 51, 45),
                TodayHeaderBackgroundEnd = Color.FromArgb(42, 51, 45),
                HoursBackground = Color.FromArgb(28, 35, 31),
                MainNavigationBackground = Color.FromArgb(28, 35, 31),
                MainNavigationForeground = Color.FromArgb(242, 244, 248),
                HeaderFontColor = Color.FromArgb(242, 244, 248),
                TodayHeaderFontColor = Color.FromArgb(242, 244, 248),
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(107, 116, 128),
                SubheaderBackground = Color.FromArgb(25, 31, 27),
                Background = Color.FromArgb(25, 31, 27),
                WorkingHoursBackground = Color.FromArgb(25, 31, 27),
                NonWorkingHoursBackground = Color.FromArgb(21, 26, 23),
                AllDayFontColor = Color.FromArgb(242, 244, 248),
                HoursFontColor = Color.FromArgb(242, 244, 248),
                SelectedDayBackground = Color.FromArgb(27, 131, 84),
                GridStrongLine = Color.FromArgb(43, 53, 47),
                GridLightLine = Color.FromArgb(35, 43, 38),
                GridVeryLightLine = Color.FromArgb(43, 53, 47),
                GridDarkLine = Color.FromArgb(43, 53, 47),
                MonthViewTodayBorder = Color.FromArgb(27, 131, 84),
                MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderStart = Color.FromArgb(0, 255, 255, 255),
                MonthViewDayHeaderEnd = Color.FromArgb(0, 255, 255, 255),
                EvenMonthBackground = Color.FromArgb(28, 35, 31),
                HeaderBorder = Color.FromArgb(67, 75, 88),
                CurrentTimeLine = Color.FromArgb(240, 85, 93),
                SelectedEventBorder = Color.FromArgb(242, 244, 248),
                InvitationBorder = Color.FromArgb(15, 19, 16),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = Color.FromArgb(27, 131, 84),
                TodayLinkColor = Color.FromArgb(95, 203, 153),
                MoreEventsLinkColor = Color.FromArgb(95, 203, 153),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(19, 24, 22),
                AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248)
            };
            // Month calendar colors for date pickers. HoverBackground uses alpha 32, about 12.5%
            // opacity (32 / 255 ≈ 0.125) of the accent (27, 131, 84). With ordinary alpha blending
            // over Background (28, 35, 31), it comes out near (28, 47, 38). Selection background
            // and border are both (43, 53, 47), so the border adds no separate outline color.
            DateTimePickerCalendarColors = new CustomMonthCalendarColors()
            {
                Arrow = Color.FromArgb(179, 187, 201),
                Background = Color.FromArgb(28, 35, 31),
                Foreground = Color.FromArgb(242, 244, 248),
                HeaderForeground = Color.FromArgb(242, 244, 248),
                HigherViewHeaderForeground = Color.FromArgb(95, 203, 153),
                HoverBackground = Color.FromArgb(32, 27, 131, 84),
                InactiveForeground = Color.FromArgb(179, 187, 201),
                SelectionBackground = Color.FromArgb(43, 53, 47),
                SelectionBorder = Color.FromArgb(43, 53, 47),
                SelectionForeground = Color.FromArgb(242, 244, 248),
                TodayBackground = Color.FromArgb(27, 131, 84),
                TodayForeground = Color.FromArgb(255, 255, 255),
                TodayLinkForeground = Color.FromArgb(95, 203, 153)
            };

            // Sidebar date selector: the same values as the date picker set except Background (21,
            // 26, 23) and HeaderForeground (179, 187, 201). With the darker background, the same
            // alpha-32 hover blends to about (22, 39, 31).
            SidebarDateSelectorColors = new CustomMonthCalendarColors()
            {
                Arrow = Color.FromArgb(179, 187, 201),
                Background = Color.FromArgb(21, 26, 23),
                Foreground = Color.FromArgb(242, 244, 248),
                HeaderForeground = Color.FromArgb(179, 187, 201),
                HigherViewHeaderForeground = Color.FromArgb(95, 203, 153),
                HoverBackground = Color.FromArgb(32, 27, 131, 84),
                InactiveForeground = Color.FromArgb(179, 187, 201),
                SelectionBackground = Color.FromArgb(43, 53, 47),
                SelectionBorder = Color.FromArgb(43, 53, 47),
                SelectionForeground = Color.FromArgb(242, 244, 248),
                TodayBackground = Color.FromArgb(27, 131, 84),
                TodayForeground = Color.FromArgb(255, 255, 255),
                TodayLinkForeground = Color.FromArgb(95, 203, 153)
            };

            // The calendar tasks header matches the non-working-hours background, and the
            // dragged-task pointer uses (240, 85, 93).
            CalendarTasksHeaderBackground = Color.FromArgb(21, 26, 23);
            CalendarTasksDraggedTaskPointer = Color.FromArgb(240, 85, 93);

            // Date selector text uses the common (242, 244, 248), with week numbers at (153, 163,
            // 178) separated by a (59, 66, 78) line.
            DateSelectorForeground = Color.FromArgb(242, 244, 248);
            DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(59, 66, 78);
            DateSelectorWeekNumbers = Color.FromArgb(153, 163, 178);

            // The date selector selection border and both background stops all use (43, 53, 47),
            // matching the month calendar selection values. Rounded corners are on.
            DateSelectorInactiveForeground = Color.FromArgb(179, 187, 201);
            DateSelectorSelectionBorder = Color.FromArgb(43, 53, 47);
            DateSelectorSelectionBackgroundStart = Color.FromArgb(43, 53, 47);
            DateSelectorSelectionBackgroundEnd = Color.FromArgb(43, 53, 47);
            UseRoundedCornersForDateSelector = true;

            // Business card colors: selected cards fill with the accent and are outlined with (39,
            // 167, 108), while an inactive selection drops to (42, 51, 45). The horizontal line is
            // transparent.
            BusinessCardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.FromArgb(59, 66, 78),
                CardsSelectedBorder = Color.FromArgb(39, 167, 108),
                CardsSelectedBackground = Color.FromArgb(27, 131, 84),
                CardsSelectedInactiveBackground = Color.FromArgb(42, 51, 45),
                Background = Color.FromArgb(28, 35, 31),
                CardsBackground = Color.FromArgb(28, 35, 31),
                CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255)
            };

            // Attachment cards: a separate object holding the same values as BusinessCardsColors.
            AttachmentCardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.FromArgb(59, 66, 78),
                CardsSelectedBorder = Color.FromArgb(39, 167, 108),
                CardsSelectedBackground = Color.FromArgb(27, 131, 84),
                CardsSelectedInactiveBackground = Color.FromArgb(42, 51, 45),
                Background = Color.FromArgb(28, 35, 31),
                CardsBackground = Color.FromArgb(28, 35, 31),
                CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255)
            };

            // General cards differ from the two sets above only in CardsBorder, which is
            // transparent here.
            CardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.FromArgb(0, 255, 255, 255),
                CardsSelectedBorder = Color.FromArgb(39, 167, 108),
                CardsSelectedBackground = Color.FromArgb(27, 131, 84),
                CardsSelectedInactiveBackground = Color.FromArgb(42, 51, 45),
                Background = Color.FromArgb(28, 35, 31),
                CardsBackground = Color.FromArgb(28, 35, 31),
                CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255)
            };

            // Wizard cards have a transparent card background and border over a container
            // Background of (42, 51, 45), the same value as AccountWizardBoxBackground. Unselected
            // card areas therefore have no fill of their own.
            WizardCardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.FromArgb(0, 255, 255, 255),
                CardsSelectedBorder = Color.FromArgb(39, 167, 108),
                CardsSelectedBackground = Color.FromArgb(27, 131, 84),
                CardsSelectedInactiveBackground = Color.FromArgb(42, 51, 45),
                Background = Color.FromArgb(42, 51, 45),
                CardsBackground = Color.FromArgb(0, 255, 255, 255),
                CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255)
            };

            // Contact selector items sit on (15, 19, 16) with (138, 147, 163) text, and the
            // selector itself is transparent.
            ContactsSelectorItemBackground = Color.FromArgb(15, 19, 16);
            ContactsSelectorItemForeground = Color.FromArgb(138, 147, 163);
            ContactsSelectorForeground = Color.FromArgb(138, 147, 163);
            ContactsSelectorBackground = Color.FromArgb(0, 255, 255, 255);
            // Progress colors: the infinite and determinate bars and the spinning wheel use the
            // accent. The infinite bar runs over (15, 19, 16) and the determinate bar over (42,
            // 51, 45).
            ProgressBarInfiniteProgress = Color.FromArgb(27, 131, 84);
            ProgressBarInfiniteProgressBackground = Color.FromArgb(15, 19, 16);
            ProgressBarProgress = Color.FromArgb(27, 131, 84);
            ProgressBarBackground = Color.FromArgb(42, 51, 45);
            SpinningWheelForeground = Color.FromArgb(27, 131, 84);

            // UseSystemScrollbar is false. The thumb colors set with it go from (67, 75, 88) to
            // (95, 104, 117) on hover.
            UseSystemScrollbar = false;
            ScrollbarThumb = Color.FromArgb(67, 75, 88);
            ScrollbarThumbHover = Color.FromArgb(95, 104, 117);
            // Slider: the thumb uses the common text color, the filled bar the accent, and the bar
            // background (95, 104, 117).
            SliderThumb = Color.FromArgb(242, 244, 248);
            SliderBarBackground = Color.FromArgb(95, 104, 117);
            SliderBar = Color.FromArgb(27, 131, 84);

            // Tab pages use the common text and (28, 35, 31) background.
            TabPageForeColor = Color.FromArgb(242, 244, 248);
            TabPageBackColor = Color.FromArgb(28, 35, 31);
            // Tab colors: back and border colors are transparent in every state, and text is white
            // in every state. The states therefore differ in no color of their own, and only the
            // underline (27, 131, 84) is colored. TabSpace is 6.
            TabColors = new CustomTabColors()
            {
                TabForeColor = Color.FromArgb(255, 255, 255),
                TabBackColor = Color.FromArgb(0, 255, 255, 255),
                TabInactiveForeColor = Color.FromArgb(255, 255, 255),
                TabInactiveBackColor = Color.FromArgb(0, 255, 255, 255),
                TabHoverForeColor = Color.FromArgb(255, 255, 255),
                TabHoverBackColor = Color.FromArgb(0, 255, 255, 255),
                TabUnderlineColor = Color.FromArgb(27, 131, 84),
                TabBorderColor = Color.FromArgb(0, 255, 255, 255),
                TabSpace = 6
            };

            // Sidebar tabs: a separate object with the same values as TabColors.
            SidebarTabColors = new CustomTabColors()
            {
                TabForeColor = Color.FromArgb(255, 255, 255),
                TabBackColor = Color.FromArgb(0, 255, 255, 255),
                TabInactiveForeColor = Color.FromArgb(255, 255, 255),
                TabInactiveBackColor = Color.FromArgb(0, 255, 255, 255),
                TabHoverForeColor = Color.FromArgb(255, 255, 255),
                TabHoverBackColor = Color.FromArgb(0, 255, 255, 255),
                TabUnderlineColor = Color.FromArgb(27, 131, 84),
                TabBorderColor = Color.FromArgb(0, 255, 255, 255),
                TabSpace = 6
            };

            // Account wizard boxes use (42, 51, 45) for the header, border and background, whether
            // collapsed or expanded, so collapsing changes none of these colors. Spacing is 8.
            AccountWizardBoxHeaderCollapsed = Color.FromArgb(42, 51, 45);
            AccountWizardBoxHeaderExpanded = Color.FromArgb(42, 51, 45);
            AccountWizardBoxBorderCollapsed = Color.FromArgb(42, 51, 45);
            AccountWizardBoxBorderExpanded = Color.FromArgb(42, 51, 45);
            AccountWizardBoxBackground = Color.FromArgb(42, 51, 45);
            AccountWizardBoxHeaderIconColor = Color.FromArgb(138, 147, 163);
            AccountWizardBoxSpacing = 8;
            // Popups use (48, 59, 52) with the common text color.
            PopupBackground = Color.FromArgb(48, 59, 52);
            PopupText = Color.FromArgb(242, 244, 248);
            // The general corner radius of 8 matches ChatMessageSendButtonCornerRadius.
            RoundedCornersRadius = 8;

            // ToolStripColors is created with new, but its three button groups are nested
            // initializers that set values on objects CustomToolStripColors already holds; each
            // must be non-null, or this statement throws. Plain buttons sit on (35, 43, 38) with
            // (59, 66, 78) borders. Highlighted buttons fill with the accent. Underlined buttons
            // stay transparent apart from the (39, 167, 108) underline on hover, checked and
            // pressed. The highlighted group is the only set in this constructor that inverts the
            // drop-down arrow when disabled.
            ToolStripColors = new CustomToolStripColors
            {
                ButtonColors =
                {
                    //Drop Down Arrow
                    ButtonDropDownSplitLineColor = Color.FromArgb(59, 66, 78),
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(95, 203, 153),
                    ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
                    ButtonInvertDropDownArrow = true,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = true,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = false,
                    ButtonBackColor = Color.FromArgb(35, 43, 38),
                    ButtonTextColor = Color.FromArgb(242, 244, 248),
                    ButtonBorderColor = Color.FromArgb(59, 66, 78),
                    ButtonHoverBackColor = Color.FromArgb(44, 117, 82),
                    ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                    ButtonBorderHoverColor = Color.FromArgb(39, 167, 108),
                    ButtonCheckedBackColor = Color.FromArgb(20, 102, 63),
                    ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                    ButtonBorderCheckedColor = Color.FromArgb(39, 167, 108),
                    ButtonPressedBackColor = Color.FromArgb(20, 102, 63),
                    ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                    ButtonBorderPressedColor = Color.FromArgb(39, 167, 108),
                    ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
                    ButtonDisabledTextColor = Color.FromArgb(95, 104, 117),
                    ButtonBorderDisabledColor = Color.FromArgb(95, 104, 117),
                    ButtonInvertImage = true,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = false,
                },
                HighlightedButtonColors =
                {
                    //Drop Down Arrow
                    ButtonDropDownSplitLineColor = Color.FromArgb(20, 102, 63),
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(20, 102, 63),
                    ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
                    ButtonInvertDropDownArrow = true,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = true,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = true,
                    ButtonBackColor = Color.FromArgb(27, 131, 84),
                    ButtonTextColor = Color.FromArgb(242, 244, 248),
                    ButtonBorderColor = Color.FromArgb(0, 255, 255, 255),
                    ButtonHoverBackColor = Color.FromArgb(44, 117, 82),
                    ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                    ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),
                    ButtonCheckedBackColor = Color.FromArgb(20, 102, 63),
                    ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                    ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),
                    ButtonPressedBackColor = Color.FromArgb(20, 102, 63),
                    ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                    ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),
                    ButtonDisabledBackColor = Color.FromArgb(30, 70, 54),
                    ButtonDisabledTextColor = Color.FromArgb(95, 104, 117),
                    ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),
                    ButtonInvertImage = true,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = false
                },
                UnderlinedButtonColors =
                {
                    ButtonUnderline = Color.FromArgb(0, 255, 255, 255),
                    ButtonHoverUnderline = Color.FromArgb(39, 167, 108),
                    ButtonCheckedUnderline = Color.FromArgb(39, 167, 108),
                    ButtonPressedUnderline = Color.FromArgb(39, 167, 108),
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
                    ButtonHoverBackColor = Color.FromArgb(0, 255, 255, 255),
                    ButtonHoverTextColor = Color.FromArgb(242, 244, 248),
                    ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),
                    ButtonCheckedBackColor = Color.FromArgb(0, 255, 255, 255),
                    ButtonCheckedTextColor = Color.FromArgb(242, 244, 248),
                    ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),
                    ButtonPressedBackColor = Color.FromArgb(0, 255, 255, 255),
                    ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                    ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),
                    ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
                    ButtonDisabledTextColor = Color.FromArgb(95, 104, 117),
                    ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),
                    ButtonInvertImage = true,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = false
                },
                SeparatorColor = Color.FromArgb(59, 66, 78)
            };
            // Sidebar selector buttons use their own CustomUnderlinedButtonColors. They share the
            // tool strip underlined set's underlines and transparent split lines, but hover fills
            // with (39, 43, 40), checked and pressed fill with (15, 19, 16), and pressed text
            // turns (39, 167, 108).
            SidebarSelectorButtonColors = new CustomUnderlinedButtonColors
            {
                ButtonUnderline = Color.FromArgb(0, 255, 255, 255),
                ButtonHoverUnderline = Color.FromArgb(39, 167, 108),
                ButtonCheckedUnderline = Color.FromArgb(39, 167, 108),
                ButtonPressedUnderline = Color.FromArgb(39, 167, 108),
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
                ButtonHoverBackColor = Color.FromArgb(39, 43, 40),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),
                ButtonCheckedBackColor = Color.FromArgb(15, 19, 16),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),
                ButtonPressedBackColor = Color.FromArgb(15, 19, 16),
                ButtonPressedTextColor = Color.FromArgb(39, 167, 108),
                ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDisabledTextColor = Color.FromArgb(95, 104, 117),
                ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false,
            };
            // General buttons have a (48, 59, 52) face with a (67, 75, 88) border that turns
            // transparent on hover, checked and pressed. Hover fills with (44, 117, 82), checked
            // with (20, 102, 63), pressed with (42, 48, 58) and disabled with (35, 43, 38).
            ButtonColors = new CustomButtonColors()
            {
                //Drop Down Arrow
                ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(77, 86, 102),
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = Color.FromArgb(48, 59, 52),
                ButtonTextColor = Color.FromArgb(242, 244, 248),
                ButtonBorderColor = Color.FromArgb(67, 75, 88),
                ButtonHoverBackColor = Color.FromArgb(44, 117, 82),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),
                ButtonCheckedBackColor = Color.FromArgb(20, 102, 63),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),
                ButtonPressedBackColor = Color.FromArgb(42, 48, 58),
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDisabledBackColor = Color.FromArgb(35, 43, 38),
                ButtonDisabledTextColor = Color.FromArgb(95, 104, 117),
                ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };
            // Highlighted buttons: the same values as ToolStripColors.HighlightedButtonColors,
            // except that the disabled drop-down arrow is not inverted here. The two are separate
            // objects and do not follow each other.
            HighlightedButtonColors = new CustomButtonColors()
            {
                //Drop Down Arrow
                ButtonDropDownSplitLineColor = Color.FromArgb(20, 102, 63),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(20, 102, 63),
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = Color.FromArgb(27, 131, 84),
                ButtonTextColor = Color.FromArgb(242, 244, 248),
                ButtonBorderColor = Color.FromArgb(0, 255, 255, 255),
                ButtonHoverBackColor = Color.FromArgb(44, 117, 82),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),
                ButtonCheckedBackColor = Color.FromArgb(20, 102, 63),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),
                ButtonPressedBackColor = Color.FromArgb(20, 102, 63),
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDisabledBackColor = Color.FromArgb(30, 70, 54),
                ButtonDisabledTextColor = Color.FromArgb(95, 104, 117),
                ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };
            // Option selector buttons use the base color set, which has no drop-down fields.
            // Unlike every other button set in this constructor, the disabled image is inverted
            // too. Hover and checked fills match FormCaptionButtonColors, (44, 117, 85) and (21,
            // 102, 66), and pressed fills with the accent.
            OptionSelectorButtonColors = new CustomButtonBaseColors()
            {
                ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonTextColor = Color.FromArgb(242, 244, 248),
                ButtonBorderColor = Color.FromArgb(67, 75, 88),
                ButtonHoverBackColor = Color.FromArgb(44, 117, 85),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderHoverColor = Color.FromArgb(39, 167, 108),
                ButtonCheckedBackColor = Color.FromArgb(21, 102, 66),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderCheckedColor = Color.FromArgb(39, 167, 108),
                ButtonPressedBackColor = Color.FromArgb(27, 131, 84),
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                ButtonBorderPressedColor = Color.FromArgb(39, 167, 108),
                ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDisabledTextColor = Color.FromArgb(95, 104, 117),
                ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = true
            };
            // Menu colors: pressed and selected items fill with the accent. Checked items get a
            // light (235, 235, 235) background and their image is not inverted, while the normal,
            // pressed and selected images and expand arrows are inverted. This object is passed to
            // the renderer at the end of the constructor, so it must be assigned before that step.
            MenuColors = new MenuColors()
            {
                // Colors
                MenuBackColor = Color.FromArgb(28, 35, 31),
                MenuBorder = Color.FromArgb(43, 53, 47),
                MenuItemBorder = Color.FromArgb(0, 255, 255, 255),
                MenuItemPressedBackColor = Color.FromArgb(27, 131, 84),
                MenuItemSelectedBackColor = Color.FromArgb(27, 131, 84),
                MenuItemTextColor = Color.FromArgb(242, 244, 248),
                MenuItemDisabledTextColor = Color.FromArgb(95, 104, 117),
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
                SeparatorColor = Color.FromArgb(43, 53, 47),
                RoundedCorners = RoundedCorners.Default,
            };
            // HighlightColor (92, 77, 30) repeats the SelectedItemHighlightColor given to all
            // three grid color sets.
            HighlightColor = Color.FromArgb(92, 77, 30);

            // Chat Style
            ChatMentionForeColor = Color.FromArgb(95, 203, 153);
            // Mentions of others use (95, 203, 153) text on (23, 50, 42), the same background as
            // TextBoxContactBackground and ChatReactionMeBackColor.
            ChatMentionBackColor = Color.FromArgb(23, 50, 42);

            // Mentions of the user get their own pair, (240, 198, 116) on (58, 50, 32), separate
            // from the other accent values.
            ChatMentionMeForeColor = Color.FromArgb(240, 198, 116);
            ChatMentionMeBackColor = Color.FromArgb(58, 50, 32);

            // Reactions from others use (213, 219, 229) on (48, 59, 52), while the user's own
            // reactions reuse the mention pair from above.
            ChatReactionForeColor = Color.FromArgb(213, 219, 229);
            ChatReactionBackColor = Color.FromArgb(48, 59, 52);

            ChatReactionMeForeColor = Color.FromArgb(95, 203, 153);
            ChatReactionMeBackColor = Color.FromArgb(23, 50, 42);

            // Thread replies take (95, 203, 153), and the add-member icon takes the lighter accent
            // (39, 167, 108).
            ChatThreadReplyForeColor = Color.FromArgb(95, 203, 153);
            ChatAddMemberIconColor = Color.FromArgb(39, 167, 108);
            // The new-message separator (240, 85, 93) matches CurrentTimeLine and the recent dots.
            ChatNewMessageSeparatorColor = Color.FromArgb(240, 85, 93);
            // A selected message uses (42, 51, 45), the inactive-selection value used elsewhere,
            // with the common text color.
            ChatSelectedMessageBackColor = Color.FromArgb(42, 51, 45);
            ChatSelectedMessageForeColor = Color.FromArgb(242, 244, 248);
            // Starred messages sit on (51, 46, 28), the same value as InformationBarBackground.
            ChatStarredMessageBackColor = Color.FromArgb(51, 46, 28);
            ChatDateSeparatorLine = Color.FromArgb(42, 51, 45);
            // The message menu tooltip uses (19, 24, 22), the same value as the calendars'
            // AllAttendeesFreebusyBackground.
            ChatMessageMenuTooltipBackColor = Color.FromArgb(19, 24, 22);
            ChatMessageMenuTooltipForeColor = Color.FromArgb(242, 244, 248);
            ChatMessageMenuItemHoverBackColor = Color.FromArgb(35, 43, 38);

            // The send button corner radius is 8, while the thread box below uses 16.
            ChatMessageSendButtonCornerRadius = 8;
            
            // The thread box has a (28, 35, 31) fill with a (43, 53, 47) border, the same border
            // value as the message menu and popup form.
            ChatThreadBoxBackColor = Color.FromArgb(28, 35, 31);
            ChatThreadBoxCornerRadius = 16;
            ChatThreadBoxBorderColor = Color.FromArgb(43, 53, 47);
            ChatMessageMenuBorderColor = Color.FromArgb(43, 53, 47);
            ChatMessageMenuBackground = Color.FromArgb(35, 43, 38);
            ChatMessageMenuForeground = Color.FromArgb(166, 175, 189);
            // The date separator background and the separator line share (42, 51, 45).
            ChatDateSeparatorBackground = Color.FromArgb(42, 51, 45);
            ChatDateSeparatorForeground = Color.FromArgb(166, 175, 189);

            // Conversation Summary Style
            ConversationSummaryBorderColor = Color.FromArgb(194, 198, 206);
            // The summary subject uses the common text color and errors use (141, 146, 164). The
            // border set just above, (194, 198, 206), is also the value SummarizeButtonColors uses
            // for every border state.
            ConversationSummarySubjectColor = Color.FromArgb(242, 244, 248);
            ConversationSummaryErrorColor = Color.FromArgb(141, 146, 164);
            // Summarize button: every invert flag is false and every split line is transparent.
            // Normal text is white on a transparent face. Hover fills with (235, 235, 235), and
            // the hover, checked and pressed text is (18, 19, 22). Disabled text is (130, 131,
            // 134).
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
            // AI chat suggestions sit on (28, 35, 31), the common panel background.
            AIChatSuggestionBackground = Color.FromArgb(28, 35, 31);
            // Reads the tool strip's hover fill, (44, 117, 82), instead of repeating the number.
            // This depends on ToolStripColors having been assigned earlier. Color is a struct, so
            // the value read here is fixed at this point and does not follow later edits to the
            // tool strip hover color.
            AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // Called once every property above is set and before the renderer is built, with the
            // shared DefaultColorTheme.Instance as its argument. Any new theme property belongs
            // above this call, so its value is in place when the call runs.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);
            // Builds the tool strip renderer from MenuColors as it stands after all assignments.
            // As the last step, nothing later in this constructor changes the menu colors it
            // receives.
            renderer = new ThemeToolStripRenderer(MenuColors);
        }

        #endregion
    }
}
