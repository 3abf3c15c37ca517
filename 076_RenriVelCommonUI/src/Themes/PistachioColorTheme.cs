/*
 * Builds the Pistachio light theme by filling, in its constructor, the color, flag and size
 * properties inherited from SerializableColorTheme. Most values are opaque RGB colors from
 * Color.FromArgb, or Color.Transparent, grouped into new color-set objects for grids, tree views,
 * calendars, cards, tabs, buttons and menus. A few values depend on earlier steps. The sidebar box
 * header copies the sidebar background, the toggle colors are read from the finished checkbox
 * colors, and the chat suggestion hover reads the tool-strip button hover color. The constructor
 * ends by passing DefaultColorTheme.Instance to CheckAllColorsAssigned and building the menu
 * renderer from MenuColors, so both calls must stay last.
 */
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Pistachio color theme.
    /// </summary>
    public class PistachioColorTheme : SerializableColorTheme
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PistachioColorTheme"/> class.
        /// </summary>
        public PistachioColorTheme()
        {
            // Marks the palette as light. The values below agree with that: text colors are dark,
            // such as 0x1E,0x25,0x2E, on backgrounds near white, such as 0xF8,0xFA,0xF7 or pure
            // 0xFF,0xFF,0xFF. Flipping this flag without reworking the colors would leave the flag
            // and the palette disagreeing.
            IsDarkTheme = false;

            // Sets Name to the literal "Pistachio". Any code that looks up, lists or stores themes
            // by name sees exactly this spelling, so changing the string changes that identity
            // rather than just a label.
            Name = "Pistachio";

            // UI colors.
            DataGridHeaderColors = new CustomDataGridHeaderColors
            {
                GridHeaderBorder = Color.FromArgb(0xF8, 0xFA, 0xF7),

                // The header and row-header, cell-header.
                GridHeaderStart = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GridHeaderMiddle = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GridHeaderEnd = Color.FromArgb(0xFF, 0xFF, 0xFF),

                // When mouse hovers an an item.
                GridHeaderHoveredStart = Color.FromArgb(0xF8, 0xFA, 0xF7),
                GridHeaderHoveredMiddle = Color.FromArgb(0xF8, 0xFA, 0xF7),
                GridHeaderHoveredEnd = Color.FromArgb(0xF8, 0xFA, 0xF7),

                // When mouse presses an an item.
                GridHeaderPressedStart = Color.FromArgb(0xE6, 0xED, 0xE1),
                GridHeaderPressedMiddle = Color.FromArgb(0xE6, 0xED, 0xE1),
                GridHeaderPressedEnd = Color.FromArgb(0xE6, 0xED, 0xE1),

                GridHeaderFontColor = Color.FromArgb(0x5C, 0x66, 0x75), // The font color for headers (not for groups, nor for columns).

                GridMultilineHeaderSortFontColor = Color.FromArgb(0x48, 0x6C, 0x30),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(0x5B, 0x7E, 0x3C),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(0x48, 0x6C, 0x30),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(0x52, 0x77, 0x37)
            };

            // This is the general grid color set. The header set just above it is a separate
            // object with the same values as MainFormDataGridHeaderColors. Every Start/End pair
            // here holds one value, so any gradient between them draws as a flat fill. Background
            // 0xF8,0xFA,0xF7 and OddItemBackground 0xF7,0xF9,0xF5 differ by one step per channel,
            // which gives only a faint stripe on odd rows. Selection uses 0xE0,0xED,0xCE when
            // focused and the paler 0xED,0xF2,0xEA when inactive, with the accent 0x52,0x77,0x37
            // as the border. GridColor is white, slightly lighter than this Background.
            DataGridColors = new CustomDataGridColors
            {
                GroupsBackgroundStart = Color.FromArgb(0xF8, 0xFA, 0xF7), // The first group.
                GroupsBackgroundEnd = Color.FromArgb(0xF8, 0xFA, 0xF7), // The rest of the groups.
                GroupsForeground = Color.FromArgb(0x5C, 0x66, 0x75), // Font color in groups.
                GroupsBorder = Color.FromArgb(0xE8, 0xEE, 0xE4), // Group horizontal rule between groups.
                GroupsItemsCount = Color.FromArgb(0x78, 0x81, 0x8F),
                GroupsSelectedBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // When groups are selected.
                GroupsSelectedBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // When groups are selected.
                GroupsSelectedForeground = Color.FromArgb(0x1E, 0x25, 0x2E), // When groups are selected.
                GroupsFocusedBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // When groups are focused.
                GroupsFocusedBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // When groups are focused.
                Background = Color.FromArgb(0xF8, 0xFA, 0xF7), // Items and upper right corner.
                FontColor = Color.FromArgb(0x1E, 0x25, 0x2E), // Font color for items.
                OddItemBackground = Color.FromArgb(0xF7, 0xF9, 0xF5), // Odd-numbered rows.
                SelectedItemBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // Selected and focused item.
                SelectedItemBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // Selected and focused item.
                SelectedItemBackgroundInactiveStart = Color.FromArgb(0xED, 0xF2, 0xEA), // Selected and unfocused item.
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(0xED, 0xF2, 0xEA), // Selected and unfocused item.
                SubItemsBackgroundStart = Color.FromArgb(0xF4, 0xF7, 0xF2), // Sub-items (always present) that are not selected.
                SubItemsBackgroundEnd = Color.FromArgb(0xF4, 0xF7, 0xF2), // Sub-items (always present) that are not selected.
                SubItemsSelectedBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // Sub-items (always present) that are selected and focused.
                SubItemsSelectedBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // Sub-items (always present) that are selected and unfocused.
                SubItemsBackgroundInactiveStart = Color.FromArgb(0xED, 0xF2, 0xEA), // Sub-items (always present) that are selected and unfocused.
                SubItemsBackgroundInactiveEnd = Color.FromArgb(0xED, 0xF2, 0xEA), // Sub-items (always present) that are selected and unfocused.
                SubItemsFocusedBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // Sub-items (always present) that are focused but not selected.
                SubItemsFocusedBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // Sub-items (always present) that are focused but not selected.
                FocusedItemBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // Focused but not selected item.
                FocusedItemBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // Focused but not selected item.
                SelectedItemBorder = Color.FromArgb(0x52, 0x77, 0x37), // Border color when selected.
                DisabledItemBorder = Color.FromArgb(0xFF, 0xFF, 0xFF), // When not selected.
                SelectedItemFontColor = Color.FromArgb(0x1E, 0x25, 0x2E), // Font color when an item is selected.
                GridColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // The lines that show the grid.
                AddItemLineColor = Color.FromArgb(0x52, 0x77, 0x37), // Add new item line (folder, tag, account).
                AddItemLineForeColor = Color.FromArgb(0x5C, 0x66, 0x75), // Add new item font color.
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(0xF3, 0xE9, 0xB8),
                FolderNameRSVPBorderColor = Color.FromArgb(0xDB, 0xE5, 0xD4)
            };

            // Carries the same values as DataGridHeaderColors above, but as its own instance
            // created with new. Editing a color on one header set does not change the other, so a
            // change meant for both must be made in both initializers.
            MainFormDataGridHeaderColors = new CustomDataGridHeaderColors
            {
                GridHeaderBorder = Color.FromArgb(0xF8, 0xFA, 0xF7),

                // The header and row-header, cell-header.
                GridHeaderStart = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GridHeaderMiddle = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GridHeaderEnd = Color.FromArgb(0xFF, 0xFF, 0xFF),

                // When mouse hovers an an item.
                GridHeaderHoveredStart = Color.FromArgb(0xF8, 0xFA, 0xF7),
                GridHeaderHoveredMiddle = Color.FromArgb(0xF8, 0xFA, 0xF7),
                GridHeaderHoveredEnd = Color.FromArgb(0xF8, 0xFA, 0xF7),

                // When mouse presses an an item.
                GridHeaderPressedStart = Color.FromArgb(0xE6, 0xED, 0xE1),
                GridHeaderPressedMiddle = Color.FromArgb(0xE6, 0xED, 0xE1),
                GridHeaderPressedEnd = Color.FromArgb(0xE6, 0xED, 0xE1),

                GridHeaderFontColor = Color.FromArgb(0x5C, 0x66, 0x75), // The font color for headers (not for groups, nor for columns).

                GridMultilineHeaderSortFontColor = Color.FromArgb(0x48, 0x6C, 0x30),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(0x5B, 0x7E, 0x3C),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(0x48, 0x6C, 0x30),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(0x52, 0x77, 0x37)
            };

            // Main-form grid colors. They differ from DataGridColors in five places.
            // GroupsForeground is the darker 0x46,0x50,0x5F instead of 0x5C,0x66,0x75. Background
            // is white, with OddItemBackground 0xFB,0xFC,0xFA. GridColor is 0xE6,0xED,0xE1, so
            // grid lines show against the white rows. FolderNameRSVPBorderColor is
            // Color.Transparent, which has alpha 0 and so draws nothing. The selection, sub-item
            // and focus colors match the general grid value for value.
            MainFormDataGridColors = new CustomDataGridColors
            {
                GroupsBackgroundStart = Color.FromArgb(0xF8, 0xFA, 0xF7), // The first group.
                GroupsBackgroundEnd = Color.FromArgb(0xF8, 0xFA, 0xF7), // The rest of the groups.
                
                GroupsForeground = Color.FromArgb(0x46, 0x50, 0x5F), // Font color in groups.
                GroupsBorder = Color.FromArgb(0xE8, 0xEE, 0xE4), // Group horizontal rule between groups.
                GroupsItemsCount = Color.FromArgb(0x78, 0x81, 0x8F),
				
                GroupsSelectedBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // When groups are selected.
                GroupsSelectedBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // When groups are selected.
                GroupsSelectedForeground = Color.FromArgb(0x1E, 0x25, 0x2E), // When groups are selected.
                GroupsFocusedBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // When groups are focused.
                GroupsFocusedBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // When groups are focused.
                Background = Color.FromArgb(0xFF, 0xFF, 0xFF), // Items and upper right corner.
                FontColor = Color.FromArgb(0x1E, 0x25, 0x2E), // Font color for items.
                OddItemBackground = Color.FromArgb(0xFB, 0xFC, 0xFA), // Odd-numbered rows.
                SelectedItemBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // Selected and focused item.
                SelectedItemBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // Selected and focused item.
                SelectedItemBackgroundInactiveStart = Color.FromArgb(0xED, 0xF2, 0xEA), // Selected and unfocused item.
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(0xED, 0xF2, 0xEA), // Selected and unfocused item.
                SubItemsBackgroundStart = Color.FromArgb(0xF4, 0xF7, 0xF2), // Sub-items (always present) that are not selected.
                SubItemsBackgroundEnd = Color.FromArgb(0xF4, 0xF7, 0xF2), // Sub-items (always present) that are not selected.
                SubItemsSelectedBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // Sub-items (always present) that are selected and focused.
                SubItemsSelectedBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // Sub-items (always present) that are selected and unfocused.
                SubItemsBackgroundInactiveStart = Color.FromArgb(0xED, 0xF2, 0xEA), // Sub-items (always present) that are selected and unfocused.
                SubItemsBackgroundInactiveEnd = Color.FromArgb(0xED, 0xF2, 0xEA), // Sub-items (always present) that are selected and unfocused.
                SubItemsFocusedBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // Sub-items (always present) that are focused but not selected.
                SubItemsFocusedBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // Sub-items (always present) that are focused but not selected.
                FocusedItemBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // Focused but not selected item.
                FocusedItemBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // Focused but not selected item.
                SelectedItemBorder = Color.FromArgb(0x52, 0x77, 0x37), // Border color when selected.
                DisabledItemBorder = Color.FromArgb(0xFF, 0xFF, 0xFF), // When not selected.
                SelectedItemFontColor = Color.FromArgb(0x1E, 0x25, 0x2E), // Font color when an item is selected.
                GridColor = Color.FromArgb(0xE6, 0xED, 0xE1), // The lines that show the grid.
                AddItemLineColor = Color.FromArgb(0x52, 0x77, 0x37), // Add new item line (folder, tag, account).
                AddItemLineForeColor = Color.FromArgb(0x5C, 0x66, 0x75), // Add new item font color.
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(0xF3, 0xE9, 0xB8),
                FolderNameRSVPBorderColor = Color.Transparent
            };

            // Sidebar grid colors. The group and item backgrounds are all white, and so is
            // GridColor, so grid lines drawn in it match the row background. OddItemBackground
            // keeps the faint 0xF7,0xF9,0xF5 stripe, and FolderNameRSVPBorderColor returns to
            // 0xDB,0xE5,0xD4 as in the general grid. The selection and sub-item values equal those
            // of the other two grid sets.
            SidebarDataGridColors = new CustomDataGridColors
            {
                GroupsBackgroundStart = Color.FromArgb(0xFF, 0xFF, 0xFF), // The first group.
                GroupsBackgroundEnd = Color.FromArgb(0xFF, 0xFF, 0xFF), // The rest of the groups.

                GroupsForeground = Color.FromArgb(0x5C, 0x66, 0x75), // Font color in groups.
                GroupsBorder = Color.FromArgb(0xE8, 0xEE, 0xE4), // Group horizontal rule between groups.
                GroupsItemsCount = Color.FromArgb(0x78, 0x81, 0x8F),

                GroupsSelectedBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // When groups are selected.
                GroupsSelectedBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // When groups are selected.
                GroupsSelectedForeground = Color.FromArgb(0x1E, 0x25, 0x2E), // When groups are selected.
                GroupsFocusedBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // When groups are focused.
                GroupsFocusedBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // When groups are focused.
                Background = Color.FromArgb(0xFF, 0xFF, 0xFF), // Items and upper right corner.
                FontColor = Color.FromArgb(0x1E, 0x25, 0x2E), // Font color for items.
                OddItemBackground = Color.FromArgb(0xF7, 0xF9, 0xF5), // Odd-numbered rows.
                SelectedItemBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // Selected and focused item.
                SelectedItemBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // Selected and focused item.
                SelectedItemBackgroundInactiveStart = Color.FromArgb(0xED, 0xF2, 0xEA), // Selected and unfocused item.
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(0xED, 0xF2, 0xEA), // Selected and unfocused item.
                SubItemsBackgroundStart = Color.FromArgb(0xF4, 0xF7, 0xF2), // Sub-items (always present) that are not selected.
                SubItemsBackgroundEnd = Color.FromArgb(0xF4, 0xF7, 0xF2), // Sub-items (always present) that are not selected.
                SubItemsSelectedBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // Sub-items (always present) that are selected and focused.
                SubItemsSelectedBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // Sub-items (always present) that are selected and unfocused.
                SubItemsBackgroundInactiveStart = Color.FromArgb(0xED, 0xF2, 0xEA), // Sub-items (always present) that are selected and unfocused.
                SubItemsBackgroundInactiveEnd = Color.FromArgb(0xED, 0xF2, 0xEA), // Sub-items (always present) that are selected and unfocused.
                SubItemsFocusedBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // Sub-items (always present) that are focused but not selected.
                SubItemsFocusedBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // Sub-items (always present) that are focused but not selected.
                FocusedItemBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE), // Focused but not selected item.
                FocusedItemBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE), // Focused but not selected item.
                SelectedItemBorder = Color.FromArgb(0x52, 0x77, 0x37), // Border color when selected.
                DisabledItemBorder = Color.FromArgb(0xFF, 0xFF, 0xFF), // When not selected.
                SelectedItemFontColor = Color.FromArgb(0x1E, 0x25, 0x2E), // Font color when an item is selected.
                GridColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // The lines that show the grid.
                AddItemLineColor = Color.FromArgb(0x52, 0x77, 0x37), // Add new item line (folder, tag, account).
                AddItemLineForeColor = Color.FromArgb(0x5C, 0x66, 0x75), // Add new item font color.
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(0xF3, 0xE9, 0xB8),
                FolderNameRSVPBorderColor = Color.FromArgb(0xDB, 0xE5, 0xD4)
            };

            // Uses equal red, green and blue channels (0x5A each), a neutral gray. Most other
            // muted tones in this theme have a higher blue channel, such as 0x5C,0x66,0x75.
            NoItemsImageTintColor = Color.FromArgb(0x5A, 0x5A, 0x5A);
            // Takes the main accent 0x52,0x77,0x37, the same value used for selected grid borders
            // and the unread marker, so the snooze text matches the selection styling.
            MainFormGridSnoozeFontColor = Color.FromArgb(0x52, 0x77, 0x37); // Only used if UseColors is false.
            // Equals the grid sub-item background 0xF4,0xF7,0xF2, so the conversation count sits
            // on the same tint as sub-item rows.
            MainFormGridConversationCountBackground = Color.FromArgb(0xF4, 0xF7, 0xF2); // Only used if UseColors is false.
            MainFormGridConversationCountForeground = Color.FromArgb(0x1E, 0x25, 0x2E); // Only used if UseColors is false.

            // The tint for grid images is the dark 0x3D,0x46,0x54. The header tint on the next
            // line is the lighter 0x6E,0x78,0x87, so header icons render fainter than row icons.
            MainFormGridImageTintColor = Color.FromArgb(0x3D, 0x46, 0x54);
            MainFormGridHeaderImageTintColor = Color.FromArgb(0x6E, 0x78, 0x87);
            // White, like the main grid Background and GridHeaderStart/Middle/End, so the folder
            // header adds no tint of its own.
            MainFormGridFolderHeader = Color.FromArgb(0xFF, 0xFF, 0xFF); // Only used if UseColors is false.

            // All four sidebar background values, minimized and maximized, start and end, are
            // 0xF8,0xFA,0xF7. The sidebar therefore has one flat color in both states, and that
            // color is the one copied into the expanded box header below.
            SidebarMinimizedBackgroundStart = Color.FromArgb(0xF8, 0xFA, 0xF7);
            SidebarMinimizedBackgroundEnd = Color.FromArgb(0xF8, 0xFA, 0xF7);
            SidebarMaximizedBackgroundStart = Color.FromArgb(0xF8, 0xFA, 0xF7);
            SidebarMaximizedBackgroundEnd = Color.FromArgb(0xF8, 0xFA, 0xF7);
            // Uses the lighter accent 0x5B,0x7E,0x3C, also given to FocusedInputControlBorder and
            // the selected contact background, rather than the main accent 0x52,0x77,0x37.
            SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(0x5B, 0x7E, 0x3C);

            // The caption, the settings icon in both its normal and over states, and the box
            // header font all use 0x1E,0x25,0x2E. Hovering the settings icon therefore shows no
            // color change in this theme.
            SidebarContactDetailsCaptionForeground = Color.FromArgb(0x1E, 0x25, 0x2E);
            SidebarBoxSettingsIconOverColor = Color.FromArgb(0x1E, 0x25, 0x2E);
            SidebarBoxSettingsIconColor = Color.FromArgb(0x1E, 0x25, 0x2E);
            // Set to zero, the same value ItemHeaderFontSizeFactor gets further down. The two are
            // assigned separately, so changing one leaves the other at zero.
            SidebarBoxHeaderFontSizeFactor = 0;
            SidebarBoxHeaderFontColor = Color.FromArgb(0x1E, 0x25, 0x2E);
            // Subtitles use 0x78,0x81,0x8F, the same muted value as GroupsItemsCount in the grid
            // sets.
            SidebarBoxSubtitleFontColor = Color.FromArgb(0x78, 0x81, 0x8F);
            // Copies the value already stored in SidebarMaximizedBackgroundStart, which is
            // 0xF8,0xFA,0xF7 from the lines above. The copy must come after that assignment;
            // placed earlier, it would read whatever the property held before. Color is a struct,
            // so a later change to the sidebar background does not flow into this header.
            SidebarBoxExpandedHeaderStart = SidebarMaximizedBackgroundStart;
            // Same copy for the end color. It also relies on the sidebar assignments running
            // first, and it yields 0xF8,0xFA,0xF7.
            SidebarBoxExpandedHeaderEnd = SidebarMaximizedBackgroundEnd;
            // The first, second and time lines of sidebar grid rows use 0x1E,0x25,0x2E,
            // 0x50,0x5A,0x69 and 0x5C,0x66,0x75. These match MessagesMultilineFirstLineColor,
            // SecondLineColor and TimeColor below, so sidebar rows and message rows read alike.
            SidebarGridFirstLineColor = Color.FromArgb(0x1E, 0x25, 0x2E);
            SidebarGridSecondLineColor = Color.FromArgb(0x50, 0x5A, 0x69);
            SidebarGridTimeColor = Color.FromArgb(0x5C, 0x66, 0x75);

            // Popup forms get a flat white background, since start and end are equal. Their border
            // is 0xE8,0xEE,0xE4, the same as the grid GroupsBorder and LightLine.
            PopupFormBackgroundStart = Color.FromArgb(0xFF, 0xFF, 0xFF);
            PopupFormBackgroundEnd = Color.FromArgb(0xFF, 0xFF, 0xFF);
            PopupFormBorder = Color.FromArgb(0xE8, 0xEE, 0xE4);
            PopupFormForeground = Color.FromArgb(0x1E, 0x25, 0x2E);

            // The active search box border uses the main accent 0x52,0x77,0x37.
            SearchBoxActiveBorderColor = Color.FromArgb(0x52, 0x77, 0x37);

            // The three multiline text rows step from dark to light: 0x1E,0x25,0x2E, then
            // 0x50,0x5A,0x69, then 0x6E,0x78,0x87. This ranks the first line above the others. The
            // time color 0x5C,0x66,0x75 sits between the second and third rows.
            MessagesMultilineFirstLineColor = Color.FromArgb(0x1E, 0x25, 0x2E);
            MessagesMultilineSecondLineColor = Color.FromArgb(0x50, 0x5A, 0x69);
            MessagesMultilineThirdLineColor = Color.FromArgb(0x6E, 0x78, 0x87);
            MessagesMultilineTimeColor = Color.FromArgb(0x5C, 0x66, 0x75);

            // The unread marker uses the same accent as selection borders, 0x52,0x77,0x37.
            MessagesUnreadMarkerColor = Color.FromArgb(0x52, 0x77, 0x37);

            // Color.Transparent has alpha 0, so this hover flag color and the unread foreground on
            // the last line of this group paint nothing of their own.
            MessagesHoverFlagUnreadColor = Color.Transparent; // Only used if UseMessagesUnreadColorsByDefault is false.
            // Start and end are both 0xF5,0xFA,0xEF, so the unread background is a flat tint just
            // off white.
            MessagesUnreadBackgroundStart = Color.FromArgb(0xF5, 0xFA, 0xEF); // Only used if UseMessagesUnreadColorsByDefault is false.
            MessagesUnreadBackgroundEnd = Color.FromArgb(0xF5, 0xFA, 0xEF); // Only used if UseMessagesUnreadColorsByDefault is false.
            MessagesUnreadForeground = Color.Transparent; // Only used if UseMessagesUnreadColorsByDefault is false.

            // Turns the theme-wide unread defaults off. The notes on the four lines above tie
            // their values to this flag being false, so with it set to false those values are the
            // ones that apply.
            UseMessagesUnreadColorsByDefault = false;

            // The subject uses the main text color 0x1E,0x25,0x2E, like FormForeground and
            // FontColor in the grids.
            MailSubject = Color.FromArgb(0x1E, 0x25, 0x2E);

            // The message panel and the mail body are both white. The body text on the next line
            // is 0x2B,0x33,0x3F, a shade lighter than the main text color.
            MessagePanelBackground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            MailBackground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            MailForeground = Color.FromArgb(0x2B, 0x33, 0x3F);
            // MailLink, MailHeaderLink and the theme-wide Link share 0x48,0x6C,0x30. The visited
            // link on the next line is the much lighter 0x8F,0xAD,0x78, so followed links fade.
            MailLink = Color.FromArgb(0x48, 0x6C, 0x30);
            MailLinkVisited = Color.FromArgb(0x8F, 0xAD, 0x78);

            // Antiphishing bar.
            AntiphishingBarBackground = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Contextual replies options.
            ContextualRepliesColors = new Themes.ContextualRepliesColors.ContextualRepliesColors
            {
                ButtonColors =
                {
                    Normal =
                    {
                        Background = Color.FromArgb(255, 255, 255), // White.
                        Foreground = Color.FromArgb(18, 19, 22), // Black.
                        Border = Color.FromArgb(200, 200, 200)
                    },
                    Hover =
                    {
                        Background = Color.FromArgb(240, 240, 240),
                        Foreground = Color.FromArgb(18, 19, 22), // Black.
                        Border = Color.FromArgb(173, 173, 173)
                    }
                },
                DarkButtonColors =
                {
                    Normal =
                    {
                        Background = Color.FromArgb(35, 37, 35), // Gray 12.
                        Foreground = Color.FromArgb(210, 210, 210), // Gray 82.
                        Border = Color.FromArgb(200, 200, 200)
                    },
                    Hover =
                    {
                        Background = Color.FromArgb(82, 82, 82), // Gray 32.
                        Foreground = Color.FromArgb(227, 227, 227), // Gray 88.
                        Border = Color.FromArgb(227, 227, 227)
                    }
                },
                RoundedCorners = true
            };

            // Mail header colors (what is above the message body).
            MailHeaderBackground = Color.FromArgb(0xF4, 0xF7, 0xF2);
            // The header link uses 0x48,0x6C,0x30, the same value as MailLink and Link.
            MailHeaderLink = Color.FromArgb(0x48, 0x6C, 0x30);
            MailHeaderForeground = Color.FromArgb(0x5C, 0x66, 0x75);
            MailHeaderConversationLine = Color.FromArgb(0xDB, 0xE5, 0xD4);
            // On hover, the conversation count keeps the foreground 0x50,0x5A,0x69. Only its
            // background moves, from 0xED,0xF2,0xEA to 0xE4,0xEB,0xDE. The hover pair is set on
            // the next two lines.
            MailHeaderConversationCountForeground = Color.FromArgb(0x50, 0x5A, 0x69);
            MailHeaderConversationCountBackground = Color.FromArgb(0xED, 0xF2, 0xEA);
            MailHeaderConversationCountForegroundHover = Color.FromArgb(0x50, 0x5A, 0x69);
            MailHeaderConversationCountBackgroundHover = Color.FromArgb(0xE4, 0xEB, 0xDE);

            // Both form header colors are Color.Transparent, alpha 0. The header paints no fill,
            // and active and inactive headers look the same apart from anything drawn by other
            // properties.
            FormHeader = Color.Transparent; // Hidden.
            FormHeaderActive = Color.Transparent; // Hidden.
            // Active and inactive header text share 0x5C,0x66,0x75, so window activation does not
            // change the caption text color.
            FormHeaderForeground = Color.FromArgb(0x5C, 0x66, 0x75);
            FormHeaderActiveForeground = Color.FromArgb(0x5C, 0x66, 0x75);
            // Forms use 0xF8,0xFA,0xF7 as the background, with the main text color 0x1E,0x25,0x2E.
            FormBackground = Color.FromArgb(0xF8, 0xFA, 0xF7);
            FormForeground = Color.FromArgb(0x1E, 0x25, 0x2E);
            // Caption buttons are transparent at rest, with text 0x5C,0x66,0x75. Hover and checked
            // states switch to dark fills (0x56,0x70,0x41 and 0x43,0x60,0x2C) with white text. In
            // exactly those two states the Invert flags for image and arrow are true. Pressed
            // stays light (0xE6,0xED,0xE1) and does not invert. When changing a state's back color
            // between light and dark, the matching Invert flags should follow, or icons would lose
            // contrast.
            FormCaptionButtonColors = new Themes.ToolStripColors.CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White.
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(0xC8, 0xD7, 0xBD), // Gray-Green 80.
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White.
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(0x5C, 0x66, 0x75),
                ButtonHoverBackColor = Color.FromArgb(0x56, 0x70, 0x41), // Green 40.
                ButtonHoverTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White.
                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,
                ButtonCheckedBackColor = Color.FromArgb(0x43, 0x60, 0x2C), // Green 30.
                ButtonCheckedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White.
                ButtonPressedBackColor = Color.FromArgb(0xE6, 0xED, 0xE1),
                ButtonPressedTextColor = Color.FromArgb(0x5C, 0x66, 0x75),
                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(0x9A, 0xA3, 0xAF), // Gray 50.
                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };
            // The pressed caption background 0xE6,0xED,0xE1 equals ButtonPressedBackColor in
            // FormCaptionButtonColors above. Over and checked, on the next two lines, both use the
            // form background 0xF8,0xFA,0xF7. These three values are held separately from that
            // button set, so editing one does not update the other.
            FormCaptionButtonBackgroundPressed = Color.FromArgb(0xE6, 0xED, 0xE1);
            FormCaptionButtonBackgroundOver = Color.FromArgb(0xF8, 0xFA, 0xF7);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(0xF8, 0xFA, 0xF7);

            // The send and read mail forms are both white. They are a step brighter than the
            // generic FormBackground 0xF8,0xFA,0xF7.
            SendMailFormBackground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            ReadMailFormBackground = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Main form.
            MainFormBackgroundStart = Color.FromArgb(0xFF, 0xFF, 0xFF);
            // The main form background is flat white, since start and end are equal.
            MainFormBackgroundEnd = Color.FromArgb(0xFF, 0xFF, 0xFF);
            // The main form header is white, while its active variant is Color.Transparent and
            // paints nothing.
            MainFormHeader = Color.FromArgb(0xFF, 0xFF, 0xFF);
            MainFormHeaderActive = Color.Transparent;
            BorderLine = Color.FromArgb(0xCF, 0xDC, 0xC5);
            BorderLineActive = Color.Transparent;
            // DarkLine 0xDB,0xE5,0xD4 is a step darker than LightLine 0xE8,0xEE,0xE4 on the next
            // line. Many borders below reuse one or the other of these two values.
            DarkLine = Color.FromArgb(0xDB, 0xE5, 0xD4);
            LightLine = Color.FromArgb(0xE8, 0xEE, 0xE4);
            // The information bar background 0xFF,0xF6,0xD9 is the same value as
            // ChatStarredMessageBackColor. Its dark text 0x6B,0x5A,0x17 is set on the next line.
            InformationBarBackground = Color.FromArgb(0xFF, 0xF6, 0xD9);
            InformationBarForeground = Color.FromArgb(0x6B, 0x5A, 0x17);
            // The main form's information bar is plain white with the main text color, unlike the
            // tinted general information bar above.
            MainFormInformationBarBackground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            MainFormInformationBarForeground = Color.FromArgb(0x1E, 0x25, 0x2E);
            // Placeholder text 0x8D,0x96,0xA3 is lighter than Label 0x5C,0x66,0x75, so hints read
            // weaker than field labels.
            PlaceholderText = Color.FromArgb(0x8D, 0x96, 0xA3);
            // The theme-wide link color 0x48,0x6C,0x30 matches both mail link colors.
            Link = Color.FromArgb(0x48, 0x6C, 0x30);
            // A focused input border uses the lighter accent 0x5B,0x7E,0x3C. The generic
            // focused-control border on the next line is pure black 0x00,0x00,0x00. Unfocused
            // inputs fall back to BorderLine's 0xCF,0xDC,0xC5.
            FocusedInputControlBorder = Color.FromArgb(0x5B, 0x7E, 0x3C);
            FocusedControlBorder = Color.FromArgb(0x00, 0x00, 0x00);
            UnfocusedInputControlBorder = Color.FromArgb(0xCF, 0xDC, 0xC5);

            // Item header and boxes.
            ItemHeaderFontSizeFactor = 0;

            // Label.
            Label = Color.FromArgb(0x5C, 0x66, 0x75);
            // Disabled labels use 0x9A,0xA3,0xAF, the same value as ButtonDisabledTextColor in the
            // button sets and ScrollbarThumbHover.
            LabelDisabled = Color.FromArgb(0x9A, 0xA3, 0xAF);

            // TextBox.
            TextBoxBackground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            TextBoxForeground = Color.FromArgb(0x1E, 0x25, 0x2E);
            // Disabled and read-only text boxes share both colors: background 0xED,0xF2,0xEA and
            // text 0x5C,0x66,0x75. The two states look identical in this theme.
            TextBoxDisabledBackground = Color.FromArgb(0xED, 0xF2, 0xEA);
            TextBoxDisabledForeground = Color.FromArgb(0x5C, 0x66, 0x75);
            TextBoxReadOnlyBackground = Color.FromArgb(0xED, 0xF2, 0xEA);
            TextBoxReadOnlyForeground = Color.FromArgb(0x5C, 0x66, 0x75);
            // A contact token sits on 0xEE,0xF5,0xE4 with the accent border 0x52,0x77,0x37. When
            // selected, on the lines below, it becomes white text on a 0x5B,0x7E,0x3C fill with a
            // border of the same value, so the border merges into the fill.
            TextBoxContactForeground = Color.FromArgb(0x1E, 0x25, 0x2E);
            TextBoxContactBackground = Color.FromArgb(0xEE, 0xF5, 0xE4);
            TextBoxContactBorder = Color.FromArgb(0x52, 0x77, 0x37);
            TextBoxSelectedContactForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            TextBoxSelectedContactBackground = Color.FromArgb(0x5B, 0x7E, 0x3C);
            TextBoxSelectedContactBorder = Color.FromArgb(0x5B, 0x7E, 0x3C);
            // Text selection uses 0xD1,0xE3,0xB9, the same value as HoverBackground in both
            // month-calendar sets, with dark text on top.
            TextBoxHighlight = Color.FromArgb(0xD1, 0xE3, 0xB9);
            TextBoxHighlightText = Color.FromArgb(0x1E, 0x25, 0x2E);

            // The radio colors are created with new and handed to RadioButtonColors before any
            // state is filled. Each state below is then reached through the local variable and
            // edited in place.
            var radioButtonColors = new CustomRadioButtonColors();
            RadioButtonColors = radioButtonColors;

            // The cast to CustomRadioButtonStateColors throws InvalidCastException if the state
            // property holds some other type, so these assignments assume the concrete state type.
            // In the checked state, only InnerBorder carries color, 0x52,0x77,0x37; Border and
            // BorderShadow have alpha 0.
            var radioChecked = (CustomRadioButtonStateColors)radioButtonColors.CheckedColors;
            radioChecked.Background = Color.FromArgb(0xFF, 0xFF, 0xFF);
            radioChecked.Border = Color.Transparent;
            radioChecked.BorderShadow = Color.Transparent;
            radioChecked.InnerBorder = Color.FromArgb(0x52, 0x77, 0x37);

            // On checked hover, only the inner border changes, to the darker 0x40,0x5E,0x29.
            var radioCheckedHover = (CustomRadioButtonStateColors)radioButtonColors.CheckedHoverColors;
            radioCheckedHover.Background = Color.FromArgb(0xFF, 0xFF, 0xFF);
            radioCheckedHover.Border = Color.Transparent;
            radioCheckedHover.BorderShadow = Color.Transparent;
            radioCheckedHover.InnerBorder = Color.FromArgb(0x40, 0x5E, 0x29);

            // Unchecked radios reverse the checked pattern. The outer Border 0xDB,0xDB,0xDB and
            // shadow 0xE5,0xE5,0xE5 are visible, and InnerBorder is transparent.
            var radioUnchecked = (CustomRadioButtonStateColors)radioButtonColors.UncheckedColors;
            radioUnchecked.Background = Color.FromArgb(0xFF, 0xFF, 0xFF);
            radioUnchecked.Border = Color.FromArgb(0xDB, 0xDB, 0xDB);
            radioUnchecked.BorderShadow = Color.FromArgb(0xE5, 0xE5, 0xE5);
            radioUnchecked.InnerBorder = Color.Transparent;

            // On unchecked hover, the outer border takes 0x40,0x5E,0x29, the same value the inner
            // border gets on checked hover. The shadow stays at 0xE5,0xE5,0xE5.
            var radioUncheckedHover = (CustomRadioButtonStateColors)radioButtonColors.UncheckedHoverColors;
            radioUncheckedHover.Background = Color.FromArgb(0xFF, 0xFF, 0xFF);
            radioUncheckedHover.Border = Color.FromArgb(0x40, 0x5E, 0x29);
            radioUncheckedHover.BorderShadow = Color.FromArgb(0xE5, 0xE5, 0xE5);
            radioUncheckedHover.InnerBorder = Color.Transparent;

            // Disabled radios use neutral grays with equal channels and no accent. The checked one
            // has a 0xBC,0xBC,0xBC fill with a 0xED,0xED,0xED inner border.
            var radioDisabledChecked = (CustomRadioButtonStateColors)radioButtonColors.DisabledCheckedColors;
            radioDisabledChecked.Background = Color.FromArgb(0xBC, 0xBC, 0xBC);
            radioDisabledChecked.Border = Color.FromArgb(0xD6, 0xD6, 0xD6);
            radioDisabledChecked.BorderShadow = Color.Transparent;
            radioDisabledChecked.InnerBorder = Color.FromArgb(0xED, 0xED, 0xED);

            // A disabled unchecked radio has a 0xED,0xED,0xED fill and a matching shadow, which
            // leaves only the 0xDB,0xDB,0xDB border standing out.
            var radioDisabledUnchecked = (CustomRadioButtonStateColors)radioButtonColors.DisabledUncheckedColors;
            radioDisabledUnchecked.Background = Color.FromArgb(0xED, 0xED, 0xED);
            radioDisabledUnchecked.Border = Color.FromArgb(0xDB, 0xDB, 0xDB);
            radioDisabledUnchecked.BorderShadow = Color.FromArgb(0xED, 0xED, 0xED);
            radioDisabledUnchecked.InnerBorder = Color.Transparent;

            // Same pattern as the radio colors: create, assign to CheckBoxColors, then edit each
            // state through a cast. That cast throws InvalidCastException if a state is not a
            // CustomCheckBoxStateColors.
            var checkBoxColors = new CustomCheckBoxColors();
            CheckBoxColors = checkBoxColors;

            // A checked box is an accent fill 0x52,0x77,0x37 with a white checkmark and no border.
            var checkedState = (CustomCheckBoxStateColors)checkBoxColors.CheckedColors;
            checkedState.Background = Color.FromArgb(0x52, 0x77, 0x37);
            checkedState.Border = Color.Transparent;
            checkedState.Checkmark = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Checked-pressed repeats the checked values exactly, so pressing a checked box gives
            // no visible change.
            var checkedPressedState = (CustomCheckBoxStateColors)checkBoxColors.CheckedPressedColors;
            checkedPressedState.Background = Color.FromArgb(0x52, 0x77, 0x37);
            checkedPressedState.Border = Color.Transparent;
            checkedPressedState.Checkmark = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Checked hover lightens the fill to 0x5C,0x7F,0x43 and keeps the white mark.
            var checkedHoverState = (CustomCheckBoxStateColors)checkBoxColors.CheckedHoverColors;
            checkedHoverState.Background = Color.FromArgb(0x5C, 0x7F, 0x43);
            checkedHoverState.Border = Color.Transparent;
            checkedHoverState.Checkmark = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // A disabled checked box is gray: fill 0xED,0xED,0xED, border 0xDB,0xDB,0xDB, and mark
            // 0xBC,0xBC,0xBC.
            var checkedDisabledState = (CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledColors;
            checkedDisabledState.Background = Color.FromArgb(0xED, 0xED, 0xED);
            checkedDisabledState.Border = Color.FromArgb(0xDB, 0xDB, 0xDB);
            checkedDisabledState.Checkmark = Color.FromArgb(0xBC, 0xBC, 0xBC);

            // With a transparent Checkmark, an unchecked box draws only its white fill and
            // 0xDB,0xDB,0xDB border.
            var uncheckedState = (CustomCheckBoxStateColors)checkBoxColors.UncheckedColors;
            uncheckedState.Background = Color.FromArgb(0xFF, 0xFF, 0xFF);
            uncheckedState.Border = Color.FromArgb(0xDB, 0xDB, 0xDB);
            uncheckedState.Checkmark = Color.Transparent;

            // Unchecked-pressed equals unchecked, so a press gives no feedback until the state
            // flips.
            var uncheckedPressedState = (CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedColors;
            uncheckedPressedState.Background = Color.FromArgb(0xFF, 0xFF, 0xFF);
            uncheckedPressedState.Border = Color.FromArgb(0xDB, 0xDB, 0xDB);
            uncheckedPressedState.Checkmark = Color.Transparent;

            // Unchecked hover colors the border 0x40,0x5E,0x29, the same value radio buttons use
            // on unchecked hover.
            var uncheckedHoverState = (CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverColors;
            uncheckedHoverState.Background = Color.FromArgb(0xFF, 0xFF, 0xFF);
            uncheckedHoverState.Border = Color.FromArgb(0x40, 0x5E, 0x29);
            uncheckedHoverState.Checkmark = Color.Transparent;

            // A disabled unchecked box has the gray fill and border with no mark.
            var uncheckedDisabledState = (CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledColors;
            uncheckedDisabledState.Background = Color.FromArgb(0xED, 0xED, 0xED);
            uncheckedDisabledState.Border = Color.FromArgb(0xDB, 0xDB, 0xDB);
            uncheckedDisabledState.Checkmark = Color.Transparent;

            // Indeterminate uses the same fill, border and mark as checked. Any visual difference
            // between the two states has to come from the shape drawn, not from these colors.
            var indeterminateState = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateColors;
            indeterminateState.Background = Color.FromArgb(0x52, 0x77, 0x37);
            indeterminateState.Border = Color.Transparent;
            indeterminateState.Checkmark = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Indeterminate-pressed repeats indeterminate.
            var indeterminatePressedState = (CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedColors;
            indeterminatePressedState.Background = Color.FromArgb(0x52, 0x77, 0x37);
            indeterminatePressedState.Border = Color.Transparent;
            indeterminatePressedState.Checkmark = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // On hover, indeterminate darkens to 0x40,0x5E,0x29. Checked hover instead lightens to
            // 0x5C,0x7F,0x43, so hover moves these two states in opposite directions.
            var indeterminateHoverState = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverColors;
            indeterminateHoverState.Background = Color.FromArgb(0x40, 0x5E, 0x29);
            indeterminateHoverState.Border = Color.Transparent;
            indeterminateHoverState.Checkmark = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // A disabled indeterminate box uses the same grays as a disabled checked box.
            var indeterminateDisabledState = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledColors;
            indeterminateDisabledState.Background = Color.FromArgb(0xED, 0xED, 0xED);
            indeterminateDisabledState.Border = Color.FromArgb(0xDB, 0xDB, 0xDB);
            indeterminateDisabledState.Checkmark = Color.FromArgb(0xBC, 0xBC, 0xBC);

            // The Override states repeat the structure of the normal states with a separate color
            // family. The fill is 0x9C,0x06,0xDC, hover is 0x69,0x01,0x95, and the unchecked tint
            // is 0xEF,0xC7,0xFF, in place of 0x52,0x77,0x37, 0x40,0x5E,0x29 and white. Here
            // checked is an override fill with a white mark and no border.
            var checkedOverrideState = (CustomCheckBoxStateColors)checkBoxColors.CheckedOverrideColors;
            checkedOverrideState.Background = Color.FromArgb(0x9C, 0x06, 0xDC);
            checkedOverrideState.Border = Color.Transparent;
            checkedOverrideState.Checkmark = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Checked-pressed override equals checked override, as in the normal states.
            var checkedPressedOverrideState = (CustomCheckBoxStateColors)checkBoxColors.CheckedPressedOverrideColors;
            checkedPressedOverrideState.Background = Color.FromArgb(0x9C, 0x06, 0xDC);
            checkedPressedOverrideState.Border = Color.Transparent;
            checkedPressedOverrideState.Checkmark = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Checked hover override darkens to 0x69,0x01,0x95. In the normal states, checked
            // hover lightens instead.
            var checkedHoverOverrideState = (CustomCheckBoxStateColors)checkBoxColors.CheckedHoverOverrideColors;
            checkedHoverOverrideState.Background = Color.FromArgb(0x69, 0x01, 0x95);
            checkedHoverOverrideState.Border = Color.Transparent;
            checkedHoverOverrideState.Checkmark = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Disabled override states reuse the normal disabled grays unchanged, so a disabled
            // box looks the same with or without override.
            var checkedDisabledOverrideState = (CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledOverrideColors;
            checkedDisabledOverrideState.Background = Color.FromArgb(0xED, 0xED, 0xED);
            checkedDisabledOverrideState.Border = Color.FromArgb(0xDB, 0xDB, 0xDB);
            checkedDisabledOverrideState.Checkmark = Color.FromArgb(0xBC, 0xBC, 0xBC);

            // Unchecked override is not white like normal unchecked. It gets the 0xEF,0xC7,0xFF
            // fill and a 0x9C,0x06,0xDC border, with no mark.
            var uncheckedOverrideState = (CustomCheckBoxStateColors)checkBoxColors.UncheckedOverrideColors;
            uncheckedOverrideState.Background = Color.FromArgb(0xEF, 0xC7, 0xFF);
            uncheckedOverrideState.Border = Color.FromArgb(0x9C, 0x06, 0xDC);
            uncheckedOverrideState.Checkmark = Color.Transparent;

            // Unchecked-pressed override repeats unchecked override.
            var uncheckedPressedOverrideState = (CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedOverrideColors;
            uncheckedPressedOverrideState.Background = Color.FromArgb(0xEF, 0xC7, 0xFF);
            uncheckedPressedOverrideState.Border = Color.FromArgb(0x9C, 0x06, 0xDC);
            uncheckedPressedOverrideState.Checkmark = Color.Transparent;

            // Unchecked hover override keeps the tinted fill and darkens the border to
            // 0x69,0x01,0x95.
            var uncheckedHoverOverrideState = (CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverOverrideColors;
            uncheckedHoverOverrideState.Background = Color.FromArgb(0xEF, 0xC7, 0xFF);
            uncheckedHoverOverrideState.Border = Color.FromArgb(0x69, 0x01, 0x95);
            uncheckedHoverOverrideState.Checkmark = Color.Transparent;

            // Same disabled grays as the normal unchecked disabled state.
            var uncheckedDisabledOverrideState = (CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledOverrideColors;
            uncheckedDisabledOverrideState.Background = Color.FromArgb(0xED, 0xED, 0xED);
            uncheckedDisabledOverrideState.Border = Color.FromArgb(0xDB, 0xDB, 0xDB);
            uncheckedDisabledOverrideState.Checkmark = Color.Transparent;

            // Indeterminate override equals checked override.
            var indeterminateOverrideState = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateOverrideColors;
            indeterminateOverrideState.Background = Color.FromArgb(0x9C, 0x06, 0xDC);
            indeterminateOverrideState.Border = Color.Transparent;
            indeterminateOverrideState.Checkmark = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Indeterminate-pressed override repeats indeterminate override.
            var indeterminatePressedOverrideState = (CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedOverrideColors;
            indeterminatePressedOverrideState.Background = Color.FromArgb(0x9C, 0x06, 0xDC);
            indeterminatePressedOverrideState.Border = Color.Transparent;
            indeterminatePressedOverrideState.Checkmark = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Indeterminate hover override uses 0x69,0x01,0x95, the same value as checked hover
            // override. This differs from the normal states, where indeterminate and checked hover
            // disagree.
            var indeterminateHoverOverrideState = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverOverrideColors;
            indeterminateHoverOverrideState.Background = Color.FromArgb(0x69, 0x01, 0x95);
            indeterminateHoverOverrideState.Border = Color.Transparent;
            indeterminateHoverOverrideState.Checkmark = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Disabled indeterminate override uses the shared disabled grays.
            var indeterminateDisabledOverrideState = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledOverrideColors;
            indeterminateDisabledOverrideState.Background = Color.FromArgb(0xED, 0xED, 0xED);
            indeterminateDisabledOverrideState.Border = Color.FromArgb(0xDB, 0xDB, 0xDB);
            indeterminateDisabledOverrideState.Checkmark = Color.FromArgb(0xBC, 0xBC, 0xBC);

            // Toggle colors are not set value by value. They are read from checkBoxColors, and the
            // call comes only after every checkbox state above has been set, so what it reads is
            // the finished Pistachio values. Moving the call earlier would hand it states that are
            // still unfilled.
            var toggleColors = new CustomToggleColors();
            ToggleColors = toggleColors;
            toggleColors.ReadFromCheckBoxColors(checkBoxColors);

            // Both splitter-line flags are on. The line colors they would use come from properties
            // such as DarkLine, LightLine and BorderLine set elsewhere in this constructor.
            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;

            // Group headers use the sub-item tint 0xF4,0xF7,0xF2 with the main text color.
            GroupHeaderBackground = Color.FromArgb(0xF4, 0xF7, 0xF2);
            GroupHeaderForeground = Color.FromArgb(0x1E, 0x25, 0x2E);

            // Wizard headers take the form background 0xF8,0xFA,0xF7.
            WizardHeaderBackground = Color.FromArgb(0xF8, 0xFA, 0xF7);
            WizardHeaderForeground = Color.FromArgb(0x1E, 0x25, 0x2E);

            // Tree view colors for general use. First-level nodes use the dark 0x30,0x47,0x1F
            // instead of the normal text color. Selection reuses the grid values: 0xE0,0xED,0xCE
            // fill with an accent border when active, and 0xED,0xF2,0xEA with a transparent border
            // when inactive. Item images take the accent 0x52,0x77,0x37, except inactive selected
            // ones, which fall to 0x6E,0x78,0x87.
            TreeViewColors = new Themes.TreeViewColors.CustomTreeViewColors
            {
                FirstLevelForeground = Color.FromArgb(0x30, 0x47, 0x1F),
                Foreground = Color.FromArgb(0x1E, 0x25, 0x2E),
                Background = Color.FromArgb(0xFF, 0xFF, 0xFF),
                SelectedInactiveItemForeground = Color.FromArgb(0x1E, 0x25, 0x2E),
                SelectedItemForeground = Color.FromArgb(0x1E, 0x25, 0x2E),
                SelectedItemBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE),
                SelectedItemBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE),
                SelectedItemBorder = Color.FromArgb(0x52, 0x77, 0x37),
                SelectedInactiveItemBackgroundStart = Color.FromArgb(0xED, 0xF2, 0xEA),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(0xED, 0xF2, 0xEA),
                SelectedInactiveItemBorder = Color.Transparent,
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(0x48, 0x6C, 0x30),
                UnselectableNodeForeground = Color.FromArgb(0x6d, 0x6d, 0x6d),
                ItemImageColor = Color.FromArgb(0x52, 0x77, 0x37),
                SelectedItemImageColor = Color.FromArgb(0x52, 0x77, 0x37),
                SelectedInactiveItemImageColor = Color.FromArgb(0x6E, 0x78, 0x87)
            };

            // Matches TreeViewColors above in every value except Background, which is
            // 0xF8,0xFA,0xF7 here instead of white. It is a separate instance, so a shared change
            // must be written in both.
            MainFormTreeViewColors = new Themes.TreeViewColors.CustomTreeViewColors
            {
                FirstLevelForeground = Color.FromArgb(0x30, 0x47, 0x1F),
                Foreground = Color.FromArgb(0x1E, 0x25, 0x2E),
                Background = Color.FromArgb(0xF8, 0xFA, 0xF7),
                SelectedInactiveItemForeground = Color.FromArgb(0x1E, 0x25, 0x2E),
                SelectedItemForeground = Color.FromArgb(0x1E, 0x25, 0x2E),
                SelectedItemBackgroundStart = Color.FromArgb(0xE0, 0xED, 0xCE),
                SelectedItemBackgroundEnd = Color.FromArgb(0xE0, 0xED, 0xCE),
                SelectedItemBorder = Color.FromArgb(0x52, 0x77, 0x37),
                SelectedInactiveItemBackgroundStart = Color.FromArgb(0xED, 0xF2, 0xEA),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(0xED, 0xF2, 0xEA),
                SelectedInactiveItemBorder = Color.Transparent,
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(0x48, 0x6C, 0x30),
                UnselectableNodeForeground = Color.FromArgb(0x6d, 0x6d, 0x6d),
                ItemImageColor = Color.FromArgb(0x52, 0x77, 0x37),
                SelectedItemImageColor = Color.FromArgb(0x52, 0x77, 0x37),
                SelectedInactiveItemImageColor = Color.FromArgb(0x6E, 0x78, 0x87)
            };

            // Attachments.
            AttachmentCornerRadius = 100;
            // Attachments rest on 0xF8,0xFA,0xF7 with a 0xDB,0xE5,0xD4 border. When selected, the
            // fill becomes 0x5B,0x7E,0x3C, the text white and the border 0x5C,0x66,0x75.
            AttachmentBackground = Color.FromArgb(0xF8, 0xFA, 0xF7);
            AttachmentBorder = Color.FromArgb(0xDB, 0xE5, 0xD4);
            AttachmentSelectedBorder = Color.FromArgb(0x5C, 0x66, 0x75);
            AttachmentSelectedBackground = Color.FromArgb(0x5B, 0x7E, 0x3C);
            // The inactive arrow color 0x78,0x81,0x8F is the muted value also used for grid item
            // counts.
            AttachmentsInactiveArrows = Color.FromArgb(0x78, 0x81, 0x8F);
            AttachmentText = Color.FromArgb(0x1E, 0x25, 0x2E);
            AttachmentSelectedText = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Message detail attachments.
            MessageDetailAttachmentCornerRadius = 100;
            // The message-detail attachment colors repeat the attachment values above one for one:
            // border, selected border, selected background, text, selected text and background.
            // They are kept in separate properties, so edits must be mirrored.
            MessageDetailAttachmentBorder = Color.FromArgb(0xDB, 0xE5, 0xD4);
            MessageDetailAttachmentSelectedBorder = Color.FromArgb(0x5C, 0x66, 0x75);
            MessageDetailAttachmentSelectedBackground = Color.FromArgb(0x5B, 0x7E, 0x3C);
            MessageDetailAttachmentText = Color.FromArgb(0x1E, 0x25, 0x2E);
            MessageDetailAttachmentSelectedText = Color.FromArgb(0xFF, 0xFF, 0xFF);
            MessageDetailAttachmentBackground = Color.FromArgb(0xF8, 0xFA, 0xF7);

            // Category.
            CategoryCornerRadius = 100;

            // Pop-up windows.
            NotificationWindowHeaderIconColor = Color.FromArgb(0x5C, 0x66, 0x75);
            // The header icon brightens from 0x5C,0x66,0x75 to the main text color 0x1E,0x25,0x2E
            // on hover.
            NotificationWindowHeaderIconOverColor = Color.FromArgb(0x1E, 0x25, 0x2E);
            NotificationWindowHeaderForeground = Color.FromArgb(0x1E, 0x25, 0x2E);
            NotificationWindowForeground = Color.FromArgb(0x1E, 0x25, 0x2E);
            // Secondary notification text uses 0x50,0x5A,0x69, the second-line color of multiline
            // rows.
            NotificationWindowGrayText = Color.FromArgb(0x50, 0x5A, 0x69);
            // Notification body and header each have equal start and end values: white for the
            // body, 0xF8,0xFA,0xF7 for the header. Whatever gradient angle is set, these fills
            // come out flat.
            NotificationWindowBackgroundStart = Color.FromArgb(0xFF, 0xFF, 0xFF);
            NotificationWindowBackgroundEnd = Color.FromArgb(0xFF, 0xFF, 0xFF);
            NotificationWindowHeaderStart = Color.FromArgb(0xF8, 0xFA, 0xF7);
            NotificationWindowHeaderEnd = Color.FromArgb(0xF8, 0xFA, 0xF7);
            // The header has no border of its own. The outer border 0xE8,0xEE,0xE4 on the next
            // line frames the whole window.
            NotificationWindowHeaderBorder = Color.Transparent;
            NotificationWindowBorder = Color.FromArgb(0xE8, 0xEE, 0xE4);
            // The angle is zero. Because each start/end pair above is a single color, this angle
            // has no visible effect in this theme.
            NotificationWindowBackgroundGradientAngle = 0;
            NotificationWindowUseRoundedCorners = true;

            // Both count backgrounds and both outlines are Color.Transparent, so a count shows as
            // colored text only. Normal counts use the accent 0x52,0x77,0x37 and warnings use
            // 0xD5,0x30,0x3E.
            UnreadCountBackground = Color.Transparent;
            UnreadCountWarningBackground = Color.Transparent;
            UnreadCountForeground = Color.FromArgb(0x52, 0x77, 0x37);
            UnreadCountWarningForeground = Color.FromArgb(0xD5, 0x30, 0x3E);
            UnreadCountOutline = Color.Transparent;
            UnreadCountWarningOutline = Color.Transparent;
            // The account warning 0xC7,0x7E,0x0C gets the lighter 0xD8,0x94,0x25 on hover.
            AccountWarning = Color.FromArgb(0xC7, 0x7E, 0x0C);
            AccountWarningHover = Color.FromArgb(0xD8, 0x94, 0x25);
            // Recent counts and the recent dot share 0xD5,0x30,0x3E with the unread warning, the
            // calendar current-time line and the chat new-message separator.
            RecentCountForeground = Color.FromArgb(0xD5, 0x30, 0x3E);
            RecentCountBackground = Color.Transparent;
            RecentCountOutline = Color.Transparent;
            RecentDotBackground = Color.FromArgb(0xD5, 0x30, 0x3E);
            RecentDotOutline = Color.Transparent;
            // The radius is 100, far larger than any dot here. This is the same large radius given
            // to attachments, categories and the tab dots.
            RecentDotCornerRadius = 100;

            // The recent and unread badge text colors differ, 0xD5,0x30,0x3E against
            // 0x1E,0x25,0x2E, but both badges share the 0xE4,0xEB,0xDE background set on the lines
            // below.
            CategoryTabRecentCountBadgeForeground = Color.FromArgb(0xD5, 0x30, 0x3E); // Only used if UseColors is false.
            CategoryTabUnreadCountBadgeForeground = Color.FromArgb(0x1E, 0x25, 0x2E); // Only used if UseColors is false.
            CategoryTabRecentCountBadgeBackground = Color.FromArgb(0xE4, 0xEB, 0xDE); // Only used if UseColors is false.
            CategoryTabUnreadCountBadgeBackground = Color.FromArgb(0xE4, 0xEB, 0xDE); // Only used if UseColors is false.
            // Badge outlines are transparent, so a badge shows only its fill.
            CategoryTabRecentCountBadgeOutline = Color.Transparent;
            CategoryTabUnreadCountBadgeOutline = Color.Transparent;
            // Badges use radius 4, unlike the 100 given to the dots below.
            CategoryTabRecentCountBadgeCornerRadius = 4;
            CategoryTabUnreadCountBadgeCornerRadius = 4;
            // Both badges sit at 50 percent for their vertical offset. Their text is set at 80
            // percent by the font-size percentage on the next line after these offsets.
            CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabCountBadgeFontSizePercentage = 80;
            // Tab dots repeat the count colors: recent 0xD5,0x30,0x3E and unread accent
            // 0x52,0x77,0x37. Their outlines are transparent.
            CategoryTabRecentDotBackground = Color.FromArgb(0xD5, 0x30, 0x3E); // Only used if UseColors is false.
            CategoryTabUnreadDotBackground = Color.FromArgb(0x52, 0x77, 0x37); // Only used if UseColors is false.
            CategoryTabRecentDotOutline = Color.Transparent;
            CategoryTabUnreadDotOutline = Color.Transparent;
            CategoryTabRecentDotCornerRadius = 100;
            CategoryTabUnreadDotCornerRadius = 100;
            // Dots are 5 in diameter with radius 100. Both the recent and unread dot use a 50
            // percent vertical offset.
            CategoryTabDotDiameter = 5;
            CategoryTabRecentDotVerticalOffsetPercentage = 50;
            CategoryTabUnreadDotVerticalOffsetPercentage = 50;

            // The widget header, background and border all equal 0xE6,0xED,0xE1, so no edge
            // separates the header from the body. The dark header font 0x33,0x3C,0x49 gives the
            // contrast on that fill.
            WidgetHeaderStart = Color.FromArgb(0xE6, 0xED, 0xE1);
            WidgetHeaderEnd = Color.FromArgb(0xE6, 0xED, 0xE1);
            WidgetHeaderFontColorDark = Color.FromArgb(0x33, 0x3C, 0x49);
            WidgetHeaderFontColorLight = Color.FromArgb(0xE6, 0xED, 0xE1);
            WidgetBackgroundStart = Color.FromArgb(0xE6, 0xED, 0xE1);
            WidgetBackgroundEnd = Color.FromArgb(0xE6, 0xED, 0xE1);
            WidgetBorder = Color.FromArgb(0xE6, 0xED, 0xE1);

            // Calendar colors. Headers are 0xF8,0xFA,0xF7 and today's header is 0xED,0xF2,0xEA.
            // Working hours are white and non-working hours 0xF8,0xFA,0xF7. The selected day uses
            // the grid selection tint 0xE0,0xED,0xCE. Today's circle is the accent with white
            // text, and the current-time line is 0xD5,0x30,0x3E. Both gradient and transparency
            // options for events are false, so events are drawn opaque and without gradients.
            CalendarColors = new CustomCalendarColors
            {
                AllDayBackground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HeaderBackgroundStart = Color.FromArgb(0xF8, 0xFA, 0xF7),
                HeaderBackgroundEnd = Color.FromArgb(0xF8, 0xFA, 0xF7),
                TodayHeaderBackgroundStart = Color.FromArgb(0xED, 0xF2, 0xEA),
                TodayHeaderBackgroundEnd = Color.FromArgb(0xED, 0xF2, 0xEA),
                HoursBackground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                MainNavigationBackground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                MainNavigationForeground = Color.FromArgb(0x1E, 0x25, 0x2E),
                HeaderFontColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                TodayHeaderFontColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                SubheaderBackground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                Background = Color.FromArgb(0xFF, 0xFF, 0xFF),
                WorkingHoursBackground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                NonWorkingHoursBackground = Color.FromArgb(0xF8, 0xFA, 0xF7),
                AllDayFontColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                HoursFontColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                SelectedDayBackground = Color.FromArgb(0xE0, 0xED, 0xCE),
                GridStrongLine = Color.FromArgb(0xE8, 0xEE, 0xE4),
                GridLightLine = Color.FromArgb(0xF4, 0xF7, 0xF2),
                GridVeryLightLine = Color.FromArgb(0xE8, 0xEE, 0xE4),
                GridDarkLine = Color.FromArgb(0xE8, 0xEE, 0xE4),
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(0x8D, 0x96, 0xA3),
                MonthViewTodayBorder = Color.FromArgb(0x52, 0x77, 0x37),
                MonthViewDayHeaderFontColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                MonthViewDayHeaderStart = Color.Transparent,
                MonthViewDayHeaderEnd = Color.Transparent,
                EvenMonthBackground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HeaderBorder = Color.FromArgb(0xCF, 0xDC, 0xC5),
                CurrentTimeLine = Color.FromArgb(0xD5, 0x30, 0x3E),
                SelectedEventBorder = Color.FromArgb(0x1E, 0x25, 0x2E),
                InvitationBorder = Color.FromArgb(0xE6, 0xED, 0xE1),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HeaderTodayCircleColor = Color.FromArgb(0x52, 0x77, 0x37),
                TodayLinkColor = Color.FromArgb(0x48, 0x6C, 0x30),
                MoreEventsLinkColor = Color.FromArgb(0x48, 0x6C, 0x30),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(0xF0, 0xF4, 0xED),
                AllAttendeesFreebusyFontColor = Color.FromArgb(0x1E, 0x25, 0x2E)
            };

            // Repeats CalendarColors above value for value. It is its own instance, so a color
            // changed in one calendar set stays unchanged in the other.
            SidebarCalendarColors = new CustomCalendarColors
            {
                AllDayBackground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HeaderBackgroundStart = Color.FromArgb(0xF8, 0xFA, 0xF7),
                HeaderBackgroundEnd = Color.FromArgb(0xF8, 0xFA, 0xF7),
                TodayHeaderBackgroundStart = Color.FromArgb(0xED, 0xF2, 0xEA),
                TodayHeaderBackgroundEnd = Color.FromArgb(0xED, 0xF2, 0xEA),
                HoursBackground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                MainNavigationBackground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                MainNavigationForeground = Color.FromArgb(0x1E, 0x25, 0x2E),
                HeaderFontColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                TodayHeaderFontColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                SubheaderBackground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                Background = Color.FromArgb(0xFF, 0xFF, 0xFF),
                WorkingHoursBackground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                NonWorkingHoursBackground = Color.FromArgb(0xF8, 0xFA, 0xF7),
                AllDayFontColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                HoursFontColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                SelectedDayBackground = Color.FromArgb(0xE0, 0xED, 0xCE),
                GridStrongLine = Color.FromArgb(0xE8, 0xEE, 0xE4),
                GridLightLine = Color.FromArgb(0xF4, 0xF7, 0xF2),
                GridVeryLightLine = Color.FromArgb(0xE8, 0xEE, 0xE4),
                GridDarkLine = Color.FromArgb(0xE8, 0xEE, 0xE4),
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(0x8D, 0x96, 0xA3),
                MonthViewTodayBorder = Color.FromArgb(0x52, 0x77, 0x37),
                MonthViewDayHeaderFontColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                MonthViewDayHeaderStart = Color.Transparent,
                MonthViewDayHeaderEnd = Color.Transparent,
                EvenMonthBackground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HeaderBorder = Color.FromArgb(0xCF, 0xDC, 0xC5),
                CurrentTimeLine = Color.FromArgb(0xD5, 0x30, 0x3E),
                SelectedEventBorder = Color.FromArgb(0x1E, 0x25, 0x2E),
                InvitationBorder = Color.FromArgb(0xE6, 0xED, 0xE1),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HeaderTodayCircleColor = Color.FromArgb(0x52, 0x77, 0x37),
                TodayLinkColor = Color.FromArgb(0x48, 0x6C, 0x30),
                MoreEventsLinkColor = Color.FromArgb(0x48, 0x6C, 0x30),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(0xF0, 0xF4, 0xED),
                AllAttendeesFreebusyFontColor = Color.FromArgb(0x1E, 0x25, 0x2E)
            };

            // Date picker calendar. Today is a filled accent 0x52,0x77,0x37 with white text, hover
            // is 0xD1,0xE3,0xB9, and the selection uses the same 0xE8,0xEE,0xE4 for both fill and
            // border, so the border does not stand out from the fill.
            DateTimePickerCalendarColors = new CustomMonthCalendarColors
            {
                Arrow = Color.FromArgb(0x46, 0x50, 0x5F),
                Background = Color.FromArgb(0xFF, 0xFF, 0xFF),
                Foreground = Color.FromArgb(0x1E, 0x25, 0x2E),
                HeaderForeground = Color.FromArgb(0x1E, 0x25, 0x2E),
                HigherViewHeaderForeground = Color.FromArgb(0x48, 0x6C, 0x30),
                HoverBackground = Color.FromArgb(0xD1, 0xE3, 0xB9),
                InactiveForeground = Color.FromArgb(0x46, 0x50, 0x5F),
                SelectionBackground = Color.FromArgb(0xE8, 0xEE, 0xE4),
                SelectionBorder = Color.FromArgb(0xE8, 0xEE, 0xE4),
                SelectionForeground = Color.FromArgb(0x1E, 0x25, 0x2E),
                TodayBackground = Color.FromArgb(0x52, 0x77, 0x37),
                TodayForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                TodayLinkForeground = Color.FromArgb(0x48, 0x6C, 0x30),
            };
            // Same as the date picker set except for two values: Background is 0xF8,0xFA,0xF7 to
            // match the sidebar, and HeaderForeground is the lighter 0x46,0x50,0x5F.
            SidebarDateSelectorColors = new CustomMonthCalendarColors
            {
                Arrow = Color.FromArgb(0x46, 0x50, 0x5F),
                Background = Color.FromArgb(0xF8, 0xFA, 0xF7),
                Foreground = Color.FromArgb(0x1E, 0x25, 0x2E),
                HeaderForeground = Color.FromArgb(0x46, 0x50, 0x5F),
                HigherViewHeaderForeground = Color.FromArgb(0x48, 0x6C, 0x30),
                HoverBackground = Color.FromArgb(0xD1, 0xE3, 0xB9),
                InactiveForeground = Color.FromArgb(0x46, 0x50, 0x5F),
                SelectionBackground = Color.FromArgb(0xE8, 0xEE, 0xE4),
                SelectionBorder = Color.FromArgb(0xE8, 0xEE, 0xE4),
                SelectionForeground = Color.FromArgb(0x1E, 0x25, 0x2E),
                TodayBackground = Color.FromArgb(0x52, 0x77, 0x37),
                TodayForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                TodayLinkForeground = Color.FromArgb(0x48, 0x6C, 0x30),
            };
            // The tasks header matches the sidebar background. The dragged-task pointer uses the
            // warning 0xD5,0x30,0x3E.
            CalendarTasksHeaderBackground = Color.FromArgb(0xF8, 0xFA, 0xF7);
            CalendarTasksDraggedTaskPointer = Color.FromArgb(0xD5, 0x30, 0x3E);

            DateSelectorForeground = Color.FromArgb(0x1E, 0x25, 0x2E);
            // The delimiter between week numbers is 0xDB,0xE5,0xD4, the DarkLine value. The week
            // numbers themselves are 0x5C,0x66,0x75.
            DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(0xDB, 0xE5, 0xD4);
            DateSelectorWeekNumbers = Color.FromArgb(0x5C, 0x66, 0x75);
            DateSelectorInactiveForeground = Color.FromArgb(0x46, 0x50, 0x5F);
            // The selection border and both gradient stops are 0xE8,0xEE,0xE4. As in the month
            // calendars above, the selection reads as a flat patch with no visible outline.
            DateSelectorSelectionBorder = Color.FromArgb(0xE8, 0xEE, 0xE4);
            DateSelectorSelectionBackgroundStart = Color.FromArgb(0xE8, 0xEE, 0xE4);
            DateSelectorSelectionBackgroundEnd = Color.FromArgb(0xE8, 0xEE, 0xE4);
            UseRoundedCornersForDateSelector = true;

            // Item cards (classical view, non-Outlook like).
            BusinessCardsColors = new CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(0x1E, 0x25, 0x2E),
                CardsBorder = Color.FromArgb(0xDB, 0xE5, 0xD4),
                CardsSelectedBorder = Color.FromArgb(0x5B, 0x7E, 0x3C),
                CardsSelectedBackground = Color.FromArgb(0xE0, 0xED, 0xCE),
                CardsSelectedInactiveBackground = Color.FromArgb(0xED, 0xF2, 0xEA),
                Background = Color.FromArgb(0xFF, 0xFF, 0xFF), // The background behind the cards.
                CardsBackground = Color.FromArgb(0xFF, 0xFF, 0xFF), // The background of the cards
                CardsHorizontalLine = Color.Transparent,
            };
            // Same values as BusinessCardsColors above, in a separate instance.
            AttachmentCardsColors = new CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(0x1E, 0x25, 0x2E),
                CardsBorder = Color.FromArgb(0xDB, 0xE5, 0xD4),
                CardsSelectedBorder = Color.FromArgb(0x5B, 0x7E, 0x3C),
                CardsSelectedBackground = Color.FromArgb(0xE0, 0xED, 0xCE),
                CardsSelectedInactiveBackground = Color.FromArgb(0xED, 0xF2, 0xEA),
                Background = Color.FromArgb(0xFF, 0xFF, 0xFF), // The background behind the cards.
                CardsBackground = Color.FromArgb(0xFF, 0xFF, 0xFF), // The background of the cards
                CardsHorizontalLine = Color.Transparent
            };
            // Differs from the business and attachment card sets only in CardsBorder, which is
            // transparent here, so unselected cards have no outline.
            CardsColors = new CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(0x1E, 0x25, 0x2E),
                CardsBorder = Color.Transparent,
                CardsSelectedBorder = Color.FromArgb(0x5B, 0x7E, 0x3C),
                CardsSelectedBackground = Color.FromArgb(0xE0, 0xED, 0xCE),
                CardsSelectedInactiveBackground = Color.FromArgb(0xED, 0xF2, 0xEA),
                Background = Color.FromArgb(0xFF, 0xFF, 0xFF), // The background behind the cards.
                CardsBackground = Color.FromArgb(0xFF, 0xFF, 0xFF), // The background of the cards
                CardsHorizontalLine = Color.Transparent
            };
            // Wizard cards have a transparent card background over a 0xED,0xF2,0xEA backdrop. Each
            // unselected card therefore shows the backdrop through it, and only selection paints a
            // card fill of its own.
            WizardCardsColors = new CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(0x1E, 0x25, 0x2E),
                CardsBorder = Color.Transparent,
                CardsSelectedBorder = Color.FromArgb(0x5B, 0x7E, 0x3C),
                CardsSelectedBackground = Color.FromArgb(0xE0, 0xED, 0xCE),
                CardsSelectedInactiveBackground = Color.FromArgb(0xED, 0xF2, 0xEA),
                Background = Color.FromArgb(0xED, 0xF2, 0xEA), // The background behind the cards.
                CardsBackground = Color.Transparent,
                CardsHorizontalLine = Color.Transparent,
            };

            // Contacts selector.
            ContactsSelectorItemBackground = Color.FromArgb(0xE6, 0xED, 0xE1);
            // The contacts selector uses the muted 0x6E,0x78,0x87 for both its item text and its
            // own text. Its own background is transparent, while items sit on 0xE6,0xED,0xE1, set
            // just above.
            ContactsSelectorItemForeground = Color.FromArgb(0x6E, 0x78, 0x87);
            ContactsSelectorForeground = Color.FromArgb(0x6E, 0x78, 0x87);
            ContactsSelectorBackground = Color.Transparent;

            // Progress bar.
            ProgressBarInfiniteProgress = Color.FromArgb(0x52, 0x77, 0x37);
            // The progress bar and spinner draw in the accent 0x52,0x77,0x37. The infinite track
            // is 0xE6,0xED,0xE1 and the normal track 0xED,0xF2,0xEA.
            ProgressBarInfiniteProgressBackground = Color.FromArgb(0xE6, 0xED, 0xE1);
            ProgressBarProgress = Color.FromArgb(0x52, 0x77, 0x37);
            ProgressBarBackground = Color.FromArgb(0xED, 0xF2, 0xEA);
            SpinningWheelForeground = Color.FromArgb(0x52, 0x77, 0x37);

            // Scrollbar.
            UseSystemScrollbar = false;
            // Custom scrollbars are selected just above by setting UseSystemScrollbar to false.
            // The thumb uses BorderLine's 0xCF,0xDC,0xC5 and darkens to 0x9A,0xA3,0xAF on hover.
            ScrollbarThumb = Color.FromArgb(0xCF, 0xDC, 0xC5);
            ScrollbarThumbHover = Color.FromArgb(0x9A, 0xA3, 0xAF);

            // Conversation selector/slider/track bar.
            SliderThumb = Color.FromArgb(0x1E, 0x25, 0x2E);
            // The slider track 0x9A,0xA3,0xAF is overlaid by the accent bar. The thumb is the dark
            // 0x1E,0x25,0x2E.
            SliderBarBackground = Color.FromArgb(0x9A, 0xA3, 0xAF);
            SliderBar = Color.FromArgb(0x52, 0x77, 0x37);

            // Tab.
            TabPageForeColor = Color.FromArgb(0x1E, 0x25, 0x2E);
            // The tab page background is white, brighter than the form background 0xF8,0xFA,0xF7.
            TabPageBackColor = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Active and hovered tabs share the accent text 0x52,0x77,0x37 and have transparent
            // back colors, so an active tab shows only through its text and the accent underline.
            // Inactive tabs use the main text color. TabSpace is 6.
            TabColors = new CustomTabColors
            {
                TabForeColor = Color.FromArgb(0x52, 0x77, 0x37),
                TabBackColor = Color.Transparent,
                TabInactiveForeColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                TabInactiveBackColor = Color.Transparent,
                TabHoverForeColor = Color.FromArgb(0x52, 0x77, 0x37),
                TabHoverBackColor = Color.Transparent,
                TabUnderlineColor = Color.FromArgb(0x52, 0x77, 0x37),
                TabBorderColor = Color.Transparent,
                TabSpace = 6
            };

            // Identical to TabColors, value for value, but held in its own instance for the
            // sidebar.
            SidebarTabColors = new CustomTabColors
            {
                TabForeColor = Color.FromArgb(0x52, 0x77, 0x37),
                TabBackColor = Color.Transparent,
                TabInactiveForeColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                TabInactiveBackColor = Color.Transparent,
                TabHoverForeColor = Color.FromArgb(0x52, 0x77, 0x37),
                TabHoverBackColor = Color.Transparent,
                TabUnderlineColor = Color.FromArgb(0x52, 0x77, 0x37),
                TabBorderColor = Color.Transparent,
                TabSpace = 6
            };

            // Account wizard.
            AccountWizardBoxHeaderCollapsed = Color.FromArgb(0xED, 0xF2, 0xEA);
            // Every account wizard box color except the icon is 0xED,0xF2,0xEA. Collapsed and
            // expanded boxes look the same, and no border separates a box from its header. Boxes
            // are spaced 8 apart.
            AccountWizardBoxHeaderExpanded = Color.FromArgb(0xED, 0xF2, 0xEA);
            AccountWizardBoxBorderCollapsed = Color.FromArgb(0xED, 0xF2, 0xEA);
            AccountWizardBoxBorderExpanded = Color.FromArgb(0xED, 0xF2, 0xEA);
            AccountWizardBoxBackground = Color.FromArgb(0xED, 0xF2, 0xEA);
            AccountWizardBoxHeaderIconColor = Color.FromArgb(0x6E, 0x78, 0x87);
            AccountWizardBoxSpacing = 8;

            // Popup.
            PopupBackground = Color.FromArgb(0xE4, 0xEB, 0xDE);
            // The popup background uses 0xE4,0xEB,0xDE, the same value as the default
            // ButtonBackColor and the count badges.
            PopupText = Color.FromArgb(0x1E, 0x25, 0x2E);

            // The general rounded-corner radius is 8, matching ChatMessageSendButtonCornerRadius.
            // The chat thread box uses 16.
            RoundedCornersRadius = 8;

            // Buttons.
            var toolStripColors = new Themes.ToolStripColors.CustomToolStripColors();
            // As with the radio and checkbox sets, the tool strip colors are assigned first and
            // their sub-objects are filled afterward. The three casts below need ButtonColors,
            // HighlightedButtonColors and UnderlinedButtonColors to hold the concrete Custom
            // types, or they throw InvalidCastException.
            ToolStripColors = toolStripColors;

            // Tool strip buttons sit on 0xEE,0xF5,0xE4 with the dark text color. Hover, checked
            // and pressed all switch to dark fills with white text: 0x56,0x70,0x41, 0x43,0x60,0x2C
            // and 0x40,0x5E,0x29. Each of those three has its Invert flags for image and arrow set
            // true. Unlike the caption buttons, pressed is dark here, so ButtonPressedInvertImage
            // and ButtonPressedInvertDropDownArrow are true.
            var toolStripButtonColors = (Themes.ToolStripColors.CustomButtonColors)toolStripColors.ButtonColors;
            // The split line at rest equals ButtonBorderColor 0xD8,0xE7,0xC6. It turns white on
            // the dark hover and checked fills.
            toolStripButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(0xD8, 0xE7, 0xC6);
            toolStripButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(0xFF, 0xFF, 0xFF); // White.
            toolStripButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(0x5B, 0x7E, 0x3C); // Green 60.
            toolStripButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0xFF, 0xFF, 0xFF); // White.
            toolStripButtonColors.ButtonDropDownSplitLineDisabledColor = Color.Transparent;
            toolStripButtonColors.ButtonInvertDropDownArrow = false;
            toolStripButtonColors.ButtonCheckedInvertDropDownArrow = true;
            toolStripButtonColors.ButtonPressedInvertDropDownArrow = true;
            toolStripButtonColors.ButtonHoverInvertDropDownArrow = true;
            toolStripButtonColors.ButtonDisabledInvertDropDownArrow = false;
            toolStripButtonColors.ButtonBackColor = Color.FromArgb(0xEE, 0xF5, 0xE4);
            toolStripButtonColors.ButtonTextColor = Color.FromArgb(0x1E, 0x25, 0x2E);
            // This hover back color, 0x56,0x70,0x41, is read back at the end of the constructor
            // for AIChatSuggestionHoverBackground. Changing it here also changes that suggestion
            // hover.
            toolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(0x56, 0x70, 0x41); // Only used if UseHoverColors is true.
            toolStripButtonColors.ButtonHoverTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF); // Only used if UseHoverColors is true.
            toolStripButtonColors.ButtonBorderColor = Color.FromArgb(0xD8, 0xE7, 0xC6); // Only used if DrawButtonBorders is true.
            // The hover and checked borders match the pressed fill 0x40,0x5E,0x29. The pressed
            // border 0x5B,0x7E,0x3C matches the pressed split line.
            toolStripButtonColors.ButtonBorderHoverColor = Color.FromArgb(0x40, 0x5E, 0x29);
            toolStripButtonColors.ButtonBorderPressedColor = Color.FromArgb(0x5B, 0x7E, 0x3C);
            toolStripButtonColors.ButtonBorderCheckedColor = Color.FromArgb(0x40, 0x5E, 0x29);
            toolStripButtonColors.ButtonBorderDisabledColor = Color.FromArgb(0x9A, 0xA3, 0xAF);
            toolStripButtonColors.ButtonCheckedBackColor = Color.FromArgb(0x43, 0x60, 0x2C); // Green 30.
            toolStripButtonColors.ButtonCheckedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF); // White.
            toolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(0x40, 0x5E, 0x29); // Green 40.
            toolStripButtonColors.ButtonPressedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF); // White.
            // A disabled button drops its fill to transparent and greys its text to
            // 0x9A,0xA3,0xAF, with a border of the same gray.
            toolStripButtonColors.ButtonDisabledBackColor = Color.Transparent;
            toolStripButtonColors.ButtonDisabledTextColor = Color.FromArgb(0x9A, 0xA3, 0xAF); // Gray 50.
            toolStripButtonColors.ButtonInvertImage = false;
            toolStripButtonColors.ButtonCheckedInvertImage = true;
            toolStripButtonColors.ButtonPressedInvertImage = true;
            toolStripButtonColors.ButtonHoverInvertImage = true;
            toolStripButtonColors.ButtonDisabledInvertImage = false;

            // Highlighted buttons are dark even at rest: accent fill 0x52,0x77,0x37 with white
            // text. For that reason ButtonInvertImage and ButtonInvertDropDownArrow are true in
            // the normal state as well. Only the disabled state turns inversion off.
            var toolStripHighlightedButtonColors = (Themes.ToolStripColors.CustomButtonColors)toolStripColors.HighlightedButtonColors;
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(0x40, 0x5E, 0x29); // Green 40.
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(0xFF, 0xFF, 0xFF); // White.
            toolStripHighlightedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(0x40, 0x5E, 0x29); // Green 40.
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0xFF, 0xFF, 0xFF); // White.
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineDisabledColor = Color.Transparent;
            toolStripHighlightedButtonColors.ButtonInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonDisabledInvertDropDownArrow = false;
            toolStripHighlightedButtonColors.ButtonBackColor = Color.FromArgb(0x52, 0x77, 0x37); // Green 50.
            toolStripHighlightedButtonColors.ButtonTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF); // White.
            toolStripHighlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(0x58, 0x70, 0x43); // Only used if UseHoverColors is true.
            toolStripHighlightedButtonColors.ButtonHoverTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF); // White. Only used if UseHoverColors is true.
            // Every border state for highlighted buttons is transparent, so these buttons are
            // outlined only by their fill.
            toolStripHighlightedButtonColors.ButtonBorderColor = Color.Transparent;
            toolStripHighlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
            toolStripHighlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
            toolStripHighlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            toolStripHighlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
            toolStripHighlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(0x46, 0x60, 0x2E); // Green 46.
            toolStripHighlightedButtonColors.ButtonCheckedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF); // White.
            toolStripHighlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(0x40, 0x5E, 0x29); // Green 40.
            toolStripHighlightedButtonColors.ButtonPressedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF); // White.
            // When disabled, the fill stays tinted at 0xA8,0xC6,0x8B rather than turning
            // transparent, and the text becomes 0x9A,0xA3,0xAF with no inversion.
            toolStripHighlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(0xA8, 0xC6, 0x8B); // Green 70.
            toolStripHighlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(0x9A, 0xA3, 0xAF); // Gray 50.
            toolStripHighlightedButtonColors.ButtonInvertImage = true;
            toolStripHighlightedButtonColors.ButtonCheckedInvertImage = true;
            toolStripHighlightedButtonColors.ButtonPressedInvertImage = true;
            toolStripHighlightedButtonColors.ButtonHoverInvertImage = true;
            toolStripHighlightedButtonColors.ButtonDisabledInvertImage = false;

            // Underlined buttons carry state in the underline. It is transparent at rest and
            // 0x5B,0x7E,0x3C on hover, checked and pressed.
            var toolStripUnderlinedButtonColors = (Themes.ToolStripColors.CustomUnderlinedButtonColors)toolStripColors.UnderlinedButtonColors;
            toolStripUnderlinedButtonColors.ButtonUnderline = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonHoverUnderline = Color.FromArgb(0x5B, 0x7E, 0x3C); // Only used if not using hover colors.
            toolStripUnderlinedButtonColors.ButtonCheckedUnderline = Color.FromArgb(0x5B, 0x7E, 0x3C);
            toolStripUnderlinedButtonColors.ButtonPressedUnderline = Color.FromArgb(0x5B, 0x7E, 0x3C);

            // All split lines are transparent and no drop-down arrow is inverted. The backgrounds
            // below stay transparent in every state and the text stays dark, so there is no dark
            // fill to invert against.
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineHoverColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLinePressedColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineDisabledColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonInvertDropDownArrow = false;
            toolStripUnderlinedButtonColors.ButtonCheckedInvertDropDownArrow = false;
            toolStripUnderlinedButtonColors.ButtonPressedInvertDropDownArrow = false;
            toolStripUnderlinedButtonColors.ButtonHoverInvertDropDownArrow = false;
            toolStripUnderlinedButtonColors.ButtonDisabledInvertDropDownArrow = false;

            // The back color is transparent in every state, and the text is 0x1E,0x25,0x2E in
            // normal, hover, checked and pressed. A state change is visible only through the
            // underline set above, plus the greyed text when disabled.
            toolStripUnderlinedButtonColors.ButtonBackColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonTextColor = Color.FromArgb(0x1E, 0x25, 0x2E);
            toolStripUnderlinedButtonColors.ButtonHoverBackColor = Color.Transparent; // Only used if UseHoverColors is true.
            toolStripUnderlinedButtonColors.ButtonHoverTextColor = Color.FromArgb(0x1E, 0x25, 0x2E); // Only used if UseHoverColors is true.
            toolStripUnderlinedButtonColors.ButtonBorderColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonBorderHoverColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonBorderPressedColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonCheckedBackColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonCheckedTextColor = Color.FromArgb(0x1E, 0x25, 0x2E);
            toolStripUnderlinedButtonColors.ButtonPressedBackColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonPressedTextColor = Color.FromArgb(0x1E, 0x25, 0x2E);
            toolStripUnderlinedButtonColors.ButtonDisabledBackColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonDisabledTextColor = Color.FromArgb(0x9A, 0xA3, 0xAF);
            // No image inversion in any state, consistent with the transparent backgrounds.
            toolStripUnderlinedButtonColors.ButtonInvertImage = false;
            toolStripUnderlinedButtonColors.ButtonCheckedInvertImage = false;
            toolStripUnderlinedButtonColors.ButtonPressedInvertImage = false;
            toolStripUnderlinedButtonColors.ButtonHoverInvertImage = false;
            toolStripUnderlinedButtonColors.ButtonDisabledInvertImage = false;

            // The separator between tool strip items uses DarkLine's 0xDB,0xE5,0xD4.
            toolStripColors.SeparatorColor = Color.FromArgb(0xDB, 0xE5, 0xD4);

            // A separate underlined set for the sidebar selector. Unlike the tool strip's
            // underlined buttons, hover and checked here take dark fills (0x56,0x70,0x41 and
            // 0x43,0x60,0x2C) with white text and inverted images and arrows. Pressed stays light:
            // 0xE6,0xED,0xE1 with 0x5B,0x7E,0x3C text and no inversion. The underline colors match
            // the tool strip underlined set.
            SidebarSelectorButtonColors = new Themes.ToolStripColors.CustomUnderlinedButtonColors
            {
                ButtonUnderline = Color.Transparent,
                ButtonHoverUnderline = Color.FromArgb(0x5B, 0x7E, 0x3C), // Only used if not using hover colors.
                ButtonCheckedUnderline = Color.FromArgb(0x5B, 0x7E, 0x3C),
                ButtonPressedUnderline = Color.FromArgb(0x5B, 0x7E, 0x3C),

                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.Transparent,
                ButtonDropDownSplitLinePressedColor = Color.Transparent,
                ButtonDropDownSplitLineCheckedColor = Color.Transparent,
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                ButtonHoverBackColor = Color.FromArgb(0x56, 0x70, 0x41), // Only used if UseHoverColors is true.
                ButtonHoverTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White. Only used if UseHoverColors is true.
                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,
                ButtonCheckedBackColor = Color.FromArgb(0x43, 0x60, 0x2C), // Green 30.
                ButtonCheckedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White.
                ButtonPressedBackColor = Color.FromArgb(0xE6, 0xED, 0xE1),
                ButtonPressedTextColor = Color.FromArgb(0x5B, 0x7E, 0x3C), // Green 60.
                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(0x9A, 0xA3, 0xAF), // Gray 50.
                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // Standalone default buttons, distinct from the tool strip's ButtonColors. They rest
            // on 0xE4,0xEB,0xDE with a 0xCF,0xDC,0xC5 border. Pressed stays light at
            // 0xE2,0xE9,0xDC with dark text and no inversion, while hover and checked use dark
            // fills with white text and inverted images. Disabled keeps a 0xF4,0xF7,0xF2 fill
            // rather than going transparent.
            ButtonColors = new Themes.ToolStripColors.CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White.
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(0xC8, 0xD7, 0xBD), // Gray-Green 80.
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White.
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(0xE4, 0xEB, 0xDE),
                ButtonTextColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                ButtonHoverBackColor = Color.FromArgb(0x56, 0x70, 0x41), // Only used if UseHoverColors is true.
                ButtonHoverTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White. Only used if UseHoverColors is true.
                ButtonBorderColor = Color.FromArgb(0xCF, 0xDC, 0xC5), // Only used if DrawButtonBorders is true.
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,
                ButtonCheckedBackColor = Color.FromArgb(0x43, 0x60, 0x2C), // Green 30.
                ButtonCheckedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White.
                ButtonPressedBackColor = Color.FromArgb(0xE2, 0xE9, 0xDC),
                ButtonPressedTextColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                ButtonDisabledBackColor = Color.FromArgb(0xF4, 0xF7, 0xF2), // Green background.
                ButtonDisabledTextColor = Color.FromArgb(0x9A, 0xA3, 0xAF), // Gray 50.
                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // Repeats every value of the tool strip's highlighted set above in its own instance. A
            // change to one highlighted set is not reflected in the other.
            HighlightedButtonColors = new Themes.ToolStripColors.CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(0x40, 0x5E, 0x29), // Green 40.
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White.
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(0x40, 0x5E, 0x29), // Green 40.
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White.
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(0x52, 0x77, 0x37), // Green 50.
                ButtonTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White.
                ButtonHoverBackColor = Color.FromArgb(0x58, 0x70, 0x43), // Only used if UseHoverColors is true.
                ButtonHoverTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White. Only used if UseHoverColors is true.
                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,
                ButtonCheckedBackColor = Color.FromArgb(0x46, 0x60, 0x2E), // Green 46.
                ButtonCheckedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White.
                ButtonPressedBackColor = Color.FromArgb(0x40, 0x5E, 0x29), // Green 40.
                ButtonPressedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White.
                ButtonDisabledBackColor = Color.FromArgb(0xA8, 0xC6, 0x8B), // Green 70.
                ButtonDisabledTextColor = Color.FromArgb(0x9A, 0xA3, 0xAF), // Gray 50.
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // Option selector buttons use the base color type, which has no split-line or
            // drop-down arrow settings. The border is 0xCF,0xDC,0xC5 at rest and 0x5B,0x7E,0x3C on
            // hover, pressed and checked. Pressed fills with the accent and checked with
            // 0x43,0x60,0x2C, both with white text and inverted images.
            OptionSelectorButtonColors = new Themes.ToolStripColors.CustomButtonBaseColors
            {
                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                ButtonHoverBackColor = Color.FromArgb(0x56, 0x70, 0x41), // Only used if UseHoverColors is true.
                ButtonHoverTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White. Only used if UseHoverColors is true.
                ButtonBorderColor = Color.FromArgb(0xCF, 0xDC, 0xC5),
                ButtonBorderHoverColor = Color.FromArgb(0x5B, 0x7E, 0x3C),
                ButtonBorderPressedColor = Color.FromArgb(0x5B, 0x7E, 0x3C),
                ButtonBorderCheckedColor = Color.FromArgb(0x5B, 0x7E, 0x3C),
                ButtonBorderDisabledColor = Color.Transparent, // To have something to replace the border with. It can be transparent if all buttons use the edit color scheme.
                ButtonCheckedBackColor = Color.FromArgb(0x43, 0x60, 0x2C), // Green 30.
                ButtonCheckedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White.
                ButtonPressedBackColor = Color.FromArgb(0x52, 0x77, 0x37), // Green 50.
                ButtonPressedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF), // White.
                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(0x9A, 0xA3, 0xAF), // Gray 50.
                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // Menus.
            MenuColors = new Themes.ContextMenuStripColors.MenuColors
            {
                MenuBackColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                MenuBorder = Color.FromArgb(0xE8, 0xEE, 0xE4),
                MenuItemBorder = Color.Transparent, // Only used if DrawMenuItemBorders is true.
                MenuItemPressedBackColor = Color.FromArgb(0xE0, 0xED, 0xCE),
                MenuItemSelectedBackColor = Color.FromArgb(0xE0, 0xED, 0xCE),
                MenuItemTextColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                MenuItemDisabledTextColor = Color.FromArgb(0x9A, 0xA3, 0xAF),
                MenuItemPressedTextColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                MenuItemSelectedTextColor = Color.FromArgb(0x1E, 0x25, 0x2E),
                MenuItemCheckedBackColor = Color.FromArgb(0xEB, 0xEB, 0xEB),
                MenuItemCheckedInvertImage = false,
                MenuItemInvertImage = false,
                MenuItemPressedInvertImage = false,
                MenuItemSelectedInvertImage = false,
                MenuItemInvertExpandArrow = false,
                MenuItemPressedInvertExpandArrow = false,
                MenuItemSelectedInvertExpandArrow = false,
                SeparatorColor = Color.FromArgb(0xE8, 0xEE, 0xE4),
                RoundedCorners = Controls.RoundedCorners.Default
            };

            // The highlight color 0xF3,0xE9,0xB8 equals SelectedItemHighlightColor in all three
            // grid color sets. It is held separately from them.
            HighlightColor = Color.FromArgb(0xF3, 0xE9, 0xB8);

            // Ordinary mentions use the link color 0x48,0x6C,0x30 on 0xEE,0xF5,0xE4. Mentions of
            // the current user switch to 0x8A,0x6D,0x15 on 0xF7,0xEB,0xC8 so they stand apart.
            ChatMentionForeColor = Color.FromArgb(0x48, 0x6C, 0x30);
            ChatMentionBackColor = Color.FromArgb(0xEE, 0xF5, 0xE4);
            ChatMentionMeForeColor = Color.FromArgb(0x8A, 0x6D, 0x15);
            ChatMentionMeBackColor = Color.FromArgb(0xF7, 0xEB, 0xC8);

            // Other people's reactions use neutral 0x33,0x3C,0x49 on 0xE4,0xEB,0xDE. The user's
            // own reactions reuse the mention pair 0x48,0x6C,0x30 on 0xEE,0xF5,0xE4.
            ChatReactionForeColor = Color.FromArgb(0x33, 0x3C, 0x49);
            ChatReactionBackColor = Color.FromArgb(0xE4, 0xEB, 0xDE);
            ChatReactionMeForeColor = Color.FromArgb(0x48, 0x6C, 0x30);
            ChatReactionMeBackColor = Color.FromArgb(0xEE, 0xF5, 0xE4);

            // Thread replies take the link color, matching ordinary mentions.
            ChatThreadReplyForeColor = Color.FromArgb(0x48, 0x6C, 0x30);

            ChatAddMemberIconColor = Color.FromArgb(0x5B, 0x7E, 0x3C);

            // The new-message separator uses the warning 0xD5,0x30,0x3E, the same value as recent
            // counts.
            ChatNewMessageSeparatorColor = Color.FromArgb(0xD5, 0x30, 0x3E);
            // Selected messages use the inactive-selection tint 0xED,0xF2,0xEA. Starred messages
            // use the information bar background 0xFF,0xF6,0xD9.
            ChatSelectedMessageBackColor = Color.FromArgb(0xED, 0xF2, 0xEA);
            ChatSelectedMessageForeColor = Color.FromArgb(0x1E, 0x25, 0x2E);
            ChatStarredMessageBackColor = Color.FromArgb(0xFF, 0xF6, 0xD9);
            // The date separator line and the date separator background (set further down) share
            // 0xED,0xF2,0xEA.
            ChatDateSeparatorLine = Color.FromArgb(0xED, 0xF2, 0xEA);

            // The message menu tooltip uses 0xF0,0xF4,0xED, the value used for the calendar's
            // AllAttendeesFreebusyBackground.
            ChatMessageMenuTooltipBackColor = Color.FromArgb(0xF0, 0xF4, 0xED);
            ChatMessageMenuTooltipForeColor = Color.FromArgb(0x1E, 0x25, 0x2E);
            ChatMessageMenuItemHoverBackColor = Color.FromArgb(0xF4, 0xF7, 0xF2);

            // The send button radius of 8 matches RoundedCornersRadius.
            ChatMessageSendButtonCornerRadius = 8;

            // The thread box is white with radius 16, twice the general corner radius. Its border
            // is LightLine's 0xE8,0xEE,0xE4.
            ChatThreadBoxBackColor = Color.FromArgb(0xFF, 0xFF, 0xFF);
            ChatThreadBoxCornerRadius = 16;
            ChatThreadBoxBorderColor = Color.FromArgb(0xE8, 0xEE, 0xE4);

            // The message menu uses the sub-item tint 0xF4,0xF7,0xF2 inside a 0xE8,0xEE,0xE4
            // border, with secondary text 0x50,0x5A,0x69.
            ChatMessageMenuBorderColor = Color.FromArgb(0xE8, 0xEE, 0xE4);
            ChatMessageMenuBackground = Color.FromArgb(0xF4, 0xF7, 0xF2);
            ChatMessageMenuForeground = Color.FromArgb(0x50, 0x5A, 0x69);
            ChatDateSeparatorBackground = Color.FromArgb(0xED, 0xF2, 0xEA);
            ChatDateSeparatorForeground = Color.FromArgb(0x50, 0x5A, 0x69);

            // The conversation summary uses neutral values outside the rest of this palette:
            // border 0xC2,0xC6,0xCE, subject pure black and error text 0x8D,0x92,0xA4.
            ConversationSummaryBorderColor = Color.FromArgb(0xC2, 0xC6, 0xCE);
            ConversationSummarySubjectColor = Color.FromArgb(0x00, 0x00, 0x00);
            ConversationSummaryErrorColor = Color.FromArgb(0x8D, 0x92, 0xA4);
            // The summarize button is transparent in every state and inverts nothing. Its border
            // is 0xC2,0xC6,0xCE in every state, matching ConversationSummaryBorderColor, and its
            // text is 0x12,0x13,0x16, the same color the contextual reply buttons write in decimal
            // as 18,19,22. Only hover adds a fill, 0xEB,0xEB,0xEB, the same as
            // MenuItemCheckedBackColor.
            SummarizeButtonColors = new Themes.ToolStripColors.CustomButtonColors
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
                ButtonTextColor = Color.FromArgb(0x12, 0x13, 0x16),
                ButtonHoverBackColor = Color.FromArgb(0xEB, 0xEB, 0xEB),
                ButtonHoverTextColor = Color.FromArgb(0x12, 0x13, 0x16),
                ButtonBorderColor = Color.FromArgb(0xC2, 0xC6, 0xCE), // Only used if DrawButtonBorders is true.
                ButtonBorderHoverColor = Color.FromArgb(0xC2, 0xC6, 0xCE),
                ButtonBorderPressedColor = Color.FromArgb(0xC2, 0xC6, 0xCE),
                ButtonBorderCheckedColor = Color.FromArgb(0xC2, 0xC6, 0xCE),
                ButtonBorderDisabledColor = Color.FromArgb(0xC2, 0xC6, 0xCE),
                ButtonCheckedBackColor = Color.Transparent,
                ButtonCheckedTextColor = Color.FromArgb(0x12, 0x13, 0x16),
                ButtonPressedBackColor = Color.Transparent,
                ButtonPressedTextColor = Color.FromArgb(0x12, 0x13, 0x16),
                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(0x82, 0x83, 0x86), // Gray 30.
                ButtonInvertImage = false,
                ButtonCheckedInvertImage = false,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = false,
                ButtonDisabledInvertImage = false
            };
            
            // Suggestions rest on white.
            AIChatSuggestionBackground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            // Reads the hover color through ToolStripColors rather than repeating a literal.
            // ToolStripColors received toolStripColors earlier, and ButtonHoverBackColor was set
            // on its ButtonColors object to 0x56,0x70,0x41, so this yields 0x56,0x70,0x41. The
            // line has to stay after those assignments; placed earlier, it would read whatever
            // ToolStripColors held before. Color is a struct, so a later change to the tool strip
            // hover does not update this property.
            AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // Check all colors are assigned.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);

            // Tool strip and context menu renderers.
            renderer = new Themes.ContextMenuStripColors.ThemeToolStripRenderer(MenuColors);
        }
    }
}
