/*
 * Builds the light default palette entirely inside the constructor. It first defines a few local
 * base colors: a link blue, two blue tints for hover and focus, a ladder of greys, and orange and
 * yellow accents. These are then assigned to theme properties and to inherited color groups for
 * forms, data grids, sidebar, tree view, calendar, cards, buttons, menus and chat. Many groups are
 * derived rather than set by hand: a source group is filled, copied with ReadFrom, then
 * selectively overridden, so each copy must stay after the lines that fill its source.
 * InheritColors runs near the end, a few groups are adjusted after it, and CheckAllColorsAssigned
 * is called last.
 */
using System.Drawing;

namespace RenriVel.Common.UI.Themes;

/// <summary>
/// The lowercase groups used below, such as dataGridColors, treeViewColors, calendarColors,
/// buttonColors and menuColors, are not declared in this class, so they are inherited members.
/// </summary>
public class DefaultColorTheme : StandardSerializableColorTheme
{
	/// <summary>
	/// Gets the singleton instance of the <see cref="DefaultColorTheme"/> class.
	/// </summary>
	public static DefaultColorTheme Instance { get; } = new();

	/// <summary>
	/// Statement order matters here. Later lines read properties set earlier, such as
	/// FormBackground, LightLine, Label, dataGridColors.Background and the MessagesMultiline
	/// colors. Each ReadFrom copy is taken only after its source group is complete. Moving a block
	/// upward can make it read a value that has not been assigned yet.
	/// </summary>
	public DefaultColorTheme()
	{
		// Created early so it can be given to FormCaptionButtonColors. It is filled from
		// buttonColors with ReadFrom only after the button region has set every base button color.
		var captionButtonColors = new ToolStripColors.CustomButtonColors();

		// Both groups are assigned to the main-form properties right away. Their contents come
		// later in the constructor, through ReadFrom from dataGridColors and dataGridHeaderColors
		// once those are complete.
		var mainFormDataGridColors = new DataGridColors.CustomDataGridColors();
		var mainFormDataGridHeaderColors = new DataGridColors.CustomDataGridHeaderColors();

		MainFormDataGridColors = mainFormDataGridColors;
		MainFormDataGridHeaderColors = mainFormDataGridHeaderColors;
		// wizardCardsColors is assigned here, but it is only filled in the Cards region, by
		// ReadFrom from businessCardsColors followed by overrides.
		CardsColors = wizardCardsColors;
		// General radius for rounded shapes. Attachments, categories, the chat send button and the
		// chat thread box get their own radii further down.
		RoundedCornersRadius = 8;

		// Reused for links, the focused input border, unread counts, progress, the active and
		// hovered tabs, and underlined and sidebar button text and underlines. Changing it
		// recolors all of these. Chat mentions, thread replies and the category unread badge
		// repeat the same numbers as literals, so they do not follow changes to this local.
		var linkColor = Color.FromArgb(0, 118, 247); // Blue

		// focusedItemColor (220,235,252) is a slightly stronger blue tint than hoverColor
		// (236,245,255). Focused grid rows, the tree view, calendar selection and the date
		// selector use the stronger tint. Selected grid rows, cards and sidebar buttons use the
		// lighter one.
		var focusedItemColor = Color.FromArgb(220, 235, 252);
		var hoverColor = Color.FromArgb(236, 245, 255);

		var secondaryTextColor = Color.FromArgb(139, 139, 139);
		var forwardLabelColor = Color.FromArgb(151, 151, 151);
		var darkLineColor = Color.FromArgb(219, 219, 219);
		var lightLineColor = Color.FromArgb(235, 235, 235);
		var primaryTextColor = Color.FromArgb(40, 40, 40);
		var mainformHeaderColor = Color.FromArgb(85, 85, 85);

		// Orange accent reused for the search box border, the grid add-item line, the spinning
		// wheel, the highlighted button background and selected or pressed menu items.
		var starHighlightColor = Color.FromArgb(255, 148, 0);
		// Used twice: for the grid selected-item highlight and, near the end, for the theme-wide
		// HighlightColor.
		var yellowHighlightColor = Color.FromArgb(255, 255, 102);

		#region "Form and Main Form Colors"

		FormBackground = Color.White;
		FormForeground = primaryTextColor;

		FormCaptionButtonColors = captionButtonColors;
		// Pressed caption buttons get a distinct light blue, while hover and checked reuse the
		// light line grey.
		this.FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255); // #86C0FF
		this.FormCaptionButtonBackgroundOver = lightLineColor;
		this.FormCaptionButtonBackgroundChecked = lightLineColor;

		FormHeader = Color.Transparent;
		// The chained assignment runs right to left. FormHeaderForeground receives the header grey
		// first, and FormHeaderActiveForeground receives the same value, so the header text looks
		// the same whether the form is active or not.
		FormHeaderActiveForeground = FormHeaderForeground = mainformHeaderColor;

		SendMailFormBackground = Color.White;
		ReadMailFormBackground = Color.White;

		MainFormBackgroundStart = Color.White;
		MainFormBackgroundEnd = Color.White;

		MainFormHeader = Color.Transparent;

		TextBoxBackground = Color.White;
		TextBoxForeground = primaryTextColor;
		PlaceholderText = Color.FromArgb(172, 172, 172);
		BorderLine = Color.FromArgb(180, 180, 180);
		DarkLine = darkLineColor;
		LightLine = lightLineColor;

		MainFormInformationBarBackground = Color.White;
		AntiphishingBarBackground = Color.White;

		ShowMainFormVerticalSplitterLines= true;
		ShowMainFormHorizontalTopLine = true;

		GroupHeaderBackground = Color.FromArgb(244, 244, 244);
		GroupHeaderForeground = secondaryTextColor;
		MessagesMultilineFirstLineColor = primaryTextColor;
		// The second line and the time share a 109 grey, and the third line is slightly lighter at
		// 140. The sidebar grid later copies the first-line, second-line and time values from
		// these properties.
		MessagesMultilineSecondLineColor = MessagesMultilineTimeColor = Color.FromArgb(109, 109, 109);
		MessagesMultilineThirdLineColor = Color.FromArgb(140, 140, 140);

		MessagesUnreadForeground = Color.Transparent;
		// Start and end are equal, so unread rows get a flat warm off-white with no visible
		// gradient. Their foreground is transparent.
		MessagesUnreadBackgroundStart = MessagesUnreadBackgroundEnd = Color.FromArgb(247, 243, 236);

		SearchBoxActiveBorderColor = starHighlightColor;

		MailHeaderBackground = Color.FromArgb(245, 245, 245);
		MailHeaderLink = linkColor;
		MailSubject = Color.FromArgb(30, 30, 30);
		MailHeaderForeground = Color.FromArgb(109, 109, 109);

		// The chained assignment gives both font size factors one shared value.
		ItemHeaderFontSizeFactor = SidebarBoxHeaderFontSizeFactor = 133;

		#endregion

		#region "DataGrid Headers and Backgrounds"

		// Start, middle and end share one color per state, so the header draws flat. It is white
		// at rest, the focused blue on hover, and a slightly deeper blue (208,230,254) when
		// pressed.
		dataGridHeaderColors.GridHeaderStart = dataGridHeaderColors.GridHeaderMiddle = dataGridHeaderColors.GridHeaderEnd = Color.White;
		dataGridHeaderColors.GridHeaderHoveredStart = dataGridHeaderColors.GridHeaderHoveredMiddle = dataGridHeaderColors.GridHeaderHoveredEnd = focusedItemColor;
		dataGridHeaderColors.GridHeaderPressedStart = dataGridHeaderColors.GridHeaderPressedMiddle = dataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(208, 230, 254);
		dataGridHeaderColors.GridHeaderFontColor = secondaryTextColor;
		// All four multiline header font states, sort and select, plain and hovered, use the link
		// blue. The regular header font stays secondary grey.
		dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = dataGridHeaderColors.GridMultilineHeaderSelectFontColor = dataGridHeaderColors.GridMultilineHeaderSortFontColor = linkColor;

		dataGridColors.Background = Color.White;
		dataGridColors.FontColor = primaryTextColor;
		// Odd rows get a 248 grey against the white background, giving light striping.
		dataGridColors.OddItemBackground = Color.FromArgb(248, 248, 248);

		// Selected rows use the lighter hover tint, and inactive selection falls back to light
		// line grey. The focused row uses the stronger focused tint. Sub-items repeat this scheme
		// below on a 245 grey base.
		dataGridColors.SelectedItemBackgroundStart = dataGridColors.SelectedItemBackgroundEnd = hoverColor;
		dataGridColors.SelectedItemBackgroundInactiveStart = dataGridColors.SelectedItemBackgroundInactiveEnd = lightLineColor;
		dataGridColors.FocusedItemBackgroundStart = dataGridColors.FocusedItemBackgroundEnd = focusedItemColor;

		dataGridColors.SubItemsBackgroundStart = dataGridColors.SubItemsBackgroundEnd = Color.FromArgb(245, 245, 245);
		dataGridColors.SubItemsSelectedBackgroundStart = dataGridColors.SubItemsSelectedBackgroundEnd = hoverColor;
		dataGridColors.SubItemsFocusedBackgroundStart = dataGridColors.SubItemsFocusedBackgroundEnd = focusedItemColor;
		dataGridColors.SubItemsBackgroundInactiveStart = dataGridColors.SubItemsBackgroundInactiveEnd = lightLineColor;

		dataGridColors.SelectedItemFontColor = primaryTextColor;
		// The selected border equals the selected background (hoverColor), so it does not stand
		// out as a separate outline.
		dataGridColors.SelectedItemBorder = hoverColor;
		dataGridColors.DisabledItemBorder = Color.Transparent;
		dataGridColors.AddItemLineColor = starHighlightColor;
		dataGridColors.AddItemLineForeColor = secondaryTextColor;
		dataGridColors.UseRoundedCornersForDatagridSelection = false;
		dataGridColors.GridColor = Color.White;
		dataGridColors.SelectedItemHighlightColor = yellowHighlightColor;

		// Reads Background, which must already be White from the lines above. Group rows therefore
		// blend into the grid body.
		dataGridColors.GroupsBackgroundStart = dataGridColors.GroupsBackgroundEnd = dataGridColors.Background;
		dataGridColors.GroupsForeground = secondaryTextColor;
		dataGridColors.GroupsBorder = Color.FromArgb(231, 232, 233);
		dataGridColors.GroupsItemsCount = Color.FromArgb(160, 160, 160); // #A0A0A0
		dataGridColors.GroupsSelectedBackgroundStart = dataGridColors.GroupsSelectedBackgroundEnd = hoverColor;
		dataGridColors.GroupsSelectedForeground = primaryTextColor;
		dataGridColors.GroupsFocusedBackgroundStart = dataGridColors.GroupsFocusedBackgroundEnd = focusedItemColor;

		// Copies are taken only here, after every data grid and header color above is set. A grid
		// color added below these calls would not reach the main-form copies.
		mainFormDataGridColors.ReadFrom(dataGridColors);
		mainFormDataGridHeaderColors.ReadFrom(dataGridHeaderColors);

		#endregion

		#region "Sidebar Colors"

		var sidebarColor = Color.FromArgb(250, 250, 250);

		// The sidebar grid starts as a copy of the finished main grid colors. It changes only the
		// body and group backgrounds, to the sidebar grey (250), and the odd-row shade, to 246.
		var sidebarDataGridColors = new DataGridColors.CustomDataGridColors();
		sidebarDataGridColors.ReadFrom(dataGridColors);
		sidebarDataGridColors.Background = sidebarDataGridColors.GroupsBackgroundStart = 
			sidebarDataGridColors.GroupsBackgroundEnd = sidebarColor;
		sidebarDataGridColors.OddItemBackground = Color.FromArgb(246, 246, 246);

		SidebarDataGridColors = sidebarDataGridColors;

		MainFormGridConversationCountBackground = Color.FromArgb(139, 139, 139);
		MainFormGridConversationCountForeground = Color.White;
		// Same numbers as starHighlightColor, but written as a literal, so it does not follow
		// changes to that local.
		MainFormGridSnoozeFontColor = Color.FromArgb(255, 148, 0);

		MainFormGridImageTintColor = Color.FromArgb(150, 150, 150);

		SidebarMinimizedBackgroundStart = sidebarColor;
		SidebarMinimizedBackgroundEnd = sidebarColor;

		SidebarMaximizedBackgroundStart = sidebarColor;
		SidebarMaximizedBackgroundEnd = sidebarColor;

		// The same blue (26,115,232) appears again as the calendar's today circle color, also as a
		// separate literal.
		SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(26, 115, 232);

		SidebarContactDetailsCaptionForeground = primaryTextColor;

		SidebarBoxHeaderFontColor = Color.FromArgb(47, 47, 47);
		SidebarBoxExpandedHeaderStart = Color.Transparent;
		SidebarBoxExpandedHeaderEnd = Color.Transparent;
		SidebarBoxSettingsIconOverColor = Color.FromArgb(115, 149, 192);
		SidebarBoxSettingsIconColor = Color.FromArgb(144, 144, 144);
		SidebarBoxSubtitleFontColor = Color.FromArgb(107, 107, 107);

		// Copies the message colors set in the form region. These lines must stay after those
		// assignments to read their values.
		SidebarGridFirstLineColor = MessagesMultilineFirstLineColor;
		SidebarGridSecondLineColor = MessagesMultilineSecondLineColor;
		SidebarGridTimeColor = MessagesMultilineTimeColor;

		// Popups are flat white, framed by a 160 grey border, with text at 41.
		var popupFormBorderColor = Color.FromArgb(160, 160, 160);

		PopupFormBackgroundStart = Color.White;
		PopupFormBackgroundEnd = Color.White;
		PopupFormBorder = popupFormBorderColor;
		PopupFormForeground = Color.FromArgb(41, 41, 41);

		#endregion

		#region "TreeView Colors"

		// Top-level tree items use the secondary grey, while other items use primary text.
		treeViewColors.FirstLevelForeground = secondaryTextColor;
		treeViewColors.Foreground = primaryTextColor;

		// The chain sets SelectedItemForeground first, then SelectedInactiveItemForeground, both
		// to primary text. Only the background tells active selection (focused blue) from inactive
		// selection (light line grey), and borders are transparent in both cases.
		treeViewColors.SelectedInactiveItemForeground = treeViewColors.SelectedItemForeground = primaryTextColor;
		treeViewColors.SelectedItemBackgroundStart = focusedItemColor;
		treeViewColors.SelectedItemBackgroundEnd = focusedItemColor;
		treeViewColors.SelectedItemBorder = Color.Transparent;

		treeViewColors.SelectedInactiveItemBackgroundStart = lightLineColor;
		treeViewColors.SelectedInactiveItemBackgroundEnd = lightLineColor;
		treeViewColors.SelectedInactiveItemBorder = Color.Transparent;

		treeViewColors.NodeShowMoreForeground = primaryTextColor;
		treeViewColors.UseRoundedCornersForSelection = false;

		// The chain gives item icons the secondary grey in the normal, selected and
		// inactive-selected states alike.
		treeViewColors.ItemImageColor = treeViewColors.SelectedItemImageColor = treeViewColors.SelectedInactiveItemImageColor = secondaryTextColor;

		#endregion

		Link = linkColor;

		// Focused inputs get the link blue border, and unfocused inputs a 200 grey border.
		FocusedInputControlBorder = linkColor;
		UnfocusedInputControlBorder = Color.FromArgb(200, 200, 200);

		// Control label
		Label = forwardLabelColor;

		// Unread count badge
		UnreadCountBackground = Color.Transparent;
		// Both count backgrounds are transparent, so a warning count differs from a normal one
		// only by its red foreground.
		UnreadCountWarningBackground = Color.Transparent;
		UnreadCountForeground = linkColor;
		UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);

		// The same red as the warning count foreground, repeated here as a literal.
		AccountWarning = Color.FromArgb(220, 20, 60);
		AccountWarningHover = Color.Gray;

		// Wizard boxes
		AccountWizardBoxHeaderExpanded = Color.Transparent;
		AccountWizardBoxHeaderCollapsed = Color.Transparent;
		// Reads LightLine, already set to lightLineColor in the form region, so both wizard box
		// borders follow that grey.
		AccountWizardBoxBorderCollapsed = LightLine;
		AccountWizardBoxBorderExpanded = LightLine;
		AccountWizardBoxSpacing = 8;

		AccountWizardBoxBackground = Color.Transparent;

		// Attachments
		AttachmentCornerRadius = MessageDetailAttachmentCornerRadius = 100;
		CategoryCornerRadius = 4;
		AttachmentBackground = Color.Transparent;
		// Reads Label, set just above to the forward label grey.
		AttachmentsInactiveArrows = Label;
		// Each chained pair gives the attachment strip and the message-detail attachments the same
		// value: dark line border, link blue border when selected, hover tint background when
		// selected.
		AttachmentBorder = MessageDetailAttachmentBorder = darkLineColor;
		AttachmentSelectedBorder = MessageDetailAttachmentSelectedBorder = linkColor;
		AttachmentSelectedBackground = MessageDetailAttachmentSelectedBackground = hoverColor;
		AttachmentText = MessageDetailAttachmentText = mainformHeaderColor;
		AttachmentSelectedText = MessageDetailAttachmentSelectedText = primaryTextColor;

		// The hover variant is darker than the resting icon color in every channel: 108 to 92, 151
		// to 128, 204 to 174.
		var secondaryIconColor = Color.FromArgb(108, 151, 204); // #6C97CC
		var secondaryIconHoverColor = Color.FromArgb(92, 128, 174); // #5C80AE

		// Notification window
		NotificationWindowHeaderIconColor = secondaryIconColor;
		NotificationWindowHeaderIconOverColor = secondaryIconHoverColor;
		NotificationWindowHeaderForeground = NotificationWindowForeground = primaryTextColor;
		NotificationWindowBackgroundStart = Color.White;
		NotificationWindowBackgroundEnd = Color.White;
		NotificationWindowHeaderStart = focusedItemColor;
		NotificationWindowHeaderEnd = focusedItemColor;
		NotificationWindowHeaderBorder = Color.Transparent;
		NotificationWindowBorder = Color.FromArgb(153, 153, 153);
		// Start and end are both white, so the 90 angle has no visible effect on this background.
		NotificationWindowBackgroundGradientAngle = 90;
		NotificationWindowUseRoundedCorners = true;

		#region "Calendar colors"

		// Calendar colors
		calendarColors.MainNavigationBackground = Color.White;

		// Nearly every calendar background is plain white. Contrast comes from the grid lines, the
		// grey hour text and the focused tint on the selected day.
		calendarColors.HeaderBackgroundStart = calendarColors.HeaderBackgroundEnd = Color.White;
		calendarColors.HoursBackground = calendarColors.AllDayBackground = Color.White;
		calendarColors.TodayHeaderBackgroundStart = calendarColors.TodayHeaderBackgroundEnd = Color.White;
		// Reads the value set on the previous line, so the month view today border ends up White.
		calendarColors.MonthViewTodayBorder = calendarColors.TodayHeaderBackgroundEnd;
		
		calendarColors.HeaderFontColor = primaryTextColor;
		calendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(181, 181, 181);
		calendarColors.TodayHeaderFontColor = primaryTextColor;

		calendarColors.SubheaderBackground = Color.White;
		calendarColors.Background = calendarColors.WorkingHoursBackground = Color.White;
		calendarColors.NonWorkingHoursBackground = Color.White;

		calendarColors.AllDayFontColor = calendarColors.HoursFontColor = Color.FromArgb(148, 148, 148);
		calendarColors.SelectedDayBackground = focusedItemColor;

		// Only the strong line (220) stands apart. The light, very light and dark lines all use
		// 238.
		calendarColors.GridStrongLine = Color.FromArgb(220, 220, 220);
		calendarColors.GridLightLine = Color.FromArgb(238, 238, 238);
		calendarColors.GridVeryLightLine = Color.FromArgb(238, 238, 238);
		calendarColors.GridDarkLine = Color.FromArgb(238, 238, 238);

		calendarColors.MonthViewDayHeaderFontColor = primaryTextColor;
		calendarColors.MonthViewDayHeaderStart = Color.White;
		calendarColors.MonthViewDayHeaderEnd = Color.White;
		calendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(181, 181, 181);

		calendarColors.HeaderBorder = Color.FromArgb(238, 238, 238);

		calendarColors.CurrentTimeLine = Color.FromArgb(255, 69, 0);
		calendarColors.EvenMonthBackground = Color.White;

		calendarColors.RenderEventInvitationsBorders = true;

		// Today header circle
		calendarColors.HeaderTodayCircleFontColor = Color.White;
		// The today marker is a blue circle with white text, while the today and more-events links
		// reuse the link blue.
		calendarColors.HeaderTodayCircleColor = Color.FromArgb(26, 115, 232);
		calendarColors.TodayLinkColor = calendarColors.MoreEventsLinkColor = linkColor;

		calendarColors.UseTransparencyForUnselectedEvents = false;
		calendarColors.UseLinearGradientsForEvents = false;
		calendarColors.AllAttendeesFreebusyBackground = Color.LightGray;

		// The sidebar calendar is a copy of the finished main calendar colors, with every
		// background switched to the sidebar grey. It must be built after all the calendarColors
		// assignments above.
		var customCalendarColors = new CalendarColors.CustomCalendarColors();
		customCalendarColors.ReadFrom(calendarColors);
		customCalendarColors.SubheaderBackground = customCalendarColors.WorkingHoursBackground = sidebarColor;
		customCalendarColors.Background = customCalendarColors.AllDayBackground = customCalendarColors.HoursBackground =
			customCalendarColors.NonWorkingHoursBackground = sidebarColor;
		SidebarCalendarColors = customCalendarColors;

		#endregion

		// Reads FormBackground, which was set to White at the start of the form region.
		CalendarTasksHeaderBackground = FormBackground;
		CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);

		#region "Calendar navigator"

		DateSelectorForeground = primaryTextColor;
		DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(237, 237, 237);
		DateSelectorWeekNumbers = forwardLabelColor;
		DateSelectorInactiveForeground = Color.FromArgb(105, 105, 107);

		// The date selector selection is a flat focused tint, since start and end are equal, with
		// a mid blue border and square corners.
		DateSelectorSelectionBorder = Color.FromArgb(132, 172, 221);
		DateSelectorSelectionBackgroundStart = focusedItemColor;
		DateSelectorSelectionBackgroundEnd = focusedItemColor;
		UseRoundedCornersForDateSelector = false;

		#endregion

		#region "Cards"

		// Business cards are white with a faint 240 border. Selection gives a light blue border
		// over the hover tint, and inactive selection uses light line grey.
		businessCardsColors.CardsBorder = Color.FromArgb(240, 240, 240);
		businessCardsColors.CardsForeground = Color.FromArgb(50, 50, 50);

		businessCardsColors.CardsSelectedBorder = Color.FromArgb(166, 207, 252);
		businessCardsColors.CardsSelectedBackground = hoverColor;
		businessCardsColors.CardsSelectedInactiveBackground = lightLineColor;
		businessCardsColors.Background = Color.White;
		businessCardsColors.CardsBackground = Color.White;
		businessCardsColors.CardsHorizontalLine = Color.Transparent;

		ContactsSelectorItemBackground = lightLineColor;

		// Wizard cards copy the business card colors, then make the border and card background
		// transparent. Their Background reads AccountWizardBoxHeaderExpanded, which is transparent
		// too.
		wizardCardsColors.ReadFrom(businessCardsColors);
		wizardCardsColors.CardsBorder = Color.Transparent;
		wizardCardsColors.Background = AccountWizardBoxHeaderExpanded;
		wizardCardsColors.CardsBackground = Color.Transparent;

		#endregion

		#region "Widget"

		// The widget header start and end are equal (248), so the header is flat. Dark and light
		// header font variants are both provided.
		var widgetHeaderStart = Color.FromArgb(248, 248, 248);
		var widgetHeaderEnd = Color.FromArgb(248, 248, 248);
		var widgetHeaderFontColorDark = primaryTextColor;
		var widgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);
		var widgetBackgroundStart = Color.White;
		var widgetBackgroundEnd = Color.White;
		var widgetBorder = Color.FromArgb(204, 207, 207);

		WidgetHeaderStart = widgetHeaderStart;
		WidgetHeaderEnd = widgetHeaderEnd;
		WidgetHeaderFontColorDark = widgetHeaderFontColorDark;
		WidgetHeaderFontColorLight = widgetHeaderFontColorLight;
		WidgetBackgroundStart = widgetBackgroundStart;
		WidgetBackgroundEnd = widgetBackgroundEnd;
		WidgetBorder = widgetBorder;

		#endregion

		// The infinite progress bar is grey on grey. The determinate bar draws link blue over
		// light line grey.
		ProgressBarInfiniteProgress = Color.FromArgb(211, 211, 211);
		ProgressBarInfiniteProgressBackground = Color.FromArgb(231, 232, 233);

		ProgressBarProgress = linkColor;
		ProgressBarBackground = lightLineColor;

		SpinningWheelForeground = starHighlightColor;

		// The custom scrollbar is selected, with a 211 thumb that darkens to 128 on hover.
		UseSystemScrollbar = false;
		ScrollbarThumb = Color.FromArgb(211, 211, 211);
		ScrollbarThumbHover = Color.FromArgb(128, 128, 128);

		TabPageForeColor = primaryTextColor;
		TabPageBackColor = Color.White;

		#region "Tab headers"

		// Active and hovered tabs share link blue text on white, and inactive tabs use primary
		// text. The underline is link blue, borders are transparent, and tabs are spaced 6 apart.
		tabColors.TabForeColor = linkColor;
		tabColors.TabBackColor = Color.White;

		tabColors.TabInactiveForeColor = primaryTextColor;
		tabColors.TabInactiveBackColor = Color.White;

		tabColors.TabHoverForeColor = linkColor;
		tabColors.TabHoverBackColor = Color.White;

		tabColors.TabUnderlineColor = linkColor;
		tabColors.TabBorderColor = Color.Transparent;
		tabColors.TabSpace = 6;

		#endregion

		#region "Buttons"

		// Base toolstrip buttons are transparent at rest and light line grey when hovered, checked
		// or pressed, with no visible border in any state. This group is the source for caption,
		// highlighted, underlined and non-toolstrip buttons, so it must be complete before those
		// ReadFrom calls.
		buttonColors.ButtonBackColor = Color.Transparent;
		buttonColors.ButtonTextColor = primaryTextColor;

		buttonColors.ButtonHoverBackColor = lightLineColor;
		buttonColors.ButtonHoverTextColor = primaryTextColor;

		buttonColors.ButtonBorderColor = Color.Transparent;
		buttonColors.ButtonBorderHoverColor = Color.Transparent;
		buttonColors.ButtonBorderCheckedColor = Color.Transparent;
		buttonColors.ButtonBorderPressedColor = Color.Transparent;
		buttonColors.ButtonBorderDisabledColor = Color.Transparent;

		// The split line is a 220 grey in the hover, checked and pressed states. Its resting color
		// is not assigned in this group.
		buttonColors.ButtonDropDownSplitLineHoverColor = buttonColors.ButtonDropDownSplitLineCheckedColor = 
			buttonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(220, 220, 220);

		buttonColors.ButtonCheckedBackColor = lightLineColor;
		buttonColors.ButtonCheckedTextColor = primaryTextColor;

		buttonColors.ButtonPressedBackColor = lightLineColor;
		buttonColors.ButtonPressedTextColor = primaryTextColor;

		buttonColors.ButtonDisabledBackColor = Color.Transparent;
		buttonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);

		// A single chain sets all eight image and drop-down arrow invert flags to false.
		buttonColors.ButtonInvertImage = buttonColors.ButtonCheckedInvertImage =
			buttonColors.ButtonPressedInvertImage = buttonColors.ButtonHoverInvertImage = buttonColors.ButtonInvertDropDownArrow =
			buttonColors.ButtonCheckedInvertDropDownArrow = buttonColors.ButtonPressedInvertDropDownArrow =
			buttonColors.ButtonHoverInvertDropDownArrow = false;

		captionButtonColors.ReadFrom(buttonColors);

		highlightedButtonColors.ReadFrom(buttonColors);

		// The highlighted orange darkens step by step: rest (255,148,0), hover (255,122,2),
		// pressed (230,109,0). The text stays white in each of these states.
		highlightedButtonColors.ButtonBackColor = starHighlightColor;
		highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(255, 122, 2); // #FF7A02
		highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(230, 109, 0); // #E66D00
		highlightedButtonColors.ButtonTextColor = Color.White;
		highlightedButtonColors.ButtonHoverTextColor = Color.White;
		highlightedButtonColors.ButtonPressedTextColor = Color.White;

		// Unlike the base group, the resting split line is set here too, so all four states share
		// the darker orange.
		highlightedButtonColors.ButtonDropDownSplitLineHoverColor = highlightedButtonColors.ButtonDropDownSplitLineCheckedColor =
			highlightedButtonColors.ButtonDropDownSplitLinePressedColor = highlightedButtonColors.ButtonDropDownSplitLineColor =
			Color.FromArgb(223, 130, 0); // #DF8200

		highlightedButtonColors.ButtonDisabledBackColor = lightLineColor;

		// Six invert flags become true to suit the white text. The checked image and checked
		// drop-down arrow flags are not set here and keep their values from after ReadFrom.
		highlightedButtonColors.ButtonInvertImage = highlightedButtonColors.ButtonInvertDropDownArrow =
			highlightedButtonColors.ButtonPressedInvertImage = highlightedButtonColors.ButtonHoverInvertImage = highlightedButtonColors.ButtonHoverInvertDropDownArrow =
			highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;

		// Underlined buttons have no background or split line in any state. Hover, checked and
		// pressed show link blue text and a link blue underline, while the resting underline is
		// transparent.
		underlinedButtonColors.ReadFrom(buttonColors);
		underlinedButtonColors.ButtonPressedBackColor = underlinedButtonColors.ButtonBackColor = 
			underlinedButtonColors.ButtonCheckedBackColor = underlinedButtonColors.ButtonDisabledBackColor =
			underlinedButtonColors.ButtonHoverBackColor = Color.Transparent;
		underlinedButtonColors.ButtonDropDownSplitLineHoverColor = underlinedButtonColors.ButtonDropDownSplitLineCheckedColor = 
			underlinedButtonColors.ButtonDropDownSplitLinePressedColor = underlinedButtonColors.ButtonDropDownSplitLineColor = 
			Color.Transparent;
		underlinedButtonColors.ButtonCheckedTextColor = underlinedButtonColors.ButtonPressedTextColor = underlinedButtonColors.ButtonHoverTextColor =
			linkColor;
		underlinedButtonColors.ButtonUnderline = Color.Transparent;
		underlinedButtonColors.ButtonCheckedUnderline = underlinedButtonColors.ButtonPressedUnderline = underlinedButtonColors.ButtonHoverUnderline =
			linkColor;
		// Only the hover, pressed and checked image invert flags are turned on. Every other invert
		// flag stays as it was after ReadFrom.
		underlinedButtonColors.ButtonHoverInvertImage = underlinedButtonColors.ButtonPressedInvertImage =
			underlinedButtonColors.ButtonCheckedInvertImage = true;
		#endregion

		toolStripColors.SeparatorColor = Color.FromArgb(231, 232, 233);

		#region "Non-Toolstrip buttons"

		// Non-toolstrip buttons differ from toolstrip ones by a visible fill: light line grey at
		// rest, 223 on hover and 197 when pressed.
		nonToolStripButtonColors.ReadFrom(buttonColors);
		nonToolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(223, 223, 223); // #DFDFDF
		nonToolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(197, 197, 197); // #C5C5C5
		nonToolStripButtonColors.ButtonHoverTextColor = primaryTextColor;

		nonToolStripButtonColors.ButtonBackColor = lightLineColor;
		nonToolStripButtonColors.ButtonTextColor = primaryTextColor;

		nonToolStripButtonColors.ButtonDisabledBackColor = lightLineColor;
		nonToolStripButtonColors.ButtonInvertImage = nonToolStripButtonColors.ButtonInvertDropDownArrow = true;

		// Copies the highlighted buttons, so it must stay after the highlighted block, and then
		// sets its disabled background to light line grey.
		nonToolStripHighlightedButtonColors.ReadFrom(highlightedButtonColors);
		nonToolStripHighlightedButtonColors.ButtonDisabledBackColor = lightLineColor;

		#endregion

		#region "Sidebar buttons"

		// Set from scratch without ReadFrom, so any sidebar button property not assigned here
		// keeps its existing value.
		sidebarButtonColors.ButtonBackColor = Color.Transparent;
		sidebarButtonColors.ButtonTextColor = Color.FromArgb(105, 105, 107);

		sidebarButtonColors.ButtonHoverBackColor = hoverColor;
		sidebarButtonColors.ButtonHoverTextColor = linkColor;

		sidebarButtonColors.ButtonBorderColor = sidebarButtonColors.ButtonBorderHoverColor = 
			sidebarButtonColors.ButtonBorderCheckedColor = sidebarButtonColors.ButtonBorderPressedColor = 
			sidebarButtonColors.ButtonBorderDisabledColor = Color.Transparent;

		sidebarButtonColors.ButtonCheckedBackColor = hoverColor;
		sidebarButtonColors.ButtonCheckedTextColor = linkColor;

		sidebarButtonColors.ButtonPressedBackColor = lightLineColor;
		sidebarButtonColors.ButtonPressedTextColor = Color.FromArgb(105, 105, 107);

		sidebarButtonColors.ButtonDisabledBackColor = Color.Transparent;
		sidebarButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);

		// The chain sets seven invert flags to true. The hover drop-down arrow is left out of it
		// and set to false on its own.
		sidebarButtonColors.ButtonInvertImage = sidebarButtonColors.ButtonCheckedInvertImage =
			sidebarButtonColors.ButtonPressedInvertImage = sidebarButtonColors.ButtonHoverInvertImage =
			sidebarButtonColors.ButtonInvertDropDownArrow = sidebarButtonColors.ButtonCheckedInvertDropDownArrow =
			sidebarButtonColors.ButtonPressedInvertDropDownArrow = true;
		sidebarButtonColors.ButtonHoverInvertDropDownArrow = false;

		sidebarButtonColors.ButtonUnderline = Color.Transparent;
		sidebarButtonColors.ButtonCheckedUnderline = sidebarButtonColors.ButtonPressedUnderline = 
			sidebarButtonColors.ButtonHoverUnderline = linkColor;

		#endregion

		// Menu items take the orange accent with white text when selected or pressed. Only in
		// those states are the image and the expand arrow inverted.
		MenuColors.MenuBackColor = Color.White;
		MenuColors.MenuBorder = Color.FromArgb(221, 221, 221);
		MenuColors.MenuItemBorder = Color.Transparent;
		MenuColors.MenuItemPressedBackColor = MenuColors.MenuItemSelectedBackColor = starHighlightColor;
		MenuColors.MenuItemTextColor = primaryTextColor;
		MenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);
		MenuColors.MenuItemPressedTextColor = MenuColors.MenuItemSelectedTextColor = Color.White;
		MenuColors.MenuItemInvertImage = MenuColors.MenuItemInvertExpandArrow = false;
		MenuColors.MenuItemPressedInvertImage = MenuColors.MenuItemPressedInvertExpandArrow =
			MenuColors.MenuItemSelectedInvertImage = MenuColors.MenuItemSelectedInvertExpandArrow = true;
		MenuColors.SeparatorColor = lightLineColor;

		ChatMentionForeColor = Color.FromArgb(0, 118, 247);
		ChatMentionBackColor = Color.FromArgb(192, 222, 255);
		ChatMentionMeForeColor = Color.FromArgb(167, 113, 0);
		ChatMentionMeBackColor = Color.FromArgb(243, 226, 141);

		ChatReactionForeColor = Color.FromArgb(0, 0, 0);
		ChatReactionBackColor = Color.FromArgb(186, 186, 186);
		ChatReactionMeForeColor = Color.FromArgb(60, 122, 249);
		ChatReactionMeBackColor = Color.FromArgb(183, 208, 242);

		ChatThreadReplyForeColor = Color.FromArgb(0, 118, 247);
		ChatAddMemberIconColor = Color.FromArgb(23, 122, 233);

		ChatNewMessageSeparatorColor = Color.FromArgb(186, 23, 47);

		ChatSelectedMessageBackColor = Color.FromArgb(235, 235, 235);
		ChatSelectedMessageForeColor = Color.FromArgb(63, 62, 63);

		ChatStarredMessageBackColor = Color.FromArgb(255, 255, 221);

		ChatDateSeparatorLine = Color.FromArgb(240, 240, 240);

		ChatMessageMenuTooltipBackColor = Color.FromArgb(255, 255, 255);
		ChatMessageMenuTooltipForeColor = Color.FromArgb(32, 32, 32);
		ChatMessageMenuItemHoverBackColor = Color.FromArgb(235, 235, 235);

		ChatMessageSendButtonCornerRadius = 8;

		ChatThreadBoxBackColor = Color.Transparent;
		ChatThreadBoxCornerRadius = 16;
		ChatThreadBoxBorderColor = Color.FromArgb(235, 235, 235);

		ChatMessageMenuBorderColor = Color.FromArgb(208, 208, 208);

		// Called after the explicit palette above. The sidebar date selector, sidebar tabs and
		// option selector values are assigned only after it, so they are applied after whatever
		// this call does.
		InheritColors();

		sidebarDateSelectorColors.Background = sidebarColor;

		sidebarTabColors.TabHoverBackColor = Color.Transparent;

		// The option selector border uses the same light blue as the selected card border, and its
		// hover, checked and pressed fills use the hover tint.
		optionSelectorButtonColors.ButtonBorderHoverColor = optionSelectorButtonColors.ButtonBorderCheckedColor =
			optionSelectorButtonColors.ButtonBorderPressedColor = Color.FromArgb(166, 207, 252);
		optionSelectorButtonColors.ButtonHoverBackColor = optionSelectorButtonColors.ButtonCheckedBackColor =
			optionSelectorButtonColors.ButtonPressedBackColor = hoverColor;

		// The recent-count badge is pale red with a slightly darker outline. The unread-count
		// badge has link blue numbers as a literal and a grey outline.
		CategoryTabRecentCountBadgeBackground = Color.FromArgb(255, 234, 234);
		CategoryTabRecentCountBadgeOutline = Color.FromArgb(250, 219, 219);
		CategoryTabUnreadCountBadgeForeground = Color.FromArgb(0, 118, 247);
		CategoryTabUnreadCountBadgeOutline = Color.FromArgb(187, 187, 187);

		// The renderer is constructed from menuColors after all the menu assignments above.
		renderer = new ContextMenuStripColors.ThemeToolStripRenderer(menuColors);

		HighlightColor = yellowHighlightColor;

		AIChatSuggestionBackground = Color.White;
		// Reads the toolstrip hover background at this point, after InheritColors. Color is a
		// struct, so later changes to that property do not carry over here.
		AIChatSuggestionHoverBackground = this.ToolStripColors.ButtonColors.ButtonHoverBackColor;

		// Runs last, after every assignment above. It receives a newly constructed
		// SystemColorTheme, and any property set below this call would be assigned only after it
		// runs.
		CheckAllColorsAssigned(new Themes.SystemColorTheme());
	}
}
