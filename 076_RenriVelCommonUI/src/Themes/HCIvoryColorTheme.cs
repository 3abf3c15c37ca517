/*
 * Builds one complete light color theme inside a single constructor, filling the properties
 * inherited from SerializableColorTheme with a small, repeated set of RGB triples. Each themed
 * area follows the same pattern: a fresh color-set object is created, stored in its property and
 * held in a local, then filled member by member through that local. Flat properties are assigned
 * directly between these blocks. Order matters near the end, where later steps read earlier
 * results: toggle colors come from the finished checkbox colors, a chat hover color comes from the
 * tool-strip buttons, CheckAllColorsAssigned runs against the default theme, and the renderer is
 * built from MenuColors.
 */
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
using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Represents a simulation of some of the basic Windows 9x themes, to test the application's HCI support.
    /// </summary>
    public class HCIvoryColorTheme : SerializableColorTheme
    {
        /// <summary>
        /// The parameterless constructor first runs the implicit base constructor of
        /// SerializableColorTheme, so each assignment below replaces whatever value the base left
        /// for that property. Statements run strictly top to bottom. Most blocks are independent,
        /// but the sidebar box header copies, the toggle colors, the AI chat hover color, the final
        /// CheckAllColorsAssigned call and the renderer each read values written earlier. Moving
        /// any of them above the writes they read would give them unfinished values.
        /// </summary>
        public HCIvoryColorTheme()
        {
            // False here, in line with the palette below: backgrounds use high channel values such
            // as (255, 244, 214), and text uses low ones such as (23, 16, 0).
            IsDarkTheme = false;
            // The only string set in the constructor. It is assigned before any color, so Name
            // already holds this literal while the color sets below are being built.
            Name = "HC Ivory";

            // The local is declared on its own so the next statement can store the new object in
            // DataGridHeaderColors and keep a handle to the same reference for filling it in. The
            // local's name says main form, but the property it feeds is DataGridHeaderColors.
            CustomDataGridHeaderColors mainFormDataGridHeaderColors;
            // The chained assignment evaluates right to left. One CustomDataGridHeaderColors is
            // created, stored in the local, and that same reference is passed to the
            // DataGridHeaderColors setter. The braces that follow form a plain block for grouping
            // only. The local is declared outside it and stays visible for the rest of the
            // constructor.
            DataGridHeaderColors = mainFormDataGridHeaderColors = new CustomDataGridHeaderColors();
            {
                // (89, 69, 45) is the border triple used for nearly every border and grid line in
                // this constructor, so header edges match the grid lines set in the data grid
                // blocks.
                mainFormDataGridHeaderColors.GridHeaderBorder = Color.FromArgb(89, 69, 45);
                // Start, Middle and End all use (240, 227, 193). With every stop equal, any
                // gradient drawn across them comes out as one flat color. Changing a single stop
                // would bring a visible gradient back.
                mainFormDataGridHeaderColors.GridHeaderStart = Color.FromArgb(240, 227, 193);
                mainFormDataGridHeaderColors.GridHeaderMiddle = Color.FromArgb(240, 227, 193);
                mainFormDataGridHeaderColors.GridHeaderEnd = Color.FromArgb(240, 227, 193);
                // The hovered and pressed stops all share (228, 211, 171), one step darker than
                // the resting (240, 227, 193). A header therefore looks the same whether it is
                // hovered or pressed; only the change from the resting triple marks either state.
                mainFormDataGridHeaderColors.GridHeaderHoveredStart = Color.FromArgb(228, 211, 171);
                mainFormDataGridHeaderColors.GridHeaderHoveredMiddle = Color.FromArgb(228, 211, 171);
                mainFormDataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(228, 211, 171);
                mainFormDataGridHeaderColors.GridHeaderPressedStart = Color.FromArgb(228, 211, 171);
                mainFormDataGridHeaderColors.GridHeaderPressedMiddle = Color.FromArgb(228, 211, 171);
                mainFormDataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(228, 211, 171);
                // Only one header font color is set here, with no hovered or pressed variant. (23,
                // 16, 0) is the main text triple that the rest of the constructor also uses.
                mainFormDataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(23, 16, 0);

                // All four multiline header text colors (sort and select, each plain and hovered)
                // reuse (23, 16, 0). Sorting or selecting a column does not change its header text
                // color in this theme.
                mainFormDataGridHeaderColors.GridMultilineHeaderSortFontColor = Color.FromArgb(23, 16, 0);
                mainFormDataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(23, 16, 0);
                mainFormDataGridHeaderColors.GridMultilineHeaderSelectFontColor = Color.FromArgb(23, 16, 0);
                mainFormDataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(23, 16, 0);
            }

            // Same pattern as the header block: a separate local lets one new CustomDataGridColors
            // be stored in DataGridColors and then filled through the local.
            CustomDataGridColors mainFormDataGridColors;
            // This object is distinct from the ones later stored in MainFormDataGridColors and
            // SidebarDataGridColors, even though all three get identical values. Editing one of
            // the three blocks changes only the object that block fills.
            DataGridColors = mainFormDataGridColors = new CustomDataGridColors();
            {
                // Group rows use the column-header triple (240, 227, 193) for both gradient stops.
                // Group bands are therefore flat and match the headers.
                mainFormDataGridColors.GroupsBackgroundStart = Color.FromArgb(240, 227, 193);
                mainFormDataGridColors.GroupsBackgroundEnd = Color.FromArgb(240, 227, 193);
                mainFormDataGridColors.GroupsForeground = Color.FromArgb(23, 16, 0);
                // The group border takes the shared border triple, the same value as GridColor and
                // the header border.
                mainFormDataGridColors.GroupsBorder = Color.FromArgb(89, 69, 45);
                // (48, 37, 16) is the secondary text triple. It is used for counts, subtitles,
                // second and third lines, times, labels and placeholders, and sits one step off
                // the main text triple (23, 16, 0).
                mainFormDataGridColors.GroupsItemsCount = Color.FromArgb(48, 37, 16);
                // Selected and focused groups share (217, 194, 152), the selection triple also
                // used for selected rows, sub-items, tree nodes, cards and calendar days. Focus
                // and selection therefore cannot be told apart by background alone.
                mainFormDataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(217, 194, 152);
                mainFormDataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(217, 194, 152);
                // Selected group text stays (23, 16, 0), the same as unselected group text.
                // Selection shows only through the background and border.
                mainFormDataGridColors.GroupsSelectedForeground = Color.FromArgb(23, 16, 0);
                mainFormDataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(217, 194, 152);
                mainFormDataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(217, 194, 152);
                // (255, 244, 214) is the base background triple. The grid body uses it, while odd
                // rows, set just below, use (240, 227, 193). Alternating rows differ by that one
                // step.
                mainFormDataGridColors.Background = Color.FromArgb(255, 244, 214);
                mainFormDataGridColors.FontColor = Color.FromArgb(23, 16, 0);
                mainFormDataGridColors.OddItemBackground = Color.FromArgb(240, 227, 193);
                // Selected rows use (217, 194, 152) in both the active and inactive entries, so
                // the selection background does not change when the grid loses focus.
                mainFormDataGridColors.SelectedItemBackgroundStart = Color.FromArgb(217, 194, 152);
                mainFormDataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(217, 194, 152);
                mainFormDataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(217, 194, 152);
                mainFormDataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(217, 194, 152);
                // Sub-item rows take the odd-row triple (240, 227, 193) when plain or inactive,
                // and the selection triple (217, 194, 152) once selected or focused. Both stops
                // are always equal, as elsewhere in this block.
                mainFormDataGridColors.SubItemsBackgroundStart = Color.FromArgb(240, 227, 193);
                mainFormDataGridColors.SubItemsBackgroundEnd = Color.FromArgb(240, 227, 193);
                mainFormDataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(217, 194, 152);
                mainFormDataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(217, 194, 152);
                mainFormDataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(240, 227, 193);
                mainFormDataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(240, 227, 193);
                mainFormDataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(217, 194, 152);
                mainFormDataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(217, 194, 152);
                mainFormDataGridColors.FocusedItemBackgroundStart = Color.FromArgb(217, 194, 152);
                mainFormDataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(217, 194, 152);
                // (67, 35, 107) is the accent triple. Selection borders, links, focus borders,
                // icons and checked buttons all use it. Next to a selected row's background, it is
                // the one strong color marking the selection.
                mainFormDataGridColors.SelectedItemBorder = Color.FromArgb(67, 35, 107);
                // Disabled items get the plain border triple rather than the accent, so a disabled
                // item's border looks like an ordinary grid border.
                mainFormDataGridColors.DisabledItemBorder = Color.FromArgb(89, 69, 45);
                mainFormDataGridColors.SelectedItemFontColor = Color.FromArgb(23, 16, 0);
                // GridColor, AddItemLineColor, GroupsBorder and DisabledItemBorder all hold (89,
                // 69, 45). Changing the grid line color alone would leave the other three
                // unchanged.
                mainFormDataGridColors.GridColor = Color.FromArgb(89, 69, 45);
                mainFormDataGridColors.AddItemLineColor = Color.FromArgb(89, 69, 45);
                // The add-item line's text uses the main text triple while its line uses the
                // border triple.
                mainFormDataGridColors.AddItemLineForeColor = Color.FromArgb(23, 16, 0);
                // A switch rather than a color. It is true in all three data grid blocks, and the
                // tree view blocks and the date selector also switch their rounded corners on.
                mainFormDataGridColors.UseRoundedCornersForDatagridSelection = true;
                // SelectedItemHighlightColor equals the selected row background (217, 194, 152),
                // so the highlight adds no separate tone on top of the selection.
                mainFormDataGridColors.SelectedItemHighlightColor = Color.FromArgb(217, 194, 152);
                // FolderNameRSVPBorderColor takes the shared border triple like the other borders
                // in this block.
                mainFormDataGridColors.FolderNameRSVPBorderColor = Color.FromArgb(89, 69, 45);
            }

            // MainFormDataGridHeaderColors gets its own new object holding exactly the values of
            // the DataGridHeaderColors block. The two are separate instances, so a change made in
            // only one block affects only one property.
            CustomDataGridHeaderColors mainFormHeaderColors;
            // Same right-to-left chained assignment as before: one new object goes to both the
            // local and the MainFormDataGridHeaderColors setter.
            MainFormDataGridHeaderColors = mainFormHeaderColors = new CustomDataGridHeaderColors();
            {
                mainFormHeaderColors.GridHeaderBorder = Color.FromArgb(89, 69, 45);
                mainFormHeaderColors.GridHeaderStart = Color.FromArgb(240, 227, 193);
                mainFormHeaderColors.GridHeaderMiddle = Color.FromArgb(240, 227, 193);
                mainFormHeaderColors.GridHeaderEnd = Color.FromArgb(240, 227, 193);
                // As in the first header block, the hovered and pressed stops share (228, 211,
                // 171), and the resting stops share (240, 227, 193).
                mainFormHeaderColors.GridHeaderHoveredStart = Color.FromArgb(228, 211, 171);
                mainFormHeaderColors.GridHeaderHoveredMiddle = Color.FromArgb(228, 211, 171);
                mainFormHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(228, 211, 171);
                mainFormHeaderColors.GridHeaderPressedStart = Color.FromArgb(228, 211, 171);
                mainFormHeaderColors.GridHeaderPressedMiddle = Color.FromArgb(228, 211, 171);
                mainFormHeaderColors.GridHeaderPressedEnd = Color.FromArgb(228, 211, 171);
                mainFormHeaderColors.GridHeaderFontColor = Color.FromArgb(23, 16, 0);

                // The multiline header text colors again all reuse the main text triple, matching
                // the first header block entry for entry.
                mainFormHeaderColors.GridMultilineHeaderSortFontColor = Color.FromArgb(23, 16, 0);
                mainFormHeaderColors.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(23, 16, 0);
                mainFormHeaderColors.GridMultilineHeaderSelectFontColor = Color.FromArgb(23, 16, 0);
                mainFormHeaderColors.GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(23, 16, 0);
            }

            // A third CustomDataGridColors, this one for MainFormDataGridColors. Its values match
            // the DataGridColors block member for member.
            CustomDataGridColors mainFormGridColors;
            // A new instance, not the one stored in DataGridColors, so the two grids can later be
            // given different colors without affecting each other.
            MainFormDataGridColors = mainFormGridColors = new CustomDataGridColors();
            {
                mainFormGridColors.GroupsBackgroundStart = Color.FromArgb(240, 227, 193);
                mainFormGridColors.GroupsBackgroundEnd = Color.FromArgb(240, 227, 193);
                mainFormGridColors.GroupsForeground = Color.FromArgb(23, 16, 0);
                mainFormGridColors.GroupsBorder = Color.FromArgb(89, 69, 45);
                mainFormGridColors.GroupsItemsCount = Color.FromArgb(48, 37, 16);
                mainFormGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(217, 194, 152);
                mainFormGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(217, 194, 152);
                mainFormGridColors.GroupsSelectedForeground = Color.FromArgb(23, 16, 0);
                mainFormGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(217, 194, 152);
                mainFormGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(217, 194, 152);
                // The grid body, plain and focused sub-items and selected rows follow the same
                // base, odd-row and selection triples as in the first grid block.
                mainFormGridColors.Background = Color.FromArgb(255, 244, 214);
                mainFormGridColors.FontColor = Color.FromArgb(23, 16, 0);
                mainFormGridColors.OddItemBackground = Color.FromArgb(240, 227, 193);
                mainFormGridColors.SelectedItemBackgroundStart = Color.FromArgb(217, 194, 152);
                mainFormGridColors.SelectedItemBackgroundEnd = Color.FromArgb(217, 194, 152);
                mainFormGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(217, 194, 152);
                mainFormGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(217, 194, 152);
                mainFormGridColors.SubItemsBackgroundStart = Color.FromArgb(240, 227, 193);
                mainFormGridColors.SubItemsBackgroundEnd = Color.FromArgb(240, 227, 193);
                mainFormGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(217, 194, 152);
                mainFormGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(217, 194, 152);
                mainFormGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(240, 227, 193);
                mainFormGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(240, 227, 193);
                mainFormGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(217, 194, 152);
                mainFormGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(217, 194, 152);
                mainFormGridColors.FocusedItemBackgroundStart = Color.FromArgb(217, 194, 152);
                mainFormGridColors.FocusedItemBackgroundEnd = Color.FromArgb(217, 194, 152);
                // The accent border for selected rows is repeated here. If the accent changes,
                // this value and the matching ones in the other grid, tree view and calendar
                // blocks must each be edited.
                mainFormGridColors.SelectedItemBorder = Color.FromArgb(67, 35, 107);
                mainFormGridColors.DisabledItemBorder = Color.FromArgb(89, 69, 45);
                mainFormGridColors.SelectedItemFontColor = Color.FromArgb(23, 16, 0);
                mainFormGridColors.GridColor = Color.FromArgb(89, 69, 45);
                mainFormGridColors.AddItemLineColor = Color.FromArgb(89, 69, 45);
                mainFormGridColors.AddItemLineForeColor = Color.FromArgb(23, 16, 0);
                mainFormGridColors.UseRoundedCornersForDatagridSelection = true;
                mainFormGridColors.SelectedItemHighlightColor = Color.FromArgb(217, 194, 152);
                mainFormGridColors.FolderNameRSVPBorderColor = Color.FromArgb(89, 69, 45);
            }

            // SidebarDataGridColors gets a fourth data grid color object, again with values
            // identical to the two grid blocks above.
            CustomDataGridColors sidebarGridColors;
            // The chained assignment stores the new object in the SidebarDataGridColors property
            // and in the local that fills it.
            SidebarDataGridColors = sidebarGridColors = new CustomDataGridColors();
            {
                sidebarGridColors.GroupsBackgroundStart = Color.FromArgb(240, 227, 193);
                sidebarGridColors.GroupsBackgroundEnd = Color.FromArgb(240, 227, 193);
                sidebarGridColors.GroupsForeground = Color.FromArgb(23, 16, 0);
                sidebarGridColors.GroupsBorder = Color.FromArgb(89, 69, 45);
                sidebarGridColors.GroupsItemsCount = Color.FromArgb(48, 37, 16);
                sidebarGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(217, 194, 152);
                sidebarGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(217, 194, 152);
                sidebarGridColors.GroupsSelectedForeground = Color.FromArgb(23, 16, 0);
                sidebarGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(217, 194, 152);
                sidebarGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(217, 194, 152);
                // The sidebar grid body also uses the base background, matching the sidebar
                // backgrounds set further down, which are the same triple.
                sidebarGridColors.Background = Color.FromArgb(255, 244, 214);
                sidebarGridColors.FontColor = Color.FromArgb(23, 16, 0);
                sidebarGridColors.OddItemBackground = Color.FromArgb(240, 227, 193);
                sidebarGridColors.SelectedItemBackgroundStart = Color.FromArgb(217, 194, 152);
                sidebarGridColors.SelectedItemBackgroundEnd = Color.FromArgb(217, 194, 152);
                sidebarGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(217, 194, 152);
                sidebarGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(217, 194, 152);
                sidebarGridColors.SubItemsBackgroundStart = Color.FromArgb(240, 227, 193);
                sidebarGridColors.SubItemsBackgroundEnd = Color.FromArgb(240, 227, 193);
                sidebarGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(217, 194, 152);
                sidebarGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(217, 194, 152);
                sidebarGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(240, 227, 193);
                sidebarGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(240, 227, 193);
                sidebarGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(217, 194, 152);
                sidebarGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(217, 194, 152);
                sidebarGridColors.FocusedItemBackgroundStart = Color.FromArgb(217, 194, 152);
                sidebarGridColors.FocusedItemBackgroundEnd = Color.FromArgb(217, 194, 152);
                sidebarGridColors.SelectedItemBorder = Color.FromArgb(67, 35, 107);
                sidebarGridColors.DisabledItemBorder = Color.FromArgb(89, 69, 45);
                sidebarGridColors.SelectedItemFontColor = Color.FromArgb(23, 16, 0);
                sidebarGridColors.GridColor = Color.FromArgb(89, 69, 45);
                sidebarGridColors.AddItemLineColor = Color.FromArgb(89, 69, 45);
                sidebarGridColors.AddItemLineForeColor = Color.FromArgb(23, 16, 0);
                // Rounded selection corners are switched on for the sidebar grid as well, so all
                // three grids draw selection the same way.
                sidebarGridColors.UseRoundedCornersForDatagridSelection = true;
                sidebarGridColors.SelectedItemHighlightColor = Color.FromArgb(217, 194, 152);
                sidebarGridColors.FolderNameRSVPBorderColor = Color.FromArgb(89, 69, 45);
            }

            // The empty-list image tint uses the secondary text triple (48, 37, 16), not the
            // accent that the grid images get just below.
            NoItemsImageTintColor = Color.FromArgb(48, 37, 16);

            // Snoozed items in the main grid get the accent triple for their text, the same value
            // as links and selection borders.
            MainFormGridSnoozeFontColor = Color.FromArgb(67, 35, 107);
            // The conversation count badge's fill equals the grid body background (255, 244, 214),
            // so it cannot be told apart from the grid body. Only its foreground, set next, sets
            // it apart.
            MainFormGridConversationCountBackground = Color.FromArgb(255, 244, 214);
            MainFormGridConversationCountForeground = Color.FromArgb(48, 37, 16);
            // The grid image and grid header image tints both use the accent, unlike
            // NoItemsImageTintColor above.
            MainFormGridImageTintColor = Color.FromArgb(67, 35, 107);
            MainFormGridHeaderImageTintColor = Color.FromArgb(67, 35, 107);
            // The folder header in the main grid uses the header and odd-row triple (240, 227,
            // 193).
            MainFormGridFolderHeader = Color.FromArgb(240, 227, 193);

            // Minimized and maximized sidebar backgrounds all use the base triple, so the
            // sidebar's two states look the same and match the grid body.
            SidebarMinimizedBackgroundStart = Color.FromArgb(255, 244, 214);
            SidebarMinimizedBackgroundEnd = Color.FromArgb(255, 244, 214);
            SidebarMaximizedBackgroundStart = Color.FromArgb(255, 244, 214);
            SidebarMaximizedBackgroundEnd = Color.FromArgb(255, 244, 214);
            SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(23, 16, 0);
            SidebarContactDetailsCaptionForeground = Color.FromArgb(23, 16, 0);
            // The settings icon's hover color equals its normal color, so hovering gives the icon
            // no color change in this theme.
            SidebarBoxSettingsIconOverColor = Color.FromArgb(67, 35, 107);
            SidebarBoxSettingsIconColor = Color.FromArgb(67, 35, 107);
            // A numeric factor, not a color. It is set to zero here, as ItemHeaderFontSizeFactor
            // is further down, and the constructor gives neither factor any other value.
            SidebarBoxHeaderFontSizeFactor = 0;
            SidebarBoxHeaderFontColor = Color.FromArgb(23, 16, 0);
            SidebarBoxSubtitleFontColor = Color.FromArgb(48, 37, 16);
            // This copies the value already written to SidebarMaximizedBackgroundStart, so it must
            // stay after that assignment. System.Drawing.Color is a struct, so the copy is taken
            // now; later changes to the maximized background do not reach the expanded header.
            SidebarBoxExpandedHeaderStart = SidebarMaximizedBackgroundStart;
            // Same copy for the end stop. It yields (255, 244, 214) because of the assignment a
            // few statements earlier.
            SidebarBoxExpandedHeaderEnd = SidebarMaximizedBackgroundEnd;
            // The sidebar grid's first line uses main text and its second line and time use
            // secondary text, the same split the message list uses below.
            SidebarGridFirstLineColor = Color.FromArgb(23, 16, 0);
            SidebarGridSecondLineColor = Color.FromArgb(48, 37, 16);
            SidebarGridTimeColor = Color.FromArgb(48, 37, 16);

            // Popup forms get flat base-triple backgrounds (start equals end), a border in the
            // shared border triple and main-triple text.
            PopupFormBackgroundStart = Color.FromArgb(255, 244, 214);
            PopupFormBackgroundEnd = Color.FromArgb(255, 244, 214);
            PopupFormBorder = Color.FromArgb(89, 69, 45);
            PopupFormForeground = Color.FromArgb(23, 16, 0);

            // The active search box border uses the accent, the same as FocusedInputControlBorder
            // further down, so a focused search box matches other focused inputs.
            SearchBoxActiveBorderColor = Color.FromArgb(67, 35, 107);

            // The message list's first line gets the main text triple. The second line, third line
            // and time all get the secondary triple (48, 37, 16).
            MessagesMultilineFirstLineColor = Color.FromArgb(23, 16, 0);
            MessagesMultilineSecondLineColor = Color.FromArgb(48, 37, 16);
            MessagesMultilineThirdLineColor = Color.FromArgb(48, 37, 16);
            MessagesMultilineTimeColor = Color.FromArgb(48, 37, 16);

            // The unread marker is drawn in the accent triple.
            MessagesUnreadMarkerColor = Color.FromArgb(67, 35, 107);
            // Color.Transparent has an alpha of zero, so anything painted with it does not show.
            // Both the unread hover flag and the unread foreground below are set to it.
            MessagesHoverFlagUnreadColor = Color.Transparent;
            // Unread backgrounds equal the normal base background (255, 244, 214), so unread rows
            // get no separate fill from these values.
            MessagesUnreadBackgroundStart = Color.FromArgb(255, 244, 214);
            MessagesUnreadBackgroundEnd = Color.FromArgb(255, 244, 214);
            MessagesUnreadForeground = Color.Transparent;

            // A plain switch, set false alongside the transparent unread foreground and
            // base-colored unread background above.
            UseMessagesUnreadColorsByDefault = false;

            // The mail subject uses the main text triple, like the mail body foreground below.
            MailSubject = Color.FromArgb(23, 16, 0);

            // The message panel and mail body both use the base background, so the reading area
            // shows no seam between them.
            MessagePanelBackground = Color.FromArgb(255, 244, 214);
            MailBackground = Color.FromArgb(255, 244, 214);
            MailForeground = Color.FromArgb(23, 16, 0);
            // Links and visited links share the accent triple, so visited links are not told apart
            // by color in this theme.
            MailLink = Color.FromArgb(67, 35, 107);
            MailLinkVisited = Color.FromArgb(67, 35, 107);
            // The antiphishing bar uses the base background, like the information bars further
            // down.
            AntiphishingBarBackground = Color.FromArgb(255, 244, 214);
            // The type is written with its namespace prefix because the same name,
            // ContextualRepliesColors, also names that namespace and the property being set, and
            // the prefix keeps the type reference unambiguous.
            ContextualRepliesColors.ContextualRepliesColors contextualRepliesColors;
            // This. selects the property. The new object goes to both the property and the local,
            // and the block then fills it through the local.
            this.ContextualRepliesColors = contextualRepliesColors = new ContextualRepliesColors.ContextualRepliesColors();
            {
                // The button color set is not created here; it is read from the new
                // ContextualRepliesColors object. If that member were null, the first write below
                // would throw NullReferenceException.
                ContextualReplyButtonColors buttonStates = contextualRepliesColors.ButtonColors;
                // The normal state is also read from the existing set, and its three members are
                // written through the local.
                ContextualReplyButtonState normalState = buttonStates.Normal;
                {
                    // A normal reply button gets the base background, main text and shared border,
                    // the same combination used by text boxes and popups.
                    normalState.Background = Color.FromArgb(255, 244, 214);
                    normalState.Foreground = Color.FromArgb(23, 16, 0);
                    normalState.Border = Color.FromArgb(89, 69, 45);
                }
                // Hover receives exactly the normal values, so reply buttons show no hover change
                // in this theme.
                ContextualReplyButtonState hoverState = buttonStates.Hover;
                {
                    hoverState.Background = Color.FromArgb(255, 244, 214);
                    hoverState.Foreground = Color.FromArgb(23, 16, 0);
                    hoverState.Border = Color.FromArgb(89, 69, 45);
                }

                // DarkButtonColors receives the same triples as ButtonColors, so these reply
                // buttons look the same whichever of the two sets is drawn with.
                ContextualReplyButtonColors darkButtonStates = contextualRepliesColors.DarkButtonColors;
                ContextualReplyButtonState darkNormalState = darkButtonStates.Normal;
                {
                    darkNormalState.Background = Color.FromArgb(255, 244, 214);
                    darkNormalState.Foreground = Color.FromArgb(23, 16, 0);
                    darkNormalState.Border = Color.FromArgb(89, 69, 45);
                }
                // The dark hover state also repeats the normal values, matching the non-dark hover
                // state.
                ContextualReplyButtonState darkHoverState = darkButtonStates.Hover;
                {
                    darkHoverState.Background = Color.FromArgb(255, 244, 214);
                    darkHoverState.Foreground = Color.FromArgb(23, 16, 0);
                    darkHoverState.Border = Color.FromArgb(89, 69, 45);
                }

                // A switch for the whole contextual replies set, written after both button sets
                // are filled.
                contextualRepliesColors.RoundedCorners = true;
            }

            // The mail header uses the header triple (240, 227, 193), and its links use the accent
            // like MailLink.
            MailHeaderBackground = Color.FromArgb(240, 227, 193);
            MailHeaderLink = Color.FromArgb(67, 35, 107);
            // MailHeaderValueForeground: Not needed
            MailHeaderForeground = Color.FromArgb(23, 16, 0);

            // The conversation line in the mail header uses the shared border triple.
            MailHeaderConversationLine = Color.FromArgb(89, 69, 45);
            MailHeaderConversationCountForeground = Color.FromArgb(48, 37, 16);
            // The count badge sits on (240, 227, 193) and moves to (228, 211, 171) on hover, the
            // same pair the grid headers use. Its foreground stays (48, 37, 16) in both cases.
            MailHeaderConversationCountBackground = Color.FromArgb(240, 227, 193);
            MailHeaderConversationCountForegroundHover = Color.FromArgb(48, 37, 16);
            MailHeaderConversationCountBackgroundHover = Color.FromArgb(228, 211, 171);

            // The form header is transparent both active and inactive, and both foregrounds use
            // main text. The active and inactive form headers therefore look the same in this
            // theme.
            FormHeader = Color.Transparent;
            FormHeaderActive = Color.Transparent;
            FormHeaderForeground = Color.FromArgb(23, 16, 0);
            FormHeaderActiveForeground = Color.FromArgb(23, 16, 0);
            // The form background and foreground are the base and main text triples.
            FormBackground = Color.FromArgb(255, 244, 214);
            FormForeground = Color.FromArgb(23, 16, 0);

            // This local is reused for nothing else; it only fills the caption button set assigned
            // in the next statement.
            CustomButtonColors colors;
            // A new CustomButtonColors goes to FormCaptionButtonColors and to the local in one
            // chained assignment.
            FormCaptionButtonColors = colors = new CustomButtonColors();
            {
                // The split line follows the button's state and differs from that state's back
                // color. It uses the border triple at rest and when disabled, white (255, 255,
                // 255) on hover and when checked, and the accent when pressed.
                colors.ButtonDropDownSplitLineColor = Color.FromArgb(89, 69, 45);
                colors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
                colors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(67, 35, 107);

                colors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
                colors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(89, 69, 45);

                // The dropdown arrow is inverted exactly in the checked and hover states. Those
                // are the two states whose text color below is white on a dark back color.
                colors.ButtonInvertDropDownArrow = false;
                colors.ButtonCheckedInvertDropDownArrow = true;
                colors.ButtonPressedInvertDropDownArrow = false;
                colors.ButtonHoverInvertDropDownArrow = true;
                colors.ButtonDisabledInvertDropDownArrow = false;

                //
                // Button normal:
                //
                colors.ButtonBackColor = Color.FromArgb(240, 227, 193);
                // The resting state pairs back (240, 227, 193) with main text (23, 16, 0), the
                // same as disabled buttons except for the text color.
                colors.ButtonTextColor = Color.FromArgb(23, 16, 0);

                // Hover:
                colors.ButtonHoverBackColor = Color.FromArgb(86, 57, 122);
                // Hover switches to back (86, 57, 122) with white text. In this constructor (86,
                // 57, 122) appears only in hover entries: hover back colors and the highlighted
                // buttons' hover border.
                colors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);

                // The border is the shared triple at rest and when disabled, and the accent when
                // hovered, pressed or checked.
                colors.ButtonBorderColor = Color.FromArgb(89, 69, 45);
                colors.ButtonBorderHoverColor = Color.FromArgb(67, 35, 107);
                colors.ButtonBorderPressedColor = Color.FromArgb(67, 35, 107);
                colors.ButtonBorderCheckedColor = Color.FromArgb(67, 35, 107);
                colors.ButtonBorderDisabledColor = Color.FromArgb(89, 69, 45);

                // Pressed and etc.:
                colors.ButtonCheckedBackColor = Color.FromArgb(67, 35, 107);
                // Checked pairs the accent back (67, 35, 107) with white text, the strongest
                // contrast in the button set.
                colors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
                // Pressed differs from checked. Pressed uses the light selection triple (217, 194,
                // 152) with dark text, while checked uses the accent with white text.
                colors.ButtonPressedBackColor = Color.FromArgb(217, 194, 152);
                colors.ButtonPressedTextColor = Color.FromArgb(23, 16, 0);
                // A disabled button keeps the resting back color. Only its text, (101, 84, 59),
                // marks it. That triple is reused for disabled labels, text boxes, menu items,
                // checkmarks and unselectable tree nodes.
                colors.ButtonDisabledBackColor = Color.FromArgb(240, 227, 193);
                colors.ButtonDisabledTextColor = Color.FromArgb(101, 84, 59);

                // The image invert flags match the dropdown arrow flags: true for checked and
                // hover, false for normal, pressed and disabled.
                colors.ButtonInvertImage = false;
                colors.ButtonCheckedInvertImage = true;
                colors.ButtonPressedInvertImage = false;
                colors.ButtonHoverInvertImage = true;
                colors.ButtonDisabledInvertImage = false;
            }

            // These three are separate properties from FormCaptionButtonColors. Pressed and
            // checked use (228, 211, 171), while Over uses (255, 244, 214), which equals
            // FormBackground, so a hovered caption button is indistinguishable from the form
            // background.
            FormCaptionButtonBackgroundPressed = Color.FromArgb(228, 211, 171);
            FormCaptionButtonBackgroundOver = Color.FromArgb(255, 244, 214);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(228, 211, 171);
            // The send and read mail forms and both main form gradient stops all use the base
            // background, so those forms share one flat background.
            SendMailFormBackground = Color.FromArgb(255, 244, 214);
            ReadMailFormBackground = Color.FromArgb(255, 244, 214);
            MainFormBackgroundStart = Color.FromArgb(255, 244, 214);
            MainFormBackgroundEnd = Color.FromArgb(255, 244, 214);
            // The main form header is opaque (240, 227, 193) while its active variant is
            // transparent, unlike FormHeader, where both are transparent.
            MainFormHeader = Color.FromArgb(240, 227, 193);
            MainFormHeaderActive = Color.Transparent;
            // The plain border line uses the border triple, and the active border line uses the
            // accent.
            BorderLine = Color.FromArgb(89, 69, 45);
            BorderLineActive = Color.FromArgb(67, 35, 107);
            // DarkLine and LightLine hold the same triple, so any element drawn with one or the
            // other looks the same here.
            DarkLine = Color.FromArgb(89, 69, 45);
            LightLine = Color.FromArgb(89, 69, 45);
            // Both information bar pairs, general and main form, are base background with main
            // text.
            InformationBarBackground = Color.FromArgb(255, 244, 214);
            InformationBarForeground = Color.FromArgb(23, 16, 0);
            MainFormInformationBarBackground = Color.FromArgb(255, 244, 214);
            MainFormInformationBarForeground = Color.FromArgb(23, 16, 0);
            // Placeholder text uses the secondary triple, dimmer than typed text, which is (23,
            // 16, 0).
            PlaceholderText = Color.FromArgb(48, 37, 16);
            // The general link color matches MailLink and MailHeaderLink, all the accent triple.
            Link = Color.FromArgb(67, 35, 107);
            // Focused input and focused control borders take the accent, and unfocused inputs take
            // the border triple, so focus shows as a border color change.
            FocusedInputControlBorder = Color.FromArgb(67, 35, 107);
            FocusedControlBorder = Color.FromArgb(67, 35, 107);
            UnfocusedInputControlBorder = Color.FromArgb(89, 69, 45);

            // Zero, like SidebarBoxHeaderFontSizeFactor above.
            ItemHeaderFontSizeFactor = 0;

            // Labels use the secondary triple, and disabled labels the disabled triple (101, 84,
            // 59).
            Label = Color.FromArgb(48, 37, 16);
            LabelDisabled = Color.FromArgb(101, 84, 59);

            // An enabled text box is base background with main text.
            TextBoxBackground = Color.FromArgb(255, 244, 214);
            TextBoxForeground = Color.FromArgb(23, 16, 0);
            // Disabled and read-only boxes share the background (240, 227, 193). Only their text
            // tells them apart: (101, 84, 59) for disabled against (23, 16, 0) for read-only.
            TextBoxDisabledBackground = Color.FromArgb(240, 227, 193);
            TextBoxDisabledForeground = Color.FromArgb(101, 84, 59);
            TextBoxReadOnlyBackground = Color.FromArgb(240, 227, 193);
            TextBoxReadOnlyForeground = Color.FromArgb(23, 16, 0);

            // Contact entries in a text box use the base background and main text.
            TextBoxContactForeground = Color.FromArgb(23, 16, 0);
            TextBoxContactBackground = Color.FromArgb(255, 244, 214);
            // The contact border uses the main text triple (23, 16, 0) rather than the border
            // triple, one of the few borders here that does.
            TextBoxContactBorder = Color.FromArgb(23, 16, 0);
            TextBoxSelectedContactForeground = Color.FromArgb(23, 16, 0);
            // A selected contact moves to the selection triple and keeps the same text and border
            // colors.
            TextBoxSelectedContactBackground = Color.FromArgb(217, 194, 152);
            TextBoxSelectedContactBorder = Color.FromArgb(23, 16, 0);
            // The text selection highlight is the selection triple with main text, matching
            // selected rows and menu items.
            TextBoxHighlight = Color.FromArgb(217, 194, 152);
            TextBoxHighlightText = Color.FromArgb(23, 16, 0);

            // The local fills the radio button colors through the state objects that
            // CustomRadioButtonColors exposes.
            CustomRadioButtonColors radioButtonColors;
            // A new CustomRadioButtonColors goes to RadioButtonColors and the local together.
            RadioButtonColors = radioButtonColors = new CustomRadioButtonColors();
            {
                // The state objects come from the new CustomRadioButtonColors. Each is cast to
                // CustomRadioButtonStateColors to reach its setters, and the cast throws
                // InvalidCastException if the stored object is of another type.
                CustomRadioButtonStateColors radioCheckedColors = (CustomRadioButtonStateColors)radioButtonColors.CheckedColors;
                {
                    // The checked state keeps the resting background and border, so the accent
                    // InnerBorder is what marks it as checked.
                    radioCheckedColors.Background = Color.FromArgb(240, 227, 193);
                    radioCheckedColors.Border = Color.FromArgb(89, 69, 45);
                    // BorderShadow is Color.Transparent in all six radio states, so no state shows
                    // a shadow color.
                    radioCheckedColors.BorderShadow = Color.Transparent;
                    radioCheckedColors.InnerBorder = Color.FromArgb(67, 35, 107);
                }
                // The same cast pattern applies to CheckedHoverColors.
                CustomRadioButtonStateColors radioCheckedHoverColors = (CustomRadioButtonStateColors)radioButtonColors.CheckedHoverColors;
                {
                    // (223, 208, 184) appears only in hover states, for radio buttons and
                    // checkboxes. Hover also moves the border from the border triple to the
                    // accent.
                    radioCheckedHoverColors.Background = Color.FromArgb(223, 208, 184);
                    radioCheckedHoverColors.Border = Color.FromArgb(67, 35, 107);
                    radioCheckedHoverColors.BorderShadow = Color.Transparent;
                    radioCheckedHoverColors.InnerBorder = Color.FromArgb(67, 35, 107);
                }

                // The unchecked state has the same background and border as checked, and its
                // InnerBorder is transparent, so the inner mark is the only difference between the
                // two.
                CustomRadioButtonStateColors radioUncheckedColors = (CustomRadioButtonStateColors)radioButtonColors.UncheckedColors;
                {
                    radioUncheckedColors.Background = Color.FromArgb(240, 227, 193);
                    radioUncheckedColors.Border = Color.FromArgb(89, 69, 45);
                    radioUncheckedColors.BorderShadow = Color.Transparent;
                    radioUncheckedColors.InnerBorder = Color.Transparent;
                }
                // Unchecked hover gets the hover background and accent border but keeps a
                // transparent InnerBorder.
                CustomRadioButtonStateColors radioUncheckedHoverColors = (CustomRadioButtonStateColors)radioButtonColors.UncheckedHoverColors;
                {
                    radioUncheckedHoverColors.Background = Color.FromArgb(223, 208, 184);
                    radioUncheckedHoverColors.Border = Color.FromArgb(67, 35, 107);
                    radioUncheckedHoverColors.BorderShadow = Color.Transparent;
                    radioUncheckedHoverColors.InnerBorder = Color.Transparent;
                }

                // Disabled checked keeps the inner mark but draws it in the disabled triple (101,
                // 84, 59), the same value used for disabled checkmarks below.
                CustomRadioButtonStateColors radioDisabledCheckedColors = (CustomRadioButtonStateColors)radioButtonColors.DisabledCheckedColors;
                {
                    radioDisabledCheckedColors.Background = Color.FromArgb(240, 227, 193);
                    radioDisabledCheckedColors.Border = Color.FromArgb(89, 69, 45);
                    radioDisabledCheckedColors.BorderShadow = Color.Transparent;
                    radioDisabledCheckedColors.InnerBorder = Color.FromArgb(101, 84, 59);
                }

                // Disabled unchecked equals plain unchecked. Neither has an inner mark, and no
                // disabled cue is set in this state.
                CustomRadioButtonStateColors radioDisabledUncheckedColors = (CustomRadioButtonStateColors)radioButtonColors.DisabledUncheckedColors;
                {
                    radioDisabledUncheckedColors.Background = Color.FromArgb(240, 227, 193);
                    radioDisabledUncheckedColors.Border = Color.FromArgb(89, 69, 45);
                    radioDisabledUncheckedColors.BorderShadow = Color.Transparent;
                    radioDisabledUncheckedColors.InnerBorder = Color.Transparent;
                }
            }

            // The local is declared outside the block that fills it because the toggle colors
            // further down read this same object after the block ends.
            CustomCheckBoxColors checkBoxColors;
            // A new CustomCheckBoxColors goes to CheckBoxColors and to the local.
            CheckBoxColors = checkBoxColors = new CustomCheckBoxColors();
            {
                //
                // Checked:
                //

                //
                // Checked normal:
                //
                CustomCheckBoxStateColors checkedColors;
                (checkedColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedColors).Background = Color.FromArgb(240, 227, 193);
                // The previous statement casts the state object, stores it in the local and sets
                // its Background in one expression. The remaining members are set through that
                // local. The cast throws InvalidCastException if the object is not
                // CustomCheckBoxStateColors.
                checkedColors.Border = Color.FromArgb(89, 69, 45);
                // The accent checkmark is what separates checked from unchecked, since both have
                // the same background and border.
                checkedColors.Checkmark = Color.FromArgb(67, 35, 107);

                //
                // Checked pressed:
                //

                CustomCheckBoxStateColors checkedPressedColors;
                (checkedPressedColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedPressedColors).Background = Color.FromArgb(240, 227, 193);
                // Checked pressed repeats checked normal exactly, so pressing a checked box gives
                // no visual change in this theme.
                checkedPressedColors.Border = Color.FromArgb(89, 69, 45);
                checkedPressedColors.Checkmark = Color.FromArgb(67, 35, 107);

                //
                // Checked hover:
                //
                CustomCheckBoxStateColors checkedHoverColors;
                (checkedHoverColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedHoverColors).Background = Color.FromArgb(223, 208, 184);
                // Checked hover takes the hover background (223, 208, 184) and accent border, the
                // same change radio buttons get on hover.
                checkedHoverColors.Border = Color.FromArgb(67, 35, 107);
                checkedHoverColors.Checkmark = Color.FromArgb(67, 35, 107);

                // Checked disabled:
                CustomCheckBoxStateColors checkedDisabledColors;
                (checkedDisabledColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledColors).Background = Color.FromArgb(240, 227, 193);
                checkedDisabledColors.Border = Color.FromArgb(89, 69, 45);
                // The disabled checkmark uses the disabled triple, and the background and border
                // stay at their resting values.
                checkedDisabledColors.Checkmark = Color.FromArgb(101, 84, 59);

                //
                // Unchecked:
                //

                // Unchecked normal:
                CustomCheckBoxStateColors unCheckedColors;
                (unCheckedColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedColors).Background = Color.FromArgb(240, 227, 193);
                // In every unchecked state the Checkmark is Color.Transparent, so no mark is drawn
                // in the unchecked colors.
                unCheckedColors.Border = Color.FromArgb(89, 69, 45);
                unCheckedColors.Checkmark = Color.Transparent;

                // Unchecked pressed:
                CustomCheckBoxStateColors unCheckedPressedColors;
                (unCheckedPressedColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedColors).Background = Color.FromArgb(240, 227, 193);
                // Unchecked pressed again equals unchecked normal.
                unCheckedPressedColors.Border = Color.FromArgb(89, 69, 45);
                unCheckedPressedColors.Checkmark = Color.Transparent;

                // Unchecked hover:
                CustomCheckBoxStateColors unCheckedHoverColors;
                (unCheckedHoverColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverColors).Background = Color.FromArgb(223, 208, 184);
                // Unchecked hover shows only the hover background and accent border.
                unCheckedHoverColors.Border = Color.FromArgb(67, 35, 107);
                unCheckedHoverColors.Checkmark = Color.Transparent;

                // Unchecked disabled:
                CustomCheckBoxStateColors unCheckedDisabledColors;
                (unCheckedDisabledColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledColors).Background = Color.FromArgb(240, 227, 193);
                unCheckedDisabledColors.Border = Color.FromArgb(89, 69, 45);
                // Disabled unchecked matches unchecked normal, as with the radio buttons.
                unCheckedDisabledColors.Checkmark = Color.Transparent;

                //
                // Indeterminate (3-state)
                //

                // Indeterminate normal:
                CustomCheckBoxStateColors indeterminateColors;
                (indeterminateColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateColors).Background = Color.FromArgb(240, 227, 193);
                // The indeterminate states copy the matching checked states value for value.
                // Whatever separates an indeterminate box from a checked one is not set by these
                // colors.
                indeterminateColors.Border = Color.FromArgb(89, 69, 45);
                indeterminateColors.Checkmark = Color.FromArgb(67, 35, 107);

                // Indeterminate pressed:
                CustomCheckBoxStateColors indeterminatePressedColors;
                (indeterminatePressedColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedColors).Background = Color.FromArgb(240, 227, 193);
                // Indeterminate pressed equals indeterminate normal, as checked pressed equals
                // checked normal.
                indeterminatePressedColors.Border = Color.FromArgb(89, 69, 45);
                indeterminatePressedColors.Checkmark = Color.FromArgb(67, 35, 107);

                // Indeterminate hover:
                CustomCheckBoxStateColors indeterminateHoverColors;
                (indeterminateHoverColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverColors).Background = Color.FromArgb(223, 208, 184);
                // Indeterminate hover takes the same hover background and accent border as the
                // other hover states.
                indeterminateHoverColors.Border = Color.FromArgb(67, 35, 107);
                indeterminateHoverColors.Checkmark = Color.FromArgb(67, 35, 107);

                // Indeterminate disabled:
                CustomCheckBoxStateColors indeterminateDisabledColors;
                (indeterminateDisabledColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledColors).Background = Color.FromArgb(240, 227, 193);
                indeterminateDisabledColors.Border = Color.FromArgb(89, 69, 45);
                // Indeterminate disabled draws its mark in the disabled triple, like checked
                // disabled.
                indeterminateDisabledColors.Checkmark = Color.FromArgb(101, 84, 59);

                //
                // Indeterminate overrides
                //

                //
                // Checked override:
                //

                //
                // Checked override normal:
                //
                CustomCheckBoxStateColors checkedOverrideColors;
                (checkedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedOverrideColors).Background = Color.FromArgb(240, 227, 193);
                // Each override state below gets the same values as its non-override counterpart
                // above. A change made to only one member of a pair makes the two differ.
                checkedOverrideColors.Border = Color.FromArgb(89, 69, 45);
                checkedOverrideColors.Checkmark = Color.FromArgb(67, 35, 107);

                //
                // Checked override pressed:
                //
                CustomCheckBoxStateColors checkedPressedOverrideColors;
                (checkedPressedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedPressedOverrideColors).Background = Color.FromArgb(240, 227, 193);
                checkedPressedOverrideColors.Border = Color.FromArgb(89, 69, 45);
                // Checked override pressed matches checked pressed.
                checkedPressedOverrideColors.Checkmark = Color.FromArgb(67, 35, 107);

                //
                // Checked override hover:
                //
                CustomCheckBoxStateColors checkedHoverOverrideColors;
                (checkedHoverOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedHoverOverrideColors).Background = Color.FromArgb(223, 208, 184);
                checkedHoverOverrideColors.Border = Color.FromArgb(67, 35, 107);
                // Checked override hover matches checked hover.
                checkedHoverOverrideColors.Checkmark = Color.FromArgb(67, 35, 107);

                // Checked override disabled:
                CustomCheckBoxStateColors checkedDisabledOverrideColors;
                (checkedDisabledOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledOverrideColors).Background = Color.FromArgb(240, 227, 193);
                checkedDisabledOverrideColors.Border = Color.FromArgb(89, 69, 45);
                // Checked override disabled matches checked disabled, including the disabled
                // checkmark.
                checkedDisabledOverrideColors.Checkmark = Color.FromArgb(101, 84, 59);

                //
                // Unchecked override:
                //

                // Unchecked override normal:
                CustomCheckBoxStateColors unCheckedOverrideColors;
                (unCheckedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedOverrideColors).Background = Color.FromArgb(240, 227, 193);
                unCheckedOverrideColors.Border = Color.FromArgb(89, 69, 45);
                // The unchecked overrides keep a transparent checkmark, like the plain unchecked
                // states.
                unCheckedOverrideColors.Checkmark = Color.Transparent;

                // Unchecked override pressed:
                CustomCheckBoxStateColors unCheckedPressedOverrideColors;
                (unCheckedPressedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedOverrideColors).Background = Color.FromArgb(240, 227, 193);
                unCheckedPressedOverrideColors.Border = Color.FromArgb(89, 69, 45);
                unCheckedPressedOverrideColors.Checkmark = Color.Transparent;

                // Unchecked override hover:
                CustomCheckBoxStateColors unCheckedHoverOverrideColors;
                (unCheckedHoverOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverOverrideColors).Background = Color.FromArgb(223, 208, 184);
                unCheckedHoverOverrideColors.Border = Color.FromArgb(67, 35, 107);
                // Unchecked override hover matches unchecked hover.
                unCheckedHoverOverrideColors.Checkmark = Color.Transparent;

                // Unchecked override disabled:
                CustomCheckBoxStateColors unCheckedDisabledOverrideColors;
                (unCheckedDisabledOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledOverrideColors).Background = Color.FromArgb(240, 227, 193);
                unCheckedDisabledOverrideColors.Border = Color.FromArgb(89, 69, 45);
                unCheckedDisabledOverrideColors.Checkmark = Color.Transparent;

                //
                // Indeterminate (3-state)
                //

                // Indeterminate override normal:
                CustomCheckBoxStateColors indeterminateOverrideColors;
                (indeterminateOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateOverrideColors).Background = Color.FromArgb(240, 227, 193);
                indeterminateOverrideColors.Border = Color.FromArgb(89, 69, 45);
                // The indeterminate overrides carry the accent mark, as the plain indeterminate
                // states do.
                indeterminateOverrideColors.Checkmark = Color.FromArgb(67, 35, 107);

                // Indeterminate override pressed:
                CustomCheckBoxStateColors indeterminatePressedOverrideColors;
                (indeterminatePressedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedOverrideColors).Background = Color.FromArgb(240, 227, 193);
                indeterminatePressedOverrideColors.Border = Color.FromArgb(89, 69, 45);
                indeterminatePressedOverrideColors.Checkmark = Color.FromArgb(67, 35, 107);

                // Indeterminate override hover:
                CustomCheckBoxStateColors indeterminateHoverOverrideColors;
                (indeterminateHoverOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverOverrideColors).Background = Color.FromArgb(223, 208, 184);
                indeterminateHoverOverrideColors.Border = Color.FromArgb(67, 35, 107);
                // Indeterminate override hover matches indeterminate hover.
                indeterminateHoverOverrideColors.Checkmark = Color.FromArgb(67, 35, 107);

                //
                // Indeterminate override disabled:
                //
                CustomCheckBoxStateColors indeterminateDisabledOverrideColors;
                (indeterminateDisabledOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledOverrideColors).Background = Color.FromArgb(240, 227, 193);
                indeterminateDisabledOverrideColors.Border = Color.FromArgb(89, 69, 45);
                // The last checkbox entry. Every state and override is now set before the toggle
                // colors read the object.
                indeterminateDisabledOverrideColors.Checkmark = Color.FromArgb(101, 84, 59);
            }

            // The toggle colors are not filled with their own values; they are taken from the
            // checkbox set.
            CustomToggleColors toggleColors;
            // A new CustomToggleColors goes to ToggleColors and to the local.
            ToggleColors = toggleColors = new CustomToggleColors();
            {
                // This runs only after every checkbox state above is written, so whatever it reads
                // from checkBoxColors is final. Moving it above the checkbox block would have it
                // read unfilled states.
                toggleColors.ReadFromCheckBoxColors(checkBoxColors);
            }

            // Two display switches set true. They carry no colors.
            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;

            // Group and wizard headers use the header triple with main text.
            GroupHeaderBackground = Color.FromArgb(240, 227, 193);
            GroupHeaderForeground = Color.FromArgb(23, 16, 0);
            WizardHeaderBackground = Color.FromArgb(240, 227, 193);
            WizardHeaderForeground = Color.FromArgb(23, 16, 0);

            // The local is named ReadOnlyTreeViewColors, but the object it fills is stored in
            // TreeViewColors.
            CustomTreeViewColors ReadOnlyTreeViewColors;
            // A new CustomTreeViewColors goes to TreeViewColors and the local.
            TreeViewColors = ReadOnlyTreeViewColors = new CustomTreeViewColors();
            {
                // First-level and other nodes share the main text triple, so depth is not marked
                // by text color.
                ReadOnlyTreeViewColors.FirstLevelForeground = Color.FromArgb(23, 16, 0);
                ReadOnlyTreeViewColors.Foreground = Color.FromArgb(23, 16, 0);
                ReadOnlyTreeViewColors.Background = Color.FromArgb(255, 244, 214);
                ReadOnlyTreeViewColors.SelectedInactiveItemForeground = Color.FromArgb(23, 16, 0);
                ReadOnlyTreeViewColors.SelectedItemForeground = Color.FromArgb(23, 16, 0);

                // Selected nodes use the selection triple with an accent border.
                ReadOnlyTreeViewColors.SelectedItemBackgroundStart = Color.FromArgb(217, 194, 152);
                ReadOnlyTreeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(217, 194, 152);
                ReadOnlyTreeViewColors.SelectedItemBorder = Color.FromArgb(67, 35, 107);

                // The inactive selection gets the same background and border as the active one, so
                // a tree that loses focus keeps its selection look.
                ReadOnlyTreeViewColors.SelectedInactiveItemBackgroundStart = Color.FromArgb(217, 194, 152);
                ReadOnlyTreeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(217, 194, 152);
                ReadOnlyTreeViewColors.SelectedInactiveItemBorder = Color.FromArgb(67, 35, 107);
                // Rounded selection corners are on here as in the grids.
                ReadOnlyTreeViewColors.UseRoundedCornersForSelection = true;
                ReadOnlyTreeViewColors.NodeShowMoreForeground = Color.FromArgb(23, 16, 0);
                // Unselectable nodes use the disabled triple, setting them apart from the main
                // text of selectable nodes.
                ReadOnlyTreeViewColors.UnselectableNodeForeground = Color.FromArgb(101, 84, 59);
                // Node images use the accent in all three cases (plain, selected and inactive
                // selected), so selecting a node does not recolor its image.
                ReadOnlyTreeViewColors.ItemImageColor = Color.FromArgb(67, 35, 107);
                ReadOnlyTreeViewColors.SelectedItemImageColor = Color.FromArgb(67, 35, 107);
                ReadOnlyTreeViewColors.SelectedInactiveItemImageColor = Color.FromArgb(67, 35, 107);
            }

            // MainFormTreeViewColors gets a separate object with the same values as
            // TreeViewColors.
            CustomTreeViewColors mainFormTreeViewColors;
            // A new instance, so changes to one tree block leave the other unchanged.
            MainFormTreeViewColors = mainFormTreeViewColors = new CustomTreeViewColors();
            {
                mainFormTreeViewColors.FirstLevelForeground = Color.FromArgb(23, 16, 0);
                mainFormTreeViewColors.Foreground = Color.FromArgb(23, 16, 0);
                mainFormTreeViewColors.Background = Color.FromArgb(255, 244, 214);
                mainFormTreeViewColors.SelectedInactiveItemForeground = Color.FromArgb(23, 16, 0);
                mainFormTreeViewColors.SelectedItemForeground = Color.FromArgb(23, 16, 0);

                // The selected node colors repeat those of the first tree block.
                mainFormTreeViewColors.SelectedItemBackgroundStart = Color.FromArgb(217, 194, 152);
                mainFormTreeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(217, 194, 152);
                mainFormTreeViewColors.SelectedItemBorder = Color.FromArgb(67, 35, 107);

                mainFormTreeViewColors.SelectedInactiveItemBackgroundStart = Color.FromArgb(217, 194, 152);
                mainFormTreeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(217, 194, 152);
                mainFormTreeViewColors.SelectedInactiveItemBorder = Color.FromArgb(67, 35, 107);
                mainFormTreeViewColors.UseRoundedCornersForSelection = true;
                mainFormTreeViewColors.NodeShowMoreForeground = Color.FromArgb(23, 16, 0);
                mainFormTreeViewColors.UnselectableNodeForeground = Color.FromArgb(101, 84, 59);
                mainFormTreeViewColors.ItemImageColor = Color.FromArgb(67, 35, 107);
                mainFormTreeViewColors.SelectedItemImageColor = Color.FromArgb(67, 35, 107);
                mainFormTreeViewColors.SelectedInactiveItemImageColor = Color.FromArgb(67, 35, 107);
            }

            // A numeric radius of 100, the same value as MessageDetailAttachmentCornerRadius,
            // CategoryCornerRadius and the dot corner radii below.
            AttachmentCornerRadius = 100;
            // Attachments sit on the base background with a border-triple edge. Selection changes
            // the edge to the accent and the fill to the selection triple.
            AttachmentBackground = Color.FromArgb(255, 244, 214);
            AttachmentBorder = Color.FromArgb(89, 69, 45);
            AttachmentSelectedBorder = Color.FromArgb(67, 35, 107);
            AttachmentSelectedBackground = Color.FromArgb(217, 194, 152);
            AttachmentsInactiveArrows = Color.FromArgb(67, 35, 107);
            // Attachment text stays main text when selected.
            AttachmentText = Color.FromArgb(23, 16, 0);
            AttachmentSelectedText = Color.FromArgb(23, 16, 0);

            // The message detail attachments copy the attachment values above, including the
            // radius of 100.
            MessageDetailAttachmentCornerRadius = 100;
            MessageDetailAttachmentBorder = Color.FromArgb(89, 69, 45);
            MessageDetailAttachmentSelectedBorder = Color.FromArgb(67, 35, 107);
            MessageDetailAttachmentSelectedBackground = Color.FromArgb(217, 194, 152);
            MessageDetailAttachmentText = Color.FromArgb(23, 16, 0);
            MessageDetailAttachmentSelectedText = Color.FromArgb(23, 16, 0);
            MessageDetailAttachmentBackground = Color.FromArgb(255, 244, 214);

            // Same radius value as the attachments.
            CategoryCornerRadius = 100;

            // The notification header icon keeps the accent on hover, so it shows no color change.
            NotificationWindowHeaderIconColor = Color.FromArgb(67, 35, 107);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(67, 35, 107);
            // Notification text is main text, with the secondary triple for gray text.
            NotificationWindowHeaderForeground = Color.FromArgb(23, 16, 0);
            NotificationWindowForeground = Color.FromArgb(23, 16, 0);
            NotificationWindowGrayText = Color.FromArgb(48, 37, 16);
            // Both background stops use the base triple and both header stops the header triple,
            // so the notification window draws flat fills.
            NotificationWindowBackgroundStart = Color.FromArgb(255, 244, 214);
            NotificationWindowBackgroundEnd = Color.FromArgb(255, 244, 214);
            NotificationWindowHeaderStart = Color.FromArgb(240, 227, 193);
            NotificationWindowHeaderEnd = Color.FromArgb(240, 227, 193);
            NotificationWindowHeaderBorder = Color.FromArgb(89, 69, 45);
            NotificationWindowBorder = Color.FromArgb(89, 69, 45);
            // An angle of zero. With both stops equal, the angle has no visible effect on the
            // fill.
            NotificationWindowBackgroundGradientAngle = 0;
            // A switch set true, like the other rounded-corner switches in this theme.
            NotificationWindowUseRoundedCorners = true;

            // Both count backgrounds are transparent, so the outline and foreground set below form
            // the whole badge.
            UnreadCountBackground = Color.Transparent;
            UnreadCountWarningBackground = Color.Transparent;
            // The plain unread count uses the accent.
            UnreadCountForeground = Color.FromArgb(67, 35, 107);
            // (128, 13, 0) is the warning triple. Warning counts, account warnings, recent counts
            // and dots, and the summary error color use it, and nothing else does.
            UnreadCountWarningForeground = Color.FromArgb(128, 13, 0);
            UnreadCountOutline = Color.FromArgb(89, 69, 45);
            UnreadCountWarningOutline = Color.FromArgb(89, 69, 45);
            // The account warning keeps the same color on hover.
            AccountWarning = Color.FromArgb(128, 13, 0);
            AccountWarningHover = Color.FromArgb(128, 13, 0);
            // The recent count has the warning foreground, a transparent background and a
            // border-triple outline, like the warning unread count.
            RecentCountForeground = Color.FromArgb(128, 13, 0);
            RecentCountBackground = Color.Transparent;
            RecentCountOutline = Color.FromArgb(89, 69, 45);
            // The recent dot is filled with the warning triple and outlined with the border
            // triple.
            RecentDotBackground = Color.FromArgb(128, 13, 0);
            RecentDotOutline = Color.FromArgb(89, 69, 45);
            // Same radius of 100 as the attachments and categories.
            RecentDotCornerRadius = 100;

            // On category tabs, the recent badge uses the warning triple and the unread badge the
            // accent. Both sit on the base background with a border-triple outline.
            CategoryTabRecentCountBadgeForeground = Color.FromArgb(128, 13, 0);
            CategoryTabUnreadCountBadgeForeground = Color.FromArgb(67, 35, 107);
            CategoryTabRecentCountBadgeBackground = Color.FromArgb(255, 244, 214);
            CategoryTabUnreadCountBadgeBackground = Color.FromArgb(255, 244, 214);
            CategoryTabRecentCountBadgeOutline = Color.FromArgb(89, 69, 45);
            CategoryTabUnreadCountBadgeOutline = Color.FromArgb(89, 69, 45);
            // A radius of 4 for both tab badges, far smaller than the 100 given to the dots.
            CategoryTabRecentCountBadgeCornerRadius = 4;
            CategoryTabUnreadCountBadgeCornerRadius = 4;
            // Both badges get 50 for their vertical offset, and the font size value below is 100.
            // The same numbers are repeated for the tab dots further down.
            CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabCountBadgeFontSizePercentage = 100;

            // Tab dots follow the badge colors: warning for recent, accent for unread.
            CategoryTabRecentDotBackground = Color.FromArgb(128, 13, 0);
            CategoryTabUnreadDotBackground = Color.FromArgb(67, 35, 107);
            CategoryTabRecentDotOutline = Color.FromArgb(89, 69, 45);
            CategoryTabUnreadDotOutline = Color.FromArgb(89, 69, 45);
            // Dot radius 100 and diameter 5 set the tab dot shape. The two dots share every size
            // value.
            CategoryTabRecentDotCornerRadius = 100;
            CategoryTabUnreadDotCornerRadius = 100;
            CategoryTabDotDiameter = 5;
            CategoryTabRecentDotVerticalOffsetPercentage = 50;
            CategoryTabUnreadDotVerticalOffsetPercentage = 50;

            // Widget header and body use the header triple for all four stops.
            WidgetHeaderStart = Color.FromArgb(240, 227, 193);
            WidgetHeaderEnd = Color.FromArgb(240, 227, 193);
            // The dark and light widget header font colors are the same main text triple, so
            // either choice shows the same text color.
            WidgetHeaderFontColorDark = Color.FromArgb(23, 16, 0);
            WidgetHeaderFontColorLight = Color.FromArgb(23, 16, 0);
            WidgetBackgroundStart = Color.FromArgb(240, 227, 193);
            WidgetBackgroundEnd = Color.FromArgb(240, 227, 193);
            // The widget border uses the shared border triple.
            WidgetBorder = Color.FromArgb(89, 69, 45);

            // The local holds the calendar set while the block fills it.
            CustomCalendarColors calendarColors;
            // A new CustomCalendarColors goes to CalendarColors and the local.
            CalendarColors = calendarColors = new CustomCalendarColors();
            {
                // The all-day area, hours column, navigation, subheader and main background all
                // use the base triple.
                calendarColors.AllDayBackground = Color.FromArgb(255, 244, 214);
                calendarColors.HeaderBackgroundStart = Color.FromArgb(240, 227, 193);
                calendarColors.HeaderBackgroundEnd = Color.FromArgb(240, 227, 193);
                // Today's header uses the selection triple, the same as a selected day below.
                calendarColors.TodayHeaderBackgroundStart = Color.FromArgb(217, 194, 152);
                calendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(217, 194, 152);
                calendarColors.HoursBackground = Color.FromArgb(255, 244, 214);
                calendarColors.MainNavigationBackground = Color.FromArgb(255, 244, 214);
                calendarColors.MainNavigationForeground = Color.FromArgb(23, 16, 0);
                calendarColors.HeaderFontColor = Color.FromArgb(23, 16, 0);
                calendarColors.TodayHeaderFontColor = Color.FromArgb(23, 16, 0);
                calendarColors.SubheaderBackground = Color.FromArgb(255, 244, 214);
                calendarColors.Background = Color.FromArgb(255, 244, 214);
                // Working and non-working hours share the base background, so the calendar does
                // not shade non-working time.
                calendarColors.WorkingHoursBackground = Color.FromArgb(255, 244, 214);
                calendarColors.NonWorkingHoursBackground = Color.FromArgb(255, 244, 214);
                calendarColors.AllDayFontColor = Color.FromArgb(23, 16, 0);
                calendarColors.HoursFontColor = Color.FromArgb(23, 16, 0);
                calendarColors.SelectedDayBackground = Color.FromArgb(217, 194, 152);
                // All four grid line kinds (strong, light, very light, dark) hold the same border
                // triple, so line weight is not shown by color.
                calendarColors.GridStrongLine = Color.FromArgb(89, 69, 45);
                calendarColors.GridLightLine = Color.FromArgb(89, 69, 45);
                calendarColors.GridVeryLightLine = Color.FromArgb(89, 69, 45);
                calendarColors.GridDarkLine = Color.FromArgb(89, 69, 45);
                // Week numbers in the month view header use the secondary triple.
                calendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(48, 37, 16);
                calendarColors.MonthViewTodayBorder = Color.FromArgb(67, 35, 107);
                calendarColors.MonthViewDayHeaderFontColor = Color.FromArgb(23, 16, 0);
                calendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(23, 16, 0);
                // The month view day header stops are transparent, so whatever lies beneath shows
                // through.
                calendarColors.MonthViewDayHeaderStart = Color.Transparent;
                calendarColors.MonthViewDayHeaderEnd = Color.Transparent;
                calendarColors.EvenMonthBackground = Color.FromArgb(255, 244, 214);
                calendarColors.HeaderBorder = Color.FromArgb(89, 69, 45);
                // The current time line uses the border triple, not the accent.
                calendarColors.CurrentTimeLine = Color.FromArgb(89, 69, 45);
                // The selected event border takes the accent, while the invitation border takes
                // the plain border triple.
                calendarColors.SelectedEventBorder = Color.FromArgb(67, 35, 107);
                calendarColors.InvitationBorder = Color.FromArgb(89, 69, 45);
                // Both border switches are on, so event and invitation borders both apply.
                calendarColors.RenderEventInvitationsBorders = true;
                calendarColors.RenderEventBorders = true;
                // Today's circle is white text on the accent, the same pairing as a checked
                // button.
                calendarColors.HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255);
                calendarColors.HeaderTodayCircleColor = Color.FromArgb(67, 35, 107);
                calendarColors.TodayLinkColor = Color.FromArgb(67, 35, 107);
                calendarColors.MoreEventsLinkColor = Color.FromArgb(67, 35, 107);
                // Both event drawing switches are off: no transparency for unselected events and
                // no linear gradients.
                calendarColors.UseTransparencyForUnselectedEvents = false;
                calendarColors.UseLinearGradientsForEvents = false;
                // The free/busy area for all attendees uses base background and main text.
                calendarColors.AllAttendeesFreebusyBackground = Color.FromArgb(255, 244, 214);
                calendarColors.AllAttendeesFreebusyFontColor = Color.FromArgb(23, 16, 0);
            }

            // SidebarCalendarColors gets its own object holding exactly the values of the main
            // calendar block.
            CustomCalendarColors sidebarCalendarColors;
            // A new instance, so changing the main calendar block leaves the sidebar calendar
            // unchanged.
            SidebarCalendarColors = sidebarCalendarColors = new CustomCalendarColors();
            {
                sidebarCalendarColors.AllDayBackground = Color.FromArgb(255, 244, 214);
                sidebarCalendarColors.HeaderBackgroundStart = Color.FromArgb(240, 227, 193);
                sidebarCalendarColors.HeaderBackgroundEnd = Color.FromArgb(240, 227, 193);
                sidebarCalendarColors.TodayHeaderBackgroundStart = Color.FromArgb(217, 194, 152);
                sidebarCalendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(217, 194, 152);
                sidebarCalendarColors.HoursBackground = Color.FromArgb(255, 244, 214);
                sidebarCalendarColors.MainNavigationBackground = Color.FromArgb(255, 244, 214);
                sidebarCalendarColors.MainNavigationForeground = Color.FromArgb(23, 16, 0);
                sidebarCalendarColors.HeaderFontColor = Color.FromArgb(23, 16, 0);
                sidebarCalendarColors.TodayHeaderFontColor = Color.FromArgb(23, 16, 0);
                sidebarCalendarColors.SubheaderBackground = Color.FromArgb(255, 244, 214);
                sidebarCalendarColors.Background = Color.FromArgb(255, 244, 214);
                sidebarCalendarColors.WorkingHoursBackground = Color.FromArgb(255, 244, 214);
                sidebarCalendarColors.NonWorkingHoursBackground = Color.FromArgb(255, 244, 214);
                sidebarCalendarColors.AllDayFontColor = Color.FromArgb(23, 16, 0);
                sidebarCalendarColors.HoursFontColor = Color.FromArgb(23, 16, 0);
                // The selected day and today header again share the selection triple, as in the
                // main calendar block.
                sidebarCalendarColors.SelectedDayBackground = Color.FromArgb(217, 194, 152);
                sidebarCalendarColors.GridStrongLine = Color.FromArgb(89, 69, 45);
                sidebarCalendarColors.GridLightLine = Color.FromArgb(89, 69, 45);
                sidebarCalendarColors.GridVeryLightLine = Color.FromArgb(89, 69, 45);
                sidebarCalendarColors.GridDarkLine = Color.FromArgb(89, 69, 45);
                sidebarCalendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(48, 37, 16);
                sidebarCalendarColors.MonthViewTodayBorder = Color.FromArgb(67, 35, 107);
                sidebarCalendarColors.MonthViewDayHeaderFontColor = Color.FromArgb(23, 16, 0);
                sidebarCalendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(23, 16, 0);
                sidebarCalendarColors.MonthViewDayHeaderStart = Color.Transparent;
                sidebarCalendarColors.MonthViewDayHeaderEnd = Color.Transparent;
                sidebarCalendarColors.EvenMonthBackground = Color.FromArgb(255, 244, 214);
                sidebarCalendarColors.HeaderBorder = Color.FromArgb(89, 69, 45);
                sidebarCalendarColors.CurrentTimeLine = Color.FromArgb(89, 69, 45);
                sidebarCalendarColors.SelectedEventBorder = Color.FromArgb(67, 35, 107);
                sidebarCalendarColors.InvitationBorder = Color.FromArgb(89, 69, 45);
                sidebarCalendarColors.RenderEventInvitationsBorders = true;
                sidebarCalendarColors.RenderEventBorders = true;
                sidebarCalendarColors.HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255);
                sidebarCalendarColors.HeaderTodayCircleColor = Color.FromArgb(67, 35, 107);
                sidebarCalendarColors.TodayLinkColor = Color.FromArgb(67, 35, 107);
                sidebarCalendarColors.MoreEventsLinkColor = Color.FromArgb(67, 35, 107);
                sidebarCalendarColors.UseTransparencyForUnselectedEvents = false;
                sidebarCalendarColors.UseLinearGradientsForEvents = false;
                sidebarCalendarColors.AllAttendeesFreebusyBackground = Color.FromArgb(255, 244, 214);
                sidebarCalendarColors.AllAttendeesFreebusyFontColor = Color.FromArgb(23, 16, 0);
            }

            // Month-style calendar colors for the date time picker.
            CustomMonthCalendarColors dateTimePickerCalendarColors;
            // A new CustomMonthCalendarColors goes to DateTimePickerCalendarColors and the local.
            DateTimePickerCalendarColors = dateTimePickerCalendarColors = new CustomMonthCalendarColors();
            {
                // Navigation arrows use the accent.
                dateTimePickerCalendarColors.Arrow = Color.FromArgb(67, 35, 107);
                dateTimePickerCalendarColors.Background = Color.FromArgb(255, 244, 214);
                dateTimePickerCalendarColors.Foreground = Color.FromArgb(23, 16, 0);
                dateTimePickerCalendarColors.HeaderForeground = Color.FromArgb(23, 16, 0);
                dateTimePickerCalendarColors.HigherViewHeaderForeground = Color.FromArgb(23, 16, 0);
                // Hovered days use (228, 211, 171), the same hover triple as grid headers, and
                // selected days use the selection triple with an accent border.
                dateTimePickerCalendarColors.HoverBackground = Color.FromArgb(228, 211, 171);
                // InactiveForeground equals Foreground, so days outside the current month are not
                // dimmed by color.
                dateTimePickerCalendarColors.InactiveForeground = Color.FromArgb(23, 16, 0);
                dateTimePickerCalendarColors.SelectionBackground = Color.FromArgb(217, 194, 152);
                dateTimePickerCalendarColors.SelectionBorder = Color.FromArgb(67, 35, 107);
                dateTimePickerCalendarColors.SelectionForeground = Color.FromArgb(23, 16, 0);
                // Today is white on the accent, matching the calendar's today circle.
                dateTimePickerCalendarColors.TodayBackground = Color.FromArgb(67, 35, 107);
                dateTimePickerCalendarColors.TodayForeground = Color.FromArgb(255, 255, 255);
                dateTimePickerCalendarColors.TodayLinkForeground = Color.FromArgb(67, 35, 107);
            }

            // SidebarDateSelectorColors receives a separate object with the same values as the
            // date time picker.
            CustomMonthCalendarColors sidebarDateSelectorColors;
            // A new instance, filled independently of the picker's object.
            SidebarDateSelectorColors = sidebarDateSelectorColors = new CustomMonthCalendarColors();
            {
                sidebarDateSelectorColors.Arrow = Color.FromArgb(67, 35, 107);
                sidebarDateSelectorColors.Background = Color.FromArgb(255, 244, 214);
                sidebarDateSelectorColors.Foreground = Color.FromArgb(23, 16, 0);
                sidebarDateSelectorColors.HeaderForeground = Color.FromArgb(23, 16, 0);
                sidebarDateSelectorColors.HigherViewHeaderForeground = Color.FromArgb(23, 16, 0);
                sidebarDateSelectorColors.HoverBackground = Color.FromArgb(228, 211, 171);
                sidebarDateSelectorColors.InactiveForeground = Color.FromArgb(23, 16, 0);
                sidebarDateSelectorColors.SelectionBackground = Color.FromArgb(217, 194, 152);
                sidebarDateSelectorColors.SelectionBorder = Color.FromArgb(67, 35, 107);
                sidebarDateSelectorColors.SelectionForeground = Color.FromArgb(23, 16, 0);
                sidebarDateSelectorColors.TodayBackground = Color.FromArgb(67, 35, 107);
                sidebarDateSelectorColors.TodayForeground = Color.FromArgb(255, 255, 255);
                sidebarDateSelectorColors.TodayLinkForeground = Color.FromArgb(67, 35, 107);
            }

            // The tasks header in the calendar uses the header triple.
            CalendarTasksHeaderBackground = Color.FromArgb(240, 227, 193);

            // The pointer shown while dragging a task uses the main text triple.
            CalendarTasksDraggedTaskPointer = Color.FromArgb(23, 16, 0);

            // Date selector text and inactive text are both main text, and week numbers use the
            // secondary triple.
            DateSelectorForeground = Color.FromArgb(23, 16, 0);
            // The line between week numbers uses the accent rather than the border triple.
            DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(67, 35, 107);
            DateSelectorWeekNumbers = Color.FromArgb(48, 37, 16);
            DateSelectorInactiveForeground = Color.FromArgb(23, 16, 0);
            // The date selector selection is an accent border over flat selection-triple stops.
            DateSelectorSelectionBorder = Color.FromArgb(67, 35, 107);
            DateSelectorSelectionBackgroundStart = Color.FromArgb(217, 194, 152);
            DateSelectorSelectionBackgroundEnd = Color.FromArgb(217, 194, 152);
            // Rounded corners for the date selector match the grid and tree view switches.
            UseRoundedCornersForDateSelector = true;

            // The business card set is the first of four card sets. The first three get identical
            // values.
            CustomItemCardsColors businessCardsColors;
            // A new CustomItemCardsColors goes to BusinessCardsColors and the local.
            BusinessCardsColors = businessCardsColors = new CustomItemCardsColors();
            {
                businessCardsColors.CardsForeground = Color.FromArgb(23, 16, 0);
                // A card border uses the border triple and turns to the accent when selected.
                businessCardsColors.CardsBorder = Color.FromArgb(89, 69, 45);
                businessCardsColors.CardsSelectedBorder = Color.FromArgb(67, 35, 107);
                // The selected background is the selection triple whether the list is active or
                // inactive.
                businessCardsColors.CardsSelectedBackground = Color.FromArgb(217, 194, 152);
                businessCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(217, 194, 152);
                businessCardsColors.Background = Color.FromArgb(255, 244, 214);
                businessCardsColors.CardsBackground = Color.FromArgb(255, 244, 214);
                // CardsHorizontalLine is transparent in all four card sets, so no horizontal line
                // shows.
                businessCardsColors.CardsHorizontalLine = Color.Transparent;
            }

            // The attachment cards repeat the business card values in a separate object.
            CustomItemCardsColors attachmentCardsColors;
            AttachmentCardsColors = attachmentCardsColors = new CustomItemCardsColors();
            {
                attachmentCardsColors.CardsForeground = Color.FromArgb(23, 16, 0);
                attachmentCardsColors.CardsBorder = Color.FromArgb(89, 69, 45);
                attachmentCardsColors.CardsSelectedBorder = Color.FromArgb(67, 35, 107);
                attachmentCardsColors.CardsSelectedBackground = Color.FromArgb(217, 194, 152);
                attachmentCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(217, 194, 152);
                attachmentCardsColors.Background = Color.FromArgb(255, 244, 214);
                attachmentCardsColors.CardsBackground = Color.FromArgb(255, 244, 214);
                attachmentCardsColors.CardsHorizontalLine = Color.Transparent;
            }

            // The general cards set has the same values again in its own object.
            CustomItemCardsColors cardsColors;
            CardsColors = cardsColors = new CustomItemCardsColors();
            {
                cardsColors.CardsForeground = Color.FromArgb(23, 16, 0);
                cardsColors.CardsBorder = Color.FromArgb(89, 69, 45);
                cardsColors.CardsSelectedBorder = Color.FromArgb(67, 35, 107);
                cardsColors.CardsSelectedBackground = Color.FromArgb(217, 194, 152);
                cardsColors.CardsSelectedInactiveBackground = Color.FromArgb(217, 194, 152);
                cardsColors.Background = Color.FromArgb(255, 244, 214);
                cardsColors.CardsBackground = Color.FromArgb(255, 244, 214);
                cardsColors.CardsHorizontalLine = Color.Transparent;
            }

            // The wizard cards match the others except for CardsBackground.
            CustomItemCardsColors wizardCardsColors;
            WizardCardsColors = wizardCardsColors = new CustomItemCardsColors();
            {
                wizardCardsColors.CardsForeground = Color.FromArgb(23, 16, 0);
                wizardCardsColors.CardsBorder = Color.FromArgb(89, 69, 45);
                wizardCardsColors.CardsSelectedBorder = Color.FromArgb(67, 35, 107);
                wizardCardsColors.CardsSelectedBackground = Color.FromArgb(217, 194, 152);
                wizardCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(217, 194, 152);
                wizardCardsColors.Background = Color.FromArgb(255, 244, 214);
                // Transparent, unlike the other three card sets, which use (255, 244, 214). Wizard
                // cards show whatever lies beneath rather than a card fill.
                wizardCardsColors.CardsBackground = Color.Transparent;
                wizardCardsColors.CardsHorizontalLine = Color.Transparent;
            }

            // A contacts selector item is drawn in the selection triple with main text, and the
            // selector's own background is transparent.
            ContactsSelectorItemBackground = Color.FromArgb(217, 194, 152);
            ContactsSelectorItemForeground = Color.FromArgb(23, 16, 0);
            ContactsSelectorForeground = Color.FromArgb(23, 16, 0);
            ContactsSelectorBackground = Color.Transparent;

            // Both progress bar kinds draw progress in the accent over the base background.
            ProgressBarInfiniteProgress = Color.FromArgb(67, 35, 107);
            ProgressBarInfiniteProgressBackground = Color.FromArgb(255, 244, 214);
            ProgressBarProgress = Color.FromArgb(67, 35, 107);
            ProgressBarBackground = Color.FromArgb(255, 244, 214);
            // The spinning wheel uses main text rather than the accent.
            SpinningWheelForeground = Color.FromArgb(23, 16, 0);

            // Set false. The two scrollbar thumb colors that follow share the accent, so the thumb
            // does not change color on hover.
            UseSystemScrollbar = false;
            ScrollbarThumb = Color.FromArgb(67, 35, 107);
            ScrollbarThumbHover = Color.FromArgb(67, 35, 107);
            // The slider thumb and bar use the accent over a base-triple background.
            SliderThumb = Color.FromArgb(67, 35, 107);
            SliderBarBackground = Color.FromArgb(255, 244, 214);
            SliderBar = Color.FromArgb(67, 35, 107);

            // Tab pages use main text on the base background.
            TabPageForeColor = Color.FromArgb(23, 16, 0);
            TabPageBackColor = Color.FromArgb(255, 244, 214);

            // The local is named TabColors, the same as the property. Inside this constructor the
            // bare name TabColors now means the local, so this. is needed to reach the property.
            CustomTabColors TabColors;
            // A new CustomTabColors goes to the property, through this., and to the local.
            this.TabColors = TabColors = new CustomTabColors();
            {
                TabColors.TabForeColor = Color.FromArgb(23, 16, 0);
                // All three tab back colors (active, inactive, hover) are transparent. With
                // matching foregrounds, the underline is the only color that tells tabs apart.
                TabColors.TabBackColor = Color.Transparent;
                TabColors.TabInactiveForeColor = Color.FromArgb(23, 16, 0);
                TabColors.TabInactiveBackColor = Color.Transparent;
                TabColors.TabHoverForeColor = Color.FromArgb(23, 16, 0);
                TabColors.TabHoverBackColor = Color.Transparent;
                // The tab underline uses the accent, and the tab border uses the border triple.
                TabColors.TabUnderlineColor = Color.FromArgb(67, 35, 107);
                TabColors.TabBorderColor = Color.FromArgb(89, 69, 45);
                // A numeric spacing of 6, the same in the sidebar tab set.
                TabColors.TabSpace = 6;
            }
            // SidebarTabColors also shadows its property with a local of the same name, so this.
            // is used again.
            CustomTabColors SidebarTabColors;
            // A separate CustomTabColors instance holding the same values as the main tab set.
            this.SidebarTabColors = SidebarTabColors = new CustomTabColors();
            {
                SidebarTabColors.TabForeColor = Color.FromArgb(23, 16, 0);
                SidebarTabColors.TabBackColor = Color.Transparent;
                SidebarTabColors.TabInactiveForeColor = Color.FromArgb(23, 16, 0);
                SidebarTabColors.TabInactiveBackColor = Color.Transparent;
                SidebarTabColors.TabHoverForeColor = Color.FromArgb(23, 16, 0);
                SidebarTabColors.TabHoverBackColor = Color.Transparent;
                SidebarTabColors.TabUnderlineColor = Color.FromArgb(67, 35, 107);
                SidebarTabColors.TabBorderColor = Color.FromArgb(89, 69, 45);
                SidebarTabColors.TabSpace = 6;
            }

            // Collapsed and expanded wizard box headers share the header triple, and their borders
            // share the border triple, so expanding a box changes neither.
            AccountWizardBoxHeaderCollapsed = Color.FromArgb(240, 227, 193);
            AccountWizardBoxHeaderExpanded = Color.FromArgb(240, 227, 193);
            AccountWizardBoxBorderCollapsed = Color.FromArgb(89, 69, 45);
            AccountWizardBoxBorderExpanded = Color.FromArgb(89, 69, 45);
            AccountWizardBoxBackground = Color.FromArgb(255, 244, 214);
            // The wizard box header icon uses the accent.
            AccountWizardBoxHeaderIconColor = Color.FromArgb(67, 35, 107);
            // A spacing of 8.
            AccountWizardBoxSpacing = 8;

            // The popup background and text are the base and main triples.
            PopupBackground = Color.FromArgb(255, 244, 214);
            PopupText = Color.FromArgb(23, 16, 0);
            // A radius of 8, the same value as ChatMessageSendButtonCornerRadius below.
            RoundedCornersRadius = 8;

            // The local shadows the ToolStripColors property, so this. is used wherever the
            // property itself is meant.
            CustomToolStripColors ToolStripColors;
            // Declared once and reused for two objects in turn: first the normal buttons, then the
            // highlighted buttons.
            CustomButtonColors toolStripButtonColors;
            // A new CustomToolStripColors goes to the property and the local. Its button sets are
            // not created here; they are read from this object.
            this.ToolStripColors = ToolStripColors = new CustomToolStripColors();
            {
                // The tool strip's own ButtonColors is cast to CustomButtonColors to reach its
                // setters. The cast throws InvalidCastException for another type.
                toolStripButtonColors = (CustomButtonColors)ToolStripColors.ButtonColors;
                {
                    // The split line follows the same per-state values as the caption buttons:
                    // border triple, white on hover and checked, accent when pressed.
                    toolStripButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(89, 69, 45);
                    toolStripButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
                    toolStripButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(67, 35, 107);
                    toolStripButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
                    toolStripButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(89, 69, 45);

                    // The dropdown arrow is inverted only in the checked and hover states, the
                    // states with white text.
                    toolStripButtonColors.ButtonInvertDropDownArrow = false;
                    toolStripButtonColors.ButtonCheckedInvertDropDownArrow = true;
                    toolStripButtonColors.ButtonPressedInvertDropDownArrow = false;
                    toolStripButtonColors.ButtonHoverInvertDropDownArrow = true;
                    toolStripButtonColors.ButtonDisabledInvertDropDownArrow = false;

                    //
                    // Normal state:
                    //
                    toolStripButtonColors.ButtonBackColor = Color.FromArgb(240, 227, 193);
                    // The resting state pairs back (240, 227, 193) with main text.
                    toolStripButtonColors.ButtonTextColor = Color.FromArgb(23, 16, 0);

                    // Hover:
                    toolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(86, 57, 122);
                    // Hover is white on (86, 57, 122). AIChatSuggestionHoverBackground at the end
                    // of the constructor reads the hover back color set just above.
                    toolStripButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);

                    // The border changes from the border triple at rest to the accent when
                    // hovered, pressed or checked.
                    toolStripButtonColors.ButtonBorderColor = Color.FromArgb(89, 69, 45);
                    toolStripButtonColors.ButtonBorderHoverColor = Color.FromArgb(67, 35, 107);
                    toolStripButtonColors.ButtonBorderPressedColor = Color.FromArgb(67, 35, 107);
                    toolStripButtonColors.ButtonBorderCheckedColor = Color.FromArgb(67, 35, 107);
                    toolStripButtonColors.ButtonBorderDisabledColor = Color.FromArgb(89, 69, 45);

                    // Pressed and etc.:
                    toolStripButtonColors.ButtonCheckedBackColor = Color.FromArgb(67, 35, 107);
                    // Checked is white on the accent, and pressed is main text on the selection
                    // triple.
                    toolStripButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
                    toolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(217, 194, 152);
                    toolStripButtonColors.ButtonPressedTextColor = Color.FromArgb(23, 16, 0);
                    // Disabled keeps the resting back color and uses the disabled text triple.
                    toolStripButtonColors.ButtonDisabledBackColor = Color.FromArgb(240, 227, 193);
                    toolStripButtonColors.ButtonDisabledTextColor = Color.FromArgb(101, 84, 59);

                    // The image invert flags follow the arrow flags: true for checked and hover
                    // only.
                    toolStripButtonColors.ButtonInvertImage = false;
                    toolStripButtonColors.ButtonCheckedInvertImage = true;
                    toolStripButtonColors.ButtonPressedInvertImage = false;
                    toolStripButtonColors.ButtonHoverInvertImage = true;
                    toolStripButtonColors.ButtonDisabledInvertImage = false;
                }

                // The local now points at the highlighted set. The normal set keeps everything
                // written above, and writes from here on reach only the highlighted object. The
                // same cast rule applies.
                toolStripButtonColors = (CustomButtonColors)ToolStripColors.HighlightedButtonColors;
                {
                    // On the highlighted set, the resting and pressed split lines use the base
                    // triple (255, 244, 214), which stands out on the accent back these buttons
                    // rest on.
                    toolStripButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(255, 244, 214);
                    toolStripButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
                    toolStripButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(255, 244, 214);
                    toolStripButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
                    toolStripButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(89, 69, 45);

                    // Arrows are inverted in every state except disabled, since every other state
                    // here has a light text color on a dark back.
                    toolStripButtonColors.ButtonInvertDropDownArrow = true;
                    toolStripButtonColors.ButtonCheckedInvertDropDownArrow = true;
                    toolStripButtonColors.ButtonPressedInvertDropDownArrow = true;
                    toolStripButtonColors.ButtonHoverInvertDropDownArrow = true;
                    toolStripButtonColors.ButtonDisabledInvertDropDownArrow = false;

                    //
                    // Normal state:
                    //
                    toolStripButtonColors.ButtonBackColor = Color.FromArgb(67, 35, 107);
                    // Highlighted buttons rest on the accent with base-triple text, the reverse of
                    // the normal buttons.
                    toolStripButtonColors.ButtonTextColor = Color.FromArgb(255, 244, 214);

                    // Hover:
                    toolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(86, 57, 122);
                    // Hover again shows white on (86, 57, 122).
                    toolStripButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);

                    toolStripButtonColors.ButtonBorderColor = Color.FromArgb(67, 35, 107);
                    // The hover border is (86, 57, 122), matching the hover back color. The other
                    // active borders stay the accent.
                    toolStripButtonColors.ButtonBorderHoverColor = Color.FromArgb(86, 57, 122);
                    toolStripButtonColors.ButtonBorderPressedColor = Color.FromArgb(67, 35, 107);
                    toolStripButtonColors.ButtonBorderCheckedColor = Color.FromArgb(67, 35, 107);
                    toolStripButtonColors.ButtonBorderDisabledColor = Color.FromArgb(89, 69, 45);

                    // Pressed and etc.:
                    toolStripButtonColors.ButtonCheckedBackColor = Color.FromArgb(67, 35, 107);
                    toolStripButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
                    // Pressed keeps the accent back and base-triple text, so pressing a
                    // highlighted button looks like its resting state.
                    toolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(67, 35, 107);
                    toolStripButtonColors.ButtonPressedTextColor = Color.FromArgb(255, 244, 214);
                    // Disabled falls back to the normal buttons' disabled look: header triple back
                    // with disabled text.
                    toolStripButtonColors.ButtonDisabledBackColor = Color.FromArgb(240, 227, 193);
                    toolStripButtonColors.ButtonDisabledTextColor = Color.FromArgb(101, 84, 59);

                    // The images are inverted in every state except disabled, matching the arrow
                    // flags of this set.
                    toolStripButtonColors.ButtonInvertImage = true;
                    toolStripButtonColors.ButtonCheckedInvertImage = true;
                    toolStripButtonColors.ButtonPressedInvertImage = true;
                    toolStripButtonColors.ButtonHoverInvertImage = true;
                    toolStripButtonColors.ButtonDisabledInvertImage = false;
                }

                // The local shadows the property name, and the object comes from the tool strip's
                // UnderlinedButtonColors rather than a new instance.
                CustomUnderlinedButtonColors UnderlinedButtonColors;
                // Cast to CustomUnderlinedButtonColors for its setters. The cast throws
                // InvalidCastException for another type.
                UnderlinedButtonColors = (CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors;
                {
                    // No underline at rest (transparent). Hover, checked and pressed all draw an
                    // accent underline.
                    UnderlinedButtonColors.ButtonUnderline = Color.Transparent;
                    UnderlinedButtonColors.ButtonHoverUnderline = Color.FromArgb(67, 35, 107);
                    UnderlinedButtonColors.ButtonCheckedUnderline = Color.FromArgb(67, 35, 107);
                    UnderlinedButtonColors.ButtonPressedUnderline = Color.FromArgb(67, 35, 107);

                    // Apart from the underline members, this set repeats the normal tool strip
                    // button values entry for entry.
                    UnderlinedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(89, 69, 45);
                    UnderlinedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
                    UnderlinedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(67, 35, 107);
                    UnderlinedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
                    UnderlinedButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(89, 69, 45);

                    UnderlinedButtonColors.ButtonInvertDropDownArrow = false;
                    UnderlinedButtonColors.ButtonCheckedInvertDropDownArrow = true;
                    UnderlinedButtonColors.ButtonPressedInvertDropDownArrow = false;
                    UnderlinedButtonColors.ButtonHoverInvertDropDownArrow = true;
                    UnderlinedButtonColors.ButtonDisabledInvertDropDownArrow = false;

                    //
                    // Normal state:
                    //
                    UnderlinedButtonColors.ButtonBackColor = Color.FromArgb(240, 227, 193);
                    // The resting back and text match the normal tool strip buttons.
                    UnderlinedButtonColors.ButtonTextColor = Color.FromArgb(23, 16, 0);

                    // Hover:
                    UnderlinedButtonColors.ButtonHoverBackColor = Color.FromArgb(86, 57, 122);
                    // Hover is white on (86, 57, 122), as for the normal buttons.
                    UnderlinedButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);

                    UnderlinedButtonColors.ButtonBorderColor = Color.FromArgb(89, 69, 45);
                    UnderlinedButtonColors.ButtonBorderHoverColor = Color.FromArgb(67, 35, 107);
                    UnderlinedButtonColors.ButtonBorderPressedColor = Color.FromArgb(67, 35, 107);
                    UnderlinedButtonColors.ButtonBorderCheckedColor = Color.FromArgb(67, 35, 107);
                    UnderlinedButtonColors.ButtonBorderDisabledColor = Color.FromArgb(89, 69, 45);

                    // Pressed and etc.:
                    UnderlinedButtonColors.ButtonCheckedBackColor = Color.FromArgb(67, 35, 107);
                    // Checked is white on the accent, and pressed is main text on the selection
                    // triple.
                    UnderlinedButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
                    UnderlinedButtonColors.ButtonPressedBackColor = Color.FromArgb(217, 194, 152);
                    UnderlinedButtonColors.ButtonPressedTextColor = Color.FromArgb(23, 16, 0);
                    UnderlinedButtonColors.ButtonDisabledBackColor = Color.FromArgb(240, 227, 193);
                    UnderlinedButtonColors.ButtonDisabledTextColor = Color.FromArgb(101, 84, 59);

                    // The image invert flags are true for checked and hover only.
                    UnderlinedButtonColors.ButtonInvertImage = false;
                    UnderlinedButtonColors.ButtonCheckedInvertImage = true;
                    UnderlinedButtonColors.ButtonPressedInvertImage = false;
                    UnderlinedButtonColors.ButtonHoverInvertImage = true;
                    UnderlinedButtonColors.ButtonDisabledInvertImage = false;
                }

                // The separator uses the border triple, written after all three button sets are
                // filled.
                ToolStripColors.SeparatorColor = Color.FromArgb(89, 69, 45);
            }

            // The local shadows SidebarSelectorButtonColors, so this. marks the property in the
            // next statement.
            CustomUnderlinedButtonColors SidebarSelectorButtonColors;
            // Unlike the tool strip's underlined set, this object is created new here. The values
            // match that set, but the two objects are separate.
            this.SidebarSelectorButtonColors = SidebarSelectorButtonColors = new CustomUnderlinedButtonColors();
            {
                // No underline at rest, and an accent underline on hover, checked and pressed, as
                // in the tool strip underlined set.
                SidebarSelectorButtonColors.ButtonUnderline = Color.Transparent;
                SidebarSelectorButtonColors.ButtonHoverUnderline = Color.FromArgb(67, 35, 107);
                SidebarSelectorButtonColors.ButtonCheckedUnderline = Color.FromArgb(67, 35, 107);
                SidebarSelectorButtonColors.ButtonPressedUnderline = Color.FromArgb(67, 35, 107);

                SidebarSelectorButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(89, 69, 45);
                SidebarSelectorButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
                SidebarSelectorButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(67, 35, 107);
                SidebarSelectorButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
                SidebarSelectorButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(89, 69, 45);

                // The arrow invert flags are true for checked and hover only.
                SidebarSelectorButtonColors.ButtonInvertDropDownArrow = false;
                SidebarSelectorButtonColors.ButtonCheckedInvertDropDownArrow = true;
                SidebarSelectorButtonColors.ButtonPressedInvertDropDownArrow = false;
                SidebarSelectorButtonColors.ButtonHoverInvertDropDownArrow = true;
                SidebarSelectorButtonColors.ButtonDisabledInvertDropDownArrow = false;

                //
                // Normal state:
                //
                SidebarSelectorButtonColors.ButtonBackColor = Color.FromArgb(240, 227, 193);
                SidebarSelectorButtonColors.ButtonTextColor = Color.FromArgb(23, 16, 0);

                // Hover:
                SidebarSelectorButtonColors.ButtonHoverBackColor = Color.FromArgb(86, 57, 122);
                // Hover is white on (86, 57, 122).
                SidebarSelectorButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);

                SidebarSelectorButtonColors.ButtonBorderColor = Color.FromArgb(89, 69, 45);
                SidebarSelectorButtonColors.ButtonBorderHoverColor = Color.FromArgb(67, 35, 107);
                SidebarSelectorButtonColors.ButtonBorderPressedColor = Color.FromArgb(67, 35, 107);
                SidebarSelectorButtonColors.ButtonBorderCheckedColor = Color.FromArgb(67, 35, 107);
                SidebarSelectorButtonColors.ButtonBorderDisabledColor = Color.FromArgb(89, 69, 45);

                // Pressed and etc.:
                SidebarSelectorButtonColors.ButtonCheckedBackColor = Color.FromArgb(67, 35, 107);
                // Checked is white on the accent, and pressed is main text on the selection
                // triple.
                SidebarSelectorButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
                SidebarSelectorButtonColors.ButtonPressedBackColor = Color.FromArgb(217, 194, 152);
                SidebarSelectorButtonColors.ButtonPressedTextColor = Color.FromArgb(23, 16, 0);
                SidebarSelectorButtonColors.ButtonDisabledBackColor = Color.FromArgb(240, 227, 193);
                SidebarSelectorButtonColors.ButtonDisabledTextColor = Color.FromArgb(101, 84, 59);

                // The image invert flags follow the arrow flags.
                SidebarSelectorButtonColors.ButtonInvertImage = false;
                SidebarSelectorButtonColors.ButtonCheckedInvertImage = true;
                SidebarSelectorButtonColors.ButtonPressedInvertImage = false;
                SidebarSelectorButtonColors.ButtonHoverInvertImage = true;
                SidebarSelectorButtonColors.ButtonDisabledInvertImage = false;
            }

            // The local shadows ButtonColors. The bare name means the local until the constructor
            // ends, including in the this.ButtonColors assignment.
            CustomButtonColors ButtonColors;
            // The general buttons get a new CustomButtonColors, separate from the tool strip's
            // button set, though the values match it.
            this.ButtonColors = ButtonColors = new CustomButtonColors();
            {
                ButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(89, 69, 45);
                ButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
                ButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(67, 35, 107);
                ButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
                ButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(89, 69, 45);

                // The arrow invert flags are true for checked and hover only.
                ButtonColors.ButtonInvertDropDownArrow = false;
                ButtonColors.ButtonCheckedInvertDropDownArrow = true;
                ButtonColors.ButtonPressedInvertDropDownArrow = false;
                ButtonColors.ButtonHoverInvertDropDownArrow = true;
                ButtonColors.ButtonDisabledInvertDropDownArrow = false;

                //
                // Normal state:
                //
                ButtonColors.ButtonBackColor = Color.FromArgb(240, 227, 193);
                ButtonColors.ButtonTextColor = Color.FromArgb(23, 16, 0);

                // Hover:
                ButtonColors.ButtonHoverBackColor = Color.FromArgb(86, 57, 122);
                // Hover is white on (86, 57, 122), as for every non-highlighted button set here.
                ButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);

                ButtonColors.ButtonBorderColor = Color.FromArgb(89, 69, 45);
                ButtonColors.ButtonBorderHoverColor = Color.FromArgb(67, 35, 107);
                ButtonColors.ButtonBorderPressedColor = Color.FromArgb(67, 35, 107);
                ButtonColors.ButtonBorderCheckedColor = Color.FromArgb(67, 35, 107);
                ButtonColors.ButtonBorderDisabledColor = Color.FromArgb(89, 69, 45);

                // Pressed and etc.:
                ButtonColors.ButtonCheckedBackColor = Color.FromArgb(67, 35, 107);
                // Checked is white on the accent, and pressed is main text on the selection
                // triple.
                ButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
                ButtonColors.ButtonPressedBackColor = Color.FromArgb(217, 194, 152);
                ButtonColors.ButtonPressedTextColor = Color.FromArgb(23, 16, 0);
                ButtonColors.ButtonDisabledBackColor = Color.FromArgb(240, 227, 193);
                ButtonColors.ButtonDisabledTextColor = Color.FromArgb(101, 84, 59);

                // The image flags repeat the arrow flags.
                ButtonColors.ButtonInvertImage = false;
                ButtonColors.ButtonCheckedInvertImage = true;
                ButtonColors.ButtonPressedInvertImage = false;
                ButtonColors.ButtonHoverInvertImage = true;
                ButtonColors.ButtonDisabledInvertImage = false;
            }

            // The local shadows HighlightedButtonColors, so this. marks the property.
            CustomButtonColors HighlightedButtonColors;
            // A new instance holding the same values as the tool strip's highlighted set.
            this.HighlightedButtonColors = HighlightedButtonColors = new CustomButtonColors();
            {
                // The resting and pressed split lines use the base triple, as on the tool strip's
                // highlighted set.
                HighlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(255, 244, 214);
                HighlightedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
                HighlightedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(255, 244, 214);
                HighlightedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
                HighlightedButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(89, 69, 45);

                // Arrows are inverted in every state but disabled.
                HighlightedButtonColors.ButtonInvertDropDownArrow = true;
                HighlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
                HighlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
                HighlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
                HighlightedButtonColors.ButtonDisabledInvertDropDownArrow = false;

                //
                // Normal state:
                //
                HighlightedButtonColors.ButtonBackColor = Color.FromArgb(67, 35, 107);
                // The resting look is base-triple text on the accent.
                HighlightedButtonColors.ButtonTextColor = Color.FromArgb(255, 244, 214);

                // Hover:
                HighlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(86, 57, 122);
                HighlightedButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);

                HighlightedButtonColors.ButtonBorderColor = Color.FromArgb(67, 35, 107);
                // The hover border is (86, 57, 122), matching the hover back color.
                HighlightedButtonColors.ButtonBorderHoverColor = Color.FromArgb(86, 57, 122);
                HighlightedButtonColors.ButtonBorderPressedColor = Color.FromArgb(67, 35, 107);
                HighlightedButtonColors.ButtonBorderCheckedColor = Color.FromArgb(67, 35, 107);
                HighlightedButtonColors.ButtonBorderDisabledColor = Color.FromArgb(89, 69, 45);

                // Pressed and etc.:
                HighlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(67, 35, 107);
                HighlightedButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
                HighlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(67, 35, 107);
                // Pressed equals resting: base-triple text on the accent.
                HighlightedButtonColors.ButtonPressedTextColor = Color.FromArgb(255, 244, 214);
                HighlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(240, 227, 193);
                HighlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(101, 84, 59);

                // Images are inverted in every state but disabled.
                HighlightedButtonColors.ButtonInvertImage = true;
                HighlightedButtonColors.ButtonCheckedInvertImage = true;
                HighlightedButtonColors.ButtonPressedInvertImage = true;
                HighlightedButtonColors.ButtonHoverInvertImage = true;
                HighlightedButtonColors.ButtonDisabledInvertImage = false;
            }

            // The option selector uses CustomButtonBaseColors. This block sets only back, text,
            // border and image invert members, with no split line or arrow entries.
            CustomButtonBaseColors OptionSelectorButtonColors;
            // The local shadows the property name, so this. marks the property.
            this.OptionSelectorButtonColors = OptionSelectorButtonColors = new CustomButtonBaseColors();
            {
                //
                // Normal state:
                //
                OptionSelectorButtonColors.ButtonBackColor = Color.FromArgb(240, 227, 193);
                // The resting back and text match the other button sets.
                OptionSelectorButtonColors.ButtonTextColor = Color.FromArgb(23, 16, 0);

                // Hover:
                OptionSelectorButtonColors.ButtonHoverBackColor = Color.FromArgb(86, 57, 122);
                // Hover is white on (86, 57, 122).
                OptionSelectorButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);

                OptionSelectorButtonColors.ButtonBorderColor = Color.FromArgb(89, 69, 45);
                OptionSelectorButtonColors.ButtonBorderHoverColor = Color.FromArgb(67, 35, 107);
                OptionSelectorButtonColors.ButtonBorderPressedColor = Color.FromArgb(67, 35, 107);
                OptionSelectorButtonColors.ButtonBorderCheckedColor = Color.FromArgb(67, 35, 107);
                OptionSelectorButtonColors.ButtonBorderDisabledColor = Color.FromArgb(89, 69, 45);

                // Pressed and etc.:
                OptionSelectorButtonColors.ButtonCheckedBackColor = Color.FromArgb(67, 35, 107);
                // Checked is white on the accent, and pressed is main text on the selection
                // triple.
                OptionSelectorButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
                OptionSelectorButtonColors.ButtonPressedBackColor = Color.FromArgb(217, 194, 152);
                OptionSelectorButtonColors.ButtonPressedTextColor = Color.FromArgb(23, 16, 0);
                OptionSelectorButtonColors.ButtonDisabledBackColor = Color.FromArgb(240, 227, 193);
                OptionSelectorButtonColors.ButtonDisabledTextColor = Color.FromArgb(101, 84, 59);

                // Images are inverted for checked and hover only.
                OptionSelectorButtonColors.ButtonInvertImage = false;
                OptionSelectorButtonColors.ButtonCheckedInvertImage = true;
                OptionSelectorButtonColors.ButtonPressedInvertImage = false;
                OptionSelectorButtonColors.ButtonHoverInvertImage = true;
                OptionSelectorButtonColors.ButtonDisabledInvertImage = false;
            }

            // MenuColors is used here both as the type of the local and as the property being set.
            // C# tells the two apart by where the name appears.
            MenuColors menuColors;
            // A new MenuColors goes to the property and the local. The renderer built at the end
            // of the constructor receives this property.
            MenuColors = menuColors = new MenuColors();
            {
                // Menus use the base background, with the border triple for the menu and item
                // borders.
                menuColors.MenuBackColor = Color.FromArgb(255, 244, 214);
                menuColors.MenuBorder = Color.FromArgb(89, 69, 45);
                menuColors.MenuItemBorder = Color.FromArgb(89, 69, 45);

                // A pressed item uses (228, 211, 171), while a selected item uses the selection
                // triple (217, 194, 152).
                menuColors.MenuItemPressedBackColor = Color.FromArgb(228, 211, 171);
                menuColors.MenuItemSelectedBackColor = Color.FromArgb(217, 194, 152);

                // Item text stays main text when pressed or selected, and disabled items use the
                // disabled triple.
                menuColors.MenuItemTextColor = Color.FromArgb(23, 16, 0);
                menuColors.MenuItemDisabledTextColor = Color.FromArgb(101, 84, 59);
                menuColors.MenuItemPressedTextColor = Color.FromArgb(23, 16, 0);
                menuColors.MenuItemSelectedTextColor = Color.FromArgb(23, 16, 0);

                // A checked item shares the pressed background (228, 211, 171).
                menuColors.MenuItemCheckedBackColor = Color.FromArgb(228, 211, 171);

                // All seven menu invert flags are false. No menu state here sets white text,
                // unlike the button sets, where inversion goes with white text.
                menuColors.MenuItemCheckedInvertImage = false;
                menuColors.MenuItemInvertImage = false;
                menuColors.MenuItemPressedInvertImage = false;
                menuColors.MenuItemSelectedInvertImage = false;
                menuColors.MenuItemInvertExpandArrow = false;
                menuColors.MenuItemPressedInvertExpandArrow = false;
                menuColors.MenuItemSelectedInvertExpandArrow = false;

                // The menu separator matches the tool strip separator, both the border triple.
                menuColors.SeparatorColor = Color.FromArgb(89, 69, 45);
                // An enum value rather than a switch, unlike the other rounded-corner settings in
                // this theme.
                menuColors.RoundedCorners = RoundedCorners.Default;
            }

            // The general highlight uses the selection triple.
            HighlightColor = Color.FromArgb(217, 194, 152);
            ChatMentionForeColor = Color.FromArgb(23, 16, 0);
            // Mention and reaction backgrounds, both plain and "Me", all use the base background,
            // and all their text uses the main triple. Mentions of the current user therefore get
            // no separate colors here.
            ChatMentionBackColor = Color.FromArgb(255, 244, 214);
            ChatMentionMeForeColor = Color.FromArgb(23, 16, 0);
            ChatMentionMeBackColor = Color.FromArgb(255, 244, 214);
            ChatReactionForeColor = Color.FromArgb(23, 16, 0);
            ChatReactionBackColor = Color.FromArgb(255, 244, 214);
            ChatReactionMeForeColor = Color.FromArgb(23, 16, 0);
            ChatReactionMeBackColor = Color.FromArgb(255, 244, 214);
            ChatThreadReplyForeColor = Color.FromArgb(23, 16, 0);
            // The add-member icon uses the accent.
            ChatAddMemberIconColor = Color.FromArgb(67, 35, 107);
            // The new-message separator and the date separator line use the border triple.
            ChatNewMessageSeparatorColor = Color.FromArgb(89, 69, 45);
            // A selected chat message uses the selection triple with main text, like selected
            // rows.
            ChatSelectedMessageBackColor = Color.FromArgb(217, 194, 152);
            ChatSelectedMessageForeColor = Color.FromArgb(23, 16, 0);
            // A starred message keeps the base background, so starring does not change the message
            // fill.
            ChatStarredMessageBackColor = Color.FromArgb(255, 244, 214);
            ChatDateSeparatorLine = Color.FromArgb(89, 69, 45);
            // The message menu tooltip is base background with main text.
            ChatMessageMenuTooltipBackColor = Color.FromArgb(255, 244, 214);
            ChatMessageMenuTooltipForeColor = Color.FromArgb(23, 16, 0);
            // A hovered message menu item uses (228, 211, 171), the same as a pressed menu item.
            ChatMessageMenuItemHoverBackColor = Color.FromArgb(228, 211, 171);
            // A radius of 8, matching RoundedCornersRadius.
            ChatMessageSendButtonCornerRadius = 8;
            ChatThreadBoxBackColor = Color.FromArgb(255, 244, 214);
            // A radius of 16, the largest chat radius here, with a border-triple edge.
            ChatThreadBoxCornerRadius = 16;
            ChatThreadBoxBorderColor = Color.FromArgb(89, 69, 45);
            ChatMessageMenuBorderColor = Color.FromArgb(89, 69, 45);
            // The message menu and date separator are base background with main text.
            ChatMessageMenuBackground = Color.FromArgb(255, 244, 214);
            ChatMessageMenuForeground = Color.FromArgb(23, 16, 0);
            ChatDateSeparatorBackground = Color.FromArgb(255, 244, 214);
            ChatDateSeparatorForeground = Color.FromArgb(23, 16, 0);
            // The conversation summary border uses the border triple, its subject main text, and
            // its error the warning triple.
            ConversationSummaryBorderColor = Color.FromArgb(89, 69, 45);
            ConversationSummarySubjectColor = Color.FromArgb(23, 16, 0);
            ConversationSummaryErrorColor = Color.FromArgb(128, 13, 0);

            // The summarize button gets its own new CustomButtonColors.
            CustomButtonColors summarizeButtonColors;
            // Chained assignment to SummarizeButtonColors and the local. The values below match
            // the general button set.
            SummarizeButtonColors = summarizeButtonColors = new CustomButtonColors();
            {
                //
                // Normal state:
                //

                summarizeButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(89, 69, 45);
                // The split line is white on hover and checked and the accent when pressed.
                summarizeButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
                summarizeButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(67, 35, 107);
                summarizeButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
                summarizeButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(89, 69, 45);

                // The arrow invert flags are true for checked and hover only.
                summarizeButtonColors.ButtonInvertDropDownArrow = false;
                summarizeButtonColors.ButtonCheckedInvertDropDownArrow = true;
                summarizeButtonColors.ButtonPressedInvertDropDownArrow = false;
                summarizeButtonColors.ButtonHoverInvertDropDownArrow = true;
                summarizeButtonColors.ButtonDisabledInvertDropDownArrow = false;

                summarizeButtonColors.ButtonBackColor = Color.FromArgb(240, 227, 193);
                // The resting state is main text on (240, 227, 193).
                summarizeButtonColors.ButtonTextColor = Color.FromArgb(23, 16, 0);

                // Hover:
                summarizeButtonColors.ButtonHoverBackColor = Color.FromArgb(86, 57, 122);
                // Hover is white on (86, 57, 122).
                summarizeButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);

                summarizeButtonColors.ButtonBorderColor = Color.FromArgb(89, 69, 45);
                summarizeButtonColors.ButtonBorderHoverColor = Color.FromArgb(67, 35, 107);
                summarizeButtonColors.ButtonBorderPressedColor = Color.FromArgb(67, 35, 107);
                summarizeButtonColors.ButtonBorderCheckedColor = Color.FromArgb(67, 35, 107);
                summarizeButtonColors.ButtonBorderDisabledColor = Color.FromArgb(89, 69, 45);

                // Pressed and etc.:
                summarizeButtonColors.ButtonCheckedBackColor = Color.FromArgb(67, 35, 107);
                // Checked is white on the accent, and pressed is main text on the selection
                // triple.
                summarizeButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
                summarizeButtonColors.ButtonPressedBackColor = Color.FromArgb(217, 194, 152);
                summarizeButtonColors.ButtonPressedTextColor = Color.FromArgb(23, 16, 0);
                summarizeButtonColors.ButtonDisabledBackColor = Color.FromArgb(240, 227, 193);
                summarizeButtonColors.ButtonDisabledTextColor = Color.FromArgb(101, 84, 59);

                // The image flags repeat the arrow flags.
                summarizeButtonColors.ButtonInvertImage = false;
                summarizeButtonColors.ButtonCheckedInvertImage = true;
                summarizeButtonColors.ButtonPressedInvertImage = false;
                summarizeButtonColors.ButtonHoverInvertImage = true;
                summarizeButtonColors.ButtonDisabledInvertImage = false;
            }

            // Color.White is a named known color that draws as (255, 255, 255). Color.Equals still
            // treats it as different from Color.FromArgb(255, 255, 255), which matters only to
            // code that compares colors.
            AIChatSuggestionBackground = Color.White;
            // Read from the tool strip's button set after it was filled above, which gives (86,
            // 57, 122). Because Color is a struct, this copies the value at this point, and later
            // changes to that hover color do not follow.
            AIChatSuggestionHoverBackground = this.ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // Called after every property assignment, with the default theme's instance as its
            // argument. Anything it inspects sees the finished theme only because no assignment
            // follows it except the renderer.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);
            // Built last, from the MenuColors filled earlier, and stored in the renderer field. It
            // is the final statement of the constructor.
            renderer = new ThemeToolStripRenderer(MenuColors);
        }
    }
}
