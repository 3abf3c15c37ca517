/*
 * Ranks the colors of a theme by how often they occur. CreateCommonThemeColors reads every color
 * it lists from an IColorTheme and skips any nested color group that is null. It passes each color
 * to AddColor, which tallies the colors in a dictionary keyed by 32-bit ARGB value. Each entry
 * records how many times its value occurred and the position at which it first appeared; a counter
 * passed by ref carries that position from call to call. After the walk, the method returns only
 * colors that are fully opaque and are neither pure white nor pure black, most frequent first,
 * with ties broken by first appearance.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;
using RenriVel.Common.UI.Themes.TreeViewColors;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.TabColors;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// The class has no static fields, and all working state lives in locals of
    /// CreateCommonThemeColors. Two calls therefore never see each other's counts. Repeated calls
    /// on a theme whose colors have not changed return the same colors in the same order, because
    /// the final ordering depends only on counts and first-seen positions.
    /// </summary>
    public static class GeneratedThemeCommonColors
    {
        /// <summary>
        /// Returns a new array on every call, never null. The array is empty when every color read
        /// is transparent, translucent, pure white or pure black. The theme must be non-null,
        /// because the first statement reads a property from it without a check. A color's rank
        /// depends on how many properties, across all groups, hold exactly its ARGB value. Adding
        /// or removing AddColor calls changes the counts. Moving a call earlier changes which value
        /// wins a tie, but only when that call is the first sighting of its value.
        /// </summary>
        public static Color[] CreateCommonThemeColors(IColorTheme theme)
        {
            // Keyed by Color.ToArgb rather than by Color. Color equality also compares name and
            // known-color state, so Color.Red and Color.FromArgb(255, 255, 0, 0) are unequal as
            // Colors but share one ARGB integer. Keying by the integer merges them into a single
            // entry, and that entry keeps whichever Color instance was seen first. Each value in
            // the dictionary is a ColorUsage object that AddColor mutates in place.
            var colorCounts = new Dictionary<int, ColorUsage>();
            // Order number for the next distinct ARGB value. It is passed by ref, so every
            // AddColor call advances this one counter. It grows only when a value is seen for the
            // first time. After k distinct colors it equals k, and the FirstSeenOrder values are
            // exactly 0 through k-1, with no gaps and no repeats. That uniqueness is what lets the
            // final ThenBy produce a total order.
            var nextOrder = 0;

            // Each nested group is read once into a local. Its getter then runs once, not once per
            // color, and a single null test guards the whole block. A theme without this group
            // contributes nothing here, and none of these fifteen properties adds a sighting.
            var dataGridColors = theme.DataGridHeaderColors;
            if (dataGridColors != null)
            {
                // The header colors are counted first. A value whose first sighting falls in these
                // fifteen properties gets one of the lowest order numbers, so it outranks any
                // color with the same count that first appears later in the method.
                AddColor(colorCounts, ref nextOrder, dataGridColors.GridHeaderBorder);
                AddColor(colorCounts, ref nextOrder, dataGridColors.GridHeaderStart);
                AddColor(colorCounts, ref nextOrder, dataGridColors.GridHeaderMiddle);
                AddColor(colorCounts, ref nextOrder, dataGridColors.GridHeaderEnd);
                AddColor(colorCounts, ref nextOrder, dataGridColors.GridHeaderHoveredStart);
                AddColor(colorCounts, ref nextOrder, dataGridColors.GridHeaderHoveredMiddle);
                AddColor(colorCounts, ref nextOrder, dataGridColors.GridHeaderHoveredEnd);
                AddColor(colorCounts, ref nextOrder, dataGridColors.GridHeaderPressedStart);
                AddColor(colorCounts, ref nextOrder, dataGridColors.GridHeaderPressedMiddle);
                AddColor(colorCounts, ref nextOrder, dataGridColors.GridHeaderPressedEnd);
                AddColor(colorCounts, ref nextOrder, dataGridColors.GridHeaderFontColor);
                AddColor(colorCounts, ref nextOrder, dataGridColors.GridMultilineHeaderSortFontColor);
                AddColor(colorCounts, ref nextOrder, dataGridColors.GridMultilineHeaderSortHoveredFontColor);
                AddColor(colorCounts, ref nextOrder, dataGridColors.GridMultilineHeaderSelectFontColor);
                AddColor(colorCounts, ref nextOrder, dataGridColors.GridMultilineHeaderSelectHoveredFontColor);
            }

            // Held in its own local because dataGridColors already names the header group above.
            // The next two grid blocks read the same thirty-five properties as this one. If all
            // three groups give a property the same value, that value gains three sightings from
            // that one property name.
            var subsequentDataGridColors = theme.DataGridColors;
            if (subsequentDataGridColors != null)
            {
                // Start/End pairs are counted as two separate sightings. A gradient whose two ends
                // are equal adds two to one entry; a gradient with different ends creates or
                // raises two entries.
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.GroupsBackgroundStart);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.GroupsBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.GroupsForeground);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.GroupsBorder);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.GroupsItemsCount);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.GroupsSelectedBackgroundStart);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.GroupsSelectedBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.GroupsSelectedForeground);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.GroupsFocusedBackgroundStart);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.GroupsFocusedBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.Background);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.FontColor);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.OddItemBackground);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.SelectedItemBackgroundStart);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.SelectedItemBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.SelectedItemBackgroundInactiveStart);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.SelectedItemBackgroundInactiveEnd);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.SubItemsBackgroundStart);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.SubItemsBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.SubItemsSelectedBackgroundStart);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.SubItemsSelectedBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.SubItemsBackgroundInactiveStart);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.SubItemsBackgroundInactiveEnd);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.SubItemsFocusedBackgroundStart);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.SubItemsFocusedBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.FocusedItemBackgroundStart);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.FocusedItemBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.SelectedItemBorder);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.DisabledItemBorder);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.SelectedItemFontColor);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.GridColor);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.AddItemLineColor);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.AddItemLineForeColor);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.SelectedItemHighlightColor);
                AddColor(colorCounts, ref nextOrder, subsequentDataGridColors.FolderNameRSVPBorderColor);
            }

            // Reads the same fifteen header properties as the first block, from a separate group.
            // Wherever the two header groups agree, the shared value scores two per property. This
            // is how a color reused across several surfaces rises toward the front of the result.
            var mainFormDataGridHeaderColors = theme.MainFormDataGridHeaderColors;
            if (mainFormDataGridHeaderColors != null)
            {
                // If the first header group was null, a border value first seen here takes its
                // order number at this point instead. Skipped groups shift first-seen positions
                // but never change the counts of the groups that are present.
                AddColor(colorCounts, ref nextOrder, mainFormDataGridHeaderColors.GridHeaderBorder);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridHeaderColors.GridHeaderStart);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridHeaderColors.GridHeaderMiddle);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridHeaderColors.GridHeaderEnd);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridHeaderColors.GridHeaderHoveredStart);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridHeaderColors.GridHeaderHoveredMiddle);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridHeaderColors.GridHeaderHoveredEnd);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridHeaderColors.GridHeaderPressedStart);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridHeaderColors.GridHeaderPressedMiddle);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridHeaderColors.GridHeaderPressedEnd);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridHeaderColors.GridHeaderFontColor);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridHeaderColors.GridMultilineHeaderSortFontColor);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridHeaderColors.GridMultilineHeaderSelectFontColor);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor);
            }

            // Reads the same thirty-five-property list as the DataGridColors block. If one
            // property were dropped here but kept there, two groups that are otherwise identical
            // would score differently.
            var mainFormDataGridColors = theme.MainFormDataGridColors;
            if (mainFormDataGridColors != null)
            {
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.GroupsBackgroundStart);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.GroupsBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.GroupsForeground);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.GroupsBorder);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.GroupsItemsCount);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.GroupsSelectedBackgroundStart);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.GroupsSelectedBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.GroupsSelectedForeground);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.GroupsFocusedBackgroundStart);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.GroupsFocusedBackgroundEnd);
                // Background and FontColor are tallied exactly like the gradient and border
                // entries. The method gives no property more weight than another; only how often a
                // value occurs matters.
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.Background);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.FontColor);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.OddItemBackground);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.SelectedItemBackgroundStart);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.SelectedItemBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.SelectedItemBackgroundInactiveStart);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.SelectedItemBackgroundInactiveEnd);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.SubItemsBackgroundStart);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.SubItemsBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.SubItemsSelectedBackgroundStart);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.SubItemsSelectedBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.SubItemsBackgroundInactiveStart);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.SubItemsBackgroundInactiveEnd);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.SubItemsFocusedBackgroundStart);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.SubItemsFocusedBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.FocusedItemBackgroundStart);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.FocusedItemBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.SelectedItemBorder);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.DisabledItemBorder);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.SelectedItemFontColor);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.GridColor);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.AddItemLineColor);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.AddItemLineForeColor);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.SelectedItemHighlightColor);
                AddColor(colorCounts, ref nextOrder, mainFormDataGridColors.FolderNameRSVPBorderColor);
            }

            // Third and last pass over the row-area list. Counting is additive, so a theme whose
            // sidebar grid reuses the main grid's palette gives those colors roughly twice the
            // score they would get from the main grid alone.
            var sidebarDataGridColors = theme.SidebarDataGridColors;
            if (sidebarDataGridColors != null)
            {
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.GroupsBackgroundStart);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.GroupsBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.GroupsForeground);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.GroupsBorder);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.GroupsItemsCount);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.GroupsSelectedBackgroundStart);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.GroupsSelectedBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.GroupsSelectedForeground);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.GroupsFocusedBackgroundStart);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.GroupsFocusedBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.Background);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.FontColor);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.OddItemBackground);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.SelectedItemBackgroundStart);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.SelectedItemBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.SelectedItemBackgroundInactiveStart);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.SelectedItemBackgroundInactiveEnd);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.SubItemsBackgroundStart);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.SubItemsBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.SubItemsSelectedBackgroundStart);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.SubItemsSelectedBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.SubItemsBackgroundInactiveStart);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.SubItemsBackgroundInactiveEnd);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.SubItemsFocusedBackgroundStart);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.SubItemsFocusedBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.FocusedItemBackgroundStart);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.FocusedItemBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.SelectedItemBorder);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.DisabledItemBorder);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.SelectedItemFontColor);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.GridColor);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.AddItemLineColor);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.AddItemLineForeColor);
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.SelectedItemHighlightColor);
                // This ends the row-area block. At most thirty-five sightings come from it, and at
                // most one new order number per distinct value it introduces.
                AddColor(colorCounts, ref nextOrder, sidebarDataGridColors.FolderNameRSVPBorderColor);
            }

            // Colors read straight from the theme need no null check, because AddColor takes a
            // Color value. Even an unset color is still a value with an ARGB integer and is
            // tallied. If its alpha is below 255, the final filter drops it.
            AddColor(colorCounts, ref nextOrder, theme.NoItemsImageTintColor);
            AddColor(colorCounts, ref nextOrder, theme.MainFormGridSnoozeFontColor);
            AddColor(colorCounts, ref nextOrder, theme.MainFormGridConversationCountBackground);
            AddColor(colorCounts, ref nextOrder, theme.MainFormGridConversationCountForeground);
            AddColor(colorCounts, ref nextOrder, theme.MainFormGridImageTintColor);
            AddColor(colorCounts, ref nextOrder, theme.MainFormGridHeaderImageTintColor);
            AddColor(colorCounts, ref nextOrder, theme.MainFormGridFolderHeader);
            AddColor(colorCounts, ref nextOrder, theme.MainFormGridFolderHeaderForeground);

            // The first of seven groups that read one shared thirty-property list: split-line
            // colors, drop-down arrow tints, back, text and border colors for each state, and
            // image tints. The other six are the form caption, tool-strip button, tool-strip
            // highlighted, theme button, theme highlighted and summarize groups. A palette reused
            // by all seven can collect seven sightings per property.
            var mainFormGridFolderHeaderButtonColors = theme.MainFormGridFolderHeaderButtonColors;
            if (mainFormGridFolderHeaderButtonColors != null)
            {
                // Split-line and arrow colors for every state are tallied even for a button that
                // never shows a drop-down part. Counting looks only at values, never at whether
                // the part is drawn.
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonDropDownSplitLineColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonDropDownSplitLineHoverColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonDropDownSplitLinePressedColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonDropDownSplitLineCheckedColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonDropDownSplitLineDisabledColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonCheckedDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonPressedDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonHoverDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonDisabledDropDownArrowTintColor);
                // Back and text colors appear once per state: normal, hover, checked, pressed and
                // disabled. A theme that keeps one text color in all five states gives that value
                // five sightings from this group alone.
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonBackColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonTextColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonHoverBackColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonHoverTextColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonBorderColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonBorderHoverColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonBorderPressedColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonBorderCheckedColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonBorderDisabledColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonCheckedBackColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonCheckedTextColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonPressedBackColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonPressedTextColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonDisabledBackColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonDisabledTextColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonImageTintColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonCheckedImageTintColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonPressedImageTintColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonHoverImageTintColor);
                AddColor(colorCounts, ref nextOrder, mainFormGridFolderHeaderButtonColors.ButtonDisabledImageTintColor);
            }

            // Fifty-two single theme colors with no nested group, so none of them can be skipped;
            // each one always adds exactly one sighting. A value first met here ranks, on ties,
            // after every value already seen in the grid and folder-header blocks.
            AddColor(colorCounts, ref nextOrder, theme.SidebarMinimizedBackgroundStart);
            AddColor(colorCounts, ref nextOrder, theme.SidebarMinimizedBackgroundEnd);
            AddColor(colorCounts, ref nextOrder, theme.SidebarMaximizedBackgroundStart);
            AddColor(colorCounts, ref nextOrder, theme.SidebarMaximizedBackgroundEnd);
            AddColor(colorCounts, ref nextOrder, theme.SidebarCalendarUpperPanelAddNewEventForeColor);
            AddColor(colorCounts, ref nextOrder, theme.SidebarContactDetailsCaptionForeground);
            AddColor(colorCounts, ref nextOrder, theme.SidebarBoxSettingsIconOverColor);
            AddColor(colorCounts, ref nextOrder, theme.SidebarBoxSettingsIconColor);
            AddColor(colorCounts, ref nextOrder, theme.SidebarBoxHeaderFontColor);
            AddColor(colorCounts, ref nextOrder, theme.SidebarBoxSubtitleFontColor);
            AddColor(colorCounts, ref nextOrder, theme.SidebarBoxExpandedHeaderStart);
            AddColor(colorCounts, ref nextOrder, theme.SidebarBoxExpandedHeaderEnd);
            AddColor(colorCounts, ref nextOrder, theme.AIChatSuggestionBackground);
            AddColor(colorCounts, ref nextOrder, theme.AIChatSuggestionHoverBackground);
            AddColor(colorCounts, ref nextOrder, theme.SidebarGridFirstLineColor);
            AddColor(colorCounts, ref nextOrder, theme.SidebarGridSecondLineColor);
            AddColor(colorCounts, ref nextOrder, theme.SidebarGridTimeColor);
            // Popup form colors go into the same tally as the sidebar colors before them. The
            // dictionary has no notion of areas, only of ARGB values.
            AddColor(colorCounts, ref nextOrder, theme.PopupFormBackgroundStart);
            AddColor(colorCounts, ref nextOrder, theme.PopupFormBackgroundEnd);
            AddColor(colorCounts, ref nextOrder, theme.PopupFormBorder);
            AddColor(colorCounts, ref nextOrder, theme.PopupFormForeground);
            AddColor(colorCounts, ref nextOrder, theme.SearchBoxActiveBorderColor);
            AddColor(colorCounts, ref nextOrder, theme.MessagesMultilineFirstLineColor);
            AddColor(colorCounts, ref nextOrder, theme.MessagesMultilineSecondLineColor);
            AddColor(colorCounts, ref nextOrder, theme.MessagesMultilineThirdLineColor);
            AddColor(colorCounts, ref nextOrder, theme.MessagesMultilineTimeColor);
            AddColor(colorCounts, ref nextOrder, theme.MessagesUnreadMarkerColor);
            AddColor(colorCounts, ref nextOrder, theme.MessagesHoverFlagUnreadColor);
            AddColor(colorCounts, ref nextOrder, theme.MessagesUnreadBackgroundStart);
            AddColor(colorCounts, ref nextOrder, theme.MessagesUnreadBackgroundEnd);
            AddColor(colorCounts, ref nextOrder, theme.MessagesUnreadForeground);
            // A mail link or background color equal to a grid or sidebar color does not get a
            // second entry. It raises the existing entry's count and keeps that entry's earlier
            // order number.
            AddColor(colorCounts, ref nextOrder, theme.MailSubject);
            AddColor(colorCounts, ref nextOrder, theme.MessagePanelBackground);
            AddColor(colorCounts, ref nextOrder, theme.MailBackground);
            AddColor(colorCounts, ref nextOrder, theme.MailForeground);
            AddColor(colorCounts, ref nextOrder, theme.MailLink);
            AddColor(colorCounts, ref nextOrder, theme.MailLinkVisited);
            AddColor(colorCounts, ref nextOrder, theme.AntiphishingBarBackground);
            AddColor(colorCounts, ref nextOrder, theme.MailHeaderBackground);
            AddColor(colorCounts, ref nextOrder, theme.MailHeaderLink);
            AddColor(colorCounts, ref nextOrder, theme.MailHeaderForeground);
            AddColor(colorCounts, ref nextOrder, theme.MailHeaderConversationLine);
            AddColor(colorCounts, ref nextOrder, theme.MailHeaderConversationCountForeground);
            AddColor(colorCounts, ref nextOrder, theme.MailHeaderConversationCountBackground);
            AddColor(colorCounts, ref nextOrder, theme.MailHeaderConversationCountForegroundHover);
            AddColor(colorCounts, ref nextOrder, theme.MailHeaderConversationCountBackgroundHover);
            AddColor(colorCounts, ref nextOrder, theme.FormHeader);
            AddColor(colorCounts, ref nextOrder, theme.FormHeaderActive);
            AddColor(colorCounts, ref nextOrder, theme.FormHeaderForeground);
            AddColor(colorCounts, ref nextOrder, theme.FormHeaderActiveForeground);
            AddColor(colorCounts, ref nextOrder, theme.FormBackground);
            AddColor(colorCounts, ref nextOrder, theme.FormForeground);

            // Reads the same thirty properties as the folder-header button block. When this group
            // is null, its thirty reads are skipped as a unit, so the caption buttons can add
            // nothing while other groups still count.
            var formCaptionButtonColors = theme.FormCaptionButtonColors;
            if (formCaptionButtonColors != null)
            {
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonDropDownSplitLineColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonDropDownSplitLineHoverColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonDropDownSplitLinePressedColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonDropDownSplitLineCheckedColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonDropDownSplitLineDisabledColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonCheckedDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonPressedDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonHoverDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonDisabledDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonBackColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonTextColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonHoverBackColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonHoverTextColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonBorderColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonBorderHoverColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonBorderPressedColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonBorderCheckedColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonBorderDisabledColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonCheckedBackColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonCheckedTextColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonPressedBackColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonPressedTextColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonDisabledBackColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonDisabledTextColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonImageTintColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonCheckedImageTintColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonPressedImageTintColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonHoverImageTintColor);
                AddColor(colorCounts, ref nextOrder, formCaptionButtonColors.ButtonDisabledImageTintColor);
            }

            // Thirty-eight more direct theme colors. Where they sit in the sequence matters only
            // for values first seen here: they receive later order numbers and lose ties against
            // anything met earlier.
            AddColor(colorCounts, ref nextOrder, theme.FormCaptionButtonBackgroundPressed);
            AddColor(colorCounts, ref nextOrder, theme.FormCaptionButtonBackgroundOver);
            AddColor(colorCounts, ref nextOrder, theme.FormCaptionButtonBackgroundChecked);
            AddColor(colorCounts, ref nextOrder, theme.SendMailFormBackground);
            AddColor(colorCounts, ref nextOrder, theme.ReadMailFormBackground);
            AddColor(colorCounts, ref nextOrder, theme.MainFormBackgroundStart);
            AddColor(colorCounts, ref nextOrder, theme.MainFormBackgroundEnd);
            AddColor(colorCounts, ref nextOrder, theme.MainFormHeader);
            AddColor(colorCounts, ref nextOrder, theme.MainFormHeaderActive);
            AddColor(colorCounts, ref nextOrder, theme.BorderLine);
            AddColor(colorCounts, ref nextOrder, theme.BorderLineActive);
            AddColor(colorCounts, ref nextOrder, theme.DarkLine);
            AddColor(colorCounts, ref nextOrder, theme.LightLine);
            AddColor(colorCounts, ref nextOrder, theme.InformationBarBackground);
            AddColor(colorCounts, ref nextOrder, theme.InformationBarForeground);
            AddColor(colorCounts, ref nextOrder, theme.MainFormInformationBarBackground);
            AddColor(colorCounts, ref nextOrder, theme.MainFormInformationBarForeground);
            // Placeholder and label colors are often grey, and greys are neither pure white nor
            // pure black. They therefore survive the final filter and compete on count like any
            // accent.
            AddColor(colorCounts, ref nextOrder, theme.PlaceholderText);
            AddColor(colorCounts, ref nextOrder, theme.Link);
            AddColor(colorCounts, ref nextOrder, theme.FocusedInputControlBorder);
            AddColor(colorCounts, ref nextOrder, theme.FocusedControlBorder);
            AddColor(colorCounts, ref nextOrder, theme.UnfocusedInputControlBorder);
            AddColor(colorCounts, ref nextOrder, theme.Label);
            AddColor(colorCounts, ref nextOrder, theme.LabelDisabled);
            // Text box colors come in pairs of background and foreground for the normal, disabled
            // and read-only states. A theme that keeps one background across all three states
            // gives that value three sightings.
            AddColor(colorCounts, ref nextOrder, theme.TextBoxBackground);
            AddColor(colorCounts, ref nextOrder, theme.TextBoxForeground);
            AddColor(colorCounts, ref nextOrder, theme.TextBoxDisabledBackground);
            AddColor(colorCounts, ref nextOrder, theme.TextBoxDisabledForeground);
            AddColor(colorCounts, ref nextOrder, theme.TextBoxReadOnlyBackground);
            AddColor(colorCounts, ref nextOrder, theme.TextBoxReadOnlyForeground);
            AddColor(colorCounts, ref nextOrder, theme.TextBoxContactForeground);
            AddColor(colorCounts, ref nextOrder, theme.TextBoxContactBackground);
            AddColor(colorCounts, ref nextOrder, theme.TextBoxContactBorder);
            AddColor(colorCounts, ref nextOrder, theme.TextBoxSelectedContactForeground);
            AddColor(colorCounts, ref nextOrder, theme.TextBoxSelectedContactBackground);
            AddColor(colorCounts, ref nextOrder, theme.TextBoxSelectedContactBorder);
            AddColor(colorCounts, ref nextOrder, theme.TextBoxHighlight);
            AddColor(colorCounts, ref nextOrder, theme.TextBoxHighlightText);

            // Two levels of guard. A null radio group skips all six state groups, while a null
            // state group skips only its own four colors. Every state reads the same four
            // properties, so a border value shared by all six states scores six from this block
            // alone.
            var radioButtonColors = theme.RadioButtonColors;
            if (radioButtonColors != null)
            {
                // This checkedColors is scoped to the radio block. The check-box and toggle blocks
                // declare their own checkedColors in sibling blocks, which C# allows because none
                // of the three scopes encloses another.
                var checkedColors = radioButtonColors.CheckedColors;
                if (checkedColors != null)
                {
                    // Background, Border, BorderShadow and InnerBorder are read in that fixed
                    // order for every state. Among values first seen in the same state group, this
                    // order decides which one gets the lower order number.
                    AddColor(colorCounts, ref nextOrder, checkedColors.Background);
                    AddColor(colorCounts, ref nextOrder, checkedColors.Border);
                    AddColor(colorCounts, ref nextOrder, checkedColors.BorderShadow);
                    AddColor(colorCounts, ref nextOrder, checkedColors.InnerBorder);
                }

                var checkedHoverColors = radioButtonColors.CheckedHoverColors;
                if (checkedHoverColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, checkedHoverColors.Background);
                    AddColor(colorCounts, ref nextOrder, checkedHoverColors.Border);
                    AddColor(colorCounts, ref nextOrder, checkedHoverColors.BorderShadow);
                    AddColor(colorCounts, ref nextOrder, checkedHoverColors.InnerBorder);
                }

                var uncheckedColors = radioButtonColors.UncheckedColors;
                if (uncheckedColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, uncheckedColors.Background);
                    AddColor(colorCounts, ref nextOrder, uncheckedColors.Border);
                    AddColor(colorCounts, ref nextOrder, uncheckedColors.BorderShadow);
                    AddColor(colorCounts, ref nextOrder, uncheckedColors.InnerBorder);
                }

                var uncheckedHoverColors = radioButtonColors.UncheckedHoverColors;
                if (uncheckedHoverColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, uncheckedHoverColors.Background);
                    AddColor(colorCounts, ref nextOrder, uncheckedHoverColors.Border);
                    AddColor(colorCounts, ref nextOrder, uncheckedHoverColors.BorderShadow);
                    AddColor(colorCounts, ref nextOrder, uncheckedHoverColors.InnerBorder);
                }

                // Disabled states are tallied exactly like enabled ones. A muted color repeated
                // across several disabled states can therefore outrank an accent that appears only
                // once.
                var disabledCheckedColors = radioButtonColors.DisabledCheckedColors;
                if (disabledCheckedColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, disabledCheckedColors.Background);
                    AddColor(colorCounts, ref nextOrder, disabledCheckedColors.Border);
                    AddColor(colorCounts, ref nextOrder, disabledCheckedColors.BorderShadow);
                    AddColor(colorCounts, ref nextOrder, disabledCheckedColors.InnerBorder);
                }

                // Last radio state group. After it, the radio block has added at most twenty-four
                // sightings, four for each of the six states.
                var disabledUncheckedColors = radioButtonColors.DisabledUncheckedColors;
                if (disabledUncheckedColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, disabledUncheckedColors.Background);
                    AddColor(colorCounts, ref nextOrder, disabledUncheckedColors.Border);
                    AddColor(colorCounts, ref nextOrder, disabledUncheckedColors.BorderShadow);
                    AddColor(colorCounts, ref nextOrder, disabledUncheckedColors.InnerBorder);
                }
            }

            // The largest group in the method: twenty-four state groups of three colors each,
            // twelve plain and twelve override variants, each with its own null check. Override
            // groups are counted alongside the plain ones, not instead of them. A color present in
            // both a plain group and its override counterpart therefore adds to the total twice.
            var checkBoxColors = theme.CheckBoxColors;
            if (checkBoxColors != null)
            {
                var checkedColors = checkBoxColors.CheckedColors;
                if (checkedColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, checkedColors.Background);
                    AddColor(colorCounts, ref nextOrder, checkedColors.Border);
                    // Check boxes read Checkmark where radio buttons read BorderShadow and
                    // InnerBorder. Counts are merged by ARGB value, never by property name, so a
                    // checkmark and a radio border of the same color share one entry.
                    AddColor(colorCounts, ref nextOrder, checkedColors.Checkmark);
                }

                // Pressed states sit between the normal and hover states in this block, unlike the
                // radio block, which has no pressed states. The read order only affects which
                // value is first seen and so which wins ties.
                var checkedPressedColors = checkBoxColors.CheckedPressedColors;
                if (checkedPressedColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, checkedPressedColors.Background);
                    AddColor(colorCounts, ref nextOrder, checkedPressedColors.Border);
                    AddColor(colorCounts, ref nextOrder, checkedPressedColors.Checkmark);
                }

                var checkedHoverColors = checkBoxColors.CheckedHoverColors;
                if (checkedHoverColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, checkedHoverColors.Background);
                    AddColor(colorCounts, ref nextOrder, checkedHoverColors.Border);
                    AddColor(colorCounts, ref nextOrder, checkedHoverColors.Checkmark);
                }

                var checkedDisabledColors = checkBoxColors.CheckedDisabledColors;
                if (checkedDisabledColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, checkedDisabledColors.Background);
                    AddColor(colorCounts, ref nextOrder, checkedDisabledColors.Border);
                    AddColor(colorCounts, ref nextOrder, checkedDisabledColors.Checkmark);
                }

                var uncheckedColors = checkBoxColors.UncheckedColors;
                if (uncheckedColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, uncheckedColors.Background);
                    AddColor(colorCounts, ref nextOrder, uncheckedColors.Border);
                    AddColor(colorCounts, ref nextOrder, uncheckedColors.Checkmark);
                }

                var uncheckedPressedColors = checkBoxColors.UncheckedPressedColors;
                if (uncheckedPressedColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, uncheckedPressedColors.Background);
                    AddColor(colorCounts, ref nextOrder, uncheckedPressedColors.Border);
                    AddColor(colorCounts, ref nextOrder, uncheckedPressedColors.Checkmark);
                }

                var uncheckedHoverColors = checkBoxColors.UncheckedHoverColors;
                if (uncheckedHoverColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, uncheckedHoverColors.Background);
                    AddColor(colorCounts, ref nextOrder, uncheckedHoverColors.Border);
                    AddColor(colorCounts, ref nextOrder, uncheckedHoverColors.Checkmark);
                }

                var uncheckedDisabledColors = checkBoxColors.UncheckedDisabledColors;
                if (uncheckedDisabledColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, uncheckedDisabledColors.Background);
                    AddColor(colorCounts, ref nextOrder, uncheckedDisabledColors.Border);
                    AddColor(colorCounts, ref nextOrder, uncheckedDisabledColors.Checkmark);
                }

                // The indeterminate states repeat the three-color pattern. This makes twelve plain
                // state groups, checked, unchecked and indeterminate in four variants each, before
                // the overrides begin.
                var indeterminateColors = checkBoxColors.IndeterminateColors;
                if (indeterminateColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, indeterminateColors.Background);
                    AddColor(colorCounts, ref nextOrder, indeterminateColors.Border);
                    AddColor(colorCounts, ref nextOrder, indeterminateColors.Checkmark);
                }

                var indeterminatePressedColors = checkBoxColors.IndeterminatePressedColors;
                if (indeterminatePressedColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, indeterminatePressedColors.Background);
                    AddColor(colorCounts, ref nextOrder, indeterminatePressedColors.Border);
                    AddColor(colorCounts, ref nextOrder, indeterminatePressedColors.Checkmark);
                }

                var indeterminateHoverColors = checkBoxColors.IndeterminateHoverColors;
                if (indeterminateHoverColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, indeterminateHoverColors.Background);
                    AddColor(colorCounts, ref nextOrder, indeterminateHoverColors.Border);
                    AddColor(colorCounts, ref nextOrder, indeterminateHoverColors.Checkmark);
                }

                // Last plain check-box state. Up to thirty-six sightings have been added by this
                // point in the check-box block.
                var indeterminateDisabledColors = checkBoxColors.IndeterminateDisabledColors;
                if (indeterminateDisabledColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, indeterminateDisabledColors.Background);
                    AddColor(colorCounts, ref nextOrder, indeterminateDisabledColors.Border);
                    AddColor(colorCounts, ref nextOrder, indeterminateDisabledColors.Checkmark);
                }

                // Override variants start here. Each is read whether or not the matching plain
                // state group was null, because every pair of plain and override groups has its
                // own independent null check.
                var checkedOverrideColors = checkBoxColors.CheckedOverrideColors;
                if (checkedOverrideColors != null)
                {
                    // If an override repeats the plain checked colors, each repeated value simply
                    // counts again. Overriding does not replace the earlier sighting.
                    AddColor(colorCounts, ref nextOrder, checkedOverrideColors.Background);
                    AddColor(colorCounts, ref nextOrder, checkedOverrideColors.Border);
                    AddColor(colorCounts, ref nextOrder, checkedOverrideColors.Checkmark);
                }

                var checkedPressedOverrideColors = checkBoxColors.CheckedPressedOverrideColors;
                if (checkedPressedOverrideColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, checkedPressedOverrideColors.Background);
                    AddColor(colorCounts, ref nextOrder, checkedPressedOverrideColors.Border);
                    AddColor(colorCounts, ref nextOrder, checkedPressedOverrideColors.Checkmark);
                }

                var checkedHoverOverrideColors = checkBoxColors.CheckedHoverOverrideColors;
                if (checkedHoverOverrideColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, checkedHoverOverrideColors.Background);
                    AddColor(colorCounts, ref nextOrder, checkedHoverOverrideColors.Border);
                    AddColor(colorCounts, ref nextOrder, checkedHoverOverrideColors.Checkmark);
                }

                var checkedDisabledOverrideColors = checkBoxColors.CheckedDisabledOverrideColors;
                if (checkedDisabledOverrideColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, checkedDisabledOverrideColors.Background);
                    AddColor(colorCounts, ref nextOrder, checkedDisabledOverrideColors.Border);
                    AddColor(colorCounts, ref nextOrder, checkedDisabledOverrideColors.Checkmark);
                }

                var uncheckedOverrideColors = checkBoxColors.UncheckedOverrideColors;
                if (uncheckedOverrideColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, uncheckedOverrideColors.Background);
                    AddColor(colorCounts, ref nextOrder, uncheckedOverrideColors.Border);
                    AddColor(colorCounts, ref nextOrder, uncheckedOverrideColors.Checkmark);
                }

                var uncheckedPressedOverrideColors = checkBoxColors.UncheckedPressedOverrideColors;
                if (uncheckedPressedOverrideColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, uncheckedPressedOverrideColors.Background);
                    AddColor(colorCounts, ref nextOrder, uncheckedPressedOverrideColors.Border);
                    AddColor(colorCounts, ref nextOrder, uncheckedPressedOverrideColors.Checkmark);
                }

                var uncheckedHoverOverrideColors = checkBoxColors.UncheckedHoverOverrideColors;
                if (uncheckedHoverOverrideColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, uncheckedHoverOverrideColors.Background);
                    AddColor(colorCounts, ref nextOrder, uncheckedHoverOverrideColors.Border);
                    AddColor(colorCounts, ref nextOrder, uncheckedHoverOverrideColors.Checkmark);
                }

                // Disabled overrides are counted like every other state. A theme that fills all
                // twenty-four groups with the same border gives that border twenty-four sightings
                // from this block.
                var uncheckedDisabledOverrideColors = checkBoxColors.UncheckedDisabledOverrideColors;
                if (uncheckedDisabledOverrideColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, uncheckedDisabledOverrideColors.Background);
                    AddColor(colorCounts, ref nextOrder, uncheckedDisabledOverrideColors.Border);
                    AddColor(colorCounts, ref nextOrder, uncheckedDisabledOverrideColors.Checkmark);
                }

                var indeterminateOverrideColors = checkBoxColors.IndeterminateOverrideColors;
                if (indeterminateOverrideColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, indeterminateOverrideColors.Background);
                    AddColor(colorCounts, ref nextOrder, indeterminateOverrideColors.Border);
                    AddColor(colorCounts, ref nextOrder, indeterminateOverrideColors.Checkmark);
                }

                var indeterminatePressedOverrideColors = checkBoxColors.IndeterminatePressedOverrideColors;
                if (indeterminatePressedOverrideColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, indeterminatePressedOverrideColors.Background);
                    AddColor(colorCounts, ref nextOrder, indeterminatePressedOverrideColors.Border);
                    AddColor(colorCounts, ref nextOrder, indeterminatePressedOverrideColors.Checkmark);
                }

                var indeterminateHoverOverrideColors = checkBoxColors.IndeterminateHoverOverrideColors;
                if (indeterminateHoverOverrideColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, indeterminateHoverOverrideColors.Background);
                    AddColor(colorCounts, ref nextOrder, indeterminateHoverOverrideColors.Border);
                    AddColor(colorCounts, ref nextOrder, indeterminateHoverOverrideColors.Checkmark);
                }

                // Final override group. A fully populated check-box group contributes at most
                // seventy-two sightings.
                var indeterminateDisabledOverrideColors = checkBoxColors.IndeterminateDisabledOverrideColors;
                if (indeterminateDisabledOverrideColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, indeterminateDisabledOverrideColors.Background);
                    AddColor(colorCounts, ref nextOrder, indeterminateDisabledOverrideColors.Border);
                    AddColor(colorCounts, ref nextOrder, indeterminateDisabledOverrideColors.Checkmark);
                }
            }

            // Toggle states read Track, Border and Thumb. There are eight state groups, plain only
            // with no overrides, each guarded separately, adding at most twenty-four sightings.
            var toggleColors = theme.ToggleColors;
            if (toggleColors != null)
            {
                var checkedColors = toggleColors.CheckedColors;
                if (checkedColors != null)
                {
                    // Track is tallied by value like any other property. A track color equal to a
                    // check-box background joins that background's entry.
                    AddColor(colorCounts, ref nextOrder, checkedColors.Track);
                    AddColor(colorCounts, ref nextOrder, checkedColors.Border);
                    AddColor(colorCounts, ref nextOrder, checkedColors.Thumb);
                }

                var checkedPressedColors = toggleColors.CheckedPressedColors;
                if (checkedPressedColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, checkedPressedColors.Track);
                    AddColor(colorCounts, ref nextOrder, checkedPressedColors.Border);
                    AddColor(colorCounts, ref nextOrder, checkedPressedColors.Thumb);
                }

                var checkedHoverColors = toggleColors.CheckedHoverColors;
                if (checkedHoverColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, checkedHoverColors.Track);
                    AddColor(colorCounts, ref nextOrder, checkedHoverColors.Border);
                    AddColor(colorCounts, ref nextOrder, checkedHoverColors.Thumb);
                }

                var checkedDisabledColors = toggleColors.CheckedDisabledColors;
                if (checkedDisabledColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, checkedDisabledColors.Track);
                    AddColor(colorCounts, ref nextOrder, checkedDisabledColors.Border);
                    AddColor(colorCounts, ref nextOrder, checkedDisabledColors.Thumb);
                }

                var uncheckedColors = toggleColors.UncheckedColors;
                if (uncheckedColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, uncheckedColors.Track);
                    AddColor(colorCounts, ref nextOrder, uncheckedColors.Border);
                    AddColor(colorCounts, ref nextOrder, uncheckedColors.Thumb);
                }

                var uncheckedPressedColors = toggleColors.UncheckedPressedColors;
                if (uncheckedPressedColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, uncheckedPressedColors.Track);
                    AddColor(colorCounts, ref nextOrder, uncheckedPressedColors.Border);
                    AddColor(colorCounts, ref nextOrder, uncheckedPressedColors.Thumb);
                }

                var uncheckedHoverColors = toggleColors.UncheckedHoverColors;
                if (uncheckedHoverColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, uncheckedHoverColors.Track);
                    AddColor(colorCounts, ref nextOrder, uncheckedHoverColors.Border);
                    AddColor(colorCounts, ref nextOrder, uncheckedHoverColors.Thumb);
                }

                // Last toggle state. Like the other toggle state groups, it is skipped on its own
                // when null, without affecting the others.
                var uncheckedDisabledColors = toggleColors.UncheckedDisabledColors;
                if (uncheckedDisabledColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, uncheckedDisabledColors.Track);
                    AddColor(colorCounts, ref nextOrder, uncheckedDisabledColors.Border);
                    AddColor(colorCounts, ref nextOrder, uncheckedDisabledColors.Thumb);
                }
            }

            // Four direct colors. Like every unguarded read, a value already tallied here only
            // raises its count and keeps its original order number.
            AddColor(colorCounts, ref nextOrder, theme.GroupHeaderBackground);
            AddColor(colorCounts, ref nextOrder, theme.GroupHeaderForeground);
            AddColor(colorCounts, ref nextOrder, theme.WizardHeaderBackground);
            AddColor(colorCounts, ref nextOrder, theme.WizardHeaderForeground);

            // Sixteen properties read from the general tree-view group. The main-form tree-view
            // block reads the same sixteen, so a value the two groups agree on scores two per
            // property.
            var treeViewColors = theme.TreeViewColors;
            if (treeViewColors != null)
            {
                AddColor(colorCounts, ref nextOrder, treeViewColors.FirstLevelForeground);
                AddColor(colorCounts, ref nextOrder, treeViewColors.Foreground);
                AddColor(colorCounts, ref nextOrder, treeViewColors.Background);
                AddColor(colorCounts, ref nextOrder, treeViewColors.SelectedInactiveItemForeground);
                AddColor(colorCounts, ref nextOrder, treeViewColors.SelectedItemForeground);
                AddColor(colorCounts, ref nextOrder, treeViewColors.SelectedItemBackgroundStart);
                AddColor(colorCounts, ref nextOrder, treeViewColors.SelectedItemBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, treeViewColors.SelectedItemBorder);
                AddColor(colorCounts, ref nextOrder, treeViewColors.SelectedInactiveItemBackgroundStart);
                AddColor(colorCounts, ref nextOrder, treeViewColors.SelectedInactiveItemBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, treeViewColors.SelectedInactiveItemBorder);
                AddColor(colorCounts, ref nextOrder, treeViewColors.NodeShowMoreForeground);
                AddColor(colorCounts, ref nextOrder, treeViewColors.UnselectableNodeForeground);
                // Image colors are tallied here as ordinary colors. The method does not treat
                // image tints any differently from text or background colors.
                AddColor(colorCounts, ref nextOrder, treeViewColors.ItemImageColor);
                AddColor(colorCounts, ref nextOrder, treeViewColors.SelectedItemImageColor);
                AddColor(colorCounts, ref nextOrder, treeViewColors.SelectedInactiveItemImageColor);
            }

            // Second tree-view group, same list as the first. It is read only when non-null,
            // independently of whether the general group was present.
            var mainFormTreeViewColors = theme.MainFormTreeViewColors;
            if (mainFormTreeViewColors != null)
            {
                AddColor(colorCounts, ref nextOrder, mainFormTreeViewColors.FirstLevelForeground);
                AddColor(colorCounts, ref nextOrder, mainFormTreeViewColors.Foreground);
                AddColor(colorCounts, ref nextOrder, mainFormTreeViewColors.Background);
                AddColor(colorCounts, ref nextOrder, mainFormTreeViewColors.SelectedInactiveItemForeground);
                AddColor(colorCounts, ref nextOrder, mainFormTreeViewColors.SelectedItemForeground);
                AddColor(colorCounts, ref nextOrder, mainFormTreeViewColors.SelectedItemBackgroundStart);
                AddColor(colorCounts, ref nextOrder, mainFormTreeViewColors.SelectedItemBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, mainFormTreeViewColors.SelectedItemBorder);
                AddColor(colorCounts, ref nextOrder, mainFormTreeViewColors.SelectedInactiveItemBackgroundStart);
                AddColor(colorCounts, ref nextOrder, mainFormTreeViewColors.SelectedInactiveItemBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, mainFormTreeViewColors.SelectedInactiveItemBorder);
                AddColor(colorCounts, ref nextOrder, mainFormTreeViewColors.NodeShowMoreForeground);
                AddColor(colorCounts, ref nextOrder, mainFormTreeViewColors.UnselectableNodeForeground);
                AddColor(colorCounts, ref nextOrder, mainFormTreeViewColors.ItemImageColor);
                AddColor(colorCounts, ref nextOrder, mainFormTreeViewColors.SelectedItemImageColor);
                AddColor(colorCounts, ref nextOrder, mainFormTreeViewColors.SelectedInactiveItemImageColor);
            }

            // Fifty-four direct colors, the longest unguarded run. An attachment or notification
            // color identical to, for instance, a grid font color merges with it into one entry
            // and raises that entry's rank.
            AddColor(colorCounts, ref nextOrder, theme.AttachmentBackground);
            AddColor(colorCounts, ref nextOrder, theme.AttachmentBorder);
            AddColor(colorCounts, ref nextOrder, theme.AttachmentSelectedBorder);
            AddColor(colorCounts, ref nextOrder, theme.AttachmentSelectedBackground);
            AddColor(colorCounts, ref nextOrder, theme.AttachmentsInactiveArrows);
            AddColor(colorCounts, ref nextOrder, theme.AttachmentText);
            AddColor(colorCounts, ref nextOrder, theme.AttachmentSelectedText);
            AddColor(colorCounts, ref nextOrder, theme.MessageDetailAttachmentBorder);
            AddColor(colorCounts, ref nextOrder, theme.MessageDetailAttachmentSelectedBorder);
            AddColor(colorCounts, ref nextOrder, theme.MessageDetailAttachmentSelectedBackground);
            AddColor(colorCounts, ref nextOrder, theme.MessageDetailAttachmentText);
            AddColor(colorCounts, ref nextOrder, theme.MessageDetailAttachmentSelectedText);
            AddColor(colorCounts, ref nextOrder, theme.MessageDetailAttachmentBackground);
            AddColor(colorCounts, ref nextOrder, theme.NotificationWindowHeaderIconColor);
            AddColor(colorCounts, ref nextOrder, theme.NotificationWindowHeaderIconOverColor);
            AddColor(colorCounts, ref nextOrder, theme.NotificationWindowHeaderForeground);
            AddColor(colorCounts, ref nextOrder, theme.NotificationWindowForeground);
            AddColor(colorCounts, ref nextOrder, theme.NotificationWindowGrayText);
            AddColor(colorCounts, ref nextOrder, theme.NotificationWindowBackgroundStart);
            AddColor(colorCounts, ref nextOrder, theme.NotificationWindowBackgroundEnd);
            AddColor(colorCounts, ref nextOrder, theme.NotificationWindowHeaderStart);
            AddColor(colorCounts, ref nextOrder, theme.NotificationWindowHeaderEnd);
            AddColor(colorCounts, ref nextOrder, theme.NotificationWindowHeaderBorder);
            AddColor(colorCounts, ref nextOrder, theme.NotificationWindowBorder);
            // Warning and normal variants of the count badges are separate properties. Equal
            // values add two sightings; different values give two entries.
            AddColor(colorCounts, ref nextOrder, theme.UnreadCountBackground);
            AddColor(colorCounts, ref nextOrder, theme.UnreadCountWarningBackground);
            AddColor(colorCounts, ref nextOrder, theme.UnreadCountForeground);
            AddColor(colorCounts, ref nextOrder, theme.UnreadCountWarningForeground);
            AddColor(colorCounts, ref nextOrder, theme.UnreadCountOutline);
            AddColor(colorCounts, ref nextOrder, theme.UnreadCountWarningOutline);
            AddColor(colorCounts, ref nextOrder, theme.AccountWarning);
            AddColor(colorCounts, ref nextOrder, theme.AccountWarningHover);
            AddColor(colorCounts, ref nextOrder, theme.RecentCountForeground);
            AddColor(colorCounts, ref nextOrder, theme.RecentCountBackground);
            AddColor(colorCounts, ref nextOrder, theme.RecentCountOutline);
            AddColor(colorCounts, ref nextOrder, theme.RecentDotBackground);
            AddColor(colorCounts, ref nextOrder, theme.RecentDotOutline);
            AddColor(colorCounts, ref nextOrder, theme.CategoryTabRecentCountBadgeForeground);
            AddColor(colorCounts, ref nextOrder, theme.CategoryTabUnreadCountBadgeForeground);
            AddColor(colorCounts, ref nextOrder, theme.CategoryTabRecentCountBadgeBackground);
            AddColor(colorCounts, ref nextOrder, theme.CategoryTabUnreadCountBadgeBackground);
            AddColor(colorCounts, ref nextOrder, theme.CategoryTabRecentCountBadgeOutline);
            AddColor(colorCounts, ref nextOrder, theme.CategoryTabUnreadCountBadgeOutline);
            AddColor(colorCounts, ref nextOrder, theme.CategoryTabRecentDotBackground);
            AddColor(colorCounts, ref nextOrder, theme.CategoryTabUnreadDotBackground);
            AddColor(colorCounts, ref nextOrder, theme.CategoryTabRecentDotOutline);
            AddColor(colorCounts, ref nextOrder, theme.CategoryTabUnreadDotOutline);
            // Widget header font colors come in dark and light properties. If one of them is pure
            // white or pure black, it is counted here but removed by the final filter.
            AddColor(colorCounts, ref nextOrder, theme.WidgetHeaderStart);
            AddColor(colorCounts, ref nextOrder, theme.WidgetHeaderEnd);
            AddColor(colorCounts, ref nextOrder, theme.WidgetHeaderFontColorDark);
            AddColor(colorCounts, ref nextOrder, theme.WidgetHeaderFontColorLight);
            AddColor(colorCounts, ref nextOrder, theme.WidgetBackgroundStart);
            AddColor(colorCounts, ref nextOrder, theme.WidgetBackgroundEnd);
            AddColor(colorCounts, ref nextOrder, theme.WidgetBorder);

            // Thirty-eight calendar-view colors. The sidebar calendar block reads the same list,
            // so calendar colors that the two groups share count twice.
            var calendarColors = theme.CalendarColors;
            if (calendarColors != null)
            {
                AddColor(colorCounts, ref nextOrder, calendarColors.AllDayBackground);
                AddColor(colorCounts, ref nextOrder, calendarColors.HeaderBackgroundStart);
                AddColor(colorCounts, ref nextOrder, calendarColors.HeaderBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, calendarColors.TodayHeaderBackgroundStart);
                AddColor(colorCounts, ref nextOrder, calendarColors.TodayHeaderBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, calendarColors.HoursBackground);
                AddColor(colorCounts, ref nextOrder, calendarColors.MainNavigationBackground);
                AddColor(colorCounts, ref nextOrder, calendarColors.MainNavigationForeground);
                AddColor(colorCounts, ref nextOrder, calendarColors.HeaderFontColor);
                AddColor(colorCounts, ref nextOrder, calendarColors.TodayHeaderFontColor);
                AddColor(colorCounts, ref nextOrder, calendarColors.SubheaderBackground);
                AddColor(colorCounts, ref nextOrder, calendarColors.Background);
                AddColor(colorCounts, ref nextOrder, calendarColors.WorkingHoursBackground);
                AddColor(colorCounts, ref nextOrder, calendarColors.NonWorkingHoursBackground);
                AddColor(colorCounts, ref nextOrder, calendarColors.AllDayFontColor);
                AddColor(colorCounts, ref nextOrder, calendarColors.HoursFontColor);
                AddColor(colorCounts, ref nextOrder, calendarColors.SelectedDayBackground);
                // The four grid line colors are read consecutively. If they are four shades of one
                // hue, they stay four separate entries, because matching is by exact ARGB value
                // only.
                AddColor(colorCounts, ref nextOrder, calendarColors.GridStrongLine);
                AddColor(colorCounts, ref nextOrder, calendarColors.GridLightLine);
                AddColor(colorCounts, ref nextOrder, calendarColors.GridVeryLightLine);
                AddColor(colorCounts, ref nextOrder, calendarColors.GridDarkLine);
                AddColor(colorCounts, ref nextOrder, calendarColors.MonthViewHeaderWeekNumbersColor);
                AddColor(colorCounts, ref nextOrder, calendarColors.MonthViewTodayBorder);
                AddColor(colorCounts, ref nextOrder, calendarColors.MonthViewDayHeaderFontColor);
                AddColor(colorCounts, ref nextOrder, calendarColors.MonthViewDayHeaderEvenFontColor);
                AddColor(colorCounts, ref nextOrder, calendarColors.MonthViewDayHeaderStart);
                AddColor(colorCounts, ref nextOrder, calendarColors.MonthViewDayHeaderEnd);
                AddColor(colorCounts, ref nextOrder, calendarColors.EvenMonthBackground);
                AddColor(colorCounts, ref nextOrder, calendarColors.HeaderBorder);
                AddColor(colorCounts, ref nextOrder, calendarColors.CurrentTimeLine);
                AddColor(colorCounts, ref nextOrder, calendarColors.SelectedEventBorder);
                AddColor(colorCounts, ref nextOrder, calendarColors.InvitationBorder);
                AddColor(colorCounts, ref nextOrder, calendarColors.HeaderTodayCircleFontColor);
                AddColor(colorCounts, ref nextOrder, calendarColors.HeaderTodayCircleColor);
                AddColor(colorCounts, ref nextOrder, calendarColors.TodayLinkColor);
                AddColor(colorCounts, ref nextOrder, calendarColors.MoreEventsLinkColor);
                AddColor(colorCounts, ref nextOrder, calendarColors.AllAttendeesFreebusyBackground);
                AddColor(colorCounts, ref nextOrder, calendarColors.AllAttendeesFreebusyFontColor);
            }

            // Sidebar calendar, same thirty-eight properties as the block above. It is skipped as
            // a whole when the theme has no sidebar calendar group.
            var sidebarCalendarColors = theme.SidebarCalendarColors;
            if (sidebarCalendarColors != null)
            {
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.AllDayBackground);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.HeaderBackgroundStart);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.HeaderBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.TodayHeaderBackgroundStart);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.TodayHeaderBackgroundEnd);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.HoursBackground);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.MainNavigationBackground);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.MainNavigationForeground);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.HeaderFontColor);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.TodayHeaderFontColor);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.SubheaderBackground);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.Background);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.WorkingHoursBackground);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.NonWorkingHoursBackground);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.AllDayFontColor);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.HoursFontColor);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.SelectedDayBackground);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.GridStrongLine);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.GridLightLine);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.GridVeryLightLine);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.GridDarkLine);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.MonthViewHeaderWeekNumbersColor);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.MonthViewTodayBorder);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.MonthViewDayHeaderFontColor);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.MonthViewDayHeaderEvenFontColor);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.MonthViewDayHeaderStart);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.MonthViewDayHeaderEnd);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.EvenMonthBackground);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.HeaderBorder);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.CurrentTimeLine);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.SelectedEventBorder);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.InvitationBorder);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.HeaderTodayCircleFontColor);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.HeaderTodayCircleColor);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.TodayLinkColor);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.MoreEventsLinkColor);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.AllAttendeesFreebusyBackground);
                AddColor(colorCounts, ref nextOrder, sidebarCalendarColors.AllAttendeesFreebusyFontColor);
            }

            // Thirteen colors for this date-selector group. The sidebar date selector block reads
            // the same list, so agreeing values score two.
            var dateTimePickerCalendarColors = theme.DateTimePickerCalendarColors;
            if (dateTimePickerCalendarColors != null)
            {
                AddColor(colorCounts, ref nextOrder, dateTimePickerCalendarColors.Arrow);
                AddColor(colorCounts, ref nextOrder, dateTimePickerCalendarColors.Background);
                AddColor(colorCounts, ref nextOrder, dateTimePickerCalendarColors.Foreground);
                AddColor(colorCounts, ref nextOrder, dateTimePickerCalendarColors.HeaderForeground);
                AddColor(colorCounts, ref nextOrder, dateTimePickerCalendarColors.HigherViewHeaderForeground);
                AddColor(colorCounts, ref nextOrder, dateTimePickerCalendarColors.HoverBackground);
                AddColor(colorCounts, ref nextOrder, dateTimePickerCalendarColors.InactiveForeground);
                AddColor(colorCounts, ref nextOrder, dateTimePickerCalendarColors.SelectionBackground);
                AddColor(colorCounts, ref nextOrder, dateTimePickerCalendarColors.SelectionBorder);
                AddColor(colorCounts, ref nextOrder, dateTimePickerCalendarColors.SelectionForeground);
                AddColor(colorCounts, ref nextOrder, dateTimePickerCalendarColors.TodayBackground);
                AddColor(colorCounts, ref nextOrder, dateTimePickerCalendarColors.TodayForeground);
                AddColor(colorCounts, ref nextOrder, dateTimePickerCalendarColors.TodayLinkForeground);
            }

            // Second date-selector group, same thirteen properties as the one above.
            var sidebarDateSelectorColors = theme.SidebarDateSelectorColors;
            if (sidebarDateSelectorColors != null)
            {
                AddColor(colorCounts, ref nextOrder, sidebarDateSelectorColors.Arrow);
                AddColor(colorCounts, ref nextOrder, sidebarDateSelectorColors.Background);
                AddColor(colorCounts, ref nextOrder, sidebarDateSelectorColors.Foreground);
                AddColor(colorCounts, ref nextOrder, sidebarDateSelectorColors.HeaderForeground);
                AddColor(colorCounts, ref nextOrder, sidebarDateSelectorColors.HigherViewHeaderForeground);
                AddColor(colorCounts, ref nextOrder, sidebarDateSelectorColors.HoverBackground);
                AddColor(colorCounts, ref nextOrder, sidebarDateSelectorColors.InactiveForeground);
                AddColor(colorCounts, ref nextOrder, sidebarDateSelectorColors.SelectionBackground);
                AddColor(colorCounts, ref nextOrder, sidebarDateSelectorColors.SelectionBorder);
                AddColor(colorCounts, ref nextOrder, sidebarDateSelectorColors.SelectionForeground);
                AddColor(colorCounts, ref nextOrder, sidebarDateSelectorColors.TodayBackground);
                AddColor(colorCounts, ref nextOrder, sidebarDateSelectorColors.TodayForeground);
                AddColor(colorCounts, ref nextOrder, sidebarDateSelectorColors.TodayLinkForeground);
            }

            // Nine direct colors for the task header and the date-selector properties held on the
            // theme itself rather than in the two groups above. Being unguarded, they are always
            // counted.
            AddColor(colorCounts, ref nextOrder, theme.CalendarTasksHeaderBackground);
            AddColor(colorCounts, ref nextOrder, theme.CalendarTasksDraggedTaskPointer);
            AddColor(colorCounts, ref nextOrder, theme.DateSelectorForeground);
            AddColor(colorCounts, ref nextOrder, theme.DateSelectorVerticalDelimiterLineBetweenWeekNumbers);
            AddColor(colorCounts, ref nextOrder, theme.DateSelectorWeekNumbers);
            AddColor(colorCounts, ref nextOrder, theme.DateSelectorInactiveForeground);
            AddColor(colorCounts, ref nextOrder, theme.DateSelectorSelectionBorder);
            AddColor(colorCounts, ref nextOrder, theme.DateSelectorSelectionBackgroundStart);
            AddColor(colorCounts, ref nextOrder, theme.DateSelectorSelectionBackgroundEnd);

            // Four card groups follow with the same eight properties each: business, attachment,
            // plain and wizard cards. A value shared by all four gets four sightings for every
            // property on which they agree.
            var businessCardsColors = theme.BusinessCardsColors;
            if (businessCardsColors != null)
            {
                AddColor(colorCounts, ref nextOrder, businessCardsColors.CardsForeground);
                AddColor(colorCounts, ref nextOrder, businessCardsColors.CardsBorder);
                AddColor(colorCounts, ref nextOrder, businessCardsColors.CardsSelectedBorder);
                AddColor(colorCounts, ref nextOrder, businessCardsColors.CardsSelectedBackground);
                AddColor(colorCounts, ref nextOrder, businessCardsColors.CardsSelectedInactiveBackground);
                AddColor(colorCounts, ref nextOrder, businessCardsColors.Background);
                AddColor(colorCounts, ref nextOrder, businessCardsColors.CardsBackground);
                AddColor(colorCounts, ref nextOrder, businessCardsColors.CardsHorizontalLine);
            }

            // Second of the four card groups, with its own null check. When absent, it removes its
            // eight sightings without shifting any count of the other three.
            var attachmentCardsColors = theme.AttachmentCardsColors;
            if (attachmentCardsColors != null)
            {
                AddColor(colorCounts, ref nextOrder, attachmentCardsColors.CardsForeground);
                AddColor(colorCounts, ref nextOrder, attachmentCardsColors.CardsBorder);
                AddColor(colorCounts, ref nextOrder, attachmentCardsColors.CardsSelectedBorder);
                AddColor(colorCounts, ref nextOrder, attachmentCardsColors.CardsSelectedBackground);
                AddColor(colorCounts, ref nextOrder, attachmentCardsColors.CardsSelectedInactiveBackground);
                AddColor(colorCounts, ref nextOrder, attachmentCardsColors.Background);
                AddColor(colorCounts, ref nextOrder, attachmentCardsColors.CardsBackground);
                AddColor(colorCounts, ref nextOrder, attachmentCardsColors.CardsHorizontalLine);
            }

            // Third card group, same eight properties.
            var cardsColors = theme.CardsColors;
            if (cardsColors != null)
            {
                AddColor(colorCounts, ref nextOrder, cardsColors.CardsForeground);
                AddColor(colorCounts, ref nextOrder, cardsColors.CardsBorder);
                AddColor(colorCounts, ref nextOrder, cardsColors.CardsSelectedBorder);
                AddColor(colorCounts, ref nextOrder, cardsColors.CardsSelectedBackground);
                AddColor(colorCounts, ref nextOrder, cardsColors.CardsSelectedInactiveBackground);
                AddColor(colorCounts, ref nextOrder, cardsColors.Background);
                AddColor(colorCounts, ref nextOrder, cardsColors.CardsBackground);
                AddColor(colorCounts, ref nextOrder, cardsColors.CardsHorizontalLine);
            }

            // Last card group. Together the four can add up to thirty-two sightings.
            var wizardCardsColors = theme.WizardCardsColors;
            if (wizardCardsColors != null)
            {
                AddColor(colorCounts, ref nextOrder, wizardCardsColors.CardsForeground);
                AddColor(colorCounts, ref nextOrder, wizardCardsColors.CardsBorder);
                AddColor(colorCounts, ref nextOrder, wizardCardsColors.CardsSelectedBorder);
                AddColor(colorCounts, ref nextOrder, wizardCardsColors.CardsSelectedBackground);
                AddColor(colorCounts, ref nextOrder, wizardCardsColors.CardsSelectedInactiveBackground);
                AddColor(colorCounts, ref nextOrder, wizardCardsColors.Background);
                AddColor(colorCounts, ref nextOrder, wizardCardsColors.CardsBackground);
                AddColor(colorCounts, ref nextOrder, wizardCardsColors.CardsHorizontalLine);
            }

            // Sixteen direct colors: contact selector, progress bar, spinner, scrollbar, slider
            // and tab page. All are unguarded and always counted.
            AddColor(colorCounts, ref nextOrder, theme.ContactsSelectorItemBackground);
            AddColor(colorCounts, ref nextOrder, theme.ContactsSelectorItemForeground);
            AddColor(colorCounts, ref nextOrder, theme.ContactsSelectorForeground);
            AddColor(colorCounts, ref nextOrder, theme.ContactsSelectorBackground);
            AddColor(colorCounts, ref nextOrder, theme.ProgressBarInfiniteProgress);
            AddColor(colorCounts, ref nextOrder, theme.ProgressBarInfiniteProgressBackground);
            AddColor(colorCounts, ref nextOrder, theme.ProgressBarProgress);
            AddColor(colorCounts, ref nextOrder, theme.ProgressBarBackground);
            AddColor(colorCounts, ref nextOrder, theme.SpinningWheelForeground);
            AddColor(colorCounts, ref nextOrder, theme.ScrollbarThumb);
            AddColor(colorCounts, ref nextOrder, theme.ScrollbarThumbHover);
            AddColor(colorCounts, ref nextOrder, theme.SliderThumb);
            AddColor(colorCounts, ref nextOrder, theme.SliderBarBackground);
            AddColor(colorCounts, ref nextOrder, theme.SliderBar);
            AddColor(colorCounts, ref nextOrder, theme.TabPageForeColor);
            AddColor(colorCounts, ref nextOrder, theme.TabPageBackColor);

            // Eight tab colors per group. The tab and sidebar tab blocks read the same list.
            var tabColors = theme.TabColors;
            if (tabColors != null)
            {
                AddColor(colorCounts, ref nextOrder, tabColors.TabForeColor);
                AddColor(colorCounts, ref nextOrder, tabColors.TabBackColor);
                AddColor(colorCounts, ref nextOrder, tabColors.TabInactiveForeColor);
                AddColor(colorCounts, ref nextOrder, tabColors.TabInactiveBackColor);
                AddColor(colorCounts, ref nextOrder, tabColors.TabHoverForeColor);
                AddColor(colorCounts, ref nextOrder, tabColors.TabHoverBackColor);
                AddColor(colorCounts, ref nextOrder, tabColors.TabUnderlineColor);
                AddColor(colorCounts, ref nextOrder, tabColors.TabBorderColor);
            }

            // Sidebar tabs. If this group is null, tab colors come only from the block above and
            // the direct tab page colors.
            var sidebarTabColors = theme.SidebarTabColors;
            if (sidebarTabColors != null)
            {
                AddColor(colorCounts, ref nextOrder, sidebarTabColors.TabForeColor);
                AddColor(colorCounts, ref nextOrder, sidebarTabColors.TabBackColor);
                AddColor(colorCounts, ref nextOrder, sidebarTabColors.TabInactiveForeColor);
                AddColor(colorCounts, ref nextOrder, sidebarTabColors.TabInactiveBackColor);
                AddColor(colorCounts, ref nextOrder, sidebarTabColors.TabHoverForeColor);
                AddColor(colorCounts, ref nextOrder, sidebarTabColors.TabHoverBackColor);
                AddColor(colorCounts, ref nextOrder, sidebarTabColors.TabUnderlineColor);
                AddColor(colorCounts, ref nextOrder, sidebarTabColors.TabBorderColor);
            }

            // Eight direct colors for the account wizard box and the popup. Each always adds one
            // sighting.
            AddColor(colorCounts, ref nextOrder, theme.AccountWizardBoxHeaderCollapsed);
            AddColor(colorCounts, ref nextOrder, theme.AccountWizardBoxHeaderExpanded);
            AddColor(colorCounts, ref nextOrder, theme.AccountWizardBoxBorderCollapsed);
            AddColor(colorCounts, ref nextOrder, theme.AccountWizardBoxBorderExpanded);
            AddColor(colorCounts, ref nextOrder, theme.AccountWizardBoxBackground);
            AddColor(colorCounts, ref nextOrder, theme.AccountWizardBoxHeaderIconColor);
            AddColor(colorCounts, ref nextOrder, theme.PopupBackground);
            AddColor(colorCounts, ref nextOrder, theme.PopupText);

            // Holds three optional button groups and a separator color. The separator is read
            // inside this block, so it is counted only when the tool-strip group exists, yet it
            // needs no null check of its own.
            var toolStripColors = theme.ToolStripColors;
            if (toolStripColors != null)
            {
                // This buttonColors lives only inside the tool-strip block. The theme-level button
                // group later in the method is named buttonColors2 because a local declared at
                // method level has a scope covering this block too, and C# rejects a nested local
                // with the same name.
                var buttonColors = toolStripColors.ButtonColors;
                if (buttonColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonDropDownSplitLineColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonDropDownSplitLineHoverColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonDropDownSplitLinePressedColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonDropDownSplitLineCheckedColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonDropDownSplitLineDisabledColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonDropDownArrowTintColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonCheckedDropDownArrowTintColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonPressedDropDownArrowTintColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonHoverDropDownArrowTintColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonDisabledDropDownArrowTintColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonBackColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonTextColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonHoverBackColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonHoverTextColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonBorderColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonBorderHoverColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonBorderPressedColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonBorderCheckedColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonBorderDisabledColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonCheckedBackColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonCheckedTextColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonPressedBackColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonPressedTextColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonDisabledBackColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonDisabledTextColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonImageTintColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonCheckedImageTintColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonPressedImageTintColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonHoverImageTintColor);
                    AddColor(colorCounts, ref nextOrder, buttonColors.ButtonDisabledImageTintColor);
                }

                // The same scope rule explains why the later theme-level highlighted group is held
                // in highlightedButtonColors2. This one reads the shared thirty-property list.
                var highlightedButtonColors = toolStripColors.HighlightedButtonColors;
                if (highlightedButtonColors != null)
                {
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonDropDownSplitLineColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonDropDownSplitLineHoverColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonDropDownSplitLinePressedColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonDropDownSplitLineCheckedColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonDropDownSplitLineDisabledColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonDropDownArrowTintColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonCheckedDropDownArrowTintColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonPressedDropDownArrowTintColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonHoverDropDownArrowTintColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonDisabledDropDownArrowTintColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonBackColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonTextColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonHoverBackColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonHoverTextColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonBorderColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonBorderHoverColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonBorderPressedColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonBorderCheckedColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonBorderDisabledColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonCheckedBackColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonCheckedTextColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonPressedBackColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonPressedTextColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonDisabledBackColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonDisabledTextColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonImageTintColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonCheckedImageTintColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonPressedImageTintColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonHoverImageTintColor);
                    AddColor(colorCounts, ref nextOrder, highlightedButtonColors.ButtonDisabledImageTintColor);
                }

                // Underlined buttons read four underline colors ahead of the common thirty,
                // thirty-four properties in all. The sidebar selector block reads the same
                // thirty-four.
                var underlinedButtonColors = toolStripColors.UnderlinedButtonColors;
                if (underlinedButtonColors != null)
                {
                    // Underline colors are read before the back and text colors. A value first
                    // seen here therefore takes an earlier order number than one first seen among
                    // this group's other properties.
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonUnderline);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonHoverUnderline);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonCheckedUnderline);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonPressedUnderline);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonDropDownSplitLineColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonDropDownSplitLineHoverColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonDropDownSplitLinePressedColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonDropDownSplitLineCheckedColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonDropDownSplitLineDisabledColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonDropDownArrowTintColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonCheckedDropDownArrowTintColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonPressedDropDownArrowTintColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonHoverDropDownArrowTintColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonDisabledDropDownArrowTintColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonBackColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonTextColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonHoverBackColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonHoverTextColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonBorderColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonBorderHoverColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonBorderPressedColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonBorderCheckedColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonBorderDisabledColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonCheckedBackColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonCheckedTextColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonPressedBackColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonPressedTextColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonDisabledBackColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonDisabledTextColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonImageTintColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonCheckedImageTintColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonPressedImageTintColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonHoverImageTintColor);
                    AddColor(colorCounts, ref nextOrder, underlinedButtonColors.ButtonDisabledImageTintColor);
                }

                // Counted after the three nested groups and outside their null checks. A
                // tool-strip group with no button groups still contributes this one color.
                AddColor(colorCounts, ref nextOrder, toolStripColors.SeparatorColor);
            }

            // Same thirty-four properties as the underlined tool-strip buttons, read from a
            // separate group on the theme. A value the two groups agree on scores two per
            // property.
            var sidebarSelectorButtonColors = theme.SidebarSelectorButtonColors;
            if (sidebarSelectorButtonColors != null)
            {
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonUnderline);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonHoverUnderline);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonCheckedUnderline);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonPressedUnderline);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonDropDownSplitLineColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonDropDownSplitLineHoverColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonDropDownSplitLinePressedColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonDropDownSplitLineCheckedColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonDropDownSplitLineDisabledColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonCheckedDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonPressedDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonHoverDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonDisabledDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonBackColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonTextColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonHoverBackColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonHoverTextColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonBorderColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonBorderHoverColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonBorderPressedColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonBorderCheckedColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonBorderDisabledColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonCheckedBackColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonCheckedTextColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonPressedBackColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonPressedTextColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonDisabledBackColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonDisabledTextColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonImageTintColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonCheckedImageTintColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonPressedImageTintColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonHoverImageTintColor);
                AddColor(colorCounts, ref nextOrder, sidebarSelectorButtonColors.ButtonDisabledImageTintColor);
            }

            // Theme-level buttons, counted in addition to the tool-strip buttons even though both
            // read the same thirty properties. The same value in both groups scores twice for each
            // matching property.
            var buttonColors2 = theme.ButtonColors;
            if (buttonColors2 != null)
            {
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonDropDownSplitLineColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonDropDownSplitLineHoverColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonDropDownSplitLinePressedColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonDropDownSplitLineCheckedColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonDropDownSplitLineDisabledColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonCheckedDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonPressedDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonHoverDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonDisabledDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonBackColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonTextColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonHoverBackColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonHoverTextColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonBorderColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonBorderHoverColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonBorderPressedColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonBorderCheckedColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonBorderDisabledColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonCheckedBackColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonCheckedTextColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonPressedBackColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonPressedTextColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonDisabledBackColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonDisabledTextColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonImageTintColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonCheckedImageTintColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonPressedImageTintColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonHoverImageTintColor);
                AddColor(colorCounts, ref nextOrder, buttonColors2.ButtonDisabledImageTintColor);
            }

            // Theme-level highlighted buttons, separate from the highlighted group inside the
            // tool-strip block. Both are counted.
            var highlightedButtonColors2 = theme.HighlightedButtonColors;
            if (highlightedButtonColors2 != null)
            {
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonDropDownSplitLineColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonDropDownSplitLineHoverColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonDropDownSplitLinePressedColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonDropDownSplitLineCheckedColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonDropDownSplitLineDisabledColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonCheckedDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonPressedDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonHoverDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonDisabledDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonBackColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonTextColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonHoverBackColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonHoverTextColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonBorderColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonBorderHoverColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonBorderPressedColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonBorderCheckedColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonBorderDisabledColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonCheckedBackColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonCheckedTextColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonPressedBackColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonPressedTextColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonDisabledBackColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonDisabledTextColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonImageTintColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonCheckedImageTintColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonPressedImageTintColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonHoverImageTintColor);
                AddColor(colorCounts, ref nextOrder, highlightedButtonColors2.ButtonDisabledImageTintColor);
            }

            // Reads only twenty properties, leaving out the split-line and drop-down arrow colors
            // that the other button blocks read. It starts directly with the back color.
            var optionSelectorButtonColors = theme.OptionSelectorButtonColors;
            if (optionSelectorButtonColors != null)
            {
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonBackColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonTextColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonHoverBackColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonHoverTextColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonBorderColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonBorderHoverColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonBorderPressedColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonBorderCheckedColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonBorderDisabledColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonCheckedBackColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonCheckedTextColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonPressedBackColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonPressedTextColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonDisabledBackColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonDisabledTextColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonImageTintColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonCheckedImageTintColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonPressedImageTintColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonHoverImageTintColor);
                AddColor(colorCounts, ref nextOrder, optionSelectorButtonColors.ButtonDisabledImageTintColor);
            }

            // Twenty-nine direct colors: the highlight, the chat colors and the conversation
            // summary colors. They are unguarded, so each always adds one sighting.
            AddColor(colorCounts, ref nextOrder, theme.HighlightColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatMentionForeColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatMentionBackColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatMentionMeForeColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatMentionMeBackColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatReactionForeColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatReactionBackColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatReactionMeForeColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatReactionMeBackColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatThreadReplyForeColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatAddMemberIconColor);
            // Separator and selection colors in chat merge with any earlier identical value, such
            // as a grid selection color, and raise its count.
            AddColor(colorCounts, ref nextOrder, theme.ChatNewMessageSeparatorColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatSelectedMessageBackColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatSelectedMessageForeColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatStarredMessageBackColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatDateSeparatorLine);
            AddColor(colorCounts, ref nextOrder, theme.ChatMessageMenuTooltipBackColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatMessageMenuTooltipForeColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatMessageMenuItemHoverBackColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatThreadBoxBackColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatThreadBoxBorderColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatMessageMenuBorderColor);
            AddColor(colorCounts, ref nextOrder, theme.ChatMessageMenuBackground);
            AddColor(colorCounts, ref nextOrder, theme.ChatMessageMenuForeground);
            AddColor(colorCounts, ref nextOrder, theme.ChatDateSeparatorBackground);
            AddColor(colorCounts, ref nextOrder, theme.ChatDateSeparatorForeground);
            AddColor(colorCounts, ref nextOrder, theme.ConversationSummaryBorderColor);
            AddColor(colorCounts, ref nextOrder, theme.ConversationSummarySubjectColor);
            AddColor(colorCounts, ref nextOrder, theme.ConversationSummaryErrorColor);

            // Last group read. Any color first seen in this block gets one of the highest order
            // numbers, so it loses every tie against colors met earlier.
            var summarizeButtonColors = theme.SummarizeButtonColors;
            if (summarizeButtonColors != null)
            {
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonDropDownSplitLineColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonDropDownSplitLineHoverColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonDropDownSplitLinePressedColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonDropDownSplitLineCheckedColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonDropDownSplitLineDisabledColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonCheckedDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonPressedDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonHoverDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonDisabledDropDownArrowTintColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonBackColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonTextColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonHoverBackColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonHoverTextColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonBorderColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonBorderHoverColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonBorderPressedColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonBorderCheckedColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonBorderDisabledColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonCheckedBackColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonCheckedTextColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonPressedBackColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonPressedTextColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonDisabledBackColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonDisabledTextColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonImageTintColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonCheckedImageTintColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonPressedImageTintColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonHoverImageTintColor);
                AddColor(colorCounts, ref nextOrder, summarizeButtonColors.ButtonDisabledImageTintColor);
            }

            // White, black and translucent colors are filtered only after counting, so they still
            // use up order numbers and the surviving FirstSeenOrder values can have gaps; only
            // their relative order matters. Dictionary.Values has no fixed order, but sorting by
            // count and then by a unique FirstSeenOrder makes the result deterministic. For
            // example, sightings Red, Blue, Red, White, Green, Blue, Green give count/order Red
            // 2/0, Blue 2/1, White 1/2 and Green 2/3. White is dropped, and the three ties resolve
            // to Red, Blue, Green.
            return colorCounts.Values
                .Where(usage => usage.Color.A == 255
                    && usage.Color.ToArgb() != Color.White.ToArgb()
                    && usage.Color.ToArgb() != Color.Black.ToArgb())
                .OrderByDescending(usage => usage.Count)
                .ThenBy(usage => usage.FirstSeenOrder)
                .Select(usage => usage.Color)
                .ToArray();
        }

        /// <summary>
        /// Either increments the existing entry for the color's ARGB value or creates one with
        /// count 1 and the next order number. nextOrder must stay by ref. Passed by value, the
        /// caller's counter would stay 0, every entry would get FirstSeenOrder 0, and ties would be
        /// ordered by however the dictionary happens to enumerate its values.
        /// </summary>
        private static void AddColor(Dictionary<int, ColorUsage> colorCounts, ref int nextOrder, Color color)
        {
            // An unset Color.Empty gives 0 here, as does any other fully transparent black, so all
            // of them share one entry. That entry never reaches the result because its alpha is 0.
            var argb = color.ToArgb();
            // On a hit, usage refers to the same ColorUsage object that the dictionary stores, not
            // to a copy.
            if (colorCounts.TryGetValue(argb, out var usage))
            {
                // Mutates the stored object directly. This works because ColorUsage is a class;
                // with a struct, TryGetValue would return a copy, the increment would be lost, and
                // every count would stay at 1.
                usage.Count++;
                // Returns early so that a repeat sighting never uses up an order number. The
                // stored Color stays the instance from the first sighting, even if this one
                // differs in name.
                return;
            }

            // The key is known to be absent at this point, so indexer assignment and Add behave
            // the same.
            colorCounts[argb] = new ColorUsage(color, nextOrder);
            // Incremented after use: the first distinct color gets 0, the second 1, and so on.
            nextOrder++;
        }

        /// <summary>
        /// Mutable tally for one distinct ARGB value. AddColor increments it, and the final query
        /// filters and sorts by it. It is private and sealed, so nothing outside
        /// GeneratedThemeCommonColors can create or change one.
        /// </summary>
        private sealed class ColorUsage
        {
            /// <summary>
            /// Created only on a color's first sighting, which is why Count starts at 1 rather than
            /// 0. An entry with a zero count never exists.
            /// </summary>
            public ColorUsage(Color color, int firstSeenOrder)
            {
                Color = color;
                Count = 1;
                FirstSeenOrder = firstSeenOrder;
            }

            /// <summary>
            /// The first Color instance seen for this ARGB value. The query tests its alpha and
            /// ARGB and returns it unchanged, so name information such as IsNamedColor comes from
            /// that first sighting.
            /// </summary>
            public Color Color { get; }

            /// <summary>
            /// The only settable member. It is bounded by the number of AddColor calls in one run,
            /// which is a few hundred at most and far below the int limit.
            /// </summary>
            public int Count { get; set; }

            /// <summary>
            /// Fixed at creation and unique within one call, so it breaks every tie that Count
            /// leaves.
            /// </summary>
            public int FirstSeenOrder { get; }
        }
    }
}
