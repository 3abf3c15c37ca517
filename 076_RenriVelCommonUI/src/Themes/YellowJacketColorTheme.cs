/*
 * Builds a complete yellow-toned color theme in one constructor by assigning the colors, flags and
 * sizes inherited from StandardSerializableColorTheme. A few local colors at the top act as a
 * palette that most assignments reuse, so changing one local changes every property that takes it,
 * while colors written as literal RGB values stay fixed. Several color groups are derived from
 * groups set earlier through ReadFrom and then partly overridden, so block order matters: a source
 * group must be finished before anything reads from it. The constructor ends by calling
 * InheritColors, building the tool strip renderer from the menu colors, and calling
 * CheckAllColorsAssigned against DefaultColorTheme.Instance.
 */
using System.Drawing;

using RenriVel.Common.UI.Themes.ContextMenuStripColors;

namespace RenriVel.Common.UI.Themes
{
	/// <summary>
	/// A serializable color theme that has yellow colors.
	/// </summary>
	public class YellowJacketColorTheme: StandardSerializableColorTheme
	{
		/// <summary>
		/// Initializes a new instance of the YellowJacketColorTheme class.
		/// </summary>
		public YellowJacketColorTheme()
		{
			// Created and handed to FormCaptionButtonColors while still empty; the same local is
			// filled near the end of the constructor, once buttonColors is complete, through
			// ReadFrom and four text color assignments.
			var formCaptionButtonColors = new ToolStripColors.CustomButtonColors();
			FormCaptionButtonColors = formCaptionButtonColors;

			// formForeColor is the dark text used for most foregrounds. buttonOverForeColor
			// supplies links, sort and select header text, unread counts, calendar links and the
			// tooltip badge. buttonOverBackColor feeds only the menu separator.
			Color formForeColor = Color.FromArgb(40, 40, 40);
			Color buttonOverBackColor = Color.FromArgb(235, 235, 235);
			Color buttonOverForeColor = Color.FromArgb(0, 118, 247);

			// truBackColor backs forms, headers, the tree view and tabs, and truBackDarkColor
			// backs content areas such as the message panel, mail body, grid, calendar and cards;
			// truBackDarkColor is (255, 252, 234), slightly higher in green and blue than
			// truBackColor's (255, 248, 212).
			Color truBackColor = Color.FromArgb(255, 248, 212);
			Color truBackDarkColor = Color.FromArgb(255, 252, 234);

			// Was 0.25; + 0.083 (40)
			Color truLightColor = Color.FromArgb(255, 234, 123);

			// truAccentColor marks focused grid rows, groups and sub items, the selected tree
			// node, the search box border, the conversation count, selected attachments and
			// contacts, and the busy indicator background.
			Color truAccentColor = Color.FromArgb(255, 226, 74);

			// was 0.4; + 0.083 (40)
			Color truColor = Color.FromArgb(235, 232, 216);

			// truIsLightColor is the emphasized color for focus borders, unread markers, group and
			// header fonts, first-level tree items, tab text and underline, and caption button
			// text; truIsLightColorDarkened serves the second message line and the hover state of
			// sort and select headers.
			Color truIsLightColor = Color.FromArgb(143, 120, 0);
			Color truIsLightColorDarkened = Color.FromArgb(109, 91, 0);

			// Alias so grid rows, groups and sub items share one selection background; pointing it
			// at another color changes all six selected-background assignments at once.
			Color truGridGroupsItemsSelectedBackColor = truLightColor;

			// One radius feeds both RoundedCornersRadius and ChatMessageSendButtonCornerRadius, so
			// the two stay equal when it changes.
			int roundedCornerRadius = 8;

			#region Main

			RoundedCornersRadius = roundedCornerRadius;

			FormBackground = truBackColor;
			FormForeground = formForeColor;

			// Caption button backgrounds are literals rather than palette locals; hover and
			// checked share (225, 225, 225).
			FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);
			FormCaptionButtonBackgroundOver = Color.FromArgb(225, 225, 225);
			FormCaptionButtonBackgroundChecked = Color.FromArgb(225, 225, 225);

			FormHeader = Color.Transparent;

			SendMailFormBackground = truBackColor;
			ReadMailFormBackground = truBackColor;

			MainFormBackgroundStart = truBackColor;
			MainFormBackgroundEnd = truBackColor;
			MainFormHeader = Color.Transparent;

			MainFormInformationBarBackground = truBackColor;

			TextBoxBackground = Color.White;
			TextBoxForeground = formForeColor;
			Link = buttonOverForeColor;
			BorderLine = Color.FromArgb(237, 225, 160);
			// A chained assignment gives both lines one color. UnfocusedInputControlBorder below
			// reads DarkLine back, so it has to stay after this line.
			DarkLine = LightLine = Color.FromArgb(242, 230, 172);

			FocusedInputControlBorder = truIsLightColor;
			UnfocusedInputControlBorder = DarkLine;

			// Color of spinning wheel that is displayed when manipulating with e-mail flags in the e-mail list, for the selected item
			SpinningWheelForeground = truIsLightColor;

			// Color of read/unread marker in e-mail list (thin square)
			MessagesUnreadMarkerColor = truIsLightColor;

			MainFormGridSnoozeFontColor = truIsLightColor;

			AntiphishingBarBackground = Color.White;

			ShowMainFormVerticalSplitterLines = true;
			ShowMainFormHorizontalTopLine = true;

			GroupHeaderBackground = Color.FromArgb(246, 235, 184);
			GroupHeaderForeground = truIsLightColor;

			// Colors for multi-line e-mail list items
			MessagesMultilineFirstLineColor = formForeColor;
			MessagesMultilineSecondLineColor = truIsLightColorDarkened;
			MessagesMultilineThirdLineColor = Color.FromArgb(150, 150, 150);
			MessagesMultilineTimeColor = truIsLightColor;

			MessagesUnreadBackgroundStart = Color.FromArgb(245, 240, 216);
			// Reads the property set on the line above, so start and end are both (245, 240, 216);
			// moved above that line, it would pick up whatever the property held before.
			MessagesUnreadBackgroundEnd = MessagesUnreadBackgroundStart;

			UseMessagesUnreadColorsByDefault = true;

			SearchBoxActiveBorderColor = truAccentColor;





			MessagePanelBackground = truBackDarkColor;

			MailLink = buttonOverForeColor;
			MailHeaderBackground = truBackColor;
			MailHeaderLink = buttonOverForeColor;
			MailSubject = formForeColor;
			MailHeaderForeground = truIsLightColor;
			MailBackground = truBackDarkColor;

			// LightLine is read back from the property, so the conversation line, chat date
			// separator, grid header border, group border, card border and wizard box borders all
			// follow the single value assigned with DarkLine.
			MailHeaderConversationLine = LightLine;
			MailHeaderConversationCountBackground = truAccentColor;
			MailHeaderConversationCountBackgroundHover = truBackColor;
			MailHeaderConversationCountForeground = formForeColor;
			MailHeaderConversationCountForegroundHover = formForeColor;

			ChatMessageSendButtonCornerRadius = roundedCornerRadius;

			ChatDateSeparatorLine = LightLine;
			// Reads the conversation count colors set a few lines up, so the date separator gets
			// truAccentColor behind formForeColor text.
			ChatDateSeparatorBackground = MailHeaderConversationCountBackground;
			ChatDateSeparatorForeground = MailHeaderConversationCountForeground;
			// A literal with the same RGB as truColor, (235, 232, 216), so it does not follow
			// truColor if that local changes.
			ChatSelectedMessageBackColor = Color.FromArgb(235, 232, 216);

			// Reads FormBackground, which holds truBackColor from the start of the Main region.
			ChatMessageMenuBackground = FormBackground;


			#endregion Main



			#region DataGridHeader

			// The header sets start, middle and end to one value per state: truBackColor normally,
			// (231, 220, 169) hovered and (229, 214, 146) pressed.
			dataGridHeaderColors.GridHeaderBorder = LightLine;

			dataGridHeaderColors.GridHeaderStart = truBackColor;
			dataGridHeaderColors.GridHeaderMiddle = truBackColor;
			dataGridHeaderColors.GridHeaderEnd = truBackColor;

			dataGridHeaderColors.GridHeaderHoveredStart = Color.FromArgb(231, 220, 169);
			dataGridHeaderColors.GridHeaderHoveredMiddle = Color.FromArgb(231, 220, 169);
			dataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(231, 220, 169);
			dataGridHeaderColors.GridHeaderPressedStart = Color.FromArgb(229, 214, 146);
			dataGridHeaderColors.GridHeaderPressedMiddle = Color.FromArgb(229, 214, 146);
			dataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(229, 214, 146);

			dataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(100, 100, 100);

			// Sort and select header text use buttonOverForeColor and switch to
			// truIsLightColorDarkened on hover.
			dataGridHeaderColors.GridMultilineHeaderSortFontColor = buttonOverForeColor;
			dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = truIsLightColorDarkened;
			dataGridHeaderColors.GridMultilineHeaderSelectFontColor = buttonOverForeColor;
			dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = truIsLightColorDarkened;

			#endregion DataGridHeader



			#region DataGrid

			// Its Background, truBackDarkColor, is read back below for the selected and disabled
			// item borders and the group backgrounds, so it must be assigned before those lines.
			dataGridColors.Background = truBackDarkColor;
			dataGridColors.FontColor = formForeColor;
			dataGridColors.OddItemBackground = Color.FromArgb(255, 250, 218);

			dataGridColors.SelectedItemBackgroundStart = truGridGroupsItemsSelectedBackColor;
			dataGridColors.SelectedItemBackgroundEnd = truGridGroupsItemsSelectedBackColor;
			// Inactive selection uses truColor, while selected rows use truLightColor and focused
			// rows truAccentColor.
			dataGridColors.SelectedItemBackgroundInactiveStart = truColor;
			dataGridColors.SelectedItemBackgroundInactiveEnd = truColor;
			dataGridColors.FocusedItemBackgroundStart = truAccentColor;
			dataGridColors.FocusedItemBackgroundEnd = truAccentColor;

			dataGridColors.SelectedItemFontColor = formForeColor;

			dataGridColors.GridColor = truBackColor;
			// Both borders take the grid Background assigned above, truBackDarkColor.
			dataGridColors.SelectedItemBorder = dataGridColors.Background;
			dataGridColors.DisabledItemBorder = dataGridColors.Background;

			dataGridColors.UseRoundedCornersForDatagridSelection = false;

			MainFormGridConversationCountBackground = truIsLightColor;
			MainFormGridConversationCountForeground = Color.White;

			// Chained assignment gives the header image tint and the row image tint the same (150,
			// 150, 150).
			MainFormGridHeaderImageTintColor = MainFormGridImageTintColor = Color.FromArgb(150, 150, 150);

			dataGridColors.AddItemLineColor = truAccentColor;
			dataGridColors.AddItemLineForeColor = Color.FromArgb(100, 100, 100);

			// Group
			dataGridColors.GroupsBackgroundStart = dataGridColors.Background;
			dataGridColors.GroupsBackgroundEnd = dataGridColors.Background;
			// Group headers use truIsLightColor text over the grid background read from
			// dataGridColors.Background; selected and focused groups reuse the row selection
			// colors.
			dataGridColors.GroupsForeground = truIsLightColor;
			dataGridColors.GroupsBorder = LightLine;
			dataGridColors.GroupsItemsCount = Color.FromArgb(160, 160, 160);
			dataGridColors.GroupsSelectedBackgroundStart = truGridGroupsItemsSelectedBackColor;
			dataGridColors.GroupsSelectedBackgroundEnd = truGridGroupsItemsSelectedBackColor;
			dataGridColors.GroupsSelectedForeground = Color.White;
			dataGridColors.GroupsFocusedBackgroundStart = truAccentColor;
			dataGridColors.GroupsFocusedBackgroundEnd = truAccentColor;
			// Sub items get their own literal fill, (255, 246, 192), while their selected, focused
			// and inactive states reuse the row colors.
			dataGridColors.SubItemsBackgroundStart = Color.FromArgb(255, 246, 192);
			dataGridColors.SubItemsBackgroundEnd = Color.FromArgb(255, 246, 192);
			dataGridColors.SubItemsSelectedBackgroundStart = truGridGroupsItemsSelectedBackColor;
			dataGridColors.SubItemsSelectedBackgroundEnd = truGridGroupsItemsSelectedBackColor;
			dataGridColors.SubItemsFocusedBackgroundStart = truAccentColor;
			dataGridColors.SubItemsFocusedBackgroundEnd = truAccentColor;
			dataGridColors.SubItemsBackgroundInactiveStart = truColor;
			dataGridColors.SubItemsBackgroundInactiveEnd = truColor;

			// A separate CustomDataGridColors takes the grid values through ReadFrom, then has its
			// background and group backgrounds switched from truBackDarkColor to FormBackground
			// (truBackColor); the chained assignment at the end gives this one object to both
			// DataGridColors and SidebarDataGridColors.
			var tempDataGridColors = new DataGridColors.CustomDataGridColors();

			// Comes after every dataGridColors assignment above, so the read sees the finished
			// set.
			tempDataGridColors.ReadFrom(dataGridColors);
			tempDataGridColors.Background = FormBackground;
			tempDataGridColors.GroupsBackgroundStart = FormBackground;
			tempDataGridColors.GroupsBackgroundEnd = FormBackground;

			SidebarDataGridColors = DataGridColors = tempDataGridColors;

			#endregion DataGrid



			#region Sidebar

			// The literal (255, 248, 212) equals truBackColor's value but is not tied to it, so
			// changing that local leaves the minimized sidebar unchanged.
			SidebarMinimizedBackgroundStart = Color.FromArgb(255, 248, 212);
			SidebarMinimizedBackgroundEnd = Color.FromArgb(255, 248, 212);

			SidebarMaximizedBackgroundStart = Color.Transparent;
			SidebarMaximizedBackgroundEnd = Color.Transparent;

			SidebarContactDetailsCaptionForeground = formForeColor;

			SidebarBoxHeaderFontColor = truIsLightColorDarkened;

			SidebarBoxExpandedHeaderStart = Color.Transparent;
			SidebarBoxExpandedHeaderEnd = Color.Transparent;

			SidebarBoxSettingsIconOverColor = truIsLightColorDarkened;
			SidebarBoxSettingsIconColor = truIsLightColor;

			SidebarBoxHeaderFontSizeFactor = 0;

			// Reads the multiline message colors from the Main region, so sidebar grid lines
			// follow formForeColor, truIsLightColorDarkened and truIsLightColor.
			SidebarGridFirstLineColor = MessagesMultilineFirstLineColor;
			SidebarGridSecondLineColor = MessagesMultilineSecondLineColor;
			SidebarGridTimeColor = MessagesMultilineTimeColor;

			#endregion Sidebar



			#region PopupForm

			// Popup forms are white with a grey border and near-black text, set independently of
			// the yellow palette.
			PopupFormBackgroundStart = Color.White;
			PopupFormBackgroundEnd = Color.White;
			PopupFormBorder = Color.FromArgb(160, 160, 160);
			PopupFormForeground = Color.FromArgb(41, 41, 41);

			#endregion PopupForm



			#region TreeView

			// The tree view background is truBackColor, first-level items use truIsLightColor and
			// other items formForeColor.
			treeViewColors.Background = truBackColor;

			treeViewColors.FirstLevelForeground = truIsLightColor;
			treeViewColors.Foreground = formForeColor;
			treeViewColors.SelectedInactiveItemForeground = formForeColor;
			treeViewColors.SelectedItemForeground = formForeColor;

			// The background color for the selected item if focused
			treeViewColors.SelectedItemBackgroundStart = truAccentColor;
			treeViewColors.SelectedItemBackgroundEnd = truAccentColor;

			// Selection borders are transparent for both the focused and the inactive state.
			treeViewColors.SelectedItemBorder = Color.Transparent;

			treeViewColors.SelectedInactiveItemBackgroundStart = truColor;
			treeViewColors.SelectedInactiveItemBackgroundEnd = truColor;

			treeViewColors.SelectedInactiveItemBorder = Color.Transparent;

			treeViewColors.NodeShowMoreForeground = buttonOverForeColor;

			treeViewColors.UseRoundedCornersForSelection = false;

			// Item images use truIsLightColor in all three states.
			treeViewColors.ItemImageColor = truIsLightColor;
			treeViewColors.SelectedItemImageColor = truIsLightColor;
			treeViewColors.SelectedInactiveItemImageColor = truIsLightColor;

			#endregion TreeView

			// Unread counts get no background; the warning count and AccountWarning share (220,
			// 20, 60).
			UnreadCountBackground = Color.Transparent;
			UnreadCountWarningBackground = Color.Transparent;
			UnreadCountForeground = buttonOverForeColor;
			UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);
			AccountWarning = Color.FromArgb(220, 20, 60);
			AccountWarningHover = Color.Gray;

			// Each chained line here and in the attachment lines below sets the list attachment
			// property and its MessageDetail counterpart to one value.
			AttachmentCornerRadius = MessageDetailAttachmentCornerRadius = 100;
			CategoryCornerRadius = 4;

			AttachmentBackground = MessageDetailAttachmentBackground = Color.FromArgb(246, 235, 184);

			// icons stroke color; fit mouse hover font color to match
			AttachmentsInactiveArrows = truLightColor;

			AttachmentBorder = MessageDetailAttachmentBorder = Color.FromArgb(223, 214, 168);

			AttachmentSelectedBorder = MessageDetailAttachmentSelectedBorder = Color.FromArgb(221, 198, 71);
			AttachmentSelectedBackground = MessageDetailAttachmentSelectedBackground = truAccentColor;
			AttachmentSelectedText = MessageDetailAttachmentSelectedText = formForeColor;

			TextBoxContactForeground = formForeColor;
			// Contact boxes repeat the attachment literals as separate values: background (246,
			// 235, 184), border (223, 214, 168) and selected border (221, 198, 71), so changing
			// one set does not change the other.
			TextBoxContactBackground = Color.FromArgb(246, 235, 184);
			TextBoxContactBorder = Color.FromArgb(223, 214, 168);

			TextBoxSelectedContactForeground = formForeColor;
			TextBoxSelectedContactBackground = truAccentColor;
			TextBoxSelectedContactBorder = Color.FromArgb(221, 198, 71);

			#region NotificationWindow

			// Notification window colors are blue and white literals that do not use the palette
			// locals.
			NotificationWindowHeaderIconColor = Color.FromArgb(108, 151, 204);
			NotificationWindowHeaderIconOverColor = Color.FromArgb(92, 128, 174);
			NotificationWindowHeaderForeground = formForeColor;
			NotificationWindowForeground = formForeColor;

			NotificationWindowBackgroundStart = Color.White;
			NotificationWindowBackgroundEnd = Color.White;

			NotificationWindowHeaderStart = Color.FromArgb(234, 244, 255);
			NotificationWindowHeaderEnd = Color.FromArgb(234, 244, 255);

			NotificationWindowHeaderBorder = Color.FromArgb(132, 172, 221);
			NotificationWindowBorder = Color.FromArgb(160, 160, 160);

			NotificationWindowBackgroundGradientAngle = 90;
			NotificationWindowUseRoundedCorners = true;

			#endregion NotificationWindow

			//Calendar
			#region Calendar

			calendarColors.MainNavigationBackground = truBackDarkColor;
			// Most calendar areas use truBackDarkColor; working hours get a separate (255, 249,
			// 220) and the selected day (246, 238, 194).
			calendarColors.AllDayBackground = truBackDarkColor;
			calendarColors.AllDayFontColor = truIsLightColor;

			calendarColors.HeaderBackgroundStart = truBackDarkColor;
			calendarColors.HeaderBackgroundEnd = truBackDarkColor;
			calendarColors.HoursBackground = truBackDarkColor;
			calendarColors.HoursFontColor = truIsLightColor;
			// Today's header start and end share (255, 223, 58), with a (202, 171, 11) border in
			// month view.
			calendarColors.TodayHeaderBackgroundStart = Color.FromArgb(255, 223, 58);
			calendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(255, 223, 58);
			calendarColors.MonthViewTodayBorder = Color.FromArgb(202, 171, 11);

			calendarColors.HeaderFontColor = formForeColor;
			calendarColors.TodayHeaderFontColor = formForeColor;

			calendarColors.SubheaderBackground = truBackDarkColor;
			calendarColors.Background = truBackDarkColor;
			calendarColors.WorkingHoursBackground = Color.FromArgb(255, 249, 220);
			calendarColors.NonWorkingHoursBackground = truBackDarkColor;
			calendarColors.SelectedDayBackground = Color.FromArgb(246, 238, 194);

			// GridVeryLightLine, GridDarkLine, GridStrongLine and HeaderBorder share (242, 230,
			// 173); only GridLightLine differs.
			calendarColors.GridLightLine = Color.FromArgb(243, 235, 194);
			calendarColors.GridVeryLightLine = Color.FromArgb(242, 230, 173);
			calendarColors.GridDarkLine = Color.FromArgb(242, 230, 173);
			calendarColors.GridStrongLine = Color.FromArgb(242, 230, 173);

			calendarColors.MonthViewDayHeaderFontColor = formForeColor;
			// Even day headers, week numbers and DateSelectorInactiveForeground share (200, 168,
			// 0).
			calendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(200, 168, 0);
			calendarColors.MonthViewDayHeaderStart = Color.Transparent;
			calendarColors.MonthViewDayHeaderEnd = Color.Transparent;
			calendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(200, 168, 0);

			calendarColors.HeaderBorder = Color.FromArgb(242, 230, 173);
			calendarColors.CurrentTimeLine = Color.FromArgb(255, 69, 0);

			calendarColors.EvenMonthBackground = truBackDarkColor;
			calendarColors.RenderEventInvitationsBorders = true;
			calendarColors.RenderEventBorders = true;
			calendarColors.HeaderTodayCircleFontColor = Color.White;
			calendarColors.HeaderTodayCircleColor = truIsLightColor;

			calendarColors.TodayLinkColor = buttonOverForeColor;
			calendarColors.MoreEventsLinkColor = buttonOverForeColor;

			// Event transparency unselected
			calendarColors.UseTransparencyForUnselectedEvents = false;
			calendarColors.UseLinearGradientsForEvents = false;

			// participant free/busy for other event attendees
			calendarColors.AllAttendeesFreebusyBackground = Color.LightGray;

			// Reads FormBackground, so the tasks header matches the form's truBackColor.
			CalendarTasksHeaderBackground = FormBackground;
			CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);

			DateSelectorForeground = formForeColor;
			DateSelectorInactiveForeground = Color.FromArgb(200, 168, 0);

			// Chained assignment gives the selection border, start and end all (255, 233, 58).
			DateSelectorSelectionBorder =
				DateSelectorSelectionBackgroundStart =
				DateSelectorSelectionBackgroundEnd = Color.FromArgb(255, 233, 58);

			UseRoundedCornersForDateSelector = true;

			// The contacts selector uses truIsLightColor text on truBackDarkColor, and its items
			// invert that, truBackDarkColor text on truLightColor.
			ContactsSelectorBackground = truBackDarkColor;
			ContactsSelectorForeground = truIsLightColor;

			ContactsSelectorItemBackground = truLightColor;
			ContactsSelectorItemForeground = truBackDarkColor;

			#endregion Calendar

			//Cards

			businessCardsColors.CardsBorder = LightLine;
			// businessCardsColors is the source for two derived card sets below, so its values
			// must be final before either ReadFrom call.
			businessCardsColors.CardsForeground = formForeColor;
			businessCardsColors.CardsSelectedBorder = Color.FromArgb(240, 223, 133);
			businessCardsColors.CardsSelectedBackground = truLightColor;
			businessCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(255, 248, 212);
			businessCardsColors.Background = truBackDarkColor;
			businessCardsColors.CardsBackground = truBackDarkColor;
			businessCardsColors.CardsHorizontalLine = Color.Transparent;

			// CardsColors gets the business card values with the border made transparent.
			var tempBusinessCardsColors = new ItemCardsColors.CustomItemCardsColors();

			tempBusinessCardsColors.ReadFrom(businessCardsColors);
			tempBusinessCardsColors.CardsBorder = Color.Transparent;

			CardsColors = tempBusinessCardsColors;

			#region AccountWizard

			AccountWizardBoxBorderExpanded = LightLine;
			AccountWizardBoxHeaderExpanded = Color.Transparent;

			AccountWizardBoxBorderCollapsed = LightLine;
			AccountWizardBoxHeaderCollapsed = Color.Transparent;

			AccountWizardBoxSpacing = 8;

			AccountWizardBoxBackground = Color.Transparent;
            
			// A second copy for the account wizard gets a transparent border and card background,
			// a Background read from AccountWizardBoxHeaderExpanded (Transparent a few lines up),
			// and (255, 244, 185) for both active and inactive selection.
			var tempWizardBusinessCardsColors = new ItemCardsColors.CustomItemCardsColors();

			tempWizardBusinessCardsColors.ReadFrom(businessCardsColors);
			tempWizardBusinessCardsColors.CardsBorder = Color.Transparent;
			tempWizardBusinessCardsColors.CardsSelectedBackground = Color.FromArgb(255, 244, 185);
			tempWizardBusinessCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(255, 244, 185);
			tempWizardBusinessCardsColors.Background = AccountWizardBoxHeaderExpanded;
			tempWizardBusinessCardsColors.CardsBackground = Color.Transparent;

			// wizardCardsColors is filled from the temporary object rather than set member by
			// member, so it takes the finished wizard values in one call.
			wizardCardsColors.ReadFrom(tempWizardBusinessCardsColors);

			#endregion AccountWizard

			// Widget headers and bodies use light grey and white literals, not the palette.
			WidgetHeaderStart = Color.FromArgb(248, 248, 248);
			WidgetHeaderEnd = Color.FromArgb(248, 248, 248);
			WidgetHeaderFontColorDark = formForeColor;
			WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);

			WidgetBackgroundStart = Color.White;
			WidgetBackgroundEnd = Color.White;
			WidgetBorder = Color.FromArgb(204, 207, 207);

			// The busy indicator.
			ProgressBarInfiniteProgress = Color.FromArgb(211, 211, 211);

			// The background of the busy indicator.
			ProgressBarInfiniteProgressBackground = truAccentColor;

			// The background of the progress bar.
			ProgressBarProgress = Color.FromArgb(255, 148, 0);

			// The thumb of the scroll bar.
			ScrollbarThumb = Color.FromArgb(211, 211, 211);

			// The thumb of the scroll bar on mouse hover.
			ScrollbarThumbHover = Color.FromArgb(128, 128, 128);


			// Tab pages and inactive tabs use truBackColor with formForeColor text; the active tab
			// uses truIsLightColor for text and underline.
			TabPageForeColor = formForeColor;
			TabPageBackColor = truBackColor;

			tabColors.TabInactiveForeColor = formForeColor;
			tabColors.TabInactiveBackColor = truBackColor;
			tabColors.TabBackColor = truBackColor;

			tabColors.TabForeColor = truIsLightColor;
			// The literal (255, 234, 123) equals truLightColor's value but does not follow that
			// local.
			tabColors.TabHoverBackColor = Color.FromArgb(255, 234, 123);
			tabColors.TabHoverForeColor = formForeColor;
			tabColors.TabUnderlineColor = truIsLightColor;

			tabColors.TabSpace = 6;

			Label = truIsLightColor;

			#region Buttons

			#region Normal

			// This theme has regular looking buttons
			buttonColors.ButtonBackColor = Color.Transparent;
			// buttonColors is the base that highlighted, underlined, non tool strip and caption
			// buttons all read from, so it is completed before any of them.
			buttonColors.ButtonTextColor = formForeColor;
			buttonColors.ButtonHoverBackColor = Color.FromArgb(231, 220, 169);
			buttonColors.ButtonHoverTextColor = formForeColor;

			buttonColors.ButtonBorderColor = Color.Transparent;
			buttonColors.ButtonBorderHoverColor = Color.Transparent;
			buttonColors.ButtonBorderCheckedColor = Color.Transparent;
			buttonColors.ButtonBorderPressedColor = Color.Transparent;
			buttonColors.ButtonBorderDisabledColor = Color.Transparent;

			buttonColors.ButtonDropDownSplitLineHoverColor =
				buttonColors.ButtonDropDownSplitLineCheckedColor =
				buttonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(220, 220, 220);

			// Checked and pressed share (229, 214, 146), the same value as the pressed grid
			// header.
			buttonColors.ButtonCheckedBackColor = Color.FromArgb(229, 214, 146);
			buttonColors.ButtonCheckedTextColor = formForeColor;

			buttonColors.ButtonPressedBackColor = Color.FromArgb(229, 214, 146);
			buttonColors.ButtonPressedTextColor = formForeColor;

			buttonColors.ButtonDisabledBackColor = Color.Transparent;
			buttonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);

			buttonColors.ButtonInvertImage = false;
			buttonColors.ButtonCheckedInvertImage = false;
			buttonColors.ButtonPressedInvertImage = false;
			buttonColors.ButtonHoverInvertImage = false;

			buttonColors.ButtonInvertDropDownArrow = false;
			buttonColors.ButtonCheckedInvertDropDownArrow = false;
			buttonColors.ButtonPressedInvertDropDownArrow = false;
			buttonColors.ButtonHoverInvertDropDownArrow = false;

			#endregion Normal



			#region Highlighted
            
			// Starts from buttonColors, then overrides fills, text and split lines; fills step
			// from (255, 226, 74) normal to (237, 209, 44) hover and (207, 181, 43) pressed, the
			// first equal to truAccentColor but written as a literal.
			highlightedButtonColors.ReadFrom(buttonColors);
			highlightedButtonColors.ButtonBackColor = Color.FromArgb(255, 226, 74);
			highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(237, 209, 44);
			highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(207, 181, 43);

			highlightedButtonColors.ButtonTextColor = formForeColor;
			highlightedButtonColors.ButtonHoverTextColor = formForeColor;
			highlightedButtonColors.ButtonPressedTextColor = formForeColor;

			// Unlike the normal buttons, this also sets ButtonDropDownSplitLineColor, so all four
			// split line states get (255, 248, 212).
			highlightedButtonColors.ButtonDropDownSplitLineHoverColor =
				highlightedButtonColors.ButtonDropDownSplitLineCheckedColor =
				highlightedButtonColors.ButtonDropDownSplitLinePressedColor =
				highlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(255, 248, 212);

			highlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(235, 235, 235);

			// Image and arrow inversion are turned on for normal, hover and pressed states; the
			// checked flags are not touched here.
			highlightedButtonColors.ButtonInvertImage = true;
			highlightedButtonColors.ButtonInvertDropDownArrow = true;

			highlightedButtonColors.ButtonPressedInvertImage = true;
			highlightedButtonColors.ButtonHoverInvertImage = true;

			highlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
			highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;

			#endregion Highlighted



			#region Underlined

			// Every fill and split line becomes transparent, so state shows only through text and
			// underline, which turn truIsLightColor on hover, checked and pressed.
			underlinedButtonColors.ReadFrom(buttonColors);
			underlinedButtonColors.ButtonBackColor = underlinedButtonColors.ButtonCheckedBackColor =
				underlinedButtonColors.ButtonDisabledBackColor = underlinedButtonColors.ButtonHoverBackColor =
				underlinedButtonColors.ButtonPressedBackColor = Color.Transparent;

			underlinedButtonColors.ButtonDropDownSplitLineHoverColor =
				underlinedButtonColors.ButtonDropDownSplitLineCheckedColor =
				underlinedButtonColors.ButtonDropDownSplitLinePressedColor =
				underlinedButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;

			underlinedButtonColors.ButtonCheckedTextColor = underlinedButtonColors.ButtonPressedTextColor =
				underlinedButtonColors.ButtonHoverTextColor = truIsLightColor;

			underlinedButtonColors.ButtonUnderline = Color.Transparent;
			underlinedButtonColors.ButtonCheckedUnderline = underlinedButtonColors.ButtonPressedUnderline =
				underlinedButtonColors.ButtonHoverUnderline = truIsLightColor;

			// Image inversion is set for hover, pressed and checked; the plain state's flag is
			// left as it is.
			underlinedButtonColors.ButtonHoverInvertImage = underlinedButtonColors.ButtonPressedInvertImage =
				underlinedButtonColors.ButtonCheckedInvertImage = true;
            
            #endregion Underlined

            #endregion Buttons

            // Set between the button regions; nothing else in this constructor reads it.
            toolStripColors.SeparatorColor = Color.FromArgb(231, 232, 233);

			#region NonToolStripButtons

			// Starts from buttonColors and gives the fills literal tan values, (239, 229, 182)
			// normal, (224, 213, 161) hover and (193, 183, 138) pressed, with image and arrow
			// inversion on.
			nonToolStripButtonColors.ReadFrom(buttonColors);

			nonToolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(224, 213, 161);
			nonToolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(193, 183, 138);

			nonToolStripButtonColors.ButtonHoverTextColor = formForeColor;
			nonToolStripButtonColors.ButtonBackColor = Color.FromArgb(239, 229, 182);
			nonToolStripButtonColors.ButtonTextColor = formForeColor;

			nonToolStripButtonColors.ButtonDisabledBackColor = Color.FromArgb(235, 235, 235);

			nonToolStripButtonColors.ButtonInvertImage = true;
			nonToolStripButtonColors.ButtonInvertDropDownArrow = true;

			// Reads highlightedButtonColors, so it has to follow the Highlighted region; the only
			// override sets the disabled background to (235, 235, 235), the same value Highlighted
			// already assigns.
			nonToolStripHighlightedButtonColors.ReadFrom(highlightedButtonColors);

			nonToolStripHighlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(235, 235, 235);

			#endregion NonToolStripButtons

			#region SidebarButtonColors

			// Sidebar buttons are set member by member instead of through ReadFrom.
			sidebarButtonColors.ButtonBackColor = Color.Transparent;
			sidebarButtonColors.ButtonTextColor = formForeColor;
			sidebarButtonColors.ButtonHoverBackColor = Color.FromArgb(255, 226, 74);
			sidebarButtonColors.ButtonHoverTextColor = Color.White;

			sidebarButtonColors.ButtonBorderColor = sidebarButtonColors.ButtonBorderHoverColor =
				sidebarButtonColors.ButtonBorderCheckedColor = sidebarButtonColors.ButtonBorderPressedColor =
				sidebarButtonColors.ButtonBorderDisabledColor = Color.Transparent;

			// Checked and hover fills are the literal (255, 226, 74), equal to truAccentColor;
			// checked text is truIsLightColorDarkened while hover text is white.
			sidebarButtonColors.ButtonCheckedBackColor = Color.FromArgb(255, 226, 74);
			sidebarButtonColors.ButtonCheckedTextColor = truIsLightColorDarkened;

			sidebarButtonColors.ButtonPressedBackColor = Color.FromArgb(235, 235, 235);
			sidebarButtonColors.ButtonPressedTextColor = formForeColor;

			sidebarButtonColors.ButtonDisabledBackColor = Color.Transparent;
			sidebarButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);

			sidebarButtonColors.ButtonInvertImage = true;
			sidebarButtonColors.ButtonCheckedInvertImage = true;
			sidebarButtonColors.ButtonPressedInvertImage = true;
			sidebarButtonColors.ButtonHoverInvertImage = true;
			sidebarButtonColors.ButtonInvertDropDownArrow = true;
			sidebarButtonColors.ButtonCheckedInvertDropDownArrow = true;
			sidebarButtonColors.ButtonPressedInvertDropDownArrow = true;
			// The only one of the eight invert flags set here that is false.
			sidebarButtonColors.ButtonHoverInvertDropDownArrow = false;
			sidebarButtonColors.ButtonUnderline = Color.Transparent;
			sidebarButtonColors.ButtonCheckedUnderline =
				sidebarButtonColors.ButtonPressedUnderline =
				sidebarButtonColors.ButtonHoverUnderline = truIsLightColorDarkened;

			#endregion SidebarButtonColors

			// Alias used only for the caption button text states below.
			Color emphasizedTextDefault = truIsLightColor;

			// Runs after buttonColors is complete, then gives all four text states
			// truIsLightColor; this fills the object assigned to FormCaptionButtonColors at the
			// start.
			formCaptionButtonColors.ReadFrom(buttonColors);
			formCaptionButtonColors.ButtonCheckedTextColor =
				formCaptionButtonColors.ButtonTextColor =
				formCaptionButtonColors.ButtonHoverTextColor =
				formCaptionButtonColors.ButtonPressedTextColor =
				emphasizedTextDefault;

			#region MenuColors

			// White menu with a (221, 221, 221) border; selected and pressed items share (255,
			// 226, 74).
			MenuColors.MenuBackColor = Color.White;
			MenuColors.MenuBorder = Color.FromArgb(221, 221, 221);
			MenuColors.MenuItemBorder = Color.Transparent;
			MenuColors.MenuItemPressedBackColor = Color.FromArgb(255, 226, 74);
			MenuColors.MenuItemSelectedBackColor = Color.FromArgb(255, 226, 74);
			MenuColors.MenuItemTextColor = formForeColor;
			MenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);
			MenuColors.MenuItemPressedTextColor = formForeColor;
			MenuColors.MenuItemSelectedTextColor = formForeColor;

			// Pressed items invert both image and expand arrow, selected items invert only the
			// arrow, and plain items invert neither.
			MenuColors.MenuItemInvertImage = false;
			MenuColors.MenuItemPressedInvertImage = true;
			MenuColors.MenuItemSelectedInvertImage = false;

			MenuColors.MenuItemInvertExpandArrow = false;
			MenuColors.MenuItemPressedInvertExpandArrow = true;
			MenuColors.MenuItemSelectedInvertExpandArrow = true;

			MenuColors.SeparatorColor = buttonOverBackColor;

			// Called once all assignments above are in place; the option selector colors, badge
			// color, renderer and AI chat colors below are set after it runs.
			InheritColors();

			#endregion MenuColors

			#region OptionSelectorButtonColors
			
			// Only borders and fills for hover, checked and pressed are set here, using the same
			// light yellow literals as the wizard cards.
			optionSelectorButtonColors.ButtonBorderHoverColor =
				optionSelectorButtonColors.ButtonBorderCheckedColor =
				optionSelectorButtonColors.ButtonBorderPressedColor = Color.FromArgb(240, 223, 133);

			optionSelectorButtonColors.ButtonHoverBackColor =
				optionSelectorButtonColors.ButtonCheckedBackColor =
				optionSelectorButtonColors.ButtonPressedBackColor = Color.FromArgb(255, 244, 185);

			#endregion OptionSelectorButtonColors

			#region Tooltip

			// The category tab badge text uses buttonOverForeColor.
			CategoryTabUnreadCountBadgeForeground = buttonOverForeColor;

			#endregion Tooltip

			// Built after the menu colors are assigned and InheritColors has run, and receives
			// menuColors only after those steps.
			renderer = new ThemeToolStripRenderer(this.menuColors);

			AIChatSuggestionBackground = Color.White;
			// Takes the hover fill from ToolStripColors.ButtonColors at the moment this line runs,
			// so it reflects the assignments and calls above it.
			AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

			// Runs last, after every assignment and call in the constructor, with
			// DefaultColorTheme.Instance as its argument.
			CheckAllColorsAssigned(DefaultColorTheme.Instance);
		}
	}
}
