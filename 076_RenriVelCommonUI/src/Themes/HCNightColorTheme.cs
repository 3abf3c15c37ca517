/*
 * Builds a dark, high-contrast color theme by filling every color group inherited from
 * SerializableColorTheme with a small fixed palette, all inside one constructor. The base
 * constructor runs first. Each group object is then created as its concrete Custom type, and its
 * per-state colors are assigned through casts to that type. A few values are copied from ones set
 * earlier (the sidebar box header, the toggle colors and the AI chat hover), so those lines must
 * run after their sources. The constructor ends by checking the assignments against
 * DefaultColorTheme.Instance and building the tool strip renderer from the finished menu colors.
 */
using System.Drawing;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.TreeViewColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.ContextualRepliesColors;
using System.Windows.Forms;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Controls;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// High Contrast Night color theme.
    /// </summary>
    public class HCNightColorTheme : SerializableColorTheme
    {
        /// <summary>
        /// Initializes the color theme.
        /// </summary>
        public HCNightColorTheme() : base()
        {
            // Because : base() has already run, this line and every assignment below overwrite
            // whatever defaults SerializableColorTheme put in place. The constructor reads back
            // only values it set itself, plus the nested objects that the group constructors
            // create, such as the button sets inside CustomToolStripColors and the state objects
            // inside the radio button and check box colors.
            this.IsDarkTheme = true;

            // The name is a plain string literal. When this class is copied to make another theme,
            // the literal has to be changed as well, or both themes will report the same Name.
            this.Name = "HC Night";

            // Each group is created as its concrete Custom type and then filled through casts that
            // reach that type's members, so the casts depend on the property getter returning the
            // object stored on this line. The header uses (7, 30, 53) at rest and (24, 47, 69) for
            // both hover and pressed, so a pressed header gets exactly the hover colors. Start,
            // Middle and End share one value in every state, so any blend across the header comes
            // out as a single flat color. All header and sort/select text uses the main text color
            // (255, 244, 176).
            DataGridHeaderColors = new CustomDataGridHeaderColors();
            ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderBorder = Color.FromArgb(185, 200, 214);
            ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderStart = Color.FromArgb(7, 30, 53);
            ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderMiddle = Color.FromArgb(7, 30, 53);
            ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderEnd = Color.FromArgb(7, 30, 53);
            ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderHoveredStart = Color.FromArgb(24, 47, 69);
            ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderHoveredMiddle = Color.FromArgb(24, 47, 69);
            ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderHoveredEnd = Color.FromArgb(24, 47, 69);
            ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderPressedStart = Color.FromArgb(24, 47, 69);
            ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderPressedMiddle = Color.FromArgb(24, 47, 69);
            ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderPressedEnd = Color.FromArgb(24, 47, 69);
            ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderFontColor = Color.FromArgb(255, 244, 176);
            ((CustomDataGridHeaderColors)DataGridHeaderColors).GridMultilineHeaderSortFontColor = Color.FromArgb(255, 244, 176);
            ((CustomDataGridHeaderColors)DataGridHeaderColors).GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(255, 244, 176);
            ((CustomDataGridHeaderColors)DataGridHeaderColors).GridMultilineHeaderSelectFontColor = Color.FromArgb(255, 244, 176);
            ((CustomDataGridHeaderColors)DataGridHeaderColors).GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(255, 244, 176);

            // Grid rows sit on (0, 21, 43), the darkest shade in the palette, and odd rows are one
            // step lighter at (7, 30, 53). Selected, inactive-selected, focused and sub-item
            // selected/focused backgrounds all receive (38, 61, 84), so the grid's focus state
            // does not change the selection fill. Every Start/End pair holds one value, so the
            // blends are flat. The accent (158, 239, 255) appears here only on SelectedItemBorder.
            // Grid lines, the add-item line and the disabled border share the neutral line color
            // (185, 200, 214).
            DataGridColors = new CustomDataGridColors();
            ((CustomDataGridColors)DataGridColors).GroupsBackgroundStart = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)DataGridColors).GroupsBackgroundEnd = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)DataGridColors).GroupsForeground = Color.FromArgb(255, 244, 176);
            ((CustomDataGridColors)DataGridColors).GroupsBorder = Color.FromArgb(185, 200, 214);
            ((CustomDataGridColors)DataGridColors).GroupsItemsCount = Color.FromArgb(232, 228, 199);
            ((CustomDataGridColors)DataGridColors).GroupsSelectedBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)DataGridColors).GroupsSelectedBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)DataGridColors).GroupsSelectedForeground = Color.FromArgb(255, 244, 176);
            ((CustomDataGridColors)DataGridColors).GroupsFocusedBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)DataGridColors).GroupsFocusedBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)DataGridColors).Background = Color.FromArgb(0, 21, 43);
            ((CustomDataGridColors)DataGridColors).FontColor = Color.FromArgb(255, 244, 176);
            ((CustomDataGridColors)DataGridColors).OddItemBackground = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)DataGridColors).SelectedItemBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)DataGridColors).SelectedItemBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)DataGridColors).SelectedItemBackgroundInactiveStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)DataGridColors).SelectedItemBackgroundInactiveEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)DataGridColors).SubItemsBackgroundStart = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)DataGridColors).SubItemsBackgroundEnd = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)DataGridColors).SubItemsSelectedBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)DataGridColors).SubItemsSelectedBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)DataGridColors).SubItemsBackgroundInactiveStart = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)DataGridColors).SubItemsBackgroundInactiveEnd = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)DataGridColors).SubItemsFocusedBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)DataGridColors).SubItemsFocusedBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)DataGridColors).FocusedItemBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)DataGridColors).FocusedItemBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)DataGridColors).SelectedItemBorder = Color.FromArgb(158, 239, 255);
            ((CustomDataGridColors)DataGridColors).DisabledItemBorder = Color.FromArgb(185, 200, 214);
            ((CustomDataGridColors)DataGridColors).SelectedItemFontColor = Color.FromArgb(255, 244, 176);
            ((CustomDataGridColors)DataGridColors).GridColor = Color.FromArgb(185, 200, 214);
            ((CustomDataGridColors)DataGridColors).AddItemLineColor = Color.FromArgb(185, 200, 214);
            ((CustomDataGridColors)DataGridColors).AddItemLineForeColor = Color.FromArgb(255, 244, 176);
            ((CustomDataGridColors)DataGridColors).UseRoundedCornersForDatagridSelection = true;
            ((CustomDataGridColors)DataGridColors).SelectedItemHighlightColor = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)DataGridColors).FolderNameRSVPBorderColor = Color.FromArgb(185, 200, 214);

            // MainFormDataGridHeaderColors is a separate instance that holds the same values as
            // DataGridHeaderColors above. Nothing links the two objects, so a change to one header
            // style must be repeated here by hand to keep them equal.
            MainFormDataGridHeaderColors = new CustomDataGridHeaderColors();
            ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderBorder = Color.FromArgb(185, 200, 214);
            ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderStart = Color.FromArgb(7, 30, 53);
            ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderMiddle = Color.FromArgb(7, 30, 53);
            ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderEnd = Color.FromArgb(7, 30, 53);
            ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderHoveredStart = Color.FromArgb(24, 47, 69);
            ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderHoveredMiddle = Color.FromArgb(24, 47, 69);
            ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderHoveredEnd = Color.FromArgb(24, 47, 69);
            ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderPressedStart = Color.FromArgb(24, 47, 69);
            ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderPressedMiddle = Color.FromArgb(24, 47, 69);
            ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderPressedEnd = Color.FromArgb(24, 47, 69);
            ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderFontColor = Color.FromArgb(255, 244, 176);
            ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridMultilineHeaderSortFontColor = Color.FromArgb(255, 244, 176);
            ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(255, 244, 176);
            ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridMultilineHeaderSelectFontColor = Color.FromArgb(255, 244, 176);
            ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(255, 244, 176);

            // Second full copy of the DataGridColors values, stored in its own
            // CustomDataGridColors instance. As with the header copy, editing the block at the top
            // does not reach this object. Compare the two blocks line by line when adjusting
            // either one, including the rounded-selection flag and the FolderNameRSVPBorderColor
            // entry at the end.
            MainFormDataGridColors = new CustomDataGridColors();
            ((CustomDataGridColors)MainFormDataGridColors).GroupsBackgroundStart = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)MainFormDataGridColors).GroupsBackgroundEnd = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)MainFormDataGridColors).GroupsForeground = Color.FromArgb(255, 244, 176);
            ((CustomDataGridColors)MainFormDataGridColors).GroupsBorder = Color.FromArgb(185, 200, 214);
            ((CustomDataGridColors)MainFormDataGridColors).GroupsItemsCount = Color.FromArgb(232, 228, 199);
            ((CustomDataGridColors)MainFormDataGridColors).GroupsSelectedBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)MainFormDataGridColors).GroupsSelectedBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)MainFormDataGridColors).GroupsSelectedForeground = Color.FromArgb(255, 244, 176);
            ((CustomDataGridColors)MainFormDataGridColors).GroupsFocusedBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)MainFormDataGridColors).GroupsFocusedBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)MainFormDataGridColors).Background = Color.FromArgb(0, 21, 43);
            ((CustomDataGridColors)MainFormDataGridColors).FontColor = Color.FromArgb(255, 244, 176);
            ((CustomDataGridColors)MainFormDataGridColors).OddItemBackground = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)MainFormDataGridColors).SelectedItemBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)MainFormDataGridColors).SelectedItemBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)MainFormDataGridColors).SelectedItemBackgroundInactiveStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)MainFormDataGridColors).SelectedItemBackgroundInactiveEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)MainFormDataGridColors).SubItemsBackgroundStart = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)MainFormDataGridColors).SubItemsBackgroundEnd = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)MainFormDataGridColors).SubItemsSelectedBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)MainFormDataGridColors).SubItemsSelectedBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)MainFormDataGridColors).SubItemsBackgroundInactiveStart = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)MainFormDataGridColors).SubItemsBackgroundInactiveEnd = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)MainFormDataGridColors).SubItemsFocusedBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)MainFormDataGridColors).SubItemsFocusedBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)MainFormDataGridColors).FocusedItemBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)MainFormDataGridColors).FocusedItemBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)MainFormDataGridColors).SelectedItemBorder = Color.FromArgb(158, 239, 255);
            ((CustomDataGridColors)MainFormDataGridColors).DisabledItemBorder = Color.FromArgb(185, 200, 214);
            ((CustomDataGridColors)MainFormDataGridColors).SelectedItemFontColor = Color.FromArgb(255, 244, 176);
            ((CustomDataGridColors)MainFormDataGridColors).GridColor = Color.FromArgb(185, 200, 214);
            ((CustomDataGridColors)MainFormDataGridColors).AddItemLineColor = Color.FromArgb(185, 200, 214);
            ((CustomDataGridColors)MainFormDataGridColors).AddItemLineForeColor = Color.FromArgb(255, 244, 176);
            ((CustomDataGridColors)MainFormDataGridColors).UseRoundedCornersForDatagridSelection = true;
            ((CustomDataGridColors)MainFormDataGridColors).SelectedItemHighlightColor = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)MainFormDataGridColors).FolderNameRSVPBorderColor = Color.FromArgb(185, 200, 214);

            // Third copy of the same grid values, this time for SidebarDataGridColors. The three
            // grid color objects are independent instances with identical contents, so a palette
            // change to grids touches three blocks in this constructor.
            SidebarDataGridColors = new CustomDataGridColors();
            ((CustomDataGridColors)SidebarDataGridColors).GroupsBackgroundStart = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)SidebarDataGridColors).GroupsBackgroundEnd = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)SidebarDataGridColors).GroupsForeground = Color.FromArgb(255, 244, 176);
            ((CustomDataGridColors)SidebarDataGridColors).GroupsBorder = Color.FromArgb(185, 200, 214);
            ((CustomDataGridColors)SidebarDataGridColors).GroupsItemsCount = Color.FromArgb(232, 228, 199);
            ((CustomDataGridColors)SidebarDataGridColors).GroupsSelectedBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)SidebarDataGridColors).GroupsSelectedBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)SidebarDataGridColors).GroupsSelectedForeground = Color.FromArgb(255, 244, 176);
            ((CustomDataGridColors)SidebarDataGridColors).GroupsFocusedBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)SidebarDataGridColors).GroupsFocusedBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)SidebarDataGridColors).Background = Color.FromArgb(0, 21, 43);
            ((CustomDataGridColors)SidebarDataGridColors).FontColor = Color.FromArgb(255, 244, 176);
            ((CustomDataGridColors)SidebarDataGridColors).OddItemBackground = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)SidebarDataGridColors).SelectedItemBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)SidebarDataGridColors).SelectedItemBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)SidebarDataGridColors).SelectedItemBackgroundInactiveStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)SidebarDataGridColors).SelectedItemBackgroundInactiveEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)SidebarDataGridColors).SubItemsBackgroundStart = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)SidebarDataGridColors).SubItemsBackgroundEnd = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)SidebarDataGridColors).SubItemsSelectedBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)SidebarDataGridColors).SubItemsSelectedBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)SidebarDataGridColors).SubItemsBackgroundInactiveStart = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)SidebarDataGridColors).SubItemsBackgroundInactiveEnd = Color.FromArgb(7, 30, 53);
            ((CustomDataGridColors)SidebarDataGridColors).SubItemsFocusedBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)SidebarDataGridColors).SubItemsFocusedBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)SidebarDataGridColors).FocusedItemBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)SidebarDataGridColors).FocusedItemBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)SidebarDataGridColors).SelectedItemBorder = Color.FromArgb(158, 239, 255);
            ((CustomDataGridColors)SidebarDataGridColors).DisabledItemBorder = Color.FromArgb(185, 200, 214);
            ((CustomDataGridColors)SidebarDataGridColors).SelectedItemFontColor = Color.FromArgb(255, 244, 176);
            ((CustomDataGridColors)SidebarDataGridColors).GridColor = Color.FromArgb(185, 200, 214);
            ((CustomDataGridColors)SidebarDataGridColors).AddItemLineColor = Color.FromArgb(185, 200, 214);
            ((CustomDataGridColors)SidebarDataGridColors).AddItemLineForeColor = Color.FromArgb(255, 244, 176);
            ((CustomDataGridColors)SidebarDataGridColors).UseRoundedCornersForDatagridSelection = true;
            ((CustomDataGridColors)SidebarDataGridColors).SelectedItemHighlightColor = Color.FromArgb(38, 61, 84);
            ((CustomDataGridColors)SidebarDataGridColors).FolderNameRSVPBorderColor = Color.FromArgb(185, 200, 214);

            // The softer text shade (232, 228, 199) is reused here as an image tint. Elsewhere it
            // serves for second lines, times, counts and placeholder text, so all of these move
            // together only if each assignment is edited.
            NoItemsImageTintColor = Color.FromArgb(232, 228, 199);
            // The accent (158, 239, 255) recurs throughout the theme for links, focus and
            // selection borders, icon tints and progress bars; here it is the snooze text color.
            MainFormGridSnoozeFontColor = Color.FromArgb(158, 239, 255);
            // The conversation count background equals the main background (0, 21, 43), so the
            // count gets no fill of its own against a grid row at rest.
            MainFormGridConversationCountBackground = Color.FromArgb(0, 21, 43);
            MainFormGridConversationCountForeground = Color.FromArgb(232, 228, 199);
            // Both the main form grid image tint and its header image tint use the accent,
            // matching the tree view image colors set further down.
            MainFormGridImageTintColor = Color.FromArgb(158, 239, 255);
            MainFormGridHeaderImageTintColor = Color.FromArgb(158, 239, 255);
            // The folder header uses the same (7, 30, 53) as the grid header start above, so
            // folder headers and column headers share one fill.
            MainFormGridFolderHeader = Color.FromArgb(7, 30, 53);

            // All four sidebar background values (minimized and maximized, Start and End) are (0,
            // 21, 43), so the sidebar looks the same in both states and neither blend changes
            // color.
            SidebarMinimizedBackgroundStart = Color.FromArgb(0, 21, 43);
            SidebarMinimizedBackgroundEnd = Color.FromArgb(0, 21, 43);
            SidebarMaximizedBackgroundStart = Color.FromArgb(0, 21, 43);
            SidebarMaximizedBackgroundEnd = Color.FromArgb(0, 21, 43);
            // The sidebar calendar "add new event" text and the contact caption below both use the
            // main text color (255, 244, 176).
            SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(255, 244, 176);
            SidebarContactDetailsCaptionForeground = Color.FromArgb(255, 244, 176);
            // The settings icon color and its over color are both the accent, so hovering leaves
            // the icon color unchanged.
            SidebarBoxSettingsIconOverColor = Color.FromArgb(158, 239, 255);
            SidebarBoxSettingsIconColor = Color.FromArgb(158, 239, 255);
            SidebarBoxHeaderFontSizeFactor = 0;
            // Box headers use the main text color and subtitles the softer shade (232, 228, 199),
            // the same two-level text split used for first and second lines elsewhere.
            SidebarBoxHeaderFontColor = Color.FromArgb(255, 244, 176);
            SidebarBoxSubtitleFontColor = Color.FromArgb(232, 228, 199);
            // System.Drawing.Color is a value type, so these two lines copy the colors held at
            // this moment, (0, 21, 43). They must stay below the sidebar background assignments. A
            // later change to SidebarMaximizedBackgroundStart or End would not carry over to the
            // expanded box header unless these lines are moved or repeated.
            SidebarBoxExpandedHeaderStart = SidebarMaximizedBackgroundStart;
            SidebarBoxExpandedHeaderEnd = SidebarMaximizedBackgroundEnd;
            // Sidebar grids follow the message list pattern: first line in the main text color,
            // then second line and time in the softer shade.
            SidebarGridFirstLineColor = Color.FromArgb(255, 244, 176);
            SidebarGridSecondLineColor = Color.FromArgb(232, 228, 199);
            SidebarGridTimeColor = Color.FromArgb(232, 228, 199);

            // Popup forms use a flat (0, 21, 43) background, with Start equal to End. The border
            // and text follow the line color and the main text color.
            PopupFormBackgroundStart = Color.FromArgb(0, 21, 43);
            PopupFormBackgroundEnd = Color.FromArgb(0, 21, 43);
            PopupFormBorder = Color.FromArgb(185, 200, 214);
            PopupFormForeground = Color.FromArgb(255, 244, 176);

            // The search box active border is the accent, the same as FocusedInputControlBorder
            // further down.
            SearchBoxActiveBorderColor = Color.FromArgb(158, 239, 255);

            // Only the first line of a multiline message gets the main text color. The second
            // line, the third line and the time all use (232, 228, 199).
            MessagesMultilineFirstLineColor = Color.FromArgb(255, 244, 176);
            MessagesMultilineSecondLineColor = Color.FromArgb(232, 228, 199);
            MessagesMultilineThirdLineColor = Color.FromArgb(232, 228, 199);
            MessagesMultilineTimeColor = Color.FromArgb(232, 228, 199);
            // The unread marker uses the accent, while the flag hover color below is fully
            // transparent.
            MessagesUnreadMarkerColor = Color.FromArgb(158, 239, 255);
            // Color.Transparent has alpha 0, so anything drawn with this value leaves the pixels
            // underneath unchanged.
            MessagesHoverFlagUnreadColor = Color.Transparent;
            // The unread background equals the normal grid background (0, 21, 43). The unread
            // foreground is transparent (alpha 0), and the default-use flag is false.
            MessagesUnreadBackgroundStart = Color.FromArgb(0, 21, 43);
            MessagesUnreadBackgroundEnd = Color.FromArgb(0, 21, 43);
            MessagesUnreadForeground = Color.Transparent;
            UseMessagesUnreadColorsByDefault = false;

            // The mail view uses the main text color for subject and body, on the darkest
            // background for the message panel, the mail body and the anti-phishing bar alike.
            MailSubject = Color.FromArgb(255, 244, 176);
            MessagePanelBackground = Color.FromArgb(0, 21, 43);
            MailBackground = Color.FromArgb(0, 21, 43);
            MailForeground = Color.FromArgb(255, 244, 176);
            MailLink = Color.FromArgb(158, 239, 255);
            // The visited link color equals the link color, so visited and unvisited links get the
            // same accent.
            MailLinkVisited = Color.FromArgb(158, 239, 255);
            AntiphishingBarBackground = Color.FromArgb(0, 21, 43);

            // The type is named with its namespace prefix because the property being assigned is
            // also called ContextualRepliesColors. The nested ButtonColors and DarkButtonColors
            // objects, and their Normal and Hover parts, are written to without being created
            // here. They rely on the ContextualRepliesColors constructor building them; if it did
            // not, the next line would throw a NullReferenceException.
            ContextualRepliesColors = new ContextualRepliesColors.ContextualRepliesColors();
            // Normal and Hover get identical background, foreground and border values, so hovering
            // changes none of the three. The DarkButtonColors set below repeats the same six
            // values, so both button variants look alike under this theme.
            ContextualRepliesColors.ButtonColors.Normal.Background = Color.FromArgb(0, 21, 43);
            ContextualRepliesColors.ButtonColors.Normal.Foreground = Color.FromArgb(255, 244, 176);
            ContextualRepliesColors.ButtonColors.Normal.Border = Color.FromArgb(185, 200, 214);
            ContextualRepliesColors.ButtonColors.Hover.Background = Color.FromArgb(0, 21, 43);
            ContextualRepliesColors.ButtonColors.Hover.Foreground = Color.FromArgb(255, 244, 176);
            ContextualRepliesColors.ButtonColors.Hover.Border = Color.FromArgb(185, 200, 214);
            ContextualRepliesColors.DarkButtonColors.Normal.Background = Color.FromArgb(0, 21, 43);
            ContextualRepliesColors.DarkButtonColors.Normal.Foreground = Color.FromArgb(255, 244, 176);
            ContextualRepliesColors.DarkButtonColors.Normal.Border = Color.FromArgb(185, 200, 214);
            ContextualRepliesColors.DarkButtonColors.Hover.Background = Color.FromArgb(0, 21, 43);
            ContextualRepliesColors.DarkButtonColors.Hover.Foreground = Color.FromArgb(255, 244, 176);
            ContextualRepliesColors.DarkButtonColors.Hover.Border = Color.FromArgb(185, 200, 214);
            // Rounded corners for contextual reply buttons are turned on, in line with the rounded
            // selection flags set on grids, tree views and the date selector.
            ContextualRepliesColors.RoundedCorners = true;

            // The mail header sits one step above the body at (7, 30, 53). Its links use the
            // accent and its text the main color.
            MailHeaderBackground = Color.FromArgb(7, 30, 53);
            MailHeaderLink = Color.FromArgb(158, 239, 255);
            MailHeaderForeground = Color.FromArgb(255, 244, 176);
            // The conversation line uses the neutral line color (185, 200, 214), which also serves
            // for borders and grid lines across the theme.
            MailHeaderConversationLine = Color.FromArgb(185, 200, 214);
            // The conversation count keeps (232, 228, 199) as its text in both states. Only the
            // background changes, from (7, 30, 53) to (24, 47, 69) on hover.
            MailHeaderConversationCountForeground = Color.FromArgb(232, 228, 199);
            MailHeaderConversationCountBackground = Color.FromArgb(7, 30, 53);
            MailHeaderConversationCountForegroundHover = Color.FromArgb(232, 228, 199);
            MailHeaderConversationCountBackgroundHover = Color.FromArgb(24, 47, 69);

            // Both form header states are transparent (alpha 0), so the header shows whatever is
            // painted beneath it. The header text colors below are the same for active and
            // inactive.
            FormHeader = Color.Transparent;
            FormHeaderActive = Color.Transparent;
            FormHeaderForeground = Color.FromArgb(255, 244, 176);
            FormHeaderActiveForeground = Color.FromArgb(255, 244, 176);
            // Forms use the darkest background (0, 21, 43) and the main text color.
            FormBackground = Color.FromArgb(0, 21, 43);
            FormForeground = Color.FromArgb(255, 244, 176);
            // Caption buttons get a full CustomButtonColors set with the same values as
            // ButtonColors further down. The face is (7, 30, 53) at rest and (60, 80, 101) with
            // white text on hover. Checked and pressed share (38, 61, 84), but checked text is
            // white while pressed keeps (255, 244, 176). Disabled text drops to (180, 179, 156).
            // Every invert flag is true.
            FormCaptionButtonColors = new CustomButtonColors();
            ((CustomButtonColors)FormCaptionButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonInvertDropDownArrow = true;
            ((CustomButtonColors)FormCaptionButtonColors).ButtonCheckedInvertDropDownArrow = true;
            ((CustomButtonColors)FormCaptionButtonColors).ButtonPressedInvertDropDownArrow = true;
            ((CustomButtonColors)FormCaptionButtonColors).ButtonHoverInvertDropDownArrow = true;
            ((CustomButtonColors)FormCaptionButtonColors).ButtonDisabledInvertDropDownArrow = true;
            ((CustomButtonColors)FormCaptionButtonColors).ButtonBackColor = Color.FromArgb(7, 30, 53);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonTextColor = Color.FromArgb(255, 244, 176);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonHoverBackColor = Color.FromArgb(60, 80, 101);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonBorderColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonBorderHoverColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonBorderPressedColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonBorderCheckedColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonBorderDisabledColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonCheckedBackColor = Color.FromArgb(38, 61, 84);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonPressedBackColor = Color.FromArgb(38, 61, 84);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonPressedTextColor = Color.FromArgb(255, 244, 176);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonDisabledBackColor = Color.FromArgb(7, 30, 53);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonDisabledTextColor = Color.FromArgb(180, 179, 156);
            ((CustomButtonColors)FormCaptionButtonColors).ButtonInvertImage = true;
            ((CustomButtonColors)FormCaptionButtonColors).ButtonCheckedInvertImage = true;
            ((CustomButtonColors)FormCaptionButtonColors).ButtonPressedInvertImage = true;
            ((CustomButtonColors)FormCaptionButtonColors).ButtonHoverInvertImage = true;
            ((CustomButtonColors)FormCaptionButtonColors).ButtonDisabledInvertImage = true;
            // These caption background properties are separate from the CustomButtonColors set
            // above and hold different values. For example, Over is (0, 21, 43) while
            // ButtonHoverBackColor is (60, 80, 101). Editing one set does not change the other.
            FormCaptionButtonBackgroundPressed = Color.FromArgb(24, 47, 69);
            FormCaptionButtonBackgroundOver = Color.FromArgb(0, 21, 43);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(24, 47, 69);

            // The send and read mail forms and both main form blend ends all use (0, 21, 43), so
            // the main form background is flat.
            SendMailFormBackground = Color.FromArgb(0, 21, 43);
            ReadMailFormBackground = Color.FromArgb(0, 21, 43);
            MainFormBackgroundStart = Color.FromArgb(0, 21, 43);
            MainFormBackgroundEnd = Color.FromArgb(0, 21, 43);
            // The main form header is opaque (7, 30, 53) while its active variant is transparent,
            // which differs from FormHeader, where both states are transparent.
            MainFormHeader = Color.FromArgb(7, 30, 53);
            MainFormHeaderActive = Color.Transparent;
            // Borders use the neutral (185, 200, 214) and switch to the accent when active.
            BorderLine = Color.FromArgb(185, 200, 214);
            BorderLineActive = Color.FromArgb(158, 239, 255);
            // DarkLine and LightLine hold the same value, so any drawing that picks one or the
            // other gets identical lines.
            DarkLine = Color.FromArgb(185, 200, 214);
            LightLine = Color.FromArgb(185, 200, 214);
            // Both information bars, general and main form, use the darkest background with the
            // main text color.
            InformationBarBackground = Color.FromArgb(0, 21, 43);
            InformationBarForeground = Color.FromArgb(255, 244, 176);
            MainFormInformationBarBackground = Color.FromArgb(0, 21, 43);
            MainFormInformationBarForeground = Color.FromArgb(255, 244, 176);

            // Placeholder text uses the softer shade (232, 228, 199), so it reads differently from
            // typed text in (255, 244, 176).
            PlaceholderText = Color.FromArgb(232, 228, 199);
            // Links and both focus borders share the accent. Unfocused input borders fall back to
            // the neutral line color, so focus is shown by the border change alone.
            Link = Color.FromArgb(158, 239, 255);
            FocusedInputControlBorder = Color.FromArgb(158, 239, 255);
            FocusedControlBorder = Color.FromArgb(158, 239, 255);
            UnfocusedInputControlBorder = Color.FromArgb(185, 200, 214);
            ItemHeaderFontSizeFactor = 0;
            // Labels use the softer shade, and disabled labels use (180, 179, 156), the same
            // disabled text value used on buttons, menus and check marks.
            Label = Color.FromArgb(232, 228, 199);
            LabelDisabled = Color.FromArgb(180, 179, 156);
            // Text boxes sit on the darkest background. The disabled and read-only states share
            // the raised (7, 30, 53) background, and they differ only in text: read-only keeps
            // (255, 244, 176) and disabled drops to (180, 179, 156).
            TextBoxBackground = Color.FromArgb(0, 21, 43);
            TextBoxForeground = Color.FromArgb(255, 244, 176);
            TextBoxDisabledBackground = Color.FromArgb(7, 30, 53);
            TextBoxDisabledForeground = Color.FromArgb(180, 179, 156);
            TextBoxReadOnlyBackground = Color.FromArgb(7, 30, 53);
            TextBoxReadOnlyForeground = Color.FromArgb(255, 244, 176);
            // Contact entries in a text box use the main text color for both text and border.
            // Selecting one changes only the background, from (0, 21, 43) to (38, 61, 84).
            TextBoxContactForeground = Color.FromArgb(255, 244, 176);
            TextBoxContactBackground = Color.FromArgb(0, 21, 43);
            TextBoxContactBorder = Color.FromArgb(255, 244, 176);
            TextBoxSelectedContactForeground = Color.FromArgb(255, 244, 176);
            TextBoxSelectedContactBackground = Color.FromArgb(38, 61, 84);
            TextBoxSelectedContactBorder = Color.FromArgb(255, 244, 176);
            // The text selection highlight reuses the selection fill (38, 61, 84) with the main
            // text color. HighlightColor near the end of the constructor holds the same value.
            TextBoxHighlight = Color.FromArgb(38, 61, 84);
            TextBoxHighlightText = Color.FromArgb(255, 244, 176);

            // The six state objects (CheckedColors through DisabledUncheckedColors) are written to
            // without being created here. They depend on the CustomRadioButtonColors constructor.
            // The hover states get the (22, 51, 73) background and an accent border. InnerBorder
            // is the accent when checked, transparent when unchecked, and (180, 179, 156) when
            // disabled and checked. BorderShadow is transparent in every state.
            RadioButtonColors = new CustomRadioButtonColors();

            ((CustomRadioButtonColors)RadioButtonColors).CheckedColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomRadioButtonColors)RadioButtonColors).CheckedColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomRadioButtonColors)RadioButtonColors).CheckedColors.BorderShadow = Color.Transparent;
            ((CustomRadioButtonColors)RadioButtonColors).CheckedColors.InnerBorder = Color.FromArgb(158, 239, 255);

            ((CustomRadioButtonColors)RadioButtonColors).CheckedHoverColors.Background = Color.FromArgb(22, 51, 73);
            ((CustomRadioButtonColors)RadioButtonColors).CheckedHoverColors.Border = Color.FromArgb(158, 239, 255);
            ((CustomRadioButtonColors)RadioButtonColors).CheckedHoverColors.BorderShadow = Color.Transparent;
            ((CustomRadioButtonColors)RadioButtonColors).CheckedHoverColors.InnerBorder = Color.FromArgb(158, 239, 255);

            ((CustomRadioButtonColors)RadioButtonColors).UncheckedColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomRadioButtonColors)RadioButtonColors).UncheckedColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomRadioButtonColors)RadioButtonColors).UncheckedColors.BorderShadow = Color.Transparent;
            ((CustomRadioButtonColors)RadioButtonColors).UncheckedColors.InnerBorder = Color.Transparent;

            ((CustomRadioButtonColors)RadioButtonColors).UncheckedHoverColors.Background = Color.FromArgb(22, 51, 73);
            ((CustomRadioButtonColors)RadioButtonColors).UncheckedHoverColors.Border = Color.FromArgb(158, 239, 255);
            ((CustomRadioButtonColors)RadioButtonColors).UncheckedHoverColors.BorderShadow = Color.Transparent;
            ((CustomRadioButtonColors)RadioButtonColors).UncheckedHoverColors.InnerBorder = Color.Transparent;

            ((CustomRadioButtonColors)RadioButtonColors).DisabledCheckedColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomRadioButtonColors)RadioButtonColors).DisabledCheckedColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomRadioButtonColors)RadioButtonColors).DisabledCheckedColors.BorderShadow = Color.Transparent;
            ((CustomRadioButtonColors)RadioButtonColors).DisabledCheckedColors.InnerBorder = Color.FromArgb(180, 179, 156);

            ((CustomRadioButtonColors)RadioButtonColors).DisabledUncheckedColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomRadioButtonColors)RadioButtonColors).DisabledUncheckedColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomRadioButtonColors)RadioButtonColors).DisabledUncheckedColors.BorderShadow = Color.Transparent;
            ((CustomRadioButtonColors)RadioButtonColors).DisabledUncheckedColors.InnerBorder = Color.Transparent;

            // Twenty-four state objects are filled: checked, unchecked and indeterminate, each in
            // normal, pressed, hover and disabled, and each again in an Override variant with
            // identical values. Pressed states equal normal states. Hover switches to (22, 51, 73)
            // with an accent border. The check mark is the accent when checked or indeterminate,
            // (180, 179, 156) when disabled, and transparent when unchecked. The nested objects
            // must come from the CustomCheckBoxColors constructor, since none are created here.
            CheckBoxColors = new CustomCheckBoxColors();

            ((CustomCheckBoxColors)CheckBoxColors).CheckedColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).CheckedColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).CheckedColors.Checkmark = Color.FromArgb(158, 239, 255);

            ((CustomCheckBoxColors)CheckBoxColors).CheckedPressedColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).CheckedPressedColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).CheckedPressedColors.Checkmark = Color.FromArgb(158, 239, 255);

            ((CustomCheckBoxColors)CheckBoxColors).CheckedHoverColors.Background = Color.FromArgb(22, 51, 73);
            ((CustomCheckBoxColors)CheckBoxColors).CheckedHoverColors.Border = Color.FromArgb(158, 239, 255);
            ((CustomCheckBoxColors)CheckBoxColors).CheckedHoverColors.Checkmark = Color.FromArgb(158, 239, 255);

            ((CustomCheckBoxColors)CheckBoxColors).CheckedDisabledColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).CheckedDisabledColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).CheckedDisabledColors.Checkmark = Color.FromArgb(180, 179, 156);


            ((CustomCheckBoxColors)CheckBoxColors).UncheckedColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).UncheckedColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).UncheckedColors.Checkmark = Color.Transparent;

            ((CustomCheckBoxColors)CheckBoxColors).UncheckedPressedColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).UncheckedPressedColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).UncheckedPressedColors.Checkmark = Color.Transparent;

            ((CustomCheckBoxColors)CheckBoxColors).UncheckedHoverColors.Background = Color.FromArgb(22, 51, 73);
            ((CustomCheckBoxColors)CheckBoxColors).UncheckedHoverColors.Border = Color.FromArgb(158, 239, 255);
            ((CustomCheckBoxColors)CheckBoxColors).UncheckedHoverColors.Checkmark = Color.Transparent;

            ((CustomCheckBoxColors)CheckBoxColors).UncheckedDisabledColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).UncheckedDisabledColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).UncheckedDisabledColors.Checkmark = Color.Transparent;


            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateColors.Checkmark = Color.FromArgb(158, 239, 255);

            ((CustomCheckBoxColors)CheckBoxColors).IndeterminatePressedColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).IndeterminatePressedColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).IndeterminatePressedColors.Checkmark = Color.FromArgb(158, 239, 255);

            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateHoverColors.Background = Color.FromArgb(22, 51, 73);
            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateHoverColors.Border = Color.FromArgb(158, 239, 255);
            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateHoverColors.Checkmark = Color.FromArgb(158, 239, 255);

            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateDisabledColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateDisabledColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateDisabledColors.Checkmark = Color.FromArgb(180, 179, 156);


            ((CustomCheckBoxColors)CheckBoxColors).CheckedOverrideColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).CheckedOverrideColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).CheckedOverrideColors.Checkmark = Color.FromArgb(158, 239, 255);

            ((CustomCheckBoxColors)CheckBoxColors).CheckedPressedOverrideColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).CheckedPressedOverrideColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).CheckedPressedOverrideColors.Checkmark = Color.FromArgb(158, 239, 255);

            ((CustomCheckBoxColors)CheckBoxColors).CheckedHoverOverrideColors.Background = Color.FromArgb(22, 51, 73);
            ((CustomCheckBoxColors)CheckBoxColors).CheckedHoverOverrideColors.Border = Color.FromArgb(158, 239, 255);
            ((CustomCheckBoxColors)CheckBoxColors).CheckedHoverOverrideColors.Checkmark = Color.FromArgb(158, 239, 255);

            ((CustomCheckBoxColors)CheckBoxColors).CheckedDisabledOverrideColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).CheckedDisabledOverrideColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).CheckedDisabledOverrideColors.Checkmark = Color.FromArgb(180, 179, 156);


            ((CustomCheckBoxColors)CheckBoxColors).UncheckedOverrideColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).UncheckedOverrideColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).UncheckedOverrideColors.Checkmark = Color.Transparent;

            ((CustomCheckBoxColors)CheckBoxColors).UncheckedPressedOverrideColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).UncheckedPressedOverrideColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).UncheckedPressedOverrideColors.Checkmark = Color.Transparent;

            ((CustomCheckBoxColors)CheckBoxColors).UncheckedHoverOverrideColors.Background = Color.FromArgb(22, 51, 73);
            ((CustomCheckBoxColors)CheckBoxColors).UncheckedHoverOverrideColors.Border = Color.FromArgb(158, 239, 255);
            ((CustomCheckBoxColors)CheckBoxColors).UncheckedHoverOverrideColors.Checkmark = Color.Transparent;

            ((CustomCheckBoxColors)CheckBoxColors).UncheckedDisabledOverrideColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).UncheckedDisabledOverrideColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).UncheckedDisabledOverrideColors.Checkmark = Color.Transparent;


            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateOverrideColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateOverrideColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateOverrideColors.Checkmark = Color.FromArgb(158, 239, 255);

            ((CustomCheckBoxColors)CheckBoxColors).IndeterminatePressedOverrideColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).IndeterminatePressedOverrideColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).IndeterminatePressedOverrideColors.Checkmark = Color.FromArgb(158, 239, 255);

            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateHoverOverrideColors.Background = Color.FromArgb(22, 51, 73);
            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateHoverOverrideColors.Border = Color.FromArgb(158, 239, 255);
            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateHoverOverrideColors.Checkmark = Color.FromArgb(158, 239, 255);

            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateDisabledOverrideColors.Background = Color.FromArgb(7, 30, 53);
            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateDisabledOverrideColors.Border = Color.FromArgb(185, 200, 214);
            ((CustomCheckBoxColors)CheckBoxColors).IndeterminateDisabledOverrideColors.Checkmark = Color.FromArgb(180, 179, 156);

            // The toggle colors are filled from CheckBoxColors instead of being listed. This line
            // must stay after the whole check box block; placed earlier, it would be handed a
            // CheckBoxColors object whose state colors were not yet assigned by this theme.
            ToggleColors = new CustomToggleColors();
            ((CustomToggleColors)ToggleColors).ReadFromCheckBoxColors(CheckBoxColors);

            // Both splitter line flags are on, so the main form's dividers are drawn in this
            // theme.
            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;
            // Group and wizard headers share the raised (7, 30, 53) fill with the main text color,
            // matching grid and mail headers.
            GroupHeaderBackground = Color.FromArgb(7, 30, 53);
            GroupHeaderForeground = Color.FromArgb(255, 244, 176);
            WizardHeaderBackground = Color.FromArgb(7, 30, 53);
            WizardHeaderForeground = Color.FromArgb(255, 244, 176);

            // Tree view selection looks the same whether or not the tree is active. Both states
            // get (38, 61, 84) with an accent border and identical text and image colors.
            // Unselectable nodes use the disabled shade (180, 179, 156), and all item images are
            // tinted with the accent.
            TreeViewColors = new CustomTreeViewColors();
            ((CustomTreeViewColors)TreeViewColors).FirstLevelForeground = Color.FromArgb(255, 244, 176);
            ((CustomTreeViewColors)TreeViewColors).Foreground = Color.FromArgb(255, 244, 176);
            ((CustomTreeViewColors)TreeViewColors).Background = Color.FromArgb(0, 21, 43);
            ((CustomTreeViewColors)TreeViewColors).SelectedInactiveItemForeground = Color.FromArgb(255, 244, 176);
            ((CustomTreeViewColors)TreeViewColors).SelectedItemForeground = Color.FromArgb(255, 244, 176);
            ((CustomTreeViewColors)TreeViewColors).SelectedItemBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomTreeViewColors)TreeViewColors).SelectedItemBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomTreeViewColors)TreeViewColors).SelectedItemBorder = Color.FromArgb(158, 239, 255);
            ((CustomTreeViewColors)TreeViewColors).SelectedInactiveItemBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomTreeViewColors)TreeViewColors).SelectedInactiveItemBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomTreeViewColors)TreeViewColors).SelectedInactiveItemBorder = Color.FromArgb(158, 239, 255);
            ((CustomTreeViewColors)TreeViewColors).UseRoundedCornersForSelection = true;
            ((CustomTreeViewColors)TreeViewColors).NodeShowMoreForeground = Color.FromArgb(255, 244, 176);
            ((CustomTreeViewColors)TreeViewColors).UnselectableNodeForeground = Color.FromArgb(180, 179, 156);
            ((CustomTreeViewColors)TreeViewColors).ItemImageColor = Color.FromArgb(158, 239, 255);
            ((CustomTreeViewColors)TreeViewColors).SelectedItemImageColor = Color.FromArgb(158, 239, 255);
            ((CustomTreeViewColors)TreeViewColors).SelectedInactiveItemImageColor = Color.FromArgb(158, 239, 255);

            // MainFormTreeViewColors is a separate object holding the same values as
            // TreeViewColors above, so changes to tree colors need to be made in both blocks.
            MainFormTreeViewColors = new CustomTreeViewColors();
            ((CustomTreeViewColors)MainFormTreeViewColors).FirstLevelForeground = Color.FromArgb(255, 244, 176);
            ((CustomTreeViewColors)MainFormTreeViewColors).Foreground = Color.FromArgb(255, 244, 176);
            ((CustomTreeViewColors)MainFormTreeViewColors).Background = Color.FromArgb(0, 21, 43);
            ((CustomTreeViewColors)MainFormTreeViewColors).SelectedInactiveItemForeground = Color.FromArgb(255, 244, 176);
            ((CustomTreeViewColors)MainFormTreeViewColors).SelectedItemForeground = Color.FromArgb(255, 244, 176);
            ((CustomTreeViewColors)MainFormTreeViewColors).SelectedItemBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomTreeViewColors)MainFormTreeViewColors).SelectedItemBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomTreeViewColors)MainFormTreeViewColors).SelectedItemBorder = Color.FromArgb(158, 239, 255);
            ((CustomTreeViewColors)MainFormTreeViewColors).SelectedInactiveItemBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomTreeViewColors)MainFormTreeViewColors).SelectedInactiveItemBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomTreeViewColors)MainFormTreeViewColors).SelectedInactiveItemBorder = Color.FromArgb(158, 239, 255);
            ((CustomTreeViewColors)MainFormTreeViewColors).UseRoundedCornersForSelection = true;
            ((CustomTreeViewColors)MainFormTreeViewColors).NodeShowMoreForeground = Color.FromArgb(255, 244, 176);
            ((CustomTreeViewColors)MainFormTreeViewColors).UnselectableNodeForeground = Color.FromArgb(180, 179, 156);
            ((CustomTreeViewColors)MainFormTreeViewColors).ItemImageColor = Color.FromArgb(158, 239, 255);
            ((CustomTreeViewColors)MainFormTreeViewColors).SelectedItemImageColor = Color.FromArgb(158, 239, 255);
            ((CustomTreeViewColors)MainFormTreeViewColors).SelectedInactiveItemImageColor = Color.FromArgb(158, 239, 255);

            // The corner radius value here is also used for MessageDetailAttachmentCornerRadius,
            // CategoryCornerRadius, RecentDotCornerRadius and both category tab dot radii. Keep
            // them in step when changing one.
            AttachmentCornerRadius = 100;
            // Attachments sit on the darkest background with a neutral border. Selection swaps in
            // the accent border and the (38, 61, 84) fill, while text stays (255, 244, 176) in
            // both states.
            AttachmentBackground = Color.FromArgb(0, 21, 43);
            AttachmentBorder = Color.FromArgb(185, 200, 214);
            AttachmentSelectedBorder = Color.FromArgb(158, 239, 255);
            AttachmentSelectedBackground = Color.FromArgb(38, 61, 84);
            // The inactive scrolling arrows for attachments use the accent, the same as icon tints
            // elsewhere.
            AttachmentsInactiveArrows = Color.FromArgb(158, 239, 255);
            AttachmentText = Color.FromArgb(255, 244, 176);
            AttachmentSelectedText = Color.FromArgb(255, 244, 176);

            // The message detail attachments repeat the attachment values set just above, field
            // for field.
            MessageDetailAttachmentCornerRadius = 100;
            MessageDetailAttachmentBorder = Color.FromArgb(185, 200, 214);
            MessageDetailAttachmentSelectedBorder = Color.FromArgb(158, 239, 255);
            MessageDetailAttachmentSelectedBackground = Color.FromArgb(38, 61, 84);
            MessageDetailAttachmentText = Color.FromArgb(255, 244, 176);
            MessageDetailAttachmentSelectedText = Color.FromArgb(255, 244, 176);
            MessageDetailAttachmentBackground = Color.FromArgb(0, 21, 43);

            CategoryCornerRadius = 100;

            // The header icon and its over color are both the accent, so hovering does not change
            // the icon.
            NotificationWindowHeaderIconColor = Color.FromArgb(158, 239, 255);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(158, 239, 255);
            NotificationWindowHeaderForeground = Color.FromArgb(255, 244, 176);
            NotificationWindowForeground = Color.FromArgb(255, 244, 176);
            // Secondary text in notifications uses the softer shade, like second lines in grids
            // and message lists.
            NotificationWindowGrayText = Color.FromArgb(232, 228, 199);
            // Both background ends are (0, 21, 43), and both header ends are (7, 30, 53).
            NotificationWindowBackgroundStart = Color.FromArgb(0, 21, 43);
            NotificationWindowBackgroundEnd = Color.FromArgb(0, 21, 43);
            NotificationWindowHeaderStart = Color.FromArgb(7, 30, 53);
            NotificationWindowHeaderEnd = Color.FromArgb(7, 30, 53);
            NotificationWindowHeaderBorder = Color.FromArgb(185, 200, 214);
            NotificationWindowBorder = Color.FromArgb(185, 200, 214);
            // Because the background Start and End are equal, the gradient angle has no visible
            // effect. With any angle, every point of the blend is (0, 21, 43).
            NotificationWindowBackgroundGradientAngle = 0;
            NotificationWindowUseRoundedCorners = true;

            // Count badges have transparent backgrounds and only an outline in the neutral line
            // color. Unread counts use the accent text, and warnings use (255, 194, 171).
            UnreadCountBackground = Color.Transparent;
            UnreadCountWarningBackground = Color.Transparent;
            UnreadCountForeground = Color.FromArgb(158, 239, 255);
            UnreadCountWarningForeground = Color.FromArgb(255, 194, 171);
            UnreadCountOutline = Color.FromArgb(185, 200, 214);
            UnreadCountWarningOutline = Color.FromArgb(185, 200, 214);
            // The account warning color and its hover variant are the same value, which is also
            // the warning shade used for counts and errors.
            AccountWarning = Color.FromArgb(255, 194, 171);
            AccountWarningHover = Color.FromArgb(255, 194, 171);
            // Recent counts share the warning text color (255, 194, 171) with warning counts. The
            // recent dot below is filled with it too.
            RecentCountForeground = Color.FromArgb(255, 194, 171);
            RecentCountBackground = Color.Transparent;
            RecentCountOutline = Color.FromArgb(185, 200, 214);
            RecentDotBackground = Color.FromArgb(255, 194, 171);
            RecentDotOutline = Color.FromArgb(185, 200, 214);
            RecentDotCornerRadius = 100;

            // Category tab badges follow the count colors above: recent uses the warning shade,
            // unread uses the accent. Both sit on the darkest background with a neutral outline.
            CategoryTabRecentCountBadgeForeground = Color.FromArgb(255, 194, 171);
            CategoryTabUnreadCountBadgeForeground = Color.FromArgb(158, 239, 255);
            CategoryTabRecentCountBadgeBackground = Color.FromArgb(0, 21, 43);
            CategoryTabUnreadCountBadgeBackground = Color.FromArgb(0, 21, 43);
            CategoryTabRecentCountBadgeOutline = Color.FromArgb(185, 200, 214);
            CategoryTabUnreadCountBadgeOutline = Color.FromArgb(185, 200, 214);
            // Recent and unread badges are given identical radius and offset values, so the two
            // badge kinds differ only in their colors.
            CategoryTabRecentCountBadgeCornerRadius = 4;
            CategoryTabUnreadCountBadgeCornerRadius = 4;
            CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabCountBadgeFontSizePercentage = 100;

            // The category tab dots use the same two colors as the badges: warning shade for
            // recent, accent for unread.
            CategoryTabRecentDotBackground = Color.FromArgb(255, 194, 171);
            CategoryTabUnreadDotBackground = Color.FromArgb(158, 239, 255);
            CategoryTabRecentDotOutline = Color.FromArgb(185, 200, 214);
            CategoryTabUnreadDotOutline = Color.FromArgb(185, 200, 214);
            CategoryTabRecentDotCornerRadius = 100;
            CategoryTabUnreadDotCornerRadius = 100;
            // The dot diameter is shared by both dot kinds. Their corner radii and offsets above
            // and below are also paired with equal values.
            CategoryTabDotDiameter = 5;
            CategoryTabRecentDotVerticalOffsetPercentage = 50;
            CategoryTabUnreadDotVerticalOffsetPercentage = 50;

            // Widgets use (7, 30, 53) for both header and body, so only the neutral border
            // separates a widget from its surroundings.
            WidgetHeaderStart = Color.FromArgb(7, 30, 53);
            WidgetHeaderEnd = Color.FromArgb(7, 30, 53);
            // The dark and light header font colors hold the same value, so either choice gives
            // the main text color.
            WidgetHeaderFontColorDark = Color.FromArgb(255, 244, 176);
            WidgetHeaderFontColorLight = Color.FromArgb(255, 244, 176);
            WidgetBackgroundStart = Color.FromArgb(7, 30, 53);
            WidgetBackgroundEnd = Color.FromArgb(7, 30, 53);
            WidgetBorder = Color.FromArgb(185, 200, 214);

            // Calendar surfaces all use the darkest background. Today headers, the selected day
            // and the today circle use the selection fill (38, 61, 84). All four grid line weights
            // share (185, 200, 214), so strong, light, very light and dark lines look alike. The
            // month day header blend ends are transparent. Gradients and transparency for events
            // are turned off, while event and invitation borders are turned on.
            CalendarColors = new CustomCalendarColors();
            ((CustomCalendarColors)CalendarColors).AllDayBackground = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)CalendarColors).HeaderBackgroundStart = Color.FromArgb(7, 30, 53);
            ((CustomCalendarColors)CalendarColors).HeaderBackgroundEnd = Color.FromArgb(7, 30, 53);
            ((CustomCalendarColors)CalendarColors).TodayHeaderBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomCalendarColors)CalendarColors).TodayHeaderBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomCalendarColors)CalendarColors).HoursBackground = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)CalendarColors).MainNavigationBackground = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)CalendarColors).MainNavigationForeground = Color.FromArgb(255, 244, 176);
            ((CustomCalendarColors)CalendarColors).HeaderFontColor = Color.FromArgb(255, 244, 176);
            ((CustomCalendarColors)CalendarColors).TodayHeaderFontColor = Color.FromArgb(255, 244, 176);
            ((CustomCalendarColors)CalendarColors).SubheaderBackground = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)CalendarColors).Background = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)CalendarColors).WorkingHoursBackground = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)CalendarColors).NonWorkingHoursBackground = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)CalendarColors).AllDayFontColor = Color.FromArgb(255, 244, 176);
            ((CustomCalendarColors)CalendarColors).HoursFontColor = Color.FromArgb(255, 244, 176);
            ((CustomCalendarColors)CalendarColors).SelectedDayBackground = Color.FromArgb(38, 61, 84);
            ((CustomCalendarColors)CalendarColors).GridStrongLine = Color.FromArgb(185, 200, 214);
            ((CustomCalendarColors)CalendarColors).GridLightLine = Color.FromArgb(185, 200, 214);
            ((CustomCalendarColors)CalendarColors).GridVeryLightLine = Color.FromArgb(185, 200, 214);
            ((CustomCalendarColors)CalendarColors).GridDarkLine = Color.FromArgb(185, 200, 214);
            ((CustomCalendarColors)CalendarColors).MonthViewHeaderWeekNumbersColor = Color.FromArgb(232, 228, 199);
            ((CustomCalendarColors)CalendarColors).MonthViewTodayBorder = Color.FromArgb(158, 239, 255);
            ((CustomCalendarColors)CalendarColors).MonthViewDayHeaderFontColor = Color.FromArgb(255, 244, 176);
            ((CustomCalendarColors)CalendarColors).MonthViewDayHeaderEvenFontColor = Color.FromArgb(255, 244, 176);
            ((CustomCalendarColors)CalendarColors).MonthViewDayHeaderStart = Color.Transparent;
            ((CustomCalendarColors)CalendarColors).MonthViewDayHeaderEnd = Color.Transparent;
            ((CustomCalendarColors)CalendarColors).EvenMonthBackground = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)CalendarColors).HeaderBorder = Color.FromArgb(185, 200, 214);
            ((CustomCalendarColors)CalendarColors).CurrentTimeLine = Color.FromArgb(185, 200, 214);
            ((CustomCalendarColors)CalendarColors).SelectedEventBorder = Color.FromArgb(158, 239, 255);
            ((CustomCalendarColors)CalendarColors).InvitationBorder = Color.FromArgb(185, 200, 214);
            ((CustomCalendarColors)CalendarColors).RenderEventInvitationsBorders = true;
            ((CustomCalendarColors)CalendarColors).RenderEventBorders = true;
            ((CustomCalendarColors)CalendarColors).HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255);
            ((CustomCalendarColors)CalendarColors).HeaderTodayCircleColor = Color.FromArgb(38, 61, 84);
            ((CustomCalendarColors)CalendarColors).TodayLinkColor = Color.FromArgb(158, 239, 255);
            ((CustomCalendarColors)CalendarColors).MoreEventsLinkColor = Color.FromArgb(158, 239, 255);
            ((CustomCalendarColors)CalendarColors).UseTransparencyForUnselectedEvents = false;
            ((CustomCalendarColors)CalendarColors).UseLinearGradientsForEvents = false;
            ((CustomCalendarColors)CalendarColors).AllAttendeesFreebusyBackground = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)CalendarColors).AllAttendeesFreebusyFontColor = Color.FromArgb(255, 244, 176);

            // SidebarCalendarColors repeats the CalendarColors values above in its own instance,
            // so the two calendars must be edited together to stay identical.
            SidebarCalendarColors = new CustomCalendarColors();
            ((CustomCalendarColors)SidebarCalendarColors).AllDayBackground = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)SidebarCalendarColors).HeaderBackgroundStart = Color.FromArgb(7, 30, 53);
            ((CustomCalendarColors)SidebarCalendarColors).HeaderBackgroundEnd = Color.FromArgb(7, 30, 53);
            ((CustomCalendarColors)SidebarCalendarColors).TodayHeaderBackgroundStart = Color.FromArgb(38, 61, 84);
            ((CustomCalendarColors)SidebarCalendarColors).TodayHeaderBackgroundEnd = Color.FromArgb(38, 61, 84);
            ((CustomCalendarColors)SidebarCalendarColors).HoursBackground = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)SidebarCalendarColors).MainNavigationBackground = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)SidebarCalendarColors).MainNavigationForeground = Color.FromArgb(255, 244, 176);
            ((CustomCalendarColors)SidebarCalendarColors).HeaderFontColor = Color.FromArgb(255, 244, 176);
            ((CustomCalendarColors)SidebarCalendarColors).TodayHeaderFontColor = Color.FromArgb(255, 244, 176);
            ((CustomCalendarColors)SidebarCalendarColors).SubheaderBackground = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)SidebarCalendarColors).Background = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)SidebarCalendarColors).WorkingHoursBackground = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)SidebarCalendarColors).NonWorkingHoursBackground = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)SidebarCalendarColors).AllDayFontColor = Color.FromArgb(255, 244, 176);
            ((CustomCalendarColors)SidebarCalendarColors).HoursFontColor = Color.FromArgb(255, 244, 176);
            ((CustomCalendarColors)SidebarCalendarColors).SelectedDayBackground = Color.FromArgb(38, 61, 84);
            ((CustomCalendarColors)SidebarCalendarColors).GridStrongLine = Color.FromArgb(185, 200, 214);
            ((CustomCalendarColors)SidebarCalendarColors).GridLightLine = Color.FromArgb(185, 200, 214);
            ((CustomCalendarColors)SidebarCalendarColors).GridVeryLightLine = Color.FromArgb(185, 200, 214);
            ((CustomCalendarColors)SidebarCalendarColors).GridDarkLine = Color.FromArgb(185, 200, 214);
            ((CustomCalendarColors)SidebarCalendarColors).MonthViewHeaderWeekNumbersColor = Color.FromArgb(232, 228, 199);
            ((CustomCalendarColors)SidebarCalendarColors).MonthViewTodayBorder = Color.FromArgb(158, 239, 255);
            ((CustomCalendarColors)SidebarCalendarColors).MonthViewDayHeaderFontColor = Color.FromArgb(255, 244, 176);
            ((CustomCalendarColors)SidebarCalendarColors).MonthViewDayHeaderEvenFontColor = Color.FromArgb(255, 244, 176);
            ((CustomCalendarColors)SidebarCalendarColors).MonthViewDayHeaderStart = Color.Transparent;
            ((CustomCalendarColors)SidebarCalendarColors).MonthViewDayHeaderEnd = Color.Transparent;
            ((CustomCalendarColors)SidebarCalendarColors).EvenMonthBackground = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)SidebarCalendarColors).HeaderBorder = Color.FromArgb(185, 200, 214);
            ((CustomCalendarColors)SidebarCalendarColors).CurrentTimeLine = Color.FromArgb(185, 200, 214);
            ((CustomCalendarColors)SidebarCalendarColors).SelectedEventBorder = Color.FromArgb(158, 239, 255);
            ((CustomCalendarColors)SidebarCalendarColors).InvitationBorder = Color.FromArgb(185, 200, 214);
            ((CustomCalendarColors)SidebarCalendarColors).RenderEventInvitationsBorders = true;
            ((CustomCalendarColors)SidebarCalendarColors).RenderEventBorders = true;
            ((CustomCalendarColors)SidebarCalendarColors).HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255);
            ((CustomCalendarColors)SidebarCalendarColors).HeaderTodayCircleColor = Color.FromArgb(38, 61, 84);
            ((CustomCalendarColors)SidebarCalendarColors).TodayLinkColor = Color.FromArgb(158, 239, 255);
            ((CustomCalendarColors)SidebarCalendarColors).MoreEventsLinkColor = Color.FromArgb(158, 239, 255);
            ((CustomCalendarColors)SidebarCalendarColors).UseTransparencyForUnselectedEvents = false;
            ((CustomCalendarColors)SidebarCalendarColors).UseLinearGradientsForEvents = false;
            ((CustomCalendarColors)SidebarCalendarColors).AllAttendeesFreebusyBackground = Color.FromArgb(0, 21, 43);
            ((CustomCalendarColors)SidebarCalendarColors).AllAttendeesFreebusyFontColor = Color.FromArgb(255, 244, 176);

            // The date picker calendar hovers on (24, 47, 69) and selects on (38, 61, 84) with an
            // accent border. Today uses the same fill as a selection but white text, so text color
            // alone separates today from a selected day. Inactive days keep the full text color.
            DateTimePickerCalendarColors = new CustomMonthCalendarColors();
            ((CustomMonthCalendarColors)DateTimePickerCalendarColors).Arrow = Color.FromArgb(158, 239, 255);
            ((CustomMonthCalendarColors)DateTimePickerCalendarColors).Background = Color.FromArgb(0, 21, 43);
            ((CustomMonthCalendarColors)DateTimePickerCalendarColors).Foreground = Color.FromArgb(255, 244, 176);
            ((CustomMonthCalendarColors)DateTimePickerCalendarColors).HeaderForeground = Color.FromArgb(255, 244, 176);
            ((CustomMonthCalendarColors)DateTimePickerCalendarColors).HigherViewHeaderForeground = Color.FromArgb(255, 244, 176);
            ((CustomMonthCalendarColors)DateTimePickerCalendarColors).HoverBackground = Color.FromArgb(24, 47, 69);
            ((CustomMonthCalendarColors)DateTimePickerCalendarColors).InactiveForeground = Color.FromArgb(255, 244, 176);
            ((CustomMonthCalendarColors)DateTimePickerCalendarColors).SelectionBackground = Color.FromArgb(38, 61, 84);
            ((CustomMonthCalendarColors)DateTimePickerCalendarColors).SelectionBorder = Color.FromArgb(158, 239, 255);
            ((CustomMonthCalendarColors)DateTimePickerCalendarColors).SelectionForeground = Color.FromArgb(255, 244, 176);
            ((CustomMonthCalendarColors)DateTimePickerCalendarColors).TodayBackground = Color.FromArgb(38, 61, 84);
            ((CustomMonthCalendarColors)DateTimePickerCalendarColors).TodayForeground = Color.FromArgb(255, 255, 255);
            ((CustomMonthCalendarColors)DateTimePickerCalendarColors).TodayLinkForeground = Color.FromArgb(158, 239, 255);

            // SidebarDateSelectorColors is an independent copy of the date picker values above.
            SidebarDateSelectorColors = new CustomMonthCalendarColors();
            ((CustomMonthCalendarColors)SidebarDateSelectorColors).Arrow = Color.FromArgb(158, 239, 255);
            ((CustomMonthCalendarColors)SidebarDateSelectorColors).Background = Color.FromArgb(0, 21, 43);
            ((CustomMonthCalendarColors)SidebarDateSelectorColors).Foreground = Color.FromArgb(255, 244, 176);
            ((CustomMonthCalendarColors)SidebarDateSelectorColors).HeaderForeground = Color.FromArgb(255, 244, 176);
            ((CustomMonthCalendarColors)SidebarDateSelectorColors).HigherViewHeaderForeground = Color.FromArgb(255, 244, 176);
            ((CustomMonthCalendarColors)SidebarDateSelectorColors).HoverBackground = Color.FromArgb(24, 47, 69);
            ((CustomMonthCalendarColors)SidebarDateSelectorColors).InactiveForeground = Color.FromArgb(255, 244, 176);
            ((CustomMonthCalendarColors)SidebarDateSelectorColors).SelectionBackground = Color.FromArgb(38, 61, 84);
            ((CustomMonthCalendarColors)SidebarDateSelectorColors).SelectionBorder = Color.FromArgb(158, 239, 255);
            ((CustomMonthCalendarColors)SidebarDateSelectorColors).SelectionForeground = Color.FromArgb(255, 244, 176);
            ((CustomMonthCalendarColors)SidebarDateSelectorColors).TodayBackground = Color.FromArgb(38, 61, 84);
            ((CustomMonthCalendarColors)SidebarDateSelectorColors).TodayForeground = Color.FromArgb(255, 255, 255);
            ((CustomMonthCalendarColors)SidebarDateSelectorColors).TodayLinkForeground = Color.FromArgb(158, 239, 255);

            // The calendar tasks header uses the raised header shade, and the dragged task pointer
            // uses the main text color.
            CalendarTasksHeaderBackground = Color.FromArgb(7, 30, 53);
            CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 244, 176);

            // In the date selector, inactive dates keep the main text color, like the month
            // calendars above, and week numbers use the softer shade.
            DateSelectorForeground = Color.FromArgb(255, 244, 176);
            // The line between week numbers and days is drawn in the accent, unlike the neutral
            // lines used for most dividers.
            DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(158, 239, 255);
            DateSelectorWeekNumbers = Color.FromArgb(232, 228, 199);
            DateSelectorInactiveForeground = Color.FromArgb(255, 244, 176);
            DateSelectorSelectionBorder = Color.FromArgb(158, 239, 255);
            // The selection blend ends are equal, so the date selector selection is a flat (38,
            // 61, 84) with an accent border, matching the month calendar selection.
            DateSelectorSelectionBackgroundStart = Color.FromArgb(38, 61, 84);
            DateSelectorSelectionBackgroundEnd = Color.FromArgb(38, 61, 84);
            UseRoundedCornersForDateSelector = true;

            // Cards share the background of their container, both (0, 21, 43), so only the neutral
            // border outlines a card. The horizontal line is transparent. Selection, active or
            // inactive, fills with (38, 61, 84) and switches the border to the accent.
            BusinessCardsColors = new CustomItemCardsColors();
            ((CustomItemCardsColors)BusinessCardsColors).CardsForeground = Color.FromArgb(255, 244, 176);
            ((CustomItemCardsColors)BusinessCardsColors).CardsBorder = Color.FromArgb(185, 200, 214);
            ((CustomItemCardsColors)BusinessCardsColors).CardsSelectedBorder = Color.FromArgb(158, 239, 255);
            ((CustomItemCardsColors)BusinessCardsColors).CardsSelectedBackground = Color.FromArgb(38, 61, 84);
            ((CustomItemCardsColors)BusinessCardsColors).CardsSelectedInactiveBackground = Color.FromArgb(38, 61, 84);
            ((CustomItemCardsColors)BusinessCardsColors).Background = Color.FromArgb(0, 21, 43);
            ((CustomItemCardsColors)BusinessCardsColors).CardsBackground = Color.FromArgb(0, 21, 43);
            ((CustomItemCardsColors)BusinessCardsColors).CardsHorizontalLine = Color.Transparent;

            // The attachment cards repeat the business card values exactly.
            AttachmentCardsColors = new CustomItemCardsColors();
            ((CustomItemCardsColors)AttachmentCardsColors).CardsForeground = Color.FromArgb(255, 244, 176);
            ((CustomItemCardsColors)AttachmentCardsColors).CardsBorder = Color.FromArgb(185, 200, 214);
            ((CustomItemCardsColors)AttachmentCardsColors).CardsSelectedBorder = Color.FromArgb(158, 239, 255);
            ((CustomItemCardsColors)AttachmentCardsColors).CardsSelectedBackground = Color.FromArgb(38, 61, 84);
            ((CustomItemCardsColors)AttachmentCardsColors).CardsSelectedInactiveBackground = Color.FromArgb(38, 61, 84);
            ((CustomItemCardsColors)AttachmentCardsColors).Background = Color.FromArgb(0, 21, 43);
            ((CustomItemCardsColors)AttachmentCardsColors).CardsBackground = Color.FromArgb(0, 21, 43);
            ((CustomItemCardsColors)AttachmentCardsColors).CardsHorizontalLine = Color.Transparent;

            // CardsColors is a third copy of the same card values.
            CardsColors = new CustomItemCardsColors();
            ((CustomItemCardsColors)CardsColors).CardsForeground = Color.FromArgb(255, 244, 176);
            ((CustomItemCardsColors)CardsColors).CardsBorder = Color.FromArgb(185, 200, 214);
            ((CustomItemCardsColors)CardsColors).CardsSelectedBorder = Color.FromArgb(158, 239, 255);
            ((CustomItemCardsColors)CardsColors).CardsSelectedBackground = Color.FromArgb(38, 61, 84);
            ((CustomItemCardsColors)CardsColors).CardsSelectedInactiveBackground = Color.FromArgb(38, 61, 84);
            ((CustomItemCardsColors)CardsColors).Background = Color.FromArgb(0, 21, 43);
            ((CustomItemCardsColors)CardsColors).CardsBackground = Color.FromArgb(0, 21, 43);
            ((CustomItemCardsColors)CardsColors).CardsHorizontalLine = Color.Transparent;

            // Wizard cards match the other card sets except that CardsBackground is transparent
            // instead of (0, 21, 43), so a wizard card shows whatever is behind it.
            WizardCardsColors = new CustomItemCardsColors();
            ((CustomItemCardsColors)WizardCardsColors).CardsForeground = Color.FromArgb(255, 244, 176);
            ((CustomItemCardsColors)WizardCardsColors).CardsBorder = Color.FromArgb(185, 200, 214);
            ((CustomItemCardsColors)WizardCardsColors).CardsSelectedBorder = Color.FromArgb(158, 239, 255);
            ((CustomItemCardsColors)WizardCardsColors).CardsSelectedBackground = Color.FromArgb(38, 61, 84);
            ((CustomItemCardsColors)WizardCardsColors).CardsSelectedInactiveBackground = Color.FromArgb(38, 61, 84);
            ((CustomItemCardsColors)WizardCardsColors).Background = Color.FromArgb(0, 21, 43);
            ((CustomItemCardsColors)WizardCardsColors).CardsBackground = Color.Transparent;
            ((CustomItemCardsColors)WizardCardsColors).CardsHorizontalLine = Color.Transparent;

            // Items in the contacts selector use the selection fill, while the selector itself is
            // transparent.
            ContactsSelectorItemBackground = Color.FromArgb(38, 61, 84);
            ContactsSelectorItemForeground = Color.FromArgb(255, 244, 176);
            ContactsSelectorForeground = Color.FromArgb(255, 244, 176);
            ContactsSelectorBackground = Color.Transparent;

            // Both progress styles draw the accent over the darkest background, and so does the
            // slider further down.
            ProgressBarInfiniteProgress = Color.FromArgb(158, 239, 255);
            ProgressBarInfiniteProgressBackground = Color.FromArgb(0, 21, 43);
            ProgressBarProgress = Color.FromArgb(158, 239, 255);
            ProgressBarBackground = Color.FromArgb(0, 21, 43);

            // The spinning wheel uses the main text color rather than the accent.
            SpinningWheelForeground = Color.FromArgb(255, 244, 176);

            // With the system scrollbar turned off, the thumb colors below are the ones set by
            // this theme. The hover color equals the normal one.
            UseSystemScrollbar = false;
            ScrollbarThumb = Color.FromArgb(158, 239, 255);
            ScrollbarThumbHover = Color.FromArgb(158, 239, 255);

            // Slider thumb and bar share the accent, on the same dark background as the progress
            // bar.
            SliderThumb = Color.FromArgb(158, 239, 255);
            SliderBarBackground = Color.FromArgb(0, 21, 43);
            SliderBar = Color.FromArgb(158, 239, 255);

            // Tab text is (255, 244, 176) for the active, inactive and hover states, and every tab
            // background is transparent. Within this set, only the accent underline and the
            // neutral border hold other colors.
            TabPageForeColor = Color.FromArgb(255, 244, 176);
            TabPageBackColor = Color.FromArgb(0, 21, 43);
            TabColors = new CustomTabColors();
            ((CustomTabColors)TabColors).TabForeColor = Color.FromArgb(255, 244, 176);
            ((CustomTabColors)TabColors).TabBackColor = Color.Transparent;
            ((CustomTabColors)TabColors).TabInactiveForeColor = Color.FromArgb(255, 244, 176);
            ((CustomTabColors)TabColors).TabInactiveBackColor = Color.Transparent;
            ((CustomTabColors)TabColors).TabHoverForeColor = Color.FromArgb(255, 244, 176);
            ((CustomTabColors)TabColors).TabHoverBackColor = Color.Transparent;
            ((CustomTabColors)TabColors).TabUnderlineColor = Color.FromArgb(158, 239, 255);
            ((CustomTabColors)TabColors).TabBorderColor = Color.FromArgb(185, 200, 214);
            ((CustomTabColors)TabColors).TabSpace = 6;

            // The sidebar tabs copy TabColors field for field, including the tab spacing value.
            SidebarTabColors = new CustomTabColors();
            ((CustomTabColors)SidebarTabColors).TabForeColor = Color.FromArgb(255, 244, 176);
            ((CustomTabColors)SidebarTabColors).TabBackColor = Color.Transparent;
            ((CustomTabColors)SidebarTabColors).TabInactiveForeColor = Color.FromArgb(255, 244, 176);
            ((CustomTabColors)SidebarTabColors).TabInactiveBackColor = Color.Transparent;
            ((CustomTabColors)SidebarTabColors).TabHoverForeColor = Color.FromArgb(255, 244, 176);
            ((CustomTabColors)SidebarTabColors).TabHoverBackColor = Color.Transparent;
            ((CustomTabColors)SidebarTabColors).TabUnderlineColor = Color.FromArgb(158, 239, 255);
            ((CustomTabColors)SidebarTabColors).TabBorderColor = Color.FromArgb(185, 200, 214);
            ((CustomTabColors)SidebarTabColors).TabSpace = 6;

            // Account wizard boxes look the same collapsed and expanded: both headers are (7, 30,
            // 53) and both borders neutral. The body uses the darkest background.
            AccountWizardBoxHeaderCollapsed = Color.FromArgb(7, 30, 53);
            AccountWizardBoxHeaderExpanded = Color.FromArgb(7, 30, 53);
            AccountWizardBoxBorderCollapsed = Color.FromArgb(185, 200, 214);
            AccountWizardBoxBorderExpanded = Color.FromArgb(185, 200, 214);
            AccountWizardBoxBackground = Color.FromArgb(0, 21, 43);
            AccountWizardBoxHeaderIconColor = Color.FromArgb(158, 239, 255);
            AccountWizardBoxSpacing = 8;

            // The popup background and text match PopupFormBackgroundStart and PopupFormForeground
            // set earlier.
            PopupBackground = Color.FromArgb(0, 21, 43);
            PopupText = Color.FromArgb(255, 244, 176);
            RoundedCornersRadius = 8;

            // The three button sets inside ToolStripColors (ButtonColors, HighlightedButtonColors,
            // UnderlinedButtonColors) are cast and written to without being created here. The
            // CustomToolStripColors constructor must already have built them as exactly those
            // types; otherwise a cast throws InvalidCastException or the access throws
            // NullReferenceException. The normal set matches ButtonColors below, the highlighted
            // set matches HighlightedButtonColors, and the underlined set matches
            // SidebarSelectorButtonColors. The underline is transparent at rest and the accent on
            // hover, checked and pressed.
            ToolStripColors = new CustomToolStripColors();

            //Normal button
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonInvertDropDownArrow = true;
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonCheckedInvertDropDownArrow = true;
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonPressedInvertDropDownArrow = true;
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonHoverInvertDropDownArrow = true;
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonDisabledInvertDropDownArrow = true;
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonBackColor = Color.FromArgb(7, 30, 53);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonTextColor = Color.FromArgb(255, 244, 176);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonHoverBackColor = Color.FromArgb(60, 80, 101);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonBorderColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonBorderHoverColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonBorderPressedColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonBorderCheckedColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonBorderDisabledColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonCheckedBackColor = Color.FromArgb(38, 61, 84);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonPressedBackColor = Color.FromArgb(38, 61, 84);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonPressedTextColor = Color.FromArgb(255, 244, 176);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonDisabledBackColor = Color.FromArgb(7, 30, 53);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonDisabledTextColor = Color.FromArgb(180, 179, 156);
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonInvertImage = true;
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonCheckedInvertImage = true;
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonPressedInvertImage = true;
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonHoverInvertImage = true;
            ((CustomButtonColors)ToolStripColors.ButtonColors).ButtonDisabledInvertImage = true;

            //Highlighted button
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(0, 21, 43);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 21, 43);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonInvertDropDownArrow = false;
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonCheckedInvertDropDownArrow = true;
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonPressedInvertDropDownArrow = false;
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonHoverInvertDropDownArrow = true;
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonDisabledInvertDropDownArrow = true;
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonBackColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonTextColor = Color.FromArgb(0, 21, 43);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonHoverBackColor = Color.FromArgb(60, 80, 101);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonBorderColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonBorderHoverColor = Color.FromArgb(60, 80, 101);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonBorderPressedColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonBorderCheckedColor = Color.FromArgb(38, 61, 84);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonBorderDisabledColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonCheckedBackColor = Color.FromArgb(38, 61, 84);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonPressedBackColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonPressedTextColor = Color.FromArgb(0, 21, 43);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonDisabledBackColor = Color.FromArgb(7, 30, 53);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonDisabledTextColor = Color.FromArgb(180, 179, 156);
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonInvertImage = false;
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonCheckedInvertImage = true;
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonPressedInvertImage = false;
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonHoverInvertImage = true;
            ((CustomButtonColors)ToolStripColors.HighlightedButtonColors).ButtonDisabledInvertImage = true;

            //Underlined button
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonUnderline = Color.Transparent;
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonHoverUnderline = Color.FromArgb(158, 239, 255);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonCheckedUnderline = Color.FromArgb(158, 239, 255);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonPressedUnderline = Color.FromArgb(158, 239, 255);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(185, 200, 214);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(158, 239, 255);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(185, 200, 214);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonInvertDropDownArrow = true;
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonCheckedInvertDropDownArrow = true;
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonPressedInvertDropDownArrow = true;
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonHoverInvertDropDownArrow = true;
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonDisabledInvertDropDownArrow = true;
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonBackColor = Color.FromArgb(7, 30, 53);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonTextColor = Color.FromArgb(255, 244, 176);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonHoverBackColor = Color.FromArgb(60, 80, 101);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonBorderColor = Color.FromArgb(185, 200, 214);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonBorderHoverColor = Color.FromArgb(158, 239, 255);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonBorderPressedColor = Color.FromArgb(158, 239, 255);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonBorderCheckedColor = Color.FromArgb(158, 239, 255);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonBorderDisabledColor = Color.FromArgb(185, 200, 214);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonCheckedBackColor = Color.FromArgb(38, 61, 84);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonPressedBackColor = Color.FromArgb(38, 61, 84);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonPressedTextColor = Color.FromArgb(255, 244, 176);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonDisabledBackColor = Color.FromArgb(7, 30, 53);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonDisabledTextColor = Color.FromArgb(180, 179, 156);
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonInvertImage = true;
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonCheckedInvertImage = true;
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonPressedInvertImage = true;
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonHoverInvertImage = true;
            ((CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors).ButtonDisabledInvertImage = true;

            ((CustomToolStripColors)ToolStripColors).SeparatorColor = Color.FromArgb(185, 200, 214);

            //Sidebar selector button
            SidebarSelectorButtonColors = new CustomUnderlinedButtonColors();
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonUnderline = Color.Transparent;
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonHoverUnderline = Color.FromArgb(158, 239, 255);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonCheckedUnderline = Color.FromArgb(158, 239, 255);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonPressedUnderline = Color.FromArgb(158, 239, 255);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(185, 200, 214);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(158, 239, 255);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(185, 200, 214);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonInvertDropDownArrow = true;
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonCheckedInvertDropDownArrow = true;
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonPressedInvertDropDownArrow = true;
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonHoverInvertDropDownArrow = true;
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDisabledInvertDropDownArrow = true;
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonBackColor = Color.FromArgb(7, 30, 53);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonTextColor = Color.FromArgb(255, 244, 176);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonHoverBackColor = Color.FromArgb(60, 80, 101);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonBorderColor = Color.FromArgb(185, 200, 214);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonBorderHoverColor = Color.FromArgb(158, 239, 255);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonBorderPressedColor = Color.FromArgb(158, 239, 255);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonBorderCheckedColor = Color.FromArgb(158, 239, 255);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonBorderDisabledColor = Color.FromArgb(185, 200, 214);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonCheckedBackColor = Color.FromArgb(38, 61, 84);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonPressedBackColor = Color.FromArgb(38, 61, 84);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonPressedTextColor = Color.FromArgb(255, 244, 176);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDisabledBackColor = Color.FromArgb(7, 30, 53);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDisabledTextColor = Color.FromArgb(180, 179, 156);
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonInvertImage = true;
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonCheckedInvertImage = true;
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonPressedInvertImage = true;
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonHoverInvertImage = true;
            ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDisabledInvertImage = true;

            // ButtonColors is the base button scheme that the caption, tool strip, summarize and
            // sidebar selector sets repeat. The drop-down split line is (185, 200, 214) at rest
            // and when disabled, white on hover and when checked, and the accent when pressed.
            // Every image and arrow invert flag is true.
            ButtonColors = new CustomButtonColors();
            ((CustomButtonColors)ButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)ButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)ButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)ButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)ButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)ButtonColors).ButtonInvertDropDownArrow = true;
            ((CustomButtonColors)ButtonColors).ButtonCheckedInvertDropDownArrow = true;
            ((CustomButtonColors)ButtonColors).ButtonPressedInvertDropDownArrow = true;
            ((CustomButtonColors)ButtonColors).ButtonHoverInvertDropDownArrow = true;
            ((CustomButtonColors)ButtonColors).ButtonDisabledInvertDropDownArrow = true;
            ((CustomButtonColors)ButtonColors).ButtonBackColor = Color.FromArgb(7, 30, 53);
            ((CustomButtonColors)ButtonColors).ButtonTextColor = Color.FromArgb(255, 244, 176);
            ((CustomButtonColors)ButtonColors).ButtonHoverBackColor = Color.FromArgb(60, 80, 101);
            ((CustomButtonColors)ButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)ButtonColors).ButtonBorderColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)ButtonColors).ButtonBorderHoverColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)ButtonColors).ButtonBorderPressedColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)ButtonColors).ButtonBorderCheckedColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)ButtonColors).ButtonBorderDisabledColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)ButtonColors).ButtonCheckedBackColor = Color.FromArgb(38, 61, 84);
            ((CustomButtonColors)ButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)ButtonColors).ButtonPressedBackColor = Color.FromArgb(38, 61, 84);
            ((CustomButtonColors)ButtonColors).ButtonPressedTextColor = Color.FromArgb(255, 244, 176);
            ((CustomButtonColors)ButtonColors).ButtonDisabledBackColor = Color.FromArgb(7, 30, 53);
            ((CustomButtonColors)ButtonColors).ButtonDisabledTextColor = Color.FromArgb(180, 179, 156);
            ((CustomButtonColors)ButtonColors).ButtonInvertImage = true;
            ((CustomButtonColors)ButtonColors).ButtonCheckedInvertImage = true;
            ((CustomButtonColors)ButtonColors).ButtonPressedInvertImage = true;
            ((CustomButtonColors)ButtonColors).ButtonHoverInvertImage = true;
            ((CustomButtonColors)ButtonColors).ButtonDisabledInvertImage = true;

            // Highlighted buttons reverse the scheme: at rest and when pressed the face is the
            // accent (158, 239, 255) with (0, 21, 43) text. The image and arrow invert flags are
            // false in exactly those two states and true in the hover (60, 80, 101), checked (38,
            // 61, 84) and disabled (7, 30, 53) states. The hover border equals the hover face, and
            // the checked border equals the checked face.
            HighlightedButtonColors = new CustomButtonColors();
            ((CustomButtonColors)HighlightedButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(0, 21, 43);
            ((CustomButtonColors)HighlightedButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)HighlightedButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 21, 43);
            ((CustomButtonColors)HighlightedButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)HighlightedButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)HighlightedButtonColors).ButtonInvertDropDownArrow = false;
            ((CustomButtonColors)HighlightedButtonColors).ButtonCheckedInvertDropDownArrow = true;
            ((CustomButtonColors)HighlightedButtonColors).ButtonPressedInvertDropDownArrow = false;
            ((CustomButtonColors)HighlightedButtonColors).ButtonHoverInvertDropDownArrow = true;
            ((CustomButtonColors)HighlightedButtonColors).ButtonDisabledInvertDropDownArrow = true;
            ((CustomButtonColors)HighlightedButtonColors).ButtonBackColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)HighlightedButtonColors).ButtonTextColor = Color.FromArgb(0, 21, 43);
            ((CustomButtonColors)HighlightedButtonColors).ButtonHoverBackColor = Color.FromArgb(60, 80, 101);
            ((CustomButtonColors)HighlightedButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)HighlightedButtonColors).ButtonBorderColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)HighlightedButtonColors).ButtonBorderHoverColor = Color.FromArgb(60, 80, 101);
            ((CustomButtonColors)HighlightedButtonColors).ButtonBorderPressedColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)HighlightedButtonColors).ButtonBorderCheckedColor = Color.FromArgb(38, 61, 84);
            ((CustomButtonColors)HighlightedButtonColors).ButtonBorderDisabledColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)HighlightedButtonColors).ButtonCheckedBackColor = Color.FromArgb(38, 61, 84);
            ((CustomButtonColors)HighlightedButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)HighlightedButtonColors).ButtonPressedBackColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)HighlightedButtonColors).ButtonPressedTextColor = Color.FromArgb(0, 21, 43);
            ((CustomButtonColors)HighlightedButtonColors).ButtonDisabledBackColor = Color.FromArgb(7, 30, 53);
            ((CustomButtonColors)HighlightedButtonColors).ButtonDisabledTextColor = Color.FromArgb(180, 179, 156);
            ((CustomButtonColors)HighlightedButtonColors).ButtonInvertImage = false;
            ((CustomButtonColors)HighlightedButtonColors).ButtonCheckedInvertImage = true;
            ((CustomButtonColors)HighlightedButtonColors).ButtonPressedInvertImage = false;
            ((CustomButtonColors)HighlightedButtonColors).ButtonHoverInvertImage = true;
            ((CustomButtonColors)HighlightedButtonColors).ButtonDisabledInvertImage = true;

            // The option selector is a CustomButtonBaseColors, which receives no drop-down split
            // line or arrow settings here. Its face, text, border and image invert values match
            // ButtonColors.
            OptionSelectorButtonColors = new CustomButtonBaseColors();
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonBackColor = Color.FromArgb(7, 30, 53);
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonTextColor = Color.FromArgb(255, 244, 176);
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonHoverBackColor = Color.FromArgb(60, 80, 101);
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonBorderColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonBorderHoverColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonBorderPressedColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonBorderCheckedColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonBorderDisabledColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonCheckedBackColor = Color.FromArgb(38, 61, 84);
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonPressedBackColor = Color.FromArgb(38, 61, 84);
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonPressedTextColor = Color.FromArgb(255, 244, 176);
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonDisabledBackColor = Color.FromArgb(7, 30, 53);
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonDisabledTextColor = Color.FromArgb(180, 179, 156);
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonInvertImage = true;
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonCheckedInvertImage = true;
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonPressedInvertImage = true;
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonHoverInvertImage = true;
            ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonDisabledInvertImage = true;

            // MenuColors is assigned directly, without casts, because it is created as MenuColors,
            // the same name as the property. This whole block must be complete before the renderer
            // is built at the end.
            MenuColors = new MenuColors();
            MenuColors.MenuBackColor = Color.FromArgb(0, 21, 43);
            MenuColors.MenuBorder = Color.FromArgb(185, 200, 214);
            MenuColors.MenuItemBorder = Color.FromArgb(185, 200, 214);
            // Pressed and checked menu items share (24, 47, 69), while a selected item gets the
            // lighter (38, 61, 84).
            MenuColors.MenuItemPressedBackColor = Color.FromArgb(24, 47, 69);
            MenuColors.MenuItemSelectedBackColor = Color.FromArgb(38, 61, 84);
            MenuColors.MenuItemTextColor = Color.FromArgb(255, 244, 176);
            // Disabled menu text uses (180, 179, 156), as disabled text does on buttons and
            // labels.
            MenuColors.MenuItemDisabledTextColor = Color.FromArgb(180, 179, 156);
            MenuColors.MenuItemPressedTextColor = Color.FromArgb(255, 244, 176);
            MenuColors.MenuItemSelectedTextColor = Color.FromArgb(255, 244, 176);
            MenuColors.MenuItemCheckedBackColor = Color.FromArgb(24, 47, 69);
            // This is the only menu image flag set to false: checked items do not invert their
            // image, while normal, pressed and selected items do.
            MenuColors.MenuItemCheckedInvertImage = false;
            MenuColors.MenuItemInvertImage = true;
            MenuColors.MenuItemPressedInvertImage = true;
            MenuColors.MenuItemSelectedInvertImage = true;
            // Expand arrows invert in the normal, pressed and selected states, in line with the
            // image flags above.
            MenuColors.MenuItemInvertExpandArrow = true;
            MenuColors.MenuItemPressedInvertExpandArrow = true;
            MenuColors.MenuItemSelectedInvertExpandArrow = true;
            // Menu separators and both menu borders use the neutral line color, like
            // ToolStripColors.SeparatorColor.
            MenuColors.SeparatorColor = Color.FromArgb(185, 200, 214);
            // The corner style comes from the RoundedCorners enumeration rather than a boolean
            // like the other rounded-corner settings in this theme.
            MenuColors.RoundedCorners = RoundedCorners.Default;

            // HighlightColor repeats the selection fill (38, 61, 84) that grids, trees, calendars
            // and menus use for selected items.
            HighlightColor = Color.FromArgb(38, 61, 84);

            // Mentions and reactions addressed to the current user get the same colors as all
            // others: main text on the darkest background.
            ChatMentionForeColor = Color.FromArgb(255, 244, 176);
            ChatMentionBackColor = Color.FromArgb(0, 21, 43);
            ChatMentionMeForeColor = Color.FromArgb(255, 244, 176);
            ChatMentionMeBackColor = Color.FromArgb(0, 21, 43);
            ChatReactionForeColor = Color.FromArgb(255, 244, 176);
            ChatReactionBackColor = Color.FromArgb(0, 21, 43);
            ChatReactionMeForeColor = Color.FromArgb(255, 244, 176);
            ChatReactionMeBackColor = Color.FromArgb(0, 21, 43);
            ChatThreadReplyForeColor = Color.FromArgb(255, 244, 176);
            // The add-member icon uses the accent like other icons, and the new-message separator
            // uses the neutral line color.
            ChatAddMemberIconColor = Color.FromArgb(158, 239, 255);
            ChatNewMessageSeparatorColor = Color.FromArgb(185, 200, 214);
            // A selected chat message uses the common selection fill, while starred messages below
            // keep the ordinary background.
            ChatSelectedMessageBackColor = Color.FromArgb(38, 61, 84);
            ChatSelectedMessageForeColor = Color.FromArgb(255, 244, 176);
            ChatStarredMessageBackColor = Color.FromArgb(0, 21, 43);
            // The date separator line is neutral, and its label further down uses the darkest
            // background with the main text color.
            ChatDateSeparatorLine = Color.FromArgb(185, 200, 214);
            // The message menu tooltip and the message menu itself both use the darkest background
            // and main text. Hovered menu items go to (24, 47, 69), the same as pressed menu items
            // above.
            ChatMessageMenuTooltipBackColor = Color.FromArgb(0, 21, 43);
            ChatMessageMenuTooltipForeColor = Color.FromArgb(255, 244, 176);
            ChatMessageMenuItemHoverBackColor = Color.FromArgb(24, 47, 69);
            // The send button radius equals RoundedCornersRadius set earlier. The thread box
            // radius below is a separate value.
            ChatMessageSendButtonCornerRadius = 8;
            ChatThreadBoxBackColor = Color.FromArgb(0, 21, 43);
            ChatThreadBoxCornerRadius = 16;
            ChatThreadBoxBorderColor = Color.FromArgb(185, 200, 214);
            ChatMessageMenuBorderColor = Color.FromArgb(185, 200, 214);
            ChatMessageMenuBackground = Color.FromArgb(0, 21, 43);
            ChatMessageMenuForeground = Color.FromArgb(255, 244, 176);
            ChatDateSeparatorBackground = Color.FromArgb(0, 21, 43);
            ChatDateSeparatorForeground = Color.FromArgb(255, 244, 176);

            // The conversation summary uses a neutral border and main-color subject text. Errors
            // take the warning shade (255, 194, 171), as account warnings and warning counts do.
            ConversationSummaryBorderColor = Color.FromArgb(185, 200, 214);
            ConversationSummarySubjectColor = Color.FromArgb(255, 244, 176);
            ConversationSummaryErrorColor = Color.FromArgb(255, 194, 171);

            // The summarize button set repeats ButtonColors value for value in its own instance,
            // so it does not follow later changes to ButtonColors.
            SummarizeButtonColors = new CustomButtonColors();
            ((CustomButtonColors)SummarizeButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)SummarizeButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)SummarizeButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)SummarizeButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)SummarizeButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)SummarizeButtonColors).ButtonInvertDropDownArrow = true;
            ((CustomButtonColors)SummarizeButtonColors).ButtonCheckedInvertDropDownArrow = true;
            ((CustomButtonColors)SummarizeButtonColors).ButtonPressedInvertDropDownArrow = true;
            ((CustomButtonColors)SummarizeButtonColors).ButtonHoverInvertDropDownArrow = true;
            ((CustomButtonColors)SummarizeButtonColors).ButtonDisabledInvertDropDownArrow = true;
            ((CustomButtonColors)SummarizeButtonColors).ButtonBackColor = Color.FromArgb(7, 30, 53);
            ((CustomButtonColors)SummarizeButtonColors).ButtonTextColor = Color.FromArgb(255, 244, 176);
            ((CustomButtonColors)SummarizeButtonColors).ButtonHoverBackColor = Color.FromArgb(60, 80, 101);
            ((CustomButtonColors)SummarizeButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)SummarizeButtonColors).ButtonBorderColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)SummarizeButtonColors).ButtonBorderHoverColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)SummarizeButtonColors).ButtonBorderPressedColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)SummarizeButtonColors).ButtonBorderCheckedColor = Color.FromArgb(158, 239, 255);
            ((CustomButtonColors)SummarizeButtonColors).ButtonBorderDisabledColor = Color.FromArgb(185, 200, 214);
            ((CustomButtonColors)SummarizeButtonColors).ButtonCheckedBackColor = Color.FromArgb(38, 61, 84);
            ((CustomButtonColors)SummarizeButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            ((CustomButtonColors)SummarizeButtonColors).ButtonPressedBackColor = Color.FromArgb(38, 61, 84);
            ((CustomButtonColors)SummarizeButtonColors).ButtonPressedTextColor = Color.FromArgb(255, 244, 176);
            ((CustomButtonColors)SummarizeButtonColors).ButtonDisabledBackColor = Color.FromArgb(7, 30, 53);
            ((CustomButtonColors)SummarizeButtonColors).ButtonDisabledTextColor = Color.FromArgb(180, 179, 156);
            ((CustomButtonColors)SummarizeButtonColors).ButtonInvertImage = true;
            ((CustomButtonColors)SummarizeButtonColors).ButtonCheckedInvertImage = true;
            ((CustomButtonColors)SummarizeButtonColors).ButtonPressedInvertImage = true;
            ((CustomButtonColors)SummarizeButtonColors).ButtonHoverInvertImage = true;
            ((CustomButtonColors)SummarizeButtonColors).ButtonDisabledInvertImage = true;

            // The AI chat suggestion background reuses (24, 47, 69), the shade used for header
            // hover and pressed menu items.
            AIChatSuggestionBackground = Color.FromArgb(24, 47, 69);
            // This reads the tool strip's normal button hover color, (60, 80, 101) as set above.
            // Color is a value type, so the value is copied at this point. The line must stay
            // after the ToolStripColors block, and a later change to that hover color would not
            // reach this property.
            AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // The check runs after all color assignments, with DefaultColorTheme.Instance as its
            // reference. A color property assigned below this line would fall outside what the
            // call examines.
            CheckAllColorsAssigned(DefaultColorTheme.Instance); //This one checks if we didn't forget to assign some colors

            // The renderer is built last from the MenuColors object filled above, so every menu
            // setting is already in place when it is handed over.
            renderer = new ThemeToolStripRenderer(MenuColors);
        }
    }
}
