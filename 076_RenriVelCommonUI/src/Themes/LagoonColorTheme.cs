/*
 * Builds a complete light theme inside one constructor by setting the colors, flags and sizes that
 * StandardSerializableColorTheme exposes, area by area: data grids, sidebar, mail view, window
 * chrome, input controls, tree views, calendars, cards, tool strips, menus and chat. Most
 * composite groups follow one pattern: create a color object, store it in the matching base
 * property, then fill it field by field through the local variable. Two steps depend on earlier
 * ones: the toggle colors are read from the finished check box colors, and the AI chat hover color
 * copies the tool strip hover color. The constructor ends with CheckAllColorsAssigned against
 * DefaultColorTheme.Instance and then builds the menu renderer from MenuColors, so both run after
 * every value is in place.
 */
namespace RenriVel.Common.UI.Themes;

/// <summary>
/// A light color theme.
/// </summary>
public class LagoonColorTheme : StandardSerializableColorTheme
{
    /// <summary>
    /// Takes no arguments and contains only straight-line assignments, with no branches or loops,
    /// so every new LagoonColorTheme gets identical values. Three-argument Color.FromArgb produces
    /// an opaque color (alpha 255). The four-argument form takes alpha first, so FromArgb(0, 255,
    /// 255, 255), which appears throughout, is fully transparent whatever its RGB part. Several
    /// groups repeat the same numbers instead of sharing a constant, so a palette change has to be
    /// made at each copy.
    /// </summary>
    public LagoonColorTheme()
    {
        // IsDarkTheme false marks this palette as light for code that reads the flag. Name is the
        // label the theme carries.
        Name = "Lagoon";
        // Author is a free-text credit string. Nothing in this constructor reads it back.
        Author = "Jordan Example";
        IsDarkTheme = false;

        // Header colors for the general data grid. At rest the header is opaque white (255, 255,
        // 255). It becomes (242, 247, 248) on hover and (218, 232, 234) when pressed. Each state
        // gives its start, middle and end stops the same value, so every state is a single flat
        // color. The object is stored in DataGridHeaderColors before it is filled, so the theme
        // sees these values only if that property keeps this same instance.
        var gridHeader = new RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridHeaderColors();
        DataGridHeaderColors = gridHeader;
        gridHeader.GridHeaderBorder = System.Drawing.Color.FromArgb(242, 247, 248);
        gridHeader.GridHeaderStart = System.Drawing.Color.FromArgb(255, 255, 255);
        gridHeader.GridHeaderMiddle = System.Drawing.Color.FromArgb(255, 255, 255);
        gridHeader.GridHeaderEnd = System.Drawing.Color.FromArgb(255, 255, 255);
        gridHeader.GridHeaderHoveredStart = System.Drawing.Color.FromArgb(242, 247, 248);
        gridHeader.GridHeaderHoveredMiddle = System.Drawing.Color.FromArgb(242, 247, 248);
        gridHeader.GridHeaderHoveredEnd = System.Drawing.Color.FromArgb(242, 247, 248);
        gridHeader.GridHeaderPressedStart = System.Drawing.Color.FromArgb(218, 232, 234);
        gridHeader.GridHeaderPressedMiddle = System.Drawing.Color.FromArgb(218, 232, 234);
        gridHeader.GridHeaderPressedEnd = System.Drawing.Color.FromArgb(218, 232, 234);
        // Header text is a mid grey (92, 102, 117), which is lighter than the (30, 37, 46) used
        // for body text across most of this theme.
        gridHeader.GridHeaderFontColor = System.Drawing.Color.FromArgb(92, 102, 117);
        // Sort and select header text share (12, 107, 133) at rest. Only their hovered variants
        // differ: (18, 136, 159) for sort and (15, 116, 144) for select. The two states are
        // therefore told apart only while hovered.
        gridHeader.GridMultilineHeaderSortFontColor = System.Drawing.Color.FromArgb(12, 107, 133);
        gridHeader.GridMultilineHeaderSortHoveredFontColor = System.Drawing.Color.FromArgb(18, 136, 159);
        gridHeader.GridMultilineHeaderSelectFontColor = System.Drawing.Color.FromArgb(12, 107, 133);
        gridHeader.GridMultilineHeaderSelectHoveredFontColor = System.Drawing.Color.FromArgb(15, 116, 144);
        // Body colors for the general data grid. In this block, group, sub-item and item
        // backgrounds for the selected and focused states all use (205, 235, 242), and every
        // inactive-selection variant uses (228, 238, 240). Each start/end pair here has equal
        // values, so these fills are flat. The object is filled after it is assigned to
        // DataGridColors, relying on that property keeping the same reference.
        var grid = new RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridColors();
        DataGridColors = grid;
        grid.GroupsBackgroundStart = System.Drawing.Color.FromArgb(242, 247, 248);
        grid.GroupsBackgroundEnd = System.Drawing.Color.FromArgb(242, 247, 248);
        grid.GroupsForeground = System.Drawing.Color.FromArgb(92, 102, 117);
        grid.GroupsBorder = System.Drawing.Color.FromArgb(225, 235, 237);
        grid.GroupsItemsCount = System.Drawing.Color.FromArgb(120, 129, 143);
        grid.GroupsSelectedBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        grid.GroupsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        grid.GroupsSelectedForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        grid.GroupsFocusedBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        grid.GroupsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        grid.Background = System.Drawing.Color.FromArgb(242, 247, 248);
        grid.FontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        // Odd rows use (240, 246, 247) against the (242, 247, 248) background. That is a
        // difference of 2, 1 and 1 in the red, green and blue channels, so the striping is barely
        // visible. The main form grid below uses a different pair.
        grid.OddItemBackground = System.Drawing.Color.FromArgb(240, 246, 247);
        grid.SubItemsBackgroundStart = System.Drawing.Color.FromArgb(237, 244, 245);
        grid.SubItemsBackgroundEnd = System.Drawing.Color.FromArgb(237, 244, 245);
        grid.SubItemsSelectedBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        grid.SubItemsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        grid.SubItemsBackgroundInactiveStart = System.Drawing.Color.FromArgb(228, 238, 240);
        grid.SubItemsBackgroundInactiveEnd = System.Drawing.Color.FromArgb(228, 238, 240);
        grid.SubItemsFocusedBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        grid.SubItemsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        grid.SelectedItemBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        grid.SelectedItemBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        grid.SelectedItemBackgroundInactiveStart = System.Drawing.Color.FromArgb(228, 238, 240);
        grid.SelectedItemBackgroundInactiveEnd = System.Drawing.Color.FromArgb(228, 238, 240);
        grid.FocusedItemBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        grid.FocusedItemBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        // (15, 116, 144) reappears across the file: selection borders, unread markers, check box
        // fills, progress bars and the today circle. Changing that color means editing each
        // occurrence separately.
        grid.SelectedItemBorder = System.Drawing.Color.FromArgb(15, 116, 144);
        grid.DisabledItemBorder = System.Drawing.Color.FromArgb(255, 255, 255);
        grid.SelectedItemFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        // Grid lines are white here and in the sidebar grid, but (218, 232, 234) in the main form
        // grid. This is one of the few places where the three grid color sets differ.
        grid.GridColor = System.Drawing.Color.FromArgb(255, 255, 255);
        grid.AddItemLineColor = System.Drawing.Color.FromArgb(15, 116, 144);
        grid.AddItemLineForeColor = System.Drawing.Color.FromArgb(92, 102, 117);
        grid.UseRoundedCornersForDatagridSelection = true;
        // (243, 233, 184) is used for SelectedItemHighlightColor in all three grid sets and again
        // for HighlightColor near the end. Rounded selection corners are switched on in every grid
        // set.
        grid.SelectedItemHighlightColor = System.Drawing.Color.FromArgb(243, 233, 184);
        // (208, 223, 226) matches DarkLine, AttachmentBorder and the tool strip separator. The
        // main form grid instead sets this property to transparent white.
        grid.FolderNameRSVPBorderColor = System.Drawing.Color.FromArgb(208, 223, 226);
        // Header colors for the main form grid. This is a separate instance from
        // DataGridHeaderColors, but every value matches the general grid header above. Because the
        // two are distinct objects, changing one leaves the other untouched, so a palette edit
        // must touch both.
        var mainFormGridHeader = new RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridHeaderColors();
        MainFormDataGridHeaderColors = mainFormGridHeader;
        mainFormGridHeader.GridHeaderBorder = System.Drawing.Color.FromArgb(242, 247, 248);
        mainFormGridHeader.GridHeaderStart = System.Drawing.Color.FromArgb(255, 255, 255);
        mainFormGridHeader.GridHeaderMiddle = System.Drawing.Color.FromArgb(255, 255, 255);
        mainFormGridHeader.GridHeaderEnd = System.Drawing.Color.FromArgb(255, 255, 255);
        mainFormGridHeader.GridHeaderHoveredStart = System.Drawing.Color.FromArgb(242, 247, 248);
        mainFormGridHeader.GridHeaderHoveredMiddle = System.Drawing.Color.FromArgb(242, 247, 248);
        mainFormGridHeader.GridHeaderHoveredEnd = System.Drawing.Color.FromArgb(242, 247, 248);
        mainFormGridHeader.GridHeaderPressedStart = System.Drawing.Color.FromArgb(218, 232, 234);
        mainFormGridHeader.GridHeaderPressedMiddle = System.Drawing.Color.FromArgb(218, 232, 234);
        mainFormGridHeader.GridHeaderPressedEnd = System.Drawing.Color.FromArgb(218, 232, 234);
        mainFormGridHeader.GridHeaderFontColor = System.Drawing.Color.FromArgb(92, 102, 117);
        mainFormGridHeader.GridMultilineHeaderSortFontColor = System.Drawing.Color.FromArgb(12, 107, 133);
        mainFormGridHeader.GridMultilineHeaderSortHoveredFontColor = System.Drawing.Color.FromArgb(18, 136, 159);
        mainFormGridHeader.GridMultilineHeaderSelectFontColor = System.Drawing.Color.FromArgb(12, 107, 133);
        mainFormGridHeader.GridMultilineHeaderSelectHoveredFontColor = System.Drawing.Color.FromArgb(15, 116, 144);
        // Main form grid colors. This set matches the general grid except for five properties:
        // GroupsForeground (70, 80, 95), Background (255, 255, 255), OddItemBackground (249, 252,
        // 252), GridColor (218, 232, 234) and FolderNameRSVPBorderColor, which is transparent.
        // Everything else repeats the general grid's numbers.
        var mainFormGrid = new RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridColors();
        MainFormDataGridColors = mainFormGrid;
        mainFormGrid.GroupsBackgroundStart = System.Drawing.Color.FromArgb(242, 247, 248);
        mainFormGrid.GroupsBackgroundEnd = System.Drawing.Color.FromArgb(242, 247, 248);
        mainFormGrid.GroupsForeground = System.Drawing.Color.FromArgb(70, 80, 95);
        mainFormGrid.GroupsBorder = System.Drawing.Color.FromArgb(225, 235, 237);
        mainFormGrid.GroupsItemsCount = System.Drawing.Color.FromArgb(120, 129, 143);
        mainFormGrid.GroupsSelectedBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        mainFormGrid.GroupsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        mainFormGrid.GroupsSelectedForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        mainFormGrid.GroupsFocusedBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        mainFormGrid.GroupsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        mainFormGrid.Background = System.Drawing.Color.FromArgb(255, 255, 255);
        mainFormGrid.FontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        // On the white main form background, odd rows at (249, 252, 252) differ by 6, 3 and 3 per
        // channel. That is a slightly stronger stripe than the general grid's 2, 1 and 1.
        mainFormGrid.OddItemBackground = System.Drawing.Color.FromArgb(249, 252, 252);
        mainFormGrid.SubItemsBackgroundStart = System.Drawing.Color.FromArgb(237, 244, 245);
        mainFormGrid.SubItemsBackgroundEnd = System.Drawing.Color.FromArgb(237, 244, 245);
        mainFormGrid.SubItemsSelectedBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        mainFormGrid.SubItemsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        mainFormGrid.SubItemsBackgroundInactiveStart = System.Drawing.Color.FromArgb(228, 238, 240);
        mainFormGrid.SubItemsBackgroundInactiveEnd = System.Drawing.Color.FromArgb(228, 238, 240);
        mainFormGrid.SubItemsFocusedBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        mainFormGrid.SubItemsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        mainFormGrid.SelectedItemBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        mainFormGrid.SelectedItemBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        mainFormGrid.SelectedItemBackgroundInactiveStart = System.Drawing.Color.FromArgb(228, 238, 240);
        mainFormGrid.SelectedItemBackgroundInactiveEnd = System.Drawing.Color.FromArgb(228, 238, 240);
        mainFormGrid.FocusedItemBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        mainFormGrid.FocusedItemBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        mainFormGrid.SelectedItemBorder = System.Drawing.Color.FromArgb(15, 116, 144);
        mainFormGrid.DisabledItemBorder = System.Drawing.Color.FromArgb(255, 255, 255);
        mainFormGrid.SelectedItemFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        mainFormGrid.GridColor = System.Drawing.Color.FromArgb(218, 232, 234);
        mainFormGrid.AddItemLineColor = System.Drawing.Color.FromArgb(15, 116, 144);
        mainFormGrid.AddItemLineForeColor = System.Drawing.Color.FromArgb(92, 102, 117);
        mainFormGrid.UseRoundedCornersForDatagridSelection = true;
        mainFormGrid.SelectedItemHighlightColor = System.Drawing.Color.FromArgb(243, 233, 184);
        // With alpha 0 this border is invisible in the main form grid. The general and sidebar
        // grids keep an opaque (208, 223, 226) for the same property.
        mainFormGrid.FolderNameRSVPBorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        // Sidebar grid colors. This set differs from the general grid only in its group header
        // background (start and end) and its Background, all white here instead of (242, 247,
        // 248).
        var sidebarGrid = new RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridColors();
        SidebarDataGridColors = sidebarGrid;
        sidebarGrid.GroupsBackgroundStart = System.Drawing.Color.FromArgb(255, 255, 255);
        sidebarGrid.GroupsBackgroundEnd = System.Drawing.Color.FromArgb(255, 255, 255);
        sidebarGrid.GroupsForeground = System.Drawing.Color.FromArgb(92, 102, 117);
        sidebarGrid.GroupsBorder = System.Drawing.Color.FromArgb(225, 235, 237);
        sidebarGrid.GroupsItemsCount = System.Drawing.Color.FromArgb(120, 129, 143);
        sidebarGrid.GroupsSelectedBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        sidebarGrid.GroupsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        sidebarGrid.GroupsSelectedForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        sidebarGrid.GroupsFocusedBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        sidebarGrid.GroupsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        sidebarGrid.Background = System.Drawing.Color.FromArgb(255, 255, 255);
        sidebarGrid.FontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        // Odd rows keep the general grid's (240, 246, 247), but they sit on the sidebar's white
        // background. The gap there is 15, 9 and 8 per channel, so stripes show more in the
        // sidebar than in the other two grids.
        sidebarGrid.OddItemBackground = System.Drawing.Color.FromArgb(240, 246, 247);
        sidebarGrid.SubItemsBackgroundStart = System.Drawing.Color.FromArgb(237, 244, 245);
        sidebarGrid.SubItemsBackgroundEnd = System.Drawing.Color.FromArgb(237, 244, 245);
        sidebarGrid.SubItemsSelectedBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        sidebarGrid.SubItemsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        sidebarGrid.SubItemsBackgroundInactiveStart = System.Drawing.Color.FromArgb(228, 238, 240);
        sidebarGrid.SubItemsBackgroundInactiveEnd = System.Drawing.Color.FromArgb(228, 238, 240);
        sidebarGrid.SubItemsFocusedBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        sidebarGrid.SubItemsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        sidebarGrid.SelectedItemBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        sidebarGrid.SelectedItemBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        sidebarGrid.SelectedItemBackgroundInactiveStart = System.Drawing.Color.FromArgb(228, 238, 240);
        sidebarGrid.SelectedItemBackgroundInactiveEnd = System.Drawing.Color.FromArgb(228, 238, 240);
        sidebarGrid.FocusedItemBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        sidebarGrid.FocusedItemBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        sidebarGrid.SelectedItemBorder = System.Drawing.Color.FromArgb(15, 116, 144);
        sidebarGrid.DisabledItemBorder = System.Drawing.Color.FromArgb(255, 255, 255);
        sidebarGrid.SelectedItemFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        sidebarGrid.GridColor = System.Drawing.Color.FromArgb(255, 255, 255);
        sidebarGrid.AddItemLineColor = System.Drawing.Color.FromArgb(15, 116, 144);
        sidebarGrid.AddItemLineForeColor = System.Drawing.Color.FromArgb(92, 102, 117);
        sidebarGrid.UseRoundedCornersForDatagridSelection = true;
        sidebarGrid.SelectedItemHighlightColor = System.Drawing.Color.FromArgb(243, 233, 184);
        sidebarGrid.FolderNameRSVPBorderColor = System.Drawing.Color.FromArgb(208, 223, 226);
        // These are scalar properties on the theme itself rather than on a color object.
        // NoItemsImageTintColor is the neutral grey (90, 90, 90). The main form grid tints its
        // images (61, 70, 84) and its header images the lighter (110, 120, 135).
        NoItemsImageTintColor = System.Drawing.Color.FromArgb(90, 90, 90);
        MainFormGridSnoozeFontColor = System.Drawing.Color.FromArgb(15, 116, 144);
        // Conversation count badges in the main grid pair a (237, 244, 245) background with the
        // (30, 37, 46) body text color. Snooze text uses (15, 116, 144).
        MainFormGridConversationCountBackground = System.Drawing.Color.FromArgb(237, 244, 245);
        MainFormGridConversationCountForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        MainFormGridImageTintColor = System.Drawing.Color.FromArgb(61, 70, 84);
        MainFormGridHeaderImageTintColor = System.Drawing.Color.FromArgb(110, 120, 135);
        MainFormGridFolderHeader = System.Drawing.Color.FromArgb(255, 255, 255);
        // Minimized and maximized sidebar backgrounds share one flat color in both gradient stops.
        // Collapsing or expanding the sidebar therefore does not change its background in this
        // theme.
        SidebarMinimizedBackgroundStart = System.Drawing.Color.FromArgb(242, 247, 248);
        SidebarMinimizedBackgroundEnd = System.Drawing.Color.FromArgb(242, 247, 248);
        SidebarMaximizedBackgroundStart = System.Drawing.Color.FromArgb(242, 247, 248);
        SidebarMaximizedBackgroundEnd = System.Drawing.Color.FromArgb(242, 247, 248);
        SidebarCalendarUpperPanelAddNewEventForeColor = System.Drawing.Color.FromArgb(18, 136, 159);
        SidebarContactDetailsCaptionForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        SidebarBoxSettingsIconOverColor = System.Drawing.Color.FromArgb(30, 37, 46);
        SidebarBoxSettingsIconColor = System.Drawing.Color.FromArgb(30, 37, 46);
        // A numeric factor, not a color. It is set to 0 here, and so is ItemHeaderFontSizeFactor
        // further down.
        SidebarBoxHeaderFontSizeFactor = 0;
        SidebarBoxHeaderFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        SidebarBoxSubtitleFontColor = System.Drawing.Color.FromArgb(120, 129, 143);
        SidebarBoxExpandedHeaderStart = System.Drawing.Color.FromArgb(242, 247, 248);
        SidebarBoxExpandedHeaderEnd = System.Drawing.Color.FromArgb(242, 247, 248);
        // Sidebar list lines get lighter from the first line (30, 37, 46) to the second (80, 90,
        // 105). The time uses (92, 102, 117).
        SidebarGridFirstLineColor = System.Drawing.Color.FromArgb(30, 37, 46);
        SidebarGridSecondLineColor = System.Drawing.Color.FromArgb(80, 90, 105);
        SidebarGridTimeColor = System.Drawing.Color.FromArgb(92, 102, 117);
        // Popup forms are flat white with a (225, 235, 237) border, the same value used for
        // LightLine, menu borders and chat thread box borders.
        PopupFormBackgroundStart = System.Drawing.Color.FromArgb(255, 255, 255);
        PopupFormBackgroundEnd = System.Drawing.Color.FromArgb(255, 255, 255);
        PopupFormBorder = System.Drawing.Color.FromArgb(225, 235, 237);
        PopupFormForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        SearchBoxActiveBorderColor = System.Drawing.Color.FromArgb(15, 116, 144);
        // Message list lines follow the sidebar pattern and add a third line. Channel values rise
        // from (30, 37, 46) to (80, 90, 105) to (110, 120, 135), so each later line is lighter.
        // Times use (92, 102, 117).
        MessagesMultilineFirstLineColor = System.Drawing.Color.FromArgb(30, 37, 46);
        MessagesMultilineSecondLineColor = System.Drawing.Color.FromArgb(80, 90, 105);
        MessagesMultilineThirdLineColor = System.Drawing.Color.FromArgb(110, 120, 135);
        MessagesMultilineTimeColor = System.Drawing.Color.FromArgb(92, 102, 117);
        MessagesUnreadMarkerColor = System.Drawing.Color.FromArgb(15, 116, 144);
        // The hover flag for unread items is transparent (alpha 0), so it contributes no visible
        // color.
        MessagesHoverFlagUnreadColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        MessagesUnreadBackgroundStart = System.Drawing.Color.FromArgb(236, 247, 250);
        MessagesUnreadBackgroundEnd = System.Drawing.Color.FromArgb(236, 247, 250);
        // MessagesUnreadForeground is transparent and UseMessagesUnreadColorsByDefault is false.
        // The unread background (236, 247, 250) is still set, so the unread pair has a defined
        // value even with the flag off.
        MessagesUnreadForeground = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        UseMessagesUnreadColorsByDefault = false;
        MailSubject = System.Drawing.Color.FromArgb(30, 37, 46);
        MessagePanelBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        MailBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        // Mail body text is (43, 51, 63), a step lighter than the (30, 37, 46) used for the
        // subject and most other text.
        MailForeground = System.Drawing.Color.FromArgb(43, 51, 63);
        // (12, 107, 133) is the link color here, in Link, in MailHeaderLink and in the calendar
        // links. Visited mail links change to (92, 107, 201).
        MailLink = System.Drawing.Color.FromArgb(12, 107, 133);
        MailLinkVisited = System.Drawing.Color.FromArgb(92, 107, 201);
        AntiphishingBarBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        // Contextual reply colors. Unlike most groups, the button state objects are not created
        // here. The chains below reach ButtonColors, DarkButtonColors and their Normal and Hover
        // members through the new instance, so a null at any step would throw
        // NullReferenceException. The dark button set is filled even though IsDarkTheme is false,
        // so both sets have values.
        var ctxReplies = new RenriVel.Common.UI.Themes.ContextualRepliesColors.ContextualRepliesColors();
        this.ContextualRepliesColors = ctxReplies;
        // Light buttons: white at rest with a (200, 200, 200) border, then (240, 240, 240) with a
        // darker (173, 173, 173) border on hover. Text stays (18, 19, 22) in both states.
        ctxReplies.ButtonColors.Normal.Background = System.Drawing.Color.FromArgb(255, 255, 255);
        ctxReplies.ButtonColors.Normal.Foreground = System.Drawing.Color.FromArgb(18, 19, 22);
        ctxReplies.ButtonColors.Normal.Border = System.Drawing.Color.FromArgb(200, 200, 200);
        ctxReplies.ButtonColors.Hover.Background = System.Drawing.Color.FromArgb(240, 240, 240);
        ctxReplies.ButtonColors.Hover.Foreground = System.Drawing.Color.FromArgb(18, 19, 22);
        ctxReplies.ButtonColors.Hover.Border = System.Drawing.Color.FromArgb(173, 173, 173);
        // Dark buttons: (35, 37, 35) at rest with (210, 210, 210) text, then (82, 82, 82) with
        // (227, 227, 227) text and border on hover. The rest border (200, 200, 200) matches the
        // light set.
        ctxReplies.DarkButtonColors.Normal.Background = System.Drawing.Color.FromArgb(35, 37, 35);
        ctxReplies.DarkButtonColors.Normal.Foreground = System.Drawing.Color.FromArgb(210, 210, 210);
        ctxReplies.DarkButtonColors.Normal.Border = System.Drawing.Color.FromArgb(200, 200, 200);
        ctxReplies.DarkButtonColors.Hover.Background = System.Drawing.Color.FromArgb(82, 82, 82);
        ctxReplies.DarkButtonColors.Hover.Foreground = System.Drawing.Color.FromArgb(227, 227, 227);
        ctxReplies.DarkButtonColors.Hover.Border = System.Drawing.Color.FromArgb(227, 227, 227);
        ctxReplies.RoundedCorners = true;
        // The mail header uses a (237, 244, 245) background with grey (92, 102, 117) text. Its
        // links reuse the mail link color.
        MailHeaderBackground = System.Drawing.Color.FromArgb(237, 244, 245);
        MailHeaderLink = System.Drawing.Color.FromArgb(12, 107, 133);
        MailHeaderForeground = System.Drawing.Color.FromArgb(92, 102, 117);
        MailHeaderConversationLine = System.Drawing.Color.FromArgb(208, 223, 226);
        MailHeaderConversationCountForeground = System.Drawing.Color.FromArgb(80, 90, 105);
        MailHeaderConversationCountBackground = System.Drawing.Color.FromArgb(228, 238, 240);
        // On hover only the conversation count background changes, from (228, 238, 240) to (216,
        // 229, 232). The foreground stays (80, 90, 105) in both states.
        MailHeaderConversationCountForegroundHover = System.Drawing.Color.FromArgb(80, 90, 105);
        MailHeaderConversationCountBackgroundHover = System.Drawing.Color.FromArgb(216, 229, 232);
        // FormHeader and FormHeaderActive are both transparent, and both header foregrounds are
        // the same grey. Active and inactive windows therefore get the same header colors in this
        // theme. The form body is (242, 247, 248) with (30, 37, 46) text.
        FormHeader = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        FormHeaderActive = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        FormHeaderForeground = System.Drawing.Color.FromArgb(92, 102, 117);
        FormHeaderActiveForeground = System.Drawing.Color.FromArgb(92, 102, 117);
        FormBackground = System.Drawing.Color.FromArgb(242, 247, 248);
        FormForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        // Caption button colors, a fresh object assigned to FormCaptionButtonColors. Buttons are
        // transparent at rest, with grey (92, 102, 117) text and a transparent border. Hover
        // switches to (37, 112, 133) with white text. Checked uses (13, 96, 119) with white text.
        // Pressed is the light (218, 232, 234) and keeps the grey text.
        var formCaptionButtons = new RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors();
        FormCaptionButtonColors = formCaptionButtons;
        // Split lines are transparent at rest and when disabled, white on hover and when checked,
        // and (187, 202, 206) when pressed.
        formCaptionButtons.ButtonDropDownSplitLineColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        formCaptionButtons.ButtonDropDownSplitLineHoverColor = System.Drawing.Color.FromArgb(255, 255, 255);
        formCaptionButtons.ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.FromArgb(255, 255, 255);
        formCaptionButtons.ButtonDropDownSplitLinePressedColor = System.Drawing.Color.FromArgb(187, 202, 206);
        formCaptionButtons.ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        // Arrow inversion is on only for checked and hover, the two states whose backgrounds below
        // are dark teal with white text. It is off for pressed, whose background (218, 232, 234)
        // is light. The image inversion flags further down follow the same pattern.
        formCaptionButtons.ButtonInvertDropDownArrow = false;
        formCaptionButtons.ButtonCheckedInvertDropDownArrow = true;
        formCaptionButtons.ButtonPressedInvertDropDownArrow = false;
        formCaptionButtons.ButtonHoverInvertDropDownArrow = true;
        formCaptionButtons.ButtonDisabledInvertDropDownArrow = false;
        formCaptionButtons.ButtonBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        formCaptionButtons.ButtonTextColor = System.Drawing.Color.FromArgb(92, 102, 117);
        formCaptionButtons.ButtonBorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        formCaptionButtons.ButtonHoverBackColor = System.Drawing.Color.FromArgb(37, 112, 133);
        formCaptionButtons.ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
        formCaptionButtons.ButtonBorderHoverColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        formCaptionButtons.ButtonCheckedBackColor = System.Drawing.Color.FromArgb(13, 96, 119);
        formCaptionButtons.ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
        formCaptionButtons.ButtonBorderCheckedColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        formCaptionButtons.ButtonPressedBackColor = System.Drawing.Color.FromArgb(218, 232, 234);
        formCaptionButtons.ButtonPressedTextColor = System.Drawing.Color.FromArgb(92, 102, 117);
        formCaptionButtons.ButtonBorderPressedColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        formCaptionButtons.ButtonDisabledBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        formCaptionButtons.ButtonDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175);
        formCaptionButtons.ButtonBorderDisabledColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        formCaptionButtons.ButtonInvertImage = false;
        formCaptionButtons.ButtonCheckedInvertImage = true;
        formCaptionButtons.ButtonPressedInvertImage = false;
        formCaptionButtons.ButtonHoverInvertImage = true;
        formCaptionButtons.ButtonDisabledInvertImage = false;
        // These standalone properties sit alongside the FormCaptionButtonColors object. Pressed
        // matches that object's (218, 232, 234). Over and checked are both (242, 247, 248),
        // whereas the object uses (37, 112, 133) for hover and (13, 96, 119) for checked.
        FormCaptionButtonBackgroundPressed = System.Drawing.Color.FromArgb(218, 232, 234);
        FormCaptionButtonBackgroundOver = System.Drawing.Color.FromArgb(242, 247, 248);
        FormCaptionButtonBackgroundChecked = System.Drawing.Color.FromArgb(242, 247, 248);
        SendMailFormBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        ReadMailFormBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        MainFormBackgroundStart = System.Drawing.Color.FromArgb(255, 255, 255);
        MainFormBackgroundEnd = System.Drawing.Color.FromArgb(255, 255, 255);
        // MainFormHeader is opaque white, but MainFormHeaderActive is transparent. The two header
        // states are not the same color in the main form, unlike FormHeader and FormHeaderActive
        // above.
        MainFormHeader = System.Drawing.Color.FromArgb(255, 255, 255);
        MainFormHeaderActive = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        // Line colors step from BorderLine (195, 209, 213) through DarkLine (208, 223, 226) to
        // LightLine (225, 235, 237), each with higher channel values than the one before.
        // BorderLineActive is transparent.
        BorderLine = System.Drawing.Color.FromArgb(195, 209, 213);
        BorderLineActive = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        DarkLine = System.Drawing.Color.FromArgb(208, 223, 226);
        LightLine = System.Drawing.Color.FromArgb(225, 235, 237);
        // The information bar is a yellow pair: (255, 246, 217) behind (107, 90, 23) text. The
        // same background reappears as ChatStarredMessageBackColor. The main form's own
        // information bar is plain white with body text instead.
        InformationBarBackground = System.Drawing.Color.FromArgb(255, 246, 217);
        InformationBarForeground = System.Drawing.Color.FromArgb(107, 90, 23);
        MainFormInformationBarBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        MainFormInformationBarForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        PlaceholderText = System.Drawing.Color.FromArgb(141, 150, 163);
        Link = System.Drawing.Color.FromArgb(12, 107, 133);
        // Input controls switch their border from (195, 209, 213) to (18, 136, 159) when focused.
        // FocusedControlBorder for other controls is opaque black: three-argument FromArgb(0, 0,
        // 0) gives alpha 255, unlike the four-argument transparent values elsewhere.
        FocusedInputControlBorder = System.Drawing.Color.FromArgb(18, 136, 159);
        FocusedControlBorder = System.Drawing.Color.FromArgb(0, 0, 0);
        UnfocusedInputControlBorder = System.Drawing.Color.FromArgb(195, 209, 213);
        ItemHeaderFontSizeFactor = 0;
        Label = System.Drawing.Color.FromArgb(92, 102, 117);
        // (154, 163, 175) is the disabled text color for labels, menu items, toolbar buttons and
        // caption buttons. It is also the scrollbar thumb hover color.
        LabelDisabled = System.Drawing.Color.FromArgb(154, 163, 175);
        TextBoxBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        TextBoxForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        // Disabled and read-only text boxes share both background (228, 238, 240) and foreground
        // (92, 102, 117), so the two states look identical in this theme.
        TextBoxDisabledBackground = System.Drawing.Color.FromArgb(228, 238, 240);
        TextBoxDisabledForeground = System.Drawing.Color.FromArgb(92, 102, 117);
        TextBoxReadOnlyBackground = System.Drawing.Color.FromArgb(228, 238, 240);
        TextBoxReadOnlyForeground = System.Drawing.Color.FromArgb(92, 102, 117);
        TextBoxContactForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        // Contact entries are (225, 242, 246) chips with a (15, 116, 144) border and dark text.
        // When selected they fill with (18, 136, 159), with a border of the same color and white
        // text.
        TextBoxContactBackground = System.Drawing.Color.FromArgb(225, 242, 246);
        TextBoxContactBorder = System.Drawing.Color.FromArgb(15, 116, 144);
        TextBoxSelectedContactForeground = System.Drawing.Color.FromArgb(255, 255, 255);
        TextBoxSelectedContactBackground = System.Drawing.Color.FromArgb(18, 136, 159);
        TextBoxSelectedContactBorder = System.Drawing.Color.FromArgb(18, 136, 159);
        // Selected text is highlighted with opaque (190, 227, 236). The date pickers below use the
        // same RGB for their hover background, but at alpha 32.
        TextBoxHighlight = System.Drawing.Color.FromArgb(190, 227, 236);
        TextBoxHighlightText = System.Drawing.Color.FromArgb(30, 37, 46);
        // Radio button colors. Each block below fetches an existing state object from radioButtons
        // and casts it, instead of creating one. An explicit cast throws InvalidCastException if
        // the stored object is some other type, and a null state throws NullReferenceException at
        // the first assignment. Each block is its own scope, so the name state can be reused.
        CustomRadioButtonColors radioButtons = new CustomRadioButtonColors();
        RadioButtonColors = radioButtons;
        {
            var state = (CustomRadioButtonStateColors)radioButtons.CheckedColors;
            state.Background = System.Drawing.Color.FromArgb(255, 255, 255);
            state.Border = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            state.BorderShadow = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            // Checked radios are white with transparent outer border and shadow. The (15, 116,
            // 144) inner border is the only colored part.
            state.InnerBorder = System.Drawing.Color.FromArgb(15, 116, 144);
        }
        {
            var state = (CustomRadioButtonStateColors)radioButtons.CheckedHoverColors;
            state.Background = System.Drawing.Color.FromArgb(255, 255, 255);
            state.Border = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            state.BorderShadow = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            // On hover the checked inner border darkens from (15, 116, 144) to (10, 90, 112). The
            // other three values stay the same.
            state.InnerBorder = System.Drawing.Color.FromArgb(10, 90, 112);
        }
        {
            var state = (CustomRadioButtonStateColors)radioButtons.UncheckedColors;
            state.Background = System.Drawing.Color.FromArgb(255, 255, 255);
            state.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            state.BorderShadow = System.Drawing.Color.FromArgb(229, 229, 229);
            // Unchecked radios show a grey (219, 219, 219) border over a (229, 229, 229) shadow,
            // with no inner border.
            state.InnerBorder = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        }
        {
            var state = (CustomRadioButtonStateColors)radioButtons.UncheckedHoverColors;
            state.Background = System.Drawing.Color.FromArgb(255, 255, 255);
            // On hover the unchecked outer border takes (10, 90, 112), the same value a checked
            // radio uses for its hovered inner border.
            state.Border = System.Drawing.Color.FromArgb(10, 90, 112);
            state.BorderShadow = System.Drawing.Color.FromArgb(229, 229, 229);
            state.InnerBorder = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        }
        {
            var state = (CustomRadioButtonStateColors)radioButtons.DisabledCheckedColors;
            // Disabled checked radios fill with (188, 188, 188) and keep a light (237, 237, 237)
            // inner border. Disabled unchecked radios fill with (237, 237, 237) and have no inner
            // border.
            state.Background = System.Drawing.Color.FromArgb(188, 188, 188);
            state.Border = System.Drawing.Color.FromArgb(214, 214, 214);
            state.BorderShadow = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            state.InnerBorder = System.Drawing.Color.FromArgb(237, 237, 237);
        }
        {
            var state = (CustomRadioButtonStateColors)radioButtons.DisabledUncheckedColors;
            state.Background = System.Drawing.Color.FromArgb(237, 237, 237);
            state.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            state.BorderShadow = System.Drawing.Color.FromArgb(237, 237, 237);
            state.InnerBorder = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        }
        // Check box colors. Twenty-four state blocks follow: twelve normal and twelve Override.
        // Each group covers checked, unchecked and indeterminate in rest, pressed, hover and
        // disabled form. Like the radio states, each is fetched from checkBoxes and cast rather
        // than created.
        CustomCheckBoxColors checkBoxes = new CustomCheckBoxColors();
        CheckBoxColors = checkBoxes;
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.CheckedColors;
            // Checked boxes fill (15, 116, 144) with a white mark and no border. The pressed state
            // uses the same three values, so pressing a checked box shows no color change.
            state.Background = System.Drawing.Color.FromArgb(15, 116, 144);
            state.Border = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            state.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.CheckedPressedColors;
            state.Background = System.Drawing.Color.FromArgb(15, 116, 144);
            state.Border = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            state.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.CheckedHoverColors;
            // Only the fill changes on hover, from (15, 116, 144) to the slightly lighter (29,
            // 124, 151).
            state.Background = System.Drawing.Color.FromArgb(29, 124, 151);
            state.Border = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            state.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.CheckedDisabledColors;
            // Every disabled state in both sets uses a (237, 237, 237) fill and a (219, 219, 219)
            // border. The mark is (188, 188, 188) for checked and indeterminate, and transparent
            // for unchecked.
            state.Background = System.Drawing.Color.FromArgb(237, 237, 237);
            state.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            state.Checkmark = System.Drawing.Color.FromArgb(188, 188, 188);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.UncheckedColors;
            // Unchecked boxes are white with a (219, 219, 219) border and a transparent mark.
            // Pressed repeats these values, and hover changes only the border, to (10, 90, 112).
            state.Background = System.Drawing.Color.FromArgb(255, 255, 255);
            state.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            state.Checkmark = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.UncheckedPressedColors;
            state.Background = System.Drawing.Color.FromArgb(255, 255, 255);
            state.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            state.Checkmark = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.UncheckedHoverColors;
            state.Background = System.Drawing.Color.FromArgb(255, 255, 255);
            state.Border = System.Drawing.Color.FromArgb(10, 90, 112);
            state.Checkmark = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.UncheckedDisabledColors;
            state.Background = System.Drawing.Color.FromArgb(237, 237, 237);
            state.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            state.Checkmark = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.IndeterminateColors;
            // Indeterminate states copy the checked ones, except hover. There the fill darkens to
            // (10, 90, 112), whereas checked hover lightens to (29, 124, 151).
            state.Background = System.Drawing.Color.FromArgb(15, 116, 144);
            state.Border = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            state.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.IndeterminatePressedColors;
            state.Background = System.Drawing.Color.FromArgb(15, 116, 144);
            state.Border = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            state.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.IndeterminateHoverColors;
            state.Background = System.Drawing.Color.FromArgb(10, 90, 112);
            state.Border = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            state.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.IndeterminateDisabledColors;
            state.Background = System.Drawing.Color.FromArgb(237, 237, 237);
            state.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            state.Checkmark = System.Drawing.Color.FromArgb(188, 188, 188);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.CheckedOverrideColors;
            // The Override set repeats the normal layout with another hue. Checked and
            // indeterminate fill (156, 6, 220) and darken to (105, 1, 149) on hover. Disabled
            // override states reuse the normal disabled greys exactly.
            state.Background = System.Drawing.Color.FromArgb(156, 6, 220);
            state.Border = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            state.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.CheckedPressedOverrideColors;
            state.Background = System.Drawing.Color.FromArgb(156, 6, 220);
            state.Border = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            state.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.CheckedHoverOverrideColors;
            state.Background = System.Drawing.Color.FromArgb(105, 1, 149);
            state.Border = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            state.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.CheckedDisabledOverrideColors;
            state.Background = System.Drawing.Color.FromArgb(237, 237, 237);
            state.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            state.Checkmark = System.Drawing.Color.FromArgb(188, 188, 188);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.UncheckedOverrideColors;
            // Unlike the normal unchecked state, an unchecked override box is not white. It is
            // filled (239, 199, 255) with a (156, 6, 220) border, and that border darkens to (105,
            // 1, 149) on hover.
            state.Background = System.Drawing.Color.FromArgb(239, 199, 255);
            state.Border = System.Drawing.Color.FromArgb(156, 6, 220);
            state.Checkmark = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.UncheckedPressedOverrideColors;
            state.Background = System.Drawing.Color.FromArgb(239, 199, 255);
            state.Border = System.Drawing.Color.FromArgb(156, 6, 220);
            state.Checkmark = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.UncheckedHoverOverrideColors;
            state.Background = System.Drawing.Color.FromArgb(239, 199, 255);
            state.Border = System.Drawing.Color.FromArgb(105, 1, 149);
            state.Checkmark = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.UncheckedDisabledOverrideColors;
            state.Background = System.Drawing.Color.FromArgb(237, 237, 237);
            state.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            state.Checkmark = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.IndeterminateOverrideColors;
            state.Background = System.Drawing.Color.FromArgb(156, 6, 220);
            state.Border = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            state.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.IndeterminatePressedOverrideColors;
            state.Background = System.Drawing.Color.FromArgb(156, 6, 220);
            state.Border = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            state.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.IndeterminateHoverOverrideColors;
            state.Background = System.Drawing.Color.FromArgb(105, 1, 149);
            state.Border = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            state.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);
        }
        {
            var state = (CustomCheckBoxStateColors)checkBoxes.IndeterminateDisabledOverrideColors;
            state.Background = System.Drawing.Color.FromArgb(237, 237, 237);
            state.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            state.Checkmark = System.Drawing.Color.FromArgb(188, 188, 188);
        }
        CustomToggleColors toggles = new CustomToggleColors();
        ToggleColors = toggles;
        // The toggle colors are not listed separately. ReadFromCheckBoxColors receives the
        // finished checkBoxes object, so it must stay after all twenty-four check box blocks;
        // moving it above them would run it before those values are written.
        toggles.ReadFromCheckBoxColors(checkBoxes);
        // Two layout flags, both on: splitter lines between the main form panes and a line along
        // its top.
        ShowMainFormVerticalSplitterLines = true;
        ShowMainFormHorizontalTopLine = true;
        GroupHeaderBackground = System.Drawing.Color.FromArgb(237, 244, 245);
        GroupHeaderForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        WizardHeaderBackground = System.Drawing.Color.FromArgb(242, 247, 248);
        WizardHeaderForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        // General tree view colors. A focused selection is (205, 235, 242) with a (15, 116, 144)
        // border. An inactive selection is (228, 238, 240) with a transparent border, the same
        // pair the data grids use. First-level nodes have their own foreground (8, 74, 92),
        // separate from other nodes' (30, 37, 46).
        var treeView = new RenriVel.Common.UI.Themes.TreeViewColors.CustomTreeViewColors();
        this.TreeViewColors = treeView;
        treeView.FirstLevelForeground = System.Drawing.Color.FromArgb(8, 74, 92);
        treeView.Foreground = System.Drawing.Color.FromArgb(30, 37, 46);
        treeView.Background = System.Drawing.Color.FromArgb(255, 255, 255);
        treeView.SelectedInactiveItemForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        treeView.SelectedItemForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        treeView.SelectedItemBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        treeView.SelectedItemBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        treeView.SelectedItemBorder = System.Drawing.Color.FromArgb(15, 116, 144);
        treeView.SelectedInactiveItemBackgroundStart = System.Drawing.Color.FromArgb(228, 238, 240);
        treeView.SelectedInactiveItemBackgroundEnd = System.Drawing.Color.FromArgb(228, 238, 240);
        treeView.SelectedInactiveItemBorder = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        treeView.UseRoundedCornersForSelection = true;
        treeView.NodeShowMoreForeground = System.Drawing.Color.FromArgb(12, 107, 133);
        treeView.ItemImageColor = System.Drawing.Color.FromArgb(15, 116, 144);
        treeView.SelectedItemImageColor = System.Drawing.Color.FromArgb(15, 116, 144);
        // Item images are tinted (15, 116, 144) normally and when selected. They turn grey (110,
        // 120, 135) only when the selection is inactive.
        treeView.SelectedInactiveItemImageColor = System.Drawing.Color.FromArgb(110, 120, 135);
        treeView.UnselectableNodeForeground = System.Drawing.Color.FromArgb(109, 109, 109);
        // Main form tree view colors. This is a separate instance whose values match the general
        // tree view except Background, which is (242, 247, 248) instead of white.
        var mainTreeView = new RenriVel.Common.UI.Themes.TreeViewColors.CustomTreeViewColors();
        MainFormTreeViewColors = mainTreeView;
        mainTreeView.FirstLevelForeground = System.Drawing.Color.FromArgb(8, 74, 92);
        mainTreeView.Foreground = System.Drawing.Color.FromArgb(30, 37, 46);
        mainTreeView.Background = System.Drawing.Color.FromArgb(242, 247, 248);
        mainTreeView.SelectedInactiveItemForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        mainTreeView.SelectedItemForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        mainTreeView.SelectedItemBackgroundStart = System.Drawing.Color.FromArgb(205, 235, 242);
        mainTreeView.SelectedItemBackgroundEnd = System.Drawing.Color.FromArgb(205, 235, 242);
        mainTreeView.SelectedItemBorder = System.Drawing.Color.FromArgb(15, 116, 144);
        mainTreeView.SelectedInactiveItemBackgroundStart = System.Drawing.Color.FromArgb(228, 238, 240);
        mainTreeView.SelectedInactiveItemBackgroundEnd = System.Drawing.Color.FromArgb(228, 238, 240);
        mainTreeView.SelectedInactiveItemBorder = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        mainTreeView.UseRoundedCornersForSelection = true;
        mainTreeView.NodeShowMoreForeground = System.Drawing.Color.FromArgb(12, 107, 133);
        mainTreeView.ItemImageColor = System.Drawing.Color.FromArgb(15, 116, 144);
        mainTreeView.SelectedItemImageColor = System.Drawing.Color.FromArgb(15, 116, 144);
        mainTreeView.SelectedInactiveItemImageColor = System.Drawing.Color.FromArgb(110, 120, 135);
        mainTreeView.UnselectableNodeForeground = System.Drawing.Color.FromArgb(109, 109, 109);
        // A selected attachment switches to a (18, 136, 159) background with white text and a (92,
        // 102, 117) border. Unselected attachments use (242, 247, 248) with a (208, 223, 226)
        // border.
        AttachmentCornerRadius = 100;
        AttachmentBackground = System.Drawing.Color.FromArgb(242, 247, 248);
        AttachmentBorder = System.Drawing.Color.FromArgb(208, 223, 226);
        AttachmentSelectedBorder = System.Drawing.Color.FromArgb(92, 102, 117);
        AttachmentSelectedBackground = System.Drawing.Color.FromArgb(18, 136, 159);
        AttachmentsInactiveArrows = System.Drawing.Color.FromArgb(120, 129, 143);
        AttachmentText = System.Drawing.Color.FromArgb(30, 37, 46);
        AttachmentSelectedText = System.Drawing.Color.FromArgb(255, 255, 255);
        // The MessageDetailAttachment values repeat the Attachment values one for one, in separate
        // properties. The two lists must be edited together to stay matched.
        // AttachmentsInactiveArrows has no counterpart here.
        MessageDetailAttachmentCornerRadius = 100;
        MessageDetailAttachmentBorder = System.Drawing.Color.FromArgb(208, 223, 226);
        MessageDetailAttachmentSelectedBorder = System.Drawing.Color.FromArgb(92, 102, 117);
        MessageDetailAttachmentSelectedBackground = System.Drawing.Color.FromArgb(18, 136, 159);
        MessageDetailAttachmentText = System.Drawing.Color.FromArgb(30, 37, 46);
        MessageDetailAttachmentSelectedText = System.Drawing.Color.FromArgb(255, 255, 255);
        MessageDetailAttachmentBackground = System.Drawing.Color.FromArgb(242, 247, 248);
        CategoryCornerRadius = 100;
        // The notification header icon is grey (92, 102, 117) and turns to the (30, 37, 46) text
        // color when the pointer is over it.
        NotificationWindowHeaderIconColor = System.Drawing.Color.FromArgb(92, 102, 117);
        NotificationWindowHeaderIconOverColor = System.Drawing.Color.FromArgb(30, 37, 46);
        NotificationWindowHeaderForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        NotificationWindowForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        NotificationWindowGrayText = System.Drawing.Color.FromArgb(80, 90, 105);
        NotificationWindowBackgroundStart = System.Drawing.Color.FromArgb(255, 255, 255);
        NotificationWindowBackgroundEnd = System.Drawing.Color.FromArgb(255, 255, 255);
        NotificationWindowHeaderStart = System.Drawing.Color.FromArgb(242, 247, 248);
        NotificationWindowHeaderEnd = System.Drawing.Color.FromArgb(242, 247, 248);
        NotificationWindowHeaderBorder = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        NotificationWindowBorder = System.Drawing.Color.FromArgb(225, 235, 237);
        // Background start and end are both white, so interpolating between them yields white
        // whatever the gradient angle. The 0 set here has no visible effect with these colors.
        NotificationWindowBackgroundGradientAngle = 0;
        NotificationWindowUseRoundedCorners = true;
        // Unread counts draw only their text. Backgrounds and outlines are transparent in both
        // states, and the foreground switches from (15, 116, 144) to (213, 48, 62) in the warning
        // case.
        UnreadCountBackground = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        UnreadCountWarningBackground = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        UnreadCountForeground = System.Drawing.Color.FromArgb(15, 116, 144);
        UnreadCountWarningForeground = System.Drawing.Color.FromArgb(213, 48, 62);
        UnreadCountOutline = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        UnreadCountWarningOutline = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        // Account warnings use an amber (199, 126, 12), which lightens to (216, 148, 37) on hover.
        AccountWarning = System.Drawing.Color.FromArgb(199, 126, 12);
        AccountWarningHover = System.Drawing.Color.FromArgb(216, 148, 37);
        // (213, 48, 62) marks recent items here. It is also the calendar current-time line, the
        // dragged-task pointer and the chat new-message separator.
        RecentCountForeground = System.Drawing.Color.FromArgb(213, 48, 62);
        RecentCountBackground = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        RecentCountOutline = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        RecentDotBackground = System.Drawing.Color.FromArgb(213, 48, 62);
        RecentDotOutline = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        RecentDotCornerRadius = 100;
        // Recent and unread badges on category tabs share background (216, 229, 232), transparent
        // outlines, corner radius, vertical offset and font percentage. Only their foregrounds
        // differ: (213, 48, 62) for recent and (30, 37, 46) for unread.
        CategoryTabRecentCountBadgeForeground = System.Drawing.Color.FromArgb(213, 48, 62);
        CategoryTabUnreadCountBadgeForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        CategoryTabRecentCountBadgeBackground = System.Drawing.Color.FromArgb(216, 229, 232);
        CategoryTabUnreadCountBadgeBackground = System.Drawing.Color.FromArgb(216, 229, 232);
        CategoryTabRecentCountBadgeOutline = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        CategoryTabUnreadCountBadgeOutline = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        CategoryTabRecentCountBadgeCornerRadius = 4;
        CategoryTabUnreadCountBadgeCornerRadius = 4;
        CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
        CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
        CategoryTabCountBadgeFontSizePercentage = 80;
        // The tab dots follow the same split: recent (213, 48, 62), unread (15, 116, 144). Both
        // use transparent outlines, equal radii and offsets, and a diameter of 5.
        CategoryTabRecentDotBackground = System.Drawing.Color.FromArgb(213, 48, 62);
        CategoryTabUnreadDotBackground = System.Drawing.Color.FromArgb(15, 116, 144);
        CategoryTabRecentDotOutline = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        CategoryTabUnreadDotOutline = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        CategoryTabRecentDotCornerRadius = 100;
        CategoryTabUnreadDotCornerRadius = 100;
        CategoryTabDotDiameter = 5;
        CategoryTabRecentDotVerticalOffsetPercentage = 50;
        CategoryTabUnreadDotVerticalOffsetPercentage = 50;
        // Widget header, background and border share one value (218, 232, 234), so no color edge
        // separates them. The dark header font is (51, 60, 73).
        WidgetHeaderStart = System.Drawing.Color.FromArgb(218, 232, 234);
        WidgetHeaderEnd = System.Drawing.Color.FromArgb(218, 232, 234);
        WidgetHeaderFontColorDark = System.Drawing.Color.FromArgb(51, 60, 73);
        WidgetHeaderFontColorLight = System.Drawing.Color.FromArgb(218, 232, 234);
        WidgetBackgroundStart = System.Drawing.Color.FromArgb(218, 232, 234);
        WidgetBackgroundEnd = System.Drawing.Color.FromArgb(218, 232, 234);
        WidgetBorder = System.Drawing.Color.FromArgb(218, 232, 234);
        // Main calendar colors. The sidebar calendar that follows repeats every value in a
        // separate CustomCalendarColors instance. A change to one does not reach the other.
        var calendar = new RenriVel.Common.UI.Themes.CalendarColors.CustomCalendarColors();
        this.CalendarColors = calendar;
        calendar.AllDayBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        calendar.HeaderBackgroundStart = System.Drawing.Color.FromArgb(242, 247, 248);
        calendar.HeaderBackgroundEnd = System.Drawing.Color.FromArgb(242, 247, 248);
        calendar.TodayHeaderBackgroundStart = System.Drawing.Color.FromArgb(228, 238, 240);
        calendar.TodayHeaderBackgroundEnd = System.Drawing.Color.FromArgb(228, 238, 240);
        calendar.HoursBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        calendar.MainNavigationBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        calendar.MainNavigationForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        calendar.HeaderFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        calendar.TodayHeaderFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        calendar.MonthViewHeaderWeekNumbersColor = System.Drawing.Color.FromArgb(141, 150, 163);
        calendar.SubheaderBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        calendar.Background = System.Drawing.Color.FromArgb(255, 255, 255);
        calendar.WorkingHoursBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        // Non-working hours are shaded (242, 247, 248) against white working hours. These are the
        // only two hour backgrounds set.
        calendar.NonWorkingHoursBackground = System.Drawing.Color.FromArgb(242, 247, 248);
        calendar.AllDayFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        calendar.HoursFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        calendar.SelectedDayBackground = System.Drawing.Color.FromArgb(205, 235, 242);
        // Three of the four grid line properties (strong, very light and dark) share (225, 235,
        // 237). Only GridLightLine differs, at (237, 244, 245), which has higher channel values
        // than the line named very light.
        calendar.GridStrongLine = System.Drawing.Color.FromArgb(225, 235, 237);
        calendar.GridLightLine = System.Drawing.Color.FromArgb(237, 244, 245);
        calendar.GridVeryLightLine = System.Drawing.Color.FromArgb(225, 235, 237);
        calendar.GridDarkLine = System.Drawing.Color.FromArgb(225, 235, 237);
        calendar.MonthViewTodayBorder = System.Drawing.Color.FromArgb(15, 116, 144);
        calendar.MonthViewDayHeaderFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        calendar.MonthViewDayHeaderEvenFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        // The month view day header is transparent in both gradient stops, so the calendar
        // background shows instead.
        calendar.MonthViewDayHeaderStart = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        calendar.MonthViewDayHeaderEnd = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        calendar.EvenMonthBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        calendar.HeaderBorder = System.Drawing.Color.FromArgb(195, 209, 213);
        calendar.CurrentTimeLine = System.Drawing.Color.FromArgb(213, 48, 62);
        calendar.SelectedEventBorder = System.Drawing.Color.FromArgb(30, 37, 46);
        calendar.InvitationBorder = System.Drawing.Color.FromArgb(218, 232, 234);
        // Event and invitation borders are both drawn. Invitations use (218, 232, 234) and a
        // selected event (30, 37, 46).
        calendar.RenderEventInvitationsBorders = true;
        calendar.RenderEventBorders = true;
        // Today's header marker is a (15, 116, 144) circle with white text. Today and more-events
        // links use the standard link color.
        calendar.HeaderTodayCircleFontColor = System.Drawing.Color.FromArgb(255, 255, 255);
        calendar.HeaderTodayCircleColor = System.Drawing.Color.FromArgb(15, 116, 144);
        calendar.TodayLinkColor = System.Drawing.Color.FromArgb(12, 107, 133);
        calendar.MoreEventsLinkColor = System.Drawing.Color.FromArgb(12, 107, 133);
        // Both flags are off: unselected events are not drawn with transparency, and events are
        // not drawn with linear gradients.
        calendar.UseTransparencyForUnselectedEvents = false;
        calendar.UseLinearGradientsForEvents = false;
        calendar.AllAttendeesFreebusyBackground = System.Drawing.Color.FromArgb(232, 241, 243);
        calendar.AllAttendeesFreebusyFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        // Sidebar calendar colors, identical in every value to the main calendar above.
        var calendarSidebar = new RenriVel.Common.UI.Themes.CalendarColors.CustomCalendarColors();
        SidebarCalendarColors = calendarSidebar;
        calendarSidebar.AllDayBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        calendarSidebar.HeaderBackgroundStart = System.Drawing.Color.FromArgb(242, 247, 248);
        calendarSidebar.HeaderBackgroundEnd = System.Drawing.Color.FromArgb(242, 247, 248);
        calendarSidebar.TodayHeaderBackgroundStart = System.Drawing.Color.FromArgb(228, 238, 240);
        calendarSidebar.TodayHeaderBackgroundEnd = System.Drawing.Color.FromArgb(228, 238, 240);
        calendarSidebar.HoursBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        calendarSidebar.MainNavigationBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        calendarSidebar.MainNavigationForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        calendarSidebar.HeaderFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        calendarSidebar.TodayHeaderFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        calendarSidebar.MonthViewHeaderWeekNumbersColor = System.Drawing.Color.FromArgb(141, 150, 163);
        calendarSidebar.SubheaderBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        calendarSidebar.Background = System.Drawing.Color.FromArgb(255, 255, 255);
        calendarSidebar.WorkingHoursBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        calendarSidebar.NonWorkingHoursBackground = System.Drawing.Color.FromArgb(242, 247, 248);
        calendarSidebar.AllDayFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        calendarSidebar.HoursFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        calendarSidebar.SelectedDayBackground = System.Drawing.Color.FromArgb(205, 235, 242);
        calendarSidebar.GridStrongLine = System.Drawing.Color.FromArgb(225, 235, 237);
        calendarSidebar.GridLightLine = System.Drawing.Color.FromArgb(237, 244, 245);
        calendarSidebar.GridVeryLightLine = System.Drawing.Color.FromArgb(225, 235, 237);
        calendarSidebar.GridDarkLine = System.Drawing.Color.FromArgb(225, 235, 237);
        calendarSidebar.MonthViewTodayBorder = System.Drawing.Color.FromArgb(15, 116, 144);
        calendarSidebar.MonthViewDayHeaderFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        calendarSidebar.MonthViewDayHeaderEvenFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        calendarSidebar.MonthViewDayHeaderStart = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        calendarSidebar.MonthViewDayHeaderEnd = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        calendarSidebar.EvenMonthBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        calendarSidebar.HeaderBorder = System.Drawing.Color.FromArgb(195, 209, 213);
        calendarSidebar.CurrentTimeLine = System.Drawing.Color.FromArgb(213, 48, 62);
        calendarSidebar.SelectedEventBorder = System.Drawing.Color.FromArgb(30, 37, 46);
        calendarSidebar.InvitationBorder = System.Drawing.Color.FromArgb(218, 232, 234);
        calendarSidebar.RenderEventInvitationsBorders = true;
        calendarSidebar.RenderEventBorders = true;
        calendarSidebar.HeaderTodayCircleFontColor = System.Drawing.Color.FromArgb(255, 255, 255);
        calendarSidebar.HeaderTodayCircleColor = System.Drawing.Color.FromArgb(15, 116, 144);
        calendarSidebar.TodayLinkColor = System.Drawing.Color.FromArgb(12, 107, 133);
        calendarSidebar.MoreEventsLinkColor = System.Drawing.Color.FromArgb(12, 107, 133);
        calendarSidebar.UseTransparencyForUnselectedEvents = false;
        calendarSidebar.UseLinearGradientsForEvents = false;
        calendarSidebar.AllAttendeesFreebusyBackground = System.Drawing.Color.FromArgb(232, 241, 243);
        calendarSidebar.AllAttendeesFreebusyFontColor = System.Drawing.Color.FromArgb(30, 37, 46);
        // Date-time picker calendar: white background with (30, 37, 46) text. Selection background
        // and border share (225, 235, 237). Today is shown in (15, 116, 144) with white text.
        var calendarSelector = new RenriVel.Common.UI.Themes.MonthCalendarColors.CustomMonthCalendarColors();
        DateTimePickerCalendarColors = calendarSelector;
        calendarSelector.Arrow = System.Drawing.Color.FromArgb(70, 80, 95);
        calendarSelector.Background = System.Drawing.Color.FromArgb(255, 255, 255);
        calendarSelector.Foreground = System.Drawing.Color.FromArgb(30, 37, 46);
        calendarSelector.HeaderForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        calendarSelector.HigherViewHeaderForeground = System.Drawing.Color.FromArgb(12, 107, 133);
        // Alpha is 32 of 255, about 12.5 percent. Composited over the white background, red
        // becomes 255 + (190 − 255) × 32/255 ≈ 247, and green and blue come out near 251 and 253,
        // so the hover tint is roughly (247, 251, 253).
        calendarSelector.HoverBackground = System.Drawing.Color.FromArgb(32, 190, 227, 236);
        calendarSelector.InactiveForeground = System.Drawing.Color.FromArgb(70, 80, 95);
        calendarSelector.SelectionBackground = System.Drawing.Color.FromArgb(225, 235, 237);
        calendarSelector.SelectionBorder = System.Drawing.Color.FromArgb(225, 235, 237);
        calendarSelector.SelectionForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        calendarSelector.TodayBackground = System.Drawing.Color.FromArgb(15, 116, 144);
        calendarSelector.TodayForeground = System.Drawing.Color.FromArgb(255, 255, 255);
        calendarSelector.TodayLinkForeground = System.Drawing.Color.FromArgb(12, 107, 133);
        // Sidebar date selector colors. These differ from the picker above only in Background
        // (242, 247, 248) and HeaderForeground (70, 80, 95).
        var calendarDateSelector = new RenriVel.Common.UI.Themes.MonthCalendarColors.CustomMonthCalendarColors();
        SidebarDateSelectorColors = calendarDateSelector;
        calendarDateSelector.Arrow = System.Drawing.Color.FromArgb(70, 80, 95);
        calendarDateSelector.Background = System.Drawing.Color.FromArgb(242, 247, 248);
        calendarDateSelector.Foreground = System.Drawing.Color.FromArgb(30, 37, 46);
        calendarDateSelector.HeaderForeground = System.Drawing.Color.FromArgb(70, 80, 95);
        calendarDateSelector.HigherViewHeaderForeground = System.Drawing.Color.FromArgb(12, 107, 133);
        // Over this (242, 247, 248) background the same 32-alpha tint composites to about (236,
        // 245, 247). For example, red is 242 + (190 − 242) × 32/255 ≈ 235.5, so hover shows
        // slightly more than on the white picker.
        calendarDateSelector.HoverBackground = System.Drawing.Color.FromArgb(32, 190, 227, 236);
        calendarDateSelector.InactiveForeground = System.Drawing.Color.FromArgb(70, 80, 95);
        calendarDateSelector.SelectionBackground = System.Drawing.Color.FromArgb(225, 235, 237);
        calendarDateSelector.SelectionBorder = System.Drawing.Color.FromArgb(225, 235, 237);
        calendarDateSelector.SelectionForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        calendarDateSelector.TodayBackground = System.Drawing.Color.FromArgb(15, 116, 144);
        calendarDateSelector.TodayForeground = System.Drawing.Color.FromArgb(255, 255, 255);
        calendarDateSelector.TodayLinkForeground = System.Drawing.Color.FromArgb(12, 107, 133);
        // Theme-level date selector values. Selection border and both gradient stops share (225,
        // 235, 237), the same as the picker's selection color, so the selection is a flat block.
        CalendarTasksHeaderBackground = System.Drawing.Color.FromArgb(242, 247, 248);
        CalendarTasksDraggedTaskPointer = System.Drawing.Color.FromArgb(213, 48, 62);
        DateSelectorForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        DateSelectorVerticalDelimiterLineBetweenWeekNumbers = System.Drawing.Color.FromArgb(208, 223, 226);
        DateSelectorWeekNumbers = System.Drawing.Color.FromArgb(92, 102, 117);
        DateSelectorInactiveForeground = System.Drawing.Color.FromArgb(70, 80, 95);
        DateSelectorSelectionBorder = System.Drawing.Color.FromArgb(225, 235, 237);
        DateSelectorSelectionBackgroundStart = System.Drawing.Color.FromArgb(225, 235, 237);
        DateSelectorSelectionBackgroundEnd = System.Drawing.Color.FromArgb(225, 235, 237);
        UseRoundedCornersForDateSelector = true;
        // Business card colors. The attachment card colors that follow repeat these values
        // exactly, in a separate instance. Cards are white with a (208, 223, 226) border, which
        // changes to (18, 136, 159) when selected.
        var businessCards = new RenriVel.Common.UI.Themes.ItemCardsColors.CustomItemCardsColors();
        BusinessCardsColors = businessCards;
        businessCards.CardsForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        businessCards.CardsBorder = System.Drawing.Color.FromArgb(208, 223, 226);
        businessCards.CardsSelectedBorder = System.Drawing.Color.FromArgb(18, 136, 159);
        businessCards.CardsSelectedBackground = System.Drawing.Color.FromArgb(205, 235, 242);
        businessCards.CardsSelectedInactiveBackground = System.Drawing.Color.FromArgb(228, 238, 240);
        businessCards.Background = System.Drawing.Color.FromArgb(255, 255, 255);
        businessCards.CardsBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        businessCards.CardsHorizontalLine = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        var attachmentCards = new RenriVel.Common.UI.Themes.ItemCardsColors.CustomItemCardsColors();
        AttachmentCardsColors = attachmentCards;
        attachmentCards.CardsForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        attachmentCards.CardsBorder = System.Drawing.Color.FromArgb(208, 223, 226);
        attachmentCards.CardsSelectedBorder = System.Drawing.Color.FromArgb(18, 136, 159);
        attachmentCards.CardsSelectedBackground = System.Drawing.Color.FromArgb(205, 235, 242);
        attachmentCards.CardsSelectedInactiveBackground = System.Drawing.Color.FromArgb(228, 238, 240);
        attachmentCards.Background = System.Drawing.Color.FromArgb(255, 255, 255);
        attachmentCards.CardsBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        attachmentCards.CardsHorizontalLine = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        // The general card set differs from the business and attachment cards only by a
        // transparent card border.
        var cards = new RenriVel.Common.UI.Themes.ItemCardsColors.CustomItemCardsColors();
        CardsColors = cards;
        cards.CardsForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        cards.CardsBorder = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        cards.CardsSelectedBorder = System.Drawing.Color.FromArgb(18, 136, 159);
        cards.CardsSelectedBackground = System.Drawing.Color.FromArgb(205, 235, 242);
        cards.CardsSelectedInactiveBackground = System.Drawing.Color.FromArgb(228, 238, 240);
        cards.Background = System.Drawing.Color.FromArgb(255, 255, 255);
        cards.CardsBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        cards.CardsHorizontalLine = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        // Wizard cards also have no visible border. Their CardsBackground is transparent and the
        // area behind them is (228, 238, 240), so the cards take on that background.
        var wizardCards = new RenriVel.Common.UI.Themes.ItemCardsColors.CustomItemCardsColors();
        WizardCardsColors = wizardCards;
        wizardCards.CardsForeground = System.Drawing.Color.FromArgb(30, 37, 46);
        wizardCards.CardsBorder = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        wizardCards.CardsSelectedBorder = System.Drawing.Color.FromArgb(18, 136, 159);
        wizardCards.CardsSelectedBackground = System.Drawing.Color.FromArgb(205, 235, 242);
        wizardCards.CardsSelectedInactiveBackground = System.Drawing.Color.FromArgb(228, 238, 240);
        wizardCards.Background = System.Drawing.Color.FromArgb(228, 238, 240);
        wizardCards.CardsBackground = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        wizardCards.CardsHorizontalLine = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        // Contact selector items are (218, 232, 234) with grey (110, 120, 135) text. The selector
        // itself is transparent.
        ContactsSelectorItemBackground = System.Drawing.Color.FromArgb(218, 232, 234);
        ContactsSelectorItemForeground = System.Drawing.Color.FromArgb(110, 120, 135);
        ContactsSelectorForeground = System.Drawing.Color.FromArgb(110, 120, 135);
        ContactsSelectorBackground = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        // The indeterminate and determinate progress bars both fill with (15, 116, 144). Their
        // tracks differ slightly: (218, 232, 234) for indeterminate and (228, 238, 240) for
        // determinate. The spinning wheel uses the same fill.
        ProgressBarInfiniteProgress = System.Drawing.Color.FromArgb(15, 116, 144);
        ProgressBarInfiniteProgressBackground = System.Drawing.Color.FromArgb(218, 232, 234);
        ProgressBarProgress = System.Drawing.Color.FromArgb(15, 116, 144);
        ProgressBarBackground = System.Drawing.Color.FromArgb(228, 238, 240);
        SpinningWheelForeground = System.Drawing.Color.FromArgb(15, 116, 144);
        // The thumb colors are set alongside UseSystemScrollbar = false. Hover darkens the thumb
        // from (195, 209, 213) to (154, 163, 175).
        UseSystemScrollbar = false;
        ScrollbarThumb = System.Drawing.Color.FromArgb(195, 209, 213);
        ScrollbarThumbHover = System.Drawing.Color.FromArgb(154, 163, 175);
        // The slider thumb is dark (30, 37, 46). The filled part of the bar is (15, 116, 144) over
        // a (154, 163, 175) track.
        SliderThumb = System.Drawing.Color.FromArgb(30, 37, 46);
        SliderBarBackground = System.Drawing.Color.FromArgb(154, 163, 175);
        SliderBar = System.Drawing.Color.FromArgb(15, 116, 144);
        TabPageForeColor = System.Drawing.Color.FromArgb(30, 37, 46);
        TabPageBackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        // Tab colors. Active and hover tabs share the (15, 116, 144) foreground, and the inactive
        // foreground is (30, 37, 46). Every back and border color here is transparent, so the
        // underline is the only drawn shape.
        var tabColors = new RenriVel.Common.UI.Themes.TabColors.CustomTabColors();
        this.TabColors = tabColors;
        tabColors.TabForeColor = System.Drawing.Color.FromArgb(15, 116, 144);
        tabColors.TabBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        tabColors.TabInactiveForeColor = System.Drawing.Color.FromArgb(30, 37, 46);
        tabColors.TabInactiveBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        tabColors.TabHoverForeColor = System.Drawing.Color.FromArgb(15, 116, 144);
        tabColors.TabHoverBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        tabColors.TabUnderlineColor = System.Drawing.Color.FromArgb(15, 116, 144);
        tabColors.TabBorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        tabColors.TabSpace = 6;
        // Sidebar tab colors, identical to the main tab colors but held in their own instance.
        var sidebarTabColors = new RenriVel.Common.UI.Themes.TabColors.CustomTabColors();
        SidebarTabColors = sidebarTabColors;
        sidebarTabColors.TabForeColor = System.Drawing.Color.FromArgb(15, 116, 144);
        sidebarTabColors.TabBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        sidebarTabColors.TabInactiveForeColor = System.Drawing.Color.FromArgb(30, 37, 46);
        sidebarTabColors.TabInactiveBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        sidebarTabColors.TabHoverForeColor = System.Drawing.Color.FromArgb(15, 116, 144);
        sidebarTabColors.TabHoverBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        sidebarTabColors.TabUnderlineColor = System.Drawing.Color.FromArgb(15, 116, 144);
        sidebarTabColors.TabBorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        sidebarTabColors.TabSpace = 6;
        // Header, border and background share (228, 238, 240) whether a wizard box is collapsed or
        // expanded, so the two states do not differ in color. Only the header icon (110, 120, 135)
        // stands out.
        AccountWizardBoxHeaderCollapsed = System.Drawing.Color.FromArgb(228, 238, 240);
        AccountWizardBoxHeaderExpanded = System.Drawing.Color.FromArgb(228, 238, 240);
        AccountWizardBoxBorderCollapsed = System.Drawing.Color.FromArgb(228, 238, 240);
        AccountWizardBoxBorderExpanded = System.Drawing.Color.FromArgb(228, 238, 240);
        AccountWizardBoxBackground = System.Drawing.Color.FromArgb(228, 238, 240);
        AccountWizardBoxHeaderIconColor = System.Drawing.Color.FromArgb(110, 120, 135);
        AccountWizardBoxSpacing = 8;
        // Popups use (216, 229, 232) with dark text. RoundedCornersRadius is a plain integer, set
        // to 8.
        PopupBackground = System.Drawing.Color.FromArgb(216, 229, 232);
        PopupText = System.Drawing.Color.FromArgb(30, 37, 46);
        RoundedCornersRadius = 8;
        // Tool strip colors. The three button sets below are not created here. They are fetched
        // from the new CustomToolStripColors and cast to their concrete types, and a cast to the
        // wrong type throws InvalidCastException. Only SeparatorColor is set on toolStrip
        // directly.
        var toolStrip = new RenriVel.Common.UI.Themes.ToolStripColors.CustomToolStripColors();
        this.ToolStripColors = toolStrip;
        {
            var buttons = (RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors)toolStrip.ButtonColors;
            // Default toolbar buttons are (225, 242, 246) at rest with a (185, 220, 229) border
            // and dark text. Hover, checked and pressed use the dark fills (37, 112, 133), (13,
            // 96, 119) and (10, 90, 112), each with white text.
            buttons.ButtonDropDownSplitLineColor = System.Drawing.Color.FromArgb(185, 220, 229);
            buttons.ButtonDropDownSplitLineHoverColor = System.Drawing.Color.FromArgb(255, 255, 255);
            buttons.ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            buttons.ButtonDropDownSplitLinePressedColor = System.Drawing.Color.FromArgb(18, 136, 159);
            buttons.ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            buttons.ButtonInvertDropDownArrow = false;
            // Inversion of arrows and images is on for checked, pressed and hover, exactly the
            // three states with dark fills and white text. It is off at rest and when disabled.
            buttons.ButtonCheckedInvertDropDownArrow = true;
            buttons.ButtonPressedInvertDropDownArrow = true;
            buttons.ButtonHoverInvertDropDownArrow = true;
            buttons.ButtonDisabledInvertDropDownArrow = false;
            buttons.ButtonBackColor = System.Drawing.Color.FromArgb(225, 242, 246);
            buttons.ButtonTextColor = System.Drawing.Color.FromArgb(30, 37, 46);
            buttons.ButtonBorderColor = System.Drawing.Color.FromArgb(185, 220, 229);
            buttons.ButtonHoverBackColor = System.Drawing.Color.FromArgb(37, 112, 133);
            buttons.ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
            buttons.ButtonBorderHoverColor = System.Drawing.Color.FromArgb(10, 90, 112);
            buttons.ButtonCheckedBackColor = System.Drawing.Color.FromArgb(13, 96, 119);
            buttons.ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
            buttons.ButtonBorderCheckedColor = System.Drawing.Color.FromArgb(10, 90, 112);
            buttons.ButtonPressedBackColor = System.Drawing.Color.FromArgb(10, 90, 112);
            buttons.ButtonPressedTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
            buttons.ButtonBorderPressedColor = System.Drawing.Color.FromArgb(18, 136, 159);
            buttons.ButtonDisabledBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            buttons.ButtonDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175);
            buttons.ButtonBorderDisabledColor = System.Drawing.Color.FromArgb(154, 163, 175);
            buttons.ButtonInvertImage = false;
            buttons.ButtonCheckedInvertImage = true;
            buttons.ButtonPressedInvertImage = true;
            buttons.ButtonHoverInvertImage = true;
            buttons.ButtonDisabledInvertImage = false;
        }
        {
            // Highlighted toolbar buttons are already dark at rest, (15, 116, 144) with white
            // text, so their rest-state inversion flags are also on. Disabled highlighted buttons
            // fall back to the lighter (143, 198, 212).
            var highlightedButtons = (RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors)toolStrip.HighlightedButtonColors;
            highlightedButtons.ButtonDropDownSplitLineColor = System.Drawing.Color.FromArgb(10, 90, 112);
            highlightedButtons.ButtonDropDownSplitLineHoverColor = System.Drawing.Color.FromArgb(255, 255, 255);
            highlightedButtons.ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            highlightedButtons.ButtonDropDownSplitLinePressedColor = System.Drawing.Color.FromArgb(10, 90, 112);
            highlightedButtons.ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            highlightedButtons.ButtonInvertDropDownArrow = true;
            highlightedButtons.ButtonCheckedInvertDropDownArrow = true;
            highlightedButtons.ButtonPressedInvertDropDownArrow = true;
            highlightedButtons.ButtonHoverInvertDropDownArrow = true;
            highlightedButtons.ButtonDisabledInvertDropDownArrow = false;
            highlightedButtons.ButtonBackColor = System.Drawing.Color.FromArgb(15, 116, 144);
            highlightedButtons.ButtonTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
            highlightedButtons.ButtonBorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            highlightedButtons.ButtonHoverBackColor = System.Drawing.Color.FromArgb(37, 112, 133);
            highlightedButtons.ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
            highlightedButtons.ButtonBorderHoverColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            highlightedButtons.ButtonCheckedBackColor = System.Drawing.Color.FromArgb(13, 96, 119);
            highlightedButtons.ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
            highlightedButtons.ButtonBorderCheckedColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            highlightedButtons.ButtonPressedBackColor = System.Drawing.Color.FromArgb(10, 90, 112);
            highlightedButtons.ButtonPressedTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
            highlightedButtons.ButtonBorderPressedColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            highlightedButtons.ButtonDisabledBackColor = System.Drawing.Color.FromArgb(143, 198, 212);
            highlightedButtons.ButtonDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175);
            highlightedButtons.ButtonBorderDisabledColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            highlightedButtons.ButtonInvertImage = true;
            highlightedButtons.ButtonCheckedInvertImage = true;
            highlightedButtons.ButtonPressedInvertImage = true;
            highlightedButtons.ButtonHoverInvertImage = true;
            highlightedButtons.ButtonDisabledInvertImage = false;
        }
        {
            // Underlined toolbar buttons have every background, border and split-line color
            // transparent, and every inversion flag off. State shows only through the (18, 136,
            // 159) underline on hover, checked and pressed. Text stays (30, 37, 46) except when
            // disabled.
            var underlinedButtons = (RenriVel.Common.UI.Themes.ToolStripColors.CustomUnderlinedButtonColors)toolStrip.UnderlinedButtonColors;
            underlinedButtons.ButtonUnderline = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            underlinedButtons.ButtonHoverUnderline = System.Drawing.Color.FromArgb(18, 136, 159);
            underlinedButtons.ButtonCheckedUnderline = System.Drawing.Color.FromArgb(18, 136, 159);
            underlinedButtons.ButtonPressedUnderline = System.Drawing.Color.FromArgb(18, 136, 159);
            underlinedButtons.ButtonDropDownSplitLineColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            underlinedButtons.ButtonDropDownSplitLineHoverColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            underlinedButtons.ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            underlinedButtons.ButtonDropDownSplitLinePressedColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            underlinedButtons.ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            underlinedButtons.ButtonInvertDropDownArrow = false;
            underlinedButtons.ButtonCheckedInvertDropDownArrow = false;
            underlinedButtons.ButtonPressedInvertDropDownArrow = false;
            underlinedButtons.ButtonHoverInvertDropDownArrow = false;
            underlinedButtons.ButtonDisabledInvertDropDownArrow = false;
            underlinedButtons.ButtonBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            underlinedButtons.ButtonTextColor = System.Drawing.Color.FromArgb(30, 37, 46);
            underlinedButtons.ButtonBorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            underlinedButtons.ButtonHoverBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            underlinedButtons.ButtonHoverTextColor = System.Drawing.Color.FromArgb(30, 37, 46);
            underlinedButtons.ButtonBorderHoverColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            underlinedButtons.ButtonCheckedBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            underlinedButtons.ButtonCheckedTextColor = System.Drawing.Color.FromArgb(30, 37, 46);
            underlinedButtons.ButtonBorderCheckedColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            underlinedButtons.ButtonPressedBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            underlinedButtons.ButtonPressedTextColor = System.Drawing.Color.FromArgb(30, 37, 46);
            underlinedButtons.ButtonBorderPressedColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            underlinedButtons.ButtonDisabledBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            underlinedButtons.ButtonDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175);
            underlinedButtons.ButtonBorderDisabledColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            underlinedButtons.ButtonInvertImage = false;
            underlinedButtons.ButtonCheckedInvertImage = false;
            underlinedButtons.ButtonPressedInvertImage = false;
            underlinedButtons.ButtonHoverInvertImage = false;
            underlinedButtons.ButtonDisabledInvertImage = false;
        }
        // The separator uses the DarkLine value (208, 223, 226).
        toolStrip.SeparatorColor = System.Drawing.Color.FromArgb(208, 223, 226);
        // Sidebar selector buttons are a fresh CustomUnderlinedButtonColors, not the one fetched
        // from the tool strip. They share its underlines and transparent split lines, but hover
        // and checked fill (37, 112, 133) and (13, 96, 119) with white text and turn inversion on.
        // Pressed is the light (218, 232, 234) with (18, 136, 159) text.
        var sidebarSelector = new RenriVel.Common.UI.Themes.ToolStripColors.CustomUnderlinedButtonColors();
        SidebarSelectorButtonColors = sidebarSelector;
        sidebarSelector.ButtonUnderline = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        sidebarSelector.ButtonHoverUnderline = System.Drawing.Color.FromArgb(18, 136, 159);
        sidebarSelector.ButtonCheckedUnderline = System.Drawing.Color.FromArgb(18, 136, 159);
        sidebarSelector.ButtonPressedUnderline = System.Drawing.Color.FromArgb(18, 136, 159);
        sidebarSelector.ButtonDropDownSplitLineColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        sidebarSelector.ButtonDropDownSplitLineHoverColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        sidebarSelector.ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        sidebarSelector.ButtonDropDownSplitLinePressedColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        sidebarSelector.ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        sidebarSelector.ButtonInvertDropDownArrow = false;
        sidebarSelector.ButtonCheckedInvertDropDownArrow = true;
        sidebarSelector.ButtonPressedInvertDropDownArrow = false;
        sidebarSelector.ButtonHoverInvertDropDownArrow = true;
        sidebarSelector.ButtonDisabledInvertDropDownArrow = false;
        sidebarSelector.ButtonBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        sidebarSelector.ButtonTextColor = System.Drawing.Color.FromArgb(30, 37, 46);
        sidebarSelector.ButtonBorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        sidebarSelector.ButtonHoverBackColor = System.Drawing.Color.FromArgb(37, 112, 133);
        sidebarSelector.ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
        sidebarSelector.ButtonBorderHoverColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        sidebarSelector.ButtonCheckedBackColor = System.Drawing.Color.FromArgb(13, 96, 119);
        sidebarSelector.ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
        sidebarSelector.ButtonBorderCheckedColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        sidebarSelector.ButtonPressedBackColor = System.Drawing.Color.FromArgb(218, 232, 234);
        sidebarSelector.ButtonPressedTextColor = System.Drawing.Color.FromArgb(18, 136, 159);
        sidebarSelector.ButtonBorderPressedColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        sidebarSelector.ButtonDisabledBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        sidebarSelector.ButtonDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175);
        sidebarSelector.ButtonBorderDisabledColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        sidebarSelector.ButtonInvertImage = false;
        sidebarSelector.ButtonCheckedInvertImage = true;
        sidebarSelector.ButtonPressedInvertImage = false;
        sidebarSelector.ButtonHoverInvertImage = true;
        sidebarSelector.ButtonDisabledInvertImage = false;
        // General button colors: (216, 229, 232) at rest with a (195, 209, 213) border. Hover and
        // checked use the same dark fills as the caption buttons, and split lines and inversion
        // flags match the caption set.
        var buttonColors = new RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors();
        ButtonColors = buttonColors;
        buttonColors.ButtonDropDownSplitLineColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        buttonColors.ButtonDropDownSplitLineHoverColor = System.Drawing.Color.FromArgb(255, 255, 255);
        buttonColors.ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.FromArgb(255, 255, 255);
        buttonColors.ButtonDropDownSplitLinePressedColor = System.Drawing.Color.FromArgb(187, 202, 206);
        buttonColors.ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        buttonColors.ButtonInvertDropDownArrow = false;
        buttonColors.ButtonCheckedInvertDropDownArrow = true;
        buttonColors.ButtonPressedInvertDropDownArrow = false;
        buttonColors.ButtonHoverInvertDropDownArrow = true;
        buttonColors.ButtonDisabledInvertDropDownArrow = false;
        buttonColors.ButtonBackColor = System.Drawing.Color.FromArgb(216, 229, 232);
        buttonColors.ButtonTextColor = System.Drawing.Color.FromArgb(30, 37, 46);
        buttonColors.ButtonBorderColor = System.Drawing.Color.FromArgb(195, 209, 213);
        buttonColors.ButtonHoverBackColor = System.Drawing.Color.FromArgb(37, 112, 133);
        buttonColors.ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
        buttonColors.ButtonBorderHoverColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        buttonColors.ButtonCheckedBackColor = System.Drawing.Color.FromArgb(13, 96, 119);
        buttonColors.ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
        buttonColors.ButtonBorderCheckedColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        // Pressed differs from rest by only 3, 4 and 4 per channel: (216, 229, 232) becomes (213,
        // 225, 228). Pressing gives a slight darkening, while hover gives a strong change.
        buttonColors.ButtonPressedBackColor = System.Drawing.Color.FromArgb(213, 225, 228);
        buttonColors.ButtonPressedTextColor = System.Drawing.Color.FromArgb(30, 37, 46);
        buttonColors.ButtonBorderPressedColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        buttonColors.ButtonDisabledBackColor = System.Drawing.Color.FromArgb(237, 244, 245);
        buttonColors.ButtonDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175);
        buttonColors.ButtonBorderDisabledColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        buttonColors.ButtonInvertImage = false;
        buttonColors.ButtonCheckedInvertImage = true;
        buttonColors.ButtonPressedInvertImage = false;
        buttonColors.ButtonHoverInvertImage = true;
        buttonColors.ButtonDisabledInvertImage = false;
        // HighlightedButtonColors holds the same values as the tool strip's highlighted set filled
        // above, but in a separate object. Editing one does not change the other.
        var highlightedButtonColors = new RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors();
        HighlightedButtonColors = highlightedButtonColors;
        highlightedButtonColors.ButtonDropDownSplitLineColor = System.Drawing.Color.FromArgb(10, 90, 112);
        highlightedButtonColors.ButtonDropDownSplitLineHoverColor = System.Drawing.Color.FromArgb(255, 255, 255);
        highlightedButtonColors.ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.FromArgb(255, 255, 255);
        highlightedButtonColors.ButtonDropDownSplitLinePressedColor = System.Drawing.Color.FromArgb(10, 90, 112);
        highlightedButtonColors.ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        highlightedButtonColors.ButtonInvertDropDownArrow = true;
        highlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
        highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
        highlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
        highlightedButtonColors.ButtonDisabledInvertDropDownArrow = false;
        highlightedButtonColors.ButtonBackColor = System.Drawing.Color.FromArgb(15, 116, 144);
        highlightedButtonColors.ButtonTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
        highlightedButtonColors.ButtonBorderColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        highlightedButtonColors.ButtonHoverBackColor = System.Drawing.Color.FromArgb(37, 112, 133);
        highlightedButtonColors.ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
        highlightedButtonColors.ButtonBorderHoverColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        highlightedButtonColors.ButtonCheckedBackColor = System.Drawing.Color.FromArgb(13, 96, 119);
        highlightedButtonColors.ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
        highlightedButtonColors.ButtonBorderCheckedColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        highlightedButtonColors.ButtonPressedBackColor = System.Drawing.Color.FromArgb(10, 90, 112);
        highlightedButtonColors.ButtonPressedTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
        highlightedButtonColors.ButtonBorderPressedColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        highlightedButtonColors.ButtonDisabledBackColor = System.Drawing.Color.FromArgb(143, 198, 212);
        highlightedButtonColors.ButtonDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175);
        highlightedButtonColors.ButtonBorderDisabledColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        highlightedButtonColors.ButtonInvertImage = true;
        highlightedButtonColors.ButtonCheckedInvertImage = true;
        highlightedButtonColors.ButtonPressedInvertImage = true;
        highlightedButtonColors.ButtonHoverInvertImage = true;
        highlightedButtonColors.ButtonDisabledInvertImage = false;
        // Option selector colors use CustomButtonBaseColors, and this set assigns only background,
        // text, border and image inversion values, with no split-line or arrow values. Unlike the
        // other sets, pressed fills (15, 116, 144), and every active state uses a (18, 136, 159)
        // border.
        var optionSelectorButtonColors = new RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonBaseColors();
        OptionSelectorButtonColors = optionSelectorButtonColors;
        optionSelectorButtonColors.ButtonBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        optionSelectorButtonColors.ButtonTextColor = System.Drawing.Color.FromArgb(30, 37, 46);
        optionSelectorButtonColors.ButtonBorderColor = System.Drawing.Color.FromArgb(195, 209, 213);
        optionSelectorButtonColors.ButtonHoverBackColor = System.Drawing.Color.FromArgb(37, 112, 133);
        optionSelectorButtonColors.ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
        optionSelectorButtonColors.ButtonBorderHoverColor = System.Drawing.Color.FromArgb(18, 136, 159);
        optionSelectorButtonColors.ButtonCheckedBackColor = System.Drawing.Color.FromArgb(13, 96, 119);
        optionSelectorButtonColors.ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
        optionSelectorButtonColors.ButtonBorderCheckedColor = System.Drawing.Color.FromArgb(18, 136, 159);
        optionSelectorButtonColors.ButtonPressedBackColor = System.Drawing.Color.FromArgb(15, 116, 144);
        optionSelectorButtonColors.ButtonPressedTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
        optionSelectorButtonColors.ButtonBorderPressedColor = System.Drawing.Color.FromArgb(18, 136, 159);
        optionSelectorButtonColors.ButtonDisabledBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        optionSelectorButtonColors.ButtonDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175);
        optionSelectorButtonColors.ButtonBorderDisabledColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        optionSelectorButtonColors.ButtonInvertImage = false;
        optionSelectorButtonColors.ButtonCheckedInvertImage = true;
        optionSelectorButtonColors.ButtonPressedInvertImage = true;
        optionSelectorButtonColors.ButtonHoverInvertImage = true;
        optionSelectorButtonColors.ButtonDisabledInvertImage = false;
        // Menu colors, a fresh object that is also passed to the renderer built at the end.
        // Selected and pressed items share (205, 235, 242) with dark text, so hovering and
        // pressing look alike. Checked items use the neutral grey (235, 235, 235).
        var menuColors = new RenriVel.Common.UI.Themes.ContextMenuStripColors.MenuColors();
        MenuColors = menuColors;
        menuColors.MenuBackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        menuColors.MenuBorder = System.Drawing.Color.FromArgb(225, 235, 237);
        menuColors.MenuItemBorder = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        menuColors.MenuItemPressedBackColor = System.Drawing.Color.FromArgb(205, 235, 242);
        menuColors.MenuItemSelectedBackColor = System.Drawing.Color.FromArgb(205, 235, 242);
        menuColors.MenuItemTextColor = System.Drawing.Color.FromArgb(30, 37, 46);
        menuColors.MenuItemDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175);
        menuColors.MenuItemPressedTextColor = System.Drawing.Color.FromArgb(30, 37, 46);
        menuColors.MenuItemSelectedTextColor = System.Drawing.Color.FromArgb(30, 37, 46);
        menuColors.MenuItemCheckedBackColor = System.Drawing.Color.FromArgb(235, 235, 235);
        // Every image and expand-arrow inversion flag in the menu is off, which fits the light
        // backgrounds of all its item states.
        menuColors.MenuItemCheckedInvertImage = false;
        menuColors.MenuItemInvertImage = false;
        menuColors.MenuItemPressedInvertImage = false;
        menuColors.MenuItemSelectedInvertImage = false;
        menuColors.MenuItemInvertExpandArrow = false;
        menuColors.MenuItemPressedInvertExpandArrow = false;
        menuColors.MenuItemSelectedInvertExpandArrow = false;
        menuColors.SeparatorColor = System.Drawing.Color.FromArgb(225, 235, 237);
        menuColors.RoundedCorners = RenriVel.Common.UI.Controls.RoundedCorners.Default;
        HighlightColor = System.Drawing.Color.FromArgb(243, 233, 184);
        // Mentions of others use (12, 107, 133) on (225, 242, 246), the same pair as the user's
        // own reactions below. Mentions of the user use the amber pair (138, 109, 21) on (247,
        // 235, 200).
        ChatMentionForeColor = System.Drawing.Color.FromArgb(12, 107, 133);
        ChatMentionBackColor = System.Drawing.Color.FromArgb(225, 242, 246);
        ChatMentionMeForeColor = System.Drawing.Color.FromArgb(138, 109, 21);
        ChatMentionMeBackColor = System.Drawing.Color.FromArgb(247, 235, 200);
        // Reactions by others are (51, 60, 73) on (216, 229, 232). The user's own reactions switch
        // to the link-colored pair.
        ChatReactionForeColor = System.Drawing.Color.FromArgb(51, 60, 73);
        ChatReactionBackColor = System.Drawing.Color.FromArgb(216, 229, 232);
        ChatReactionMeForeColor = System.Drawing.Color.FromArgb(12, 107, 133);
        ChatReactionMeBackColor = System.Drawing.Color.FromArgb(225, 242, 246);
        ChatThreadReplyForeColor = System.Drawing.Color.FromArgb(12, 107, 133);
        ChatAddMemberIconColor = System.Drawing.Color.FromArgb(18, 136, 159);
        ChatNewMessageSeparatorColor = System.Drawing.Color.FromArgb(213, 48, 62);
        // A selected chat message is shaded (228, 238, 240). The date separator line uses the same
        // value, and starred messages reuse the information bar yellow.
        ChatSelectedMessageBackColor = System.Drawing.Color.FromArgb(228, 238, 240);
        ChatSelectedMessageForeColor = System.Drawing.Color.FromArgb(30, 37, 46);
        ChatStarredMessageBackColor = System.Drawing.Color.FromArgb(255, 246, 217);
        ChatDateSeparatorLine = System.Drawing.Color.FromArgb(228, 238, 240);
        ChatMessageMenuTooltipBackColor = System.Drawing.Color.FromArgb(232, 241, 243);
        ChatMessageMenuTooltipForeColor = System.Drawing.Color.FromArgb(30, 37, 46);
        ChatMessageMenuItemHoverBackColor = System.Drawing.Color.FromArgb(237, 244, 245);
        // Corner radii in chat are plain integers: 8 for the send button and 16 for the thread
        // box.
        ChatMessageSendButtonCornerRadius = 8;
        ChatThreadBoxBackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        ChatThreadBoxCornerRadius = 16;
        ChatThreadBoxBorderColor = System.Drawing.Color.FromArgb(225, 235, 237);
        ChatMessageMenuBorderColor = System.Drawing.Color.FromArgb(225, 235, 237);
        ChatMessageMenuBackground = System.Drawing.Color.FromArgb(237, 244, 245);
        ChatMessageMenuForeground = System.Drawing.Color.FromArgb(80, 90, 105);
        ChatDateSeparatorBackground = System.Drawing.Color.FromArgb(228, 238, 240);
        ChatDateSeparatorForeground = System.Drawing.Color.FromArgb(80, 90, 105);
        // The conversation summary uses a (194, 198, 206) border, which also appears on the
        // summarize button below. The subject is opaque black, since three-argument FromArgb(0, 0,
        // 0) gives alpha 255.
        ConversationSummaryBorderColor = System.Drawing.Color.FromArgb(194, 198, 206);
        ConversationSummarySubjectColor = System.Drawing.Color.FromArgb(0, 0, 0);
        ConversationSummaryErrorColor = System.Drawing.Color.FromArgb(141, 146, 164);
        // Summarize button colors. This is the only set whose split lines are Color.Empty rather
        // than transparent white. Color.Empty reports IsEmpty as true, so it compares unequal to
        // FromArgb(0, 255, 255, 255) even though both have alpha 0. Every inversion flag in this
        // set is off.
        var summarizeButtonColors = new RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors();
        SummarizeButtonColors = summarizeButtonColors;
        summarizeButtonColors.ButtonDropDownSplitLineColor = System.Drawing.Color.Empty;
        summarizeButtonColors.ButtonDropDownSplitLineHoverColor = System.Drawing.Color.Empty;
        summarizeButtonColors.ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.Empty;
        summarizeButtonColors.ButtonDropDownSplitLinePressedColor = System.Drawing.Color.Empty;
        summarizeButtonColors.ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.Empty;
        summarizeButtonColors.ButtonInvertDropDownArrow = false;
        summarizeButtonColors.ButtonCheckedInvertDropDownArrow = false;
        summarizeButtonColors.ButtonPressedInvertDropDownArrow = false;
        summarizeButtonColors.ButtonHoverInvertDropDownArrow = false;
        summarizeButtonColors.ButtonDisabledInvertDropDownArrow = false;
        summarizeButtonColors.ButtonBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        summarizeButtonColors.ButtonTextColor = System.Drawing.Color.FromArgb(18, 19, 22);
        summarizeButtonColors.ButtonBorderColor = System.Drawing.Color.FromArgb(194, 198, 206);
        summarizeButtonColors.ButtonHoverBackColor = System.Drawing.Color.FromArgb(235, 235, 235);
        // Half-alpha text (128 of 255) on the opaque (235, 235, 235) hover background composites
        // to about (126, 127, 128). For red, 235 + (18 − 235) × 128/255 ≈ 126. Checked and pressed
        // use the same text over a transparent background.
        summarizeButtonColors.ButtonHoverTextColor = System.Drawing.Color.FromArgb(128, 18, 19, 22);
        summarizeButtonColors.ButtonBorderHoverColor = System.Drawing.Color.FromArgb(194, 198, 206);
        summarizeButtonColors.ButtonCheckedBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        summarizeButtonColors.ButtonCheckedTextColor = System.Drawing.Color.FromArgb(128, 18, 19, 22);
        summarizeButtonColors.ButtonBorderCheckedColor = System.Drawing.Color.FromArgb(194, 198, 206);
        summarizeButtonColors.ButtonPressedBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        summarizeButtonColors.ButtonPressedTextColor = System.Drawing.Color.FromArgb(128, 18, 19, 22);
        summarizeButtonColors.ButtonBorderPressedColor = System.Drawing.Color.FromArgb(194, 198, 206);
        summarizeButtonColors.ButtonDisabledBackColor = System.Drawing.Color.FromArgb(0, 255, 255, 255);
        summarizeButtonColors.ButtonDisabledTextColor = System.Drawing.Color.FromArgb(130, 131, 134);
        // The disabled border is the rest border (194, 198, 206) at alpha 128. Disabled text is
        // the opaque (130, 131, 134).
        summarizeButtonColors.ButtonBorderDisabledColor = System.Drawing.Color.FromArgb(128, 194, 198, 206);
        summarizeButtonColors.ButtonInvertImage = false;
        summarizeButtonColors.ButtonCheckedInvertImage = false;
        summarizeButtonColors.ButtonPressedInvertImage = false;
        summarizeButtonColors.ButtonHoverInvertImage = false;
        summarizeButtonColors.ButtonDisabledInvertImage = false;
        AIChatSuggestionBackground = System.Drawing.Color.FromArgb(255, 255, 255);
        // Copies the tool strip buttons' hover background set in the tool strip block above, (37,
        // 112, 133). Color is a struct, so this is a value copy taken now: a later change to the
        // tool strip hover color does not reach this property. The line must stay after that
        // block.
        AIChatSuggestionHoverBackground = this.ToolStripColors.ButtonColors.ButtonHoverBackColor;

        // Runs after every assignment above, with the shared default theme instance as its
        // argument. Any property it reads therefore holds this theme's final value, and a property
        // set below this call would not be seen by it.
        CheckAllColorsAssigned(DefaultColorTheme.Instance);

        // Built last, from the MenuColors object filled above. Creating it earlier would hand it
        // whatever MenuColors held before this constructor assigned menuColors.
        renderer = new RenriVel.Common.UI.Themes.ContextMenuStripColors.ThemeToolStripRenderer(MenuColors);
    }
}
