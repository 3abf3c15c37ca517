/*
 * Builds the light color theme the application starts from. The constructor gives a fixed value to
 * each color, flag and spacing property it touches, grouped by screen area. Tool strip colors go
 * into a ChangeableColorTable that is then handed to a ThemeToolStripRenderer. Every other value
 * is set directly on the theme's own properties. Many gradient pairs get identical start and end
 * colors, so they draw flat, and the main-form grid, group and tree view settings repeat the
 * values of their general counterparts. The constructor ends by calling CheckAllColorsAssigned
 * with a fresh SystemColorTheme, so that call sees the finished set.
 */
using System.Drawing;
using System.Windows.Forms;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Themes
{
    /// <summary>
    /// The default color theme. It is used when the settings were not saved yet (when the application is started for the first time).
    /// </summary>
    public class DefaultColorTheme : SerializableColorTheme
    {
        /// <summary>
        /// Takes no arguments and reads no outside state, so every instance receives exactly the
        /// same values. Changing a value here changes the default look for everyone who gets this
        /// theme.
        /// </summary>
        public DefaultColorTheme()
        {
            #region GUI

            #region ToolStripRenderer

            // Menu, tool strip and status strip colors are filled in one object initializer. The
            // three-argument Color.FromArgb calls give fully opaque colors (alpha 255), while
            // Color.Transparent has alpha 0. Setting a border or highlight to Transparent
            // therefore draws nothing visible there, and Begin, Middle and End triples with one
            // value give a flat fill.
            this.customColorTable = new ChangeableColorTable()
            {
                ButtonCheckedGradientBegin = Color.FromArgb(235, 235, 235),
                ButtonCheckedGradientEnd = Color.FromArgb(235, 235, 235),
                ButtonCheckedGradientMiddle = Color.FromArgb(235, 235, 235),
                ButtonCheckedHighlight = Color.Transparent,
                ButtonCheckedHighlightBorder = Color.Transparent,
                ButtonPressedBorder = Color.Transparent,
                ButtonPressedGradientBegin = Color.FromArgb(220, 235, 252),
                ButtonPressedGradientEnd = Color.FromArgb(220, 235, 252),
                ButtonPressedGradientMiddle = Color.FromArgb(220, 235, 252),
                ButtonPressedHighlight = Color.FromArgb(220, 235, 252),
                ButtonPressedHighlightBorder = Color.Transparent,
                ButtonSelectedBorder = Color.Transparent,
                ButtonSelectedGradientBegin = Color.FromArgb(220, 235, 252),
                ButtonSelectedGradientEnd = Color.FromArgb(220, 235, 252),
                ButtonSelectedGradientMiddle = Color.FromArgb(220, 235, 252),
                ButtonSelectedHighlight = Color.FromArgb(220, 235, 252),
                ButtonSelectedHighlightBorder = Color.FromArgb(220, 235, 252),
                GripDark = Color.FromArgb(231, 232, 233),
                GripLight = Color.FromArgb(247, 249, 250),
                CheckBackground = Color.Transparent,
                CheckPressedBackground = Color.Transparent,
                CheckSelectedBackground = Color.Transparent,
                ImageMarginGradientBegin = Color.FromArgb(255, 255, 255),
                ImageMarginGradientEnd = Color.FromArgb(255, 255, 255),
                ImageMarginGradientMiddle = Color.FromArgb(255, 255, 255),
                ImageMarginRevealedGradientBegin = Color.FromArgb(245, 245, 245),
                ImageMarginRevealedGradientEnd = Color.FromArgb(245, 245, 245),
                ImageMarginRevealedGradientMiddle = Color.FromArgb(245, 245, 245),
                MenuBorder = Color.FromArgb(221, 221, 221),
                MenuItemBorder = Color.FromArgb(220, 235, 252),
                MenuItemPressedGradientBegin = Color.FromArgb(220, 235, 252),
                MenuItemPressedGradientEnd = Color.FromArgb(220, 235, 252),
                MenuItemPressedGradientMiddle = Color.FromArgb(220, 235, 252),
                MenuItemSelected = Color.FromArgb(220, 235, 252),
                MenuItemSelectedGradientBegin = Color.FromArgb(220, 235, 252),
                MenuItemSelectedGradientEnd = Color.FromArgb(220, 235, 252),
                MenuStripGradientBegin = Color.FromArgb(255, 255, 255),
                MenuStripGradientEnd = Color.FromArgb(255, 255, 255),
                RaftingContainerGradientBegin = Color.FromArgb(247, 249, 250),
                RaftingContainerGradientEnd = Color.FromArgb(226, 226, 226),
                SeparatorDark = Color.FromArgb(231, 232, 233),
                SeparatorLight = Color.Transparent,
                StatusStripGradientBegin = Color.FromArgb(246, 246, 246),
                StatusStripGradientEnd = Color.FromArgb(246, 246, 246),
                ToolStripContentPanelGradientBegin = Color.FromArgb(240, 244, 247),
                ToolStripContentPanelGradientEnd = Color.FromArgb(240, 244, 247),
                ToolStripDropDownBackground = Color.FromArgb(255, 255, 255),
                ToolStripGradientBegin = Color.FromArgb(255, 255, 255),
                ToolStripGradientEnd = Color.FromArgb(255, 255, 255),
                ToolStripGradientMiddle = Color.FromArgb(255, 255, 255),
                ToolStripPanelGradientBegin = Color.FromArgb(240, 244, 247),
                ToolStripPanelGradientEnd = Color.FromArgb(240, 244, 247)
            };
            // The table is complete once the initializer finishes, so the renderer gets every tool
            // strip color at construction rather than a half-filled table.
            this.renderer = new ThemeToolStripRenderer(customColorTable);

            #endregion
            this.IsModernTheme = true;

            #region DataGridTheme

            #region MessageGrid
            // GridView
            this.GridHeaderStart = Color.FromArgb(255, 255, 255);
            // Start, middle and end share one value in each header state, so headers draw flat:
            // white at rest, 220,235,252 when hovered, and the slightly stronger 208,230,254 when
            // pressed.
            this.GridHeaderMiddle = Color.FromArgb(255, 255, 255);
            this.GridHeaderEnd = Color.FromArgb(255, 255, 255);
            this.GridHeaderHoveredStart = Color.FromArgb(220, 235, 252);
            this.GridHeaderHoveredMiddle = Color.FromArgb(220, 235, 252);
            this.GridHeaderHoveredEnd = Color.FromArgb(220, 235, 252);
            this.GridHeaderPressedStart = Color.FromArgb(208, 230, 254);
            this.GridHeaderPressedMiddle = Color.FromArgb(208, 230, 254);
            this.GridHeaderPressedEnd = Color.FromArgb(208, 230, 254);
            this.GridHeaderFontColor = Color.FromArgb(100, 100, 100);
            this.GridBackground = Color.FromArgb(255, 255, 255);
            // Odd rows use 248,248,248 against the white GridBackground, a difference of 7 per
            // channel (255 − 248), which gives a faint stripe between alternating rows.
            this.GridOddItemBackground = Color.FromArgb(248, 248, 248);
            this.GridSelectedItemBackgroundStart = Color.FromArgb(227, 239, 252);
            this.GridSelectedItemBackgroundEnd = Color.FromArgb(227, 239, 252);
            // When the grid loses focus the selection turns neutral grey 235,235,235 instead of
            // the blue 227,239,252 used while it is active.
            this.GridSelectedItemBackgroundInactiveStart = Color.FromArgb(235, 235, 235);
            this.GridSelectedItemBackgroundInactiveEnd = Color.FromArgb(235, 235, 235);
            this.GridFocusedItemBackgroundStart = Color.FromArgb(220, 235, 252);
            this.GridFocusedItemBackgroundEnd = Color.FromArgb(220, 235, 252);
            this.GridSelectedItemFontColor = Color.FromArgb(0, 0, 0);
            this.GridFocusedItemRecangle = Color.FromArgb(220, 235, 252);
            // GridColor is the same white as GridBackground, so lines drawn in this color do not
            // stand out from the background.
            this.GridColor = Color.FromArgb(255, 255, 255);
            this.GridSelectedItemBorder = Color.FromArgb(227, 239, 252);
            this.GridDisabledItemBorder = Color.Transparent;
            this.GridMultilineHeaderHoveredFontColor = Color.FromArgb(17, 82, 156);

            //MainFormGrid
            this.MainFormGridHeaderStart = Color.FromArgb(255, 255, 255);
            // Each MainFormGrid value repeats the matching Grid value above. They are separate
            // properties, so changing one set leaves the other grid as it is; to restyle both,
            // edit both lists.
            this.MainFormGridHeaderMiddle = Color.FromArgb(255, 255, 255);
            this.MainFormGridHeaderEnd = Color.FromArgb(255, 255, 255);
            this.MainFormGridHeaderHoveredStart = Color.FromArgb(220, 235, 252);
            this.MainFormGridHeaderHoveredMiddle = Color.FromArgb(220, 235, 252);
            this.MainFormGridHeaderHoveredEnd = Color.FromArgb(220, 235, 252);
            this.MainFormGridHeaderPressedStart = Color.FromArgb(208, 230, 254);
            this.MainFormGridHeaderPressedMiddle = Color.FromArgb(208, 230, 254);
            this.MainFormGridHeaderPressedEnd = Color.FromArgb(208, 230, 254);
            this.MainFormGridHeaderFontColor = Color.FromArgb(100, 100, 100);
            this.MainFormGridBackground = Color.FromArgb(255, 255, 255);
            this.MainFormGridOddItemBackground = Color.FromArgb(248, 248, 248);
            this.MainFormGridSelectedItemBackgroundStart = Color.FromArgb(227, 239, 252);
            this.MainFormGridSelectedItemBackgroundEnd = Color.FromArgb(227, 239, 252);
            this.MainFormGridSelectedItemBackgroundInactiveStart = Color.FromArgb(235, 235, 235);
            this.MainFormGridSelectedItemBackgroundInactiveEnd = Color.FromArgb(235, 235, 235);
            this.MainFormGridFocusedItemBackgroundStart = Color.FromArgb(220, 235, 252);
            this.MainFormGridFocusedItemBackgroundEnd = Color.FromArgb(220, 235, 252);
            this.MainFormGridSelectedItemFontColor = Color.FromArgb(0, 0, 0);
            this.MainFormGridFocusedItemRecangle = Color.FromArgb(220, 235, 252);
            this.MainFormGridColor = Color.FromArgb(255, 255, 255);
            this.MainFormGridSelectedItemBorder = Color.FromArgb(227, 239, 252);
            this.MainFormGridDisabledItemBorder = Color.Transparent;
            this.MainFormGridMultilineHeaderHoveredFontColor = Color.FromArgb(17, 82, 156);

            // Groups
            this.MainFormGroupsBackgroundStart = Color.FromArgb(235, 235, 235);
            // Unlike most pairs here, this one is a real gradient, darkening from 235 to 194, a
            // drop of 41 per channel.
            this.MainFormGroupsBackgroundEnd = Color.FromArgb(194, 194, 194);
            this.MainFormGroupsForeground = Color.FromArgb(17, 82, 156);
            this.MainFormGroupsBorder = Color.FromArgb(231, 232, 233);
            this.MainFormGroupsItemsCount = Color.FromArgb(160, 160, 160);
            this.MainFormGroupsSelectedBackgroundStart = Color.FromArgb(227, 239, 252);
            this.MainFormGroupsSelectedBackgroundEnd = Color.FromArgb(227, 239, 252);
            this.MainFormGroupsSelectedForeground = Color.FromArgb(0, 0, 0);
            this.MainFormGroupsFocusedBackgroundStart = Color.FromArgb(220, 235, 252);
            this.MainFormGroupsFocusedBackgroundEnd = Color.FromArgb(220, 235, 252);

            // These repeat the MainFormGroups values one for one. As with the grids, the two group
            // styles stay in step only while both lists are edited together.
            this.GroupsBackgroundStart = Color.FromArgb(235, 235, 235);
            this.GroupsBackgroundEnd = Color.FromArgb(194, 194, 194);
            this.GroupsForeground = Color.FromArgb(17, 82, 156);
            this.GroupsBorder = Color.FromArgb(231, 232, 233);
            this.GroupsItemsCount = Color.FromArgb(160, 160, 160);
            this.GroupsSelectedBackgroundStart = Color.FromArgb(227, 239, 252);
            this.GroupsSelectedBackgroundEnd = Color.FromArgb(227, 239, 252);
            this.GroupsSelectedForeground = Color.FromArgb(0, 0, 0);
            this.GroupsFocusedBackgroundStart = Color.FromArgb(220, 235, 252);
            this.GroupsFocusedBackgroundEnd = Color.FromArgb(220, 235, 252);
            // Both grid selection styles use plain corners. The tree view, date selector and
            // attachment flags further down are likewise false.
            this.UseRoundedCornersForDatagridSelection = false;
            this.UseRoundedCornersForMainDatagridSelection = false;

            #endregion
            #region RightSpine
            //Right Spine
            this.SidebarHeaderStart = Color.Transparent;
            this.SidebarHeaderEnd = Color.Transparent;
            this.SidebarHoveredHeaderStart = Color.Transparent;
            this.SidebarHoveredHeaderEnd = Color.Transparent;

            this.SidebarBorder = Color.Transparent;
            // SidebarBorder is transparent while SidebarBorderLight is 221,221,221, so of these
            // two only the light border is visible.
            this.SidebarBorderLight = Color.FromArgb(221, 221, 221);
            this.SidebarHeaderFontColor = Color.FromArgb(47, 47, 47);
            this.SidebarMinimizedFontColor = Color.FromArgb(102, 102, 102);
            // The blue 17,82,156 is the accent used throughout this theme: hover and caption
            // fonts, group foregrounds, the mail header link and the unread count. Recoloring the
            // accent means changing each of those lines.
            this.SidebarMinimizedMouseOverFontColor = Color.FromArgb(17, 82, 156);

            this.SidebarBackgroundStart = Color.Transparent;
            this.SidebarBackgroundEnd = Color.Transparent;

            // Both are false, so sidebar box headers get neither a surrounding border nor a linear
            // gradient. The header colors above are transparent in any case.
            this.ShowBorderAroundRightSidebarBox = false;
            this.UseLinearGradientForSidebarBoxHeader = false;

            this.SidebarCloseButtonBackgroundStart = Color.FromArgb(220, 235, 252);
            this.SidebarCloseButtonBackgroundEnd = Color.FromArgb(220, 235, 252);

            // Popups are flat white with a mid-grey 160,160,160 border and near-black 41,41,41
            // text.
            this.PopupFormBackgroundStart = Color.FromArgb(255, 255, 255);
            this.PopupFormBackgroundEnd = Color.FromArgb(255, 255, 255);
            this.PopupFormBorder = Color.FromArgb(160, 160, 160);
            this.PopupFormForeground = Color.FromArgb(41, 41, 41);

            this.ToolbarBackgroundStart = Color.FromArgb(255, 255, 255);
            this.ToolbarBackgroundEnd = Color.FromArgb(255, 255, 255);
            
            #endregion
            #region SideBox
            //SideBox
            this.SidebarDataGridBackground = Color.Transparent;
            this.ShowBorderAroundSidebarBoxHeader = false;
            this.SidebarBoxExpandedHeaderFontColor = Color.FromArgb(47, 47, 47);
            this.SidebarBoxCollapsedHeaderFontColor = Color.FromArgb(47, 47, 47);
            this.SidebarBoxHeaderFontLight = Color.Transparent;
            this.LeftSpineSplitterForeground = Color.FromArgb(255, 255, 255);

            this.ShowBorderAroundLeftSpineBox = false;

            // A plain number rather than a color; the unit is whatever the code that reads it
            // uses.
            this.SidebarBoxHeaderFontSize = 15;
            this.SidebarBoxOverHeaderFontColor = Color.FromArgb(17, 82, 156);

            this.SidebarBoxHeaderLine = Color.Transparent;

            this.SidebarBoxHeaderShowIcons = false;
            #endregion
            #region SideBar
            //SideBar
            this.SidebarButtonBorder = Color.FromArgb(171, 168, 162);
            // The normal button runs light to dark, from 250,252,254 to 225,229,232.
            this.SidebarButtonBackgroundStart = Color.FromArgb(250, 252, 254);
            this.SidebarButtonBackgroundEnd = Color.FromArgb(225, 229, 232);
            this.SidebarButtonFontColor = Color.FromArgb(0, 0, 0);

            // The toggled button runs the other way, dark to light from 171,174,177 to
            // 201,205,208, which sets it apart from the normal state above.
            this.SidebarButtonToggledBackgroundStart = Color.FromArgb(171, 174, 177);
            this.SidebarButtonToggledBackgroundEnd = Color.FromArgb(201, 205, 208);
            this.SidebarButtonToggleFontColor = Color.FromArgb(0, 0, 0);

            this.SidebarContactDetailsBackground = Color.FromArgb(255, 255, 255);
            this.SidebarContactDetailsCaptionForeground = Color.FromArgb(17, 82, 156);
            
            // Zero, like the rounded-corner flags set to false elsewhere in this theme.
            this.SidebarBoxRoundSize = 0;
            #endregion
            #region Misc
            // Misc
            this.SidebarBoxSettingsIconOverColor = Color.FromArgb(115, 149, 192);
            this.SidebarBoxSettingsIconColor = Color.FromArgb(144, 144, 144);
            this.DetachedChatWindowHeaderIconsColor = Color.FromArgb(142, 142, 142);

            this.SearchHeaderBackgroundStart = Color.FromArgb(255, 255, 255);
            this.SearchHeaderBackgroundEnd = Color.FromArgb(255, 255, 255);
            this.SearchHeaderFontColor = Color.FromArgb(0, 0, 0);

            // SearchHeaderAndDataGridSpace, MessagesSplitterSpace1 and 2, and
            // VerticalSplitterLinesSpace are integer spacings, not colors. Their units depend on
            // the drawing code that reads them.
            this.SearchHeaderAndDataGridSpace = 10;

            // The three multiline message parts step down in contrast: black first line, 72 grey
            // second line, and 130 grey time. This keeps the subject the most prominent.
            this.MessagesMultilineFirstLineColor = Color.FromArgb(0, 0, 0);
            this.MessagesMultilineSecondLineColor = Color.FromArgb(72, 72, 72);
            this.MessagesMultilineTimeColor = Color.FromArgb(130, 130, 130);

            this.MessagesSplitterSpace1 = 8;
            this.MessagesSplitterSpace2 = 6;

            // The widget header is a real gradient, 242,244,245 to 204,207,207. It offers a dark
            // (black) and a light (235,237,238) font color for the two ends of that range.
            this.WidgetHeaderStart = Color.FromArgb(242, 244, 245);
            this.WidgetHeaderEnd = Color.FromArgb(204, 207, 207);
            this.WidgetHeaderFontColorDark = Color.FromArgb(0, 0, 0);
            this.WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);

            this.WidgetBackgroundStart = Color.FromArgb(247, 249, 250);
            this.WidgetBackgroundEnd = Color.FromArgb(246, 246, 246);

            // WidgetBorder matches WidgetHeaderEnd exactly, so the border blends into the bottom
            // edge of the header.
            this.WidgetBorder = Color.FromArgb(204, 207, 207);

            // Calendar
            this.CalendarMainNavigationBackground = Color.FromArgb(255, 255, 255);
            // Calendar headers are flat grey 120 with white text, and CalendarHeaderBorder uses
            // the same 120 grey.
            this.CalendarHeaderStart = Color.FromArgb(120, 120, 120);
            this.CalendarHeaderEnd = Color.FromArgb(120, 120, 120);
            this.CalendarHeaderFontColor = Color.FromArgb(255, 255, 255);
            this.CalendarTodayHeaderFontColor = Color.FromArgb(255, 255, 255);
            this.CalendarSubheaderBackground = Color.FromArgb(255, 255, 255);
            this.CalendarBackground = Color.FromArgb(245, 245, 245);
            this.CalendarNonWorkingHoursBackground = Color.FromArgb(255, 255, 255);
            this.CalendarHoursBackground = Color.FromArgb(255, 255, 255);
            this.CalendarHoursFontColor = Color.FromArgb(120, 120, 120);
            this.CalendarActiveDayBackground = Color.FromArgb(220, 235, 252);
            // Strong, very light and dark grid lines all use 200,200,200; only the light line
            // differs, at 235. Three of the four line kinds therefore look the same in this theme.
            this.CalendarGridStrongLine = Color.FromArgb(200, 200, 200);
            this.CalendarGridLightLine = Color.FromArgb(235, 235, 235);
            this.CalendarGridVeryLightLine = Color.FromArgb(200, 200, 200);
            this.CalendarGridDarkLine = Color.FromArgb(200, 200, 200);
            this.CalendarMonthViewDayHeaderFontColor = Color.FromArgb(50, 50, 50);
            this.CalendarMonthViewDayHeaderStart = Color.FromArgb(245, 245, 245);
            this.CalendarMonthViewDayHeaderEnd = Color.FromArgb(245, 245, 245);
            this.CalendarTodayBackgroundStart = Color.FromArgb(160, 160, 160);
            this.CalendarTodayBackgroundEnd = Color.FromArgb(160, 160, 160);
            this.CalendarHeaderBorder = Color.FromArgb(120, 120, 120);
            // The four-argument overload puts alpha first: 80 of 255 is about 31% opacity, so the
            // current time line is a translucent 255,69,0 drawn over the calendar.
            this.CalendarCurrentTimeLine = Color.FromArgb(80, 255, 69, 0);
            this.CalendarNavigationBackground = Color.FromArgb(255, 255, 255);
            this.CalendarNavigationForeground = Color.FromArgb(0, 0, 0);
            this.CalendarEvenMonthBackground = Color.FromArgb(255, 255, 255);
            this.CalendarTasksHeaderBackground = Color.FromArgb(255, 255, 255);
            // Pure red 255,0,0 marks where a dragged task will land, the strongest color in the
            // calendar section.
            this.CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);
            // Both false, so calendar events are drawn without transparency for unselected items
            // and without linear gradients.
            this.CalendarUseTransparencyForUnselectedEvents = false;
            this.CalendarUseLinearGradientsForEvents = false;

            // Others
            this.BusinessCardsBorder = Color.FromArgb(231, 232, 233);
            this.BusinessCardsForeground = Color.FromArgb(50, 50, 50);
            this.BusinessCardsSelectedCardBackground = Color.FromArgb(227, 239, 252);
            this.BusinessCardsHoveredBorder = Color.FromArgb(227, 239, 252);
            this.BusinessCardsBackground = Color.FromArgb(255, 255, 255);
            this.BusinessCardsCardBackground = Color.FromArgb(255, 255, 255);
            #endregion
            #endregion
            #endregion

            #region Display

            // The mail header is white with black subject text, 109 grey for other text, and the
            // accent blue for links.
            this.MailHeaderBackground = Color.FromArgb(255, 255, 255);
            this.MailHeaderLink = Color.FromArgb(17, 82, 156);
            this.MailHeaderSubject = Color.FromArgb(0, 0, 0);
            this.MailHeaderForeground = Color.FromArgb(109, 109, 109);

            // With border and shadow both off, MainBoxBorderColor below has no visible effect
            // unless one of these flags is turned on.
            this.ShowBorderAroundMainBox = false;
            this.DrawShadowAroundMainBox = false;

            this.MainBoxBorderColor = Color.White;

            // Vertical splitter lines are shown, with a spacing of 8.
            this.ShowMainFormVerticalSplitterLines = true;
            this.VerticalSplitterLinesSpace = 8;

            #endregion

            #region Form
            
            // This is improtant - Form
            this.FormBackground = Color.FromArgb(240, 240, 240);
            // FormForeground is plain black on the 240,240,240 form background.
            this.FormForeground = Color.FromArgb(0, 0, 0);

            this.SendMailFormBackground = Color.FromArgb(255, 255, 255);

            // The main form gradient drops from 255 to 246, only 9 per channel, so it reads as
            // nearly flat white.
            this.MainFormBackgroundStart = Color.FromArgb(255, 255, 255);
            this.MainFormBackgroundEnd = Color.FromArgb(246, 246, 246);
            this.Border = Color.FromArgb(231, 232, 233);

            // Both bars use the named Color.White rather than a FromArgb value. The visible color
            // is the same 255,255,255.
            this.InformationBarBackground = Color.White;
            this.AntiphishingBarBackground = Color.White;
            
            #endregion

            #region Controls

            // First-level tree items use a slate 69,82,96 to stand apart from the black deeper
            // levels.
            this.TreeViewFirstLevelForeground = Color.FromArgb(69, 82, 96);
            this.TreeViewForeground = Color.FromArgb(0, 0, 0);
            this.TreeViewSelectedItemBackgroundStart = Color.FromArgb(220, 235, 252);
            this.TreeViewSelectedItemBackgroundEnd = Color.FromArgb(220, 235, 252);
            this.TreeViewSelectedItemBorder = Color.Transparent;

            this.TreeViewSelectedInactiveItemBackgroundStart = Color.FromArgb(235, 235, 235);
            this.TreeViewSelectedInactiveItemBackgroundEnd = Color.FromArgb(235, 235, 235);
            this.TreeViewSelectedInactiveItemBorder = Color.Transparent;

            // Repeats the TreeView values above one for one, including the transparent borders.
            this.MainFormTreeViewFirstLevelForeground = Color.FromArgb(69, 82, 96);
            this.MainFormTreeViewForeground = Color.FromArgb(0, 0, 0);
            this.MainFormTreeViewSelectedItemBackgroundStart = Color.FromArgb(220, 235, 252);
            this.MainFormTreeViewSelectedItemBackgroundEnd = Color.FromArgb(220, 235, 252);
            this.MainFormTreeViewSelectedItemBorder = Color.Transparent;

            this.MainFormTreeViewSelectedInactiveItemBackgroundStart = Color.FromArgb(235, 235, 235);
            this.MainFormTreeViewSelectedInactiveItemBackgroundEnd = Color.FromArgb(235, 235, 235);
            this.MainFormTreeViewSelectedInactiveItemBorder = Color.Transparent;

            this.UseRoundedCornersForTreeViewSelection = false;

            // Inactive dates use 109 grey, the same shade as MailHeaderForeground.
            this.DateSelectorForeground = Color.FromArgb(0, 0, 0);
            this.DateSelectorInactiveForeground = Color.FromArgb(109, 109, 109);
            // Only this date selection border is a visible blue, 132,172,221; the inactive
            // selection border below is transparent.
            this.DateSelectorSelectionBorder = Color.FromArgb(132, 172, 221);

            this.DateSelectorSelectionBackgroundStart = Color.FromArgb(220, 235, 252);
            this.DateSelectorSelectionBackgroundEnd = Color.FromArgb(220, 235, 252);

            this.DateSelectorSelectionInactiveBackgroundStart = Color.FromArgb(235, 235, 235);
            this.DateSelectorSelectionInactiveBackgroundEnd = Color.FromArgb(235, 235, 235);
            this.DateSelectorSelectionInactiveBorder = Color.Transparent;

            this.UseRoundedCornersForDateSelector = false;
            this.UseRoundedCornersForAttachmentSelection = false;

            // Attachments show a 205 grey border, darkening to 153 when selected. Inactive states
            // fall back to 235 grey borders and backgrounds.
            this.AttachmentsBackground = Color.FromArgb(255, 255, 255);
            this.AttachmentBorder = Color.FromArgb(205, 205, 205);
            this.AttachmentInactiveBorder = Color.FromArgb(235, 235, 235);
            this.AttachmentSelectedBorder = Color.FromArgb(153, 153, 153);
            this.AttachmentSelectedBackground = Color.FromArgb(220, 235, 252);
            this.AttachmentsInactiveArrows = Color.FromArgb(160, 160, 160);
            this.AttachmentSelectedInactiveBorder = Color.FromArgb(235, 235, 235);
            this.AttachmentSelectedInactiveBackground = Color.FromArgb(235, 235, 235);

            #endregion

            #region Interaction popups

            // Notification header icons are 108,151,204 at rest and darken to 92,128,174 on hover.
            this.NotificationWindowHeaderIconColor = Color.FromArgb(108, 151, 204);
            this.NotificationWindowHeaderIconOverColor = Color.FromArgb(92, 128, 174);
            this.NotificationWindowHeaderForeground = Color.FromArgb(0, 0, 0);
            this.NotificationWindowForeground = Color.FromArgb(0, 0, 0);

            this.NotificationWindowBackgroundStart = Color.FromArgb(255, 255, 255);
            this.NotificationWindowBackgroundEnd = Color.FromArgb(255, 255, 255);

            // The notification header is a real gradient from 234,245,255 to 210,229,255, framed
            // by the same 132,172,221 blue used for the date selection border.
            this.NotificationWindowHeaderStart = Color.FromArgb(234, 245, 255);
            this.NotificationWindowHeaderEnd = Color.FromArgb(210, 229, 255);
            this.NotificationWindowHeaderBorder = Color.FromArgb(132, 172, 221);
            this.NotificationWindowBorder = Color.FromArgb(160, 160, 160);
            // The notification background start and end are both white, so this angle has no
            // visible effect while those two colors stay equal.
            this.NotificationWindowBackgroundGradientAngle = 90;

            // Unread counts get no background fill. Only the text color changes, from accent blue
            // to 220,20,60 for the warning state.
            this.UnreadCountBackground = Color.Transparent;
            this.UnreadCountWarningBackground = Color.Transparent;
            this.UnreadCountForeground = Color.FromArgb(17, 82, 156);
            this.UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);

            #endregion
            
            // This call comes after every assignment, so it works with the finished theme. A
            // property set below this line would not be seen by it.
            this.CheckAllColorsAssigned(new SystemColorTheme());
        }
    }
}
