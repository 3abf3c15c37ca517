/*
 * Builds a light color theme with a red-orange accent by assigning, in its constructor, values to
 * the properties and nested color groups inherited from StandardSerializableColorTheme. A small
 * palette of local colors is declared first and reused, so related surfaces share the same shades.
 * Several entries copy entries set earlier, so the order of statements matters. Two groups are
 * seeded with ReadFrom from groups configured earlier and then partly overridden. After the
 * explicit values, InheritColors runs, a few final values and the tool strip renderer are set, and
 * CheckAllColorsAssigned is called last with the default theme's instance.
 */
using System.Drawing;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.ToolStripColors;

namespace RenriVel.Common.UI.Themes
{
	/// <summary>
	/// Holds no state of its own beyond the base class; all of its work is the sequence of
	/// assignments in the constructor.
	/// </summary>
	public class RedEffectColorTheme : StandardSerializableColorTheme
	{
		/// <summary>
		/// Each construction fills a fresh theme object. Where one property copies another, the
		/// source is always assigned earlier in this constructor.
		/// </summary>
		public RedEffectColorTheme()
		{
			// red1 (248, 71, 0) is the single accent, reused for links, unread markers,
			// underlines, the calendar's current-time line, highlighted buttons and selected menu
			// items. The greys run from near-white gray1 (250), used for most surfaces, to dark
			// gray2 (69), used for most text. Changing one of these locals changes every property
			// assigned from it below.
			Color red1 = Color.FromArgb(248, 71, 0);
			Color gray1 = Color.FromArgb(250, 250, 250);
			Color gray2 = Color.FromArgb(69, 69, 69);
			Color gray3 = Color.FromArgb(225, 225, 225);
			Color gray4 = Color.FromArgb(175, 175, 175);
			Color gray5 = Color.FromArgb(115, 115, 115);
			Color gray6 = Color.FromArgb(220, 220, 220);

			// Set first because ChatMessageMenuBackground and CalendarTasksHeaderBackground copy
			// it further down.
			this.FormBackground = gray1;
			this.FormForeground = gray2;
			this.FormCaptionButtonColors = buttonColors;
			// The pressed caption button uses a light blue (134, 192, 255), the only caption state
			// that is neither grey nor the accent.
			this.FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);
			this.FormCaptionButtonBackgroundOver = gray3;
			this.FormCaptionButtonBackgroundChecked = gray3;
			this.FormCaptionButtonBackgroundChecked = gray3;
			this.SendMailFormBackground = gray1;
			this.ReadMailFormBackground = gray1;
			this.MainFormBackgroundStart = gray1;
			this.MainFormBackgroundEnd = gray1;
			this.MainFormHeader = gray1;
			// BorderLine, DarkLine and LightLine are read by later entries. Color is a value type,
			// so those entries receive the value current at the copy; reassigning a line color
			// later would not update them.
			this.BorderLine = Color.FromArgb(180, 180, 180);
			this.DarkLine = Color.FromArgb(205, 205, 205);
			this.LightLine = Color.FromArgb(225, 225, 225);
			this.MainFormInformationBarBackground = gray1;
			this.AntiphishingBarBackground = gray1;
			this.ShowMainFormVerticalSplitterLines = true;
			this.ShowMainFormHorizontalTopLine = true;
			this.MessagesMultilineFirstLineColor = gray2;
			this.MessagesMultilineSecondLineColor = gray2;
			this.MessagesMultilineThirdLineColor = Color.FromArgb(93, 93, 93);
			this.MessagesMultilineTimeColor = gray2;
			// The chained assignment gives both gradient ends the same tint (240, 233, 230), so
			// unread rows get a uniform fill.
			this.MessagesUnreadBackgroundStart = this.MessagesUnreadBackgroundEnd = Color.FromArgb(240, 233, 230);
			this.UseMessagesUnreadColorsByDefault = true;
			this.MailHeaderBackground = Color.FromArgb(240, 240, 240);
			this.MailHeaderLink = red1;
			this.MailSubject = gray2;
			this.MailHeaderForeground = Color.FromArgb(109, 109, 109);
			this.ChatDateSeparatorLine = this.LightLine;
			// MailHeaderConversationCountBackground and its foreground are not assigned in this
			// constructor, so these two lines take whatever values those properties hold at this
			// point.
			this.ChatDateSeparatorBackground = this.MailHeaderConversationCountBackground;
			this.ChatDateSeparatorForeground = this.MailHeaderConversationCountForeground;
			this.ChatSelectedMessageBackColor = gray6;
			this.ChatMessageMenuBackground = this.FormBackground;
			this.FocusedInputControlBorder = gray5;
			// An unfocused input shows DarkLine (205, 205, 205); a focused one shows gray5 (115,
			// 115, 115), a clearly darker border.
			this.UnfocusedInputControlBorder = this.DarkLine;
			this.SpinningWheelForeground = gray5;
			this.MessagesUnreadMarkerColor = red1;
			this.MainFormGridSnoozeFontColor = red1;
			this.TextBoxContactForeground = Color.Black;
			this.TextBoxContactBackground = gray3;
			this.TextBoxContactBorder = gray5;
			// Links use the accent, matching MailHeaderLink and the unread marker.
			this.Link = red1;
			this.TextBoxContactForeground = gray2;
			this.TextBoxContactBackground = gray1;
			this.TextBoxContactBorder = gray5;
			this.MessagePanelBackground = gray1;
			this.MailBackground = gray1;

			// Each header state has three identical stops and darkens with interaction: gray1
			// (250) at rest, gray3 (225) on hover, gray4 (175) when pressed.
			this.dataGridHeaderColors.GridHeaderStart = gray1;
			this.dataGridHeaderColors.GridHeaderMiddle = gray1;
			this.dataGridHeaderColors.GridHeaderEnd = gray1;
			this.dataGridHeaderColors.GridHeaderHoveredStart = gray3;
			this.dataGridHeaderColors.GridHeaderHoveredMiddle = gray3;
			this.dataGridHeaderColors.GridHeaderHoveredEnd = gray3;
			this.dataGridHeaderColors.GridHeaderPressedStart = gray4;
			this.dataGridHeaderColors.GridHeaderPressedMiddle = gray4;
			this.dataGridHeaderColors.GridHeaderPressedEnd = gray4;
			this.dataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(100, 100, 100);
			// Hovered sort and select header text use dark grey, while the active sort and select
			// text use the accent.
			this.dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor =
			this.dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = gray2;
			this.dataGridHeaderColors.GridMultilineHeaderSelectFontColor =
			this.dataGridHeaderColors.GridMultilineHeaderSortFontColor = red1;

			// Assigned before the borders and group backgrounds that copy it.
			this.dataGridColors.Background = gray1;
			this.dataGridColors.FontColor = gray2;
			this.dataGridColors.OddItemBackground = Color.FromArgb(245, 245, 245);
			// Selected and focused rows use gray5 with white text. Inactive selection uses the
			// lighter gray6 (220).
			this.dataGridColors.SelectedItemBackgroundStart =
			this.dataGridColors.SelectedItemBackgroundEnd = gray5;
			this.dataGridColors.SelectedItemBackgroundInactiveStart =
			this.dataGridColors.SelectedItemBackgroundInactiveEnd = gray6;
			this.dataGridColors.FocusedItemBackgroundStart =
			this.dataGridColors.FocusedItemBackgroundEnd = gray5;
			this.dataGridColors.SelectedItemFontColor = Color.White;
			this.dataGridColors.GridColor = gray1;
			// Both borders copy the grid Background (gray1), so they match the grid fill instead
			// of drawing a visible edge.
			this.dataGridColors.SelectedItemBorder = this.dataGridColors.Background;
			this.dataGridColors.DisabledItemBorder = this.dataGridColors.Background;
			this.dataGridColors.AddItemLineColor = red1;
			this.dataGridColors.AddItemLineForeColor = Color.FromArgb(100, 100, 100);
			this.dataGridColors.UseRoundedCornersForDatagridSelection = false;
			// Sub-items get a flat mid grey (197, 197, 197) and follow the same selected, focused
			// and inactive shades as top-level rows.
			this.dataGridColors.SubItemsBackgroundStart =
			this.dataGridColors.SubItemsBackgroundEnd = Color.FromArgb(197, 197, 197);
			this.dataGridColors.SubItemsSelectedBackgroundStart =
			this.dataGridColors.SubItemsSelectedBackgroundEnd = gray5;
			this.dataGridColors.SubItemsFocusedBackgroundStart =
			this.dataGridColors.SubItemsFocusedBackgroundEnd = gray5;
			this.dataGridColors.SubItemsBackgroundInactiveStart =
			this.dataGridColors.SubItemsBackgroundInactiveEnd = gray6;
			// The conversation count badge is white on gray5, matching the selected-row colours.
			this.MainFormGridConversationCountBackground = gray5;
			this.MainFormGridConversationCountForeground = Color.White;
			// One chained assignment gives header and row images the same tint (150, 150, 150).
			this.MainFormGridHeaderImageTintColor = this.MainFormGridImageTintColor =
				Color.FromArgb(150, 150, 150);
			// Groups copy the grid Background already set above, so group rows match ordinary rows
			// until selected or focused.
			this.dataGridColors.GroupsBackgroundStart =
			this.dataGridColors.GroupsBackgroundEnd = this.dataGridColors.Background;
			this.dataGridColors.GroupsForeground = gray2;
			this.dataGridColors.GroupsBorder = Color.FromArgb(231, 232, 233);
			this.dataGridColors.GroupsItemsCount = Color.FromArgb(160, 160, 160);
			this.dataGridColors.GroupsSelectedBackgroundStart = gray5;
			this.dataGridColors.GroupsSelectedBackgroundEnd = gray5;
			this.dataGridColors.GroupsSelectedForeground = Color.White;
			this.dataGridColors.GroupsFocusedBackgroundStart = gray5;
			this.dataGridColors.GroupsFocusedBackgroundEnd = gray5;
			this.dataGridColors.SelectedItemHighlightColor = Color.FromArgb(162, 162, 10);
			// Copies MessagesMultilineThirdLineColor (93, 93, 93), which must stay assigned
			// earlier for this copy to pick it up.
			this.dataGridColors.FolderNameRSVPBorderColor = this.MessagesMultilineThirdLineColor;

			this.SidebarMinimizedBackgroundStart = gray1;
			this.SidebarMinimizedBackgroundEnd = gray1;
			// The maximized sidebar uses Color.Transparent (alpha 0) at both ends. The minimized
			// sidebar uses opaque gray1.
			this.SidebarMaximizedBackgroundStart = Color.Transparent;
			this.SidebarMaximizedBackgroundEnd = Color.Transparent;
			this.SidebarContactDetailsCaptionForeground = gray2;
			this.SidebarBoxHeaderFontColor = gray2;
			this.SidebarBoxExpandedHeaderStart = gray1;
			this.SidebarBoxExpandedHeaderEnd = gray1;
			// The settings icon is DarkLine at rest and turns to the accent when the pointer is
			// over it.
			this.SidebarBoxSettingsIconOverColor = red1;
			this.SidebarBoxSettingsIconColor = this.DarkLine;
			this.SidebarBoxHeaderFontSizeFactor = 0;
			// The sidebar grid copies the message list's first-line, second-line and time colours
			// as they stand here, all gray2.
			this.SidebarGridFirstLineColor = this.MessagesMultilineFirstLineColor;
			this.SidebarGridSecondLineColor = this.MessagesMultilineSecondLineColor;
			this.SidebarGridTimeColor = this.MessagesMultilineTimeColor;

			this.PopupFormBackgroundStart = gray1;
			this.PopupFormBackgroundEnd = gray1;
			this.PopupFormBorder = Color.FromArgb(238, 238, 238);
			this.PopupFormForeground = gray2;

            // Active selection uses (201, 201, 201) and inactive selection uses gray6 (220). Both
            // borders are transparent, and text is black in every state.
            this.treeViewColors.FirstLevelForeground = gray5;
            this.treeViewColors.Foreground = Color.Black;
            this.treeViewColors.SelectedInactiveItemForeground = Color.Black;
            this.treeViewColors.SelectedItemForeground = Color.Black;
            this.treeViewColors.SelectedItemBackgroundStart = Color.FromArgb(201, 201, 201);
            this.treeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(201, 201, 201);
            this.treeViewColors.SelectedItemBorder = Color.Transparent;
            this.treeViewColors.SelectedInactiveItemBackgroundStart = gray6;
            this.treeViewColors.SelectedInactiveItemBackgroundEnd = gray6;
            this.treeViewColors.SelectedInactiveItemBorder = Color.Transparent;
            this.treeViewColors.NodeShowMoreForeground = red1;
            this.treeViewColors.UseRoundedCornersForSelection = false;

			// Unread counts have no background and show accent text. The warning count and
			// AccountWarning share (220, 20, 60).
			this.UnreadCountBackground = Color.Transparent;
			this.UnreadCountWarningBackground = Color.Transparent;
			this.UnreadCountForeground = red1;
			this.UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);
			this.AccountWarning = Color.FromArgb(220, 20, 60);
			this.AccountWarningHover = Color.Gray;

			// Also feeds wizardCardsColors.Background further down, so the wizard cards inherit
			// this transparent value.
			this.AccountWizardBoxHeaderExpanded = Color.Transparent;
			this.AccountWizardBoxHeaderCollapsed = Color.Transparent;
			this.AccountWizardBoxBorderCollapsed = this.LightLine;
			this.AccountWizardBoxBorderExpanded = this.LightLine;
			this.AccountWizardBoxSpacing = 8;
			this.AccountWizardBoxBackground = Color.Transparent;

			// Each chained pair gives list attachments and message-detail attachments the same
			// radius, background, border and selected colours.
			this.AttachmentCornerRadius =
            this.MessageDetailAttachmentCornerRadius = 100;
            this.CategoryCornerRadius = 4;
			this.AttachmentBackground =
            this.MessageDetailAttachmentBackground = gray1;
            this.AttachmentsInactiveArrows = gray5;
			this.AttachmentBorder =
            this.MessageDetailAttachmentBorder = gray4;
			this.AttachmentSelectedBorder =
            this.MessageDetailAttachmentSelectedBorder = gray5;
			this.AttachmentSelectedBackground =
            this.MessageDetailAttachmentSelectedBackground = gray3;
			this.AttachmentSelectedText =
            this.MessageDetailAttachmentSelectedText = gray2;

			// The header icon keeps the accent whether or not the pointer is over it. Header and
			// body are flat gray1 with transparent borders.
			this.NotificationWindowHeaderIconColor = red1;
			this.NotificationWindowHeaderIconOverColor = red1;
			this.NotificationWindowHeaderForeground = Color.Black;
			this.NotificationWindowForeground = Color.Black;
			this.NotificationWindowBackgroundStart = gray1;
			this.NotificationWindowBackgroundEnd = gray1;
			this.NotificationWindowHeaderStart = gray1;
			this.NotificationWindowHeaderEnd = gray1;
			this.NotificationWindowHeaderBorder = Color.Transparent;
			this.NotificationWindowBorder = Color.Transparent;
			this.NotificationWindowBackgroundGradientAngle = 90;
			this.NotificationWindowUseRoundedCorners = true;

			// The calendar uses gray1 for most areas and gray3 for the header.
			this.calendarColors.MainNavigationBackground = gray1;
			this.calendarColors.HeaderBackgroundStart = gray3;
			this.calendarColors.HeaderBackgroundEnd = gray3;
            this.calendarColors.HoursBackground = gray1;
			this.calendarColors.AllDayBackground = gray1;
			// Today's header is gray4 (175) with white text.
			this.calendarColors.TodayHeaderBackgroundStart = gray4;
			this.calendarColors.TodayHeaderBackgroundEnd = gray4;
			// Copies the TodayHeaderBackgroundEnd just set, so the month view's today border is
			// also gray4.
			this.calendarColors.MonthViewTodayBorder = this.calendarColors.TodayHeaderBackgroundEnd;
			this.calendarColors.HeaderFontColor = gray2;
			this.calendarColors.TodayHeaderFontColor = Color.White;
			this.calendarColors.SubheaderBackground = gray1;
			this.calendarColors.Background = gray1;
			// Working hours copy the calendar Background (gray1). Non-working hours get the
			// slightly darker (238, 238, 238).
			this.calendarColors.WorkingHoursBackground = this.calendarColors.Background;
			this.calendarColors.NonWorkingHoursBackground = Color.FromArgb(238, 238, 238);
			this.calendarColors.AllDayFontColor = gray2;
			this.calendarColors.HoursFontColor = gray2;
			this.calendarColors.SelectedDayBackground = gray4;
			// Grid lines step from (220) through (230) to (240).
			this.calendarColors.GridStrongLine = Color.FromArgb(220, 220, 220);
			this.calendarColors.GridLightLine = Color.FromArgb(230, 230, 230);
			this.calendarColors.GridVeryLightLine = Color.FromArgb(240, 240, 240);
			this.calendarColors.GridDarkLine = Color.FromArgb(220, 220, 220);
			this.calendarColors.MonthViewDayHeaderFontColor = gray2;
			this.calendarColors.MonthViewDayHeaderStart = gray1;
			this.calendarColors.MonthViewDayHeaderEnd = gray1;
			this.calendarColors.HeaderBorder = Color.FromArgb(220, 220, 220);
			// The current-time line, the today circle and the today and more-events links all use
			// the accent.
			this.calendarColors.CurrentTimeLine = red1;
			this.calendarColors.EvenMonthBackground = gray1;
			this.calendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(120, 120, 120);
			this.calendarColors.RenderEventInvitationsBorders = true;
			this.calendarColors.RenderEventBorders = true;
			this.calendarColors.HeaderTodayCircleFontColor = Color.White;
			this.calendarColors.HeaderTodayCircleColor = red1;
			this.calendarColors.TodayLinkColor = red1;
			this.calendarColors.MoreEventsLinkColor = red1;
			this.calendarColors.UseTransparencyForUnselectedEvents = false;
            this.calendarColors.UseLinearGradientsForEvents = false;
			this.calendarColors.AllAttendeesFreebusyBackground = Color.LightGray;

			this.CalendarTasksHeaderBackground = this.FormBackground;
			// The dragged-task pointer is pure red (255, 0, 0), not the accent.
			this.CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);

			this.DateSelectorForeground = gray2;
			this.DateSelectorInactiveForeground = Color.FromArgb(105, 105, 107);
			this.DateSelectorSelectionBorder = Color.White;
			this.DateSelectorSelectionBackgroundStart = gray3;
			this.DateSelectorSelectionBackgroundEnd = gray3;
			this.UseRoundedCornersForDateSelector = false;

			// Must be set before wizardCardsColors reads from this group further down.
			businessCardsColors.CardsBorder = gray5;
			businessCardsColors.CardsForeground = gray2;
			businessCardsColors.CardsSelectedBorder = gray5;
			businessCardsColors.CardsSelectedBackground = gray4;
			businessCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(238, 238, 238);
			businessCardsColors.Background = gray1;
			businessCardsColors.CardsBackground = gray1;
			businessCardsColors.CardsHorizontalLine = Color.Transparent;

			// The contacts selector item is white on the accent, the only solid accent background
			// outside buttons and menus.
			this.ContactsSelectorItemBackground = red1;
			this.ContactsSelectorItemForeground = Color.White;

			this.WidgetHeaderStart = Color.FromArgb(248, 248, 248);
			this.WidgetHeaderEnd = Color.FromArgb(248, 248, 248);
			this.WidgetHeaderFontColorDark = Color.Black;
			this.WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);
			this.WidgetBackgroundStart = Color.White;
			this.WidgetBackgroundEnd = Color.White;
			this.WidgetBorder = Color.FromArgb(204, 207, 207);

			// Both infinite and normal progress use the accent over a (238, 238, 238) track.
			this.ProgressBarInfiniteProgress = red1;
			this.ProgressBarInfiniteProgressBackground = Color.FromArgb(238, 238, 238);
			this.ProgressBarProgress = red1;

			this.ScrollbarThumb = Color.FromArgb(211, 211, 211);
			this.ScrollbarThumbHover = Color.FromArgb(128, 128, 128);

			this.TabPageForeColor = Color.Black;
			this.TabPageBackColor = gray1;
			// Tabs keep transparent backgrounds and black text in every state. Only
			// TabUnderlineColor, the accent, marks a tab.
			this.tabColors.TabForeColor = Color.Black;
            this.tabColors.TabBackColor = Color.Transparent;
            this.tabColors.TabInactiveForeColor = Color.Black;
            this.tabColors.TabInactiveBackColor = Color.Transparent;
            this.tabColors.TabHoverBackColor = Color.Transparent;
            this.tabColors.TabHoverForeColor = Color.Black;
            this.tabColors.TabUnderlineColor = red1;
            this.tabColors.TabSpace = 6;

			// ReadFrom copies the business card values configured above, and the three lines after
			// it override only the border, background and card background. This line must
			// therefore stay after the business card block.
			this.wizardCardsColors.ReadFrom(this.businessCardsColors);
			this.wizardCardsColors.CardsBorder = Color.Transparent;
			this.wizardCardsColors.Background = this.AccountWizardBoxHeaderExpanded;
			this.wizardCardsColors.CardsBackground = Color.Transparent;

			// The toolbar set is transparent at rest, (99, 98, 94) on hover and checked, and
			// darker (74, 73, 70) when pressed, with white text in those three states. Images and
			// drop-down arrows are inverted only in those dark states.
			this.buttonColors.ButtonBackColor = Color.Transparent;
			this.buttonColors.ButtonTextColor = Color.Black;
			this.buttonColors.ButtonHoverBackColor = Color.FromArgb(99, 98, 94);
			this.buttonColors.ButtonHoverTextColor = Color.White;
			this.buttonColors.ButtonBorderColor = Color.Transparent;
			this.buttonColors.ButtonBorderHoverColor = Color.Transparent;
			this.buttonColors.ButtonBorderCheckedColor = Color.Transparent;
			this.buttonColors.ButtonBorderPressedColor = Color.Transparent;
			this.buttonColors.ButtonBorderDisabledColor = Color.Transparent;
			this.buttonColors.ButtonCheckedBackColor = Color.FromArgb(99, 98, 94);
			this.buttonColors.ButtonCheckedTextColor = Color.White;
			this.buttonColors.ButtonPressedBackColor = Color.FromArgb(74, 73, 70);
			this.buttonColors.ButtonPressedTextColor = Color.White;
			this.buttonColors.ButtonDisabledBackColor = Color.Transparent;
			this.buttonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
			this.buttonColors.ButtonInvertImage = false;
			this.buttonColors.ButtonCheckedInvertImage = true;
			this.buttonColors.ButtonPressedInvertImage = true;
			this.buttonColors.ButtonHoverInvertImage = true;
			this.buttonColors.ButtonInvertDropDownArrow = false;
			this.buttonColors.ButtonCheckedInvertDropDownArrow = true;
			this.buttonColors.ButtonPressedInvertDropDownArrow = true;
			this.buttonColors.ButtonHoverInvertDropDownArrow = true;

			// The highlighted set sits on the accent at rest and darkens step by step: (230, 68,
			// 5) on hover and checked, (210, 62, 4) when pressed. Images and arrows are inverted
			// in every state.
			this.highlightedButtonColors.ButtonBackColor = red1;
			this.highlightedButtonColors.ButtonTextColor = Color.White;
			this.highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(230, 68, 5);
			this.highlightedButtonColors.ButtonHoverTextColor = Color.White;
			this.highlightedButtonColors.ButtonBorderColor = Color.Transparent;
			this.highlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
			this.highlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
			this.highlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
			this.highlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
			this.highlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(230, 68, 5);
			this.highlightedButtonColors.ButtonCheckedTextColor = Color.White;
			this.highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(210, 62, 4);
			this.highlightedButtonColors.ButtonPressedTextColor = Color.White;
			this.highlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(238, 238, 238);
			this.highlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(238, 238, 238);
			this.highlightedButtonColors.ButtonInvertImage = true;
			this.highlightedButtonColors.ButtonCheckedInvertImage = true;
			this.highlightedButtonColors.ButtonPressedInvertImage = true;
			this.highlightedButtonColors.ButtonHoverInvertImage = true;
			this.highlightedButtonColors.ButtonInvertDropDownArrow = true;
			this.highlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
			this.highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
			this.highlightedButtonColors.ButtonHoverInvertDropDownArrow = true;

			// Buttons outside tool strips are solid grey (124, 122, 118) at rest and share the
			// toolbar set's hover, checked and pressed shades. Disabled ones use gray3 with (70,
			// 70, 70) text.
			this.nonToolStripButtonColors.ButtonBackColor = Color.FromArgb(124, 122, 118);
			this.nonToolStripButtonColors.ButtonTextColor = Color.White;
			this.nonToolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(99, 98, 94);
			this.nonToolStripButtonColors.ButtonHoverTextColor = Color.White;
			this.nonToolStripButtonColors.ButtonBorderColor = Color.Transparent;
			this.nonToolStripButtonColors.ButtonBorderHoverColor = Color.Transparent;
			this.nonToolStripButtonColors.ButtonBorderCheckedColor = Color.Transparent;
			this.nonToolStripButtonColors.ButtonBorderPressedColor = Color.Transparent;
			this.nonToolStripButtonColors.ButtonBorderDisabledColor = Color.Transparent;
			this.nonToolStripButtonColors.ButtonCheckedBackColor = Color.FromArgb(99, 98, 94);
			this.nonToolStripButtonColors.ButtonCheckedTextColor = Color.White;
			this.nonToolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(74, 73, 70);
			this.nonToolStripButtonColors.ButtonPressedTextColor = Color.White;
			this.nonToolStripButtonColors.ButtonDisabledBackColor = gray3;
			this.nonToolStripButtonColors.ButtonDisabledTextColor = Color.FromArgb(70, 70, 70);
			this.nonToolStripButtonColors.ButtonInvertImage = true;
			this.nonToolStripButtonColors.ButtonCheckedInvertImage = true;
			this.nonToolStripButtonColors.ButtonPressedInvertImage = true;
			this.nonToolStripButtonColors.ButtonHoverInvertImage = true;
			this.nonToolStripButtonColors.ButtonInvertDropDownArrow = true;
			this.nonToolStripButtonColors.ButtonCheckedInvertDropDownArrow = true;
			this.nonToolStripButtonColors.ButtonPressedInvertDropDownArrow = true;
			this.nonToolStripButtonColors.ButtonHoverInvertDropDownArrow = true;

			// Repeats the highlighted toolbar values, except that a disabled button keeps the
			// accent background with grey (120, 120, 120) text.
			this.nonToolStripHighlightedButtonColors.ButtonBackColor = red1;
			this.nonToolStripHighlightedButtonColors.ButtonTextColor = Color.White;
			this.nonToolStripHighlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(230, 68, 5);
			this.nonToolStripHighlightedButtonColors.ButtonHoverTextColor = Color.White;
			this.nonToolStripHighlightedButtonColors.ButtonBorderColor = Color.Transparent;
			this.nonToolStripHighlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
			this.nonToolStripHighlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
			this.nonToolStripHighlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
			this.nonToolStripHighlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
			this.nonToolStripHighlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(230, 68, 5);
			this.nonToolStripHighlightedButtonColors.ButtonCheckedTextColor = Color.White;
			this.nonToolStripHighlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(210, 62, 4);
			this.nonToolStripHighlightedButtonColors.ButtonPressedTextColor = Color.White;
			this.nonToolStripHighlightedButtonColors.ButtonDisabledBackColor = red1;
			this.nonToolStripHighlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(120, 120, 120);
			this.nonToolStripHighlightedButtonColors.ButtonInvertImage = true;
			this.nonToolStripHighlightedButtonColors.ButtonCheckedInvertImage = true;
			this.nonToolStripHighlightedButtonColors.ButtonPressedInvertImage = true;
			this.nonToolStripHighlightedButtonColors.ButtonHoverInvertImage = true;
			this.nonToolStripHighlightedButtonColors.ButtonInvertDropDownArrow = true;
			this.nonToolStripHighlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
			this.nonToolStripHighlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
			this.nonToolStripHighlightedButtonColors.ButtonHoverInvertDropDownArrow = true;

			// Sidebar button text turns to the accent on hover and when checked, but stays black
			// when pressed. The drop-down arrow is inverted only on hover.
			this.sidebarButtonColors.ButtonBackColor = gray1;
			this.sidebarButtonColors.ButtonTextColor = Color.Black;
			this.sidebarButtonColors.ButtonHoverBackColor = gray3;
			this.sidebarButtonColors.ButtonHoverTextColor = red1;
			// One chained assignment makes all five border states transparent.
			this.sidebarButtonColors.ButtonBorderColor =
            this.sidebarButtonColors.ButtonBorderHoverColor =
			this.sidebarButtonColors.ButtonBorderCheckedColor =
			this.sidebarButtonColors.ButtonBorderPressedColor =
			this.sidebarButtonColors.ButtonBorderDisabledColor = Color.Transparent;
			this.sidebarButtonColors.ButtonCheckedBackColor = gray3;
			this.sidebarButtonColors.ButtonCheckedTextColor = red1;
			this.sidebarButtonColors.ButtonPressedBackColor = gray3;
			this.sidebarButtonColors.ButtonPressedTextColor = Color.Black;
			this.sidebarButtonColors.ButtonDisabledBackColor = gray1;
			this.sidebarButtonColors.ButtonDisabledTextColor = gray3;
			this.sidebarButtonColors.ButtonInvertImage = true;
			this.sidebarButtonColors.ButtonCheckedInvertImage = true;
			this.sidebarButtonColors.ButtonPressedInvertImage = true;
			this.sidebarButtonColors.ButtonHoverInvertImage = true;
			this.sidebarButtonColors.ButtonInvertDropDownArrow = false;
			this.sidebarButtonColors.ButtonCheckedInvertDropDownArrow = false;
			this.sidebarButtonColors.ButtonPressedInvertDropDownArrow = false;
			this.sidebarButtonColors.ButtonHoverInvertDropDownArrow = true;
			this.sidebarButtonColors.ButtonUnderline = Color.Transparent;
			// The underline is invisible at rest and shows the accent on hover, when checked and
			// when pressed.
			this.sidebarButtonColors.ButtonHoverUnderline =
            this.sidebarButtonColors.ButtonCheckedUnderline =
            this.sidebarButtonColors.ButtonPressedUnderline = red1;

			// Selected and pressed menu items show white text on the accent, and images and expand
			// arrows are inverted only in those two states.
			this.MenuColors.MenuBackColor = gray1;
			this.MenuColors.MenuBorder = this.DarkLine;
			this.MenuColors.MenuItemBorder = Color.Transparent;
			this.MenuColors.MenuItemPressedBackColor =
			this.MenuColors.MenuItemSelectedBackColor = red1;
			this.MenuColors.MenuItemTextColor = Color.Black;
			this.MenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);
			this.MenuColors.MenuItemPressedTextColor =
			this.MenuColors.MenuItemSelectedTextColor = Color.White;
			this.MenuColors.MenuItemInvertImage = false;
			this.MenuColors.MenuItemPressedInvertImage = true;
			this.MenuColors.MenuItemSelectedInvertImage = true;
			this.MenuColors.MenuItemInvertExpandArrow = false;
			this.MenuColors.MenuItemPressedInvertExpandArrow = true;
			this.MenuColors.MenuItemSelectedInvertExpandArrow = true;
			this.MenuColors.SeparatorColor = this.DarkLine;
			((CustomButtonColors)this.underlinedButtonColors).ReadFrom(this.buttonColors);
			// The previous statement filled this group from buttonColors with ReadFrom, so
			// anything not overridden here, such as borders and the disabled text colour, keeps
			// the toolbar set's values. The overrides make every background transparent and keep
			// text black, leaving the accent underline as the only mark of hover, checked and
			// pressed.
			this.underlinedButtonColors.ButtonBackColor =
            this.underlinedButtonColors.ButtonCheckedBackColor =
            this.underlinedButtonColors.ButtonHoverBackColor =
			this.underlinedButtonColors.ButtonPressedBackColor =
			this.underlinedButtonColors.ButtonDisabledBackColor = Color.Transparent;
			this.underlinedButtonColors.ButtonHoverTextColor =
            this.underlinedButtonColors.ButtonCheckedTextColor =
            this.underlinedButtonColors.ButtonPressedTextColor = Color.Black;
			this.underlinedButtonColors.ButtonUnderline = Color.Transparent;
			this.underlinedButtonColors.ButtonHoverUnderline =
			this.underlinedButtonColors.ButtonCheckedUnderline =
			this.underlinedButtonColors.ButtonPressedUnderline = red1;
            // The drop-down split line is transparent in all four states.
            this.underlinedButtonColors.ButtonDropDownSplitLineColor =
            this.underlinedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.Transparent;
            this.underlinedButtonColors.ButtonDropDownSplitLinePressedColor =
            this.underlinedButtonColors.ButtonDropDownSplitLineHoverColor = Color.Transparent;

			// Runs after every explicit assignment above, so any properties it reads hold this
			// theme's values.
			this.InheritColors();

			// Assigned after InheritColors has returned, so that call cannot see this value.
			this.CategoryTabUnreadCountBadgeForeground = red1;

            // Created only after the menu colours above are set, and it receives the menuColors
            // field.
            this.renderer = new ThemeToolStripRenderer(this.menuColors);

            this.AIChatSuggestionBackground = Color.White;
            // Reads ToolStripColors.ButtonColors.ButtonHoverBackColor as it stands after
            // InheritColors, so this line must stay below that call.
            this.AIChatSuggestionHoverBackground = this.ToolStripColors.ButtonColors.ButtonHoverBackColor;

			// Kept as the final statement, so it runs against the fully built theme, passing the
			// default theme's shared instance. Any assignment placed after it would happen after
			// this call.
			this.CheckAllColorsAssigned(DefaultColorTheme.Instance);
		}
	}
}
