/*
 * Builds a complete colour scheme in one constructor by writing fixed values into colour, spacing
 * and flag properties declared outside this class, plus a ChangeableColorTable for toolbar and
 * menu colours. The constructor first creates the table, then assigns the inherited properties
 * grouped by screen area, fills the table, wraps it in a ThemeToolStripRenderer stored in
 * renderer, sets IsModernTheme, and finally passes a new SystemColorTheme to
 * CheckAllColorsAssigned. One orange, RGB 247,184,110, recurs as the hover, focus and selection
 * colour for grids, groups, tree views, calendar, attachments, business cards and menus, so
 * changing that accent means editing many lines.
 */
using System.Drawing;

namespace RenriVel.UI.Themes
{
    /// <summary>
    /// Declares no fields of its own; every value the constructor writes lands in members inherited
    /// from SerializableColorTheme or in customColorTable, so the class adds nothing beyond this
    /// constructor.
    /// </summary>
    public class MysticColorTheme
        : SerializableColorTheme
    {
        /// <summary>
        /// Takes no input and has no branches, so every instance starts with exactly the same
        /// values; later changes to one instance do not reach a newly constructed one.
        /// </summary>
        public MysticColorTheme()
        {
            // Must come first because every customColorTable assignment in the ToolStripColorTable
            // region, and the renderer built at the end, use this object; each constructor call
            // creates its own table, so instances do not share it.
            this.customColorTable = new ChangeableColorTable();

            #region General

            // Color.Transparent has alpha 0, so anything painted with it leaves the pixels
            // underneath unchanged; ShowBorderAroundMainBox is also set false below.
            this.MainBoxBorderColor = Color.Transparent;
            // Three-argument Color.FromArgb yields a fully opaque colour with alpha 255;
            // 240,240,240 is a light grey, while the send-mail form on the next line gets pure
            // white 255,255,255.
            this.FormBackground = Color.FromArgb(240, 240, 240);
            this.FormForeground = Color.FromArgb(0, 0, 0);
            this.SendMailFormBackground = Color.FromArgb(255, 255, 255);
            // Start and End hold the same 220,231,236 blue-grey, so anything blended from one to
            // the other comes out as a single flat colour; the same value is reused for the search
            // header, the calendar header and navigation, and most toolstrip backgrounds in the
            // colour table.
            this.MainFormBackgroundStart = Color.FromArgb(220, 231, 236);
            this.MainFormBackgroundEnd = Color.FromArgb(220, 231, 236);
            this.Border = Color.FromArgb(231, 232, 233);

            this.InformationBarBackground = Color.Transparent;
            this.AntiphishingBarBackground = Color.FromArgb(255, 255, 255);

            // Both main-box decorations are off, which matches the transparent MainBoxBorderColor
            // set above.
            this.DrawShadowAroundMainBox = false;
            this.ShowBorderAroundMainBox = false;

            #endregion

            #region Background

            // The splitter lines are switched off and their spacing is 0; enabling the lines means
            // revisiting both settings together.
            this.ShowMainFormVerticalSplitterLines = false;
            this.VerticalSplitterLinesSpace = 0;

            #endregion

            #region Messages

            // The three text colours step from black to 72 grey to 130 grey, so the first line is
            // darkest and the time is lightest.
            this.MessagesMultilineFirstLineColor = Color.FromArgb(0, 0, 0);
            this.MessagesMultilineSecondLineColor = Color.FromArgb(72, 72, 72);
            this.MessagesMultilineTimeColor = Color.FromArgb(130, 130, 130);
            // Both message spacings use the same value of 6.
            this.MessagesSplitterSpace1 = 6;
            this.MessagesSplitterSpace2 = 6;

            #endregion

            #region Search

            this.SearchHeaderBackgroundStart = Color.FromArgb(220, 231, 236);
            this.SearchHeaderBackgroundEnd = Color.FromArgb(220, 231, 236);
            this.SearchHeaderFontColor = Color.FromArgb(0, 0, 0);
            // Spacing of 8 between the search header and the grid below it.
            this.SearchHeaderAndDataGridSpace = 8;

            #endregion

            #region MailHeader

            this.MailHeaderBackground = Color.FromArgb(255, 255, 255);
            // The dark blue 0,59,107 used for links also serves as the accent text colour for
            // group names, first-level tree items, the unread count, several sidebar hover fonts
            // and contact detail captions.
            this.MailHeaderLink = Color.FromArgb(0, 59, 107);
            this.MailHeaderSubject = Color.FromArgb(0, 0, 0);
            this.MailHeaderForeground = Color.FromArgb(109, 109, 109);

            #endregion

            #region GridHeader

            // In the normal state all three header stops are white; hovered uses the orange accent
            // and pressed a pale blue 208,230,254, each with identical Start, Middle and End, so
            // no state shows a visible gradient.
            this.GridHeaderStart = Color.FromArgb(255, 255, 255);
            this.GridHeaderMiddle = Color.FromArgb(255, 255, 255);
            this.GridHeaderEnd = Color.FromArgb(255, 255, 255);
            this.GridHeaderHoveredStart = Color.FromArgb(247, 184, 110);
            this.GridHeaderHoveredMiddle = Color.FromArgb(247, 184, 110);
            this.GridHeaderHoveredEnd = Color.FromArgb(247, 184, 110);
            this.GridHeaderPressedStart = Color.FromArgb(208, 230, 254);
            this.GridHeaderPressedMiddle = Color.FromArgb(208, 230, 254);
            this.GridHeaderPressedEnd = Color.FromArgb(208, 230, 254);
            this.GridHeaderFontColor = Color.FromArgb(100, 100, 100);

            #endregion

            #region Grid

            this.GridBackground = Color.FromArgb(255, 255, 255);
            // Odd rows at 248 against a 255 background give a faint stripe, a difference of 7 in
            // each channel.
            this.GridOddItemBackground = Color.FromArgb(248, 248, 248);
            // Selected rows use the lighter orange 247,201,146, focused rows the stronger
            // 247,184,110, and the inactive selection a neutral 235 grey.
            this.GridSelectedItemBackgroundStart = Color.FromArgb(247, 201, 146);
            this.GridSelectedItemBackgroundEnd = Color.FromArgb(247, 201, 146);
            this.GridSelectedItemBackgroundInactiveStart = Color.FromArgb(235, 235, 235);
            this.GridSelectedItemBackgroundInactiveEnd = Color.FromArgb(235, 235, 235);
            this.GridFocusedItemBackgroundStart = Color.FromArgb(247, 184, 110);
            this.GridFocusedItemBackgroundEnd = Color.FromArgb(247, 184, 110);
            this.GridSelectedItemFontColor = Color.FromArgb(0, 0, 0);
            this.GridFocusedItemRecangle = Color.FromArgb(247, 184, 110);
            // GridColor is the same white as GridBackground.
            this.GridColor = Color.FromArgb(255, 255, 255);
            this.GridSelectedItemBorder = Color.FromArgb(227, 239, 252);
            this.GridDisabledItemBorder = Color.Transparent;
            this.GridMultilineHeaderHoveredFontColor = Color.FromArgb(0, 59, 107);
            this.UseRoundedCornersForDatagridSelection = false;

            // MAIN FORM
            // main form uses different colors, because the main form have set different backcolor, and it can influence the choosen colors
            this.MainFormGridHeaderStart = Color.FromArgb(200, 218, 228);
            // Besides the two values marked as differing, the main-form header gradient
            // (200,218,228 instead of white) and header font (51 grey instead of 100) also differ
            // from the plain grid; every other main-form grid value equals its plain counterpart.
            this.MainFormGridHeaderMiddle = Color.FromArgb(200, 218, 228);
            this.MainFormGridHeaderEnd = Color.FromArgb(200, 218, 228);
            this.MainFormGridHeaderHoveredStart = Color.FromArgb(247, 184, 110);
            this.MainFormGridHeaderHoveredMiddle = Color.FromArgb(247, 184, 110);
            this.MainFormGridHeaderHoveredEnd = Color.FromArgb(247, 184, 110);
            this.MainFormGridHeaderPressedStart = Color.FromArgb(208, 230, 254);
            this.MainFormGridHeaderPressedMiddle = Color.FromArgb(208, 230, 254);
            this.MainFormGridHeaderPressedEnd = Color.FromArgb(208, 230, 254);
            this.MainFormGridHeaderFontColor = Color.FromArgb(51, 51, 51);
            // Both marked values use 253,248,243, a warm off-white, in place of the 255 white of
            // GridBackground and GridColor.
            this.MainFormGridBackground = Color.FromArgb(253, 248, 243);             //<- differs
            this.MainFormGridOddItemBackground = Color.FromArgb(248, 248, 248);
            this.MainFormGridSelectedItemBackgroundStart = Color.FromArgb(247, 201, 146);
            this.MainFormGridSelectedItemBackgroundEnd = Color.FromArgb(247, 201, 146);
            this.MainFormGridSelectedItemBackgroundInactiveStart = Color.FromArgb(235, 235, 235);
            this.MainFormGridSelectedItemBackgroundInactiveEnd = Color.FromArgb(235, 235, 235);
            this.MainFormGridFocusedItemBackgroundStart = Color.FromArgb(247, 184, 110);
            this.MainFormGridFocusedItemBackgroundEnd = Color.FromArgb(247, 184, 110);
            this.MainFormGridSelectedItemFontColor = Color.FromArgb(0, 0, 0);
            this.MainFormGridFocusedItemRecangle = Color.FromArgb(247, 184, 110);
            this.MainFormGridColor = Color.FromArgb(253, 248, 243);                 //<- differs
            this.MainFormGridSelectedItemBorder = Color.FromArgb(227, 239, 252);
            this.MainFormGridDisabledItemBorder = Color.Transparent;
            this.MainFormGridMultilineHeaderHoveredFontColor = Color.FromArgb(0, 59, 107);

            #endregion

            #region Groups

            // The one group pair with different Start and End values, running from 235 down to 194
            // grey, so it is the only group background that can show an actual gradient.
            this.GroupsBackgroundStart = Color.FromArgb(235, 235, 235);
            this.GroupsBackgroundEnd = Color.FromArgb(194, 194, 194);
            this.GroupsForeground = Color.FromArgb(0, 59, 107);
            this.GroupsBorder = Color.FromArgb(231, 232, 233);
            this.GroupsItemsCount = Color.FromArgb(160, 160, 160);
            this.GroupsSelectedBackgroundStart = Color.FromArgb(247, 201, 146);
            this.GroupsSelectedBackgroundEnd = Color.FromArgb(247, 201, 146);
            this.GroupsSelectedForeground = Color.FromArgb(0, 0, 0);
            this.GroupsFocusedBackgroundStart = Color.FromArgb(247, 184, 110);
            this.GroupsFocusedBackgroundEnd = Color.FromArgb(247, 184, 110);

            // MAIN FORM
            this.MainFormGroupsBackgroundStart = Color.FromArgb(235, 235, 235);
            this.MainFormGroupsBackgroundEnd = Color.FromArgb(194, 194, 194);
            this.MainFormGroupsForeground = Color.FromArgb(0, 59, 107);
            // The only main-form group value that differs from the plain group settings above:
            // 224,231,235 instead of 231,232,233.
            this.MainFormGroupsBorder = Color.FromArgb(224, 231, 235); //<- differs
            this.MainFormGroupsItemsCount = Color.FromArgb(160, 160, 160);
            this.MainFormGroupsSelectedBackgroundStart = Color.FromArgb(247, 201, 146);
            this.MainFormGroupsSelectedBackgroundEnd = Color.FromArgb(247, 201, 146);
            this.MainFormGroupsSelectedForeground = Color.FromArgb(0, 0, 0);
            this.MainFormGroupsFocusedBackgroundStart = Color.FromArgb(247, 184, 110);
            this.MainFormGroupsFocusedBackgroundEnd = Color.FromArgb(247, 184, 110);

            #endregion

            #region Sidebar

            this.SidebarMinimizedFontColor = Color.FromArgb(102, 102, 102);
            this.SidebarMinimizedMouseOverFontColor = Color.FromArgb(0, 59, 107);

            // Transparent, so whatever lies behind the sidebar grid shows through.
            this.SidebarDataGridBackground = Color.Transparent;

            this.SidebarBoxExpandedHeaderFontColor = Color.FromArgb(47, 47, 47);
            this.SidebarBoxCollapsedHeaderFontColor = Color.FromArgb(47, 47, 47);
            this.SidebarBoxHeaderFontLight = Color.Transparent;

            // Sidebar header, hovered header, border and background Start/End values below are all
            // transparent; of the sidebar borders only SidebarBorderLight, 221 grey, is opaque.
            this.SidebarHeaderStart = Color.Transparent;
            this.SidebarHeaderEnd = Color.Transparent;

            this.SidebarHoveredHeaderStart = Color.Transparent;
            this.SidebarHoveredHeaderEnd = Color.Transparent;

            this.SidebarBorder = Color.Transparent;
            this.SidebarBorderLight = Color.FromArgb(221, 221, 221);

            this.SidebarHeaderFontColor = Color.FromArgb(47, 47, 47);

            this.SidebarBackgroundStart = Color.Transparent;
            this.SidebarBackgroundEnd = Color.Transparent;

            // The close button reuses the orange accent for both gradient stops.
            this.SidebarCloseButtonBackgroundStart = Color.FromArgb(247, 184, 110);
            this.SidebarCloseButtonBackgroundEnd = Color.FromArgb(247, 184, 110);

            // other
            this.ShowBorderAroundRightSidebarBox = false;
            this.UseLinearGradientForSidebarBoxHeader = false;
            // A round size of 0 goes with the other sidebar box decorations in this block, which
            // are all switched off.
            this.SidebarBoxRoundSize = 0;

            // gear icon
            this.SidebarBoxSettingsIconOverColor = Color.FromArgb(115, 149, 192);
            // The gear icon is 144 grey normally and turns to the blue 115,149,192 while the
            // pointer is over it.
            this.SidebarBoxSettingsIconColor = Color.FromArgb(144, 144, 144);

            // splitter
            this.LeftSpineSplitterForeground = Color.FromArgb(255, 255, 255);

            // other
            this.ShowBorderAroundLeftSpineBox = false;
            // Stored as a plain number of 15; how it maps to a font is up to the code that reads
            // it.
            this.SidebarBoxHeaderFontSize = 15;
            this.SidebarBoxOverHeaderFontColor = Color.FromArgb(0, 59, 107);
            this.SidebarBoxHeaderLine = Color.Transparent;
            this.SidebarBoxHeaderShowIcons = false;

            // user controls
            this.SidebarButtonBorder = Color.FromArgb(171, 168, 162);
            // The normal button fades from 250,252,254 to 225,229,232, light to darker; the
            // toggled gradient below runs the other way, from 171,174,177 up to 201,205,208, so a
            // toggled button looks inverted compared to an idle one.
            this.SidebarButtonBackgroundStart = Color.FromArgb(250, 252, 254);
            this.SidebarButtonBackgroundEnd = Color.FromArgb(225, 229, 232);
            this.SidebarButtonFontColor = Color.FromArgb(0, 0, 0);
            this.SidebarButtonToggledBackgroundStart = Color.FromArgb(171, 174, 177);
            this.SidebarButtonToggledBackgroundEnd = Color.FromArgb(201, 205, 208);
            this.SidebarButtonToggleFontColor = Color.FromArgb(0, 0, 0);

            this.SidebarContactDetailsBackground = Color.FromArgb(255, 255, 255);
            this.SidebarContactDetailsCaptionForeground = Color.FromArgb(0, 59, 107);

            // Detached chat header icons use a mid grey of 142.
            this.DetachedChatWindowHeaderIconsColor = Color.FromArgb(142, 142, 142);

            // Both toolbar stops are white, so the toolbar has no visible gradient.
            this.ToolbarBackgroundStart = Color.FromArgb(255, 255, 255);
            this.ToolbarBackgroundEnd = Color.FromArgb(255, 255, 255);

            this.ShowBorderAroundSidebarBoxHeader = false;

            #endregion

            #region Popup Form

            // Popup forms are flat white with a 160 grey border and near-black 41 grey text.
            this.PopupFormBackgroundStart = Color.FromArgb(255, 255, 255);
            this.PopupFormBackgroundEnd = Color.FromArgb(255, 255, 255);
            this.PopupFormBorder = Color.FromArgb(160, 160, 160);
            this.PopupFormForeground = Color.FromArgb(41, 41, 41);

            #endregion

            #region TreeView

            // The selected tree item uses the orange accent with a transparent border; the
            // inactive selection falls back to 235 grey, the same pair used by grids and date
            // selectors.
            this.TreeViewFirstLevelForeground = Color.FromArgb(0, 59, 107);
            this.TreeViewForeground = Color.FromArgb(0, 0, 0);
            this.TreeViewSelectedItemBackgroundStart = Color.FromArgb(247, 184, 110);
            this.TreeViewSelectedItemBackgroundEnd = Color.FromArgb(247, 184, 110);
            this.TreeViewSelectedItemBorder = Color.Transparent;
            this.TreeViewSelectedInactiveItemBackgroundStart = Color.FromArgb(235, 235, 235);
            this.TreeViewSelectedInactiveItemBackgroundEnd = Color.FromArgb(235, 235, 235);
            this.TreeViewSelectedInactiveItemBorder = Color.Transparent;
            this.UseRoundedCornersForTreeViewSelection = false;

            // colors for main form
            this.MainFormTreeViewFirstLevelForeground = Color.FromArgb(0, 59, 107);
            // Every main-form tree view value equals its plain counterpart above, so the two sets
            // can be changed separately but currently look identical.
            this.MainFormTreeViewForeground = Color.FromArgb(0, 0, 0);
            this.MainFormTreeViewSelectedItemBackgroundStart = Color.FromArgb(247, 184, 110);
            this.MainFormTreeViewSelectedItemBackgroundEnd = Color.FromArgb(247, 184, 110);
            this.MainFormTreeViewSelectedItemBorder = Color.Transparent;
            this.MainFormTreeViewSelectedInactiveItemBackgroundStart = Color.FromArgb(235, 235, 235);
            this.MainFormTreeViewSelectedInactiveItemBackgroundEnd = Color.FromArgb(235, 235, 235);
            this.MainFormTreeViewSelectedInactiveItemBorder = Color.Transparent;

            #endregion

            #region UnreadCount

            // Both backgrounds are transparent, so only the text colour tells a warning apart:
            // dark blue normally and 220,20,60 red for the warning case.
            this.UnreadCountBackground = Color.Transparent;
            this.UnreadCountWarningBackground = Color.Transparent;
            this.UnreadCountForeground = Color.FromArgb(0, 59, 107);
            this.UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);

            #endregion

            #region Attachments

            this.UseRoundedCornersForAttachmentSelection = false;

            // Attachment borders step from 235 when inactive to 205 normally to 153 when selected,
            // getting darker as the state gets stronger.
            this.AttachmentsBackground = Color.FromArgb(255, 255, 255);
            this.AttachmentBorder = Color.FromArgb(205, 205, 205);
            this.AttachmentInactiveBorder = Color.FromArgb(235, 235, 235);
            this.AttachmentSelectedBorder = Color.FromArgb(153, 153, 153);
            this.AttachmentSelectedBackground = Color.FromArgb(247, 184, 110);
            this.AttachmentsInactiveArrows = Color.FromArgb(160, 160, 160);

            // user control "ItemWithPreviews" uses the same background colors as the selection
            this.AttachmentSelectedInactiveBorder = Color.FromArgb(235, 235, 235);
            this.AttachmentSelectedInactiveBackground = Color.FromArgb(235, 235, 235);

            #endregion

            #region Notification

            // The header icon is 108,151,204 blue and darkens to 92,128,174 under the pointer.
            this.NotificationWindowHeaderIconColor = Color.FromArgb(108, 151, 204);
            this.NotificationWindowHeaderIconOverColor = Color.FromArgb(92, 128, 174);
            this.NotificationWindowHeaderForeground = Color.FromArgb(0, 0, 0);
            this.NotificationWindowForeground = Color.FromArgb(0, 0, 0);
            this.NotificationWindowBackgroundStart = Color.FromArgb(255, 255, 255);
            this.NotificationWindowBackgroundEnd = Color.FromArgb(255, 255, 255);
            // The notification header blends from 234,245,255 to 210,229,255 and carries a
            // 132,172,221 border, the same border blue as the date selector selection.
            this.NotificationWindowHeaderStart = Color.FromArgb(234, 245, 255);
            this.NotificationWindowHeaderEnd = Color.FromArgb(210, 229, 255);
            this.NotificationWindowHeaderBorder = Color.FromArgb(132, 172, 221);
            this.NotificationWindowBorder = Color.FromArgb(160, 160, 160);
            // With both background stops white, the 90 degree angle has no visible effect on the
            // background as configured here.
            this.NotificationWindowBackgroundGradientAngle = 90;

            #endregion

            #region Calendar

            // main part of the calendar
            this.CalendarMainNavigationBackground = Color.FromArgb(220, 231, 236);
            this.CalendarHeaderStart = Color.FromArgb(220, 231, 236);
            this.CalendarHeaderEnd = Color.FromArgb(220, 231, 236);
            this.CalendarHeaderFontColor = Color.FromArgb(34, 34, 34);
            this.CalendarSubheaderBackground = Color.FromArgb(255, 255, 255);
            // The calendar body is 245 grey, while non-working hours and the hours column are
            // plain white.
            this.CalendarBackground = Color.FromArgb(245, 245, 245);
            this.CalendarNonWorkingHoursBackground = Color.FromArgb(255, 255, 255);
            this.CalendarHoursBackground = Color.FromArgb(255, 255, 255);
            this.CalendarHoursFontColor = Color.FromArgb(120, 120, 120);
            // The active day uses the orange accent like the other selections.
            this.CalendarActiveDayBackground = Color.FromArgb(247, 184, 110);

            // lines
            this.CalendarGridStrongLine = Color.FromArgb(200, 200, 200);
            this.CalendarGridLightLine = Color.FromArgb(235, 235, 235);
            this.CalendarGridVeryLightLine = Color.FromArgb(200, 200, 200);
            this.CalendarGridDarkLine = Color.FromArgb(200, 200, 200);

            // month view
            this.CalendarMonthViewDayHeaderFontColor = Color.FromArgb(50, 50, 50);
            // Day headers in month view are a flat 245 grey with 50 grey text.
            this.CalendarMonthViewDayHeaderStart = Color.FromArgb(245, 245, 245);
            this.CalendarMonthViewDayHeaderEnd = Color.FromArgb(245, 245, 245);
            // Today is marked with a flat 179,206,220 blue, kept apart from the orange used for
            // the active day.
            this.CalendarTodayBackgroundStart = Color.FromArgb(179, 206, 220);
            this.CalendarTodayBackgroundEnd = Color.FromArgb(179, 206, 220);

            // other
            this.CalendarHeaderBorder = Color.FromArgb(120, 120, 120);
            // The four-argument overload sets alpha first: 80 out of 255 is about 31 percent
            // opacity, so the orange-red 255,69,0 line lets the grid behind it show through.
            this.CalendarCurrentTimeLine = Color.FromArgb(80, 255, 69, 0);
            this.CalendarNavigationBackground = Color.FromArgb(255, 255, 255);
            this.CalendarNavigationForeground = Color.FromArgb(0, 0, 0);
            this.CalendarEvenMonthBackground = Color.FromArgb(255, 255, 255);
            this.CalendarTasksHeaderBackground = Color.FromArgb(255, 255, 255);
            // Fully opaque pure red so the drop position stands out from every other calendar
            // colour.
            this.CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);
            // Both event drawing options are off.
            this.CalendarUseTransparencyForUnselectedEvents = false;
            this.CalendarUseLinearGradientsForEvents = false;

            #endregion

            #region Date Selector

            // Days outside the current selection use 109 grey, the same grey as the mail header
            // foreground.
            this.DateSelectorForeground = Color.FromArgb(0, 0, 0);
            this.DateSelectorInactiveForeground = Color.FromArgb(109, 109, 109);
            this.DateSelectorSelectionBorder = Color.FromArgb(132, 172, 221);
            // Selection uses the orange accent, and the inactive selection 235 grey with a
            // transparent border, matching the grid and tree view pairs.
            this.DateSelectorSelectionBackgroundStart = Color.FromArgb(247, 184, 110);
            this.DateSelectorSelectionBackgroundEnd = Color.FromArgb(247, 184, 110);
            this.DateSelectorSelectionInactiveBackgroundStart = Color.FromArgb(235, 235, 235);
            this.DateSelectorSelectionInactiveBackgroundEnd = Color.FromArgb(235, 235, 235);
            this.DateSelectorSelectionInactiveBorder = Color.Transparent;
            this.UseRoundedCornersForDateSelector = false;

            #endregion

            #region Business Cards

            // Cards sit on white with the 231,232,233 border used for the main border and groups;
            // hover and selection both use the orange accent.
            this.BusinessCardsBorder = Color.FromArgb(231, 232, 233);
            this.BusinessCardsForeground = Color.FromArgb(50, 50, 50);
            this.BusinessCardsSelectedCardBackground = Color.FromArgb(247, 184, 110);
            this.BusinessCardsHoveredBorder = Color.FromArgb(247, 184, 110);
            this.BusinessCardsBackground = Color.FromArgb(255, 255, 255);
            this.BusinessCardsCardBackground = Color.FromArgb(255, 255, 255);

            #endregion

            #region Widgets

            // Widget header fades from 242,244,245 to 204,207,207, and the widget border reuses
            // that end colour so header and border meet without a seam.
            this.WidgetHeaderStart = Color.FromArgb(242, 244, 245);
            this.WidgetHeaderEnd = Color.FromArgb(204, 207, 207);
            this.WidgetHeaderFontColorDark = Color.FromArgb(0, 0, 0);
            // Two header font colours are kept, black for dark text and 235,237,238 for light
            // text.
            this.WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);
            this.WidgetBackgroundStart = Color.FromArgb(247, 249, 250);
            this.WidgetBackgroundEnd = Color.FromArgb(246, 246, 246);
            this.WidgetBorder = Color.FromArgb(204, 207, 207);

            #endregion

            #region ToolStripColorTable

            // Checked buttons use a flat 235 grey; pressed and selected buttons use the flat
            // orange accent, and every button border in this block is transparent except
            // ButtonSelectedHighlightBorder.
            this.customColorTable.ButtonCheckedGradientBegin = Color.FromArgb(235, 235, 235);
            this.customColorTable.ButtonCheckedGradientEnd = Color.FromArgb(235, 235, 235);
            this.customColorTable.ButtonCheckedGradientMiddle = Color.FromArgb(235, 235, 235);
            this.customColorTable.ButtonCheckedHighlight = Color.Transparent;
            this.customColorTable.ButtonCheckedHighlightBorder = Color.Transparent;
            this.customColorTable.ButtonPressedBorder = Color.Transparent;
            this.customColorTable.ButtonPressedGradientBegin = Color.FromArgb(247, 184, 110);
            this.customColorTable.ButtonPressedGradientEnd = Color.FromArgb(247, 184, 110);
            this.customColorTable.ButtonPressedGradientMiddle = Color.FromArgb(247, 184, 110);
            this.customColorTable.ButtonPressedHighlight = Color.FromArgb(247, 184, 110);
            this.customColorTable.ButtonPressedHighlightBorder = Color.Transparent;
            this.customColorTable.ButtonSelectedBorder = Color.Transparent;
            this.customColorTable.ButtonSelectedGradientBegin = Color.FromArgb(247, 184, 110);
            this.customColorTable.ButtonSelectedGradientEnd = Color.FromArgb(247, 184, 110);
            this.customColorTable.ButtonSelectedGradientMiddle = Color.FromArgb(247, 184, 110);
            this.customColorTable.ButtonSelectedHighlight = Color.FromArgb(247, 184, 110);
            this.customColorTable.ButtonSelectedHighlightBorder = Color.FromArgb(247, 184, 110);
            // Grip colours reuse the main border grey 231,232,233 and the widget background
            // 247,249,250.
            this.customColorTable.GripDark = Color.FromArgb(231, 232, 233);
            this.customColorTable.GripLight = Color.FromArgb(247, 249, 250);
            // All check backgrounds are transparent, so a checked menu item shows no filled box
            // behind its mark.
            this.customColorTable.CheckBackground = Color.Transparent;
            this.customColorTable.CheckPressedBackground = Color.Transparent;
            this.customColorTable.CheckSelectedBackground = Color.Transparent;
            // The image margin matches the main background 220,231,236; the revealed margin below
            // is a lighter 245 grey.
            this.customColorTable.ImageMarginGradientBegin = Color.FromArgb(220, 231, 236);
            this.customColorTable.ImageMarginGradientEnd = Color.FromArgb(220, 231, 236);
            this.customColorTable.ImageMarginGradientMiddle = Color.FromArgb(220, 231, 236);
            this.customColorTable.ImageMarginRevealedGradientBegin = Color.FromArgb(245, 245, 245);
            this.customColorTable.ImageMarginRevealedGradientEnd = Color.FromArgb(245, 245, 245);
            this.customColorTable.ImageMarginRevealedGradientMiddle = Color.FromArgb(245, 245, 245);
            // The menu border matches SidebarBorderLight at 221 grey, while item borders, pressed
            // and selected items all use the orange accent.
            this.customColorTable.MenuBorder = Color.FromArgb(221, 221, 221);
            this.customColorTable.MenuItemBorder = Color.FromArgb(247, 184, 110);
            this.customColorTable.MenuItemPressedGradientBegin = Color.FromArgb(247, 184, 110);
            this.customColorTable.MenuItemPressedGradientEnd = Color.FromArgb(247, 184, 110);
            this.customColorTable.MenuItemPressedGradientMiddle = Color.FromArgb(247, 184, 110);
            this.customColorTable.MenuItemSelected = Color.FromArgb(247, 184, 110);
            this.customColorTable.MenuItemSelectedGradientBegin = Color.FromArgb(247, 184, 110);
            this.customColorTable.MenuItemSelectedGradientEnd = Color.FromArgb(247, 184, 110);
            // Menu strip, status strip, toolstrip and dropdown backgrounds all use the main
            // 220,231,236, so the bars blend with the form.
            this.customColorTable.MenuStripGradientBegin = Color.FromArgb(220, 231, 236);
            this.customColorTable.MenuStripGradientEnd = Color.FromArgb(220, 231, 236);
            // One of the few table gradients with distinct ends, going from 247,249,250 to 226
            // grey.
            this.customColorTable.RaftingContainerGradientBegin = Color.FromArgb(247, 249, 250);
            this.customColorTable.RaftingContainerGradientEnd = Color.FromArgb(226, 226, 226);
            this.customColorTable.SeparatorDark = Color.FromArgb(231, 232, 233);
            // Only the dark separator half is visible, at 231,232,233; the light half is
            // transparent.
            this.customColorTable.SeparatorLight = Color.Transparent;
            this.customColorTable.StatusStripGradientBegin = Color.FromArgb(220, 231, 236);
            this.customColorTable.StatusStripGradientEnd = Color.FromArgb(220, 231, 236);
            // Content panel and toolstrip panel share the slightly lighter 240,244,247.
            this.customColorTable.ToolStripContentPanelGradientBegin = Color.FromArgb(240, 244, 247);
            this.customColorTable.ToolStripContentPanelGradientEnd = Color.FromArgb(240, 244, 247);
            this.customColorTable.ToolStripDropDownBackground = Color.FromArgb(220, 231, 236);
            this.customColorTable.ToolStripGradientBegin = Color.FromArgb(220, 231, 236);
            this.customColorTable.ToolStripGradientEnd = Color.FromArgb(220, 231, 236);
            this.customColorTable.ToolStripGradientMiddle = Color.FromArgb(220, 231, 236);
            this.customColorTable.ToolStripPanelGradientBegin = Color.FromArgb(240, 244, 247);
            this.customColorTable.ToolStripPanelGradientEnd = Color.FromArgb(240, 244, 247);

            // Built only after every colour table entry above has been assigned, so the renderer
            // receives a fully populated table; the field name renderer is declared outside this
            // class.
            this.renderer = new ThemeToolStripRenderer(this.customColorTable);
            #endregion

            // Set after the colour work.
            this.IsModernTheme = true;
            this.UseRoundedCornersForMainDatagridSelection = false;

            // Called last, after every assignment, so whatever CheckAllColorsAssigned inspects
            // sees this theme's final values; a value assigned after this line would be set too
            // late for that call, so new assignments belong above it.
            this.CheckAllColorsAssigned(new SystemColorTheme());
        }
    }
}
