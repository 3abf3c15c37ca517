/*
 * Builds one complete light color theme in a single constructor. The constructor assigns every
 * color, flag and size it sets on the base theme class, covering grids, sidebar, form chrome,
 * inputs, calendars, cards, buttons, menus and chat views. Simple values are assigned directly.
 * Grouped values are built either with object initializers or by creating a container, storing it
 * in the theme, and then writing each state through a typed local. A few assignments read earlier
 * ones: the toggle colors read the finished checkbox colors, the AI chat hover color reads a
 * toolbar button color, and the renderer is built from the menu colors. The constructor ends with
 * CheckAllColorsAssigned and then the renderer, so new settings belong above those two calls.
 */
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.TreeViewColors;
using System.Drawing;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.TreeViewColors;
using RenriVel.Common.UI.Themes.ContextualRepliesColors;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.MonthCalendar;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.ToolStripColors;

namespace RenriVel.Common.UI.Themes;

/// <summary>
/// Light sorbet theme: cool grey-blue surfaces, slate selections and an orange accent.
/// </summary>
public class SorbetColorTheme : StandardSerializableColorTheme
{
    /// <summary>
    /// This class has no member besides this constructor, so every value the theme carries is fixed
    /// here. Color.FromArgb with three arguments gives an opaque color (alpha 255). The
    /// four-argument form takes alpha first, so the frequent (0, 255, 255, 255) is fully
    /// transparent white and hides whatever part it is assigned to.
    /// </summary>
    public SorbetColorTheme()
    {
        Name = "Sorbet";
        Author = "Jordan Sample";

        #region Light or dark theme

        // The flag only stores that the theme is light. The contextual-reply block further down
        // still fills a dark button set next to the light one, so both exist in this theme
        // whatever this flag says.
        IsDarkTheme = false;

        #endregion

        #region Small color sets

        #region DataGrid colors

        // This is the header palette for the general grid. At rest the header is white (255, 255,
        // 255), on hover it is (247, 248, 250) and when pressed it is (226, 230, 236). All three
        // stops of each state share one color, so any gradient between them is uniform.
        // MainFormDataGridHeaderColors below uses the same values in a separate instance, so
        // editing one leaves the other unchanged.
        DataGridHeaderColors = new CustomDataGridHeaderColors
        {
            GridHeaderBorder = Color.FromArgb(247, 248, 250),
            GridHeaderStart = Color.FromArgb(255, 255, 255),
            GridHeaderMiddle = Color.FromArgb(255, 255, 255),
            GridHeaderEnd = Color.FromArgb(255, 255, 255),
            GridHeaderHoveredStart = Color.FromArgb(247, 248, 250),
            GridHeaderHoveredMiddle = Color.FromArgb(247, 248, 250),
            GridHeaderHoveredEnd = Color.FromArgb(247, 248, 250),
            GridHeaderPressedStart = Color.FromArgb(226, 230, 236),
            GridHeaderPressedMiddle = Color.FromArgb(226, 230, 236),
            GridHeaderPressedEnd = Color.FromArgb(226, 230, 236),
            GridHeaderFontColor = Color.FromArgb(92, 102, 117),
            GridMultilineHeaderSortFontColor = Color.FromArgb(54, 106, 148),
            GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(83, 98, 128),
            GridMultilineHeaderSelectFontColor = Color.FromArgb(54, 106, 148),
            GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(67, 82, 105)
        };

        // This is the body palette for the general grid. Background is (247, 248, 250) and odd
        // rows use (245, 246, 249), so the striping differs by only a few units per channel.
        // Selected, focused and sub-item selection all share (217, 226, 238); their inactive
        // variants share (234, 237, 242). GridColor is white, so grid lines are lighter than the
        // cells. AddItemLineColor uses the (224, 122, 22) accent, the same value as the search box
        // border, unread marker and progress bar.
        DataGridColors = new CustomDataGridColors
        {
            GroupsBackgroundStart = Color.FromArgb(247, 248, 250),
            GroupsBackgroundEnd = Color.FromArgb(247, 248, 250),
            GroupsForeground = Color.FromArgb(92, 102, 117),
            GroupsBorder = Color.FromArgb(229, 232, 237),
            GroupsItemsCount = Color.FromArgb(120, 129, 143),
            GroupsSelectedBackgroundStart = Color.FromArgb(217, 226, 238),
            GroupsSelectedBackgroundEnd = Color.FromArgb(217, 226, 238),
            GroupsSelectedForeground = Color.FromArgb(30, 37, 46),
            GroupsFocusedBackgroundStart = Color.FromArgb(217, 226, 238),
            GroupsFocusedBackgroundEnd = Color.FromArgb(217, 226, 238),
            Background = Color.FromArgb(247, 248, 250),
            FontColor = Color.FromArgb(30, 37, 46),
            OddItemBackground = Color.FromArgb(245, 246, 249),
            SubItemsBackgroundStart = Color.FromArgb(242, 244, 247),
            SubItemsBackgroundEnd = Color.FromArgb(242, 244, 247),
            SubItemsSelectedBackgroundStart = Color.FromArgb(217, 226, 238),
            SubItemsSelectedBackgroundEnd = Color.FromArgb(217, 226, 238),
            SubItemsBackgroundInactiveStart = Color.FromArgb(234, 237, 242),
            SubItemsBackgroundInactiveEnd = Color.FromArgb(234, 237, 242),
            SubItemsFocusedBackgroundStart = Color.FromArgb(217, 226, 238),
            SubItemsFocusedBackgroundEnd = Color.FromArgb(217, 226, 238),
            SelectedItemBackgroundStart = Color.FromArgb(217, 226, 238),
            SelectedItemBackgroundEnd = Color.FromArgb(217, 226, 238),
            SelectedItemBackgroundInactiveStart = Color.FromArgb(234, 237, 242),
            SelectedItemBackgroundInactiveEnd = Color.FromArgb(234, 237, 242),
            FocusedItemBackgroundStart = Color.FromArgb(217, 226, 238),
            FocusedItemBackgroundEnd = Color.FromArgb(217, 226, 238),
            SelectedItemBorder = Color.FromArgb(67, 82, 105),
            DisabledItemBorder = Color.FromArgb(255, 255, 255),
            SelectedItemFontColor = Color.FromArgb(30, 37, 46),
            GridColor = Color.FromArgb(255, 255, 255),

            #region MainFormGrid Adding Item color

            AddItemLineColor = Color.FromArgb(224, 122, 22),
            AddItemLineForeColor = Color.FromArgb(92, 102, 117),

            #endregion

            #region Faded border for selected row

            UseRoundedCornersForDatagridSelection = true,

            #endregion

            #region Highlighting search results

            SelectedItemHighlightColor = Color.FromArgb(243, 233, 184),

            #endregion

            #region RSVP Border color

            FolderNameRSVPBorderColor = Color.FromArgb(215, 219, 226),

            #endregion
        };

        // These are the same header values as DataGridHeaderColors, kept in their own instance so
        // the main form grid header can be restyled independently.
        MainFormDataGridHeaderColors = new CustomDataGridHeaderColors
        {
            GridHeaderBorder = Color.FromArgb(247, 248, 250),
            GridHeaderStart = Color.FromArgb(255, 255, 255),
            GridHeaderMiddle = Color.FromArgb(255, 255, 255),
            GridHeaderEnd = Color.FromArgb(255, 255, 255),
            GridHeaderHoveredStart = Color.FromArgb(247, 248, 250),
            GridHeaderHoveredMiddle = Color.FromArgb(247, 248, 250),
            GridHeaderHoveredEnd = Color.FromArgb(247, 248, 250),
            GridHeaderPressedStart = Color.FromArgb(226, 230, 236),
            GridHeaderPressedMiddle = Color.FromArgb(226, 230, 236),
            GridHeaderPressedEnd = Color.FromArgb(226, 230, 236),
            GridHeaderFontColor = Color.FromArgb(92, 102, 117),
            GridMultilineHeaderSortFontColor = Color.FromArgb(54, 106, 148),
            GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(83, 98, 128),
            GridMultilineHeaderSelectFontColor = Color.FromArgb(54, 106, 148),
            GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(67, 82, 105)
        };

        // The main form grid differs from the general grid in five places. Background is pure
        // white, odd rows use (250, 251, 252), group text uses the darker (70, 80, 95), grid lines
        // use (226, 230, 236), and FolderNameRSVPBorderColor has alpha 0. That last value makes
        // the border invisible here, while the other two grid palettes draw it in (215, 219, 226).
        // All selection and sub-item values match the general grid, so a change to the selection
        // color has to be repeated in each palette.
        MainFormDataGridColors = new CustomDataGridColors
        {
            GroupsBackgroundStart = Color.FromArgb(247, 248, 250),
            GroupsBackgroundEnd = Color.FromArgb(247, 248, 250),
            GroupsForeground = Color.FromArgb(70, 80, 95),
            GroupsBorder = Color.FromArgb(229, 232, 237),
            GroupsItemsCount = Color.FromArgb(120, 129, 143),
            GroupsSelectedBackgroundStart = Color.FromArgb(217, 226, 238),
            GroupsSelectedBackgroundEnd = Color.FromArgb(217, 226, 238),
            GroupsSelectedForeground = Color.FromArgb(30, 37, 46),
            GroupsFocusedBackgroundStart = Color.FromArgb(217, 226, 238),
            GroupsFocusedBackgroundEnd = Color.FromArgb(217, 226, 238),
            Background = Color.FromArgb(255, 255, 255),
            FontColor = Color.FromArgb(30, 37, 46),
            OddItemBackground = Color.FromArgb(250, 251, 252),
            SubItemsBackgroundStart = Color.FromArgb(242, 244, 247),
            SubItemsBackgroundEnd = Color.FromArgb(242, 244, 247),
            SubItemsSelectedBackgroundStart = Color.FromArgb(217, 226, 238),
            SubItemsSelectedBackgroundEnd = Color.FromArgb(217, 226, 238),
            SubItemsBackgroundInactiveStart = Color.FromArgb(234, 237, 242),
            SubItemsBackgroundInactiveEnd = Color.FromArgb(234, 237, 242),
            SubItemsFocusedBackgroundStart = Color.FromArgb(217, 226, 238),
            SubItemsFocusedBackgroundEnd = Color.FromArgb(217, 226, 238),
            SelectedItemBackgroundStart = Color.FromArgb(217, 226, 238),
            SelectedItemBackgroundEnd = Color.FromArgb(217, 226, 238),
            SelectedItemBackgroundInactiveStart = Color.FromArgb(234, 237, 242),
            SelectedItemBackgroundInactiveEnd = Color.FromArgb(234, 237, 242),
            FocusedItemBackgroundStart = Color.FromArgb(217, 226, 238),
            FocusedItemBackgroundEnd = Color.FromArgb(217, 226, 238),
            SelectedItemBorder = Color.FromArgb(67, 82, 105),
            DisabledItemBorder = Color.FromArgb(255, 255, 255),
            SelectedItemFontColor = Color.FromArgb(30, 37, 46),
            GridColor = Color.FromArgb(226, 230, 236),

            #region MainFormGrid Adding Item color

            AddItemLineColor = Color.FromArgb(224, 122, 22),
            AddItemLineForeColor = Color.FromArgb(92, 102, 117),

            #endregion

            #region Faded border for selected row

            UseRoundedCornersForDatagridSelection = true,

            #endregion

            #region Highlighting search results

            SelectedItemHighlightColor = Color.FromArgb(243, 233, 184),

            #endregion

            #region RSVP Border color

            FolderNameRSVPBorderColor = Color.FromArgb(0, 255, 255, 255),

            #endregion
        };

        // The sidebar grid differs from the general grid only in its group background stops and
        // its main Background, which are all white (255, 255, 255) instead of (247, 248, 250). The
        // odd-row striping, grid lines, selection colors and RSVP border are the same as in the
        // general grid.
        SidebarDataGridColors = new CustomDataGridColors
        {
            GroupsBackgroundStart = Color.FromArgb(255, 255, 255),
            GroupsBackgroundEnd = Color.FromArgb(255, 255, 255),
            GroupsForeground = Color.FromArgb(92, 102, 117),
            GroupsBorder = Color.FromArgb(229, 232, 237),
            GroupsItemsCount = Color.FromArgb(120, 129, 143),
            GroupsSelectedBackgroundStart = Color.FromArgb(217, 226, 238),
            GroupsSelectedBackgroundEnd = Color.FromArgb(217, 226, 238),
            GroupsSelectedForeground = Color.FromArgb(30, 37, 46),
            GroupsFocusedBackgroundStart = Color.FromArgb(217, 226, 238),
            GroupsFocusedBackgroundEnd = Color.FromArgb(217, 226, 238),
            Background = Color.FromArgb(255, 255, 255),
            FontColor = Color.FromArgb(30, 37, 46),
            OddItemBackground = Color.FromArgb(245, 246, 249),
            SubItemsBackgroundStart = Color.FromArgb(242, 244, 247),
            SubItemsBackgroundEnd = Color.FromArgb(242, 244, 247),
            SubItemsSelectedBackgroundStart = Color.FromArgb(217, 226, 238),
            SubItemsSelectedBackgroundEnd = Color.FromArgb(217, 226, 238),
            SubItemsBackgroundInactiveStart = Color.FromArgb(234, 237, 242),
            SubItemsBackgroundInactiveEnd = Color.FromArgb(234, 237, 242),
            SubItemsFocusedBackgroundStart = Color.FromArgb(217, 226, 238),
            SubItemsFocusedBackgroundEnd = Color.FromArgb(217, 226, 238),
            SelectedItemBackgroundStart = Color.FromArgb(217, 226, 238),
            SelectedItemBackgroundEnd = Color.FromArgb(217, 226, 238),
            SelectedItemBackgroundInactiveStart = Color.FromArgb(234, 237, 242),
            SelectedItemBackgroundInactiveEnd = Color.FromArgb(234, 237, 242),
            FocusedItemBackgroundStart = Color.FromArgb(217, 226, 238),
            FocusedItemBackgroundEnd = Color.FromArgb(217, 226, 238),
            SelectedItemBorder = Color.FromArgb(67, 82, 105),
            DisabledItemBorder = Color.FromArgb(255, 255, 255),
            SelectedItemFontColor = Color.FromArgb(30, 37, 46),
            GridColor = Color.FromArgb(255, 255, 255),

            #region MainFormGrid Adding Item color

            AddItemLineColor = Color.FromArgb(224, 122, 22),
            AddItemLineForeColor = Color.FromArgb(92, 102, 117),

            #endregion

            #region Faded border for selected row

            UseRoundedCornersForDatagridSelection = true,

            #endregion

            #region Highlighting search results

            SelectedItemHighlightColor = Color.FromArgb(243, 233, 184),

            #endregion

            #region RSVP Border color

            FolderNameRSVPBorderColor = Color.FromArgb(215, 219, 226),

            #endregion
        };

        // These are standalone grid extras rather than fields of the palettes above. Being
        // three-argument FromArgb calls, they are all opaque.
        NoItemsImageTintColor = Color.FromArgb(90, 90, 90);
        MainFormGridSnoozeFontColor = Color.FromArgb(67, 82, 105);
        MainFormGridConversationCountBackground = Color.FromArgb(242, 244, 247);
        MainFormGridConversationCountForeground = Color.FromArgb(30, 37, 46);
        // Row icons are tinted with (61, 70, 84), darker than the header icon tint (110, 120, 135)
        // on the next line.
        MainFormGridImageTintColor = Color.FromArgb(61, 70, 84);
        MainFormGridHeaderImageTintColor = Color.FromArgb(110, 120, 135);
        // This value is equal to MainFormDataGridColors.Background, the white (255, 255, 255) set
        // above.
        MainFormGridFolderHeader = Color.FromArgb(255, 255, 255);

        #endregion

        #region Sidebar

        // Minimized and maximized sidebars use the same flat (247, 248, 250) for both gradient
        // stops, the same value as FormBackground. The sidebar therefore has no color change
        // between the two states.
        SidebarMinimizedBackgroundStart = Color.FromArgb(247, 248, 250);
        SidebarMinimizedBackgroundEnd = Color.FromArgb(247, 248, 250);
        SidebarMaximizedBackgroundStart = Color.FromArgb(247, 248, 250);
        SidebarMaximizedBackgroundEnd = Color.FromArgb(247, 248, 250);

        #region Calendar Sidebar

        // This uses the main accent (206, 98, 9), which is also written separately for checked
        // checkboxes, tabs, selected attachments, unread counts and the current-time line.
        // Changing the accent means editing each of those assignments.
        SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(206, 98, 9);

        #endregion

        #region Contact Details

        SidebarContactDetailsCaptionForeground = Color.FromArgb(30, 37, 46);

        #endregion

        #region Boxes

        // The normal and hover icon colors are both (30, 37, 46), so the settings icon shows no
        // color change on hover in this theme.
        SidebarBoxSettingsIconOverColor = Color.FromArgb(30, 37, 46);
        SidebarBoxSettingsIconColor = Color.FromArgb(30, 37, 46);
        SidebarBoxHeaderFontSizeFactor = 0;
        SidebarBoxHeaderFontColor = Color.FromArgb(30, 37, 46);
        SidebarBoxSubtitleFontColor = Color.FromArgb(120, 129, 143);

        // The expanded box header uses the same (247, 248, 250) as the sidebar background above,
        // for both start and end.
        SidebarBoxExpandedHeaderStart = Color.FromArgb(247, 248, 250);
        SidebarBoxExpandedHeaderEnd = Color.FromArgb(247, 248, 250);

        #endregion

        #region Calendar grid

        // The calendar grid text steps from (30, 37, 46) for the first line to (80, 90, 105) for
        // the second, with (92, 102, 117) for the time. The multiline messages list below reuses
        // these three values.
        SidebarGridFirstLineColor = Color.FromArgb(30, 37, 46);
        SidebarGridSecondLineColor = Color.FromArgb(80, 90, 105);
        SidebarGridTimeColor = Color.FromArgb(92, 102, 117);

        #endregion

        #endregion

        #region Popup Form

        // The popup form is flat white with a (229, 232, 237) border. That border value is the
        // same as LightLine, the menu border and the notification window border.
        PopupFormBackgroundStart = Color.FromArgb(255, 255, 255);
        PopupFormBackgroundEnd = Color.FromArgb(255, 255, 255);
        PopupFormBorder = Color.FromArgb(229, 232, 237);
        PopupFormForeground = Color.FromArgb(30, 37, 46);

        #endregion

        #region Search Box

        // The active search border takes the secondary accent (224, 122, 22). Unfocused input
        // borders are set separately under the controls section.
        SearchBoxActiveBorderColor = Color.FromArgb(224, 122, 22);

        #endregion

        #region Messages Multiline colors

        // Message lines darken toward the top: the first line is (30, 37, 46), the second (80, 90,
        // 105) and the third (110, 120, 135).
        MessagesMultilineFirstLineColor = Color.FromArgb(30, 37, 46);
        MessagesMultilineSecondLineColor = Color.FromArgb(80, 90, 105);
        MessagesMultilineThirdLineColor = Color.FromArgb(110, 120, 135);
        MessagesMultilineTimeColor = Color.FromArgb(92, 102, 117);
        // The unread marker gets the (224, 122, 22) accent. MessagesHoverFlagUnreadColor and
        // MessagesUnreadForeground below are alpha 0, so those two parts are fully transparent.
        MessagesUnreadMarkerColor = Color.FromArgb(224, 122, 22);
        MessagesHoverFlagUnreadColor = Color.FromArgb(0, 255, 255, 255);
        MessagesUnreadBackgroundStart = Color.FromArgb(242, 245, 249);
        MessagesUnreadBackgroundEnd = Color.FromArgb(242, 245, 249);
        MessagesUnreadForeground = Color.FromArgb(0, 255, 255, 255);
        // The unread background and foreground above are assigned even though this flag is stored
        // as false.
        UseMessagesUnreadColorsByDefault = false;

        #endregion

        #region Mail's Viewer colors

        // The mail viewer has a white panel and body. Links are (54, 106, 148) and visited links
        // are (89, 113, 143). The same link value is reused for MailHeaderLink, Link, the tree
        // view's show-more text and the calendar link colors.
        MailSubject = Color.FromArgb(30, 37, 46);
        MessagePanelBackground = Color.FromArgb(255, 255, 255);
        MailBackground = Color.FromArgb(255, 255, 255);
        MailForeground = Color.FromArgb(43, 51, 63);
        MailLink = Color.FromArgb(54, 106, 148);
        MailLinkVisited = Color.FromArgb(89, 113, 143);
        AntiphishingBarBackground = Color.FromArgb(255, 255, 255);

        // The inner blocks such as ButtonColors = { Normal = { ... } } have no new. By C# rules
        // they set properties on objects the ContextualRepliesColors constructor already created
        // rather than replacing them, so a null nested object would throw NullReferenceException
        // here. The type name is qualified with its namespace, ContextualRepliesColors. Light
        // buttons go from white to (240, 240, 240) on hover. Dark buttons go from (35, 37, 35) to
        // (82, 82, 82).
        ContextualRepliesColors = new ContextualRepliesColors.ContextualRepliesColors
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

        #endregion

        #region Mail Header

        // The mail header band is (242, 244, 247), one step darker than the white mail body. The
        // conversation count pill darkens from (234, 237, 242) to (223, 227, 234) on hover, while
        // its text stays (80, 90, 105).
        MailHeaderBackground = Color.FromArgb(242, 244, 247);
        MailHeaderLink = Color.FromArgb(54, 106, 148);
        MailHeaderForeground = Color.FromArgb(92, 102, 117);
        MailHeaderConversationLine = Color.FromArgb(215, 219, 226);
        MailHeaderConversationCountForeground = Color.FromArgb(80, 90, 105);
        MailHeaderConversationCountBackground = Color.FromArgb(234, 237, 242);
        MailHeaderConversationCountForegroundHover = Color.FromArgb(80, 90, 105);
        MailHeaderConversationCountBackgroundHover = Color.FromArgb(223, 227, 234);

        #endregion

        #region Form Header

        // Both header fills are alpha 0, so the form header has no fill color of its own. The
        // active and inactive foregrounds are equal, so focus does not change the caption text
        // color.
        FormHeader = Color.FromArgb(0, 255, 255, 255);
        FormHeaderActive = Color.FromArgb(0, 255, 255, 255);
        FormHeaderForeground = Color.FromArgb(92, 102, 117);
        FormHeaderActiveForeground = Color.FromArgb(92, 102, 117);

        #endregion

        #region Form

        // The form background (247, 248, 250) is the most common off-white in this theme. It is
        // shared with the sidebar, wizard header, tasks header and attachment background.
        FormBackground = Color.FromArgb(247, 248, 250);
        FormForeground = Color.FromArgb(30, 37, 46);

        #endregion

        #region Form caption buttons (Min & Max & Close) colors

        // Caption buttons are transparent at rest, and their borders are alpha 0 in every state.
        // Hover fills with (86, 99, 120) and white text; checked fills with (67, 82, 105) and
        // white text. Image and arrow inversion are true only for hover and checked, the two
        // states whose text turns white. Pressed keeps the grey text (92, 102, 117) and inverts
        // nothing.
        FormCaptionButtonColors = new CustomButtonColors
        {
            #region Split line(s)

            ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
            ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
            ButtonDropDownSplitLinePressedColor = Color.FromArgb(194, 200, 210),
            ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),

            #endregion

            #region Arrow inversion

            ButtonInvertDropDownArrow = false,
            ButtonCheckedInvertDropDownArrow = true,
            ButtonPressedInvertDropDownArrow = false,
            ButtonHoverInvertDropDownArrow = true,
            ButtonDisabledInvertDropDownArrow = false,

            #endregion

            ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
            ButtonTextColor = Color.FromArgb(92, 102, 117),
            ButtonBorderColor = Color.FromArgb(0, 255, 255, 255),

            ButtonHoverBackColor = Color.FromArgb(86, 99, 120),
            ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),

            ButtonCheckedBackColor = Color.FromArgb(67, 82, 105),
            ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),

            ButtonPressedBackColor = Color.FromArgb(226, 230, 236),
            ButtonPressedTextColor = Color.FromArgb(92, 102, 117),
            ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),

            ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),
            ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),

            #region Image inversion

            ButtonInvertImage = false,
            ButtonCheckedInvertImage = true,
            ButtonPressedInvertImage = false,
            ButtonHoverInvertImage = true,
            ButtonDisabledInvertImage = false
            #endregion
        };

        // These three backgrounds are set apart from FormCaptionButtonColors. Pressed matches its
        // ButtonPressedBackColor (226, 230, 236). Over and checked are the light (247, 248, 250),
        // not the dark hover and checked fills of that set.
        FormCaptionButtonBackgroundPressed = Color.FromArgb(226, 230, 236);
        FormCaptionButtonBackgroundOver = Color.FromArgb(247, 248, 250);
        FormCaptionButtonBackgroundChecked = Color.FromArgb(247, 248, 250);

        #endregion

        #region Send Mail Form

        // The send mail form is plain white; the read mail form below uses the same white.
        SendMailFormBackground = Color.FromArgb(255, 255, 255);

        #endregion

        #region Read Mail Form

        ReadMailFormBackground = Color.FromArgb(255, 255, 255);

        #endregion

        #region Main Form

        // The main form background uses white for both stops. MainFormHeader is opaque white,
        // while MainFormHeaderActive is alpha 0.
        MainFormBackgroundStart = Color.FromArgb(255, 255, 255);
        MainFormBackgroundEnd = Color.FromArgb(255, 255, 255);
        MainFormHeader = Color.FromArgb(255, 255, 255);
        MainFormHeaderActive = Color.FromArgb(0, 255, 255, 255);
        
        // BorderLine is an opaque (201, 207, 216), while BorderLineActive on the next line is
        // alpha 0.
        BorderLine = Color.FromArgb(201, 207, 216);
        BorderLineActive = Color.FromArgb(0, 255, 255, 255);

        // These are the two divider tones reused throughout. DarkLine's value (215, 219, 226)
        // reappears in MailHeaderConversationLine and the attachment borders. LightLine's value
        // (229, 232, 237) reappears in the popup, menu, notification and chat borders.
        DarkLine = Color.FromArgb(215, 219, 226);
        LightLine = Color.FromArgb(229, 232, 237);

        // The general information bar is tinted (255, 246, 217) with (107, 90, 23) text. The main
        // form's bar is plain white with the standard dark text (30, 37, 46).
        InformationBarBackground = Color.FromArgb(255, 246, 217);
        InformationBarForeground = Color.FromArgb(107, 90, 23);
        MainFormInformationBarBackground = Color.FromArgb(255, 255, 255);
        MainFormInformationBarForeground = Color.FromArgb(30, 37, 46);

        #endregion

        #region Controls

        #region Labels & Textboxes

        // Placeholder text (141, 150, 163) is lighter than labels (92, 102, 117) but darker than
        // disabled labels (154, 163, 175).
        PlaceholderText = Color.FromArgb(141, 150, 163);
        Link = Color.FromArgb(54, 106, 148);

        // Focus is shown by border color. Input controls switch from the unfocused (201, 207, 216)
        // to the focused (83, 98, 128). Other focusable controls use opaque black (0, 0, 0).
        FocusedInputControlBorder = Color.FromArgb(83, 98, 128);
        FocusedControlBorder = Color.FromArgb(0, 0, 0);
        UnfocusedInputControlBorder = Color.FromArgb(201, 207, 216);

        ItemHeaderFontSizeFactor = 0;
        Label = Color.FromArgb(92, 102, 117);
        LabelDisabled = Color.FromArgb(154, 163, 175);
        // Disabled and read-only text boxes share one look, a (234, 237, 242) fill with (92, 102,
        // 117) text, so color alone does not tell them apart.
        TextBoxBackground = Color.FromArgb(255, 255, 255);
        TextBoxForeground = Color.FromArgb(30, 37, 46);
        TextBoxDisabledBackground = Color.FromArgb(234, 237, 242);
        TextBoxDisabledForeground = Color.FromArgb(92, 102, 117);
        TextBoxReadOnlyBackground = Color.FromArgb(234, 237, 242);
        TextBoxReadOnlyForeground = Color.FromArgb(92, 102, 117);

        // Unselected recipient tokens are (233, 237, 243) with a (67, 82, 105) border. Selected
        // tokens become a solid (83, 98, 128) with white text and a border of that same color, so
        // the border merges into the fill.
        TextBoxContactForeground = Color.FromArgb(30, 37, 46);
        TextBoxContactBackground = Color.FromArgb(233, 237, 243);
        TextBoxContactBorder = Color.FromArgb(67, 82, 105);
        TextBoxSelectedContactForeground = Color.FromArgb(255, 255, 255);
        TextBoxSelectedContactBackground = Color.FromArgb(83, 98, 128);
        TextBoxSelectedContactBorder = Color.FromArgb(83, 98, 128);

        // Text selection in text boxes uses (201, 214, 231) with dark text. This is a separate
        // value from the (217, 226, 238) used for list and grid selection.
        TextBoxHighlight = Color.FromArgb(201, 214, 231);
        TextBoxHighlightText = Color.FromArgb(30, 37, 46);

        #endregion

        #region RadioButton

        // The container is created and stored in RadioButtonColors first. Its per-state objects
        // are then fetched, cast and written one by one through radioState. Each cast is explicit,
        // so a state property returning another type would throw InvalidCastException while the
        // theme is constructed.
        CustomRadioButtonColors radioButtonColors = new CustomRadioButtonColors();
        RadioButtonColors = radioButtonColors;

        #region Checked state

        // In the checked state the radio button has a white body and alpha 0 borders. InnerBorder
        // carries the accent (206, 98, 9) and is the only non-white, non-transparent part of this
        // state.
        CustomRadioButtonStateColors radioState = (CustomRadioButtonStateColors)radioButtonColors.CheckedColors;
        radioState.Background = Color.FromArgb(255, 255, 255);
        radioState.Border = Color.FromArgb(0, 255, 255, 255);
        radioState.BorderShadow = Color.FromArgb(0, 255, 255, 255);
        radioState.InnerBorder = Color.FromArgb(206, 98, 9);

        #endregion

        #region Hover Checked state

        // Hover on a checked radio only darkens the inner accent, from (206, 98, 9) to (180, 83,
        // 9). The body and outer borders stay the same.
        radioState = (CustomRadioButtonStateColors)radioButtonColors.CheckedHoverColors;
        radioState.Background = Color.FromArgb(255, 255, 255);
        radioState.Border = Color.FromArgb(0, 255, 255, 255);
        radioState.BorderShadow = Color.FromArgb(0, 255, 255, 255);
        radioState.InnerBorder = Color.FromArgb(180, 83, 9);

        #endregion

        #region Unchecked State

        // The unchecked state reverses the checked one: the grey outer border (219, 219, 219) and
        // shadow (229, 229, 229) are visible, and InnerBorder is alpha 0.
        radioState = (CustomRadioButtonStateColors)radioButtonColors.UncheckedColors;
        radioState.Background = Color.FromArgb(255, 255, 255);
        radioState.Border = Color.FromArgb(219, 219, 219);
        radioState.BorderShadow = Color.FromArgb(229, 229, 229);
        radioState.InnerBorder = Color.FromArgb(0, 255, 255, 255);

        #endregion

        #region Hover Unchecked State

        // On hover, an unchecked radio's outer border takes the darker accent (180, 83, 9), the
        // same value as the checked hover inner border.
        radioState = (CustomRadioButtonStateColors)radioButtonColors.UncheckedHoverColors;
        radioState.Background = Color.FromArgb(255, 255, 255);
        radioState.Border = Color.FromArgb(180, 83, 9);
        radioState.BorderShadow = Color.FromArgb(229, 229, 229);
        radioState.InnerBorder = Color.FromArgb(0, 255, 255, 255);

        #endregion

        #region Disabled Checked state

        // The disabled checked state drops the accent and uses greys: body (188, 188, 188), border
        // (214, 214, 214) and inner border (237, 237, 237). Its shadow is alpha 0.
        radioState = (CustomRadioButtonStateColors)radioButtonColors.DisabledCheckedColors;
        radioState.Background = Color.FromArgb(188, 188, 188);
        radioState.Border = Color.FromArgb(214, 214, 214);
        radioState.BorderShadow = Color.FromArgb(0, 255, 255, 255);
        radioState.InnerBorder = Color.FromArgb(237, 237, 237);

        #endregion

        #region Disabled Unchecked State

        // The disabled unchecked state is grey on grey. Body and shadow are both (237, 237, 237),
        // and InnerBorder stays transparent as in the enabled unchecked state.
        radioState = (CustomRadioButtonStateColors)radioButtonColors.DisabledUncheckedColors;
        radioState.Background = Color.FromArgb(237, 237, 237);
        radioState.Border = Color.FromArgb(219, 219, 219);
        radioState.BorderShadow = Color.FromArgb(237, 237, 237);
        radioState.InnerBorder = Color.FromArgb(0, 255, 255, 255);

        #endregion

        #endregion

        #region CheckBox

        // The checkbox is set up the same way as the radio button: the container is stored first
        // and then its state objects are written through checkState. Twelve normal states are
        // written, then twelve override states, each with Background, Border and Checkmark.
        CustomCheckBoxColors checkBoxColors = new CustomCheckBoxColors();
        CheckBoxColors = checkBoxColors;

        #region Checked state

        // Checked and checked-pressed are identical: accent fill (206, 98, 9), transparent border,
        // white mark. Pressing a checked box therefore shows no color change. Only hover alters
        // it, darkening the fill to (180, 83, 9).
        CustomCheckBoxStateColors checkState = (CustomCheckBoxStateColors)checkBoxColors.CheckedColors;
        checkState.Background = Color.FromArgb(206, 98, 9);
        checkState.Border = Color.FromArgb(0, 255, 255, 255);
        checkState.Checkmark = Color.FromArgb(255, 255, 255);

        #endregion

        #region Checked Pressed state

        checkState = (CustomCheckBoxStateColors)checkBoxColors.CheckedPressedColors;
        checkState.Background = Color.FromArgb(206, 98, 9);
        checkState.Border = Color.FromArgb(0, 255, 255, 255);
        checkState.Checkmark = Color.FromArgb(255, 255, 255);

        #endregion

        #region Checked Hover state

        checkState = (CustomCheckBoxStateColors)checkBoxColors.CheckedHoverColors;
        checkState.Background = Color.FromArgb(180, 83, 9);
        checkState.Border = Color.FromArgb(0, 255, 255, 255);
        checkState.Checkmark = Color.FromArgb(255, 255, 255);

        #endregion

        #region Checked Disabled state

        // The disabled states in the checked, unchecked and indeterminate groups all use the (237,
        // 237, 237) fill and (219, 219, 219) border. Where a mark is shown it is (188, 188, 188).
        checkState = (CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledColors;
        checkState.Background = Color.FromArgb(237, 237, 237);
        checkState.Border = Color.FromArgb(219, 219, 219);
        checkState.Checkmark = Color.FromArgb(188, 188, 188);

        #endregion

        #region Unchecked state

        // Unchecked states keep a white fill with a (219, 219, 219) border. The mark is alpha 0,
        // which makes it invisible.
        checkState = (CustomCheckBoxStateColors)checkBoxColors.UncheckedColors;
        checkState.Background = Color.FromArgb(255, 255, 255);
        checkState.Border = Color.FromArgb(219, 219, 219);
        checkState.Checkmark = Color.FromArgb(0, 255, 255, 255);

        #endregion

        #region Unchecked Pressed state

        checkState = (CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedColors;
        checkState.Background = Color.FromArgb(255, 255, 255);
        checkState.Border = Color.FromArgb(219, 219, 219);
        checkState.Checkmark = Color.FromArgb(0, 255, 255, 255);

        #endregion

        #region Unchecked Hover state

        // Hovering an unchecked box changes only the border, to (180, 83, 9); the fill stays
        // white.
        checkState = (CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverColors;
        checkState.Background = Color.FromArgb(255, 255, 255);
        checkState.Border = Color.FromArgb(180, 83, 9);
        checkState.Checkmark = Color.FromArgb(0, 255, 255, 255);

        #endregion

        #region Unchecked Disabled state

        checkState = (CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledColors;
        checkState.Background = Color.FromArgb(237, 237, 237);
        checkState.Border = Color.FromArgb(219, 219, 219);
        checkState.Checkmark = Color.FromArgb(0, 255, 255, 255);

        #endregion

        #region Indeterminate state

        // The indeterminate states repeat the checked states' colors one for one (normal, pressed,
        // hover and disabled), so indeterminate is not distinguished from checked by any color set
        // here.
        checkState = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateColors;
        checkState.Background = Color.FromArgb(206, 98, 9);
        checkState.Border = Color.FromArgb(0, 255, 255, 255);
        checkState.Checkmark = Color.FromArgb(255, 255, 255);

        #endregion

        #region Indeterminate Pressed state

        checkState = (CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedColors;
        checkState.Background = Color.FromArgb(206, 98, 9);
        checkState.Border = Color.FromArgb(0, 255, 255, 255);
        checkState.Checkmark = Color.FromArgb(255, 255, 255);

        #endregion

        #region Indeterminate Hover state

        checkState = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverColors;
        checkState.Background = Color.FromArgb(180, 83, 9);
        checkState.Border = Color.FromArgb(0, 255, 255, 255);
        checkState.Checkmark = Color.FromArgb(255, 255, 255);

        #endregion

        #region Indeterminate Disabled state

        checkState = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledColors;
        checkState.Background = Color.FromArgb(237, 237, 237);
        checkState.Border = Color.FromArgb(219, 219, 219);
        checkState.Checkmark = Color.FromArgb(188, 188, 188);

        #endregion

        #region The same for override (For example secure mode in new mail form)

        #region Checked state

        // The override set mirrors the normal set state for state. It uses (156, 6, 220) in place
        // of (206, 98, 9) and (105, 1, 149) in place of the hover (180, 83, 9). The disabled
        // override states are identical to the normal disabled ones.
        checkState = (CustomCheckBoxStateColors)checkBoxColors.CheckedOverrideColors;
        checkState.Background = Color.FromArgb(156, 6, 220);
        checkState.Border = Color.FromArgb(0, 255, 255, 255);
        checkState.Checkmark = Color.FromArgb(255, 255, 255);

        #endregion

        #region Checked Pressed state

        checkState = (CustomCheckBoxStateColors)checkBoxColors.CheckedPressedOverrideColors;
        checkState.Background = Color.FromArgb(156, 6, 220);
        checkState.Border = Color.FromArgb(0, 255, 255, 255);
        checkState.Checkmark = Color.FromArgb(255, 255, 255);

        #endregion

        #region Checked Hover state

        checkState = (CustomCheckBoxStateColors)checkBoxColors.CheckedHoverOverrideColors;
        checkState.Background = Color.FromArgb(105, 1, 149);
        checkState.Border = Color.FromArgb(0, 255, 255, 255);
        checkState.Checkmark = Color.FromArgb(255, 255, 255);

        #endregion

        #region Checked Disabled state

        checkState = (CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledOverrideColors;
        checkState.Background = Color.FromArgb(237, 237, 237);
        checkState.Border = Color.FromArgb(219, 219, 219);
        checkState.Checkmark = Color.FromArgb(188, 188, 188);

        #endregion

        #region Unchecked state

        // Unlike the normal unchecked state, the override unchecked state has a tinted fill (239,
        // 199, 255) and an accent border (156, 6, 220), so even an unchecked override box is
        // colored. Its hover state only darkens the border to (105, 1, 149).
        checkState = (CustomCheckBoxStateColors)checkBoxColors.UncheckedOverrideColors;
        checkState.Background = Color.FromArgb(239, 199, 255);
        checkState.Border = Color.FromArgb(156, 6, 220);
        checkState.Checkmark = Color.FromArgb(0, 255, 255, 255);

        #endregion

        #region Unchecked Pressed state

        checkState = (CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedOverrideColors;
        checkState.Background = Color.FromArgb(239, 199, 255);
        checkState.Border = Color.FromArgb(156, 6, 220);
        checkState.Checkmark = Color.FromArgb(0, 255, 255, 255);

        #endregion

        #region Unchecked Hover state

        checkState = (CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverOverrideColors;
        checkState.Background = Color.FromArgb(239, 199, 255);
        checkState.Border = Color.FromArgb(105, 1, 149);
        checkState.Checkmark = Color.FromArgb(0, 255, 255, 255);

        #endregion

        #region Unchecked Disabled state

        checkState = (CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledOverrideColors;
        checkState.Background = Color.FromArgb(237, 237, 237);
        checkState.Border = Color.FromArgb(219, 219, 219);
        checkState.Checkmark = Color.FromArgb(0, 255, 255, 255);

        #endregion

        #region Indeterminate state

        checkState = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateOverrideColors;
        checkState.Background = Color.FromArgb(156, 6, 220);
        checkState.Border = Color.FromArgb(0, 255, 255, 255);
        checkState.Checkmark = Color.FromArgb(255, 255, 255);

        #endregion

        #region Indeterminate Pressed state

        checkState = (CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedOverrideColors;
        checkState.Background = Color.FromArgb(156, 6, 220);
        checkState.Border = Color.FromArgb(0, 255, 255, 255);
        checkState.Checkmark = Color.FromArgb(255, 255, 255);

        #endregion

        #region Indeterminate Hover state

        checkState = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverOverrideColors;
        checkState.Background = Color.FromArgb(105, 1, 149);
        checkState.Border = Color.FromArgb(0, 255, 255, 255);
        checkState.Checkmark = Color.FromArgb(255, 255, 255);

        #endregion

        #region Indeterminate Disabled state

        checkState = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledOverrideColors;
        checkState.Background = Color.FromArgb(237, 237, 237);
        checkState.Border = Color.FromArgb(219, 219, 219);
        checkState.Checkmark = Color.FromArgb(188, 188, 188);

        #endregion

        #endregion

        #endregion

        #region Toggle

        // ReadFromCheckBoxColors is called only after all twenty-four checkbox states are written,
        // so it reads their final values. Checkbox changes made after this call are not guaranteed
        // to reach the toggle, so keep this call below every checkbox assignment.
        CustomToggleColors toggleColors = new CustomToggleColors();
        ToggleColors = toggleColors;
        toggleColors.ReadFromCheckBoxColors(checkBoxColors);

        #endregion

        #endregion

        // Both splitter-line flags are on. GroupHeaderBackground (242, 244, 247) matches the mail
        // header band, and the wizard header below uses the form background.
        ShowMainFormVerticalSplitterLines = true;
        ShowMainFormHorizontalTopLine = true;
        GroupHeaderBackground = Color.FromArgb(242, 244, 247);
        GroupHeaderForeground = Color.FromArgb(30, 37, 46);
        WizardHeaderBackground = Color.FromArgb(247, 248, 250);
        WizardHeaderForeground = Color.FromArgb(30, 37, 46);

        #region TreeView colors

        // Tree view selection uses the same three values as the grids. Active selection is a (217,
        // 226, 238) fill with a (67, 82, 105) border; inactive selection is (234, 237, 242) with
        // an alpha 0 border. Unselectable nodes use the neutral (109, 109, 109).
        TreeViewColors = new CustomTreeViewColors
        {
            FirstLevelForeground = Color.FromArgb(47, 59, 76),
            Foreground = Color.FromArgb(30, 37, 46),
            Background = Color.FromArgb(255, 255, 255),
            SelectedInactiveItemForeground = Color.FromArgb(30, 37, 46),
            SelectedItemForeground = Color.FromArgb(30, 37, 46),
            SelectedItemBackgroundStart = Color.FromArgb(217, 226, 238),
            SelectedItemBackgroundEnd = Color.FromArgb(217, 226, 238),
            SelectedItemBorder = Color.FromArgb(67, 82, 105),
            SelectedInactiveItemBackgroundStart = Color.FromArgb(234, 237, 242),
            SelectedInactiveItemBackgroundEnd = Color.FromArgb(234, 237, 242),
            SelectedInactiveItemBorder = Color.FromArgb(0, 255, 255, 255),
            UseRoundedCornersForSelection = true,
            NodeShowMoreForeground = Color.FromArgb(54, 106, 148),
            ItemImageColor = Color.FromArgb(67, 82, 105),
            SelectedItemImageColor = Color.FromArgb(67, 82, 105),
            SelectedInactiveItemImageColor = Color.FromArgb(110, 120, 135),
            UnselectableNodeForeground = Color.FromArgb(109, 109, 109)
        };
        // MainFormTreeViewColors repeats every value above except Background, which is (247, 248,
        // 250) here instead of white. It is a separate instance.
        MainFormTreeViewColors = new CustomTreeViewColors
        {
            FirstLevelForeground = Color.FromArgb(47, 59, 76),
            Foreground = Color.FromArgb(30, 37, 46),
            Background = Color.FromArgb(247, 248, 250),
            SelectedInactiveItemForeground = Color.FromArgb(30, 37, 46),
            SelectedItemForeground = Color.FromArgb(30, 37, 46),
            SelectedItemBackgroundStart = Color.FromArgb(217, 226, 238),
            SelectedItemBackgroundEnd = Color.FromArgb(217, 226, 238),
            SelectedItemBorder = Color.FromArgb(67, 82, 105),
            SelectedInactiveItemBackgroundStart = Color.FromArgb(234, 237, 242),
            SelectedInactiveItemBackgroundEnd = Color.FromArgb(234, 237, 242),
            SelectedInactiveItemBorder = Color.FromArgb(0, 255, 255, 255),
            UseRoundedCornersForSelection = true,
            NodeShowMoreForeground = Color.FromArgb(54, 106, 148),
            ItemImageColor = Color.FromArgb(67, 82, 105),
            SelectedItemImageColor = Color.FromArgb(67, 82, 105),
            SelectedInactiveItemImageColor = Color.FromArgb(110, 120, 135),
            UnselectableNodeForeground = Color.FromArgb(109, 109, 109)
        };

        #endregion

        #region Attachment view

        // A selected attachment is a solid accent fill (206, 98, 9) with white text and a (92,
        // 102, 117) border. An unselected one is (247, 248, 250) with a (215, 219, 226) border.
        AttachmentCornerRadius = 100;
        AttachmentBackground = Color.FromArgb(247, 248, 250);
        AttachmentBorder = Color.FromArgb(215, 219, 226);
        AttachmentSelectedBorder = Color.FromArgb(92, 102, 117);
        AttachmentSelectedBackground = Color.FromArgb(206, 98, 9);
        AttachmentsInactiveArrows = Color.FromArgb(120, 129, 143);
        AttachmentText = Color.FromArgb(30, 37, 46);
        AttachmentSelectedText = Color.FromArgb(255, 255, 255);

        #endregion

        #region Message Detail attachment view

        // The message-detail attachments use the same radius and colors as the attachment view
        // above, stored in separate properties so they can be changed independently.
        MessageDetailAttachmentCornerRadius = 100;
        MessageDetailAttachmentBorder = Color.FromArgb(215, 219, 226);
        MessageDetailAttachmentSelectedBorder = Color.FromArgb(92, 102, 117);
        MessageDetailAttachmentSelectedBackground = Color.FromArgb(206, 98, 9);
        MessageDetailAttachmentText = Color.FromArgb(30, 37, 46);
        MessageDetailAttachmentSelectedText = Color.FromArgb(255, 255, 255);
        MessageDetailAttachmentBackground = Color.FromArgb(247, 248, 250);

        #endregion

        #region Category Tag colors

        CategoryCornerRadius = 100;

        #endregion

        #region Notification Popup Form

        // The header icon darkens on hover from (92, 102, 117) to (30, 37, 46). The header border
        // is alpha 0, while the window border is (229, 232, 237). The background and header each
        // have equal start and end colors, so the gradient angle set below has no visible effect
        // with these values.
        NotificationWindowHeaderIconColor = Color.FromArgb(92, 102, 117);
        NotificationWindowHeaderIconOverColor = Color.FromArgb(30, 37, 46);
        NotificationWindowHeaderForeground = Color.FromArgb(30, 37, 46);
        NotificationWindowForeground = Color.FromArgb(30, 37, 46);
        NotificationWindowGrayText = Color.FromArgb(80, 90, 105);
        NotificationWindowBackgroundStart = Color.FromArgb(255, 255, 255);
        NotificationWindowBackgroundEnd = Color.FromArgb(255, 255, 255);
        NotificationWindowHeaderStart = Color.FromArgb(247, 248, 250);
        NotificationWindowHeaderEnd = Color.FromArgb(247, 248, 250);
        NotificationWindowHeaderBorder = Color.FromArgb(0, 255, 255, 255);
        NotificationWindowBorder = Color.FromArgb(229, 232, 237);
        NotificationWindowBackgroundGradientAngle = 0;
        NotificationWindowUseRoundedCorners = true;

        #endregion

        #region Unread Count

        // Unread counts are colored text only. Backgrounds and outlines in both the normal and
        // warning variants are alpha 0, leaving the foreground (206, 98, 9) or the warning (213,
        // 48, 62) as their only color.
        UnreadCountBackground = Color.FromArgb(0, 255, 255, 255);
        UnreadCountWarningBackground = Color.FromArgb(0, 255, 255, 255);
        UnreadCountForeground = Color.FromArgb(206, 98, 9);
        UnreadCountWarningForeground = Color.FromArgb(213, 48, 62);
        UnreadCountOutline = Color.FromArgb(0, 255, 255, 255);
        UnreadCountWarningOutline = Color.FromArgb(0, 255, 255, 255);
        // The account warning (199, 126, 12) lightens on hover to (216, 148, 37).
        AccountWarning = Color.FromArgb(199, 126, 12);
        AccountWarningHover = Color.FromArgb(216, 148, 37);

        #endregion

        #region RecentCount

        // Recent counts follow the unread count pattern: accent text on a transparent background
        // and outline. The recent dot is filled with the accent and has no outline.
        RecentCountForeground = Color.FromArgb(206, 98, 9);
        RecentCountBackground = Color.FromArgb(0, 255, 255, 255);
        RecentCountOutline = Color.FromArgb(0, 255, 255, 255);
        RecentDotBackground = Color.FromArgb(206, 98, 9);
        RecentDotOutline = Color.FromArgb(0, 255, 255, 255);
        RecentDotCornerRadius = 100;

        #endregion

        #region Category Tab Counts

        // Category tab badges, unlike the folder counts above, are filled. Recent badges sit on
        // the accent (206, 98, 9) and unread badges on (67, 82, 105), both with white text and
        // alpha 0 outlines.
        CategoryTabRecentCountBadgeForeground = Color.FromArgb(255, 255, 255);
        CategoryTabUnreadCountBadgeForeground = Color.FromArgb(255, 255, 255);
        CategoryTabRecentCountBadgeBackground = Color.FromArgb(206, 98, 9);
        CategoryTabUnreadCountBadgeBackground = Color.FromArgb(67, 82, 105);
        CategoryTabRecentCountBadgeOutline = Color.FromArgb(0, 255, 255, 255);
        CategoryTabUnreadCountBadgeOutline = Color.FromArgb(0, 255, 255, 255);
        CategoryTabRecentCountBadgeCornerRadius = 100;
        CategoryTabUnreadCountBadgeCornerRadius = 100;
        CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
        CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
        CategoryTabCountBadgeFontSizePercentage = 80;

        // The dots use different colors from the badges: the recent dot is (213, 48, 62) and the
        // unread dot is (224, 122, 22). Both have alpha 0 outlines, the same radius and the same
        // offset values.
        CategoryTabRecentDotBackground = Color.FromArgb(213, 48, 62);
        CategoryTabUnreadDotBackground = Color.FromArgb(224, 122, 22);
        CategoryTabRecentDotOutline = Color.FromArgb(0, 255, 255, 255);
        CategoryTabUnreadDotOutline = Color.FromArgb(0, 255, 255, 255);
        CategoryTabRecentDotCornerRadius = 100;
        CategoryTabUnreadDotCornerRadius = 100;
        CategoryTabDotDiameter = 5;
        CategoryTabRecentDotVerticalOffsetPercentage = 50;
        CategoryTabUnreadDotVerticalOffsetPercentage = 50;

        #endregion

        #region Widget headers

        // The widget header stops, the widget background stops and the widget border below are all
        // (226, 230, 236). WidgetHeaderFontColorLight is also set to this same value.
        WidgetHeaderStart = Color.FromArgb(226, 230, 236);
        WidgetHeaderEnd = Color.FromArgb(226, 230, 236);
        WidgetHeaderFontColorDark = Color.FromArgb(51, 60, 73);
        WidgetHeaderFontColorLight = Color.FromArgb(226, 230, 236);

        #endregion

        #region Widget background

        WidgetBackgroundStart = Color.FromArgb(226, 230, 236);
        WidgetBackgroundEnd = Color.FromArgb(226, 230, 236);
        WidgetBorder = Color.FromArgb(226, 230, 236);

        #endregion

        #region Calendar colors

        // The main calendar has white cells, non-working hours in (247, 248, 250) and the selected
        // day in (217, 226, 238). Month-view day headers are alpha 0. Three of the four grid line
        // values are (229, 232, 237); only GridLightLine differs, at (242, 244, 247). The
        // current-time line uses the accent (206, 98, 9), and today's circle is (67, 82, 105) with
        // white text.
        CalendarColors = new CustomCalendarColors
        {
            AllDayBackground = Color.FromArgb(255, 255, 255),
            HeaderBackgroundStart = Color.FromArgb(247, 248, 250),
            HeaderBackgroundEnd = Color.FromArgb(247, 248, 250),
            TodayHeaderBackgroundStart = Color.FromArgb(234, 237, 242),
            TodayHeaderBackgroundEnd = Color.FromArgb(234, 237, 242),
            HoursBackground = Color.FromArgb(255, 255, 255),
            MainNavigationBackground = Color.FromArgb(255, 255, 255),
            MainNavigationForeground = Color.FromArgb(30, 37, 46),
            HeaderFontColor = Color.FromArgb(30, 37, 46),
            TodayHeaderFontColor = Color.FromArgb(30, 37, 46),
            MonthViewHeaderWeekNumbersColor = Color.FromArgb(141, 150, 163),
            SubheaderBackground = Color.FromArgb(255, 255, 255),
            Background = Color.FromArgb(255, 255, 255),
            WorkingHoursBackground = Color.FromArgb(255, 255, 255),
            NonWorkingHoursBackground = Color.FromArgb(247, 248, 250),
            AllDayFontColor = Color.FromArgb(30, 37, 46),
            HoursFontColor = Color.FromArgb(30, 37, 46),
            SelectedDayBackground = Color.FromArgb(217, 226, 238),
            GridStrongLine = Color.FromArgb(229, 232, 237),
            GridLightLine = Color.FromArgb(242, 244, 247),
            GridVeryLightLine = Color.FromArgb(229, 232, 237),
            GridDarkLine = Color.FromArgb(229, 232, 237),
            MonthViewTodayBorder = Color.FromArgb(67, 82, 105),
            MonthViewDayHeaderFontColor = Color.FromArgb(30, 37, 46),
            MonthViewDayHeaderEvenFontColor = Color.FromArgb(30, 37, 46),
            MonthViewDayHeaderStart = Color.FromArgb(0, 255, 255, 255),
            MonthViewDayHeaderEnd = Color.FromArgb(0, 255, 255, 255),
            EvenMonthBackground = Color.FromArgb(255, 255, 255),
            HeaderBorder = Color.FromArgb(201, 207, 216),
            CurrentTimeLine = Color.FromArgb(206, 98, 9),
            SelectedEventBorder = Color.FromArgb(30, 37, 46),
            InvitationBorder = Color.FromArgb(226, 230, 236),
            RenderEventInvitationsBorders = true,
            RenderEventBorders = true,

            #region Today circle colors

            HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
            HeaderTodayCircleColor = Color.FromArgb(67, 82, 105),
            TodayLinkColor = Color.FromArgb(54, 106, 148),
            MoreEventsLinkColor = Color.FromArgb(54, 106, 148),
            #endregion

            #region Events rendering/transparency

            UseTransparencyForUnselectedEvents = false,
            UseLinearGradientsForEvents = false,

            #endregion

            #region Show all attendees' availability view colors

            AllAttendeesFreebusyBackground = Color.FromArgb(237, 240, 244),
            AllAttendeesFreebusyFontColor = Color.FromArgb(30, 37, 46)

            #endregion
        };

        // SidebarCalendarColors carries exactly the same values as CalendarColors above, in a
        // separate instance so the sidebar calendar can be changed on its own.
        SidebarCalendarColors = new CustomCalendarColors
        {
            AllDayBackground = Color.FromArgb(255, 255, 255),
            HeaderBackgroundStart = Color.FromArgb(247, 248, 250),
            HeaderBackgroundEnd = Color.FromArgb(247, 248, 250),
            TodayHeaderBackgroundStart = Color.FromArgb(234, 237, 242),
            TodayHeaderBackgroundEnd = Color.FromArgb(234, 237, 242),
            HoursBackground = Color.FromArgb(255, 255, 255),
            MainNavigationBackground = Color.FromArgb(255, 255, 255),
            MainNavigationForeground = Color.FromArgb(30, 37, 46),
            HeaderFontColor = Color.FromArgb(30, 37, 46),
            TodayHeaderFontColor = Color.FromArgb(30, 37, 46),
            MonthViewHeaderWeekNumbersColor = Color.FromArgb(141, 150, 163),
            SubheaderBackground = Color.FromArgb(255, 255, 255),
            Background = Color.FromArgb(255, 255, 255),
            WorkingHoursBackground = Color.FromArgb(255, 255, 255),
            NonWorkingHoursBackground = Color.FromArgb(247, 248, 250),
            AllDayFontColor = Color.FromArgb(30, 37, 46),
            HoursFontColor = Color.FromArgb(30, 37, 46),
            SelectedDayBackground = Color.FromArgb(217, 226, 238),
            GridStrongLine = Color.FromArgb(229, 232, 237),
            GridLightLine = Color.FromArgb(242, 244, 247),
            GridVeryLightLine = Color.FromArgb(229, 232, 237),
            GridDarkLine = Color.FromArgb(229, 232, 237),
            MonthViewTodayBorder = Color.FromArgb(67, 82, 105),
            MonthViewDayHeaderFontColor = Color.FromArgb(30, 37, 46),
            MonthViewDayHeaderEvenFontColor = Color.FromArgb(30, 37, 46),
            MonthViewDayHeaderStart = Color.FromArgb(0, 255, 255, 255),
            MonthViewDayHeaderEnd = Color.FromArgb(0, 255, 255, 255),
            EvenMonthBackground = Color.FromArgb(255, 255, 255),
            HeaderBorder = Color.FromArgb(201, 207, 216),
            CurrentTimeLine = Color.FromArgb(206, 98, 9),
            SelectedEventBorder = Color.FromArgb(30, 37, 46),
            InvitationBorder = Color.FromArgb(226, 230, 236),
            RenderEventInvitationsBorders = true,
            RenderEventBorders = true,

            #region Today circle colors

            HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
            HeaderTodayCircleColor = Color.FromArgb(67, 82, 105),
            TodayLinkColor = Color.FromArgb(54, 106, 148),
            MoreEventsLinkColor = Color.FromArgb(54, 106, 148),
            #endregion

            #region Events rendering/transparency

            UseTransparencyForUnselectedEvents = false,
            UseLinearGradientsForEvents = false,

            #endregion

            #region Show all attendees' availability view colors

            AllAttendeesFreebusyBackground = Color.FromArgb(237, 240, 244),
            AllAttendeesFreebusyFontColor = Color.FromArgb(30, 37, 46)

            #endregion
        };

        // This differs from SidebarDateSelectorColors below only in Background (white vs (247,
        // 248, 250)) and HeaderForeground ((30, 37, 46) vs (70, 80, 95)). Selection is a (229,
        // 232, 237) fill with a (224, 122, 22) border. Today is a solid (67, 82, 105) with white
        // text.
        DateTimePickerCalendarColors = new CustomMonthCalendarColors
        {
            Arrow = Color.FromArgb(70, 80, 95),
            Background = Color.FromArgb(255, 255, 255),
            Foreground = Color.FromArgb(30, 37, 46),
            HeaderForeground = Color.FromArgb(30, 37, 46),
            HigherViewHeaderForeground = Color.FromArgb(54, 106, 148),
            HoverBackground = Color.FromArgb(201, 214, 231),
            InactiveForeground = Color.FromArgb(70, 80, 95),
            SelectionBackground = Color.FromArgb(229, 232, 237),
            SelectionBorder = Color.FromArgb(224, 122, 22),
            SelectionForeground = Color.FromArgb(30, 37, 46),
            TodayBackground = Color.FromArgb(67, 82, 105),
            TodayForeground = Color.FromArgb(255, 255, 255),
            TodayLinkForeground = Color.FromArgb(54, 106, 148)
        };

        SidebarDateSelectorColors = new CustomMonthCalendarColors
        {
            Arrow = Color.FromArgb(70, 80, 95),
            Background = Color.FromArgb(247, 248, 250),
            Foreground = Color.FromArgb(30, 37, 46),
            HeaderForeground = Color.FromArgb(70, 80, 95),
            HigherViewHeaderForeground = Color.FromArgb(54, 106, 148),
            HoverBackground = Color.FromArgb(201, 214, 231),
            InactiveForeground = Color.FromArgb(70, 80, 95),
            SelectionBackground = Color.FromArgb(229, 232, 237),
            SelectionBorder = Color.FromArgb(224, 122, 22),
            SelectionForeground = Color.FromArgb(30, 37, 46),
            TodayBackground = Color.FromArgb(67, 82, 105),
            TodayForeground = Color.FromArgb(255, 255, 255),
            TodayLinkForeground = Color.FromArgb(54, 106, 148)
        };

        // The tasks header matches the form background. The dragged-task pointer uses (213, 48,
        // 62), the same value as the unread warning count, the recent category dot and the chat
        // new-message separator.
        CalendarTasksHeaderBackground = Color.FromArgb(247, 248, 250);

        CalendarTasksDraggedTaskPointer = Color.FromArgb(213, 48, 62);

        #endregion

        #region Date Selector

        // The standalone date selector values match SidebarDateSelectorColors for the main text,
        // the inactive text (70, 80, 95), the selection border (224, 122, 22) and the selection
        // fill (229, 232, 237), with both fill stops equal.
        DateSelectorForeground = Color.FromArgb(30, 37, 46);
        DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(215, 219, 226);
        DateSelectorWeekNumbers = Color.FromArgb(92, 102, 117);
        DateSelectorInactiveForeground = Color.FromArgb(70, 80, 95);
        DateSelectorSelectionBorder = Color.FromArgb(224, 122, 22);
        DateSelectorSelectionBackgroundStart = Color.FromArgb(229, 232, 237);
        DateSelectorSelectionBackgroundEnd = Color.FromArgb(229, 232, 237);
        UseRoundedCornersForDateSelector = true;

        #endregion

        #region Item Cards

        #region Business Cards

        // Business and attachment cards use identical values. CardsColors differs only by an alpha
        // 0 card border. WizardCardsColors also makes the card itself transparent over a (234,
        // 237, 242) background. Every card set hides CardsHorizontalLine with alpha 0. All four
        // share the (83, 98, 128) selected border and the grid selection fills.
        BusinessCardsColors = new CustomItemCardsColors
        {
            CardsForeground = Color.FromArgb(30, 37, 46),
            CardsBorder = Color.FromArgb(215, 219, 226),
            CardsSelectedBorder = Color.FromArgb(83, 98, 128),
            CardsSelectedBackground = Color.FromArgb(217, 226, 238),
            CardsSelectedInactiveBackground = Color.FromArgb(234, 237, 242),
            Background = Color.FromArgb(255, 255, 255),
            CardsBackground = Color.FromArgb(255, 255, 255),
            CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255)
        };

        #endregion

        #region Attachment Cards

        AttachmentCardsColors = new CustomItemCardsColors
        {
            CardsForeground = Color.FromArgb(30, 37, 46),
            CardsBorder = Color.FromArgb(215, 219, 226),
            CardsSelectedBorder = Color.FromArgb(83, 98, 128),
            CardsSelectedBackground = Color.FromArgb(217, 226, 238),
            CardsSelectedInactiveBackground = Color.FromArgb(234, 237, 242),
            Background = Color.FromArgb(255, 255, 255),
            CardsBackground = Color.FromArgb(255, 255, 255),
            CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255)
        };

        #endregion

        #region Cards

        CardsColors = new CustomItemCardsColors
        {
            CardsForeground = Color.FromArgb(30, 37, 46),
            CardsBorder = Color.FromArgb(0, 255, 255, 255),
            CardsSelectedBorder = Color.FromArgb(83, 98, 128),
            CardsSelectedBackground = Color.FromArgb(217, 226, 238),
            CardsSelectedInactiveBackground = Color.FromArgb(234, 237, 242),
            Background = Color.FromArgb(255, 255, 255),
            CardsBackground = Color.FromArgb(255, 255, 255),
            CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255)
        };

        #endregion

        #region Wizard Cards

        WizardCardsColors = new CustomItemCardsColors
        {
            CardsForeground = Color.FromArgb(30, 37, 46),
            CardsBorder = Color.FromArgb(0, 255, 255, 255),
            CardsSelectedBorder = Color.FromArgb(83, 98, 128),
            CardsSelectedBackground = Color.FromArgb(217, 226, 238),
            CardsSelectedInactiveBackground = Color.FromArgb(234, 237, 242),
            Background = Color.FromArgb(234, 237, 242),
            CardsBackground = Color.FromArgb(0, 255, 255, 255),
            CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255)
        };

        #endregion

        #endregion

        #region Contacts selector colors

        // The contacts selector has no background of its own (alpha 0). Its items sit on (226,
        // 230, 236), and both item text and general text use (110, 120, 135).
        ContactsSelectorItemBackground = Color.FromArgb(226, 230, 236);
        ContactsSelectorItemForeground = Color.FromArgb(110, 120, 135);
        ContactsSelectorForeground = Color.FromArgb(110, 120, 135);
        ContactsSelectorBackground = Color.FromArgb(0, 255, 255, 255);

        #endregion

        #region Progress bar& spinning wheel

        // Indeterminate progress is (67, 82, 105) on (226, 230, 236). Determinate progress uses
        // the (224, 122, 22) accent on (234, 237, 242). The spinning wheel matches the
        // indeterminate bar.
        ProgressBarInfiniteProgress = Color.FromArgb(67, 82, 105);
        ProgressBarInfiniteProgressBackground = Color.FromArgb(226, 230, 236);
        ProgressBarProgress = Color.FromArgb(224, 122, 22);
        ProgressBarBackground = Color.FromArgb(234, 237, 242);
        SpinningWheelForeground = Color.FromArgb(67, 82, 105);

        #endregion

        #region Scrollbar & Slider

        // The system scrollbar is turned off. The thumb colors set next are (201, 207, 216) at
        // rest, darkening to (154, 163, 175) on hover.
        UseSystemScrollbar = false;

        ScrollbarThumb = Color.FromArgb(201, 207, 216);
        ScrollbarThumbHover = Color.FromArgb(154, 163, 175);

        // The slider thumb is the dark text color. The filled bar (67, 82, 105) sits on a (154,
        // 163, 175) track.
        SliderThumb = Color.FromArgb(30, 37, 46);
        SliderBarBackground = Color.FromArgb(154, 163, 175);
        SliderBar = Color.FromArgb(67, 82, 105);

        #endregion

        #region TabControl colors

        // Tab page content is dark text on white, the same pair used by text boxes and the main
        // grid.
        TabPageForeColor = Color.FromArgb(30, 37, 46);
        TabPageBackColor = Color.FromArgb(255, 255, 255);

        #region Normal tabs

        // Tabs have no fill or border color (all alpha 0) and are distinguished by text and
        // underline. Active and hover text and the underline use the accent (206, 98, 9); inactive
        // text is (30, 37, 46). SidebarTabColors below holds the same values, including TabSpace,
        // in its own instance.
        TabColors = new CustomTabColors
        {
            TabForeColor = Color.FromArgb(206, 98, 9),
            TabBackColor = Color.FromArgb(0, 255, 255, 255),
            TabInactiveForeColor = Color.FromArgb(30, 37, 46),
            TabInactiveBackColor = Color.FromArgb(0, 255, 255, 255),
            TabHoverForeColor = Color.FromArgb(206, 98, 9),
            TabHoverBackColor = Color.FromArgb(0, 255, 255, 255),
            TabUnderlineColor = Color.FromArgb(206, 98, 9),
            TabBorderColor = Color.FromArgb(0, 255, 255, 255),
            TabSpace = 6
        };

        #endregion

        #region Sidebar tabs

        SidebarTabColors = new CustomTabColors
        {
            TabForeColor = Color.FromArgb(206, 98, 9),
            TabBackColor = Color.FromArgb(0, 255, 255, 255),
            TabInactiveForeColor = Color.FromArgb(30, 37, 46),
            TabInactiveBackColor = Color.FromArgb(0, 255, 255, 255),
            TabHoverForeColor = Color.FromArgb(206, 98, 9),
            TabHoverBackColor = Color.FromArgb(0, 255, 255, 255),
            TabUnderlineColor = Color.FromArgb(206, 98, 9),
            TabBorderColor = Color.FromArgb(0, 255, 255, 255),
            TabSpace = 6
        };

        #endregion

        #endregion

        #region Account Wizard Box

        // All five box colors are the same (234, 237, 242), so the header, border and body of the
        // wizard box share one color whether collapsed or expanded. The header icon is (110, 120,
        // 135).
        AccountWizardBoxHeaderCollapsed = Color.FromArgb(234, 237, 242);
        AccountWizardBoxHeaderExpanded = Color.FromArgb(234, 237, 242);
        AccountWizardBoxBorderCollapsed = Color.FromArgb(234, 237, 242);
        AccountWizardBoxBorderExpanded = Color.FromArgb(234, 237, 242);
        AccountWizardBoxBackground = Color.FromArgb(234, 237, 242);
        AccountWizardBoxHeaderIconColor = Color.FromArgb(110, 120, 135);
        AccountWizardBoxSpacing = 8;

        #endregion

        #region Popup

        // The popup uses (223, 227, 234), the same fill as normal buttons at rest.
        // RoundedCornersRadius is 8, the same number later given to the chat send button radius.
        PopupBackground = Color.FromArgb(223, 227, 234);
        PopupText = Color.FromArgb(30, 37, 46);
        RoundedCornersRadius = 8;

        #endregion

        #region ToolStrip colors

        // A fresh CustomToolStripColors is stored first. Its normal, highlighted and underlined
        // button sets are then read back, cast to their concrete types and written through locals;
        // a cast throws InvalidCastException if the object is of another type. At the end of the
        // block, ToolStripColors itself is cast back to CustomToolStripColors to reach
        // SeparatorColor, which is set to (215, 219, 226).
        ToolStripColors = new CustomToolStripColors();

        #region Normal button toolbar button colors

        // Normal toolbar buttons are filled at rest with (233, 237, 243) and a (199, 209, 222)
        // border, unlike the caption buttons. Pressed switches to the accent (206, 98, 9) with
        // white text. Pressed therefore inverts image and arrow, as hover and checked do; only the
        // rest and disabled states keep them uninverted.
        CustomButtonColors col = (CustomButtonColors)ToolStripColors.ButtonColors;

        #region Split line(s)

        col.ButtonDropDownSplitLineColor = Color.FromArgb(199, 209, 222);
        col.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
        col.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
        col.ButtonDropDownSplitLinePressedColor = Color.FromArgb(243, 192, 138);
        col.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);

        #endregion

        #region Arrow inversion

        col.ButtonInvertDropDownArrow = false;
        col.ButtonCheckedInvertDropDownArrow = true;
        col.ButtonPressedInvertDropDownArrow = true;
        col.ButtonHoverInvertDropDownArrow = true;
        col.ButtonDisabledInvertDropDownArrow = false;

        #endregion

        col.ButtonBackColor = Color.FromArgb(233, 237, 243);
        col.ButtonTextColor = Color.FromArgb(30, 37, 46);
        col.ButtonBorderColor = Color.FromArgb(199, 209, 222);

        // This hover fill (86, 99, 120) is read back through ToolStripColors.ButtonColors near the
        // end of the constructor to set AIChatSuggestionHoverBackground. Changing it here also
        // changes that value.
        col.ButtonHoverBackColor = Color.FromArgb(86, 99, 120);
        col.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
        col.ButtonBorderHoverColor = Color.FromArgb(54, 67, 90);

        col.ButtonCheckedBackColor = Color.FromArgb(67, 82, 105);
        col.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
        col.ButtonBorderCheckedColor = Color.FromArgb(54, 67, 90);

        col.ButtonPressedBackColor = Color.FromArgb(206, 98, 9);
        col.ButtonPressedTextColor = Color.FromArgb(255, 255, 255);
        col.ButtonBorderPressedColor = Color.FromArgb(224, 122, 22);

        col.ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255);
        col.ButtonDisabledTextColor = Color.FromArgb(154, 163, 175);
        col.ButtonBorderDisabledColor = Color.FromArgb(154, 163, 175);

        #region Image inversion

        col.ButtonInvertImage = false;
        col.ButtonCheckedInvertImage = true;
        col.ButtonPressedInvertImage = true;
        col.ButtonHoverInvertImage = true;
        col.ButtonDisabledInvertImage = false;

        #endregion

        #endregion

        #region Highlighted button colors

        // col is reassigned to the highlighted set, so writes through it from here on no longer
        // touch the normal toolbar buttons. The values match HighlightedButtonColors built further
        // down, but the two are separate objects.
        col = (CustomButtonColors)ToolStripColors.HighlightedButtonColors;

        #region Split line(s)

        col.ButtonDropDownSplitLineColor = Color.FromArgb(180, 83, 9);
        col.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
        col.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
        col.ButtonDropDownSplitLinePressedColor = Color.FromArgb(180, 83, 9);
        col.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);

        #endregion

        #region Arrow inversion

        // Highlighted buttons sit on the accent fill even at rest, so their arrow and image are
        // inverted in every state except disabled.
        col.ButtonInvertDropDownArrow = true;
        col.ButtonCheckedInvertDropDownArrow = true;
        col.ButtonPressedInvertDropDownArrow = true;
        col.ButtonHoverInvertDropDownArrow = true;
        col.ButtonDisabledInvertDropDownArrow = false;

        #endregion

        col.ButtonBackColor = Color.FromArgb(206, 98, 9);
        col.ButtonTextColor = Color.FromArgb(255, 255, 255);
        col.ButtonBorderColor = Color.FromArgb(0, 255, 255, 255);

        col.ButtonHoverBackColor = Color.FromArgb(86, 99, 120);
        col.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
        col.ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255);

        col.ButtonCheckedBackColor = Color.FromArgb(67, 82, 105);
        col.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
        col.ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255);

        col.ButtonPressedBackColor = Color.FromArgb(180, 83, 9);
        col.ButtonPressedTextColor = Color.FromArgb(255, 255, 255);
        col.ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255);

        // Disabled highlighted buttons keep a tinted fill (239, 217, 190). The normal toolbar set,
        // by contrast, turns transparent when disabled.
        col.ButtonDisabledBackColor = Color.FromArgb(239, 217, 190);
        col.ButtonDisabledTextColor = Color.FromArgb(154, 163, 175);
        col.ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255);

        #region Image inversion

        col.ButtonInvertImage = true;
        col.ButtonCheckedInvertImage = true;
        col.ButtonPressedInvertImage = true;
        col.ButtonHoverInvertImage = true;
        col.ButtonDisabledInvertImage = false;

        #endregion

        #endregion

        #region Underlined button

        // Underlined toolbar buttons have no fill, border or split line in any state (all alpha
        // 0). Their text is (30, 37, 46) in every state except disabled. Only the underline
        // changes, from transparent at rest to the (224, 122, 22) accent on hover, checked and
        // pressed. No inversion flag is set.
        CustomUnderlinedButtonColors csp = (CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors;
        csp.ButtonUnderline = Color.FromArgb(0, 255, 255, 255);
        csp.ButtonHoverUnderline = Color.FromArgb(224, 122, 22);
        csp.ButtonCheckedUnderline = Color.FromArgb(224, 122, 22);
        csp.ButtonPressedUnderline = Color.FromArgb(224, 122, 22);

        #region Split line(s)

        csp.ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255);
        csp.ButtonDropDownSplitLineHoverColor = Color.FromArgb(0, 255, 255, 255);
        csp.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0, 255, 255, 255);
        csp.ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 255, 255, 255);
        csp.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);

        #endregion

        #region Arrow inversion

        csp.ButtonInvertDropDownArrow = false;
        csp.ButtonCheckedInvertDropDownArrow = false;
        csp.ButtonPressedInvertDropDownArrow = false;
        csp.ButtonHoverInvertDropDownArrow = false;
        csp.ButtonDisabledInvertDropDownArrow = false;

        #endregion

        csp.ButtonBackColor = Color.FromArgb(0, 255, 255, 255);
        csp.ButtonTextColor = Color.FromArgb(30, 37, 46);
        csp.ButtonBorderColor = Color.FromArgb(0, 255, 255, 255);

        csp.ButtonHoverBackColor = Color.FromArgb(0, 255, 255, 255);
        csp.ButtonHoverTextColor = Color.FromArgb(30, 37, 46);
        csp.ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255);

        csp.ButtonCheckedBackColor = Color.FromArgb(0, 255, 255, 255);
        csp.ButtonCheckedTextColor = Color.FromArgb(30, 37, 46);
        csp.ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255);

        csp.ButtonPressedBackColor = Color.FromArgb(0, 255, 255, 255);
        csp.ButtonPressedTextColor = Color.FromArgb(30, 37, 46);
        csp.ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255);

        csp.ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255);
        csp.ButtonDisabledTextColor = Color.FromArgb(154, 163, 175);
        csp.ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255);

        #region Image inversion

        csp.ButtonInvertImage = false;
        csp.ButtonCheckedInvertImage = false;
        csp.ButtonPressedInvertImage = false;
        csp.ButtonHoverInvertImage = false;
        csp.ButtonDisabledInvertImage = false;

        #endregion

        #endregion

        #region Separator

        ((CustomToolStripColors)ToolStripColors).SeparatorColor = Color.FromArgb(215, 219, 226);

        #endregion

        #region Sidebar selector button

        // Unlike the toolbar underlined set, this one is created with new here and stored in
        // SidebarSelectorButtonColors before its fields are written. It has the same underline
        // behavior but also fills on hover (86, 99, 120), checked (67, 82, 105) and pressed (54,
        // 67, 90), each with white text.
        CustomUnderlinedButtonColors css = new CustomUnderlinedButtonColors();
        SidebarSelectorButtonColors = css;
        css.ButtonUnderline = Color.FromArgb(0, 255, 255, 255);
        css.ButtonHoverUnderline = Color.FromArgb(224, 122, 22);
        css.ButtonCheckedUnderline = Color.FromArgb(224, 122, 22);
        css.ButtonPressedUnderline = Color.FromArgb(224, 122, 22);

        #region Split line(s)

        css.ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255);
        css.ButtonDropDownSplitLineHoverColor = Color.FromArgb(0, 255, 255, 255);
        css.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0, 255, 255, 255);
        css.ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 255, 255, 255);
        css.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);

        #endregion

        #region Arrow inversion

        css.ButtonInvertDropDownArrow = false;
        css.ButtonCheckedInvertDropDownArrow = true;
        css.ButtonPressedInvertDropDownArrow = false;
        css.ButtonHoverInvertDropDownArrow = true;
        css.ButtonDisabledInvertDropDownArrow = false;

        #endregion

        css.ButtonBackColor = Color.FromArgb(0, 255, 255, 255);
        css.ButtonTextColor = Color.FromArgb(30, 37, 46);
        css.ButtonBorderColor = Color.FromArgb(0, 255, 255, 255);

        css.ButtonHoverBackColor = Color.FromArgb(86, 99, 120);
        css.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
        css.ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255);

        css.ButtonCheckedBackColor = Color.FromArgb(67, 82, 105);
        css.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
        css.ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255);

        css.ButtonPressedBackColor = Color.FromArgb(54, 67, 90);
        css.ButtonPressedTextColor = Color.FromArgb(255, 255, 255);
        css.ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255);

        css.ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255);
        css.ButtonDisabledTextColor = Color.FromArgb(154, 163, 175);
        css.ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255);

        #region Image inversion

        // All five image-inversion flags are true, including the rest and disabled states. The
        // dropdown arrow, by contrast, inverts only when checked or hovered.
        css.ButtonInvertImage = true;
        css.ButtonCheckedInvertImage = true;
        css.ButtonPressedInvertImage = true;
        css.ButtonHoverInvertImage = true;
        css.ButtonDisabledInvertImage = true;

        #endregion

        #endregion

        #region Normal button colors

        // General buttons are (223, 227, 234) with a (201, 207, 216) border at rest. Hover and
        // checked get dark fills with white text and inverted images. Pressed uses (221, 225,
        // 232), barely darker than rest, with dark text and no inversion. Disabled keeps a faint
        // (242, 244, 247) fill instead of going transparent.
        ButtonColors = new CustomButtonColors
        {
            #region Split line(s)

            ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
            ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
            ButtonDropDownSplitLinePressedColor = Color.FromArgb(194, 200, 210),
            ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),

            #endregion

            #region Arrow inversion

            ButtonInvertDropDownArrow = false,
            ButtonCheckedInvertDropDownArrow = true,
            ButtonPressedInvertDropDownArrow = false,
            ButtonHoverInvertDropDownArrow = true,
            ButtonDisabledInvertDropDownArrow = false,

            #endregion

            ButtonBackColor = Color.FromArgb(223, 227, 234),
            ButtonTextColor = Color.FromArgb(30, 37, 46),
            ButtonBorderColor = Color.FromArgb(201, 207, 216),
            ButtonHoverBackColor = Color.FromArgb(86, 99, 120),
            ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),
            ButtonCheckedBackColor = Color.FromArgb(67, 82, 105),
            ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),
            ButtonPressedBackColor = Color.FromArgb(221, 225, 232),
            ButtonPressedTextColor = Color.FromArgb(30, 37, 46),
            ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDisabledBackColor = Color.FromArgb(242, 244, 247),
            ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),
            ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),

            #region Image inversion

            ButtonInvertImage = false,
            ButtonCheckedInvertImage = true,
            ButtonPressedInvertImage = false,
            ButtonHoverInvertImage = true,
            ButtonDisabledInvertImage = false
            #endregion
        };

        #endregion

        #region Highlighted button colors

        // These are the same values as the toolstrip's highlighted set written through col above,
        // built here as an independent object.
        HighlightedButtonColors = new CustomButtonColors
        {
            #region Split line(s)

            ButtonDropDownSplitLineColor = Color.FromArgb(180, 83, 9),
            ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
            ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
            ButtonDropDownSplitLinePressedColor = Color.FromArgb(180, 83, 9),
            ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),

            #endregion

            #region Arrow inversion

            ButtonInvertDropDownArrow = true,
            ButtonCheckedInvertDropDownArrow = true,
            ButtonPressedInvertDropDownArrow = true,
            ButtonHoverInvertDropDownArrow = true,
            ButtonDisabledInvertDropDownArrow = false,

            #endregion

            ButtonBackColor = Color.FromArgb(206, 98, 9),
            ButtonTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderColor = Color.FromArgb(0, 255, 255, 255),

            ButtonHoverBackColor = Color.FromArgb(86, 99, 120),
            ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),

            ButtonCheckedBackColor = Color.FromArgb(67, 82, 105),
            ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),

            ButtonPressedBackColor = Color.FromArgb(180, 83, 9),
            ButtonPressedTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),

            ButtonDisabledBackColor = Color.FromArgb(239, 217, 190),
            ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),
            ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),

            #region Image inversion

            ButtonInvertImage = true,
            ButtonCheckedInvertImage = true,
            ButtonPressedInvertImage = true,
            ButtonHoverInvertImage = true,
            ButtonDisabledInvertImage = false
            #endregion
        };

        #endregion

        #region Option selector button colors

        // This initializer sets no split-line or dropdown-arrow values, only fills, text, borders
        // and image inversion. Checked and pressed share a (67, 82, 105) fill, white text and a
        // (83, 98, 128) border, so a selected option and one being pressed look the same. Hover is
        // lighter, (86, 99, 120), with the same border.
        OptionSelectorButtonColors = new CustomButtonBaseColors
        {
            ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
            ButtonTextColor = Color.FromArgb(30, 37, 46),
            ButtonBorderColor = Color.FromArgb(201, 207, 216),
            ButtonHoverBackColor = Color.FromArgb(86, 99, 120),
            ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderHoverColor = Color.FromArgb(83, 98, 128),
            ButtonCheckedBackColor = Color.FromArgb(67, 82, 105),
            ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderCheckedColor = Color.FromArgb(83, 98, 128),
            ButtonPressedBackColor = Color.FromArgb(67, 82, 105),
            ButtonPressedTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderPressedColor = Color.FromArgb(83, 98, 128),
            ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),
            ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),

            #region Image inversion

            ButtonInvertImage = false,
            ButtonCheckedInvertImage = true,
            ButtonPressedInvertImage = true,
            ButtonHoverInvertImage = true,
            ButtonDisabledInvertImage = false
            #endregion
        };

        #endregion

        #endregion

        #region ContextMenu colors

        // Menu items use the same (217, 226, 238) for selected and pressed, keep dark text in
        // both, and never invert images or expand arrows. Checked items use the neutral (235, 235,
        // 235). This object is also passed to ThemeToolStripRenderer at the end of the
        // constructor, so it must be assigned before that line.
        MenuColors = new MenuColors
        {
            MenuBackColor = Color.FromArgb(255, 255, 255),
            MenuBorder = Color.FromArgb(229, 232, 237),
            MenuItemBorder = Color.FromArgb(0, 255, 255, 255),
            MenuItemPressedBackColor = Color.FromArgb(217, 226, 238),
            MenuItemSelectedBackColor = Color.FromArgb(217, 226, 238),
            MenuItemTextColor = Color.FromArgb(30, 37, 46),
            MenuItemDisabledTextColor = Color.FromArgb(154, 163, 175),
            MenuItemPressedTextColor = Color.FromArgb(30, 37, 46),
            MenuItemSelectedTextColor = Color.FromArgb(30, 37, 46),
            MenuItemCheckedBackColor = Color.FromArgb(235, 235, 235),
            MenuItemCheckedInvertImage = false,
            MenuItemInvertImage = false,
            MenuItemPressedInvertImage = false,
            MenuItemSelectedInvertImage = false,
            MenuItemInvertExpandArrow = false,
            MenuItemPressedInvertExpandArrow = false,
            MenuItemSelectedInvertExpandArrow = false,
            SeparatorColor = Color.FromArgb(229, 232, 237),
            RoundedCorners = RoundedCorners.Default
        };

        #endregion

        #region Highlight color

        // The highlight color (243, 233, 184) is also the SelectedItemHighlightColor in all three
        // grid palettes. Those four assignments are independent, so a change must be made in each.
        HighlightColor = Color.FromArgb(243, 233, 184);

        #endregion

        #region Chat highlights

        // Mentions of others use the link color on (233, 237, 243). Mentions of the current user
        // switch to (138, 109, 21) on (247, 235, 200).
        ChatMentionForeColor = Color.FromArgb(54, 106, 148);
        ChatMentionBackColor = Color.FromArgb(233, 237, 243);
        ChatMentionMeForeColor = Color.FromArgb(138, 109, 21);
        ChatMentionMeBackColor = Color.FromArgb(247, 235, 200);

        // Reactions by the current user reuse exactly the mention colors above, (54, 106, 148) on
        // (233, 237, 243). Other reactions use (51, 60, 73) on (223, 227, 234).
        ChatReactionForeColor = Color.FromArgb(51, 60, 73);
        ChatReactionBackColor = Color.FromArgb(223, 227, 234);
        ChatReactionMeForeColor = Color.FromArgb(54, 106, 148);
        ChatReactionMeBackColor = Color.FromArgb(233, 237, 243);

        ChatThreadReplyForeColor = Color.FromArgb(54, 106, 148);

        ChatAddMemberIconColor = Color.FromArgb(83, 98, 128);

        ChatNewMessageSeparatorColor = Color.FromArgb(213, 48, 62);

        // A selected chat message uses the inactive-selection fill (234, 237, 242) with dark text.
        // It does not use the stronger grid selection color.
        ChatSelectedMessageBackColor = Color.FromArgb(234, 237, 242);
        ChatSelectedMessageForeColor = Color.FromArgb(30, 37, 46);

        // The starred message background equals InformationBarBackground (255, 246, 217). The date
        // separator line on the following line equals ChatDateSeparatorBackground set further
        // down.
        ChatStarredMessageBackColor = Color.FromArgb(255, 246, 217);

        ChatDateSeparatorLine = Color.FromArgb(234, 237, 242);

        #endregion

        #region ChatView Toolbar Menu colors

        // The message menu tooltip uses (237, 240, 244), the same value as the calendar's
        // free/busy background. Hovered menu items use (242, 244, 247).
        ChatMessageMenuTooltipBackColor = Color.FromArgb(237, 240, 244);
        ChatMessageMenuTooltipForeColor = Color.FromArgb(30, 37, 46);
        ChatMessageMenuItemHoverBackColor = Color.FromArgb(242, 244, 247);

        #endregion

        #region ChatView Message Send Button colors

        ChatMessageSendButtonCornerRadius = 8;

        #endregion

        #region ChatView Thread Box colors

        // The thread box is white with a (229, 232, 237) border. Its corner radius of 16 is twice
        // the send button's 8.
        ChatThreadBoxBackColor = Color.FromArgb(255, 255, 255);
        ChatThreadBoxCornerRadius = 16;
        ChatThreadBoxBorderColor = Color.FromArgb(229, 232, 237);

        #endregion

        #region ChatView Message Box colors

        // The message menu border repeats LightLine (229, 232, 237). Its background (242, 244,
        // 247) is the same as the menu item hover color above.
        ChatMessageMenuBorderColor = Color.FromArgb(229, 232, 237);
        ChatMessageMenuBackground = Color.FromArgb(242, 244, 247);
        ChatMessageMenuForeground = Color.FromArgb(80, 90, 105);

        #endregion

        #region ChatView Date Separator colors

        ChatDateSeparatorBackground = Color.FromArgb(234, 237, 242);
        ChatDateSeparatorForeground = Color.FromArgb(80, 90, 105);

        #endregion

        #region ConversationSummaryControl colors

        // The conversation summary subject is opaque black (0, 0, 0). The error text (141, 146,
        // 164) and the border (194, 198, 206) are values used only here and in the summarize
        // button.
        ConversationSummaryBorderColor = Color.FromArgb(194, 198, 206);
        ConversationSummarySubjectColor = Color.FromArgb(0, 0, 0);
        ConversationSummaryErrorColor = Color.FromArgb(141, 146, 164);

        #endregion

        #region Summarize button colors
        // The summarize button stays transparent, with (18, 19, 22) text and a (194, 198, 206)
        // border, in every state. Only hover adds a (235, 235, 235) fill, and disabled dims the
        // text to (130, 131, 134). No state inverts images or arrows, and all five split lines are
        // alpha 0.
        SummarizeButtonColors = new CustomButtonColors()
        {
            ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
            ButtonTextColor = Color.FromArgb(18, 19, 22),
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
            ButtonDisabledInvertImage = false,
            ButtonInvertDropDownArrow = false,
            ButtonCheckedInvertDropDownArrow = false,
            ButtonPressedInvertDropDownArrow = false,
            ButtonHoverInvertDropDownArrow = false,
            ButtonDisabledInvertDropDownArrow = false,
            ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDropDownSplitLineHoverColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
        };

        #endregion

        #region AIChat Suggestion colors

        // The suggestion background is plain white.
        AIChatSuggestionBackground = Color.FromArgb(255, 255, 255);
        // This reads the toolbar's normal hover fill, (86, 99, 120) after the assignments above,
        // so it must stay after the toolstrip block. Color is a struct, so the value is taken at
        // this point; a later change to the toolbar hover color would not follow it.
        AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

        #endregion

        #endregion

        // The call sits after every other assignment so that it sees the finished theme, and it
        // receives DefaultColorTheme.Instance as its argument. Any property added to this theme
        // should be assigned above this call.
        CheckAllColorsAssigned(DefaultColorTheme.Instance);

        // The renderer field is built from MenuColors, so it must come after MenuColors is
        // assigned. Keeping it last means it is created from the final menu palette.
        renderer = new ThemeToolStripRenderer(MenuColors);
    }
}
