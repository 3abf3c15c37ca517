/*
 * Builds the dark "Cacao" palette by filling every theme property inherited from
 * SerializableColorTheme inside one constructor. Each control family gets its own freshly created
 * colors object: grids, tree views, calendars, cards, tabs, buttons, check boxes, radio buttons
 * and menus. Every field of that object is written through a cast to the concrete Custom type that
 * was just assigned. Plain scalar colors, radii and flags are set directly on the theme. A few
 * later values are copied from earlier ones, so the order of the blocks matters. After every
 * property has its value, the constructor calls CheckAllColorsAssigned with the default theme and
 * then builds the context menu renderer from the finished menu colors.
 */
namespace RenriVel.Common.UI.Themes;

using System.Drawing;
using ContextualRepliesColors;
using DataGridColors;
using TabColors;
using TreeViewColors;
using ToolStripColors;
using CalendarColors;
using MonthCalendarColors;
using ItemCardsColors;

/// <summary>
/// Declares no fields of its own. All state lives in properties and the renderer field of
/// SerializableColorTheme, so an instance is fully set up as soon as the constructor returns.
/// Callers get a finished palette from a plain new CacaoColorTheme() with no further initialization
/// call.
/// </summary>
public class CacaoColorTheme : SerializableColorTheme
{
    /// <summary>
    /// Runs strictly top to bottom. Three kinds of step depend on that order: the casts that need
    /// the object assigned just above them, the values copied from properties set earlier, and the
    /// closing check and renderer creation, which must see every value already in place.
    /// </summary>
    public CacaoColorTheme()
    {
        // Marks the palette as dark for any code that branches on IsDarkTheme. The text colors
        // here are light (mostly 242, 244, 248) and the backgrounds dark (mostly 23 to 72 per
        // channel), which matches that flag.
        IsDarkTheme = true;
        Name = "Cacao";

        // The property's declared type does not expose these setters, so each of the following
        // writes casts back to CustomDataGridHeaderColors. The cast only succeeds because this
        // exact type is assigned here first. If this assignment moved below the casts, or a
        // different type were assigned, each cast would throw InvalidCastException.
        DataGridHeaderColors = new CustomDataGridHeaderColors();

        ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderBorder = Color.FromArgb(31, 24, 20);
        ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderStart = Color.FromArgb(43, 34, 29);
        ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderMiddle = Color.FromArgb(43, 34, 29);
        ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderEnd = Color.FromArgb(43, 34, 29);
        ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderHoveredStart = Color.FromArgb(31, 24, 20);
        ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderHoveredMiddle = Color.FromArgb(31, 24, 20);
        ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderHoveredEnd = Color.FromArgb(31, 24, 20);
        ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderPressedStart = Color.FromArgb(23, 18, 15);
        ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderPressedMiddle = Color.FromArgb(23, 18, 15);
        ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderPressedEnd = Color.FromArgb(23, 18, 15);
        ((CustomDataGridHeaderColors)DataGridHeaderColors).GridHeaderFontColor = Color.FromArgb(174, 163, 157);
        ((CustomDataGridHeaderColors)DataGridHeaderColors).GridMultilineHeaderSortFontColor = Color.FromArgb(230, 200, 178);
        ((CustomDataGridHeaderColors)DataGridHeaderColors).GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(208, 165, 138);
        ((CustomDataGridHeaderColors)DataGridHeaderColors).GridMultilineHeaderSelectFontColor = Color.FromArgb(230, 200, 178);
        ((CustomDataGridHeaderColors)DataGridHeaderColors).GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(208, 165, 138);

        // The local variable and the DataGridColors property refer to the same object, so writing
        // through the local changes the theme's grid colors without a cast on every line.
        // CustomDataGridColors is a class here, so the assignment shares the object and does not
        // copy it.
        var defaultDataGridColors = new CustomDataGridColors();
        this.DataGridColors = defaultDataGridColors;

        // Color.FromArgb with three arguments yields a fully opaque color, so Start and End are
        // exact RGB values. Start and End are equal here (31, 24, 20), and a gradient between two
        // identical stops paints a single flat color. To get a visible gradient, change one end
        // only.
        defaultDataGridColors.GroupsBackgroundStart = Color.FromArgb(31, 24, 20);
        defaultDataGridColors.GroupsBackgroundEnd = Color.FromArgb(31, 24, 20);
        defaultDataGridColors.GroupsForeground = Color.FromArgb(174, 163, 157);
        defaultDataGridColors.GroupsBorder = Color.FromArgb(65, 51, 43);
        defaultDataGridColors.GroupsItemsCount = Color.FromArgb(150, 136, 127);
        defaultDataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(128, 88, 68);
        defaultDataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(128, 88, 68);
        defaultDataGridColors.GroupsSelectedForeground = Color.FromArgb(242, 244, 248);
        defaultDataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(128, 88, 68);
        defaultDataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(128, 88, 68);

        // In this default grid, group rows, the grid background and the header's hovered state all
        // share (31, 24, 20). Group rows therefore blend into the grid, and only GroupsBorder (65,
        // 51, 43) separates them.
        defaultDataGridColors.Background = Color.FromArgb(31, 24, 20); // Grid background
        defaultDataGridColors.FontColor = Color.FromArgb(242, 244, 248);
        // Odd rows (50, 40, 33) are a few steps lighter per channel than the background (31, 24,
        // 20), which gives alternating row banding. Setting this equal to Background removes the
        // banding.
        defaultDataGridColors.OddItemBackground = Color.FromArgb(50, 40, 33);
        // The triple (128, 88, 68) fills the selected, focused and sub-item selected states in all
        // three grids, in the tree views, on checked check boxes and on menu items. Changing the
        // accent consistently means editing every occurrence, because no shared variable ties them
        // together.
        defaultDataGridColors.SelectedItemBackgroundStart = Color.FromArgb(128, 88, 68);
        defaultDataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(128, 88, 68);
        // The inactive selection (62, 49, 41) is used when the selection exists but the grid is
        // not the active control. It sits between the odd-row color and the active accent, so a
        // selection in an unfocused grid stays visible but muted.
        defaultDataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(62, 49, 41);
        defaultDataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(62, 49, 41);
        defaultDataGridColors.SubItemsBackgroundStart = Color.FromArgb(53, 42, 36);
        defaultDataGridColors.SubItemsBackgroundEnd = Color.FromArgb(53, 42, 36);
        defaultDataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(128, 88, 68);
        defaultDataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(128, 88, 68);
        defaultDataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(62, 49, 41);
        defaultDataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(62, 49, 41);
        defaultDataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(128, 88, 68);
        defaultDataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(128, 88, 68);
        defaultDataGridColors.FocusedItemBackgroundStart = Color.FromArgb(128, 88, 68);
        defaultDataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(128, 88, 68);
        // In the default grid, SelectedItemBorder, DisabledItemBorder and GridColor are all (43,
        // 34, 29), only slightly lighter than the background. The main-form grid uses a different
        // border for selection.
        defaultDataGridColors.SelectedItemBorder = Color.FromArgb(43, 34, 29);
        defaultDataGridColors.DisabledItemBorder = Color.FromArgb(43, 34, 29);
        defaultDataGridColors.SelectedItemFontColor = Color.FromArgb(242, 244, 248);
        defaultDataGridColors.GridColor = Color.FromArgb(43, 34, 29);
        defaultDataGridColors.AddItemLineColor = Color.FromArgb(208, 165, 138);
        defaultDataGridColors.AddItemLineForeColor = Color.FromArgb(174, 163, 157);
        // Only this boolean controls selection corner style for this grid set. The same flag is
        // repeated separately for the main-form and sidebar grids.
        defaultDataGridColors.UseRoundedCornersForDatagridSelection = true;
        // (92, 77, 30) is also assigned to the theme-wide HighlightColor near the end of the
        // constructor. The two are independent properties, so changing one does not change the
        // other.
        defaultDataGridColors.SelectedItemHighlightColor = Color.FromArgb(92, 77, 30);
        defaultDataGridColors.FolderNameRSVPBorderColor = Color.FromArgb(82, 65, 55);

        // A second header object with values identical to DataGridHeaderColors. It is a separate
        // instance, so the main-form headers can be tuned without touching other grids. The same
        // cast-after-assignment rule applies to every write below.
        MainFormDataGridHeaderColors = new CustomDataGridHeaderColors();

        ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderBorder = Color.FromArgb(31, 24, 20);
        ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderStart = Color.FromArgb(43, 34, 29);
        ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderMiddle = Color.FromArgb(43, 34, 29);
        ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderEnd = Color.FromArgb(43, 34, 29);
        ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderHoveredStart = Color.FromArgb(31, 24, 20);
        ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderHoveredMiddle = Color.FromArgb(31, 24, 20);
        ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderHoveredEnd = Color.FromArgb(31, 24, 20);
        ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderPressedStart = Color.FromArgb(23, 18, 15);
        ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderPressedMiddle = Color.FromArgb(23, 18, 15);
        ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderPressedEnd = Color.FromArgb(23, 18, 15);
        ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridHeaderFontColor = Color.FromArgb(174, 163, 157);
        ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridMultilineHeaderSortFontColor = Color.FromArgb(230, 200, 178);
        ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(208, 165, 138);
        ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridMultilineHeaderSelectFontColor = Color.FromArgb(230, 200, 178);
        ((CustomDataGridHeaderColors)MainFormDataGridHeaderColors).GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(208, 165, 138);

        // The main-form grid gets its own CustomDataGridColors instance. Compared with the default
        // set it differs in a handful of fields: group foreground, background, odd rows, selected
        // border, grid line color and the FolderNameRSVPBorderColor.
        var mainFormDataGridColors = new CustomDataGridColors();
        MainFormDataGridColors = mainFormDataGridColors;

        mainFormDataGridColors.GroupsBackgroundStart = Color.FromArgb(31, 24, 20);
        mainFormDataGridColors.GroupsBackgroundEnd = Color.FromArgb(31, 24, 20);
        // The group foreground (196, 188, 184) is lighter than the default grid's (174, 163, 157).
        // This is one of the few group fields that differs between the main-form and default sets.
        mainFormDataGridColors.GroupsForeground = Color.FromArgb(196, 188, 184);
        mainFormDataGridColors.GroupsBorder = Color.FromArgb(65, 51, 43);
        mainFormDataGridColors.GroupsItemsCount = Color.FromArgb(150, 136, 127);
        mainFormDataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(128, 88, 68);
        mainFormDataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(128, 88, 68);
        mainFormDataGridColors.GroupsSelectedForeground = Color.FromArgb(242, 244, 248);
        mainFormDataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(128, 88, 68);
        mainFormDataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(128, 88, 68);

        // The background (37, 29, 24) is also the value of MainFormGridFolderHeader set further
        // down, so folder headers match the grid body. The odd-row color (42, 33, 28) sits just
        // above it for subtle banding.
        mainFormDataGridColors.Background = Color.FromArgb(37, 29, 24);
        mainFormDataGridColors.FontColor = Color.FromArgb(242, 244, 248);
        mainFormDataGridColors.OddItemBackground = Color.FromArgb(42, 33, 28);
        mainFormDataGridColors.SelectedItemBackgroundStart = Color.FromArgb(128, 88, 68);
        mainFormDataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(128, 88, 68);
        mainFormDataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(62, 49, 41);
        mainFormDataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(62, 49, 41);
        mainFormDataGridColors.SubItemsBackgroundStart = Color.FromArgb(53, 42, 36);
        mainFormDataGridColors.SubItemsBackgroundEnd = Color.FromArgb(53, 42, 36);
        mainFormDataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(128, 88, 68);
        mainFormDataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(128, 88, 68);
        mainFormDataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(62, 49, 41);
        mainFormDataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(62, 49, 41);
        mainFormDataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(128, 88, 68);
        mainFormDataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(128, 88, 68);
        mainFormDataGridColors.FocusedItemBackgroundStart = Color.FromArgb(128, 88, 68);
        mainFormDataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(128, 88, 68);
        // Unlike the default and sidebar grids, which use (43, 34, 29), the main-form grid
        // outlines the selected item with the accent border (208, 165, 138). The grid lines are
        // also darker than its background: (23, 18, 15) against (37, 29, 24).
        mainFormDataGridColors.SelectedItemBorder = Color.FromArgb(208, 165, 138);
        mainFormDataGridColors.DisabledItemBorder = Color.FromArgb(43, 34, 29);
        mainFormDataGridColors.SelectedItemFontColor = Color.FromArgb(242, 244, 248);
        mainFormDataGridColors.GridColor = Color.FromArgb(23, 18, 15);
        mainFormDataGridColors.AddItemLineColor = Color.FromArgb(208, 165, 138);
        mainFormDataGridColors.AddItemLineForeColor = Color.FromArgb(174, 163, 157);
        mainFormDataGridColors.UseRoundedCornersForDatagridSelection = true;
        mainFormDataGridColors.SelectedItemHighlightColor = Color.FromArgb(92, 77, 30);
        // Color.Transparent has alpha 0, so this border is not drawn visibly in the main-form
        // grid. The default and sidebar grids use (82, 65, 55) instead.
        mainFormDataGridColors.FolderNameRSVPBorderColor = Color.Transparent;

        // The sidebar grid gets a third independent instance. It differs from the default set only
        // in GroupsBackgroundStart/End and Background, all (43, 34, 29). Every other field repeats
        // the default grid's values.
        var sidebarDataGridColors = new CustomDataGridColors();
        SidebarDataGridColors = sidebarDataGridColors;

        // Group rows and the grid body share (43, 34, 29) here, one step lighter than the default
        // grid's (31, 24, 20). In the sidebar, groups are again separated only by GroupsBorder.
        sidebarDataGridColors.GroupsBackgroundStart = Color.FromArgb(43, 34, 29);
        sidebarDataGridColors.GroupsBackgroundEnd = Color.FromArgb(43, 34, 29);
        sidebarDataGridColors.GroupsForeground = Color.FromArgb(174, 163, 157);
        sidebarDataGridColors.GroupsBorder = Color.FromArgb(65, 51, 43);
        sidebarDataGridColors.GroupsItemsCount = Color.FromArgb(150, 136, 127);
        sidebarDataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(128, 88, 68);
        sidebarDataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(128, 88, 68);
        sidebarDataGridColors.GroupsSelectedForeground = Color.FromArgb(242, 244, 248);
        sidebarDataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(128, 88, 68);
        sidebarDataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(128, 88, 68);

        // The sidebar background (43, 34, 29) keeps odd rows (50, 40, 33) as the banding color, so
        // the step between them is smaller than in the default grid.
        sidebarDataGridColors.Background = Color.FromArgb(43, 34, 29);
        sidebarDataGridColors.FontColor = Color.FromArgb(242, 244, 248);
        sidebarDataGridColors.OddItemBackground = Color.FromArgb(50, 40, 33);
        sidebarDataGridColors.SelectedItemBackgroundStart = Color.FromArgb(128, 88, 68);
        sidebarDataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(128, 88, 68);
        sidebarDataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(62, 49, 41);
        sidebarDataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(62, 49, 41);
        sidebarDataGridColors.SubItemsBackgroundStart = Color.FromArgb(53, 42, 36);
        sidebarDataGridColors.SubItemsBackgroundEnd = Color.FromArgb(53, 42, 36);
        sidebarDataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(128, 88, 68);
        sidebarDataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(128, 88, 68);
        sidebarDataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(62, 49, 41);
        sidebarDataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(62, 49, 41);
        sidebarDataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(128, 88, 68);
        sidebarDataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(128, 88, 68);
        sidebarDataGridColors.FocusedItemBackgroundStart = Color.FromArgb(128, 88, 68);
        sidebarDataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(128, 88, 68);
        sidebarDataGridColors.SelectedItemBorder = Color.FromArgb(43, 34, 29);
        sidebarDataGridColors.DisabledItemBorder = Color.FromArgb(43, 34, 29);
        sidebarDataGridColors.SelectedItemFontColor = Color.FromArgb(242, 244, 248);
        sidebarDataGridColors.GridColor = Color.FromArgb(43, 34, 29);
        sidebarDataGridColors.AddItemLineColor = Color.FromArgb(208, 165, 138);
        sidebarDataGridColors.AddItemLineForeColor = Color.FromArgb(174, 163, 157);
        sidebarDataGridColors.UseRoundedCornersForDatagridSelection = true;
        sidebarDataGridColors.SelectedItemHighlightColor = Color.FromArgb(92, 77, 30);
        sidebarDataGridColors.FolderNameRSVPBorderColor = Color.FromArgb(82, 65, 55);

        // Unlike most colors in this constructor, this tint is a neutral grey (equal channels, 90)
        // rather than one of the warm triples.
        NoItemsImageTintColor = Color.FromArgb(90, 90, 90);
        // The snooze text uses the accent (208, 165, 138). That same value also serves as the
        // search box active border, the focused input border, the tab underline and the progress
        // bar color.
        MainFormGridSnoozeFontColor = Color.FromArgb(208, 165, 138);
        MainFormGridConversationCountBackground = Color.FromArgb(53, 42, 36);
        MainFormGridConversationCountForeground = Color.FromArgb(242, 244, 248);
        MainFormGridImageTintColor = Color.FromArgb(212, 206, 202);
        MainFormGridHeaderImageTintColor = Color.FromArgb(161, 148, 140);

        // Matches the main-form grid Background (37, 29, 24) set above. The two are separate
        // properties, so changing one leaves the other as is.
        MainFormGridFolderHeader = Color.FromArgb(37, 29, 24);

        // Minimized and maximized sidebar backgrounds are all (31, 24, 20), so the sidebar looks
        // the same in both states. Start and End are equal, which gives a flat fill.
        SidebarMinimizedBackgroundStart = Color.FromArgb(31, 24, 20);
        SidebarMinimizedBackgroundEnd = Color.FromArgb(31, 24, 20);
        SidebarMaximizedBackgroundStart = Color.FromArgb(31, 24, 20);
        SidebarMaximizedBackgroundEnd = Color.FromArgb(31, 24, 20);

        // The add-new-event link in the sidebar calendar panel uses the same accent as the other
        // interactive highlights.
        SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(208, 165, 138);

        SidebarContactDetailsCaptionForeground = Color.FromArgb(242, 244, 248);

        // The icon color and its hover color are both (242, 244, 248), so the settings icon does
        // not change on hover.
        SidebarBoxSettingsIconOverColor = Color.FromArgb(242, 244, 248);
        SidebarBoxSettingsIconColor = Color.FromArgb(242, 244, 248);

        // The factor is set to 0, the same value given to ItemHeaderFontSizeFactor further down.
        // How a factor of 0 is applied is up to the code that reads it.
        SidebarBoxHeaderFontSizeFactor = 0;
        SidebarBoxHeaderFontColor = Color.FromArgb(242, 244, 248);
        SidebarBoxSubtitleFontColor = Color.FromArgb(150, 136, 127);
        // These two lines copy the maximized sidebar colors assigned a few lines earlier, so both
        // headers become (31, 24, 20). Color is a struct, so the values are copied at this moment.
        // Moving these lines above that earlier assignment, or changing SidebarMaximizedBackground
        // later, would leave the headers with the other value.
        SidebarBoxExpandedHeaderStart = SidebarMaximizedBackgroundStart;
        SidebarBoxExpandedHeaderEnd = SidebarMaximizedBackgroundEnd;

        // The first, second and time line colors step down in brightness: (242, 244, 248), (185,
        // 176, 170), (174, 163, 157). That ranking marks which line of a sidebar grid row stands
        // out most.
        SidebarGridFirstLineColor = Color.FromArgb(242, 244, 248);
        SidebarGridSecondLineColor = Color.FromArgb(185, 176, 170);
        SidebarGridTimeColor = Color.FromArgb(174, 163, 157);

        // Popup forms use a flat (43, 34, 29) fill with the (65, 51, 43) border that also outlines
        // menus, notification windows and chat thread boxes.
        PopupFormBackgroundStart = Color.FromArgb(43, 34, 29);
        PopupFormBackgroundEnd = Color.FromArgb(43, 34, 29);
        PopupFormBorder = Color.FromArgb(65, 51, 43);
        PopupFormForeground = Color.FromArgb(242, 244, 248);

        // The active search box border shares the accent with FocusedInputControlBorder, so the
        // search box looks like any other focused input.
        SearchBoxActiveBorderColor = Color.FromArgb(208, 165, 138);

        // The message list lines dim from first to third: (242, 244, 248), then (185, 176, 170),
        // then (161, 148, 140). The time gets (174, 163, 157), and the unread marker uses the
        // accent.
        MessagesMultilineFirstLineColor = Color.FromArgb(242, 244, 248);
        MessagesMultilineSecondLineColor = Color.FromArgb(185, 176, 170);
        MessagesMultilineThirdLineColor = Color.FromArgb(161, 148, 140);
        MessagesMultilineTimeColor = Color.FromArgb(174, 163, 157);
        MessagesUnreadMarkerColor = Color.FromArgb(208, 165, 138);
        // The hover-flag unread color and the unread foreground are Transparent (alpha 0), so
        // nothing visible is drawn with them.
        MessagesHoverFlagUnreadColor = Color.Transparent;
        MessagesUnreadBackgroundStart = Color.FromArgb(44, 33, 27);
        MessagesUnreadBackgroundEnd = Color.FromArgb(44, 33, 27);
        MessagesUnreadForeground = Color.Transparent;
        // The unread background (44, 33, 27) is defined, but this flag is false. Whether those
        // unread colors are applied without a user choice is decided by whatever code reads the
        // flag.
        UseMessagesUnreadColorsByDefault = false;

        // The subject is brighter than the body text (231, 228, 226). The message panel, the mail
        // body and the antiphishing bar all share (43, 34, 29).
        MailSubject = Color.FromArgb(242, 244, 248);
        MessagePanelBackground = Color.FromArgb(43, 34, 29);
        MailBackground = Color.FromArgb(43, 34, 29);
        MailForeground = Color.FromArgb(231, 228, 226);
        // The mail link (230, 200, 178) is the same triple as Link, MailHeaderLink and
        // TodayLinkColor. The visited link gets its own distinct (216, 182, 197).
        MailLink = Color.FromArgb(230, 200, 178);
        MailLinkVisited = Color.FromArgb(216, 182, 197);
        AntiphishingBarBackground = Color.FromArgb(43, 34, 29);

        // Target-typed new creates an instance of the property's declared type. The writes below
        // then reach through its nested ButtonColors and DarkButtonColors objects, each with
        // Normal and Hover states. They rely on the new object having those nested objects in
        // place.
        ContextualRepliesColors = new();
        // The light button set uses a white background with dark text (18, 19, 22) even though the
        // theme is dark. Both the light and the dark sets are filled, so whichever one the
        // consuming code picks has values.
        ContextualRepliesColors.ButtonColors.Normal.Background = Color.FromArgb(255, 255, 255);
        ContextualRepliesColors.ButtonColors.Normal.Foreground = Color.FromArgb(18, 19, 22);
        ContextualRepliesColors.ButtonColors.Normal.Border = Color.FromArgb(200, 200, 200);
        ContextualRepliesColors.ButtonColors.Hover.Background = Color.FromArgb(240, 240, 240);
        ContextualRepliesColors.ButtonColors.Hover.Foreground = Color.FromArgb(18, 19, 22);
        ContextualRepliesColors.ButtonColors.Hover.Border = Color.FromArgb(173, 173, 173);
        // The dark button set turns lighter on hover, from (35, 37, 35) to (82, 82, 82). Its text
        // and border go to (227, 227, 227). These are neutral greys rather than the warm triples
        // used elsewhere.
        ContextualRepliesColors.DarkButtonColors.Normal.Background = Color.FromArgb(35, 37, 35);
        ContextualRepliesColors.DarkButtonColors.Normal.Foreground = Color.FromArgb(210, 210, 210);
        ContextualRepliesColors.DarkButtonColors.Normal.Border = Color.FromArgb(200, 200, 200);
        ContextualRepliesColors.DarkButtonColors.Hover.Background = Color.FromArgb(82, 82, 82);
        ContextualRepliesColors.DarkButtonColors.Hover.Foreground = Color.FromArgb(227, 227, 227);
        ContextualRepliesColors.DarkButtonColors.Hover.Border = Color.FromArgb(227, 227, 227);
        ContextualRepliesColors.RoundedCorners = true;

        // The mail header sits on (53, 42, 36). The conversation count badge darkens on hover from
        // (62, 49, 41) to... no: it goes from (62, 49, 41) to the lighter (72, 57, 48), while its
        // text stays (185, 176, 170) in both states.
        MailHeaderBackground = Color.FromArgb(53, 42, 36);
        MailHeaderLink = Color.FromArgb(230, 200, 178);
        MailHeaderForeground = Color.FromArgb(174, 163, 157);
        MailHeaderConversationLine = Color.FromArgb(82, 65, 55);
        MailHeaderConversationCountForeground = Color.FromArgb(185, 176, 170);
        MailHeaderConversationCountBackground = Color.FromArgb(62, 49, 41);
        MailHeaderConversationCountForegroundHover = Color.FromArgb(185, 176, 170);
        MailHeaderConversationCountBackgroundHover = Color.FromArgb(72, 57, 48);

        // Both header fills are Transparent and both foregrounds are (174, 163, 157). Within these
        // four values, an active form header looks the same as an inactive one.
        FormHeader = Color.Transparent;
        FormHeaderActive = Color.Transparent;
        FormHeaderForeground = Color.FromArgb(174, 163, 157);
        FormHeaderActiveForeground = Color.FromArgb(174, 163, 157);

        // The form background (31, 24, 20) is the darkest regular surface. Grids, popups and text
        // boxes mostly sit one step up, at (43, 34, 29).
        FormBackground = Color.FromArgb(31, 24, 20);
        FormForeground = Color.FromArgb(242, 244, 248);

        // Caption buttons get their own CustomButtonColors, written through casts that depend on
        // this assignment coming first. The normal, disabled and border colors are Transparent, so
        // a caption button shows a fill only on hover (46, 42, 39) or when checked or pressed (23,
        // 18, 15).
        FormCaptionButtonColors = new CustomButtonColors();

        ((CustomButtonColors)FormCaptionButtonColors).ButtonDropDownSplitLineColor = Color.Transparent;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
        ((CustomButtonColors)FormCaptionButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(107, 85, 72);
        ((CustomButtonColors)FormCaptionButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
        ((CustomButtonColors)FormCaptionButtonColors).ButtonDropDownSplitLineDisabledColor = Color.Transparent;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonInvertDropDownArrow = true;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonCheckedInvertDropDownArrow = true;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonPressedInvertDropDownArrow = true;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonHoverInvertDropDownArrow = true;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonDisabledInvertDropDownArrow = false;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonBackColor = Color.Transparent;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonTextColor = Color.FromArgb(174, 163, 157);
        ((CustomButtonColors)FormCaptionButtonColors).ButtonHoverBackColor = Color.FromArgb(46, 42, 39);
        ((CustomButtonColors)FormCaptionButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
        ((CustomButtonColors)FormCaptionButtonColors).ButtonBorderColor = Color.Transparent;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonBorderHoverColor = Color.Transparent;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonBorderPressedColor = Color.Transparent;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonBorderCheckedColor = Color.Transparent;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonBorderDisabledColor = Color.Transparent;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonCheckedBackColor = Color.FromArgb(23, 18, 15);
        ((CustomButtonColors)FormCaptionButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
        ((CustomButtonColors)FormCaptionButtonColors).ButtonPressedBackColor = Color.FromArgb(23, 18, 15);
        ((CustomButtonColors)FormCaptionButtonColors).ButtonPressedTextColor = Color.FromArgb(174, 163, 157);
        ((CustomButtonColors)FormCaptionButtonColors).ButtonDisabledBackColor = Color.Transparent;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonDisabledTextColor = Color.FromArgb(117, 104, 95);
        ((CustomButtonColors)FormCaptionButtonColors).ButtonInvertImage = true;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonCheckedInvertImage = true;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonPressedInvertImage = true;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonHoverInvertImage = true;
        ((CustomButtonColors)FormCaptionButtonColors).ButtonDisabledInvertImage = false;

        // These three theme-level properties are set independently of FormCaptionButtonColors
        // above. Only the pressed value (23, 18, 15) matches its counterpart there. Editing one
        // set does not update the other.
        FormCaptionButtonBackgroundPressed = Color.FromArgb(23, 18, 15);
        FormCaptionButtonBackgroundOver = Color.FromArgb(31, 24, 20);
        FormCaptionButtonBackgroundChecked = Color.FromArgb(31, 24, 20);

        // Send-mail, read-mail and main-form backgrounds and the main-form header all share (43,
        // 34, 29). The active main-form header is Transparent.
        SendMailFormBackground = Color.FromArgb(43, 34, 29);
        ReadMailFormBackground = Color.FromArgb(43, 34, 29);
        MainFormBackgroundStart = Color.FromArgb(43, 34, 29);
        MainFormBackgroundEnd = Color.FromArgb(43, 34, 29);
        MainFormHeader = Color.FromArgb(43, 34, 29);
        MainFormHeaderActive = Color.Transparent;
        // There are three line shades: BorderLine (93, 74, 62) is the strongest, DarkLine (82, 65,
        // 55) sits in the middle and LightLine (65, 51, 43) is the faintest. The active border
        // line is Transparent.
        BorderLine = Color.FromArgb(93, 74, 62);
        BorderLineActive = Color.Transparent;
        DarkLine = Color.FromArgb(82, 65, 55);
        LightLine = Color.FromArgb(65, 51, 43);
        // The information bar pairs a dark warm fill (51, 46, 28) with light text (237, 223, 163).
        // The same fill is reused for starred chat messages. The main-form information bar instead
        // uses the regular surface (43, 34, 29).
        InformationBarBackground = Color.FromArgb(51, 46, 28);
        InformationBarForeground = Color.FromArgb(237, 223, 163);
        MainFormInformationBarBackground = Color.FromArgb(43, 34, 29);
        MainFormInformationBarForeground = Color.FromArgb(242, 244, 248);
        // The placeholder text (129, 115, 106) is dimmer than labels (174, 163, 157) but brighter
        // than disabled labels (117, 104, 95).
        PlaceholderText = Color.FromArgb(129, 115, 106);
        Link = Color.FromArgb(230, 200, 178);
        // A focused input gets the accent border, and any other focused control gets pure white.
        // An unfocused input falls back to (93, 74, 62), the same value as BorderLine.
        FocusedInputControlBorder = Color.FromArgb(208, 165, 138);
        FocusedControlBorder = Color.FromArgb(255, 255, 255);
        UnfocusedInputControlBorder = Color.FromArgb(93, 74, 62);

        // Set to 0, like SidebarBoxHeaderFontSizeFactor above.
        ItemHeaderFontSizeFactor = 0;

        Label = Color.FromArgb(174, 163, 157);
        LabelDisabled = Color.FromArgb(117, 104, 95);

        // Disabled and read-only text boxes share (62, 49, 41) with (174, 163, 157) text, so
        // within these colors they look alike. Only the enabled box uses the regular surface (43,
        // 34, 29).
        TextBoxBackground = Color.FromArgb(43, 34, 29);
        TextBoxForeground = Color.FromArgb(242, 244, 248);
        TextBoxDisabledBackground = Color.FromArgb(62, 49, 41);
        TextBoxDisabledForeground = Color.FromArgb(174, 163, 157);
        TextBoxReadOnlyBackground = Color.FromArgb(62, 49, 41);
        TextBoxReadOnlyForeground = Color.FromArgb(174, 163, 157);
        TextBoxContactForeground = Color.FromArgb(242, 244, 248);
        // A contact token in a text box uses (56, 40, 31) with the accent border. When selected,
        // it brightens to (143, 101, 80) while keeping the same border. (56, 40, 31) is also the
        // chat mention background.
        TextBoxContactBackground = Color.FromArgb(56, 40, 31);
        TextBoxContactBorder = Color.FromArgb(208, 165, 138);
        TextBoxSelectedContactForeground = Color.FromArgb(242, 244, 248);
        TextBoxSelectedContactBackground = Color.FromArgb(143, 101, 80);
        TextBoxSelectedContactBorder = Color.FromArgb(208, 165, 138);
        // Text selection inside text boxes uses the same accent (128, 88, 68) as grid selection,
        // with light text (242, 244, 248).
        TextBoxHighlight = Color.FromArgb(128, 88, 68);
        TextBoxHighlightText = Color.FromArgb(242, 244, 248);

        // The radio button colors object exposes six state objects: checked, checked hover,
        // unchecked, unchecked hover, disabled checked and disabled unchecked. Each is cast to
        // CustomRadioButtonStateColors, which assumes the new CustomRadioButtonColors holds state
        // objects of that type. Each state sets Background, Border, BorderShadow and InnerBorder.
        // Checked states show the accent through InnerBorder, and hover swaps it for (103, 69,
        // 50).
        RadioButtonColors = new CustomRadioButtonColors();

        ((CustomRadioButtonStateColors)RadioButtonColors.CheckedColors).Background = Color.FromArgb(255, 255, 255);
        ((CustomRadioButtonStateColors)RadioButtonColors.CheckedColors).Border = Color.Transparent;
        ((CustomRadioButtonStateColors)RadioButtonColors.CheckedColors).BorderShadow = Color.Transparent;
        ((CustomRadioButtonStateColors)RadioButtonColors.CheckedColors).InnerBorder = Color.FromArgb(208, 165, 138);

        ((CustomRadioButtonStateColors)RadioButtonColors.CheckedHoverColors).Background = Color.FromArgb(255, 255, 255);
        ((CustomRadioButtonStateColors)RadioButtonColors.CheckedHoverColors).Border = Color.Transparent;
        ((CustomRadioButtonStateColors)RadioButtonColors.CheckedHoverColors).BorderShadow = Color.Transparent;
        ((CustomRadioButtonStateColors)RadioButtonColors.CheckedHoverColors).InnerBorder = Color.FromArgb(103, 69, 50);

        ((CustomRadioButtonStateColors)RadioButtonColors.UncheckedColors).Background = Color.FromArgb(255, 255, 255);
        ((CustomRadioButtonStateColors)RadioButtonColors.UncheckedColors).Border = Color.FromArgb(219, 219, 219);
        ((CustomRadioButtonStateColors)RadioButtonColors.UncheckedColors).BorderShadow = Color.FromArgb(229, 229, 229);
        ((CustomRadioButtonStateColors)RadioButtonColors.UncheckedColors).InnerBorder = Color.Transparent;

        ((CustomRadioButtonStateColors)RadioButtonColors.UncheckedHoverColors).Background = Color.FromArgb(255, 255, 255);
        ((CustomRadioButtonStateColors)RadioButtonColors.UncheckedHoverColors).Border = Color.FromArgb(103, 69, 50);
        ((CustomRadioButtonStateColors)RadioButtonColors.UncheckedHoverColors).BorderShadow = Color.FromArgb(229, 229, 229);
        ((CustomRadioButtonStateColors)RadioButtonColors.UncheckedHoverColors).InnerBorder = Color.Transparent;

        ((CustomRadioButtonStateColors)RadioButtonColors.DisabledCheckedColors).Background = Color.FromArgb(188, 188, 188);
        ((CustomRadioButtonStateColors)RadioButtonColors.DisabledCheckedColors).Border = Color.FromArgb(214, 214, 214);
        ((CustomRadioButtonStateColors)RadioButtonColors.DisabledCheckedColors).BorderShadow = Color.Transparent;
        ((CustomRadioButtonStateColors)RadioButtonColors.DisabledCheckedColors).InnerBorder = Color.FromArgb(237, 237, 237);

        ((CustomRadioButtonStateColors)RadioButtonColors.DisabledUncheckedColors).Background = Color.FromArgb(237, 237, 237);
        ((CustomRadioButtonStateColors)RadioButtonColors.DisabledUncheckedColors).Border = Color.FromArgb(219, 219, 219);
        ((CustomRadioButtonStateColors)RadioButtonColors.DisabledUncheckedColors).BorderShadow = Color.FromArgb(237, 237, 237);
        ((CustomRadioButtonStateColors)RadioButtonColors.DisabledUncheckedColors).InnerBorder = Color.Transparent;

        // The check box colors hold twelve regular states: checked, unchecked and indeterminate,
        // each as normal, pressed, hover and disabled. There are twelve override counterparts as
        // well. Each state sets Background, Border and Checkmark. Unchecked states use a
        // Transparent checkmark, so only the box is drawn. The disabled states in both families
        // share (237, 237, 237), (219, 219, 219) and (188, 188, 188).
        CheckBoxColors = new CustomCheckBoxColors();

        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedColors).Background = Color.FromArgb(128, 88, 68);
        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedColors).Border = Color.Transparent;
        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedColors).Checkmark = Color.FromArgb(255, 255, 255);

        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedPressedColors).Background = Color.FromArgb(128, 88, 68);
        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedPressedColors).Border = Color.Transparent;
        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedPressedColors).Checkmark = Color.FromArgb(255, 255, 255);

        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedHoverColors).Background = Color.FromArgb(136, 98, 79);
        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedHoverColors).Border = Color.Transparent;
        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedHoverColors).Checkmark = Color.FromArgb(255, 255, 255);

        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedDisabledColors).Background = Color.FromArgb(237, 237, 237);
        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedDisabledColors).Border = Color.FromArgb(219, 219, 219);
        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedDisabledColors).Checkmark = Color.FromArgb(188, 188, 188);

        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedColors).Background = Color.FromArgb(255, 255, 255);
        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedColors).Border = Color.FromArgb(219, 219, 219);
        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedColors).Checkmark = Color.Transparent;

        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedPressedColors).Background = Color.FromArgb(255, 255, 255);
        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedPressedColors).Border = Color.FromArgb(219, 219, 219);
        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedPressedColors).Checkmark = Color.Transparent;

        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedHoverColors).Background = Color.FromArgb(255, 255, 255);
        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedHoverColors).Border = Color.FromArgb(103, 69, 50);
        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedHoverColors).Checkmark = Color.Transparent;

        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedDisabledColors).Background = Color.FromArgb(237, 237, 237);
        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedDisabledColors).Border = Color.FromArgb(219, 219, 219);
        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedDisabledColors).Checkmark = Color.Transparent;

        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateColors).Background = Color.FromArgb(128, 88, 68);
        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateColors).Border = Color.Transparent;
        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateColors).Checkmark = Color.FromArgb(255, 255, 255);

        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminatePressedColors).Background = Color.FromArgb(128, 88, 68);
        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminatePressedColors).Border = Color.Transparent;
        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminatePressedColors).Checkmark = Color.FromArgb(255, 255, 255);

        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateHoverColors).Background = Color.FromArgb(103, 69, 50);
        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateHoverColors).Border = Color.Transparent;
        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateHoverColors).Checkmark = Color.FromArgb(255, 255, 255);

        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateDisabledColors).Background = Color.FromArgb(237, 237, 237);
        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateDisabledColors).Border = Color.FromArgb(219, 219, 219);
        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateDisabledColors).Checkmark = Color.FromArgb(188, 188, 188);

        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedOverrideColors).Background = Color.FromArgb(156, 6, 220);
        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedOverrideColors).Border = Color.Transparent;
        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedPressedOverrideColors).Background = Color.FromArgb(156, 6, 220);
        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedPressedOverrideColors).Border = Color.Transparent;
        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedPressedOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedHoverOverrideColors).Background = Color.FromArgb(105, 1, 149);
        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedHoverOverrideColors).Border = Color.Transparent;
        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedHoverOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedDisabledOverrideColors).Background = Color.FromArgb(237, 237, 237);
        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedDisabledOverrideColors).Border = Color.FromArgb(219, 219, 219);
        ((CustomCheckBoxStateColors)CheckBoxColors.CheckedDisabledOverrideColors).Checkmark = Color.FromArgb(188, 188, 188);

        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedOverrideColors).Background = Color.FromArgb(239, 199, 255);
        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedOverrideColors).Border = Color.FromArgb(156, 6, 220);
        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedOverrideColors).Checkmark = Color.Transparent;

        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedPressedOverrideColors).Background = Color.FromArgb(239, 199, 255);
        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedPressedOverrideColors).Border = Color.FromArgb(156, 6, 220);
        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedPressedOverrideColors).Checkmark = Color.Transparent;

        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedHoverOverrideColors).Background = Color.FromArgb(239, 199, 255);
        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedHoverOverrideColors).Border = Color.FromArgb(105, 1, 149);
        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedHoverOverrideColors).Checkmark = Color.Transparent;

        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedDisabledOverrideColors).Background = Color.FromArgb(237, 237, 237);
        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedDisabledOverrideColors).Border = Color.FromArgb(219, 219, 219);
        ((CustomCheckBoxStateColors)CheckBoxColors.UncheckedDisabledOverrideColors).Checkmark = Color.Transparent;

        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateOverrideColors).Background = Color.FromArgb(156, 6, 220);
        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateOverrideColors).Border = Color.Transparent;
        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminatePressedOverrideColors).Background = Color.FromArgb(156, 6, 220);
        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminatePressedOverrideColors).Border = Color.Transparent;
        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminatePressedOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateHoverOverrideColors).Background = Color.FromArgb(105, 1, 149);
        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateHoverOverrideColors).Border = Color.Transparent;
        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateHoverOverrideColors).Checkmark = Color.FromArgb(255, 255, 255);

        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateDisabledOverrideColors).Background = Color.FromArgb(237, 237, 237);
        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateDisabledOverrideColors).Border = Color.FromArgb(219, 219, 219);
        ((CustomCheckBoxStateColors)CheckBoxColors.IndeterminateDisabledOverrideColors).Checkmark = Color.FromArgb(188, 188, 188);

        // ReadFromCheckBoxColors is called only after all twenty-four check box states have been
        // written. Whatever it reads from CheckBoxColors therefore sees the final Cacao values.
        // Moving this call above the check box block would hand it the values from before those
        // writes.
        ToggleColors = new CustomToggleColors();
        ((CustomToggleColors)ToggleColors).ReadFromCheckBoxColors(CheckBoxColors);

        // Both flags turn on the main form's splitter lines and the horizontal top line. Those
        // lines are drawn in whichever line colors the consuming code chooses.
        ShowMainFormVerticalSplitterLines = true;
        ShowMainFormHorizontalTopLine = true;

        // Group headers use (53, 42, 36), slightly above the regular surface. Wizard headers use
        // the darker form background (31, 24, 20).
        GroupHeaderBackground = Color.FromArgb(53, 42, 36);
        GroupHeaderForeground = Color.FromArgb(242, 244, 248);
        WizardHeaderBackground = Color.FromArgb(31, 24, 20);
        WizardHeaderForeground = Color.FromArgb(242, 244, 248);

        // The tree view colors are written through casts after the CustomTreeViewColors
        // assignment. First-level nodes are drawn in (230, 200, 178), the link color, so the top
        // level stands apart from child nodes in (242, 244, 248). Item images go from (180, 146,
        // 124) to (243, 228, 216) when selected.
        TreeViewColors = new CustomTreeViewColors();
        ((CustomTreeViewColors)TreeViewColors).FirstLevelForeground = Color.FromArgb(230, 200, 178);
        ((CustomTreeViewColors)TreeViewColors).Foreground = Color.FromArgb(242, 244, 248);
        ((CustomTreeViewColors)TreeViewColors).Background = Color.FromArgb(43, 34, 29);
        ((CustomTreeViewColors)TreeViewColors).SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248);
        ((CustomTreeViewColors)TreeViewColors).SelectedItemForeground = Color.FromArgb(242, 244, 248);
        ((CustomTreeViewColors)TreeViewColors).SelectedItemBackgroundStart = Color.FromArgb(128, 88, 68);
        ((CustomTreeViewColors)TreeViewColors).SelectedItemBackgroundEnd = Color.FromArgb(128, 88, 68);
        ((CustomTreeViewColors)TreeViewColors).SelectedItemBorder = Color.FromArgb(208, 165, 138);
        ((CustomTreeViewColors)TreeViewColors).SelectedInactiveItemBackgroundStart = Color.FromArgb(62, 49, 41);
        ((CustomTreeViewColors)TreeViewColors).SelectedInactiveItemBackgroundEnd = Color.FromArgb(62, 49, 41);
        ((CustomTreeViewColors)TreeViewColors).SelectedInactiveItemBorder = Color.Transparent;
        ((CustomTreeViewColors)TreeViewColors).UseRoundedCornersForSelection = true;
        ((CustomTreeViewColors)TreeViewColors).NodeShowMoreForeground = Color.FromArgb(230, 200, 178);
        ((CustomTreeViewColors)TreeViewColors).UnselectableNodeForeground = Color.FromArgb(109, 109, 109);
        ((CustomTreeViewColors)TreeViewColors).ItemImageColor = Color.FromArgb(180, 146, 124);
        ((CustomTreeViewColors)TreeViewColors).SelectedItemImageColor = Color.FromArgb(243, 228, 216);
        ((CustomTreeViewColors)TreeViewColors).SelectedInactiveItemImageColor = Color.FromArgb(161, 148, 140);

        // A separate instance for the main-form tree. Its values repeat TreeViewColors except
        // Background, which is (31, 24, 20) here instead of (43, 34, 29) so the tree matches the
        // form background.
        MainFormTreeViewColors = new CustomTreeViewColors();
        ((CustomTreeViewColors)MainFormTreeViewColors).FirstLevelForeground = Color.FromArgb(230, 200, 178);
        ((CustomTreeViewColors)MainFormTreeViewColors).Foreground = Color.FromArgb(242, 244, 248);
        ((CustomTreeViewColors)MainFormTreeViewColors).Background = Color.FromArgb(31, 24, 20);
        ((CustomTreeViewColors)MainFormTreeViewColors).SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248);
        ((CustomTreeViewColors)MainFormTreeViewColors).SelectedItemForeground = Color.FromArgb(242, 244, 248);
        ((CustomTreeViewColors)MainFormTreeViewColors).SelectedItemBackgroundStart = Color.FromArgb(128, 88, 68);
        ((CustomTreeViewColors)MainFormTreeViewColors).SelectedItemBackgroundEnd = Color.FromArgb(128, 88, 68);
        ((CustomTreeViewColors)MainFormTreeViewColors).SelectedItemBorder = Color.FromArgb(208, 165, 138);
        ((CustomTreeViewColors)MainFormTreeViewColors).SelectedInactiveItemBackgroundStart = Color.FromArgb(62, 49, 41);
        ((CustomTreeViewColors)MainFormTreeViewColors).SelectedInactiveItemBackgroundEnd = Color.FromArgb(62, 49, 41);
        ((CustomTreeViewColors)MainFormTreeViewColors).SelectedInactiveItemBorder = Color.Transparent;
        ((CustomTreeViewColors)MainFormTreeViewColors).UseRoundedCornersForSelection = true;
        ((CustomTreeViewColors)MainFormTreeViewColors).NodeShowMoreForeground = Color.FromArgb(230, 200, 178);
        ((CustomTreeViewColors)MainFormTreeViewColors).UnselectableNodeForeground = Color.FromArgb(109, 109, 109);
        ((CustomTreeViewColors)MainFormTreeViewColors).ItemImageColor = Color.FromArgb(180, 146, 124);
        ((CustomTreeViewColors)MainFormTreeViewColors).SelectedItemImageColor = Color.FromArgb(243, 228, 216);
        ((CustomTreeViewColors)MainFormTreeViewColors).SelectedInactiveItemImageColor = Color.FromArgb(161, 148, 140);

        // The corner radius is set to 100, the same value used for message detail attachments,
        // categories and dots. Whether such a large value is clamped to the element's size is
        // decided by the drawing code.
        AttachmentCornerRadius = 100;
        // Attachments sit on the form background (31, 24, 20) with a (82, 65, 55) border. When
        // selected, the fill becomes (143, 101, 80) and the border becomes (174, 163, 157). Text
        // stays (242, 244, 248) in both states.
        AttachmentBackground = Color.FromArgb(31, 24, 20);
        AttachmentBorder = Color.FromArgb(82, 65, 55);
        AttachmentSelectedBorder = Color.FromArgb(174, 163, 157);
        AttachmentSelectedBackground = Color.FromArgb(143, 101, 80);
        AttachmentsInactiveArrows = Color.FromArgb(150, 136, 127);
        AttachmentText = Color.FromArgb(242, 244, 248);
        AttachmentSelectedText = Color.FromArgb(242, 244, 248);

        // The message detail attachments repeat every attachment value above. They are separate
        // properties, so each view can change independently.
        MessageDetailAttachmentCornerRadius = 100;
        MessageDetailAttachmentBorder = Color.FromArgb(82, 65, 55);
        MessageDetailAttachmentSelectedBorder = Color.FromArgb(174, 163, 157);
        MessageDetailAttachmentSelectedBackground = Color.FromArgb(143, 101, 80);
        MessageDetailAttachmentText = Color.FromArgb(242, 244, 248);
        MessageDetailAttachmentSelectedText = Color.FromArgb(242, 244, 248);
        MessageDetailAttachmentBackground = Color.FromArgb(31, 24, 20);

        // Category chips get the same radius value, 100, as attachments and dots.
        CategoryCornerRadius = 100;

        // The header icon goes from (174, 163, 157) to (242, 244, 248) on hover. Header and body
        // text are both (242, 244, 248), and secondary text is (185, 176, 170).
        NotificationWindowHeaderIconColor = Color.FromArgb(174, 163, 157);
        NotificationWindowHeaderIconOverColor = Color.FromArgb(242, 244, 248);
        NotificationWindowHeaderForeground = Color.FromArgb(242, 244, 248);
        NotificationWindowForeground = Color.FromArgb(242, 244, 248);
        NotificationWindowGrayText = Color.FromArgb(185, 176, 170);
        // The body is (43, 34, 29) and the header (31, 24, 20). Both gradients have equal start
        // and end, so the gradient angle of 0 set below makes no visible difference: a gradient
        // between identical colors is flat at any angle.
        NotificationWindowBackgroundStart = Color.FromArgb(43, 34, 29);
        NotificationWindowBackgroundEnd = Color.FromArgb(43, 34, 29);
        NotificationWindowHeaderStart = Color.FromArgb(31, 24, 20);
        NotificationWindowHeaderEnd = Color.FromArgb(31, 24, 20);
        NotificationWindowHeaderBorder = Color.Transparent;
        NotificationWindowBorder = Color.FromArgb(65, 51, 43);
        NotificationWindowBackgroundGradientAngle = 0;
        NotificationWindowUseRoundedCorners = true;

        // The unread and warning badges have Transparent backgrounds and outlines, so only their
        // text shows. The warning text is (240, 85, 93), which also colors recent counts, recent
        // dots, the calendar's current time line and the chat new message separator.
        UnreadCountBackground = Color.Transparent;
        UnreadCountWarningBackground = Color.Transparent;
        UnreadCountForeground = Color.FromArgb(230, 200, 178);
        UnreadCountWarningForeground = Color.FromArgb(240, 85, 93);
        UnreadCountOutline = Color.Transparent;
        UnreadCountWarningOutline = Color.Transparent;

        // The account warning (245, 166, 35) and its hover (247, 184, 74) stand outside the warm
        // dark palette. Hover raises each channel, which makes it lighter.
        AccountWarning = Color.FromArgb(245, 166, 35);
        AccountWarningHover = Color.FromArgb(247, 184, 74);

        // The recent count shows only its text (240, 85, 93); its background and outline are
        // Transparent. The recent dot is drawn filled in the same color, with radius 100.
        RecentCountForeground = Color.FromArgb(240, 85, 93);
        RecentCountBackground = Color.Transparent;
        RecentCountOutline = Color.Transparent;

        RecentDotBackground = Color.FromArgb(240, 85, 93);
        RecentDotOutline = Color.Transparent;
        RecentDotCornerRadius = 100;

        // Category tab badges put (240, 85, 93) recent text or (242, 244, 248) unread text on a
        // shared (72, 57, 48) fill, with Transparent outlines. Their radius of 4 is much smaller
        // than the 100 used for dots.
        CategoryTabRecentCountBadgeForeground = Color.FromArgb(240, 85, 93);
        CategoryTabUnreadCountBadgeForeground = Color.FromArgb(242, 244, 248);

        CategoryTabRecentCountBadgeBackground = Color.FromArgb(72, 57, 48);
        CategoryTabUnreadCountBadgeBackground = Color.FromArgb(72, 57, 48);

        CategoryTabRecentCountBadgeOutline = Color.Transparent;
        CategoryTabUnreadCountBadgeOutline = Color.Transparent;

        CategoryTabRecentCountBadgeCornerRadius = 4;
        CategoryTabUnreadCountBadgeCornerRadius = 4;

        // Both badges use the same vertical offset, 50, and the font size percentage below is 80.
        // Keeping the recent and unread values equal keeps the two badges aligned with each other.
        CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
        CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;

        CategoryTabCountBadgeFontSizePercentage = 80;

        // The recent dot is (240, 85, 93) and the unread dot is the accent (128, 88, 68). Both
        // have Transparent outlines and radius 100. Their shared diameter is 5 and their offsets
        // are 50.
        CategoryTabRecentDotBackground = Color.FromArgb(240, 85, 93);
        CategoryTabUnreadDotBackground = Color.FromArgb(128, 88, 68);
        CategoryTabRecentDotOutline = Color.Transparent;
        CategoryTabUnreadDotOutline = Color.Transparent;
        CategoryTabRecentDotCornerRadius = 100;
        CategoryTabUnreadDotCornerRadius = 100;
        CategoryTabDotDiameter = 5;
        CategoryTabRecentDotVerticalOffsetPercentage = 50;
        CategoryTabUnreadDotVerticalOffsetPercentage = 50;

        // The widget header, background and border are all (23, 18, 15), so the border does not
        // stand out from the body. Two header font colors are defined: a light one (224, 220, 218)
        // and a dark one (23, 18, 15).
        WidgetHeaderStart = Color.FromArgb(23, 18, 15);
        WidgetHeaderEnd = Color.FromArgb(23, 18, 15);
        WidgetHeaderFontColorDark = Color.FromArgb(224, 220, 218);
        WidgetHeaderFontColorLight = Color.FromArgb(23, 18, 15);

        WidgetBackgroundStart = Color.FromArgb(23, 18, 15);
        WidgetBackgroundEnd = Color.FromArgb(23, 18, 15);
        WidgetBorder = Color.FromArgb(23, 18, 15);

        // The main calendar colors are written through casts after the CustomCalendarColors
        // assignment. Working hours, the background and the subheader share (37, 29, 24), and
        // non-working hours are darker at (31, 24, 20). The strong, very light and dark grid lines
        // all use (65, 51, 43); only the light line differs, at (53, 42, 36).
        CalendarColors = new CustomCalendarColors();
        ((CustomCalendarColors)CalendarColors).AllDayBackground = Color.FromArgb(43, 34, 29);
        ((CustomCalendarColors)CalendarColors).HeaderBackgroundStart = Color.FromArgb(31, 24, 20);
        ((CustomCalendarColors)CalendarColors).HeaderBackgroundEnd = Color.FromArgb(31, 24, 20);
        ((CustomCalendarColors)CalendarColors).TodayHeaderBackgroundStart = Color.FromArgb(62, 49, 41);
        ((CustomCalendarColors)CalendarColors).TodayHeaderBackgroundEnd = Color.FromArgb(62, 49, 41);
        ((CustomCalendarColors)CalendarColors).HoursBackground = Color.FromArgb(43, 34, 29);
        ((CustomCalendarColors)CalendarColors).MainNavigationBackground = Color.FromArgb(43, 34, 29);
        ((CustomCalendarColors)CalendarColors).MainNavigationForeground = Color.FromArgb(242, 244, 248);
        ((CustomCalendarColors)CalendarColors).HeaderFontColor = Color.FromArgb(242, 244, 248);
        ((CustomCalendarColors)CalendarColors).TodayHeaderFontColor = Color.FromArgb(242, 244, 248);
        ((CustomCalendarColors)CalendarColors).SubheaderBackground = Color.FromArgb(37, 29, 24); // Background behind all-day events, tasks and what's next
        ((CustomCalendarColors)CalendarColors).Background = Color.FromArgb(37, 29, 24);
        ((CustomCalendarColors)CalendarColors).WorkingHoursBackground = Color.FromArgb(37, 29, 24);
        ((CustomCalendarColors)CalendarColors).NonWorkingHoursBackground = Color.FromArgb(31, 24, 20);
        ((CustomCalendarColors)CalendarColors).AllDayFontColor = Color.FromArgb(242, 244, 248);
        ((CustomCalendarColors)CalendarColors).HoursFontColor = Color.FromArgb(242, 244, 248);
        ((CustomCalendarColors)CalendarColors).SelectedDayBackground = Color.FromArgb(128, 88, 68);
        ((CustomCalendarColors)CalendarColors).GridStrongLine = Color.FromArgb(65, 51, 43);
        ((CustomCalendarColors)CalendarColors).GridLightLine = Color.FromArgb(53, 42, 36);
        ((CustomCalendarColors)CalendarColors).GridVeryLightLine = Color.FromArgb(65, 51, 43);
        ((CustomCalendarColors)CalendarColors).GridDarkLine = Color.FromArgb(65, 51, 43);
        ((CustomCalendarColors)CalendarColors).MonthViewHeaderWeekNumbersColor = Color.FromArgb(129, 115, 106);
        ((CustomCalendarColors)CalendarColors).MonthViewTodayBorder = Color.FromArgb(208, 165, 138);
        ((CustomCalendarColors)CalendarColors).MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248);
        ((CustomCalendarColors)CalendarColors).MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248);
        ((CustomCalendarColors)CalendarColors).MonthViewDayHeaderStart = Color.Transparent;
        ((CustomCalendarColors)CalendarColors).MonthViewDayHeaderEnd = Color.Transparent;
        ((CustomCalendarColors)CalendarColors).EvenMonthBackground = Color.FromArgb(43, 34, 29);
        ((CustomCalendarColors)CalendarColors).HeaderBorder = Color.FromArgb(93, 74, 62);
        ((CustomCalendarColors)CalendarColors).CurrentTimeLine = Color.FromArgb(240, 85, 93);
        ((CustomCalendarColors)CalendarColors).SelectedEventBorder = Color.FromArgb(242, 244, 248);
        ((CustomCalendarColors)CalendarColors).InvitationBorder = Color.FromArgb(23, 18, 15);
        ((CustomCalendarColors)CalendarColors).RenderEventInvitationsBorders = true;
        ((CustomCalendarColors)CalendarColors).RenderEventBorders = true;
        ((CustomCalendarColors)CalendarColors).HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255);
        ((CustomCalendarColors)CalendarColors).HeaderTodayCircleColor = Color.FromArgb(128, 88, 68);
        ((CustomCalendarColors)CalendarColors).TodayLinkColor = Color.FromArgb(230, 200, 178);
        ((CustomCalendarColors)CalendarColors).MoreEventsLinkColor = Color.FromArgb(230, 200, 178);
        ((CustomCalendarColors)CalendarColors).UseTransparencyForUnselectedEvents = false;
        ((CustomCalendarColors)CalendarColors).UseLinearGradientsForEvents = false;
        ((CustomCalendarColors)CalendarColors).AllAttendeesFreebusyBackground = Color.FromArgb(28, 22, 19);
        ((CustomCalendarColors)CalendarColors).AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248);

        // The sidebar calendar colors repeat every value of CalendarColors field for field but
        // live in a separate instance. Editing one calendar leaves the other unchanged, so a
        // palette-wide change has to be made in both blocks.
        SidebarCalendarColors = new CustomCalendarColors();
        ((CustomCalendarColors)SidebarCalendarColors).AllDayBackground = Color.FromArgb(43, 34, 29);
        ((CustomCalendarColors)SidebarCalendarColors).HeaderBackgroundStart = Color.FromArgb(31, 24, 20);
        ((CustomCalendarColors)SidebarCalendarColors).HeaderBackgroundEnd = Color.FromArgb(31, 24, 20);
        ((CustomCalendarColors)SidebarCalendarColors).TodayHeaderBackgroundStart = Color.FromArgb(62, 49, 41);
        ((CustomCalendarColors)SidebarCalendarColors).TodayHeaderBackgroundEnd = Color.FromArgb(62, 49, 41);
        ((CustomCalendarColors)SidebarCalendarColors).HoursBackground = Color.FromArgb(43, 34, 29);
        ((CustomCalendarColors)SidebarCalendarColors).MainNavigationBackground = Color.FromArgb(43, 34, 29);
        ((CustomCalendarColors)SidebarCalendarColors).MainNavigationForeground = Color.FromArgb(242, 244, 248);
        ((CustomCalendarColors)SidebarCalendarColors).HeaderFontColor = Color.FromArgb(242, 244, 248);
        ((CustomCalendarColors)SidebarCalendarColors).TodayHeaderFontColor = Color.FromArgb(242, 244, 248);
        ((CustomCalendarColors)SidebarCalendarColors).SubheaderBackground = Color.FromArgb(37, 29, 24); // Background behind all-day events, tasks and what's next
        ((CustomCalendarColors)SidebarCalendarColors).Background = Color.FromArgb(37, 29, 24);
        ((CustomCalendarColors)SidebarCalendarColors).WorkingHoursBackground = Color.FromArgb(37, 29, 24);
        ((CustomCalendarColors)SidebarCalendarColors).NonWorkingHoursBackground = Color.FromArgb(31, 24, 20);
        ((CustomCalendarColors)SidebarCalendarColors).AllDayFontColor = Color.FromArgb(242, 244, 248);
        ((CustomCalendarColors)SidebarCalendarColors).HoursFontColor = Color.FromArgb(242, 244, 248);
        ((CustomCalendarColors)SidebarCalendarColors).SelectedDayBackground = Color.FromArgb(128, 88, 68);
        ((CustomCalendarColors)SidebarCalendarColors).GridStrongLine = Color.FromArgb(65, 51, 43);
        ((CustomCalendarColors)SidebarCalendarColors).GridLightLine = Color.FromArgb(53, 42, 36);
        ((CustomCalendarColors)SidebarCalendarColors).GridVeryLightLine = Color.FromArgb(65, 51, 43);
        ((CustomCalendarColors)SidebarCalendarColors).GridDarkLine = Color.FromArgb(65, 51, 43);
        ((CustomCalendarColors)SidebarCalendarColors).MonthViewHeaderWeekNumbersColor = Color.FromArgb(129, 115, 106);
        ((CustomCalendarColors)SidebarCalendarColors).MonthViewTodayBorder = Color.FromArgb(208, 165, 138);
        ((CustomCalendarColors)SidebarCalendarColors).MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248);
        ((CustomCalendarColors)SidebarCalendarColors).MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248);
        ((CustomCalendarColors)SidebarCalendarColors).MonthViewDayHeaderStart = Color.Transparent;
        ((CustomCalendarColors)SidebarCalendarColors).MonthViewDayHeaderEnd = Color.Transparent;
        ((CustomCalendarColors)SidebarCalendarColors).EvenMonthBackground = Color.FromArgb(43, 34, 29);
        ((CustomCalendarColors)SidebarCalendarColors).HeaderBorder = Color.FromArgb(93, 74, 62);
        ((CustomCalendarColors)SidebarCalendarColors).CurrentTimeLine = Color.FromArgb(240, 85, 93);
        ((CustomCalendarColors)SidebarCalendarColors).SelectedEventBorder = Color.FromArgb(242, 244, 248);
        ((CustomCalendarColors)SidebarCalendarColors).InvitationBorder = Color.FromArgb(23, 18, 15);
        ((CustomCalendarColors)SidebarCalendarColors).RenderEventInvitationsBorders = true;
        ((CustomCalendarColors)SidebarCalendarColors).RenderEventBorders = true;
        ((CustomCalendarColors)SidebarCalendarColors).HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255);
        ((CustomCalendarColors)SidebarCalendarColors).HeaderTodayCircleColor = Color.FromArgb(128, 88, 68);
        ((CustomCalendarColors)SidebarCalendarColors).TodayLinkColor = Color.FromArgb(230, 200, 178);
        ((CustomCalendarColors)SidebarCalendarColors).MoreEventsLinkColor = Color.FromArgb(230, 200, 178);
        ((CustomCalendarColors)SidebarCalendarColors).UseTransparencyForUnselectedEvents = false;
        ((CustomCalendarColors)SidebarCalendarColors).UseLinearGradientsForEvents = false;
        ((CustomCalendarColors)SidebarCalendarColors).AllAttendeesFreebusyBackground = Color.FromArgb(28, 22, 19);
        ((CustomCalendarColors)SidebarCalendarColors).AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248);

        // The date picker drop-down calendar uses the regular surface (43, 34, 29). Hover and
        // today share the accent (128, 88, 68). Selection is the quieter (65, 51, 43), used for
        // both its fill and its border.
        DateTimePickerCalendarColors = new CustomMonthCalendarColors();
        ((CustomMonthCalendarColors)DateTimePickerCalendarColors).Arrow = Color.FromArgb(196, 188, 184);
        ((CustomMonthCalendarColors)DateTimePickerCalendarColors).Background = Color.FromArgb(43, 34, 29);
        ((CustomMonthCalendarColors)DateTimePickerCalendarColors).Foreground = Color.FromArgb(242, 244, 248);
        ((CustomMonthCalendarColors)DateTimePickerCalendarColors).HeaderForeground = Color.FromArgb(242, 244, 248);
        ((CustomMonthCalendarColors)DateTimePickerCalendarColors).HigherViewHeaderForeground = Color.FromArgb(230, 200, 178);
        ((CustomMonthCalendarColors)DateTimePickerCalendarColors).HoverBackground = Color.FromArgb(128, 88, 68);
        ((CustomMonthCalendarColors)DateTimePickerCalendarColors).InactiveForeground = Color.FromArgb(196, 188, 184);
        ((CustomMonthCalendarColors)DateTimePickerCalendarColors).SelectionBackground = Color.FromArgb(65, 51, 43);
        ((CustomMonthCalendarColors)DateTimePickerCalendarColors).SelectionBorder = Color.FromArgb(65, 51, 43);
        ((CustomMonthCalendarColors)DateTimePickerCalendarColors).SelectionForeground = Color.FromArgb(242, 244, 248);
        ((CustomMonthCalendarColors)DateTimePickerCalendarColors).TodayBackground = Color.FromArgb(128, 88, 68);
        ((CustomMonthCalendarColors)DateTimePickerCalendarColors).TodayForeground = Color.FromArgb(255, 255, 255);
        ((CustomMonthCalendarColors)DateTimePickerCalendarColors).TodayLinkForeground = Color.FromArgb(230, 200, 178);

        // The sidebar date selector matches the date picker except in two fields: Background (31,
        // 24, 20) instead of (43, 34, 29), and HeaderForeground (196, 188, 184) instead of (242,
        // 244, 248).
        SidebarDateSelectorColors = new CustomMonthCalendarColors();
        ((CustomMonthCalendarColors)SidebarDateSelectorColors).Arrow = Color.FromArgb(196, 188, 184);
        ((CustomMonthCalendarColors)SidebarDateSelectorColors).Background = Color.FromArgb(31, 24, 20);
        ((CustomMonthCalendarColors)SidebarDateSelectorColors).Foreground = Color.FromArgb(242, 244, 248);
        ((CustomMonthCalendarColors)SidebarDateSelectorColors).HeaderForeground = Color.FromArgb(196, 188, 184);
        ((CustomMonthCalendarColors)SidebarDateSelectorColors).HigherViewHeaderForeground = Color.FromArgb(230, 200, 178);
        ((CustomMonthCalendarColors)SidebarDateSelectorColors).HoverBackground = Color.FromArgb(128, 88, 68);
        ((CustomMonthCalendarColors)SidebarDateSelectorColors).InactiveForeground = Color.FromArgb(196, 188, 184);
        ((CustomMonthCalendarColors)SidebarDateSelectorColors).SelectionBackground = Color.FromArgb(65, 51, 43);
        ((CustomMonthCalendarColors)SidebarDateSelectorColors).SelectionBorder = Color.FromArgb(65, 51, 43);
        ((CustomMonthCalendarColors)SidebarDateSelectorColors).SelectionForeground = Color.FromArgb(242, 244, 248);
        ((CustomMonthCalendarColors)SidebarDateSelectorColors).TodayBackground = Color.FromArgb(128, 88, 68);
        ((CustomMonthCalendarColors)SidebarDateSelectorColors).TodayForeground = Color.FromArgb(255, 255, 255);
        ((CustomMonthCalendarColors)SidebarDateSelectorColors).TodayLinkForeground = Color.FromArgb(230, 200, 178);

        // The dragged task pointer uses the warning red (240, 85, 93) so it stands out against the
        // (31, 24, 20) tasks header.
        CalendarTasksHeaderBackground = Color.FromArgb(31, 24, 20);
        CalendarTasksDraggedTaskPointer = Color.FromArgb(240, 85, 93);
        DateSelectorForeground = Color.FromArgb(242, 244, 248);
        // These date selector colors are theme-level properties, separate from the month calendar
        // objects above, although the selection values (65, 51, 43) match theirs. Start and End
        // are equal, so the selection fill is flat. Rounded corners are enabled by the flag below.
        DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(82, 65, 55);
        DateSelectorWeekNumbers = Color.FromArgb(174, 163, 157);
        DateSelectorInactiveForeground = Color.FromArgb(196, 188, 184);
        DateSelectorSelectionBorder = Color.FromArgb(65, 51, 43);
        DateSelectorSelectionBackgroundStart = Color.FromArgb(65, 51, 43);
        DateSelectorSelectionBackgroundEnd = Color.FromArgb(65, 51, 43);
        UseRoundedCornersForDateSelector = true;

        // Business cards and attachment cards use identical values with a visible (82, 65, 55)
        // border. Each is its own CustomItemCardsColors instance, written through casts after its
        // assignment.
        BusinessCardsColors = new CustomItemCardsColors();
        ((CustomItemCardsColors)BusinessCardsColors).CardsForeground = Color.FromArgb(242, 244, 248);
        ((CustomItemCardsColors)BusinessCardsColors).CardsBorder = Color.FromArgb(82, 65, 55);
        ((CustomItemCardsColors)BusinessCardsColors).CardsSelectedBorder = Color.FromArgb(208, 165, 138);
        ((CustomItemCardsColors)BusinessCardsColors).CardsSelectedBackground = Color.FromArgb(128, 88, 68);
        ((CustomItemCardsColors)BusinessCardsColors).CardsSelectedInactiveBackground = Color.FromArgb(62, 49, 41);
        ((CustomItemCardsColors)BusinessCardsColors).Background = Color.FromArgb(43, 34, 29);
        ((CustomItemCardsColors)BusinessCardsColors).CardsBackground = Color.FromArgb(43, 34, 29);
        ((CustomItemCardsColors)BusinessCardsColors).CardsHorizontalLine = Color.Transparent;

        // Same values as BusinessCardsColors, in a separate instance.
        AttachmentCardsColors = new CustomItemCardsColors();
        ((CustomItemCardsColors)AttachmentCardsColors).CardsForeground = Color.FromArgb(242, 244, 248);
        ((CustomItemCardsColors)AttachmentCardsColors).CardsBorder = Color.FromArgb(82, 65, 55);
        ((CustomItemCardsColors)AttachmentCardsColors).CardsSelectedBorder = Color.FromArgb(208, 165, 138);
        ((CustomItemCardsColors)AttachmentCardsColors).CardsSelectedBackground = Color.FromArgb(128, 88, 68);
        ((CustomItemCardsColors)AttachmentCardsColors).CardsSelectedInactiveBackground = Color.FromArgb(62, 49, 41);
        ((CustomItemCardsColors)AttachmentCardsColors).Background = Color.FromArgb(43, 34, 29);
        ((CustomItemCardsColors)AttachmentCardsColors).CardsBackground = Color.FromArgb(43, 34, 29);
        ((CustomItemCardsColors)AttachmentCardsColors).CardsHorizontalLine = Color.Transparent;

        // The generic cards differ from business cards only in CardsBorder, which is Transparent
        // here. An unselected card is therefore outlined only by its contrast with the background.
        CardsColors = new CustomItemCardsColors();
        ((CustomItemCardsColors)CardsColors).CardsForeground = Color.FromArgb(242, 244, 248);
        ((CustomItemCardsColors)CardsColors).CardsBorder = Color.Transparent;
        ((CustomItemCardsColors)CardsColors).CardsSelectedBorder = Color.FromArgb(208, 165, 138);
        ((CustomItemCardsColors)CardsColors).CardsSelectedBackground = Color.FromArgb(128, 88, 68);
        ((CustomItemCardsColors)CardsColors).CardsSelectedInactiveBackground = Color.FromArgb(62, 49, 41);
        ((CustomItemCardsColors)CardsColors).Background = Color.FromArgb(43, 34, 29);
        ((CustomItemCardsColors)CardsColors).CardsBackground = Color.FromArgb(43, 34, 29);
        ((CustomItemCardsColors)CardsColors).CardsHorizontalLine = Color.Transparent;

        // Wizard cards sit on (62, 49, 41) with a Transparent card background, so each card shows
        // the wizard background through it. The card border is Transparent as well.
        WizardCardsColors = new CustomItemCardsColors();
        ((CustomItemCardsColors)WizardCardsColors).CardsForeground = Color.FromArgb(242, 244, 248);
        ((CustomItemCardsColors)WizardCardsColors).CardsBorder = Color.Transparent;
        ((CustomItemCardsColors)WizardCardsColors).CardsSelectedBorder = Color.FromArgb(208, 165, 138);
        ((CustomItemCardsColors)WizardCardsColors).CardsSelectedBackground = Color.FromArgb(128, 88, 68);
        ((CustomItemCardsColors)WizardCardsColors).CardsSelectedInactiveBackground = Color.FromArgb(62, 49, 41);
        ((CustomItemCardsColors)WizardCardsColors).Background = Color.FromArgb(62, 49, 41);
        ((CustomItemCardsColors)WizardCardsColors).CardsBackground = Color.Transparent;
        ((CustomItemCardsColors)WizardCardsColors).CardsHorizontalLine = Color.Transparent;

        // Contact selector items get the darkest fill (23, 18, 15) on a Transparent selector
        // background. Item and selector text share (161, 148, 140).
        ContactsSelectorItemBackground = Color.FromArgb(23, 18, 15);
        ContactsSelectorItemForeground = Color.FromArgb(161, 148, 140);
        ContactsSelectorForeground = Color.FromArgb(161, 148, 140);
        ContactsSelectorBackground = Color.Transparent;

        // Infinite and regular progress both draw the accent. Their tracks differ: (23, 18, 15)
        // for infinite, (62, 49, 41) for regular. The spinning wheel uses the same accent.
        ProgressBarInfiniteProgress = Color.FromArgb(208, 165, 138);
        ProgressBarInfiniteProgressBackground = Color.FromArgb(23, 18, 15);
        ProgressBarProgress = Color.FromArgb(208, 165, 138);
        ProgressBarBackground = Color.FromArgb(62, 49, 41);

        SpinningWheelForeground = Color.FromArgb(208, 165, 138);

        // False selects the themed scrollbar, whose thumb colors follow. The thumb lightens on
        // hover from (93, 74, 62) to (117, 104, 95).
        UseSystemScrollbar = false;

        ScrollbarThumb = Color.FromArgb(93, 74, 62);
        ScrollbarThumbHover = Color.FromArgb(117, 104, 95);
        // The slider thumb is light (242, 244, 248). The filled bar is the accent and the empty
        // bar (117, 104, 95). Tab pages sit on the regular surface (43, 34, 29).
        SliderThumb = Color.FromArgb(242, 244, 248);
        SliderBarBackground = Color.FromArgb(117, 104, 95);
        SliderBar = Color.FromArgb(208, 165, 138);
        TabPageForeColor = Color.FromArgb(242, 244, 248);
        TabPageBackColor = Color.FromArgb(43, 34, 29);

        // Every tab state uses white text on a Transparent back, and the border is Transparent.
        // The accent underline is the only non-transparent tab color here. TabSpace is 6.
        TabColors = new CustomTabColors();
        ((CustomTabColors)TabColors).TabForeColor = Color.FromArgb(255, 255, 255);
        ((CustomTabColors)TabColors).TabBackColor = Color.Transparent;
        ((CustomTabColors)TabColors).TabInactiveForeColor = Color.FromArgb(255, 255, 255);
        ((CustomTabColors)TabColors).TabInactiveBackColor = Color.Transparent;
        ((CustomTabColors)TabColors).TabHoverForeColor = Color.FromArgb(255, 255, 255);
        ((CustomTabColors)TabColors).TabHoverBackColor = Color.Transparent;
        ((CustomTabColors)TabColors).TabUnderlineColor = Color.FromArgb(208, 165, 138);
        ((CustomTabColors)TabColors).TabBorderColor = Color.Transparent;
        ((CustomTabColors)TabColors).TabSpace = 6;

        // The sidebar tab colors repeat TabColors exactly, in a separate instance.
        SidebarTabColors = new CustomTabColors();
        ((CustomTabColors)SidebarTabColors).TabForeColor = Color.FromArgb(255, 255, 255);
        ((CustomTabColors)SidebarTabColors).TabBackColor = Color.Transparent;
        ((CustomTabColors)SidebarTabColors).TabInactiveForeColor = Color.FromArgb(255, 255, 255);
        ((CustomTabColors)SidebarTabColors).TabInactiveBackColor = Color.Transparent;
        ((CustomTabColors)SidebarTabColors).TabHoverForeColor = Color.FromArgb(255, 255, 255);
        ((CustomTabColors)SidebarTabColors).TabHoverBackColor = Color.Transparent;
        ((CustomTabColors)SidebarTabColors).TabUnderlineColor = Color.FromArgb(208, 165, 138);
        ((CustomTabColors)SidebarTabColors).TabBorderColor = Color.Transparent;
        ((CustomTabColors)SidebarTabColors).TabSpace = 6;

        // The collapsed and expanded headers, both borders and the body of the account wizard box
        // all share (62, 49, 41). Within these values, expanding or collapsing does not change the
        // box's colors. Spacing is 8.
        AccountWizardBoxHeaderCollapsed = Color.FromArgb(62, 49, 41);
        AccountWizardBoxHeaderExpanded = Color.FromArgb(62, 49, 41);
        AccountWizardBoxBorderCollapsed = Color.FromArgb(62, 49, 41);
        AccountWizardBoxBorderExpanded = Color.FromArgb(62, 49, 41);
        AccountWizardBoxBackground = Color.FromArgb(62, 49, 41);
        AccountWizardBoxHeaderIconColor = Color.FromArgb(161, 148, 140);
        AccountWizardBoxSpacing = 8;

        // Popups use (72, 57, 48), lighter than the popup form background (43, 34, 29) set
        // earlier. Text is (242, 244, 248).
        PopupBackground = Color.FromArgb(72, 57, 48);
        PopupText = Color.FromArgb(242, 244, 248);

        // The general rounded corner radius is 8, the same value given to
        // ChatMessageSendButtonCornerRadius.
        RoundedCornersRadius = 8;

        // After this assignment the code reads ButtonColors, HighlightedButtonColors and
        // UnderlinedButtonColors from the new CustomToolStripColors. It casts them to
        // CustomButtonColors and CustomUnderlinedButtonColors, relying on that object to hold
        // instances of those types. The separator color after the underlined block is written
        // through a cast of ToolStripColors itself.
        ToolStripColors = new CustomToolStripColors();

        // The local aliases the tool strip's own button colors object, so these writes change
        // ToolStripColors directly. AIChatSuggestionHoverBackground, near the end of the
        // constructor, reads ButtonHoverBackColor (118, 88, 70) back from this object.
        var buttonColors = (CustomButtonColors)ToolStripColors.ButtonColors;

        buttonColors.ButtonDropDownSplitLineColor = Color.FromArgb(82, 65, 55);
        buttonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
        buttonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(230, 200, 178);
        buttonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
        buttonColors.ButtonDropDownSplitLineDisabledColor = Color.Transparent;
        buttonColors.ButtonInvertDropDownArrow = true;
        buttonColors.ButtonCheckedInvertDropDownArrow = true;
        buttonColors.ButtonPressedInvertDropDownArrow = true;
        buttonColors.ButtonHoverInvertDropDownArrow = true;
        buttonColors.ButtonDisabledInvertDropDownArrow = false;
        // Tool strip buttons have a filled (53, 42, 36) back with a (82, 65, 55) border. Hover,
        // pressed and checked switch the border to the accent. Checked and pressed share the fill
        // (103, 69, 50). A disabled button keeps a (117, 104, 95) border on a Transparent back.
        buttonColors.ButtonBackColor = Color.FromArgb(53, 42, 36);
        buttonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
        buttonColors.ButtonHoverBackColor = Color.FromArgb(118, 88, 70);
        buttonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
        buttonColors.ButtonBorderColor = Color.FromArgb(82, 65, 55);
        buttonColors.ButtonBorderHoverColor = Color.FromArgb(208, 165, 138);
        buttonColors.ButtonBorderPressedColor = Color.FromArgb(208, 165, 138);
        buttonColors.ButtonBorderCheckedColor = Color.FromArgb(208, 165, 138);
        buttonColors.ButtonBorderDisabledColor = Color.FromArgb(117, 104, 95);
        buttonColors.ButtonCheckedBackColor = Color.FromArgb(103, 69, 50);
        buttonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
        buttonColors.ButtonPressedBackColor = Color.FromArgb(103, 69, 50);
        buttonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
        buttonColors.ButtonDisabledBackColor = Color.Transparent;
        buttonColors.ButtonDisabledTextColor = Color.FromArgb(117, 104, 95);
        buttonColors.ButtonInvertImage = true;
        buttonColors.ButtonCheckedInvertImage = true;
        buttonColors.ButtonPressedInvertImage = true;
        buttonColors.ButtonHoverInvertImage = true;
        buttonColors.ButtonDisabledInvertImage = false;

        // The highlighted tool strip button uses the accent (128, 88, 68) as its normal fill and
        // Transparent borders in every state. Hover moves to (118, 88, 70), and checked or pressed
        // to (103, 69, 50).
        var highlightedButtonColors = (CustomButtonColors)ToolStripColors.HighlightedButtonColors;

        highlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(103, 69, 50);
        highlightedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
        highlightedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(103, 69, 50);
        highlightedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
        highlightedButtonColors.ButtonDropDownSplitLineDisabledColor = Color.Transparent;
        highlightedButtonColors.ButtonInvertDropDownArrow = true;
        highlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
        highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
        highlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
        highlightedButtonColors.ButtonDisabledInvertDropDownArrow = true;
        highlightedButtonColors.ButtonBackColor = Color.FromArgb(128, 88, 68);
        highlightedButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
        highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(118, 88, 70);
        highlightedButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
        highlightedButtonColors.ButtonBorderColor = Color.Transparent;
        highlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
        highlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
        highlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
        highlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
        highlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(103, 69, 50);
        highlightedButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
        highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(103, 69, 50);
        highlightedButtonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
        highlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(73, 52, 42);
        highlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(117, 104, 95);
        highlightedButtonColors.ButtonInvertImage = true;
        highlightedButtonColors.ButtonCheckedInvertImage = true;
        highlightedButtonColors.ButtonPressedInvertImage = true;
        highlightedButtonColors.ButtonHoverInvertImage = true;
        highlightedButtonColors.ButtonDisabledInvertImage = false;

        // The underlined tool strip buttons are Transparent for every back and border, and the
        // normal underline is Transparent. Hover, checked and pressed show only an accent
        // underline, since their text stays (242, 244, 248). A disabled button differs only by its
        // (117, 104, 95) text.
        var caramelShellButtonColors = (CustomUnderlinedButtonColors)ToolStripColors.UnderlinedButtonColors;
        caramelShellButtonColors.ButtonUnderline = Color.Transparent;
        caramelShellButtonColors.ButtonHoverUnderline = Color.FromArgb(208, 165, 138);
        caramelShellButtonColors.ButtonCheckedUnderline = Color.FromArgb(208, 165, 138);
        caramelShellButtonColors.ButtonPressedUnderline = Color.FromArgb(208, 165, 138);

        caramelShellButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;
        caramelShellButtonColors.ButtonDropDownSplitLineHoverColor = Color.Transparent;
        caramelShellButtonColors.ButtonDropDownSplitLinePressedColor = Color.Transparent;
        caramelShellButtonColors.ButtonDropDownSplitLineCheckedColor = Color.Transparent;
        caramelShellButtonColors.ButtonDropDownSplitLineDisabledColor = Color.Transparent;
        caramelShellButtonColors.ButtonInvertDropDownArrow = true;
        caramelShellButtonColors.ButtonCheckedInvertDropDownArrow = true;
        caramelShellButtonColors.ButtonPressedInvertDropDownArrow = true;
        caramelShellButtonColors.ButtonHoverInvertDropDownArrow = true;
        caramelShellButtonColors.ButtonDisabledInvertDropDownArrow = false;
        caramelShellButtonColors.ButtonBackColor = Color.Transparent;
        caramelShellButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
        caramelShellButtonColors.ButtonHoverBackColor = Color.Transparent;
        caramelShellButtonColors.ButtonHoverTextColor = Color.FromArgb(242, 244, 248);
        caramelShellButtonColors.ButtonBorderColor = Color.Transparent;
        caramelShellButtonColors.ButtonBorderHoverColor = Color.Transparent;
        caramelShellButtonColors.ButtonBorderPressedColor = Color.Transparent;
        caramelShellButtonColors.ButtonBorderCheckedColor = Color.Transparent;
        caramelShellButtonColors.ButtonBorderDisabledColor = Color.Transparent;
        caramelShellButtonColors.ButtonCheckedBackColor = Color.Transparent;
        caramelShellButtonColors.ButtonCheckedTextColor = Color.FromArgb(242, 244, 248);
        caramelShellButtonColors.ButtonPressedBackColor = Color.Transparent;
        caramelShellButtonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
        caramelShellButtonColors.ButtonDisabledBackColor = Color.Transparent;
        caramelShellButtonColors.ButtonDisabledTextColor = Color.FromArgb(117, 104, 95);
        caramelShellButtonColors.ButtonInvertImage = true;
        caramelShellButtonColors.ButtonCheckedInvertImage = true;
        caramelShellButtonColors.ButtonPressedInvertImage = true;
        caramelShellButtonColors.ButtonHoverInvertImage = true;
        caramelShellButtonColors.ButtonDisabledInvertImage = false;

        ((CustomToolStripColors)ToolStripColors).SeparatorColor = Color.FromArgb(82, 65, 55);

        // A separate CustomUnderlinedButtonColors for the sidebar selector, with the same
        // underline values as the tool strip set. Unlike that set, it adds fills: hover (46, 42,
        // 39), and checked or pressed (23, 18, 15). Pressed text turns to the accent.
        SidebarSelectorButtonColors = new CustomUnderlinedButtonColors();
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonUnderline = Color.Transparent;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonHoverUnderline = Color.FromArgb(208, 165, 138);
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonCheckedUnderline = Color.FromArgb(208, 165, 138);
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonPressedUnderline = Color.FromArgb(208, 165, 138);

        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDropDownSplitLineColor = Color.Transparent;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDropDownSplitLineHoverColor = Color.Transparent;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDropDownSplitLinePressedColor = Color.Transparent;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDropDownSplitLineCheckedColor = Color.Transparent;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDropDownSplitLineDisabledColor = Color.Transparent;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonInvertDropDownArrow = true;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonCheckedInvertDropDownArrow = true;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonPressedInvertDropDownArrow = true;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonHoverInvertDropDownArrow = true;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDisabledInvertDropDownArrow = false;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonBackColor = Color.Transparent;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonTextColor = Color.FromArgb(242, 244, 248);
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonHoverBackColor = Color.FromArgb(46, 42, 39);
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonBorderColor = Color.Transparent;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonBorderHoverColor = Color.Transparent;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonBorderPressedColor = Color.Transparent;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonBorderCheckedColor = Color.Transparent;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonBorderDisabledColor = Color.Transparent;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonCheckedBackColor = Color.FromArgb(23, 18, 15);
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonPressedBackColor = Color.FromArgb(23, 18, 15);
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonPressedTextColor = Color.FromArgb(208, 165, 138);
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDisabledBackColor = Color.Transparent;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDisabledTextColor = Color.FromArgb(117, 104, 95);
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonInvertImage = true;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonCheckedInvertImage = true;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonPressedInvertImage = true;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonHoverInvertImage = true;
        ((CustomUnderlinedButtonColors)SidebarSelectorButtonColors).ButtonDisabledInvertImage = false;

        // The general button colors: a filled (72, 57, 48) back with a (93, 74, 62) border that
        // becomes Transparent in every other state. Hover is (118, 88, 70), checked (103, 69, 50),
        // pressed (60, 48, 40) and disabled (53, 42, 36).
        ButtonColors = new CustomButtonColors();
        ((CustomButtonColors)ButtonColors).ButtonDropDownSplitLineColor = Color.Transparent;
        ((CustomButtonColors)ButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
        ((CustomButtonColors)ButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(107, 85, 72);
        ((CustomButtonColors)ButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
        ((CustomButtonColors)ButtonColors).ButtonDropDownSplitLineDisabledColor = Color.Transparent;
        ((CustomButtonColors)ButtonColors).ButtonInvertDropDownArrow = true;
        ((CustomButtonColors)ButtonColors).ButtonCheckedInvertDropDownArrow = true;
        ((CustomButtonColors)ButtonColors).ButtonPressedInvertDropDownArrow = true;
        ((CustomButtonColors)ButtonColors).ButtonHoverInvertDropDownArrow = true;
        ((CustomButtonColors)ButtonColors).ButtonDisabledInvertDropDownArrow = false;
        ((CustomButtonColors)ButtonColors).ButtonBackColor = Color.FromArgb(72, 57, 48);
        ((CustomButtonColors)ButtonColors).ButtonTextColor = Color.FromArgb(242, 244, 248);
        ((CustomButtonColors)ButtonColors).ButtonHoverBackColor = Color.FromArgb(118, 88, 70);
        ((CustomButtonColors)ButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
        ((CustomButtonColors)ButtonColors).ButtonBorderColor = Color.FromArgb(93, 74, 62);
        ((CustomButtonColors)ButtonColors).ButtonBorderHoverColor = Color.Transparent;
        ((CustomButtonColors)ButtonColors).ButtonBorderPressedColor = Color.Transparent;
        ((CustomButtonColors)ButtonColors).ButtonBorderCheckedColor = Color.Transparent;
        ((CustomButtonColors)ButtonColors).ButtonBorderDisabledColor = Color.Transparent;
        ((CustomButtonColors)ButtonColors).ButtonCheckedBackColor = Color.FromArgb(103, 69, 50);
        ((CustomButtonColors)ButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
        ((CustomButtonColors)ButtonColors).ButtonPressedBackColor = Color.FromArgb(60, 48, 40);
        ((CustomButtonColors)ButtonColors).ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
        ((CustomButtonColors)ButtonColors).ButtonDisabledBackColor = Color.FromArgb(53, 42, 36);
        ((CustomButtonColors)ButtonColors).ButtonDisabledTextColor = Color.FromArgb(117, 104, 95);
        ((CustomButtonColors)ButtonColors).ButtonInvertImage = true;
        ((CustomButtonColors)ButtonColors).ButtonCheckedInvertImage = true;
        ((CustomButtonColors)ButtonColors).ButtonPressedInvertImage = true;
        ((CustomButtonColors)ButtonColors).ButtonHoverInvertImage = true;
        ((CustomButtonColors)ButtonColors).ButtonDisabledInvertImage = false;

        // The theme-level highlighted buttons. Their normal fill is the accent, with Transparent
        // borders, a (103, 69, 50) split line and a disabled fill of (73, 52, 42). This is a
        // separate object from the tool strip's highlighted set, so each must be edited on its
        // own.
        HighlightedButtonColors = new CustomButtonColors();
        ((CustomButtonColors)HighlightedButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(103, 69, 50);
        ((CustomButtonColors)HighlightedButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
        ((CustomButtonColors)HighlightedButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(103, 69, 50);
        ((CustomButtonColors)HighlightedButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
        ((CustomButtonColors)HighlightedButtonColors).ButtonDropDownSplitLineDisabledColor = Color.Transparent;
        ((CustomButtonColors)HighlightedButtonColors).ButtonInvertDropDownArrow = true;
        ((CustomButtonColors)HighlightedButtonColors).ButtonCheckedInvertDropDownArrow = true;
        ((CustomButtonColors)HighlightedButtonColors).ButtonPressedInvertDropDownArrow = true;
        ((CustomButtonColors)HighlightedButtonColors).ButtonHoverInvertDropDownArrow = true;
        ((CustomButtonColors)HighlightedButtonColors).ButtonDisabledInvertDropDownArrow = false;
        ((CustomButtonColors)HighlightedButtonColors).ButtonBackColor = Color.FromArgb(128, 88, 68);
        ((CustomButtonColors)HighlightedButtonColors).ButtonTextColor = Color.FromArgb(242, 244, 248);
        ((CustomButtonColors)HighlightedButtonColors).ButtonHoverBackColor = Color.FromArgb(118, 88, 70);
        ((CustomButtonColors)HighlightedButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
        ((CustomButtonColors)HighlightedButtonColors).ButtonBorderColor = Color.Transparent;
        ((CustomButtonColors)HighlightedButtonColors).ButtonBorderHoverColor = Color.Transparent;
        ((CustomButtonColors)HighlightedButtonColors).ButtonBorderPressedColor = Color.Transparent;
        ((CustomButtonColors)HighlightedButtonColors).ButtonBorderCheckedColor = Color.Transparent;
        ((CustomButtonColors)HighlightedButtonColors).ButtonBorderDisabledColor = Color.Transparent;
        ((CustomButtonColors)HighlightedButtonColors).ButtonCheckedBackColor = Color.FromArgb(103, 69, 50);
        ((CustomButtonColors)HighlightedButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
        ((CustomButtonColors)HighlightedButtonColors).ButtonPressedBackColor = Color.FromArgb(103, 69, 50);
        ((CustomButtonColors)HighlightedButtonColors).ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
        ((CustomButtonColors)HighlightedButtonColors).ButtonDisabledBackColor = Color.FromArgb(73, 52, 42);
        ((CustomButtonColors)HighlightedButtonColors).ButtonDisabledTextColor = Color.FromArgb(117, 104, 95);
        ((CustomButtonColors)HighlightedButtonColors).ButtonInvertImage = true;
        ((CustomButtonColors)HighlightedButtonColors).ButtonCheckedInvertImage = true;
        ((CustomButtonColors)HighlightedButtonColors).ButtonPressedInvertImage = true;
        ((CustomButtonColors)HighlightedButtonColors).ButtonHoverInvertImage = true;
        ((CustomButtonColors)HighlightedButtonColors).ButtonDisabledInvertImage = false;

        // CustomButtonBaseColors is given only state fills, text, borders and image inversion
        // flags. It receives none of the drop-down split line or arrow settings the other button
        // sets have. The normal border (93, 74, 62) switches to the accent for hover, pressed and
        // checked.
        OptionSelectorButtonColors = new CustomButtonBaseColors();

        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonBackColor = Color.Transparent;
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonTextColor = Color.FromArgb(242, 244, 248);
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonHoverBackColor = Color.FromArgb(130, 98, 81);
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonBorderColor = Color.FromArgb(93, 74, 62);
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonBorderHoverColor = Color.FromArgb(208, 165, 138);
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonBorderPressedColor = Color.FromArgb(208, 165, 138);
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonBorderCheckedColor = Color.FromArgb(208, 165, 138);
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonBorderDisabledColor = Color.Transparent;
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonCheckedBackColor = Color.FromArgb(116, 80, 62);
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonPressedBackColor = Color.FromArgb(128, 88, 68);
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonDisabledBackColor = Color.Transparent;
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonDisabledTextColor = Color.FromArgb(117, 104, 95);
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonInvertImage = true;
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonCheckedInvertImage = true;
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonPressedInvertImage = true;
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonHoverInvertImage = true;
        ((CustomButtonBaseColors)OptionSelectorButtonColors).ButtonDisabledInvertImage = true;

        // The type is written with its full namespace because ContextMenuStripColors is not among
        // the imported namespaces. The name also matches the MenuColors property it is assigned
        // to.
        MenuColors = new RenriVel.Common.UI.Themes.ContextMenuStripColors.MenuColors();
        // The menu background (43, 34, 29), border and separator (65, 51, 43) match the popup form
        // colors. Pressed and selected items share the accent fill, and item borders are
        // Transparent.
        MenuColors.MenuBackColor = Color.FromArgb(43, 34, 29);
        MenuColors.MenuBorder = Color.FromArgb(65, 51, 43);
        MenuColors.MenuItemBorder = Color.Transparent;
        MenuColors.MenuItemPressedBackColor = Color.FromArgb(128, 88, 68);
        MenuColors.MenuItemSelectedBackColor = Color.FromArgb(128, 88, 68);
        MenuColors.MenuItemTextColor = Color.FromArgb(242, 244, 248);
        MenuColors.MenuItemDisabledTextColor = Color.FromArgb(117, 104, 95);
        MenuColors.MenuItemPressedTextColor = Color.FromArgb(242, 244, 248);
        MenuColors.MenuItemSelectedTextColor = Color.FromArgb(242, 244, 248);
        // Checked menu items get the light (235, 235, 235) back with image inversion off. Every
        // other item state inverts images and expand arrows.
        MenuColors.MenuItemCheckedBackColor = Color.FromArgb(235, 235, 235);
        MenuColors.MenuItemCheckedInvertImage = false;
        MenuColors.MenuItemInvertImage = true; // For dark primary color, we invert images
        MenuColors.MenuItemPressedInvertImage = true;
        MenuColors.MenuItemSelectedInvertImage = true;
        MenuColors.MenuItemInvertExpandArrow = true;
        MenuColors.MenuItemPressedInvertExpandArrow = true;
        MenuColors.MenuItemSelectedInvertExpandArrow = true;
        MenuColors.SeparatorColor = Color.FromArgb(65, 51, 43);
        // The corner style comes from Controls.RoundedCorners.Default instead of a radius number
        // like the ones used elsewhere.
        MenuColors.RoundedCorners = Controls.RoundedCorners.Default;

        // Set to the same (92, 77, 30) as the grids' SelectedItemHighlightColor, but as an
        // independent copy.
        HighlightColor = Color.FromArgb(92, 77, 30);

        // Ordinary mentions reuse the link text (230, 200, 178) on the contact token fill (56, 40,
        // 31). Mentions of the current user get their own pair, (240, 198, 116) on (58, 50, 32).
        ChatMentionForeColor = Color.FromArgb(230, 200, 178);
        ChatMentionBackColor = Color.FromArgb(56, 40, 31);
        ChatMentionMeForeColor = Color.FromArgb(240, 198, 116);
        ChatMentionMeBackColor = Color.FromArgb(58, 50, 32);

        // The user's own reactions reuse the mention pair. Other reactions use (224, 220, 218) on
        // (72, 57, 48), the same fill as the category tab badges.
        ChatReactionForeColor = Color.FromArgb(224, 220, 218);
        ChatReactionBackColor = Color.FromArgb(72, 57, 48);

        ChatReactionMeForeColor = Color.FromArgb(230, 200, 178);
        ChatReactionMeBackColor = Color.FromArgb(56, 40, 31);

        ChatThreadReplyForeColor = Color.FromArgb(230, 200, 178);

        ChatAddMemberIconColor = Color.FromArgb(208, 165, 138);

        // The new message separator uses the warning red shared with recent counts and the
        // calendar time line.
        ChatNewMessageSeparatorColor = Color.FromArgb(240, 85, 93);

        // Selected chat messages take the inactive selection color (62, 49, 41), which is also the
        // date separator line and date separator background.
        ChatSelectedMessageBackColor = Color.FromArgb(62, 49, 41);
        ChatSelectedMessageForeColor = Color.FromArgb(242, 244, 248);

        ChatStarredMessageBackColor = Color.FromArgb(51, 46, 28);

        ChatDateSeparatorLine = Color.FromArgb(62, 49, 41);

        // The message menu tooltip uses (28, 22, 19), the same fill as the calendars'
        // all-attendees free/busy background.
        ChatMessageMenuTooltipBackColor = Color.FromArgb(28, 22, 19);
        ChatMessageMenuTooltipForeColor = Color.FromArgb(242, 244, 248);
        ChatMessageMenuItemHoverBackColor = Color.FromArgb(53, 42, 36);

        // The send button radius is 8 and the thread box radius 16. Both are separate from
        // RoundedCornersRadius.
        ChatMessageSendButtonCornerRadius = 8;

        // The thread box sits on the regular surface (43, 34, 29) with the standard (65, 51, 43)
        // border. The message menu uses (53, 42, 36) with (185, 176, 170) text.
        ChatThreadBoxBackColor = Color.FromArgb(43, 34, 29);
        ChatThreadBoxCornerRadius = 16;
        ChatThreadBoxBorderColor = Color.FromArgb(65, 51, 43);

        ChatMessageMenuBorderColor = Color.FromArgb(65, 51, 43);
        ChatMessageMenuBackground = Color.FromArgb(53, 42, 36);
        ChatMessageMenuForeground = Color.FromArgb(185, 176, 170);

        ChatDateSeparatorBackground = Color.FromArgb(62, 49, 41);
        ChatDateSeparatorForeground = Color.FromArgb(185, 176, 170);

        // The summary border (194, 198, 206) is the same value used for every border state of
        // SummarizeButtonColors below.
        ConversationSummaryBorderColor = Color.FromArgb(194, 198, 206);
        ConversationSummarySubjectColor = Color.FromArgb(242, 244, 248);
        ConversationSummaryErrorColor = Color.FromArgb(141, 146, 164);

        // Every image and drop-down arrow inversion flag is false in this set, and every split
        // line is Transparent. Text is white normally and (18, 19, 22) when hovered, checked or
        // pressed. Hover adds a light (235, 235, 235) fill, while the checked and pressed backs
        // stay Transparent.
        SummarizeButtonColors = new CustomButtonColors();
        ((CustomButtonColors)SummarizeButtonColors).ButtonDropDownSplitLineColor = Color.Transparent;
        ((CustomButtonColors)SummarizeButtonColors).ButtonDropDownSplitLineHoverColor = Color.Transparent;
        ((CustomButtonColors)SummarizeButtonColors).ButtonDropDownSplitLinePressedColor = Color.Transparent;
        ((CustomButtonColors)SummarizeButtonColors).ButtonDropDownSplitLineCheckedColor = Color.Transparent;
        ((CustomButtonColors)SummarizeButtonColors).ButtonDropDownSplitLineDisabledColor = Color.Transparent;
        ((CustomButtonColors)SummarizeButtonColors).ButtonInvertDropDownArrow = false;
        ((CustomButtonColors)SummarizeButtonColors).ButtonCheckedInvertDropDownArrow = false;
        ((CustomButtonColors)SummarizeButtonColors).ButtonPressedInvertDropDownArrow = false;
        ((CustomButtonColors)SummarizeButtonColors).ButtonHoverInvertDropDownArrow = false;
        ((CustomButtonColors)SummarizeButtonColors).ButtonDisabledInvertDropDownArrow = false;
        ((CustomButtonColors)SummarizeButtonColors).ButtonBackColor = Color.Transparent;
        ((CustomButtonColors)SummarizeButtonColors).ButtonTextColor = Color.FromArgb(255, 255, 255);
        ((CustomButtonColors)SummarizeButtonColors).ButtonHoverBackColor = Color.FromArgb(235, 235, 235);
        ((CustomButtonColors)SummarizeButtonColors).ButtonHoverTextColor = Color.FromArgb(18, 19, 22);
        ((CustomButtonColors)SummarizeButtonColors).ButtonBorderColor = Color.FromArgb(194, 198, 206);
        ((CustomButtonColors)SummarizeButtonColors).ButtonBorderHoverColor = Color.FromArgb(194, 198, 206);
        ((CustomButtonColors)SummarizeButtonColors).ButtonBorderPressedColor = Color.FromArgb(194, 198, 206);
        ((CustomButtonColors)SummarizeButtonColors).ButtonBorderCheckedColor = Color.FromArgb(194, 198, 206);
        ((CustomButtonColors)SummarizeButtonColors).ButtonBorderDisabledColor = Color.FromArgb(194, 198, 206);
        ((CustomButtonColors)SummarizeButtonColors).ButtonCheckedBackColor = Color.Transparent;
        ((CustomButtonColors)SummarizeButtonColors).ButtonCheckedTextColor = Color.FromArgb(18, 19, 22);
        ((CustomButtonColors)SummarizeButtonColors).ButtonPressedBackColor = Color.Transparent;
        ((CustomButtonColors)SummarizeButtonColors).ButtonPressedTextColor = Color.FromArgb(18, 19, 22);
        ((CustomButtonColors)SummarizeButtonColors).ButtonDisabledBackColor = Color.Transparent;
        ((CustomButtonColors)SummarizeButtonColors).ButtonDisabledTextColor = Color.FromArgb(130, 131, 134);
        ((CustomButtonColors)SummarizeButtonColors).ButtonInvertImage = false;
        ((CustomButtonColors)SummarizeButtonColors).ButtonCheckedInvertImage = false;
        ((CustomButtonColors)SummarizeButtonColors).ButtonPressedInvertImage = false;
        ((CustomButtonColors)SummarizeButtonColors).ButtonHoverInvertImage = false;
        ((CustomButtonColors)SummarizeButtonColors).ButtonDisabledInvertImage = false;

        // AI chat suggestions sit on the regular surface (43, 34, 29).
        AIChatSuggestionBackground = Color.FromArgb(43, 34, 29);
        // Copies the tool strip button hover color (118, 88, 70) from the object filled earlier.
        // Color is a struct, so later edits to that button color do not carry over. This line has
        // to stay after the tool strip block, or it would read the value from before those writes.
        AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

        // Called once every Cacao property has its final value, with the shared
        // DefaultColorTheme.Instance as its argument. Any property assigned after this call would
        // not be seen by it.
        CheckAllColorsAssigned(DefaultColorTheme.Instance);

        // Built last from the finished MenuColors object, so the renderer receives the menu values
        // set above. Assigning MenuColors a new object afterward would not change the object this
        // renderer was given.
        renderer = new RenriVel.Common.UI.Themes.ContextMenuStripColors.ThemeToolStripRenderer(MenuColors);
    }
}
