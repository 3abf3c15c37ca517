/*
 * Builds a fixed pink-and-purple colour theme by filling, in one constructor, the colour, spacing
 * and flag properties inherited from SerializableColorTheme. Most colours come from a small
 * palette reused across areas: pale pink (250, 231, 238) for headers and strips, rose (215, 81,
 * 128) for selections, and dark purple (77, 22, 108) for emphasised text, so recolouring one role
 * means editing every place that value appears. Tool strip and menu colours go into a
 * ChangeableColorTable, which is then passed to a new ThemeToolStripRenderer.
 * CheckAllColorsAssigned runs as the final step, so every assignment belongs above it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Themes
{
	public class PinkColorTheme : SerializableColorTheme
	{
		/// <summary>
		/// Before the assignments below, one new ChangeableColorTable is stored both in
		/// customColorTable and in the local colorTable, so every colorTable write further down
		/// lands on the object held by customColorTable.
		/// </summary>
		public PinkColorTheme()
		{
			// changeable colors
			var colorTable = customColorTable = new ChangeableColorTable();

			// Color.Transparent has alpha 0, so this border contributes no visible colour; the
			// same value is used below wherever a border or highlight should disappear. Every
			// three-argument FromArgb call here yields a fully opaque colour with alpha 255.
			MainBoxBorderColor = Color.Transparent;
			FormBackground = Color.FromArgb(240, 240, 240);
			FormForeground = Color.FromArgb(0, 0, 0);

			SendMailFormBackground = Color.FromArgb(255, 255, 255);
			// Start and End get the same pale pink, so any blend between them is one flat colour;
			// most Start/End and Begin/Middle/End sets below follow the same pattern.
			MainFormBackgroundStart = Color.FromArgb(250, 231, 238);
			MainFormBackgroundEnd = Color.FromArgb(250, 231, 238);
			Border = Color.FromArgb(250, 231, 238);
			InformationBarBackground = Color.FromArgb(255, 255, 255);

			AntiphishingBarBackground = Color.FromArgb(255, 255, 255);

			// Shadow, border and vertical splitter lines around the main box are all switched off,
			// and the splitter spacing is set to 0 to match.
			DrawShadowAroundMainBox = false;
			ShowBorderAroundMainBox = false;
			ShowMainFormVerticalSplitterLines = false;
			VerticalSplitterLinesSpace = 0;

			// Message rows put the first line in dark purple, the second in black and the time in
			// a lighter purple (173, 105, 203); the two splitter spaces are 5 and 0.
			MessagesMultilineFirstLineColor = Color.FromArgb(77, 22, 108);
			MessagesMultilineSecondLineColor = Color.FromArgb(0, 0, 0);
			MessagesMultilineTimeColor = Color.FromArgb(173, 105, 203);
			MessagesSplitterSpace1 = 5;
			MessagesSplitterSpace2 = 0;

			SearchHeaderBackgroundStart = Color.FromArgb(250, 231, 238);
			SearchHeaderBackgroundEnd = Color.FromArgb(250, 231, 238);
			SearchHeaderFontColor = Color.FromArgb(0, 0, 0);
			SearchHeaderAndDataGridSpace = 6;

			MailHeaderBackground = Color.FromArgb(255, 255, 255);
			MailHeaderLink = Color.FromArgb(77, 22, 108);
			MailHeaderSubject = Color.FromArgb(0, 0, 0);
			MailHeaderForeground = Color.FromArgb(109, 109, 109);

			// Grid headers stay white at rest and on hover; only the pressed state changes, to a
			// pale blue (208, 230, 254) that the main form grid headers also use when pressed.
			GridHeaderStart = Color.FromArgb(255, 255, 255);
			GridHeaderMiddle = Color.FromArgb(255, 255, 255);
			GridHeaderEnd = Color.FromArgb(255, 255, 255);
			GridHeaderHoveredStart = Color.FromArgb(255, 255, 255);
			GridHeaderHoveredMiddle = Color.FromArgb(255, 255, 255);
			GridHeaderHoveredEnd = Color.FromArgb(255, 255, 255);
			GridHeaderPressedStart = Color.FromArgb(208, 230, 254);
			GridHeaderPressedMiddle = Color.FromArgb(208, 230, 254);
			GridHeaderPressedEnd = Color.FromArgb(208, 230, 254);
			GridHeaderFontColor = Color.FromArgb(100, 100, 100);

			GridBackground = Color.FromArgb(255, 255, 255);
			// Odd rows here get a mid pink (226, 118, 162), while the main form grid further down
			// keeps its odd rows white; selected and focused rows share the rose selection colour
			// with white text.
			GridOddItemBackground = Color.FromArgb(226, 118, 162);
			GridSelectedItemBackgroundStart = Color.FromArgb(215, 81, 128);
			GridSelectedItemBackgroundEnd = Color.FromArgb(215, 81, 128);
			GridSelectedItemBackgroundInactiveStart = Color.FromArgb(252, 242, 246);
			GridSelectedItemBackgroundInactiveEnd = Color.FromArgb(252, 242, 246);
			GridFocusedItemBackgroundStart = Color.FromArgb(215, 81, 128);
			GridFocusedItemBackgroundEnd = Color.FromArgb(215, 81, 128);
			GridSelectedItemFontColor = Color.FromArgb(255, 255, 255);
			GridFocusedItemRecangle = Color.Transparent;
			GridColor = Color.FromArgb(255, 255, 255);
			GridSelectedItemBorder = Color.FromArgb(215, 81, 128);
			GridDisabledItemBorder = Color.Transparent;
			GridMultilineHeaderHoveredFontColor = Color.FromArgb(77, 22, 108);

			UseRoundedCornersForDatagridSelection = false;

			// The main form grid repeats the grid block above but uses a very light pink (253,
			// 244, 248) for hovered headers and inactive selection, and gives the focused item
			// rectangle the rose colour instead of Transparent.
			MainFormGridHeaderStart = Color.FromArgb(255, 255, 255);
			MainFormGridHeaderMiddle = Color.FromArgb(255, 255, 255);
			MainFormGridHeaderEnd = Color.FromArgb(255, 255, 255);
			MainFormGridHeaderHoveredStart = Color.FromArgb(253, 244, 248);
			MainFormGridHeaderHoveredMiddle = Color.FromArgb(253, 244, 248);
			MainFormGridHeaderHoveredEnd = Color.FromArgb(253, 244, 248);
			MainFormGridHeaderPressedStart = Color.FromArgb(208, 230, 254);
			MainFormGridHeaderPressedMiddle = Color.FromArgb(208, 230, 254);
			MainFormGridHeaderPressedEnd = Color.FromArgb(208, 230, 254);
			MainFormGridHeaderFontColor = Color.FromArgb(77, 22, 108);

			MainFormGridBackground = Color.FromArgb(255, 255, 255);
			MainFormGridOddItemBackground = Color.FromArgb(255, 255, 255);
			MainFormGridSelectedItemBackgroundStart = Color.FromArgb(215, 81, 128);
			MainFormGridSelectedItemBackgroundEnd = Color.FromArgb(215, 81, 128);
			MainFormGridSelectedItemBackgroundInactiveStart = Color.FromArgb(253, 244, 248);
			MainFormGridSelectedItemBackgroundInactiveEnd = Color.FromArgb(253, 244, 248);
			MainFormGridFocusedItemBackgroundStart = Color.FromArgb(215, 81, 128);
			MainFormGridFocusedItemBackgroundEnd = Color.FromArgb(215, 81, 128);
			MainFormGridSelectedItemFontColor = Color.FromArgb(255, 255, 255);
			MainFormGridFocusedItemRecangle = Color.FromArgb(215, 81, 128);
			MainFormGridColor = Color.FromArgb(250, 231, 238);
			MainFormGridSelectedItemBorder = Color.FromArgb(215, 81, 128);
			MainFormGridDisabledItemBorder = Color.Transparent;
			MainFormGridMultilineHeaderHoveredFontColor = Color.FromArgb(215, 81, 128);

			GroupsBackgroundStart = Color.FromArgb(252, 242, 246);
			GroupsBackgroundEnd = Color.FromArgb(252, 242, 246);
			GroupsForeground = Color.FromArgb(77, 22, 108);
			GroupsBorder = Color.FromArgb(250, 231, 238);
			GroupsItemsCount = Color.FromArgb(77, 22, 108);
			// Selected groups use a pale blue (227, 239, 252) with black text, while focused
			// groups switch to the rose selection colour.
			GroupsSelectedBackgroundStart = Color.FromArgb(227, 239, 252);
			GroupsSelectedBackgroundEnd = Color.FromArgb(227, 239, 252);
			GroupsSelectedForeground = Color.FromArgb(0, 0, 0);
			GroupsFocusedBackgroundStart = Color.FromArgb(215, 81, 128);
			GroupsFocusedBackgroundEnd = Color.FromArgb(215, 81, 128);

			// Unlike most pairs in this theme, the main form groups background runs from light
			// grey (235, 235, 235) to a darker grey (194, 194, 194), so it is a real gradient
			// rather than a flat fill.
			MainFormGroupsBackgroundStart = Color.FromArgb(235, 235, 235);
			MainFormGroupsBackgroundEnd = Color.FromArgb(194, 194, 194);
			MainFormGroupsForeground = Color.FromArgb(77, 22, 108);
			MainFormGroupsBorder = Color.FromArgb(250, 231, 238);
			MainFormGroupsItemsCount = Color.FromArgb(77, 22, 108);
			MainFormGroupsSelectedBackgroundStart = Color.FromArgb(215, 81, 128);
			MainFormGroupsSelectedBackgroundEnd = Color.FromArgb(215, 81, 128);
			MainFormGroupsSelectedForeground = Color.FromArgb(255, 255, 255);
			MainFormGroupsFocusedBackgroundStart = Color.FromArgb(215, 81, 128);
			MainFormGroupsFocusedBackgroundEnd = Color.FromArgb(215, 81, 128);


			// Sidebar header text uses the pink (214, 83, 126), while most sidebar header, border
			// and background colours below are Transparent with alpha 0.
			SidebarMinimizedFontColor = Color.FromArgb(214, 83, 126);
			SidebarMinimizedMouseOverFontColor = Color.FromArgb(77, 22, 108);
			SidebarDataGridBackground = Color.Transparent;

			SidebarBoxExpandedHeaderFontColor = Color.FromArgb(214, 83, 126);
			SidebarBoxCollapsedHeaderFontColor = Color.FromArgb(214, 83, 126);
			SidebarBoxHeaderFontLight = Color.Transparent;
			SidebarHeaderStart = Color.Transparent;
			SidebarHeaderEnd = Color.Transparent;
			SidebarHoveredHeaderStart = Color.Transparent;
			SidebarHoveredHeaderEnd = Color.Transparent;
			SidebarBorder = Color.Transparent;
			SidebarBorderLight = Color.FromArgb(221, 221, 221);
			SidebarHeaderFontColor = Color.FromArgb(214, 83, 126);
			SidebarBackgroundStart = Color.Transparent;
			SidebarBackgroundEnd = Color.Transparent;
			SidebarCloseButtonBackgroundStart = Color.FromArgb(255, 255, 255);
			SidebarCloseButtonBackgroundEnd = Color.FromArgb(255, 255, 255);

			// Sidebar boxes get no border, no linear gradient and a round size of 0; together with
			// the header flags further down this gives flat, square headers without icons.
			ShowBorderAroundRightSidebarBox = false;

			UseLinearGradientForSidebarBoxHeader = false;
			SidebarBoxRoundSize = 0;

			SidebarBoxSettingsIconOverColor = Color.FromArgb(77, 22, 108);
			// The settings icon pink (220, 83, 126) is close to, but not the same as, the sidebar
			// header pink (214, 83, 126), so changing one does not change the other.
			SidebarBoxSettingsIconColor = Color.FromArgb(220, 83, 126);

			LeftSpineSplitterForeground = Color.FromArgb(255, 255, 255);

			ShowBorderAroundLeftSpineBox = false;

			SidebarBoxHeaderFontSize = 16;

			SidebarBoxOverHeaderFontColor = Color.FromArgb(77, 22, 108);

			SidebarBoxHeaderLine = Color.Transparent;

			SidebarBoxHeaderShowIcons = false;

			SidebarButtonBorder = Color.Transparent;
			// Sidebar buttons keep a light grey-blue gradient from (250, 252, 254) to (225, 229,
			// 232) and switch to a darker grey gradient when toggled, outside the pink palette.
			SidebarButtonBackgroundStart = Color.FromArgb(250, 252, 254);
			SidebarButtonBackgroundEnd = Color.FromArgb(225, 229, 232);
			SidebarButtonFontColor = Color.FromArgb(0, 0, 0);


			SidebarButtonToggledBackgroundStart = Color.FromArgb(171, 174, 177);
			SidebarButtonToggledBackgroundEnd = Color.FromArgb(201, 205, 208);
			SidebarButtonToggleFontColor = Color.FromArgb(0, 0, 0);

			SidebarContactDetailsBackground = Color.FromArgb(255, 255, 255);
			SidebarContactDetailsCaptionForeground = Color.FromArgb(77, 22, 108);

			DetachedChatWindowHeaderIconsColor = Color.FromArgb(142, 142, 142);

			ToolbarBackgroundStart = Color.FromArgb(255, 255, 255);
			ToolbarBackgroundEnd = Color.FromArgb(255, 255, 255);

			ShowBorderAroundSidebarBoxHeader = false;


			// Popup forms are white throughout, border included, so the border has the same colour
			// as the background.
			PopupFormBackgroundStart = Color.FromArgb(255, 255, 255);
			PopupFormBackgroundEnd = Color.FromArgb(255, 255, 255);
			PopupFormBorder = Color.FromArgb(255, 255, 255);
			PopupFormForeground = Color.FromArgb(41, 41, 41);

			TreeViewFirstLevelForeground = Color.FromArgb(77, 22, 108);
			TreeViewForeground = Color.FromArgb(0, 0, 0);
			TreeViewSelectedItemBackgroundStart = Color.FromArgb(215, 81, 128);
			TreeViewSelectedItemBackgroundEnd = Color.FromArgb(215, 81, 128);
			TreeViewSelectedItemBorder = Color.Transparent;
			TreeViewSelectedInactiveItemBackgroundStart = Color.FromArgb(252, 242, 246);
			TreeViewSelectedInactiveItemBackgroundEnd = Color.FromArgb(252, 242, 246);
			TreeViewSelectedInactiveItemBorder = Color.Transparent;

			UseRoundedCornersForTreeViewSelection = false;


			MainFormTreeViewFirstLevelForeground = Color.FromArgb(77, 22, 108);
			MainFormTreeViewForeground = Color.FromArgb(0, 0, 0);
			// Here the selected item background is white, unlike the tree view block above where
			// selection uses the rose colour.
			MainFormTreeViewSelectedItemBackgroundStart = Color.FromArgb(255, 255, 255);
			MainFormTreeViewSelectedItemBackgroundEnd = Color.FromArgb(255, 255, 255);
			MainFormTreeViewSelectedItemBorder = Color.Transparent;
			MainFormTreeViewSelectedInactiveItemBackgroundStart = Color.FromArgb(252, 242, 246);
			MainFormTreeViewSelectedInactiveItemBackgroundEnd = Color.FromArgb(252, 242, 246);
			MainFormTreeViewSelectedInactiveItemBorder = Color.Transparent;

			// Both unread count backgrounds are Transparent, so normal and warning counts differ
			// only by text colour: dark purple versus crimson (220, 20, 60).
			UnreadCountBackground = Color.Transparent;
			UnreadCountWarningBackground = Color.Transparent;
			UnreadCountForeground = Color.FromArgb(77, 22, 108);
			UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);

			UseRoundedCornersForAttachmentSelection = false;

			AttachmentsBackground = Color.FromArgb(255, 255, 255);
			AttachmentBorder = Color.FromArgb(205, 205, 205);
			AttachmentInactiveBorder = Color.FromArgb(235, 235, 235);
			AttachmentSelectedBorder = Color.FromArgb(153, 153, 153);
			// A selected attachment is filled with the rose selection colour, while all attachment
			// borders stay in greys from (153, 153, 153) to (235, 235, 235).
			AttachmentSelectedBackground = Color.FromArgb(215, 81, 128);
			AttachmentsInactiveArrows = Color.FromArgb(77, 22, 108);
			AttachmentSelectedInactiveBorder = Color.FromArgb(235, 235, 235);
			AttachmentSelectedInactiveBackground = Color.FromArgb(235, 235, 235);

			NotificationWindowHeaderIconColor = Color.FromArgb(215, 81, 128);
			NotificationWindowHeaderIconOverColor = Color.FromArgb(77, 22, 108);
			NotificationWindowHeaderForeground = Color.FromArgb(0, 0, 0);
			NotificationWindowForeground = Color.FromArgb(0, 0, 0);
			NotificationWindowBackgroundStart = Color.FromArgb(255, 255, 255);
			NotificationWindowBackgroundEnd = Color.FromArgb(255, 255, 255);
			NotificationWindowHeaderStart = Color.FromArgb(250, 231, 238);
			NotificationWindowHeaderEnd = Color.FromArgb(250, 231, 238);
			NotificationWindowHeaderBorder = Color.FromArgb(214, 83, 126);
			NotificationWindowBorder = Color.FromArgb(214, 83, 126);
			// Notification background start and end are both white, so this 90 angle makes no
			// visible difference until one of them changes.
			NotificationWindowBackgroundGradientAngle = 90;

			CalendarMainNavigationBackground = Color.FromArgb(250, 231, 238);
			CalendarHeaderStart = Color.FromArgb(250, 231, 238);
			CalendarHeaderEnd = Color.FromArgb(250, 231, 238);
			CalendarHeaderFontColor = Color.FromArgb(77, 22, 108);
			// Color.White is a named known colour; it draws the same as FromArgb(255, 255, 255)
			// but is not equal to it under == or Equals.
			CalendarTodayHeaderFontColor = Color.White;
			CalendarSubheaderBackground = Color.FromArgb(255, 255, 255);
			CalendarBackground = Color.FromArgb(255, 255, 255);
			CalendarNonWorkingHoursBackground = Color.FromArgb(255, 255, 255);
			CalendarHoursBackground = Color.FromArgb(255, 255, 255);
			CalendarHoursFontColor = Color.FromArgb(120, 120, 120);
			CalendarActiveDayBackground = Color.FromArgb(215, 81, 128);
			CalendarGridStrongLine = Color.FromArgb(200, 200, 200);
			CalendarGridLightLine = Color.FromArgb(235, 235, 235);
			CalendarGridVeryLightLine = Color.FromArgb(200, 200, 200);
			CalendarGridDarkLine = Color.FromArgb(200, 200, 200);
			CalendarMonthViewDayHeaderFontColor = Color.FromArgb(50, 50, 50);
			CalendarMonthViewDayHeaderStart = Color.FromArgb(252, 242, 246);
			CalendarMonthViewDayHeaderEnd = Color.FromArgb(252, 242, 246);
			CalendarTodayBackgroundStart = Color.FromArgb(77, 22, 108);
			CalendarTodayBackgroundEnd = Color.FromArgb(77, 22, 108);
			CalendarHeaderBorder = Color.FromArgb(250, 231, 238);
			// Four-argument FromArgb: alpha 80 of 255, about 31% opacity, over orange-red (255,
			// 69, 0), so the current-time line is partly see-through.
			CalendarCurrentTimeLine = Color.FromArgb(80, 255, 69, 0);
			CalendarNavigationBackground = Color.FromArgb(255, 255, 255);
			CalendarNavigationForeground = Color.FromArgb(0, 0, 0);
			CalendarEvenMonthBackground = Color.FromArgb(255, 255, 255);
			CalendarTasksHeaderBackground = Color.FromArgb(255, 255, 255);
			CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);
			CalendarUseTransparencyForUnselectedEvents = false;
			CalendarUseLinearGradientsForEvents = false;

			DateSelectorForeground = Color.FromArgb(0, 0, 0);
			DateSelectorInactiveForeground = Color.FromArgb(109, 109, 109);
			// Date selector selection shows as a dark purple border over white fills; the inactive
			// selection's border is Transparent, leaving only white fills.
			DateSelectorSelectionBorder = Color.FromArgb(77, 22, 108);
			DateSelectorSelectionBackgroundStart = Color.FromArgb(255, 255, 255);
			DateSelectorSelectionBackgroundEnd = Color.FromArgb(255, 255, 255);
			DateSelectorSelectionInactiveBackgroundStart = Color.FromArgb(255, 255, 255);
			DateSelectorSelectionInactiveBackgroundEnd = Color.FromArgb(255, 255, 255);
			DateSelectorSelectionInactiveBorder = Color.Transparent;

			UseRoundedCornersForDateSelector = false;


			BusinessCardsBorder = Color.FromArgb(250, 231, 238);
			BusinessCardsForeground = Color.FromArgb(50, 50, 50);
			BusinessCardsSelectedCardBackground = Color.FromArgb(250, 231, 238);
			BusinessCardsHoveredBorder = Color.FromArgb(250, 231, 238);
			BusinessCardsBackground = Color.FromArgb(255, 255, 255);
			BusinessCardsCardBackground = Color.FromArgb(255, 255, 255);


			// Widget colours are neutral greys and take nothing from the pink palette.
			WidgetHeaderStart = Color.FromArgb(242, 244, 245);
			WidgetHeaderEnd = Color.FromArgb(204, 207, 207);
			WidgetHeaderFontColorDark = Color.FromArgb(0, 0, 0);
			WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);
			WidgetBackgroundStart = Color.FromArgb(247, 249, 250);
			WidgetBackgroundEnd = Color.FromArgb(246, 246, 246);
			WidgetBorder = Color.FromArgb(204, 207, 207);

			// From here on, values go into the ChangeableColorTable instead of theme properties;
			// checked, pressed and selected buttons mostly get white fills and Transparent
			// borders.
			colorTable.ButtonCheckedGradientBegin = Color.FromArgb(255, 255, 255);
			colorTable.ButtonCheckedGradientEnd = Color.FromArgb(255, 255, 255);
			colorTable.ButtonCheckedGradientMiddle = Color.FromArgb(255, 255, 255);
			colorTable.ButtonCheckedHighlight = Color.Transparent;
			colorTable.ButtonCheckedHighlightBorder = Color.Transparent;
			colorTable.ButtonPressedBorder = Color.Transparent;
			colorTable.ButtonPressedGradientBegin = Color.FromArgb(255, 255, 255);
			colorTable.ButtonPressedGradientEnd = Color.FromArgb(255, 255, 255);
			colorTable.ButtonPressedGradientMiddle = Color.FromArgb(255, 255, 255);
			colorTable.ButtonPressedHighlight = Color.FromArgb(255, 255, 255);
			colorTable.ButtonPressedHighlightBorder = Color.Transparent;

			colorTable.ButtonSelectedBorder = Color.Transparent;
			colorTable.ButtonSelectedGradientBegin = Color.FromArgb(255, 255, 255);
			colorTable.ButtonSelectedGradientEnd = Color.FromArgb(255, 255, 255);
			colorTable.ButtonSelectedGradientMiddle = Color.FromArgb(255, 255, 255);
			colorTable.ButtonSelectedHighlight = Color.FromArgb(255, 255, 255);
			colorTable.ButtonSelectedHighlightBorder = Color.Transparent;
			// GripDark reuses the pale pink, while GripLight is a near-white blue-grey (247, 249,
			// 250).
			colorTable.GripDark = Color.FromArgb(250, 231, 238);
			colorTable.GripLight = Color.FromArgb(247, 249, 250);

			colorTable.CheckBackground = Color.Transparent;
			colorTable.CheckPressedBackground = Color.Transparent;
			colorTable.CheckSelectedBackground = Color.Transparent;

			colorTable.ImageMarginGradientBegin = Color.FromArgb(255, 255, 255);
			colorTable.ImageMarginGradientEnd = Color.FromArgb(255, 255, 255);
			colorTable.ImageMarginGradientMiddle = Color.FromArgb(255, 255, 255);
			colorTable.ImageMarginRevealedGradientBegin = Color.FromArgb(245, 245, 245);
			colorTable.ImageMarginRevealedGradientEnd = Color.FromArgb(245, 245, 245);
			colorTable.ImageMarginRevealedGradientMiddle = Color.FromArgb(245, 245, 245);
			// The menu border is a light grey (221, 221, 221), and a selected menu item gets the
			// very light pink (253, 244, 248).
			colorTable.MenuBorder = Color.FromArgb(221, 221, 221);
			colorTable.MenuItemBorder = Color.Transparent;
			colorTable.MenuItemPressedGradientBegin = Color.FromArgb(255, 255, 255);
			colorTable.MenuItemPressedGradientEnd = Color.FromArgb(255, 255, 255);
			colorTable.MenuItemPressedGradientMiddle = Color.FromArgb(255, 255, 255);
			colorTable.MenuItemSelected = Color.FromArgb(253, 244, 248);
			colorTable.MenuItemSelectedGradientBegin = Color.FromArgb(255, 255, 255);
			colorTable.MenuItemSelectedGradientEnd = Color.FromArgb(255, 255, 255);
			// Menu, status and tool strips share the pale pink of the main form background, while
			// the tool strip panel and content panel use a light blue-grey (240, 244, 247).
			colorTable.MenuStripGradientBegin = Color.FromArgb(250, 231, 238);
			colorTable.MenuStripGradientEnd = Color.FromArgb(250, 231, 238);
			colorTable.RaftingContainerGradientBegin = Color.FromArgb(247, 249, 250);
			colorTable.RaftingContainerGradientEnd = Color.FromArgb(226, 226, 226);
			colorTable.SeparatorDark = Color.FromArgb(250, 231, 238);
			colorTable.SeparatorLight = Color.Transparent;
			colorTable.StatusStripGradientBegin = Color.FromArgb(250, 231, 238);
			colorTable.StatusStripGradientEnd = Color.FromArgb(250, 231, 238);
			colorTable.ToolStripContentPanelGradientBegin = Color.FromArgb(240, 244, 247);
			colorTable.ToolStripContentPanelGradientEnd = Color.FromArgb(240, 244, 247);
			colorTable.ToolStripDropDownBackground = Color.FromArgb(255, 255, 255);
			colorTable.ToolStripGradientBegin = Color.FromArgb(250, 231, 238);
			colorTable.ToolStripGradientEnd = Color.FromArgb(250, 231, 238);
			colorTable.ToolStripGradientMiddle = Color.FromArgb(250, 231, 238);
			colorTable.ToolStripPanelGradientBegin = Color.FromArgb(240, 244, 247);
			colorTable.ToolStripPanelGradientEnd = Color.FromArgb(240, 244, 247);

			// The renderer is created only after every colorTable value above has been set, so the
			// table is complete when it is passed in.
			renderer = new ThemeToolStripRenderer(colorTable);

			IsModernTheme = true;

			// Rounded corners are off here, as they are above for the grid, tree view, attachment
			// and date selector selections, so every selection outline in this theme is square.
			UseRoundedCornersForMainDatagridSelection = false;

			// check all colors are assigned
			CheckAllColorsAssigned(new SystemColorTheme());
		}
	}
}
