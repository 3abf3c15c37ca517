/*
 * Builds a complete light palette by assigning every inherited theme setting it touches, all in
 * one constructor. The palette is black text on white or 242 gray surfaces, 64 gray borders and
 * lines, and a dark-blue accent (0,42,128) with a pale selection tint (208,222,255). Each grouped
 * setting is created as a new Custom* object and then filled through a cast to that concrete type.
 * Groups that repeat the same values for different screen areas stay separate instances. Order
 * matters where a step reads earlier values: copied header colors, toggle colors read from the
 * check-box colors, the chat hover color, the CheckAllColorsAssigned call and the menu renderer
 * built last.
 */
using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// A light theme whose whole state is set in its constructor. It declares no members of its
    /// own, so every property, the renderer field and CheckAllColorsAssigned it uses come from
    /// SerializableColorTheme.
    /// </summary>
    public class HCPaperColorTheme : SerializableColorTheme
    {
        /// <summary>
        /// Every value is written out literally rather than taken from another theme, so a shade
        /// repeated across groups must be edited at each occurrence. Three-argument Color.FromArgb
        /// fixes alpha at 255, so (0, 42, 128) is opaque and its ToArgb() equals
        /// unchecked((int)0xFF002A80). The recurring values are white 255, light gray 242, hover
        /// gray 224, border gray 64, secondary text 32, disabled text 89, accent 0,42,128, hover
        /// accent 26,63,141, selection tint 208,222,255, control hover 218,222,231 and warning
        /// 133,0,0.
        /// </summary>
        public HCPaperColorTheme()
        {
            // Every background below is white, 242 or 224 gray, or the pale tint, and every main
            // text color is black, which matches this flag.
            this.IsDarkTheme = false;
            // The display name is a plain literal, and nothing in this constructor reads it back.
            this.Name = "HC Paper";

            //Grid header colors
            this.DataGridHeaderColors = new DataGridColors.CustomDataGridHeaderColors();
            ((DataGridColors.CustomDataGridHeaderColors)this.DataGridHeaderColors).GridHeaderBorder = Color.FromArgb(64, 64, 64);
            ((DataGridColors.CustomDataGridHeaderColors)this.DataGridHeaderColors).GridHeaderStart = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridHeaderColors)this.DataGridHeaderColors).GridHeaderMiddle = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridHeaderColors)this.DataGridHeaderColors).GridHeaderEnd = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridHeaderColors)this.DataGridHeaderColors).GridHeaderHoveredStart = Color.FromArgb(224, 224, 224);
            ((DataGridColors.CustomDataGridHeaderColors)this.DataGridHeaderColors).GridHeaderHoveredMiddle = Color.FromArgb(224, 224, 224);
            ((DataGridColors.CustomDataGridHeaderColors)this.DataGridHeaderColors).GridHeaderHoveredEnd = Color.FromArgb(224, 224, 224);
            ((DataGridColors.CustomDataGridHeaderColors)this.DataGridHeaderColors).GridHeaderPressedStart = Color.FromArgb(224, 224, 224);
            ((DataGridColors.CustomDataGridHeaderColors)this.DataGridHeaderColors).GridHeaderPressedMiddle = Color.FromArgb(224, 224, 224);
            ((DataGridColors.CustomDataGridHeaderColors)this.DataGridHeaderColors).GridHeaderPressedEnd = Color.FromArgb(224, 224, 224);
            ((DataGridColors.CustomDataGridHeaderColors)this.DataGridHeaderColors).GridHeaderFontColor = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridHeaderColors)this.DataGridHeaderColors).GridMultilineHeaderSortFontColor = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridHeaderColors)this.DataGridHeaderColors).GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridHeaderColors)this.DataGridHeaderColors).GridMultilineHeaderSelectFontColor = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridHeaderColors)this.DataGridHeaderColors).GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(0, 0, 0);

            //Grid colors
            this.DataGridColors = new DataGridColors.CustomDataGridColors();
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).GroupsBackgroundStart = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).GroupsBackgroundEnd = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).GroupsForeground = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).GroupsBorder = Color.FromArgb(64, 64, 64);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).GroupsItemsCount = Color.FromArgb(32, 32, 32);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).GroupsSelectedBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).GroupsSelectedBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).GroupsSelectedForeground = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).GroupsFocusedBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).GroupsFocusedBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).Background = Color.FromArgb(255, 255, 255);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).FontColor = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).OddItemBackground = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).SelectedItemBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).SelectedItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).SelectedItemBackgroundInactiveStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).SelectedItemBackgroundInactiveEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).SubItemsBackgroundStart = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).SubItemsBackgroundEnd = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).SubItemsSelectedBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).SubItemsSelectedBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).SubItemsBackgroundInactiveStart = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).SubItemsBackgroundInactiveEnd = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).SubItemsFocusedBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).SubItemsFocusedBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).FocusedItemBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).FocusedItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).SelectedItemBorder = Color.FromArgb(0, 42, 128);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).DisabledItemBorder = Color.FromArgb(64, 64, 64);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).SelectedItemFontColor = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).GridColor = Color.FromArgb(64, 64, 64);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).AddItemLineColor = Color.FromArgb(64, 64, 64);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).AddItemLineForeColor = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).UseRoundedCornersForDatagridSelection = true;
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).SelectedItemHighlightColor = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.DataGridColors).FolderNameRSVPBorderColor = Color.FromArgb(64, 64, 64);

            //Special grid colors
            this.MainFormDataGridHeaderColors = new DataGridColors.CustomDataGridHeaderColors();
            ((DataGridColors.CustomDataGridHeaderColors)this.MainFormDataGridHeaderColors).GridHeaderBorder = Color.FromArgb(64, 64, 64);
            ((DataGridColors.CustomDataGridHeaderColors)this.MainFormDataGridHeaderColors).GridHeaderStart = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridHeaderColors)this.MainFormDataGridHeaderColors).GridHeaderMiddle = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridHeaderColors)this.MainFormDataGridHeaderColors).GridHeaderEnd = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridHeaderColors)this.MainFormDataGridHeaderColors).GridHeaderHoveredStart = Color.FromArgb(224, 224, 224);
            ((DataGridColors.CustomDataGridHeaderColors)this.MainFormDataGridHeaderColors).GridHeaderHoveredMiddle = Color.FromArgb(224, 224, 224);
            ((DataGridColors.CustomDataGridHeaderColors)this.MainFormDataGridHeaderColors).GridHeaderHoveredEnd = Color.FromArgb(224, 224, 224);
            ((DataGridColors.CustomDataGridHeaderColors)this.MainFormDataGridHeaderColors).GridHeaderPressedStart = Color.FromArgb(224, 224, 224);
            ((DataGridColors.CustomDataGridHeaderColors)this.MainFormDataGridHeaderColors).GridHeaderPressedMiddle = Color.FromArgb(224, 224, 224);
            ((DataGridColors.CustomDataGridHeaderColors)this.MainFormDataGridHeaderColors).GridHeaderPressedEnd = Color.FromArgb(224, 224, 224);
            ((DataGridColors.CustomDataGridHeaderColors)this.MainFormDataGridHeaderColors).GridHeaderFontColor = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridHeaderColors)this.MainFormDataGridHeaderColors).GridMultilineHeaderSortFontColor = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridHeaderColors)this.MainFormDataGridHeaderColors).GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridHeaderColors)this.MainFormDataGridHeaderColors).GridMultilineHeaderSelectFontColor = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridHeaderColors)this.MainFormDataGridHeaderColors).GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(0, 0, 0);

            // The main-form grid gets its own CustomDataGridColors holding the same values as
            // DataGridColors above, so a change to one grid palette does not reach the other. Each
            // following direct cast works only because the object was created as
            // CustomDataGridColors on this line. Creating a different type here would make those
            // casts throw InvalidCastException at the first property set.
            this.MainFormDataGridColors = new DataGridColors.CustomDataGridColors();
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).GroupsBackgroundStart = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).GroupsBackgroundEnd = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).GroupsForeground = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).GroupsBorder = Color.FromArgb(64, 64, 64);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).GroupsItemsCount = Color.FromArgb(32, 32, 32);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).GroupsSelectedBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).GroupsSelectedBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).GroupsSelectedForeground = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).GroupsFocusedBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).GroupsFocusedBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).Background = Color.FromArgb(255, 255, 255);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).FontColor = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).OddItemBackground = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).SelectedItemBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).SelectedItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).SelectedItemBackgroundInactiveStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).SelectedItemBackgroundInactiveEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).SubItemsBackgroundStart = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).SubItemsBackgroundEnd = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).SubItemsSelectedBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).SubItemsSelectedBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).SubItemsBackgroundInactiveStart = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).SubItemsBackgroundInactiveEnd = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).SubItemsFocusedBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).SubItemsFocusedBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).FocusedItemBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).FocusedItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).SelectedItemBorder = Color.FromArgb(0, 42, 128);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).DisabledItemBorder = Color.FromArgb(64, 64, 64);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).SelectedItemFontColor = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).GridColor = Color.FromArgb(64, 64, 64);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).AddItemLineColor = Color.FromArgb(64, 64, 64);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).AddItemLineForeColor = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).UseRoundedCornersForDatagridSelection = true;
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).SelectedItemHighlightColor = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.MainFormDataGridColors).FolderNameRSVPBorderColor = Color.FromArgb(64, 64, 64);

            // The sidebar grid gets a third independent copy of the same grid values. Odd rows use
            // 242 gray against the white Background. Selected, selected-inactive and focused rows
            // all share the 208,222,255 tint, so a selection looks the same whether or not the
            // grid has focus. The accent SelectedItemBorder outlines it, while DisabledItemBorder
            // stays at the 64 border gray.
            this.SidebarDataGridColors = new DataGridColors.CustomDataGridColors();
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).GroupsBackgroundStart = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).GroupsBackgroundEnd = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).GroupsForeground = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).GroupsBorder = Color.FromArgb(64, 64, 64);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).GroupsItemsCount = Color.FromArgb(32, 32, 32);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).GroupsSelectedBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).GroupsSelectedBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).GroupsSelectedForeground = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).GroupsFocusedBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).GroupsFocusedBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).Background = Color.FromArgb(255, 255, 255);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).FontColor = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).OddItemBackground = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).SelectedItemBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).SelectedItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).SelectedItemBackgroundInactiveStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).SelectedItemBackgroundInactiveEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).SubItemsBackgroundStart = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).SubItemsBackgroundEnd = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).SubItemsSelectedBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).SubItemsSelectedBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).SubItemsBackgroundInactiveStart = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).SubItemsBackgroundInactiveEnd = Color.FromArgb(242, 242, 242);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).SubItemsFocusedBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).SubItemsFocusedBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).FocusedItemBackgroundStart = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).FocusedItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).SelectedItemBorder = Color.FromArgb(0, 42, 128);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).DisabledItemBorder = Color.FromArgb(64, 64, 64);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).SelectedItemFontColor = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).GridColor = Color.FromArgb(64, 64, 64);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).AddItemLineColor = Color.FromArgb(64, 64, 64);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).AddItemLineForeColor = Color.FromArgb(0, 0, 0);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).UseRoundedCornersForDatagridSelection = true;
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).SelectedItemHighlightColor = Color.FromArgb(208, 222, 255);
            ((DataGridColors.CustomDataGridColors)this.SidebarDataGridColors).FolderNameRSVPBorderColor = Color.FromArgb(64, 64, 64);

            // The empty-list image is tinted with the 32 secondary-text gray, not black and not
            // the accent used by the grid image tints below.
            this.NoItemsImageTintColor = Color.FromArgb(32, 32, 32);
            // Snooze text takes the accent, the same value as the grid image tints, rather than
            // the black used for the first row line.
            this.MainFormGridSnoozeFontColor = Color.FromArgb(0, 42, 128);
            // The conversation count badge is white with 32 gray text, so on a white row it
            // differs from the background only through its text.
            this.MainFormGridConversationCountBackground = Color.FromArgb(255, 255, 255);
            this.MainFormGridConversationCountForeground = Color.FromArgb(32, 32, 32);
            // The row image tint and the header image tint both take the accent. Changing one
            // without the other would make header icons and row icons diverge.
            this.MainFormGridImageTintColor = Color.FromArgb(0, 42, 128);
            this.MainFormGridHeaderImageTintColor = Color.FromArgb(0, 42, 128);
            // The folder header shares the 242 gray used by grid headers and odd rows.
            this.MainFormGridFolderHeader = Color.FromArgb(242, 242, 242);

            // The minimized and maximized sidebar backgrounds are all white with start equal to
            // end, so any blend from start to end gives plain white.
            this.SidebarMinimizedBackgroundStart = Color.FromArgb(255, 255, 255);
            this.SidebarMinimizedBackgroundEnd = Color.FromArgb(255, 255, 255);
            this.SidebarMaximizedBackgroundStart = Color.FromArgb(255, 255, 255);
            this.SidebarMaximizedBackgroundEnd = Color.FromArgb(255, 255, 255);
            // The add-new-event text in the calendar's upper panel is plain black, like the other
            // sidebar captions.
            this.SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(0, 0, 0);
            this.SidebarContactDetailsCaptionForeground = Color.FromArgb(0, 0, 0);
            // The normal and hover colors of the settings icon are identical, so this theme shows
            // no color change on hover.
            this.SidebarBoxSettingsIconOverColor = Color.FromArgb(0, 42, 128);
            this.SidebarBoxSettingsIconColor = Color.FromArgb(0, 42, 128);
            // Set to 0, the same as ItemHeaderFontSizeFactor further down. How the factor changes
            // the header font is decided wherever it is read.
            this.SidebarBoxHeaderFontSizeFactor = 0;
            // The box header text is black and the subtitle is 32 gray, the same two-level text
            // scheme the sidebar grid lines use below.
            this.SidebarBoxHeaderFontColor = Color.FromArgb(0, 0, 0);
            this.SidebarBoxSubtitleFontColor = Color.FromArgb(32, 32, 32);
            // Color is a struct, so this copies the white value set a few lines above at this
            // moment. It must stay after that assignment, or it would copy whatever the property
            // held before. A later change to the maximized background does not follow into the
            // header.
            this.SidebarBoxExpandedHeaderStart = this.SidebarMaximizedBackgroundStart;
            // This copies the end color the same way, taken after SidebarMaximizedBackgroundEnd is
            // set to white.
            this.SidebarBoxExpandedHeaderEnd = this.SidebarMaximizedBackgroundEnd;
            // In the sidebar grid the first line is black, while the second line and the time
            // share the 32 gray.
            this.SidebarGridFirstLineColor = Color.FromArgb(0, 0, 0);
            this.SidebarGridSecondLineColor = Color.FromArgb(32, 32, 32);
            this.SidebarGridTimeColor = Color.FromArgb(32, 32, 32);

            // The popup form is white with start equal to end, so it stays flat. A 64 gray border
            // and black text follow, like the other popup and dialog colors.
            this.PopupFormBackgroundStart = Color.FromArgb(255, 255, 255);
            this.PopupFormBackgroundEnd = Color.FromArgb(255, 255, 255);
            this.PopupFormBorder = Color.FromArgb(64, 64, 64);
            this.PopupFormForeground = Color.FromArgb(0, 0, 0);

            // The active search border uses the accent, the same value as
            // FocusedInputControlBorder and FocusedControlBorder further down.
            this.SearchBoxActiveBorderColor = Color.FromArgb(0, 42, 128);
            // In multi-line message rows only the first line is black. The second line, the third
            // line and the time all use 32 gray.
            this.MessagesMultilineFirstLineColor = Color.FromArgb(0, 0, 0);
            this.MessagesMultilineSecondLineColor = Color.FromArgb(32, 32, 32);
            this.MessagesMultilineThirdLineColor = Color.FromArgb(32, 32, 32);
            this.MessagesMultilineTimeColor = Color.FromArgb(32, 32, 32);
            // The unread marker takes the accent, the same value as UnreadCountForeground.
            this.MessagesUnreadMarkerColor = Color.FromArgb(0, 42, 128);
            // Color.Transparent is a named known color with alpha 0. System.Drawing's == also
            // compares that naming state, so FromArgb(0, 255, 255, 255) would not compare equal to
            // it despite the same ARGB.
            this.MessagesHoverFlagUnreadColor = Color.Transparent;
            // Unread message backgrounds are white like read ones, with start equal to end. Any
            // unread distinction therefore has to come from other settings, such as the marker
            // color above.
            this.MessagesUnreadBackgroundStart = Color.FromArgb(255, 255, 255);
            this.MessagesUnreadBackgroundEnd = Color.FromArgb(255, 255, 255);
            // Transparent, like the hover flag color above. UseMessagesUnreadColorsByDefault on
            // the next line is false.
            this.MessagesUnreadForeground = Color.Transparent;
            this.UseMessagesUnreadColorsByDefault = false;

            // The mail subject and body text are black on white, matching the panel background.
            this.MailSubject = Color.FromArgb(0, 0, 0);
            this.MessagePanelBackground = Color.FromArgb(255, 255, 255);
            this.MailBackground = Color.FromArgb(255, 255, 255);
            this.MailForeground = Color.FromArgb(0, 0, 0);
            // Link and visited link share the accent, so visited links show no color change in
            // this theme.
            this.MailLink = Color.FromArgb(0, 42, 128);
            this.MailLinkVisited = Color.FromArgb(0, 42, 128);
            // The anti-phishing bar background is white, the same as the mail body.
            this.AntiphishingBarBackground = Color.FromArgb(255, 255, 255);

            // The contextual-replies object is created here, but its ButtonColors and
            // DarkButtonColors sub-objects are read back from it and not created in this
            // constructor. Both sets receive the same light values: white back, black text and 64
            // gray border.
            this.ContextualRepliesColors = new ContextualRepliesColors.ContextualRepliesColors();
            this.ContextualRepliesColors.ButtonColors.Normal.Background = Color.FromArgb(255, 255, 255);
            this.ContextualRepliesColors.ButtonColors.Normal.Foreground = Color.FromArgb(0, 0, 0);
            this.ContextualRepliesColors.ButtonColors.Normal.Border = Color.FromArgb(64, 64, 64);
            // Hover repeats the normal values exactly, so these reply buttons do not change color
            // on hover.
            this.ContextualRepliesColors.ButtonColors.Hover.Background = Color.FromArgb(255, 255, 255);
            this.ContextualRepliesColors.ButtonColors.Hover.Foreground = Color.FromArgb(0, 0, 0);
            this.ContextualRepliesColors.ButtonColors.Hover.Border = Color.FromArgb(64, 64, 64);
            // DarkButtonColors gets the same white, black and gray values as ButtonColors, so both
            // button sets render alike in this theme.
            this.ContextualRepliesColors.DarkButtonColors.Normal.Background = Color.FromArgb(255, 255, 255);
            this.ContextualRepliesColors.DarkButtonColors.Normal.Foreground = Color.FromArgb(0, 0, 0);
            this.ContextualRepliesColors.DarkButtonColors.Normal.Border = Color.FromArgb(64, 64, 64);
            this.ContextualRepliesColors.DarkButtonColors.Hover.Background = Color.FromArgb(255, 255, 255);
            this.ContextualRepliesColors.DarkButtonColors.Hover.Foreground = Color.FromArgb(0, 0, 0);
            this.ContextualRepliesColors.DarkButtonColors.Hover.Border = Color.FromArgb(64, 64, 64);
            // A boolean on the group itself, set after its nested colors. Its position relative to
            // them does not matter, since each line writes an independent member.
            this.ContextualRepliesColors.RoundedCorners = true;

            // The mail header uses the 242 gray band with black text and accent links, like grid
            // and widget headers.
            this.MailHeaderBackground = Color.FromArgb(242, 242, 242);
            this.MailHeaderLink = Color.FromArgb(0, 42, 128);
            this.MailHeaderForeground = Color.FromArgb(0, 0, 0);
            // The conversation line and border-like elements share the single 64 gray that this
            // theme uses for every line.
            this.MailHeaderConversationLine = Color.FromArgb(64, 64, 64);
            // The conversation count is 32 gray on 242 at rest. On hover only the background
            // changes, to 224, and the text stays 32 gray.
            this.MailHeaderConversationCountForeground = Color.FromArgb(32, 32, 32);
            this.MailHeaderConversationCountBackground = Color.FromArgb(242, 242, 242);
            this.MailHeaderConversationCountForegroundHover = Color.FromArgb(32, 32, 32);
            this.MailHeaderConversationCountBackgroundHover = Color.FromArgb(224, 224, 224);

            // Form headers are transparent whether active or not. The header text is black in both
            // states, so active and inactive headers look alike.
            this.FormHeader = Color.Transparent;
            this.FormHeaderActive = Color.Transparent;
            this.FormHeaderForeground = Color.FromArgb(0, 0, 0);
            this.FormHeaderActiveForeground = Color.FromArgb(0, 0, 0);
            // The form background is white with black text, the base pair that most surfaces below
            // repeat.
            this.FormBackground = Color.FromArgb(255, 255, 255);
            this.FormForeground = Color.FromArgb(0, 0, 0);

            // Caption buttons use the same values as ButtonColors and the toolbar's plain buttons
            // set later, in their own instance. The image and arrow invert flags are true exactly
            // for the dark back colors (hover 26,63,141, checked accent) and false for the light
            // ones (normal and disabled 242, pressed 208,222,255). The drop-down split line is
            // white on hover and checked and accent when pressed. Edit back colors and flags
            // together to keep that pairing.
            this.FormCaptionButtonColors = new ToolStripColors.CustomButtonColors();
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonInvertDropDownArrow = false;
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonCheckedInvertDropDownArrow = true;
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonPressedInvertDropDownArrow = false;
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonHoverInvertDropDownArrow = true;
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonDisabledInvertDropDownArrow = false;
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonBackColor = Color.FromArgb(242, 242, 242);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonTextColor = Color.FromArgb(0, 0, 0);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonBorderColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonBorderHoverColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonPressedBackColor = Color.FromArgb(208, 222, 255);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonInvertImage = false;
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonCheckedInvertImage = true;
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonPressedInvertImage = false;
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonHoverInvertImage = true;
            ((ToolStripColors.CustomButtonColors)this.FormCaptionButtonColors).ButtonDisabledInvertImage = false;
            // These caption backgrounds are set outside the group above. Pressed and checked are
            // the 224 gray and over is white. They differ from the group's own pressed (tint) and
            // checked (accent) back colors, so which pair a caption button shows depends on which
            // settings its painting reads.
            this.FormCaptionButtonBackgroundPressed = Color.FromArgb(224, 224, 224);
            this.FormCaptionButtonBackgroundOver = Color.FromArgb(255, 255, 255);
            this.FormCaptionButtonBackgroundChecked = Color.FromArgb(224, 224, 224);

            // The send and read mail windows both use the white form background.
            this.SendMailFormBackground = Color.FromArgb(255, 255, 255);
            this.ReadMailFormBackground = Color.FromArgb(255, 255, 255);

            this.MainFormBackgroundStart = Color.FromArgb(255, 255, 255);
            this.MainFormBackgroundEnd = Color.FromArgb(255, 255, 255);
            this.MainFormHeader = Color.FromArgb(242, 242, 242);
            this.MainFormHeaderActive = Color.Transparent;

            // All four line colors are 64 gray except the active border, which is the accent.
            // DarkLine and LightLine are therefore indistinguishable here.
            this.BorderLine = Color.FromArgb(64, 64, 64);
            this.BorderLineActive = Color.FromArgb(0, 42, 128);
            this.DarkLine = Color.FromArgb(64, 64, 64);
            this.LightLine = Color.FromArgb(64, 64, 64);

            // Information bars in dialogs and in the main form share white backgrounds with black
            // text.
            this.InformationBarBackground = Color.FromArgb(255, 255, 255);
            this.InformationBarForeground = Color.FromArgb(0, 0, 0);

            this.MainFormInformationBarBackground = Color.FromArgb(255, 255, 255);
            this.MainFormInformationBarForeground = Color.FromArgb(0, 0, 0);

            // Placeholder text uses the 32 secondary gray, darker than the 89 disabled gray used
            // for labels and text boxes.
            this.PlaceholderText = Color.FromArgb(32, 32, 32);
            this.Link = Color.FromArgb(0, 42, 128);
            // Focused input controls and other focused controls share the accent border. Unfocused
            // inputs fall back to the 64 gray.
            this.FocusedInputControlBorder = Color.FromArgb(0, 42, 128);
            this.FocusedControlBorder = Color.FromArgb(0, 42, 128);
            this.UnfocusedInputControlBorder = Color.FromArgb(64, 64, 64);

            //Textbox/Label colors
            this.ItemHeaderFontSizeFactor = 0;
            // Labels use 32 gray, not black, and disabled labels drop to 89 gray.
            this.Label = Color.FromArgb(32, 32, 32);
            this.LabelDisabled = Color.FromArgb(89, 89, 89);
            // Text boxes are black on white. Disabled and read-only both use 242 backgrounds, so
            // only the foreground, 89 versus black, tells them apart.
            this.TextBoxBackground = Color.FromArgb(255, 255, 255);
            this.TextBoxForeground = Color.FromArgb(0, 0, 0);
            this.TextBoxDisabledBackground = Color.FromArgb(242, 242, 242);
            this.TextBoxDisabledForeground = Color.FromArgb(89, 89, 89);
            this.TextBoxReadOnlyBackground = Color.FromArgb(242, 242, 242);
            this.TextBoxReadOnlyForeground = Color.FromArgb(0, 0, 0);
            // Contact entries inside a text box are black on white with a black border. The
            // selected contact swaps only its background to the tint.
            this.TextBoxContactForeground = Color.FromArgb(0, 0, 0);
            this.TextBoxContactBackground = Color.FromArgb(255, 255, 255);
            this.TextBoxContactBorder = Color.FromArgb(0, 0, 0);
            this.TextBoxSelectedContactForeground = Color.FromArgb(0, 0, 0);
            this.TextBoxSelectedContactBackground = Color.FromArgb(208, 222, 255);
            this.TextBoxSelectedContactBorder = Color.FromArgb(0, 0, 0);
            // The text selection highlight is the same tint used for grid, tree and menu
            // selection, with black text on top.
            this.TextBoxHighlight = Color.FromArgb(208, 222, 255);
            this.TextBoxHighlightText = Color.FromArgb(0, 0, 0);

            // The radio-button object is created here, but its six state objects (Checked,
            // CheckedHover, Unchecked, UncheckedHover, DisabledChecked and DisabledUnchecked) are
            // read back from it and converted with `as`. If one is not a
            // CustomRadioButtonStateColors, the conversion gives null and the property set throws
            // NullReferenceException. InnerBorder marks the state: accent when checked, 89 gray
            // when disabled and checked, transparent when unchecked. BorderShadow is transparent
            // in all six.
            this.RadioButtonColors = new CustomRadioButtonColors();
            (this.RadioButtonColors.CheckedColors as CustomRadioButtonStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.RadioButtonColors.CheckedColors as CustomRadioButtonStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.RadioButtonColors.CheckedColors as CustomRadioButtonStateColors).BorderShadow = Color.Transparent;
            (this.RadioButtonColors.CheckedColors as CustomRadioButtonStateColors).InnerBorder = Color.FromArgb(0, 42, 128);
            (this.RadioButtonColors.CheckedHoverColors as CustomRadioButtonStateColors).Background = Color.FromArgb(218, 222, 231);
            (this.RadioButtonColors.CheckedHoverColors as CustomRadioButtonStateColors).Border = Color.FromArgb(0, 42, 128);
            (this.RadioButtonColors.CheckedHoverColors as CustomRadioButtonStateColors).BorderShadow = Color.Transparent;
            (this.RadioButtonColors.CheckedHoverColors as CustomRadioButtonStateColors).InnerBorder = Color.FromArgb(0, 42, 128);
            (this.RadioButtonColors.UncheckedColors as CustomRadioButtonStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.RadioButtonColors.UncheckedColors as CustomRadioButtonStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.RadioButtonColors.UncheckedColors as CustomRadioButtonStateColors).BorderShadow = Color.Transparent;
            (this.RadioButtonColors.UncheckedColors as CustomRadioButtonStateColors).InnerBorder = Color.Transparent;
            (this.RadioButtonColors.UncheckedHoverColors as CustomRadioButtonStateColors).Background = Color.FromArgb(218, 222, 231);
            (this.RadioButtonColors.UncheckedHoverColors as CustomRadioButtonStateColors).Border = Color.FromArgb(0, 42, 128);
            (this.RadioButtonColors.UncheckedHoverColors as CustomRadioButtonStateColors).BorderShadow = Color.Transparent;
            (this.RadioButtonColors.UncheckedHoverColors as CustomRadioButtonStateColors).InnerBorder = Color.Transparent;
            (this.RadioButtonColors.DisabledCheckedColors as CustomRadioButtonStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.RadioButtonColors.DisabledCheckedColors as CustomRadioButtonStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.RadioButtonColors.DisabledCheckedColors as CustomRadioButtonStateColors).BorderShadow = Color.Transparent;
            (this.RadioButtonColors.DisabledCheckedColors as CustomRadioButtonStateColors).InnerBorder = Color.FromArgb(89, 89, 89);
            (this.RadioButtonColors.DisabledUncheckedColors as CustomRadioButtonStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.RadioButtonColors.DisabledUncheckedColors as CustomRadioButtonStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.RadioButtonColors.DisabledUncheckedColors as CustomRadioButtonStateColors).BorderShadow = Color.Transparent;
            (this.RadioButtonColors.DisabledUncheckedColors as CustomRadioButtonStateColors).InnerBorder = Color.Transparent;

            // Check boxes follow the same pattern with twelve states, Checked, Unchecked and
            // Indeterminate each in plain, Pressed, Hover and Disabled forms. Each state has an
            // Override twin, twenty-four objects in all, converted with `as` and so open to the
            // same null failure. The Override set repeats the plain set value for value. The hover
            // states alone switch to the 218,222,231 background and accent border. The checkmark
            // is transparent when unchecked, accent when checked or indeterminate, and 89 gray
            // when disabled.
            this.CheckBoxColors = new CustomCheckBoxColors();
            (this.CheckBoxColors.CheckedColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.CheckedColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.CheckedColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.CheckedPressedColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.CheckedPressedColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.CheckedPressedColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.CheckedHoverColors as CustomCheckBoxStateColors).Background = Color.FromArgb(218, 222, 231);
            (this.CheckBoxColors.CheckedHoverColors as CustomCheckBoxStateColors).Border = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.CheckedHoverColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.CheckedDisabledColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.CheckedDisabledColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.CheckedDisabledColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(89, 89, 89);
            (this.CheckBoxColors.UncheckedColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.UncheckedColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.UncheckedColors as CustomCheckBoxStateColors).Checkmark = Color.Transparent;
            (this.CheckBoxColors.UncheckedPressedColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.UncheckedPressedColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.UncheckedPressedColors as CustomCheckBoxStateColors).Checkmark = Color.Transparent;
            (this.CheckBoxColors.UncheckedHoverColors as CustomCheckBoxStateColors).Background = Color.FromArgb(218, 222, 231);
            (this.CheckBoxColors.UncheckedHoverColors as CustomCheckBoxStateColors).Border = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.UncheckedHoverColors as CustomCheckBoxStateColors).Checkmark = Color.Transparent;
            (this.CheckBoxColors.UncheckedDisabledColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.UncheckedDisabledColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.UncheckedDisabledColors as CustomCheckBoxStateColors).Checkmark = Color.Transparent;
            (this.CheckBoxColors.IndeterminateColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.IndeterminateColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.IndeterminateColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.IndeterminatePressedColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.IndeterminatePressedColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.IndeterminatePressedColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.IndeterminateHoverColors as CustomCheckBoxStateColors).Background = Color.FromArgb(218, 222, 231);
            (this.CheckBoxColors.IndeterminateHoverColors as CustomCheckBoxStateColors).Border = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.IndeterminateHoverColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.IndeterminateDisabledColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.IndeterminateDisabledColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.IndeterminateDisabledColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(89, 89, 89);
            (this.CheckBoxColors.CheckedOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.CheckedOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.CheckedOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.CheckedPressedOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.CheckedPressedOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.CheckedPressedOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.CheckedHoverOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(218, 222, 231);
            (this.CheckBoxColors.CheckedHoverOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.CheckedHoverOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.CheckedDisabledOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.CheckedDisabledOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.CheckedDisabledOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(89, 89, 89);
            (this.CheckBoxColors.UncheckedOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.UncheckedOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.UncheckedOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.Transparent;
            (this.CheckBoxColors.UncheckedPressedOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.UncheckedPressedOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.UncheckedPressedOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.Transparent;
            (this.CheckBoxColors.UncheckedHoverOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(218, 222, 231);
            (this.CheckBoxColors.UncheckedHoverOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.UncheckedHoverOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.Transparent;
            (this.CheckBoxColors.UncheckedDisabledOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.UncheckedDisabledOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.UncheckedDisabledOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.Transparent;
            (this.CheckBoxColors.IndeterminateOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.IndeterminateOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.IndeterminateOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.IndeterminatePressedOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.IndeterminatePressedOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.IndeterminatePressedOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.IndeterminateHoverOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(218, 222, 231);
            (this.CheckBoxColors.IndeterminateHoverOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.IndeterminateHoverOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.IndeterminateDisabledOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.IndeterminateDisabledOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.IndeterminateDisabledOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(89, 89, 89);

            // This runs only after all twenty-four check-box states are set, so the toggle reads
            // finished values. Moved above the check-box block, it would read whatever
            // CheckBoxColors held then. The cast succeeds because the object was just created as
            // CustomToggleColors.
            this.ToggleColors = new CustomToggleColors();
            ((CustomToggleColors)this.ToggleColors).ReadFromCheckBoxColors(this.CheckBoxColors);

            //Other colors
            this.ShowMainFormVerticalSplitterLines = true;
            // Both main-form splitter lines are drawn, in the 64 line gray set earlier.
            this.ShowMainFormHorizontalTopLine = true;
            // Group and wizard headers use the 242 band with black text, like the other headers in
            // this theme.
            this.GroupHeaderBackground = Color.FromArgb(242, 242, 242);
            this.GroupHeaderForeground = Color.FromArgb(0, 0, 0);
            this.WizardHeaderBackground = Color.FromArgb(242, 242, 242);
            this.WizardHeaderForeground = Color.FromArgb(0, 0, 0);
            // The general tree view follows the grid scheme: black on white, with the tint for
            // selected items and the accent for selection borders and item images. Active and
            // inactive selections are identical, so focus does not change how a selected node
            // looks. Nodes that cannot be selected drop to 89 gray.
            this.TreeViewColors = new TreeViewColors.CustomTreeViewColors();
            ((TreeViewColors.CustomTreeViewColors)this.TreeViewColors).FirstLevelForeground = Color.FromArgb(0, 0, 0);
            ((TreeViewColors.CustomTreeViewColors)this.TreeViewColors).Foreground = Color.FromArgb(0, 0, 0);
            ((TreeViewColors.CustomTreeViewColors)this.TreeViewColors).Background = Color.FromArgb(255, 255, 255);
            ((TreeViewColors.CustomTreeViewColors)this.TreeViewColors).SelectedInactiveItemForeground = Color.FromArgb(0, 0, 0);
            ((TreeViewColors.CustomTreeViewColors)this.TreeViewColors).SelectedItemForeground = Color.FromArgb(0, 0, 0);
            ((TreeViewColors.CustomTreeViewColors)this.TreeViewColors).SelectedItemBackgroundStart = Color.FromArgb(208, 222, 255);
            ((TreeViewColors.CustomTreeViewColors)this.TreeViewColors).SelectedItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((TreeViewColors.CustomTreeViewColors)this.TreeViewColors).SelectedItemBorder = Color.FromArgb(0, 42, 128);
            ((TreeViewColors.CustomTreeViewColors)this.TreeViewColors).SelectedInactiveItemBackgroundStart = Color.FromArgb(208, 222, 255);
            ((TreeViewColors.CustomTreeViewColors)this.TreeViewColors).SelectedInactiveItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((TreeViewColors.CustomTreeViewColors)this.TreeViewColors).SelectedInactiveItemBorder = Color.FromArgb(0, 42, 128);
            ((TreeViewColors.CustomTreeViewColors)this.TreeViewColors).UseRoundedCornersForSelection = true;
            ((TreeViewColors.CustomTreeViewColors)this.TreeViewColors).NodeShowMoreForeground = Color.FromArgb(0, 0, 0);
            ((TreeViewColors.CustomTreeViewColors)this.TreeViewColors).UnselectableNodeForeground = Color.FromArgb(89, 89, 89);
            ((TreeViewColors.CustomTreeViewColors)this.TreeViewColors).ItemImageColor = Color.FromArgb(0, 42, 128);
            ((TreeViewColors.CustomTreeViewColors)this.TreeViewColors).SelectedItemImageColor = Color.FromArgb(0, 42, 128);
            ((TreeViewColors.CustomTreeViewColors)this.TreeViewColors).SelectedInactiveItemImageColor = Color.FromArgb(0, 42, 128);

            // The main-form tree view gets an independent copy of the same tree values. Editing
            // TreeViewColors above does not change it.
            this.MainFormTreeViewColors = new TreeViewColors.CustomTreeViewColors();
            ((TreeViewColors.CustomTreeViewColors)this.MainFormTreeViewColors).FirstLevelForeground = Color.FromArgb(0, 0, 0);
            ((TreeViewColors.CustomTreeViewColors)this.MainFormTreeViewColors).Foreground = Color.FromArgb(0, 0, 0);
            ((TreeViewColors.CustomTreeViewColors)this.MainFormTreeViewColors).Background = Color.FromArgb(255, 255, 255);
            ((TreeViewColors.CustomTreeViewColors)this.MainFormTreeViewColors).SelectedInactiveItemForeground = Color.FromArgb(0, 0, 0);
            ((TreeViewColors.CustomTreeViewColors)this.MainFormTreeViewColors).SelectedItemForeground = Color.FromArgb(0, 0, 0);
            ((TreeViewColors.CustomTreeViewColors)this.MainFormTreeViewColors).SelectedItemBackgroundStart = Color.FromArgb(208, 222, 255);
            ((TreeViewColors.CustomTreeViewColors)this.MainFormTreeViewColors).SelectedItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((TreeViewColors.CustomTreeViewColors)this.MainFormTreeViewColors).SelectedItemBorder = Color.FromArgb(0, 42, 128);
            ((TreeViewColors.CustomTreeViewColors)this.MainFormTreeViewColors).SelectedInactiveItemBackgroundStart = Color.FromArgb(208, 222, 255);
            ((TreeViewColors.CustomTreeViewColors)this.MainFormTreeViewColors).SelectedInactiveItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((TreeViewColors.CustomTreeViewColors)this.MainFormTreeViewColors).SelectedInactiveItemBorder = Color.FromArgb(0, 42, 128);
            ((TreeViewColors.CustomTreeViewColors)this.MainFormTreeViewColors).UseRoundedCornersForSelection = true;
            ((TreeViewColors.CustomTreeViewColors)this.MainFormTreeViewColors).NodeShowMoreForeground = Color.FromArgb(0, 0, 0);
            ((TreeViewColors.CustomTreeViewColors)this.MainFormTreeViewColors).UnselectableNodeForeground = Color.FromArgb(89, 89, 89);
            ((TreeViewColors.CustomTreeViewColors)this.MainFormTreeViewColors).ItemImageColor = Color.FromArgb(0, 42, 128);
            ((TreeViewColors.CustomTreeViewColors)this.MainFormTreeViewColors).SelectedItemImageColor = Color.FromArgb(0, 42, 128);
            ((TreeViewColors.CustomTreeViewColors)this.MainFormTreeViewColors).SelectedInactiveItemImageColor = Color.FromArgb(0, 42, 128);

            //Attachments colors
            this.AttachmentCornerRadius = 100;

            // Attachments are white with a 64 gray border. Selection switches the border to accent
            // and the background to the tint, and the text stays black.
            this.AttachmentBackground = Color.FromArgb(255, 255, 255);
            this.AttachmentBorder = Color.FromArgb(64, 64, 64);
            this.AttachmentSelectedBorder = Color.FromArgb(0, 42, 128);
            this.AttachmentSelectedBackground = Color.FromArgb(208, 222, 255);
            // The inactive attachment arrows take the accent.
            this.AttachmentsInactiveArrows = Color.FromArgb(0, 42, 128);
            this.AttachmentText = Color.FromArgb(0, 0, 0);
            this.AttachmentSelectedText = Color.FromArgb(0, 0, 0);

            // The corner radius is 100, as for categories, the recent dot and the tab dots. The
            // meaning of that number is set where it is read.
            this.MessageDetailAttachmentCornerRadius = 100;

            // Attachments in the message detail view repeat the attachment values above, in
            // separate settings.
            this.MessageDetailAttachmentBorder = Color.FromArgb(64, 64, 64);
            this.MessageDetailAttachmentSelectedBorder = Color.FromArgb(0, 42, 128);
            this.MessageDetailAttachmentSelectedBackground = Color.FromArgb(208, 222, 255);
            this.MessageDetailAttachmentText = Color.FromArgb(0, 0, 0);
            this.MessageDetailAttachmentSelectedText = Color.FromArgb(0, 0, 0);
            this.MessageDetailAttachmentBackground = Color.FromArgb(255, 255, 255);

            //Category colors
            this.CategoryCornerRadius = 100;

            //Notification window
            this.NotificationWindowHeaderIconColor = Color.FromArgb(0, 42, 128);
            // The notification header icon has the same accent with and without the pointer over
            // it.
            this.NotificationWindowHeaderIconOverColor = Color.FromArgb(0, 42, 128);
            this.NotificationWindowHeaderForeground = Color.FromArgb(0, 0, 0);
            this.NotificationWindowForeground = Color.FromArgb(0, 0, 0);
            // Gray text in the notification window is the 32 secondary gray, like subtitles
            // elsewhere.
            this.NotificationWindowGrayText = Color.FromArgb(32, 32, 32);
            this.NotificationWindowBackgroundStart = Color.FromArgb(255, 255, 255);
            this.NotificationWindowBackgroundEnd = Color.FromArgb(255, 255, 255);
            this.NotificationWindowHeaderStart = Color.FromArgb(242, 242, 242);
            this.NotificationWindowHeaderEnd = Color.FromArgb(242, 242, 242);
            // The header border and the window border share the 64 gray.
            this.NotificationWindowHeaderBorder = Color.FromArgb(64, 64, 64);
            this.NotificationWindowBorder = Color.FromArgb(64, 64, 64);
            this.NotificationWindowBackgroundGradientAngle = 0;
            this.NotificationWindowUseRoundedCorners = true;

            //Unread/Recent indicators colors
            this.UnreadCountBackground = Color.Transparent;
            // Both unread count backgrounds are transparent, so only the foreground and the 64
            // gray outline draw the badge.
            this.UnreadCountWarningBackground = Color.Transparent;
            // Normal unread counts use the accent, while the warning variant uses 133,0,0.
            this.UnreadCountForeground = Color.FromArgb(0, 42, 128);
            this.UnreadCountWarningForeground = Color.FromArgb(133, 0, 0);
            this.UnreadCountOutline = Color.FromArgb(64, 64, 64);
            this.UnreadCountWarningOutline = Color.FromArgb(64, 64, 64);
            // The account warning keeps 133,0,0 on hover, so hovering does not change it.
            this.AccountWarning = Color.FromArgb(133, 0, 0);
            this.AccountWarningHover = Color.FromArgb(133, 0, 0);
            // Recent counts and the recent dot use the 133,0,0 warning red, so recent and warning
            // indicators share one color.
            this.RecentCountForeground = Color.FromArgb(133, 0, 0);
            this.RecentCountBackground = Color.Transparent;
            this.RecentCountOutline = Color.FromArgb(64, 64, 64);
            this.RecentDotBackground = Color.FromArgb(133, 0, 0);
            this.RecentDotOutline = Color.FromArgb(64, 64, 64);
            // The recent dot radius is 100, the same value as the attachment and category radii
            // above.
            this.RecentDotCornerRadius = 100;
            // Category tab badges mirror the counts above, with recent in 133,0,0 and unread in
            // the accent, both on white with 64 gray outlines.
            this.CategoryTabRecentCountBadgeForeground = Color.FromArgb(133, 0, 0);
            this.CategoryTabUnreadCountBadgeForeground = Color.FromArgb(0, 42, 128);
            this.CategoryTabRecentCountBadgeBackground = Color.FromArgb(255, 255, 255);
            this.CategoryTabUnreadCountBadgeBackground = Color.FromArgb(255, 255, 255);
            this.CategoryTabRecentCountBadgeOutline = Color.FromArgb(64, 64, 64);
            this.CategoryTabUnreadCountBadgeOutline = Color.FromArgb(64, 64, 64);
            // Tab badge corners use a radius of 4, much smaller than the 100 used for dots. The
            // recent and unread badges are kept equal.
            this.CategoryTabRecentCountBadgeCornerRadius = 4;
            this.CategoryTabUnreadCountBadgeCornerRadius = 4;
            // Both badge kinds share a 50 vertical offset percentage, and the badge font
            // percentage of 100 is shared by both.
            this.CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
            this.CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
            this.CategoryTabCountBadgeFontSizePercentage = 100;
            // Tab dots use the same color split as the badges, with recent 133,0,0 and unread
            // accent, both outlined in 64 gray.
            this.CategoryTabRecentDotBackground = Color.FromArgb(133, 0, 0);
            this.CategoryTabUnreadDotBackground = Color.FromArgb(0, 42, 128);
            this.CategoryTabRecentDotOutline = Color.FromArgb(64, 64, 64);
            this.CategoryTabUnreadDotOutline = Color.FromArgb(64, 64, 64);
            // The tab dots use radius 100 and a diameter of 5. Both dot kinds share the 50
            // vertical offset percentage set just below.
            this.CategoryTabRecentDotCornerRadius = 100;
            this.CategoryTabUnreadDotCornerRadius = 100;
            this.CategoryTabDotDiameter = 5;
            this.CategoryTabRecentDotVerticalOffsetPercentage = 50;
            this.CategoryTabUnreadDotVerticalOffsetPercentage = 50;

            // The widget header and body are both 242 with start equal to end, so header and body
            // do not differ in fill. The dark and light header font colors are both black.
            this.WidgetHeaderStart = Color.FromArgb(242, 242, 242);
            this.WidgetHeaderEnd = Color.FromArgb(242, 242, 242);
            this.WidgetHeaderFontColorDark = Color.FromArgb(0, 0, 0);
            this.WidgetHeaderFontColorLight = Color.FromArgb(0, 0, 0);
            this.WidgetBackgroundStart = Color.FromArgb(242, 242, 242);
            this.WidgetBackgroundEnd = Color.FromArgb(242, 242, 242);
            // The widget border uses the same 64 gray as every other border here.
            this.WidgetBorder = Color.FromArgb(64, 64, 64);

            //Calendar colors
            this.CalendarColors = new CalendarColors.CustomCalendarColors();
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).AllDayBackground = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).HeaderBackgroundStart = Color.FromArgb(242, 242, 242);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).HeaderBackgroundEnd = Color.FromArgb(242, 242, 242);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).TodayHeaderBackgroundStart = Color.FromArgb(208, 222, 255);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).TodayHeaderBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).HoursBackground = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).MainNavigationBackground = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).MainNavigationForeground = Color.FromArgb(0, 0, 0);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).HeaderFontColor = Color.FromArgb(0, 0, 0);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).TodayHeaderFontColor = Color.FromArgb(0, 0, 0);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).SubheaderBackground = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).Background = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).WorkingHoursBackground = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).NonWorkingHoursBackground = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).AllDayFontColor = Color.FromArgb(0, 0, 0);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).HoursFontColor = Color.FromArgb(0, 0, 0);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).SelectedDayBackground = Color.FromArgb(208, 222, 255);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).GridStrongLine = Color.FromArgb(64, 64, 64);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).GridLightLine = Color.FromArgb(64, 64, 64);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).GridVeryLightLine = Color.FromArgb(64, 64, 64);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).GridDarkLine = Color.FromArgb(64, 64, 64);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).MonthViewHeaderWeekNumbersColor = Color.FromArgb(32, 32, 32);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).MonthViewTodayBorder = Color.FromArgb(0, 42, 128);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).MonthViewDayHeaderFontColor = Color.FromArgb(0, 0, 0);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).MonthViewDayHeaderEvenFontColor = Color.FromArgb(0, 0, 0);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).MonthViewDayHeaderStart = Color.Transparent;
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).MonthViewDayHeaderEnd = Color.Transparent;
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).EvenMonthBackground = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).HeaderBorder = Color.FromArgb(64, 64, 64);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).CurrentTimeLine = Color.FromArgb(64, 64, 64);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).SelectedEventBorder = Color.FromArgb(0, 42, 128);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).InvitationBorder = Color.FromArgb(64, 64, 64);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).RenderEventInvitationsBorders = true;
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).RenderEventBorders = true;
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).HeaderTodayCircleColor = Color.FromArgb(0, 42, 128);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).TodayLinkColor = Color.FromArgb(0, 42, 128);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).MoreEventsLinkColor = Color.FromArgb(0, 42, 128);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).UseTransparencyForUnselectedEvents = false;
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).UseLinearGradientsForEvents = false;
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).AllAttendeesFreebusyBackground = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.CalendarColors).AllAttendeesFreebusyFontColor = Color.FromArgb(0, 0, 0);

            // The sidebar calendar gets an independent copy of the main CalendarColors values. All
            // four grid line strengths are 64 gray, so the strong, light, very light and dark
            // lines look the same. The today circle is the accent with white text, and events use
            // neither transparency for unselected items nor linear gradients.
            this.SidebarCalendarColors = new CalendarColors.CustomCalendarColors();
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).AllDayBackground = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).HeaderBackgroundStart = Color.FromArgb(242, 242, 242);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).HeaderBackgroundEnd = Color.FromArgb(242, 242, 242);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).TodayHeaderBackgroundStart = Color.FromArgb(208, 222, 255);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).TodayHeaderBackgroundEnd = Color.FromArgb(208, 222, 255);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).HoursBackground = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).MainNavigationBackground = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).MainNavigationForeground = Color.FromArgb(0, 0, 0);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).HeaderFontColor = Color.FromArgb(0, 0, 0);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).TodayHeaderFontColor = Color.FromArgb(0, 0, 0);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).SubheaderBackground = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).Background = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).WorkingHoursBackground = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).NonWorkingHoursBackground = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).AllDayFontColor = Color.FromArgb(0, 0, 0);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).HoursFontColor = Color.FromArgb(0, 0, 0);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).SelectedDayBackground = Color.FromArgb(208, 222, 255);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).GridStrongLine = Color.FromArgb(64, 64, 64);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).GridLightLine = Color.FromArgb(64, 64, 64);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).GridVeryLightLine = Color.FromArgb(64, 64, 64);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).GridDarkLine = Color.FromArgb(64, 64, 64);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).MonthViewHeaderWeekNumbersColor = Color.FromArgb(32, 32, 32);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).MonthViewTodayBorder = Color.FromArgb(0, 42, 128);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).MonthViewDayHeaderFontColor = Color.FromArgb(0, 0, 0);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).MonthViewDayHeaderEvenFontColor = Color.FromArgb(0, 0, 0);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).MonthViewDayHeaderStart = Color.Transparent;
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).MonthViewDayHeaderEnd = Color.Transparent;
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).EvenMonthBackground = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).HeaderBorder = Color.FromArgb(64, 64, 64);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).CurrentTimeLine = Color.FromArgb(64, 64, 64);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).SelectedEventBorder = Color.FromArgb(0, 42, 128);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).InvitationBorder = Color.FromArgb(64, 64, 64);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).RenderEventInvitationsBorders = true;
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).RenderEventBorders = true;
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).HeaderTodayCircleColor = Color.FromArgb(0, 42, 128);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).TodayLinkColor = Color.FromArgb(0, 42, 128);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).MoreEventsLinkColor = Color.FromArgb(0, 42, 128);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).UseTransparencyForUnselectedEvents = false;
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).UseLinearGradientsForEvents = false;
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).AllAttendeesFreebusyBackground = Color.FromArgb(255, 255, 255);
            ((CalendarColors.CustomCalendarColors)this.SidebarCalendarColors).AllAttendeesFreebusyFontColor = Color.FromArgb(0, 0, 0);

            // The date-picker calendar is black on white with an accent arrow. Inactive dates are
            // black like active ones. Today is the one inverted cell, white text on the accent,
            // while the selection uses the tint with an accent border.
            this.DateTimePickerCalendarColors = new MonthCalendarColors.CustomMonthCalendarColors();
            ((MonthCalendarColors.CustomMonthCalendarColors)this.DateTimePickerCalendarColors).Arrow = Color.FromArgb(0, 42, 128);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.DateTimePickerCalendarColors).Background = Color.FromArgb(255, 255, 255);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.DateTimePickerCalendarColors).Foreground = Color.FromArgb(0, 0, 0);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.DateTimePickerCalendarColors).HeaderForeground = Color.FromArgb(0, 0, 0);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.DateTimePickerCalendarColors).HigherViewHeaderForeground = Color.FromArgb(0, 0, 0);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.DateTimePickerCalendarColors).HoverBackground = Color.FromArgb(224, 224, 224);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.DateTimePickerCalendarColors).InactiveForeground = Color.FromArgb(0, 0, 0);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.DateTimePickerCalendarColors).SelectionBackground = Color.FromArgb(208, 222, 255);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.DateTimePickerCalendarColors).SelectionBorder = Color.FromArgb(0, 42, 128);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.DateTimePickerCalendarColors).SelectionForeground = Color.FromArgb(0, 0, 0);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.DateTimePickerCalendarColors).TodayBackground = Color.FromArgb(0, 42, 128);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.DateTimePickerCalendarColors).TodayForeground = Color.FromArgb(255, 255, 255);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.DateTimePickerCalendarColors).TodayLinkForeground = Color.FromArgb(0, 42, 128);

            // The sidebar date selector gets a separate instance repeating the date-picker values
            // exactly.
            this.SidebarDateSelectorColors = new MonthCalendarColors.CustomMonthCalendarColors();
            ((MonthCalendarColors.CustomMonthCalendarColors)this.SidebarDateSelectorColors).Arrow = Color.FromArgb(0, 42, 128);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.SidebarDateSelectorColors).Background = Color.FromArgb(255, 255, 255);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.SidebarDateSelectorColors).Foreground = Color.FromArgb(0, 0, 0);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.SidebarDateSelectorColors).HeaderForeground = Color.FromArgb(0, 0, 0);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.SidebarDateSelectorColors).HigherViewHeaderForeground = Color.FromArgb(0, 0, 0);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.SidebarDateSelectorColors).HoverBackground = Color.FromArgb(224, 224, 224);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.SidebarDateSelectorColors).InactiveForeground = Color.FromArgb(0, 0, 0);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.SidebarDateSelectorColors).SelectionBackground = Color.FromArgb(208, 222, 255);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.SidebarDateSelectorColors).SelectionBorder = Color.FromArgb(0, 42, 128);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.SidebarDateSelectorColors).SelectionForeground = Color.FromArgb(0, 0, 0);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.SidebarDateSelectorColors).TodayBackground = Color.FromArgb(0, 42, 128);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.SidebarDateSelectorColors).TodayForeground = Color.FromArgb(255, 255, 255);
            ((MonthCalendarColors.CustomMonthCalendarColors)this.SidebarDateSelectorColors).TodayLinkForeground = Color.FromArgb(0, 42, 128);

            // The calendar tasks header uses the 242 band, and the dragged-task pointer is black.
            this.CalendarTasksHeaderBackground = Color.FromArgb(242, 242, 242);
            this.CalendarTasksDraggedTaskPointer = Color.FromArgb(0, 0, 0);

            //Date selector colors
            this.DateSelectorForeground = Color.FromArgb(0, 0, 0);
            // The line between week numbers takes the accent, while the week numbers themselves
            // use the 32 secondary gray.
            this.DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(0, 42, 128);
            this.DateSelectorWeekNumbers = Color.FromArgb(32, 32, 32);
            // Inactive dates are black like the normal date foreground, so out-of-month days do
            // not stand apart by text color.
            this.DateSelectorInactiveForeground = Color.FromArgb(0, 0, 0);
            this.DateSelectorSelectionBorder = Color.FromArgb(0, 42, 128);
            // The selection uses the tint with start equal to end and an accent border. The next
            // line turns on rounded corners for it.
            this.DateSelectorSelectionBackgroundStart = Color.FromArgb(208, 222, 255);
            this.DateSelectorSelectionBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.UseRoundedCornersForDateSelector = true;

            //Item cards
            this.BusinessCardsColors = new ItemCardsColors.CustomItemCardsColors();
            ((ItemCardsColors.CustomItemCardsColors)this.BusinessCardsColors).CardsForeground = Color.FromArgb(0, 0, 0);
            ((ItemCardsColors.CustomItemCardsColors)this.BusinessCardsColors).CardsBorder = Color.FromArgb(64, 64, 64);
            ((ItemCardsColors.CustomItemCardsColors)this.BusinessCardsColors).CardsSelectedBorder = Color.FromArgb(0, 42, 128);
            ((ItemCardsColors.CustomItemCardsColors)this.BusinessCardsColors).CardsSelectedBackground = Color.FromArgb(208, 222, 255);
            ((ItemCardsColors.CustomItemCardsColors)this.BusinessCardsColors).CardsSelectedInactiveBackground = Color.FromArgb(208, 222, 255);
            ((ItemCardsColors.CustomItemCardsColors)this.BusinessCardsColors).Background = Color.FromArgb(255, 255, 255);
            ((ItemCardsColors.CustomItemCardsColors)this.BusinessCardsColors).CardsBackground = Color.FromArgb(255, 255, 255);
            ((ItemCardsColors.CustomItemCardsColors)this.BusinessCardsColors).CardsHorizontalLine = Color.Transparent;

            // Attachment cards get their own copy of the business-card values: white cards on
            // white with 64 gray borders, tint and accent when selected, and a transparent
            // horizontal line.
            this.AttachmentCardsColors = new ItemCardsColors.CustomItemCardsColors();
            ((ItemCardsColors.CustomItemCardsColors)this.AttachmentCardsColors).CardsForeground = Color.FromArgb(0, 0, 0);
            ((ItemCardsColors.CustomItemCardsColors)this.AttachmentCardsColors).CardsBorder = Color.FromArgb(64, 64, 64);
            ((ItemCardsColors.CustomItemCardsColors)this.AttachmentCardsColors).CardsSelectedBorder = Color.FromArgb(0, 42, 128);
            ((ItemCardsColors.CustomItemCardsColors)this.AttachmentCardsColors).CardsSelectedBackground = Color.FromArgb(208, 222, 255);
            ((ItemCardsColors.CustomItemCardsColors)this.AttachmentCardsColors).CardsSelectedInactiveBackground = Color.FromArgb(208, 222, 255);
            ((ItemCardsColors.CustomItemCardsColors)this.AttachmentCardsColors).Background = Color.FromArgb(255, 255, 255);
            ((ItemCardsColors.CustomItemCardsColors)this.AttachmentCardsColors).CardsBackground = Color.FromArgb(255, 255, 255);
            ((ItemCardsColors.CustomItemCardsColors)this.AttachmentCardsColors).CardsHorizontalLine = Color.Transparent;

            // General cards receive a further independent copy of the same card values.
            this.CardsColors = new ItemCardsColors.CustomItemCardsColors();
            ((ItemCardsColors.CustomItemCardsColors)this.CardsColors).CardsForeground = Color.FromArgb(0, 0, 0);
            ((ItemCardsColors.CustomItemCardsColors)this.CardsColors).CardsBorder = Color.FromArgb(64, 64, 64);
            ((ItemCardsColors.CustomItemCardsColors)this.CardsColors).CardsSelectedBorder = Color.FromArgb(0, 42, 128);
            ((ItemCardsColors.CustomItemCardsColors)this.CardsColors).CardsSelectedBackground = Color.FromArgb(208, 222, 255);
            ((ItemCardsColors.CustomItemCardsColors)this.CardsColors).CardsSelectedInactiveBackground = Color.FromArgb(208, 222, 255);
            ((ItemCardsColors.CustomItemCardsColors)this.CardsColors).Background = Color.FromArgb(255, 255, 255);
            ((ItemCardsColors.CustomItemCardsColors)this.CardsColors).CardsBackground = Color.FromArgb(255, 255, 255);
            ((ItemCardsColors.CustomItemCardsColors)this.CardsColors).CardsHorizontalLine = Color.Transparent;

            // The wizard cards differ from the other three card sets in one respect:
            // CardsBackground is transparent, so the white Background shows through the cards.
            this.WizardCardsColors = new ItemCardsColors.CustomItemCardsColors();
            ((ItemCardsColors.CustomItemCardsColors)this.WizardCardsColors).CardsForeground = Color.FromArgb(0, 0, 0);
            ((ItemCardsColors.CustomItemCardsColors)this.WizardCardsColors).CardsBorder = Color.FromArgb(64, 64, 64);
            ((ItemCardsColors.CustomItemCardsColors)this.WizardCardsColors).CardsSelectedBorder = Color.FromArgb(0, 42, 128);
            ((ItemCardsColors.CustomItemCardsColors)this.WizardCardsColors).CardsSelectedBackground = Color.FromArgb(208, 222, 255);
            ((ItemCardsColors.CustomItemCardsColors)this.WizardCardsColors).CardsSelectedInactiveBackground = Color.FromArgb(208, 222, 255);
            ((ItemCardsColors.CustomItemCardsColors)this.WizardCardsColors).Background = Color.FromArgb(255, 255, 255);
            ((ItemCardsColors.CustomItemCardsColors)this.WizardCardsColors).CardsBackground = Color.Transparent;
            ((ItemCardsColors.CustomItemCardsColors)this.WizardCardsColors).CardsHorizontalLine = Color.Transparent;

            //Contact selector
            this.ContactsSelectorItemBackground = Color.FromArgb(208, 222, 255);
            // Contact selector items are black on the tint, and the selector itself is transparent
            // with black text.
            this.ContactsSelectorItemForeground = Color.FromArgb(0, 0, 0);
            this.ContactsSelectorForeground = Color.FromArgb(0, 0, 0);
            this.ContactsSelectorBackground = Color.Transparent;

            //Progress bar colors
            this.ProgressBarInfiniteProgress = Color.FromArgb(0, 42, 128);
            // Both progress bars draw the accent over a white track. The infinite and normal
            // variants share these values.
            this.ProgressBarInfiniteProgressBackground = Color.FromArgb(255, 255, 255);
            this.ProgressBarProgress = Color.FromArgb(0, 42, 128);
            this.ProgressBarBackground = Color.FromArgb(255, 255, 255);
            // The spinning wheel is black rather than accent, unlike the progress bars.
            this.SpinningWheelForeground = Color.FromArgb(0, 0, 0);

            //Scrollbar colors
            this.UseSystemScrollbar = false;
            // The thumb keeps the accent on hover, so the theme's own scrollbar shows no hover
            // color change. UseSystemScrollbar is false.
            this.ScrollbarThumb = Color.FromArgb(0, 42, 128);
            this.ScrollbarThumbHover = Color.FromArgb(0, 42, 128);

            //Slider colors
            this.SliderThumb = Color.FromArgb(0, 42, 128);
            // The slider track is white, while the thumb and the filled bar are both accent.
            this.SliderBarBackground = Color.FromArgb(255, 255, 255);
            this.SliderBar = Color.FromArgb(0, 42, 128);

            //Tab colors
            this.TabPageForeColor = Color.FromArgb(0, 0, 0);
            // The tab page is black text on white.
            this.TabPageBackColor = Color.FromArgb(255, 255, 255);

            // The main tabs are transparent in the normal, inactive and hover states, with black
            // text in all three. Only the accent underline and the 64 gray border carry any color.
            // TabSpace is 6.
            this.TabColors = new TabColors.CustomTabColors();
            ((TabColors.CustomTabColors)this.TabColors).TabForeColor = Color.FromArgb(0, 0, 0);
            ((TabColors.CustomTabColors)this.TabColors).TabBackColor = Color.Transparent;
            ((TabColors.CustomTabColors)this.TabColors).TabInactiveForeColor = Color.FromArgb(0, 0, 0);
            ((TabColors.CustomTabColors)this.TabColors).TabInactiveBackColor = Color.Transparent;
            ((TabColors.CustomTabColors)this.TabColors).TabHoverForeColor = Color.FromArgb(0, 0, 0);
            ((TabColors.CustomTabColors)this.TabColors).TabHoverBackColor = Color.Transparent;
            ((TabColors.CustomTabColors)this.TabColors).TabUnderlineColor = Color.FromArgb(0, 42, 128);
            ((TabColors.CustomTabColors)this.TabColors).TabBorderColor = Color.FromArgb(64, 64, 64);
            ((TabColors.CustomTabColors)this.TabColors).TabSpace = 6;

            // Sidebar tabs get an independent copy of the same tab values, TabSpace 6 included.
            this.SidebarTabColors = new TabColors.CustomTabColors();
            ((TabColors.CustomTabColors)this.SidebarTabColors).TabForeColor = Color.FromArgb(0, 0, 0);
            ((TabColors.CustomTabColors)this.SidebarTabColors).TabBackColor = Color.Transparent;
            ((TabColors.CustomTabColors)this.SidebarTabColors).TabInactiveForeColor = Color.FromArgb(0, 0, 0);
            ((TabColors.CustomTabColors)this.SidebarTabColors).TabInactiveBackColor = Color.Transparent;
            ((TabColors.CustomTabColors)this.SidebarTabColors).TabHoverForeColor = Color.FromArgb(0, 0, 0);
            ((TabColors.CustomTabColors)this.SidebarTabColors).TabHoverBackColor = Color.Transparent;
            ((TabColors.CustomTabColors)this.SidebarTabColors).TabUnderlineColor = Color.FromArgb(0, 42, 128);
            ((TabColors.CustomTabColors)this.SidebarTabColors).TabBorderColor = Color.FromArgb(64, 64, 64);
            ((TabColors.CustomTabColors)this.SidebarTabColors).TabSpace = 6;

            //Account wizard box colors
            this.AccountWizardBoxHeaderCollapsed = Color.FromArgb(242, 242, 242);
            // Box headers are 242 and borders 64 gray whether collapsed or expanded, so expanding
            // a box changes neither color.
            this.AccountWizardBoxHeaderExpanded = Color.FromArgb(242, 242, 242);
            this.AccountWizardBoxBorderCollapsed = Color.FromArgb(64, 64, 64);
            this.AccountWizardBoxBorderExpanded = Color.FromArgb(64, 64, 64);
            this.AccountWizardBoxBackground = Color.FromArgb(255, 255, 255);
            this.AccountWizardBoxHeaderIconColor = Color.FromArgb(0, 42, 128);
            this.AccountWizardBoxSpacing = 8;

            //Popup colors
            this.PopupBackground = Color.FromArgb(255, 255, 255);
            // Popups are black text on white, like PopupFormBackground and PopupFormForeground
            // earlier.
            this.PopupText = Color.FromArgb(0, 0, 0);

            // The general rounded-corner radius is 8, the same value as
            // ChatMessageSendButtonCornerRadius below.
            this.RoundedCornersRadius = 8;

            // The toolbar group is created here, but its ButtonColors, HighlightedButtonColors and
            // UnderlinedButtonColors sub-objects are read back from it and filled through `as`. A
            // sub-object of another type would make these sets throw NullReferenceException. The
            // final SeparatorColor line instead casts the group itself directly.
            this.ToolStripColors = new ToolStripColors.CustomToolStripColors();
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonInvertDropDownArrow = false;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonCheckedInvertDropDownArrow = true;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonPressedInvertDropDownArrow = false;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonHoverInvertDropDownArrow = true;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDisabledInvertDropDownArrow = false;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonBackColor = Color.FromArgb(242, 242, 242);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonTextColor = Color.FromArgb(0, 0, 0);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderHoverColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonPressedBackColor = Color.FromArgb(208, 222, 255);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonInvertImage = false;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonCheckedInvertImage = true;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonPressedInvertImage = false;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonHoverInvertImage = true;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDisabledInvertImage = false;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonInvertDropDownArrow = true;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonCheckedInvertDropDownArrow = true;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonPressedInvertDropDownArrow = true;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonHoverInvertDropDownArrow = true;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDisabledInvertDropDownArrow = false;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonBackColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonTextColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderHoverColor = Color.FromArgb(26, 63, 141);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonPressedBackColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonPressedTextColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonInvertImage = true;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonCheckedInvertImage = true;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonPressedInvertImage = true;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonHoverInvertImage = true;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDisabledInvertImage = false;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonUnderline = Color.Transparent;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonHoverUnderline = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonCheckedUnderline = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonPressedUnderline = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonInvertDropDownArrow = false;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonCheckedInvertDropDownArrow = true;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonPressedInvertDropDownArrow = false;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonHoverInvertDropDownArrow = true;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDisabledInvertDropDownArrow = false;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonBackColor = Color.FromArgb(242, 242, 242);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonTextColor = Color.FromArgb(0, 0, 0);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonBorderColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonBorderHoverColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonPressedBackColor = Color.FromArgb(208, 222, 255);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonInvertImage = false;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonCheckedInvertImage = true;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonPressedInvertImage = false;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonHoverInvertImage = true;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDisabledInvertImage = false;
            ((ToolStripColors.CustomToolStripColors)this.ToolStripColors).SeparatorColor = Color.FromArgb(64, 64, 64);
            // Sidebar selector buttons get their own CustomUnderlinedButtonColors, repeating the
            // toolbar's underlined values. The underline is transparent at rest and accent when
            // hovered, checked or pressed.
            this.SidebarSelectorButtonColors = new ToolStripColors.CustomUnderlinedButtonColors();
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonUnderline = Color.Transparent;
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonHoverUnderline = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonCheckedUnderline = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonPressedUnderline = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonInvertDropDownArrow = false;
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonCheckedInvertDropDownArrow = true;
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonPressedInvertDropDownArrow = false;
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonHoverInvertDropDownArrow = true;
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonDisabledInvertDropDownArrow = false;
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonBackColor = Color.FromArgb(242, 242, 242);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonTextColor = Color.FromArgb(0, 0, 0);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonBorderColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonBorderHoverColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonPressedBackColor = Color.FromArgb(208, 222, 255);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonInvertImage = false;
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonCheckedInvertImage = true;
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonPressedInvertImage = false;
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonHoverInvertImage = true;
            ((ToolStripColors.CustomUnderlinedButtonColors)this.SidebarSelectorButtonColors).ButtonDisabledInvertImage = false;
            // The general ButtonColors is an independent instance repeating the toolbar's plain
            // button values, with the same light/dark invert pairing as the caption buttons.
            this.ButtonColors = new ToolStripColors.CustomButtonColors();
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonInvertDropDownArrow = false;
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonCheckedInvertDropDownArrow = true;
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonPressedInvertDropDownArrow = false;
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonHoverInvertDropDownArrow = true;
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonDisabledInvertDropDownArrow = false;
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonBackColor = Color.FromArgb(242, 242, 242);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonTextColor = Color.FromArgb(0, 0, 0);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonBorderColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonBorderHoverColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonPressedBackColor = Color.FromArgb(208, 222, 255);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonInvertImage = false;
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonCheckedInvertImage = true;
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonPressedInvertImage = false;
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonHoverInvertImage = true;
            ((ToolStripColors.CustomButtonColors)this.ButtonColors).ButtonDisabledInvertImage = false;
            // Highlighted buttons start dark, with an accent back and white text at rest. Their
            // normal and pressed invert flags are therefore true too, and only the disabled state
            // falls back to 242, 89 text and no inversion. Most split lines are white and the
            // hover border is the hover accent. The values match the toolbar's
            // HighlightedButtonColors.
            this.HighlightedButtonColors = new ToolStripColors.CustomButtonColors();
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonInvertDropDownArrow = true;
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonCheckedInvertDropDownArrow = true;
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonPressedInvertDropDownArrow = true;
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonHoverInvertDropDownArrow = true;
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonDisabledInvertDropDownArrow = false;
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonBackColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonTextColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonBorderColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonBorderHoverColor = Color.FromArgb(26, 63, 141);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonPressedBackColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonPressedTextColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonInvertImage = true;
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonCheckedInvertImage = true;
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonPressedInvertImage = true;
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonHoverInvertImage = true;
            ((ToolStripColors.CustomButtonColors)this.HighlightedButtonColors).ButtonDisabledInvertImage = false;
            // CustomButtonBaseColors takes only back, text, border and image-inversion settings,
            // with no drop-down split line or arrow entries. Otherwise it repeats the plain button
            // values.
            this.OptionSelectorButtonColors = new ToolStripColors.CustomButtonBaseColors();
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonBackColor = Color.FromArgb(242, 242, 242);
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonTextColor = Color.FromArgb(0, 0, 0);
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonBorderColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonBorderHoverColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonPressedBackColor = Color.FromArgb(208, 222, 255);
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonInvertImage = false;
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonCheckedInvertImage = true;
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonPressedInvertImage = false;
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonHoverInvertImage = true;
            ((ToolStripColors.CustomButtonBaseColors)this.OptionSelectorButtonColors).ButtonDisabledInvertImage = false;
            // The menu colors are created as their concrete type, so no casts follow.
            this.MenuColors = new ContextMenuStripColors.MenuColors();
            this.MenuColors.MenuBackColor = Color.FromArgb(255, 255, 255);
            this.MenuColors.MenuBorder = Color.FromArgb(64, 64, 64);
            this.MenuColors.MenuItemBorder = Color.FromArgb(64, 64, 64);
            // The pressed and checked menu items use the 224 gray, while the hovered or selected
            // item uses the tint. All three keep black text.
            this.MenuColors.MenuItemPressedBackColor = Color.FromArgb(224, 224, 224);
            this.MenuColors.MenuItemSelectedBackColor = Color.FromArgb(208, 222, 255);
            this.MenuColors.MenuItemTextColor = Color.FromArgb(0, 0, 0);
            // Disabled menu text uses the 89 gray, like disabled labels and buttons.
            this.MenuColors.MenuItemDisabledTextColor = Color.FromArgb(89, 89, 89);
            this.MenuColors.MenuItemPressedTextColor = Color.FromArgb(0, 0, 0);
            this.MenuColors.MenuItemSelectedTextColor = Color.FromArgb(0, 0, 0);
            this.MenuColors.MenuItemCheckedBackColor = Color.FromArgb(224, 224, 224);
            // Every menu invert flag is false, in line with all menu item backgrounds being light
            // (white, 224 or the tint).
            this.MenuColors.MenuItemCheckedInvertImage = false;
            this.MenuColors.MenuItemInvertImage = false;
            this.MenuColors.MenuItemPressedInvertImage = false;
            this.MenuColors.MenuItemSelectedInvertImage = false;
            this.MenuColors.MenuItemInvertExpandArrow = false;
            this.MenuColors.MenuItemPressedInvertExpandArrow = false;
            this.MenuColors.MenuItemSelectedInvertExpandArrow = false;
            // The separator uses the 64 line gray, like the toolbar separator.
            this.MenuColors.SeparatorColor = Color.FromArgb(64, 64, 64);
            // This uses the Default member of RoundedCorners from the Controls namespace rather
            // than a plain true, as ContextualRepliesColors.RoundedCorners is.
            this.MenuColors.RoundedCorners = Controls.RoundedCorners.Default;
            // The general highlight repeats the 208,222,255 selection tint.
            this.HighlightColor = Color.FromArgb(208, 222, 255);

            //Chat
            this.ChatMentionForeColor = Color.FromArgb(0, 0, 0);
            // Chat mentions, self-mentions, reactions and own reactions are all black on white.
            // None of these chat elements differ by color in this theme.
            this.ChatMentionBackColor = Color.FromArgb(255, 255, 255);
            this.ChatMentionMeForeColor = Color.FromArgb(0, 0, 0);
            this.ChatMentionMeBackColor = Color.FromArgb(255, 255, 255);
            this.ChatReactionForeColor = Color.FromArgb(0, 0, 0);
            this.ChatReactionBackColor = Color.FromArgb(255, 255, 255);
            this.ChatReactionMeForeColor = Color.FromArgb(0, 0, 0);
            this.ChatReactionMeBackColor = Color.FromArgb(255, 255, 255);
            // Thread reply text is black, and the add-member icon takes the accent.
            this.ChatThreadReplyForeColor = Color.FromArgb(0, 0, 0);
            this.ChatAddMemberIconColor = Color.FromArgb(0, 42, 128);
            // The new-message separator and the date separator line both use the 64 line gray.
            this.ChatNewMessageSeparatorColor = Color.FromArgb(64, 64, 64);
            // Selected chat messages use the tint with black text, like selection elsewhere.
            // Starred messages stay white.
            this.ChatSelectedMessageBackColor = Color.FromArgb(208, 222, 255);
            this.ChatSelectedMessageForeColor = Color.FromArgb(0, 0, 0);
            this.ChatStarredMessageBackColor = Color.FromArgb(255, 255, 255);

            this.ChatDateSeparatorLine = Color.FromArgb(64, 64, 64);

            // The message menu tooltip is black on white. Menu item hover is the 224 gray rather
            // than the tint.
            this.ChatMessageMenuTooltipBackColor = Color.FromArgb(255, 255, 255);
            this.ChatMessageMenuTooltipForeColor = Color.FromArgb(0, 0, 0);
            this.ChatMessageMenuItemHoverBackColor = Color.FromArgb(224, 224, 224);

            // The send button radius is 8, matching RoundedCornersRadius.
            this.ChatMessageSendButtonCornerRadius = 8;

            // The thread box is white with a 64 gray border, and its corner radius of 16 is double
            // the general 8.
            this.ChatThreadBoxBackColor = Color.FromArgb(255, 255, 255);
            this.ChatThreadBoxCornerRadius = 16;
            this.ChatThreadBoxBorderColor = Color.FromArgb(64, 64, 64);

            // The message menu is white with black text and a 64 gray border.
            this.ChatMessageMenuBorderColor = Color.FromArgb(64, 64, 64);
            this.ChatMessageMenuBackground = Color.FromArgb(255, 255, 255);
            this.ChatMessageMenuForeground = Color.FromArgb(0, 0, 0);

            // The date separator label is black on white.
            this.ChatDateSeparatorBackground = Color.FromArgb(255, 255, 255);
            this.ChatDateSeparatorForeground = Color.FromArgb(0, 0, 0);

            //Conversation summary
            this.ConversationSummaryBorderColor = Color.FromArgb(64, 64, 64);
            // The summary border is 64 gray and its subject black. Errors use the 133,0,0 warning
            // color.
            this.ConversationSummarySubjectColor = Color.FromArgb(0, 0, 0);
            this.ConversationSummaryErrorColor = Color.FromArgb(133, 0, 0);

            // The summarize button is another independent copy of the plain button values.
            this.SummarizeButtonColors = new ToolStripColors.CustomButtonColors();
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonInvertDropDownArrow = false;
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonCheckedInvertDropDownArrow = true;
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonPressedInvertDropDownArrow = false;
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonHoverInvertDropDownArrow = true;
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonDisabledInvertDropDownArrow = false;
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonBackColor = Color.FromArgb(242, 242, 242);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonTextColor = Color.FromArgb(0, 0, 0);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonBorderColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonBorderHoverColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonPressedBackColor = Color.FromArgb(208, 222, 255);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonInvertImage = false;
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonCheckedInvertImage = true;
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonPressedInvertImage = false;
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonHoverInvertImage = true;
            ((ToolStripColors.CustomButtonColors)this.SummarizeButtonColors).ButtonDisabledInvertImage = false;
            // This is the only 245 value in the theme, a gray slightly lighter than the 242 used
            // for surfaces.
            this.AIChatSuggestionBackground = Color.FromArgb(245, 245, 245);
            // This reads the hover back color of the toolbar's plain buttons, so it yields
            // 26,63,141 only because that set was filled earlier. Color is a struct, so this is a
            // snapshot, and later edits to the toolbar color do not reach it. Placed above the
            // toolbar block, it would read whatever ToolStripColors held before.
            this.AIChatSuggestionHoverBackground = this.ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // This call runs after every assignment, so it sees the finished palette, and anything
            // assigned after this point is not visible to it. It receives
            // DefaultColorTheme.Instance as its only argument.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);

            // This is built last from the MenuColors object filled above, so it is created from
            // the object that already holds every menu value. Building it before MenuColors is
            // assigned would hand it whatever that property held then.
            renderer = new ContextMenuStripColors.ThemeToolStripRenderer(this.MenuColors);
        }
    }
}
