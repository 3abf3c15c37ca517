/*
 * Builds a complete light color theme in a single constructor. A palette of local colors is
 * assigned to the form, message list, mail view, chat, grid, sidebar, tree view, calendar, card,
 * button and menu settings inherited from StandardSerializableColorTheme. Several derived sets are
 * seeded with ReadFrom from a set configured earlier and then partly overridden. Some properties
 * copy values read back from properties assigned above, so the order of the assignments matters.
 * After the menu colors it calls InheritColors and sets a few remaining values, including a tool
 * strip renderer built from menuColors, and ends with CheckAllColorsAssigned against
 * DefaultColorTheme.Instance.
 */
using System.Drawing;

namespace RenriVel.Common.UI.Themes;

/// <summary>
/// Declares no fields and no overrides; every setting is made in the constructor below through
/// members inherited from StandardSerializableColorTheme.
/// </summary>
public class IndustryColorTheme: StandardSerializableColorTheme
{

	/// <summary>
	/// Assignments run top to bottom, and later lines read back LightLine, DarkLine,
	/// FormBackground, the conversation count colors and AccountWizardBoxHeaderExpanded, so moving
	/// a block above the line it reads makes it pick up whatever value that property held before
	/// this theme set it.
	/// </summary>
	public IndustryColorTheme()
	{
		// The caption button set is handed to FormCaptionButtonColors before it holds any values;
		// it is filled only near the end, where this same local is seeded from buttonColors with
		// ReadFrom and its text colors are overridden with blueLight1Color.
		var customButtonColors = new ToolStripColors.CustomButtonColors();
		this.FormCaptionButtonColors = customButtonColors;

		// These are the palette locals shared by the rest of the constructor. Many later literals
		// repeat their values instead of naming the local, for example (21, 168, 202) for
		// blueLightColor on the selected contact text box, so changing an entry here does not
		// update those lines.
		var darkColor = Color.FromArgb(40, 40, 40);
		var greyColor = Color.FromArgb(235, 235, 235);
		var blueColor = Color.FromArgb(0, 118, 247);
		var paleColor = Color.FromArgb(228, 232, 234);
		var whiteColor = Color.White;
		var lightBlueColor = Color.FromArgb(140, 222, 229);
		var blueLightColor = Color.FromArgb(21, 168, 202);
		var blueLight1Color = Color.FromArgb(19, 147, 177);
		var blueDarkColor = Color.FromArgb(0, 98, 103);
		var blueHighlightColor = Color.FromArgb(6, 176, 214);
		var lightGrayColor = Color.FromArgb(213, 215, 215);

		// roundCorners
		this.RoundedCornersRadius = 8;

		this.FormBackground = paleColor;
		this.FormForeground = darkColor;

		this.FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);
		this.FormCaptionButtonBackgroundOver = Color.FromArgb(225, 225, 225);
		this.FormCaptionButtonBackgroundChecked = Color.FromArgb(225, 225, 225);

		this.FormHeader = Color.Transparent;

		this.SendMailFormBackground = paleColor;
		this.ReadMailFormBackground = paleColor;

		// Start and end get the same color through a chained assignment, which leaves the main
		// form background as one flat color; many Start/End and Start/Middle/End pairs below use
		// the same pattern where no gradient is wanted.
		this.MainFormBackgroundStart =
		this.MainFormBackgroundEnd = paleColor;
		this.MainFormHeader = Color.Transparent;
		this.MainFormInformationBarBackground = paleColor;

		this.TextBoxBackground = Color.White;
		this.TextBoxForeground = darkColor;

		this.Link = blueColor;
		this.BorderLine = Color.FromArgb(205, 215, 220);
		// DarkLine and LightLine are assigned before anything reads them:
		// UnfocusedInputControlBorder reads DarkLine, and the mail header, chat separator, grid
		// header, groups and account wizard borders read LightLine.
		this.DarkLine = Color.FromArgb(204, 204, 204);
		this.LightLine = Color.FromArgb(205, 215, 220);

		this.FocusedInputControlBorder = blueLightColor;
		this.UnfocusedInputControlBorder = DarkLine;

		this.SpinningWheelForeground = blueLightColor;

		this.MessagesUnreadMarkerColor = blueLightColor;

		this.MainFormGridSnoozeFontColor = blueLightColor;

		this.AntiphishingBarBackground = Color.White;

		this.ShowMainFormVerticalSplitterLines = true;
		this.ShowMainFormHorizontalTopLine = true;

		this.GroupHeaderBackground = Color.FromArgb(239, 243, 245);
		this.GroupHeaderForeground = blueLight1Color;
		this.MessagesMultilineFirstLineColor = darkColor;
		this.MessagesMultilineSecondLineColor = blueDarkColor;
		this.MessagesMultilineThirdLineColor = Color.FromArgb(0, 120, 125);
		this.MessagesMultilineTimeColor = blueLight1Color;
		// Unread rows get a flat (247, 243, 236) background because start and end share one value.
		this.MessagesUnreadBackgroundStart =
			this.MessagesUnreadBackgroundEnd = Color.FromArgb(247, 243, 236);
		this.UseMessagesUnreadColorsByDefault = true;

		this.SearchBoxActiveBorderColor = blueLightColor;

		// MessageDetail
		this.MessagePanelBackground = whiteColor;
		this.MailLink = blueColor;
		this.MailHeaderBackground = paleColor;
		this.MailHeaderLink = blueColor;
		this.MailSubject = darkColor;
		this.MailHeaderForeground = blueLight1Color;
		this.MailBackground = whiteColor;
		this.MailHeaderConversationLine = this.LightLine;
		this.MailHeaderConversationCountBackground = blueLightColor;
		this.MailHeaderConversationCountBackgroundHover = whiteColor;
		this.MailHeaderConversationCountForeground = Color.White;
		this.MailHeaderConversationCountForegroundHover = blueLightColor;

		// Chat
		this.ChatMessageSendButtonCornerRadius = 8;
		this.ChatDateSeparatorLine = this.LightLine;
		// The date separator reuses the conversation count background and foreground from the
		// MessageDetail block above, so it follows blueLightColor and White through those
		// properties; these two lines must stay below that block.
		this.ChatDateSeparatorBackground = this.MailHeaderConversationCountBackground;
		this.ChatDateSeparatorForeground = this.MailHeaderConversationCountForeground;
		this.ChatSelectedMessageBackColor = lightGrayColor;
		// FormBackground already holds paleColor at this point, so the chat menu background
		// matches the form.
		this.ChatMessageMenuBackground = FormBackground;

		// DataGrid
		this.dataGridHeaderColors.GridHeaderBorder = this.LightLine;
		this.dataGridHeaderColors.GridHeaderStart =
		this.dataGridHeaderColors.GridHeaderMiddle =
		this.dataGridHeaderColors.GridHeaderEnd = paleColor;
		// Hover and pressed header states each use one flat color across start, middle and end,
		// and the header border above reads LightLine.
		this.dataGridHeaderColors.GridHeaderHoveredStart =
		this.dataGridHeaderColors.GridHeaderHoveredMiddle =
		this.dataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(195, 204, 208);
		this.dataGridHeaderColors.GridHeaderPressedStart =
		this.dataGridHeaderColors.GridHeaderPressedMiddle =
		this.dataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(173, 196, 206);
		this.dataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(100, 100, 100);
		this.dataGridHeaderColors.GridMultilineHeaderSortFontColor =
			this.dataGridHeaderColors.GridMultilineHeaderSelectFontColor = blueColor;
		this.dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor =
		this.dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = blueDarkColor;

		// The row, selection and group colors set on dataGridColors from here on are the starting
		// point for the sidebar copy built with ReadFrom further down.
		this.dataGridColors.Background = whiteColor;
		this.dataGridColors.FontColor = darkColor;
		this.dataGridColors.OddItemBackground = Color.FromArgb(247, 251, 252);
		// Selection has three flat fills: active selection uses blueHighlightColor, inactive
		// selection lightGrayColor and the focused item blueLightColor; the sub item and group
		// sets below follow the same scheme.
		this.dataGridColors.SelectedItemBackgroundStart =
		this.dataGridColors.SelectedItemBackgroundEnd = blueHighlightColor;
		this.dataGridColors.SelectedItemBackgroundInactiveStart =
		this.dataGridColors.SelectedItemBackgroundInactiveEnd = lightGrayColor;
		this.dataGridColors.FocusedItemBackgroundStart =
		this.dataGridColors.FocusedItemBackgroundEnd = blueLightColor;
		this.dataGridColors.SelectedItemFontColor = Color.White;
		this.dataGridColors.GridColor = paleColor;
		this.dataGridColors.SelectedItemBorder = Color.FromArgb(198, 226, 255);
		this.dataGridColors.DisabledItemBorder = Color.Transparent;

		this.dataGridColors.UseRoundedCornersForDatagridSelection = false;
		this.dataGridColors.SubItemsBackgroundStart =
		this.dataGridColors.SubItemsBackgroundEnd = Color.FromArgb(207, 207, 207);
		this.dataGridColors.SubItemsSelectedBackgroundStart =
		this.dataGridColors.SubItemsSelectedBackgroundEnd = blueHighlightColor;
		this.dataGridColors.SubItemsFocusedBackgroundStart =
		this.dataGridColors.SubItemsFocusedBackgroundEnd = blueLightColor;
		this.dataGridColors.SubItemsBackgroundInactiveStart =
		this.dataGridColors.SubItemsBackgroundInactiveEnd = lightGrayColor;

		// The conversation count badge and the grid image tint share the literal (0, 112, 117),
		// which no palette local holds.
		this.MainFormGridConversationCountBackground = Color.FromArgb(0, 112, 117);
		this.MainFormGridConversationCountForeground = Color.White;

		this.MainFormGridHeaderImageTintColor = Color.FromArgb(150, 150, 150);
		this.MainFormGridImageTintColor = Color.FromArgb(0, 112, 117);

		this.dataGridColors.AddItemLineColor = blueLightColor;
		this.dataGridColors.AddItemLineForeColor = Color.FromArgb(100, 100, 100);
		// Group rows take whatever dataGridColors.Background holds at this point, which is
		// whiteColor from above.
		this.dataGridColors.GroupsBackgroundStart = this.dataGridColors.GroupsBackgroundEnd = this.dataGridColors.Background;
		this.dataGridColors.GroupsForeground = blueLight1Color;
		this.dataGridColors.GroupsBorder = this.LightLine;
		this.dataGridColors.GroupsItemsCount = Color.FromArgb(160, 160, 160);
		this.dataGridColors.GroupsSelectedBackgroundStart =
		this.dataGridColors.GroupsSelectedBackgroundEnd = blueHighlightColor;
		this.dataGridColors.GroupsSelectedForeground = Color.White;
		this.dataGridColors.GroupsFocusedBackgroundStart =
		this.dataGridColors.GroupsFocusedBackgroundEnd = blueLightColor;
		this.dataGridColors.SelectedItemHighlightColor = Color.FromArgb(162, 162, 10);
		// The RSVP border reads MessagesMultilineThirdLineColor, so this line must stay below the
		// assignment of that color.
		this.dataGridColors.FolderNameRSVPBorderColor = this.MessagesMultilineThirdLineColor;

		// The sidebar set is seeded from dataGridColors with ReadFrom only after every
		// dataGridColors assignment above. Then its Background and both group background ends are
		// set to FormBackground, which is paleColor.
		var sidebarDataGridColors = new DataGridColors.CustomDataGridColors();
		sidebarDataGridColors.ReadFrom(this.dataGridColors);
		sidebarDataGridColors.Background =
		sidebarDataGridColors.GroupsBackgroundStart =
		sidebarDataGridColors.GroupsBackgroundEnd = this.FormBackground;
		// Both the sidebar grid and the main DataGridColors receive this copy, so both get
		// paleColor as background and group background, not the whiteColor set on
		// dataGridColors.Background.
		this.SidebarDataGridColors =
		this.DataGridColors = sidebarDataGridColors;

		// ContactCards
		this.SidebarMinimizedBackgroundStart = this.SidebarMinimizedBackgroundEnd = paleColor;
		// The minimized sidebar is flat paleColor, while the maximized sidebar and the expanded
		// box headers are Color.Transparent.
		this.SidebarMaximizedBackgroundStart = Color.Transparent;
		this.SidebarMaximizedBackgroundEnd = Color.Transparent;
		this.SidebarContactDetailsCaptionForeground = darkColor;
		this.SidebarBoxHeaderFontColor = blueDarkColor;
		this.SidebarBoxExpandedHeaderStart = Color.Transparent;
		this.SidebarBoxExpandedHeaderEnd = Color.Transparent;
		this.SidebarBoxSettingsIconOverColor = blueLight1Color;
		this.SidebarBoxSettingsIconColor = Color.FromArgb(33, 182, 211);
		this.SidebarBoxHeaderFontSizeFactor = 0;
		// The sidebar grid text colors mirror the multiline message colors set earlier, so they
		// follow darkColor, blueDarkColor and blueLight1Color through those properties.
		this.SidebarGridFirstLineColor = this.MessagesMultilineFirstLineColor;
		this.SidebarGridSecondLineColor = this.MessagesMultilineSecondLineColor;
		this.SidebarGridTimeColor = this.MessagesMultilineTimeColor;

		// Popup Form
		this.PopupFormBackgroundStart = Color.White;
		this.PopupFormBackgroundEnd = Color.White;
		this.PopupFormBorder = Color.FromArgb(160, 160, 160);
		this.PopupFormForeground = Color.FromArgb(41, 41, 41);

		// The tree view palette uses blueLight1Color for first-level nodes and item images. Active
		// selection is White on blueLightColor and inactive selection darkColor on lightGrayColor,
		// each with a transparent border and with rounded selection corners turned off.
		var treeViewColors = this.treeViewColors;

		treeViewColors.Background = paleColor;
		treeViewColors.FirstLevelForeground = blueLight1Color;
		treeViewColors.Foreground = darkColor;
		treeViewColors.SelectedInactiveItemForeground = darkColor;
		treeViewColors.SelectedItemForeground = Color.White;
		treeViewColors.SelectedItemBackgroundStart =
		treeViewColors.SelectedItemBackgroundEnd = blueLightColor;
		treeViewColors.SelectedItemBorder = Color.Transparent;
		treeViewColors.SelectedInactiveItemBackgroundStart =
		treeViewColors.SelectedInactiveItemBackgroundEnd = lightGrayColor;
		treeViewColors.SelectedInactiveItemBorder = Color.Transparent;
		treeViewColors.NodeShowMoreForeground = blueColor;
		treeViewColors.UseRoundedCornersForSelection = false;
		treeViewColors.ItemImageColor = blueLight1Color;
		treeViewColors.SelectedItemImageColor = Color.White;
		treeViewColors.SelectedInactiveItemImageColor = blueLight1Color;

		// Unread counts get no badge fill in either state, and only the foreground separates the
		// normal count (blueColor) from the warning count (220, 20, 60). AccountWarning repeats
		// that warning value as its own literal.
		this.UnreadCountBackground = Color.Transparent;
		this.UnreadCountWarningBackground = Color.Transparent;
		this.UnreadCountForeground = blueColor;
		this.UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);

		this.AccountWarning = Color.FromArgb(220, 20, 60);
		this.AccountWarningHover = Color.Gray;

		// new design
		this.AttachmentCornerRadius =
		this.MessageDetailAttachmentCornerRadius = 100;
		this.CategoryCornerRadius = 4;

		// The radius of 100 above and each attachment setting here are assigned in one chain to
		// both the list and the MessageDetail variants, so the two always match.
		this.AttachmentBackground =
		this.MessageDetailAttachmentBackground = Color.FromArgb(230, 240, 243);
		this.AttachmentsInactiveArrows = lightBlueColor;
		this.AttachmentBorder =
		this.MessageDetailAttachmentBorder = Color.FromArgb(166, 212, 224);
		this.AttachmentSelectedBorder =
		this.MessageDetailAttachmentSelectedBorder = blueLightColor;
		this.AttachmentSelectedBackground =
		this.MessageDetailAttachmentSelectedBackground = blueLightColor;
		this.AttachmentSelectedText =
		this.MessageDetailAttachmentSelectedText = Color.White;
		this.TextBoxContactForeground = darkColor;
		// Contact text boxes repeat the attachment background and border literals, and their
		// selected state repeats blueLightColor as a literal.
		this.TextBoxContactBackground = Color.FromArgb(230, 240, 243);
		this.TextBoxContactBorder = Color.FromArgb(166, 212, 224);
		this.TextBoxSelectedContactForeground = Color.White;
		this.TextBoxSelectedContactBackground = Color.FromArgb(21, 168, 202);
		this.TextBoxSelectedContactBorder = Color.FromArgb(21, 168, 202);
		this.NotificationWindowHeaderIconColor = Color.FromArgb(108, 151, 204);
		this.NotificationWindowHeaderIconOverColor = Color.FromArgb(92, 128, 174);
		this.NotificationWindowHeaderForeground = darkColor;
		this.NotificationWindowForeground = darkColor;
		this.NotificationWindowBackgroundStart = Color.White;
		this.NotificationWindowBackgroundEnd = Color.White;
		this.NotificationWindowHeaderStart = Color.FromArgb(234, 244, 255);
		this.NotificationWindowHeaderEnd = Color.FromArgb(234, 244, 255);
		this.NotificationWindowHeaderBorder = Color.FromArgb(132, 172, 221);
		this.NotificationWindowBorder = Color.FromArgb(160, 160, 160);
		// Start and end are both White, so the 90 degree gradient angle has no visible effect
		// until the two colors differ.
		this.NotificationWindowBackgroundGradientAngle = 90;
		this.NotificationWindowUseRoundedCorners = true;

		// Calendar backgrounds are mostly White. Hours text, all-day text, the month view today
		// border and the today circle use blueLight1Color.
		this.calendarColors.MainNavigationBackground = Color.White;
		this.calendarColors.AllDayBackground = Color.White;
		this.calendarColors.AllDayFontColor = blueLight1Color;
		this.calendarColors.HeaderBackgroundStart =
		this.calendarColors.HeaderBackgroundEnd = Color.White;
		this.calendarColors.HoursBackground = Color.White;
		this.calendarColors.HoursFontColor = blueLight1Color;
		this.calendarColors.TodayHeaderBackgroundStart =
		this.calendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(170, 233, 247);
		this.calendarColors.MonthViewTodayBorder = blueLight1Color;
		this.calendarColors.HeaderFontColor = darkColor;
		this.calendarColors.TodayHeaderFontColor = darkColor;
		this.calendarColors.SubheaderBackground = Color.White;
		this.calendarColors.Background = Color.White;
		this.calendarColors.WorkingHoursBackground = Color.FromArgb(245, 248, 249);
		this.calendarColors.NonWorkingHoursBackground = Color.White;
		this.calendarColors.SelectedDayBackground = Color.FromArgb(234, 240, 243);
		this.calendarColors.GridLightLine = Color.FromArgb(221, 228, 232);
		// The three grid line weights collapse to one color with the same RGB as LightLine and
		// BorderLine but written as a literal, so editing those properties leaves the calendar
		// grid unchanged.
		this.calendarColors.GridVeryLightLine = this.calendarColors.GridDarkLine = this.calendarColors.GridStrongLine = Color.FromArgb(205, 215, 220);
		this.calendarColors.MonthViewDayHeaderFontColor = darkColor;
		this.calendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(44, 162, 189);
		this.calendarColors.MonthViewDayHeaderStart =
		this.calendarColors.MonthViewDayHeaderEnd = Color.White;
		this.calendarColors.HeaderBorder = Color.FromArgb(90, 117, 145);
		this.calendarColors.CurrentTimeLine = Color.FromArgb(255, 69, 0);
		this.calendarColors.EvenMonthBackground = Color.White;
		this.calendarColors.RenderEventInvitationsBorders = true;
		this.calendarColors.RenderEventBorders = true;
		this.calendarColors.HeaderTodayCircleFontColor = Color.White;
		this.calendarColors.HeaderTodayCircleColor = blueLight1Color;
		this.calendarColors.TodayLinkColor = blueColor;
		this.calendarColors.MoreEventsLinkColor = blueColor;
		this.calendarColors.UseTransparencyForUnselectedEvents = false;
		this.calendarColors.UseLinearGradientsForEvents = false;
		this.calendarColors.AllAttendeesFreebusyBackground = Color.LightGray;

		this.CalendarTasksHeaderBackground = FormBackground;
		this.CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);

		this.DateSelectorForeground = darkColor;
		this.DateSelectorInactiveForeground = Color.FromArgb(109, 109, 109);
		// The selection border and both background ends share one color, so the border does not
		// stand out from the fill.
		this.DateSelectorSelectionBorder =
		this.DateSelectorSelectionBackgroundStart =
		this.DateSelectorSelectionBackgroundEnd = Color.FromArgb(170, 233, 247);
		this.UseRoundedCornersForDateSelector = true;

		this.ContactsSelectorBackground = Color.White;
		this.ContactsSelectorForeground = blueLight1Color;
		this.ContactsSelectorItemBackground = Color.White;
		this.ContactsSelectorItemForeground = blueLight1Color;

		// businessCardsColors is the base card set; the CardsColors set and the wizard cards set
		// below are both seeded from it with ReadFrom, so its values must be complete before those
		// calls.
		this.businessCardsColors.CardsBorder = Color.FromArgb(235, 241, 244);
		this.businessCardsColors.CardsForeground = darkColor;
		this.businessCardsColors.CardsSelectedBorder = Color.FromArgb(133, 202, 219);
		this.businessCardsColors.CardsSelectedBackground = lightBlueColor;
		this.businessCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(230, 251, 255);
		this.businessCardsColors.Background = Color.White;
		this.businessCardsColors.CardsBackground = Color.White;
		this.businessCardsColors.CardsHorizontalLine = Color.Transparent;

		// CardsColors gets a set seeded from the business card colors that differs only in having
		// a transparent card border.
		var cardsColors = new ItemCardsColors.CustomItemCardsColors();
		cardsColors.ReadFrom(this.businessCardsColors);
		cardsColors.CardsBorder = Color.Transparent;
		this.CardsColors = cardsColors;

		this.AccountWizardBoxBorderExpanded = LightLine;
		this.AccountWizardBoxHeaderExpanded = Color.Transparent;
		this.AccountWizardBoxBorderCollapsed = LightLine;
		this.AccountWizardBoxHeaderCollapsed = Color.Transparent;
		this.AccountWizardBoxSpacing = 8;
		this.AccountWizardBoxBackground = Color.Transparent;

		// The wizard cards are seeded after the account wizard box settings because their
		// Background reads AccountWizardBoxHeaderExpanded, which is Color.Transparent by then.
		// Their selected and inactive selected backgrounds share one pale blue.
		this.wizardCardsColors.ReadFrom(this.businessCardsColors);
		this.wizardCardsColors.CardsBorder = Color.Transparent;
		this.wizardCardsColors.CardsSelectedBackground =
		this.wizardCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(230, 251, 255);
		this.wizardCardsColors.Background = this.AccountWizardBoxHeaderExpanded;
		this.wizardCardsColors.CardsBackground = Color.Transparent;

		this.WidgetHeaderStart =
		this.WidgetHeaderEnd = Color.FromArgb(248, 248, 248);
		this.WidgetHeaderFontColorDark = darkColor;
		this.WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);
		this.WidgetBackgroundStart = Color.White;
		this.WidgetBackgroundEnd = Color.White;
		this.WidgetBorder = Color.FromArgb(204, 207, 207);

		// The infinite progress bar is light gray on a blueLightColor background, and
		// ProgressBarProgress uses (255, 148, 0).
		this.ProgressBarInfiniteProgress = Color.FromArgb(211, 211, 211);
		this.ProgressBarInfiniteProgressBackground = blueLightColor;
		this.ProgressBarProgress = Color.FromArgb(255, 148, 0);

		this.ScrollbarThumb = Color.FromArgb(211, 211, 211);
		this.ScrollbarThumbHover = Color.FromArgb(128, 128, 128);

		this.TabPageForeColor = darkColor;
		this.TabPageBackColor = paleColor;

		// Tabs sit on paleColor. The tab text and its underline use blueLight1Color, and hover
		// switches to darkColor on greyColor.
		var tabColors = this.tabColors;
		tabColors.TabInactiveForeColor = darkColor;
		tabColors.TabInactiveBackColor = paleColor;
		tabColors.TabBackColor = paleColor;
		tabColors.TabForeColor = blueLight1Color;
		tabColors.TabHoverBackColor = greyColor;
		tabColors.TabHoverForeColor = darkColor;
		tabColors.TabUnderlineColor = blueLight1Color;
		tabColors.TabSpace = 6;

		this.Label = blueLight1Color;

		// Form buttons

		var buttonColors = this.buttonColors;
		// buttonColors is the base form button set: borderless in every state, darkColor text
		// except when disabled, and no image or drop-down arrow inversion. The highlighted,
		// underlined, non tool strip and caption sets are all seeded from it with ReadFrom, so it
		// must be fully set before them.
		buttonColors.ButtonBackColor = Color.Transparent;
		buttonColors.ButtonTextColor = darkColor;
		buttonColors.ButtonHoverBackColor = Color.FromArgb(195, 204, 208);
		buttonColors.ButtonHoverTextColor = darkColor;
		buttonColors.ButtonBorderColor = Color.Transparent;
		buttonColors.ButtonBorderHoverColor = Color.Transparent;
		buttonColors.ButtonBorderCheckedColor = Color.Transparent;
		buttonColors.ButtonBorderPressedColor = Color.Transparent;
		buttonColors.ButtonBorderDisabledColor = Color.Transparent;
		buttonColors.ButtonDropDownSplitLineHoverColor =
		buttonColors.ButtonDropDownSplitLineCheckedColor =
		buttonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(220, 220, 220);
		buttonColors.ButtonCheckedBackColor = Color.FromArgb(173, 196, 206);
		buttonColors.ButtonCheckedTextColor = darkColor;
		buttonColors.ButtonPressedBackColor = Color.FromArgb(173, 196, 206);
		buttonColors.ButtonPressedTextColor = darkColor;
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

		var highlightedButtonColors = this.highlightedButtonColors;
		// Seeding happens after every buttonColors assignment, and only the states overridden here
		// change. Checked keeps (173, 196, 206) with darkColor text and no inversion. Normal,
		// hover and pressed become White text on shades of blue, with images and arrows inverted.
		highlightedButtonColors.ReadFrom(buttonColors);
		highlightedButtonColors.ButtonBackColor = blueLightColor;
		highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(18, 151, 182);
		highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(15, 125, 151);
		highlightedButtonColors.ButtonTextColor = Color.White;
		highlightedButtonColors.ButtonHoverTextColor = Color.White;
		highlightedButtonColors.ButtonPressedTextColor = Color.White;
		highlightedButtonColors.ButtonDropDownSplitLineHoverColor =
		highlightedButtonColors.ButtonDropDownSplitLineCheckedColor =
		highlightedButtonColors.ButtonDropDownSplitLinePressedColor =
		highlightedButtonColors.ButtonDropDownSplitLineColor = paleColor;
		highlightedButtonColors.ButtonDisabledBackColor = greyColor;
		highlightedButtonColors.ButtonInvertImage = true;
		highlightedButtonColors.ButtonInvertDropDownArrow = true;
		highlightedButtonColors.ButtonPressedInvertImage = true;
		highlightedButtonColors.ButtonHoverInvertImage = true;
		highlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
		highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;

		var underlinedButtonColors = this.underlinedButtonColors;
		// Every background and split line is transparent, so state shows only through text and
		// underline. At rest there is no underline. Hover, press and check give blueLightColor
		// text and underline, with the image inverted in those three states.
		underlinedButtonColors.ReadFrom(buttonColors);
		underlinedButtonColors.ButtonBackColor =
		underlinedButtonColors.ButtonCheckedBackColor =
		underlinedButtonColors.ButtonDisabledBackColor =
		underlinedButtonColors.ButtonHoverBackColor =
		underlinedButtonColors.ButtonPressedBackColor = Color.Transparent;
		underlinedButtonColors.ButtonDropDownSplitLineHoverColor =
		underlinedButtonColors.ButtonDropDownSplitLineCheckedColor =
		underlinedButtonColors.ButtonDropDownSplitLinePressedColor =
		underlinedButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;
		underlinedButtonColors.ButtonCheckedTextColor =
		underlinedButtonColors.ButtonPressedTextColor =
		underlinedButtonColors.ButtonHoverTextColor = blueLightColor;
		underlinedButtonColors.ButtonUnderline = Color.Transparent;
		underlinedButtonColors.ButtonCheckedUnderline =
		underlinedButtonColors.ButtonPressedUnderline =
		underlinedButtonColors.ButtonHoverUnderline = blueLightColor;
		underlinedButtonColors.ButtonHoverInvertImage =
		underlinedButtonColors.ButtonPressedInvertImage =
		underlinedButtonColors.ButtonCheckedInvertImage = true;
		this.toolStripColors.SeparatorColor = Color.FromArgb(231, 232, 233);

		var nonToolStripButtonColors = this.nonToolStripButtonColors;
		// Buttons outside tool strips get a filled background going from (197, 206, 211) at rest
		// to (178, 187, 191) on hover and (152, 159, 163) when pressed. Only the resting image and
		// arrow are inverted; hover and pressed keep false from buttonColors.
		nonToolStripButtonColors.ReadFrom(buttonColors);
		nonToolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(178, 187, 191);
		nonToolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(152, 159, 163);

		nonToolStripButtonColors.ButtonHoverTextColor = nonToolStripButtonColors.ButtonTextColor = darkColor;
		nonToolStripButtonColors.ButtonBackColor = Color.FromArgb(197, 206, 211);
		nonToolStripButtonColors.ButtonDisabledBackColor = greyColor;
		nonToolStripButtonColors.ButtonInvertImage = true;
		nonToolStripButtonColors.ButtonInvertDropDownArrow = true;

		var nonToolStripHighlightedButtonColors = this.nonToolStripHighlightedButtonColors;
		// This set is seeded from highlightedButtonColors after all of its overrides, so it
		// carries the same blue and White scheme.
		nonToolStripHighlightedButtonColors.ReadFrom(highlightedButtonColors);
		nonToolStripHighlightedButtonColors.ButtonDisabledBackColor = greyColor;

		var sidebarButtonColors = this.sidebarButtonColors;
		// Unlike the other button sets, the sidebar set is not seeded with ReadFrom, and any
		// property not listed keeps what the set already held. Hover and checked show White on
		// blueLightColor and pressed shows darkColor on greyColor. Images and arrows invert except
		// the hover arrow, and hover, press and check add a blueColor underline.
		sidebarButtonColors.ButtonBackColor = Color.Transparent;
		sidebarButtonColors.ButtonTextColor = darkColor;
		sidebarButtonColors.ButtonHoverBackColor = blueLightColor;
		sidebarButtonColors.ButtonHoverTextColor = Color.White;
		sidebarButtonColors.ButtonBorderColor = Color.Transparent;
		sidebarButtonColors.ButtonBorderHoverColor = Color.Transparent;
		sidebarButtonColors.ButtonBorderCheckedColor = Color.Transparent;
		sidebarButtonColors.ButtonBorderPressedColor = Color.Transparent;
		sidebarButtonColors.ButtonBorderDisabledColor = Color.Transparent;
		sidebarButtonColors.ButtonCheckedBackColor = blueLightColor;
		sidebarButtonColors.ButtonCheckedTextColor = Color.White;
		sidebarButtonColors.ButtonPressedBackColor = greyColor;
		sidebarButtonColors.ButtonPressedTextColor = darkColor;
		sidebarButtonColors.ButtonDisabledBackColor = Color.Transparent;
		sidebarButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
		sidebarButtonColors.ButtonInvertImage = true;
		sidebarButtonColors.ButtonCheckedInvertImage = true;
		sidebarButtonColors.ButtonPressedInvertImage = true;
		sidebarButtonColors.ButtonHoverInvertImage = true;
		sidebarButtonColors.ButtonInvertDropDownArrow = true;
		sidebarButtonColors.ButtonCheckedInvertDropDownArrow = true;
		sidebarButtonColors.ButtonPressedInvertDropDownArrow = true;
		sidebarButtonColors.ButtonHoverInvertDropDownArrow = false;
		sidebarButtonColors.ButtonUnderline = Color.Transparent;
		sidebarButtonColors.ButtonCheckedUnderline =
		sidebarButtonColors.ButtonPressedUnderline =
		sidebarButtonColors.ButtonHoverUnderline = blueColor;

		// This fills the caption button set created at the start, now that buttonColors is
		// complete. All four text states switch to blueLight1Color, and the rest follows
		// buttonColors.
		customButtonColors.ReadFrom(buttonColors);
		customButtonColors.ButtonCheckedTextColor =
		customButtonColors.ButtonTextColor =
		customButtonColors.ButtonHoverTextColor =
		customButtonColors.ButtonPressedTextColor = blueLight1Color;

		// Menus are White, with blueLightColor behind pressed and selected items. Images and
		// expand arrows invert only in those two states, where the text turns White.
		this.MenuColors.MenuBackColor = Color.White;
		this.MenuColors.MenuBorder = Color.FromArgb(221, 221, 221);
		this.MenuColors.MenuItemBorder = Color.Transparent;
		this.MenuColors.MenuItemPressedBackColor = blueLightColor;
		this.MenuColors.MenuItemSelectedBackColor = blueLightColor;
		this.MenuColors.MenuItemTextColor = darkColor;
		this.MenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);
		this.MenuColors.MenuItemPressedTextColor = Color.White;
		this.MenuColors.MenuItemSelectedTextColor = Color.White;
		this.MenuColors.MenuItemInvertImage = false;
		this.MenuColors.MenuItemPressedInvertImage = true;
		this.MenuColors.MenuItemSelectedInvertImage = true;
		this.MenuColors.MenuItemInvertExpandArrow = false;
		this.MenuColors.MenuItemPressedInvertExpandArrow = true;
		this.MenuColors.MenuItemSelectedInvertExpandArrow = true;
		this.MenuColors.SeparatorColor = greyColor;

		// InheritColors is called once the main, button and menu colors are set; the option
		// selector, badge, renderer and AI chat settings below are made only after it returns.
		this.InheritColors();

		var optionSelectorButtonColors = this.optionSelectorButtonColors;
		// Only the hover, checked and pressed borders and backgrounds are set, all to the pale
		// blue pair also used for selected business cards.
		optionSelectorButtonColors.ButtonBorderHoverColor =
		optionSelectorButtonColors.ButtonBorderCheckedColor =
		optionSelectorButtonColors.ButtonBorderPressedColor = Color.FromArgb(133, 202, 219);
		optionSelectorButtonColors.ButtonHoverBackColor =
		optionSelectorButtonColors.ButtonCheckedBackColor =
		optionSelectorButtonColors.ButtonPressedBackColor = Color.FromArgb(230, 251, 255);

		this.CategoryTabUnreadCountBadgeForeground = blueColor;

		// The tool strip renderer is created from menuColors after the MenuColors assignments and
		// InheritColors.
		this.renderer = new ContextMenuStripColors.ThemeToolStripRenderer(this.menuColors);

		this.AIChatSuggestionBackground = Color.White;
		// The AI chat hover color is read from ToolStripColors.ButtonColors after InheritColors
		// rather than taken from the palette, so it depends on what that set holds once the call
		// has run.
		this.AIChatSuggestionHoverBackground = this.ToolStripColors.ButtonColors.ButtonHoverBackColor;

		// CheckAllColorsAssigned runs last, against DefaultColorTheme.Instance, so a color set
		// after this call would not be part of what it examines.
		base.CheckAllColorsAssigned(DefaultColorTheme.Instance);
	}

}
