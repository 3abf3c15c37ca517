/*
 * Builds a fixed light color scheme by giving every color, flag and corner-radius setting of the
 * inherited theme a literal value, a system color or the value of another setting. All of it
 * happens in the constructor, in one pass from top to bottom. Several settings copy a value that
 * was assigned a few lines earlier, so the order of the blocks matters. The context menu colors
 * are built once and used both for the MenuColors property and for the menu renderer. The
 * constructor ends by calling CheckAllColorsAssigned with a new SystemColorTheme, after every
 * other assignment.
 */
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;

namespace RenriVel.Common.UI.Themes
{
	/// <summary>
	/// Classic color theme.
	/// </summary>
	public class ClassicColorTheme : StandardSerializableColorTheme
	{
		/// <summary>
		/// The constructor is the only member and does all the work. Later lines read properties
		/// set earlier, such as FormBackground, LightLine, the grid Background and
		/// businessCardsColors. Moving a block above the one it reads from would copy a value that
		/// has not been set yet. Because System.Drawing.Color is a struct, each copy is taken at
		/// that moment and does not follow later changes.
		/// </summary>
		public ClassicColorTheme()
		{
			// linkColor is held in a local so that one value reaches MailHeaderLink, Link, the
			// tree view "show more" node, and the calendar Today and More-events links. Changing
			// it here changes all five.
			Color linkColor = Color.FromArgb(17, 82, 156);

			//globalne pozadí všech formulářů
			this.FormBackground = Color.FromArgb(252, 252, 252);
			// FormBackground, set just above, is read again near the calendar block for
			// CalendarTasksHeaderBackground, so that header follows whatever value is placed here.
			this.FormForeground = Color.FromArgb(0, 0, 0);

			// The menu colors mix ProfessionalColors and SystemColors values, which are read when
			// the theme is constructed. Rounded corners are switched off for the menu.
			ContextMenuStripColors.MenuColors menuColors = new ContextMenuStripColors.MenuColors
			{
				MenuBorder = ProfessionalColors.MenuBorder,
				MenuItemBorder = ProfessionalColors.MenuItemBorder,
				MenuItemPressedBackColor = ProfessionalColors.MenuItemPressedGradientMiddle,
				MenuItemTextColor = SystemColors.MenuText,
				MenuItemDisabledTextColor = SystemColors.GrayText,
				MenuItemSelectedTextColor = SystemColors.MenuText,
				MenuItemPressedTextColor = SystemColors.MenuText,
				MenuItemSelectedBackColor = ProfessionalColors.MenuItemSelected,
				MenuBackColor = ProfessionalColors.ToolStripDropDownBackground,
				SeparatorColor = ProfessionalColors.SeparatorDark,
				RoundedCorners = RoundedCorners.Disabled,
			};
			// The same menuColors instance is passed to the ThemeToolStripRenderer at the end of
			// the constructor, so the property and the renderer are built from one object.
			this.MenuColors = menuColors;

			// buttonColors is assigned here before its ButtonBackColor is set to Transparent
			// further down. It is also later handed to underlinedButtonColors.ReadFrom.
			this.FormCaptionButtonColors = buttonColors;
			// The Over and Checked caption backgrounds share one value, (225, 225, 225), while
			// Pressed has its own value.
			this.FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);
			this.FormCaptionButtonBackgroundOver = Color.FromArgb(225, 225, 225);
			this.FormCaptionButtonBackgroundChecked = Color.FromArgb(225, 225, 225);

			//horní panel
			this.FormHeader = Color.Transparent;
			// The send and read mail forms repeat the RGB components of FormBackground as literals
			// instead of reading the property, so changing FormBackground leaves them unchanged.
			this.SendMailFormBackground = Color.FromArgb(252, 252, 252);
			this.ReadMailFormBackground = Color.FromArgb(252, 252, 252);

			// MainFormBackgroundStart is (242, 244, 245). MainFormInformationBarBackground below
			// repeats those components as its own literal.
			this.MainFormBackgroundStart = Color.FromArgb(242, 244, 245);
			this.MainFormBackgroundEnd = Color.FromArgb(207, 209, 209);

			this.MainFormHeader = Color.Transparent;
			this.BorderLine = Color.FromArgb(180, 180, 180);
			this.DarkLine = Color.FromArgb(204, 207, 207);
			// DarkLine and LightLine hold the same value. LightLine is read later for both account
			// wizard box borders, so it must be assigned before those lines.
			this.LightLine = Color.FromArgb(204, 207, 207);

			this.MainFormInformationBarBackground = Color.FromArgb(242, 244, 245);
			this.AntiphishingBarBackground = Color.FromArgb(255, 255, 225);
			this.ShowMainFormHorizontalTopLine = true;
			this.ShowMainFormVerticalSplitterLines = true;

			//barvy geadeckého gridu s detailem
			this.MessagesMultilineFirstLineColor = Color.FromArgb(0, 0, 0); //hlavička neodčtených zpráv, předmět zprávy
			// The message lines grow lighter in steps: the first line is (0, 0, 0), then 72, then
			// 93, with the time at 130 in every channel. The first, second and time colors are
			// copied into the sidebar grid further down.
			this.MessagesMultilineSecondLineColor = Color.FromArgb(72, 72, 72);
			this.MessagesMultilineThirdLineColor = Color.FromArgb(93, 93, 93);
			this.MessagesMultilineTimeColor = Color.FromArgb(130, 130, 130);

			//barvy pozadí pro neodčtené zprávy
			this.MessagesUnreadBackgroundEnd = Color.FromArgb(242, 242, 242);
			// Start and End are equal at (242, 242, 242), so the unread background is the same at
			// both ends.
			this.MessagesUnreadBackgroundStart = Color.FromArgb(242, 242, 242);
			this.UseMessagesUnreadColorsByDefault = true;

			//barvy najížděcích a kliknutých textboxů, tlačítek
			this.SearchBoxActiveBorderColor = Color.FromArgb(160, 160, 160);

			//barvy hlavičky otevřené zprávy
			this.MailHeaderBackground = Color.FromArgb(248, 248, 248);
			// MailSubject is black, while the header text is the mid grey (109, 109, 109). That
			// grey is used again for DateSelectorInactiveForeground.
			this.MailHeaderLink = linkColor;
			this.MailSubject = Color.FromArgb(0, 0, 0);
			this.MailHeaderForeground = Color.FromArgb(109, 109, 109);

			//hlavičky sloupců geadeckého gridu
			this.dataGridHeaderColors.GridHeaderStart = Color.FromArgb(255, 255, 255);
			// Each of the normal, hovered and pressed header states has a Start, Middle and End
			// value. In the pressed state Start and Middle are the same, (208, 230, 254).
			this.dataGridHeaderColors.GridHeaderMiddle = Color.FromArgb(249, 250, 252);
			this.dataGridHeaderColors.GridHeaderEnd = Color.FromArgb(241, 242, 244);
			this.dataGridHeaderColors.GridHeaderHoveredStart = Color.FromArgb(235, 244, 254);
			this.dataGridHeaderColors.GridHeaderHoveredMiddle = Color.FromArgb(224, 238, 254);
			this.dataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(213, 226, 241);
			this.dataGridHeaderColors.GridHeaderPressedStart = Color.FromArgb(208, 230, 254);
			this.dataGridHeaderColors.GridHeaderPressedMiddle = Color.FromArgb(208, 230, 254);
			this.dataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(197, 217, 240);
			this.dataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(0, 0, 0);
			// This literal has the same components as linkColor but does not use the variable, so
			// changing linkColor does not affect it.
			this.dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(17, 82, 156);

			//barvy pro geadeckého gridu
			this.dataGridColors.Background = Color.FromArgb(255, 255, 255);
			// The selected, focused and inactive pairs set here are repeated exactly for the
			// sub-items below. For example, SelectedItemBackgroundStart/End (248, 251, 255)/(227,
			// 240, 255) matches SubItemsSelectedBackgroundStart/End. Each pair is a separate
			// literal.
			this.dataGridColors.FontColor = Color.FromArgb(0, 0, 0);
			this.dataGridColors.OddItemBackground = Color.FromArgb(248, 248, 248);
			this.dataGridColors.SelectedItemBackgroundStart = Color.FromArgb(248, 251, 255);
			this.dataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(227, 240, 255);
			this.dataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(232, 232, 232);
			this.dataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(217, 217, 217);
			this.dataGridColors.FocusedItemBackgroundStart = Color.FromArgb(236, 245, 255);
			this.dataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(208, 229, 255);
			this.dataGridColors.SubItemsBackgroundStart = Color.FromArgb(245, 245, 245);
			this.dataGridColors.SubItemsBackgroundEnd = Color.FromArgb(225, 225, 225);
			this.dataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(248, 251, 255);
			this.dataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(227, 240, 255);
			this.dataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(236, 245, 255);
			this.dataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(208, 229, 255);
			this.dataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(232, 232, 232);
			this.dataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(217, 217, 217);
			this.dataGridColors.SelectedItemFontColor = Color.FromArgb(0, 0, 0);
			this.dataGridColors.GridColor = Color.FromArgb(241, 241, 241);
			// The selection border (132, 172, 221) is also written as a literal for the tree view
			// selection, the date selector selection and the notification header border.
			this.dataGridColors.SelectedItemBorder = Color.FromArgb(132, 172, 221);
			this.dataGridColors.DisabledItemBorder = Color.FromArgb(210, 210, 210);
			this.dataGridColors.UseRoundedCornersForDatagridSelection = true;

			//odkazy a rozlišující barvy
			this.Link = linkColor; //odkaztezprav atd

			//barvy conversation count a ikon v messages gridu
			this.MainFormGridConversationCountBackground = Color.FromArgb(124, 122, 118);
			// The conversation-count badge has white text. The grid image and header image tints
			// share the grey (150, 150, 150).
			this.MainFormGridConversationCountForeground = Color.FromArgb(255, 255, 255);
			this.MainFormGridImageTintColor = Color.FromArgb(150, 150, 150);
			this.MainFormGridHeaderImageTintColor = Color.FromArgb(150, 150, 150);

			//barvy pro geadeckého gridu grupování
			this.dataGridColors.GroupsBackgroundEnd = this.dataGridColors.GroupsBackgroundStart = this.dataGridColors.Background;
			// The chained assignment above copies dataGridColors.Background into both
			// GroupsBackgroundStart and GroupsBackgroundEnd. It needs to stay after Background is
			// set in the grid block, or it would copy the earlier value.
			this.dataGridColors.GroupsForeground = Color.FromArgb(69, 82, 96);
			this.dataGridColors.GroupsBorder = Color.FromArgb(225, 227, 229);
			this.dataGridColors.GroupsItemsCount = Color.FromArgb(160, 160, 160);
			// The group selection and focus pairs reuse the grid's selected and focused literals,
			// (248, 251, 255)/(227, 240, 255) and (236, 245, 255)/(208, 229, 255).
			this.dataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(248, 251, 255);
			this.dataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(227, 240, 255);
			this.dataGridColors.GroupsSelectedForeground = Color.FromArgb(0, 0, 0);
			this.dataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(236, 245, 255);
			this.dataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(208, 229, 255);

			//barvy kontaktů
			this.SidebarMinimizedBackgroundStart = Color.FromArgb(247, 249, 250);
			// The maximized sidebar Start and End are both Transparent, while the minimized state
			// has two slightly different light greys.
			this.SidebarMinimizedBackgroundEnd = Color.FromArgb(246, 246, 246);
			this.SidebarMaximizedBackgroundStart = Color.Transparent;
			this.SidebarMaximizedBackgroundEnd = Color.Transparent;
			this.SidebarContactDetailsCaptionForeground = Color.FromArgb(0, 0, 0);
			this.SidebarBoxHeaderFontColor = Color.FromArgb(0, 0, 0);
			this.SidebarBoxExpandedHeaderStart = Color.FromArgb(242, 244, 245);
			this.SidebarBoxExpandedHeaderEnd = Color.FromArgb(212, 213, 214);
			this.SidebarBoxSettingsIconOverColor = Color.FromArgb(115, 149, 192);
			this.SidebarBoxSettingsIconColor = Color.FromArgb(144, 144, 144);
			this.SidebarBoxHeaderFontSizeFactor = 0;
			// These three copy the message grid colors set earlier in the constructor, so the
			// sidebar grid matches the message list only as long as these lines follow that block.
			this.SidebarGridFirstLineColor = this.MessagesMultilineFirstLineColor;
			this.SidebarGridSecondLineColor = this.MessagesMultilineSecondLineColor;
			this.SidebarGridTimeColor = this.MessagesMultilineTimeColor;

			// The popup Start and End are both white, so the popup background has one color from
			// end to end.
			this.PopupFormBackgroundStart = Color.FromArgb(255, 255, 255);
			this.PopupFormBackgroundEnd = Color.FromArgb(255, 255, 255);
			this.PopupFormBorder = Color.FromArgb(160, 160, 160);
			this.PopupFormForeground = Color.FromArgb(41, 41, 41);

			//barvy levého menu
			treeViewColors.FirstLevelForeground = Color.FromArgb(69, 82, 96);
			// The tree view colors are set on the inherited treeViewColors object. Its selected
			// state repeats the grid's selection literals and border.
			treeViewColors.Foreground = Color.FromArgb(0, 0, 0);

			treeViewColors.SelectedInactiveItemForeground = Color.FromArgb(0, 0, 0);
			treeViewColors.SelectedItemForeground = Color.FromArgb(0, 0, 0);

			treeViewColors.SelectedItemBackgroundStart = Color.FromArgb(248, 251, 255);
			treeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(227, 240, 255);
			treeViewColors.SelectedItemBorder = Color.FromArgb(132, 172, 221);
			treeViewColors.SelectedInactiveItemBackgroundStart = Color.FromArgb(249, 249, 249);
			treeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(230, 230, 230);
			treeViewColors.SelectedInactiveItemBorder = Color.FromArgb(210, 210, 210);

			// The "show more" node text uses linkColor, so it matches the other links.
			treeViewColors.NodeShowMoreForeground = linkColor;

			treeViewColors.UseRoundedCornersForSelection = true;

			//badge – Celkový a Nepřečtené počty zpráv
			this.UnreadCountBackground = Color.FromArgb(141, 141, 141);
			// The warning background (220, 20, 60) is the same literal used for AccountWarning
			// below. Both badge foregrounds are white.
			this.UnreadCountWarningBackground = Color.FromArgb(220, 20, 60);
			this.UnreadCountForeground = Color.FromArgb(255, 255, 255);
			this.UnreadCountWarningForeground = Color.FromArgb(255, 255, 255);

			//barvy varování a rychlých nastavení účtů
			this.AccountWarning = Color.FromArgb(220, 20, 60);
			this.AccountWarningHover = Color.Gray;

			//barvy příloh
			this.AttachmentCornerRadius = this.MessageDetailAttachmentCornerRadius = 100;
			// Chained assignments give each message-detail attachment property and its plain
			// attachment counterpart the same value. The radius of 100 on the line above is set
			// for both kinds, while CategoryCornerRadius stays at 4.
			this.MessageDetailAttachmentBorder = this.AttachmentBorder = Color.FromArgb(205, 205, 205);
			this.MessageDetailAttachmentSelectedBorder = this.AttachmentSelectedBorder = Color.FromArgb(153, 153, 153);
			this.MessageDetailAttachmentSelectedBackground = this.AttachmentSelectedBackground = Color.FromArgb(205, 205, 205);
			this.AttachmentBackground = Color.Transparent;
			this.CategoryCornerRadius = 4;
			this.AttachmentsInactiveArrows = Color.FromArgb(160, 160, 160);

			//barvy notifikačního okna
			this.NotificationWindowHeaderIconColor = Color.FromArgb(108, 151, 204);
			// The hover icon color (92, 128, 174) is a darker value than the normal header icon
			// (108, 151, 204).
			this.NotificationWindowHeaderIconOverColor = Color.FromArgb(92, 128, 174);
			this.NotificationWindowHeaderForeground = Color.FromArgb(0, 0, 0);
			this.NotificationWindowForeground = Color.FromArgb(0, 0, 0);
			this.NotificationWindowBackgroundStart = Color.FromArgb(255, 255, 255);
			this.NotificationWindowBackgroundEnd = Color.FromArgb(255, 255, 255);
			this.NotificationWindowHeaderStart = Color.FromArgb(234, 245, 255);
			this.NotificationWindowHeaderEnd = Color.FromArgb(210, 229, 255);
			this.NotificationWindowHeaderBorder = Color.FromArgb(132, 172, 221);
			this.NotificationWindowBorder = Color.FromArgb(160, 160, 160);
			// The background Start and End are both white, so the 90 set here has no visible
			// effect until those two differ.
			this.NotificationWindowBackgroundGradientAngle = 90;
			this.NotificationWindowUseRoundedCorners = true;

			//vlastnosti pro kalendář
			this.calendarColors.MainNavigationBackground = Color.FromArgb(247, 247, 247);
			// The calendar colors are written into the inherited calendarColors object.
			this.calendarColors.HeaderBackgroundStart = Color.FromArgb(221, 221, 221);
			this.calendarColors.HeaderBackgroundEnd = Color.FromArgb(191, 191, 191);
			this.calendarColors.HoursBackground = Color.FromArgb(220, 220, 220);
			this.calendarColors.AllDayBackground = Color.FromArgb(220, 220, 220);

			this.calendarColors.TodayHeaderBackgroundStart = Color.FromArgb(205, 225, 255);
			this.calendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(175, 200, 238);
			// MonthViewTodayBorder copies TodayHeaderBackgroundEnd, assigned on the line above, so
			// the month view border matches the end of the today header.
			this.calendarColors.MonthViewTodayBorder = this.calendarColors.TodayHeaderBackgroundEnd;

			this.calendarColors.HeaderFontColor = Color.FromArgb(0, 0, 0);
			this.calendarColors.TodayHeaderFontColor = Color.FromArgb(0, 0, 0);

			this.calendarColors.SubheaderBackground = Color.FromArgb(255, 255, 255);
			this.calendarColors.Background = Color.FromArgb(247, 247, 247);
			// WorkingHoursBackground copies the calendar Background, (247, 247, 247), set on the
			// previous line. NonWorkingHoursBackground gets a separate near-white literal.
			this.calendarColors.WorkingHoursBackground = this.calendarColors.Background;
			this.calendarColors.NonWorkingHoursBackground = Color.FromArgb(254, 254, 254);

			this.calendarColors.HoursFontColor = Color.FromArgb(102, 102, 102);
			this.calendarColors.AllDayFontColor = Color.FromArgb(102, 102, 102);
			this.calendarColors.SelectedDayBackground = Color.FromArgb(232, 242, 255);

			this.calendarColors.GridStrongLine = Color.FromArgb(194, 194, 194);
			this.calendarColors.GridLightLine = Color.FromArgb(214, 214, 214);
			this.calendarColors.GridVeryLightLine = Color.FromArgb(227, 227, 227);
			this.calendarColors.GridDarkLine = Color.FromArgb(166, 163, 157);
			this.calendarColors.MonthViewDayHeaderFontColor = Color.FromArgb(0, 0, 0);
			this.calendarColors.MonthViewDayHeaderStart = Color.FromArgb(254, 254, 254);
			this.calendarColors.MonthViewDayHeaderEnd = Color.FromArgb(238, 238, 238);

			this.calendarColors.HeaderBorder = Color.FromArgb(155, 155, 155);
			// The current-time line (255, 69, 0) and the dragged-task pointer below are the only
			// strong reds in the calendar section.
			this.calendarColors.CurrentTimeLine = Color.FromArgb(255, 69, 0);

			this.calendarColors.EvenMonthBackground = Color.FromArgb(255, 255, 255);

			// Borders are drawn for invitations but not for ordinary events.
			this.calendarColors.RenderEventInvitationsBorders = true;
			this.calendarColors.RenderEventBorders = false;

			this.calendarColors.HeaderTodayCircleFontColor = Color.White;
			this.calendarColors.HeaderTodayCircleColor = Color.FromArgb(26, 115, 232);
			// A chained assignment gives both calendar link colors the shared linkColor.
			this.calendarColors.TodayLinkColor = this.calendarColors.MoreEventsLinkColor = linkColor;

			this.calendarColors.UseTransparencyForUnselectedEvents = true;
			this.calendarColors.UseLinearGradientsForEvents = false;

			// The tasks header takes FormBackground as it stands now, (252, 252, 252).
			this.CalendarTasksHeaderBackground = this.FormBackground;
			this.CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);

			//volné/obsazené jediným účastníkem
			this.calendarColors.AllAttendeesFreebusyBackground = Color.LightGray;

			// The date selector repeats the tree view and grid selection colors, but
			// UseRoundedCornersForDateSelector is false, unlike the rounded grid and tree
			// selections.
			this.DateSelectorForeground = Color.FromArgb(0, 0, 0);
			this.DateSelectorInactiveForeground = Color.FromArgb(109, 109, 109);
			this.DateSelectorSelectionBorder = Color.FromArgb(132, 172, 221);
			this.DateSelectorSelectionBackgroundStart = Color.FromArgb(248, 251, 255);
			this.DateSelectorSelectionBackgroundEnd = Color.FromArgb(227, 240, 255);
			this.UseRoundedCornersForDateSelector = false;

			// businessCardsColors must be complete before wizardCardsColors.ReadFrom reads it
			// further down.
			businessCardsColors.CardsBorder = Color.FromArgb(153, 153, 153);
			businessCardsColors.CardsForeground = Color.FromArgb(50, 50, 50);
			businessCardsColors.CardsSelectedBorder = Color.FromArgb(51, 153, 255);
			businessCardsColors.CardsSelectedBackground = Color.FromArgb(227, 240, 255);
			businessCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(249, 249, 249);
			businessCardsColors.Background = Color.FromArgb(255, 255, 255);
			businessCardsColors.CardsBackground = Color.FromArgb(255, 255, 255);
			businessCardsColors.CardsHorizontalLine = Color.Transparent;

			//barvy widgetů v nastavení
			this.WidgetHeaderStart = Color.FromArgb(248, 248, 248);
			this.WidgetHeaderEnd = Color.FromArgb(248, 248, 248);
			this.WidgetHeaderFontColorDark = Color.FromArgb(0, 0, 0);
			this.WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);

			this.WidgetBackgroundStart = Color.FromArgb(255, 255, 255);
			this.WidgetBackgroundEnd = Color.FromArgb(255, 255, 255);
			this.WidgetBorder = Color.FromArgb(204, 207, 207);

			//barvy custom progressbaru v message detailu a settings formu
			this.ProgressBarInfiniteProgress = Color.FromArgb(211, 211, 211);
			this.ProgressBarInfiniteProgressBackground = Color.FromArgb(249, 249, 249);
			this.ProgressBarProgress = Color.FromArgb(211, 211, 211);

			//scrollbary
			this.UseSystemScrollbar = true; //barvy pro custom scrollbar, pokud se nepoužívá systémový scrollbar
			// The thumb colors are assigned even though UseSystemScrollbar is true.
			this.ScrollbarThumb = Color.FromArgb(211, 211, 211); //barva Scrollbaru
			this.ScrollbarThumbHover = Color.FromArgb(128, 128, 128); //barva najetého Scrollbaru

			this.TabPageForeColor = Color.FromArgb(0, 0, 0);
			this.TabPageBackColor = Color.FromArgb(255, 255, 255);
			// The inactive tab background (245, 245, 245) sits just below the white active
			// TabPageBackColor, and hovering turns the tab white.
			tabColors.TabInactiveForeColor = Color.FromArgb(0, 0, 0);
			tabColors.TabInactiveBackColor = Color.FromArgb(245, 245, 245);
			tabColors.TabHoverBackColor = Color.White;

			// ReadFrom receives businessCardsColors after all its values are set above. The
			// assignments that follow then override CardsBorder, Background and CardsBackground
			// for the wizard.
			wizardCardsColors.ReadFrom(businessCardsColors);
			wizardCardsColors.CardsBorder = Color.Transparent;
			AccountWizardBoxHeaderExpanded = Color.Transparent;
			AccountWizardBoxHeaderCollapsed = Color.Transparent;
			AccountWizardBoxBorderExpanded = this.LightLine;
			AccountWizardBoxBorderCollapsed = this.LightLine;
			AccountWizardBoxBackground = Color.Transparent;
			// AccountWizardBoxHeaderExpanded was set to Transparent a few lines above, so the
			// wizard card background is Transparent.
			wizardCardsColors.Background = AccountWizardBoxHeaderExpanded;
			wizardCardsColors.CardsBackground = Color.Transparent;

			//color za buttony
			this.buttonColors.ButtonBackColor = Color.Transparent;

			//color za sidebar buttony
			this.sidebarButtonColors.ButtonBackColor = Color.FromArgb(210, 210, 210);
			// In the sidebar buttons the underline is Transparent at rest. Hover, pressed and
			// checked share the underline (50, 50, 50) and the back color (183, 183, 183).
			this.sidebarButtonColors.ButtonUnderline = Color.Transparent;
			this.sidebarButtonColors.ButtonPressedUnderline = this.sidebarButtonColors.ButtonHoverUnderline = this.sidebarButtonColors.ButtonCheckedUnderline = Color.FromArgb(50, 50, 50);
			this.sidebarButtonColors.ButtonHoverBackColor = this.sidebarButtonColors.ButtonPressedBackColor = this.sidebarButtonColors.ButtonCheckedBackColor = Color.FromArgb(183, 183, 183);

			//class="TextBoxButton" class="BorderedButton"
			this.highlightedButtonColors.ButtonBackColor = Color.FromArgb(183, 183, 183);
			// The highlighted buttons use one border color for hover, pressed and checked, and one
			// back color for all three states.
			this.highlightedButtonColors.ButtonBorderCheckedColor = this.highlightedButtonColors.ButtonBorderPressedColor = this.highlightedButtonColors.ButtonBorderHoverColor = Color.FromArgb(0, 120, 215);
			this.highlightedButtonColors.ButtonHoverBackColor = this.highlightedButtonColors.ButtonPressedBackColor = this.highlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(179, 215, 243);

			//barvy pro UnderlinedButton
			this.underlinedButtonColors.ReadFrom(buttonColors);
			// ReadFrom on the line above receives buttonColors, whose ButtonBackColor was just set
			// to Transparent. This chain then sets every back, border and split-line color of the
			// underlined buttons to Transparent, leaving text and underline as the only
			// non-transparent values.
			this.underlinedButtonColors.ButtonPressedBackColor =
				this.underlinedButtonColors.ButtonHoverBackColor =
				this.underlinedButtonColors.ButtonCheckedBackColor =
				this.underlinedButtonColors.ButtonDisabledBackColor =
				this.underlinedButtonColors.ButtonDropDownSplitLineColor =
				this.underlinedButtonColors.ButtonDropDownSplitLineCheckedColor =
				this.underlinedButtonColors.ButtonDropDownSplitLinePressedColor =
				this.underlinedButtonColors.ButtonDropDownSplitLineHoverColor =
				this.underlinedButtonColors.ButtonBackColor =
				this.underlinedButtonColors.ButtonBorderColor =
				this.underlinedButtonColors.ButtonBorderPressedColor =
				this.underlinedButtonColors.ButtonBorderHoverColor =
				this.underlinedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
			// The pressed, hover and checked text colors are Black.
			this.underlinedButtonColors.ButtonPressedTextColor =
				this.underlinedButtonColors.ButtonHoverTextColor =
				this.underlinedButtonColors.ButtonCheckedTextColor = Color.Black;
			this.underlinedButtonColors.ButtonUnderline = Color.Transparent;
			// Only hover, pressed and checked get a visible underline, (50, 50, 50), which matches
			// the sidebar buttons.
			this.underlinedButtonColors.ButtonPressedUnderline = this.underlinedButtonColors.ButtonHoverUnderline = this.underlinedButtonColors.ButtonCheckedUnderline = Color.FromArgb(50, 50, 50);
			// InheritColors runs once the button color sets above are filled and before the option
			// selector colors are assigned.
			InheritColors();

			// The option selector borders and backgrounds use one value each for hover, pressed
			// and checked.
			optionSelectorButtonColors.ButtonBorderCheckedColor = optionSelectorButtonColors.ButtonBorderPressedColor = optionSelectorButtonColors.ButtonBorderHoverColor = Color.FromArgb(51, 153, 255);
			optionSelectorButtonColors.ButtonCheckedBackColor = optionSelectorButtonColors.ButtonPressedBackColor = optionSelectorButtonColors.ButtonHoverBackColor = Color.FromArgb(227, 240, 255);

			// The badge value equals the UnreadCountBackground literal. After this line the
			// renderer is built from the same menuColors instance made at the top, and
			// CheckAllColorsAssigned, given a new SystemColorTheme, must stay the last step so
			// that it runs after every assignment.
			this.CategoryTabUnreadCountBadgeBackground = Color.FromArgb(141, 141, 141);

			//barvy pro context menu strip
			renderer = new ContextMenuStripColors.ThemeToolStripRenderer(menuColors);

			//zajištění, že všechny barvy se naplní
			CheckAllColorsAssigned(new SystemColorTheme());
		}
	}
}
