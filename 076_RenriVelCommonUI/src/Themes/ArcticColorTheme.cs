/*
 * Builds the Arctic theme by setting, in one constructor, a long series of colors, corner radii
 * and drawing flags on the inherited StandardSerializableColorTheme. The areas covered are forms,
 * mail views, data grids, sidebar, calendar, cards, buttons and menus. A single light-blue local,
 * systemAccent, supplies most selection, hover, underline and border highlights. Several values
 * are copied from members assigned earlier, and the sidebar grid, sidebar calendar, wizard cards
 * and underlined buttons start as ReadFrom copies of their main counterparts before a few values
 * are overridden, so statement order decides the result. InheritColors runs near the end, a few
 * more members follow it, and CheckAllColorsAssigned runs last with DefaultColorTheme.Instance.
 */
using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
	/// <summary>
	/// Defines the colors of UI controls
	/// </summary>
	public class ArcticColorTheme : StandardSerializableColorTheme
    {
		/// <summary>
		/// Creates new instance of the <see cref="ArcticColorTheme"/> class
		/// </summary>
		public ArcticColorTheme()
        {
            // Corner radius shared by the theme; the chat send button (8), category tags (4) and
            // attachments (100) get their own radii further down.
            RoundedCornersRadius = 8;

            // One accent value reused throughout: LightLine, group headers, search box border,
            // grid focus and pressed headers, tree selection, calendar selected day, tab and
            // button underlines, menu highlights and the highlighted buttons. Color is a struct,
            // so each member gets its own copy of (155, 203, 255). Editing this line retints all
            // of them at once, while later changes to any single member leave the others alone.
            Color systemAccent = Color.FromArgb(155, 203, 255);
            
            // The same pale blue (234, 244, 255) recurs for the mail forms, main form, sidebar,
            // notification header and tab pages; each is a separate literal, so changing one does
            // not change the others.
            FormBackground = Color.FromArgb(234, 244, 255);
            FormForeground = Color.FromArgb(0,0,0);
            FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);
            FormCaptionButtonBackgroundOver = Color.FromArgb(225, 225, 225);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(225, 225, 225);
			// Transparent headers let the form background show through.
			FormHeader = Color.Transparent;

            SendMailFormBackground = Color.FromArgb(234, 244, 255);
            ReadMailFormBackground = Color.FromArgb(234, 244, 255);
            MainFormBackgroundStart = Color.FromArgb(234, 244, 255);
            MainFormBackgroundEnd = Color.FromArgb(234, 244, 255);
            MainFormHeader = Color.Transparent;


            TextBoxBackground = Color.FromArgb(255, 255, 255);
            TextBoxForeground = Color.FromArgb(0, 0, 0);
            Link = Color.FromArgb(86, 151, 255);
            

            // DarkLine and LightLine are read back later (UnfocusedInputControlBorder,
            // ChatDateSeparatorLine, account wizard borders), so they must stay above those reads.
            BorderLine = Color.FromArgb(180, 180, 180);
            DarkLine = Color.FromArgb(204, 204, 204);
            LightLine = systemAccent;
            MainFormInformationBarBackground = Color.FromArgb(255, 255, 255);
            AntiphishingBarBackground = Color.FromArgb(255, 255, 255);
            ShowMainFormVerticalSplitterLines = true;


            ShowMainFormHorizontalTopLine = true;


            GroupHeaderBackground = systemAccent;
			GroupHeaderForeground = Color.FromArgb(0, 0, 0);
			MessagesMultilineFirstLineColor = Color.FromArgb(0,0,0);
            MessagesMultilineSecondLineColor = Color.FromArgb(72, 72, 72);
            MessagesMultilineThirdLineColor = Color.FromArgb(93, 93, 93);
            MessagesMultilineTimeColor = Color.FromArgb(130, 130, 130);

            // Chained assignment sets the start and end of the unread background to the same
            // value, (239, 245, 255).
            MessagesUnreadBackgroundStart = MessagesUnreadBackgroundEnd = Color.FromArgb(239, 245, 255);
			UseMessagesUnreadColorsByDefault = true;
			// Uses the same blue (86, 151, 255) as Link; MessagesUnreadMarkerColor is assigned
			// this value again further down.
			MessagesUnreadMarkerColor = Color.FromArgb(86,151,255);
			SearchBoxActiveBorderColor = systemAccent;

            MailHeaderBackground = Color.FromArgb(248, 248, 248);
            MailHeaderLink = Color.FromArgb(86, 151, 255);
            MailSubject = Color.FromArgb(88, 135, 206);

			MailHeaderForeground = Color.FromArgb(109, 109, 109);

            MailHeaderConversationCountBackgroundHover = systemAccent;
            MailHeaderConversationCountForegroundHover = Color.White;

            FocusedInputControlBorder = Color.FromArgb(86, 151, 255);
			// Reads DarkLine as set above, so the unfocused border becomes (204, 204, 204); moved
			// above the DarkLine assignment it would pick up whatever value DarkLine held before.
			UnfocusedInputControlBorder = DarkLine;
            SpinningWheelForeground = Color.FromArgb(86, 151, 255);
            

            MessagesUnreadMarkerColor = Color.FromArgb(86,151,255);

            MainFormGridSnoozeFontColor = Color.FromArgb(86,151,255);


            ChatMessageSendButtonCornerRadius = 8;
            // LightLine equals systemAccent here, so the date separator line is (155, 203, 255).
            ChatDateSeparatorLine = LightLine;
			// MailHeaderConversationCountBackground and its foreground are not assigned anywhere
			// in this constructor, so these two lines take whatever values those members hold when
			// execution reaches them.
			ChatDateSeparatorBackground = MailHeaderConversationCountBackground;
			ChatDateSeparatorForeground = MailHeaderConversationCountForeground;
			ChatSelectedMessageBackColor = Color.FromArgb(230, 233, 237);
			// Copies FormBackground, giving the chat message menu (234, 244, 255).
			ChatMessageMenuBackground = FormBackground;

			// Column headers are plain white at rest, fill with the accent when pressed and with
			// (208, 230, 254) on hover; every start, middle and end triple is set to one color.
			dataGridHeaderColors.GridHeaderStart = Color.FromArgb(255, 255, 255);
            dataGridHeaderColors.GridHeaderMiddle = Color.FromArgb(255, 255, 255);
            dataGridHeaderColors.GridHeaderEnd = Color.FromArgb(255, 255, 255);
            dataGridHeaderColors.GridHeaderPressedStart = systemAccent;
            dataGridHeaderColors.GridHeaderPressedMiddle = systemAccent;
            dataGridHeaderColors.GridHeaderPressedEnd = systemAccent;
			dataGridHeaderColors.GridHeaderHoveredStart = Color.FromArgb(208, 230, 254);
			dataGridHeaderColors.GridHeaderHoveredMiddle = Color.FromArgb(208, 230, 254);
			dataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(208, 230, 254);
			dataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(100, 100, 100);
			// Select and sort font colors share one value, and their hovered variants share the
			// accent.
			dataGridHeaderColors.GridMultilineHeaderSelectFontColor = dataGridHeaderColors.GridMultilineHeaderSortFontColor = Color.FromArgb(86, 151, 255);
			dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = systemAccent;
			
			dataGridColors.Background = Color.White;
            dataGridColors.FontColor = Color.FromArgb(0, 0, 0);
            dataGridColors.OddItemBackground = Color.FromArgb(248, 248, 248);
            // The hex triple equals (198, 226, 255), the same blue used for SelectedItemBorder,
            // selected sub-items, selected groups and selected business cards.
            dataGridColors.SelectedItemBackgroundStart = dataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(0xC6, 0xE2, 0xFF);
            // Inactive selections use (230, 233, 237), the value also used for inactive sub-items,
            // inactive tree selection and ChatSelectedMessageBackColor.
            dataGridColors.SelectedItemBackgroundInactiveStart = dataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(230, 233, 237);
            dataGridColors.FocusedItemBackgroundStart = dataGridColors.FocusedItemBackgroundEnd = systemAccent;

            dataGridColors.SelectedItemFontColor = Color.FromArgb(0,0,0);

            dataGridColors.GridColor = Color.FromArgb(255, 255, 255);
            dataGridColors.SelectedItemBorder = Color.FromArgb(198, 226, 255);
            dataGridColors.DisabledItemBorder = Color.Transparent;
            // Grid selection is drawn without rounded corners even though RoundedCornersRadius is
            // 8.
            dataGridColors.UseRoundedCornersForDatagridSelection = false;


            // Sub-item rows get their own normal, selected, focused and inactive backgrounds, each
            // with start equal to end.
            dataGridColors.SubItemsBackgroundStart = dataGridColors.SubItemsBackgroundEnd = Color.FromArgb(235, 242, 250);
            dataGridColors.SubItemsSelectedBackgroundStart = dataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(198, 226, 255);
            dataGridColors.SubItemsFocusedBackgroundStart = dataGridColors.SubItemsFocusedBackgroundEnd = systemAccent;
            dataGridColors.SubItemsBackgroundInactiveStart = dataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(230, 233, 237);

            MainFormGridConversationCountBackground = Color.FromArgb(124, 122, 118);
            MainFormGridConversationCountForeground = Color.FromArgb(255, 255, 255);
            MainFormGridImageTintColor = Color.FromArgb(150,150,150);


            dataGridColors.AddItemLineColor = systemAccent;
            dataGridColors.AddItemLineForeColor = Color.FromArgb(100, 100, 100);

            // dataGridColors.Background was set to White above, and because Color is a value type
            // the group backgrounds receive White itself, not a link; later changes to Background
            // would not reach them.
            dataGridColors.GroupsBackgroundStart = dataGridColors.GroupsBackgroundEnd = dataGridColors.Background;
			dataGridColors.GroupsForeground = Color.FromArgb(86, 151, 255);
			dataGridColors.GroupsBorder = systemAccent;
            dataGridColors.GroupsItemsCount = Color.FromArgb(160, 160, 160);

            dataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(198, 226, 255);
            dataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(198, 226, 255);
            dataGridColors.GroupsSelectedForeground = Color.FromArgb(0, 0, 0);
            dataGridColors.GroupsFocusedBackgroundStart = systemAccent;
            dataGridColors.GroupsFocusedBackgroundEnd = systemAccent;
			
			// The sidebar grid colors are copied from dataGridColors only after every
			// dataGridColors assignment above, so all of them carry over; the overrides come after
			// the copy so the copy does not replace them.
			DataGridColors.CustomDataGridColors sidebarDataGridColors = new DataGridColors.CustomDataGridColors();
            sidebarDataGridColors.ReadFrom(dataGridColors);//copy default values
            //redefine some values
            sidebarDataGridColors.Background = sidebarDataGridColors.GroupsBackgroundStart = sidebarDataGridColors.GroupsBackgroundEnd = Color.FromArgb(234, 244, 255);
            sidebarDataGridColors.OddItemBackground = Color.FromArgb(248, 248, 248);
            // Hands the finished sidebar grid colors to the theme; changes to the local after this
            // line are not part of this constructor.
            SidebarDataGridColors = sidebarDataGridColors;

            SidebarMinimizedBackgroundStart = Color.FromArgb(234, 244, 255);
            SidebarMinimizedBackgroundEnd = Color.FromArgb(234, 244, 255);
            // Maximized sidebar background is transparent while the minimized one uses the pale
            // blue.
            SidebarMaximizedBackgroundStart = Color.Transparent;
            SidebarMaximizedBackgroundEnd = Color.Transparent;
			SidebarContactDetailsCaptionForeground = Color.FromArgb(0, 0, 0);
			SidebarBoxHeaderFontColor = Color.FromArgb(47,47,47);
            SidebarBoxExpandedHeaderStart = Color.Transparent;
            SidebarBoxExpandedHeaderEnd = Color.Transparent;
            SidebarBoxSettingsIconOverColor = Color.FromArgb(115, 149, 192);
            SidebarBoxSettingsIconColor = Color.FromArgb(144, 144, 144);
            // Left at 0; the value is passed through as is.
            SidebarBoxHeaderFontSizeFactor = 0;
            // These copy the message list colors as they stand now: (0, 0, 0), (72, 72, 72) and
            // (130, 130, 130).
            SidebarGridFirstLineColor = MessagesMultilineFirstLineColor;
			SidebarGridSecondLineColor = MessagesMultilineSecondLineColor;
			SidebarGridTimeColor = MessagesMultilineTimeColor;

			PopupFormBackgroundStart = Color.FromArgb(255, 255, 255);
			PopupFormBackgroundEnd = Color.FromArgb(255, 255, 255);
			PopupFormBorder = Color.FromArgb(160, 160, 160);
			PopupFormForeground = Color.FromArgb(41, 41, 41);

			// Tree view selection uses the accent when active and (230, 233, 237) when inactive,
			// both without borders and without rounded corners.
			treeViewColors.FirstLevelForeground = Color.FromArgb(69, 82, 96);
            treeViewColors.Foreground = Color.FromArgb(0, 0, 0);
            treeViewColors.SelectedInactiveItemForeground = Color.FromArgb(0, 0, 0);
            treeViewColors.SelectedItemForeground = Color.FromArgb(0, 0, 0);
            treeViewColors.SelectedItemBackgroundStart = treeViewColors.SelectedItemBackgroundEnd = systemAccent;
            treeViewColors.SelectedItemBorder = Color.Transparent;
            treeViewColors.SelectedInactiveItemBackgroundStart = treeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(230, 233, 237);
            treeViewColors.SelectedInactiveItemBorder = Color.Transparent;
            treeViewColors.NodeShowMoreForeground = Color.FromArgb(17, 82, 156);
            treeViewColors.UseRoundedCornersForSelection = false;


			// Unread counts have no background; the count text carries the color, switching from
			// blue (86, 151, 255) to (220, 20, 60) in the warning state.
			UnreadCountBackground = Color.Transparent;

			UnreadCountWarningBackground = Color.Transparent;

			UnreadCountForeground = Color.FromArgb(86, 151, 255);

            UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);


			// Account warnings share the red used for the unread count warning and turn gray on
			// hover.
			AccountWarning = Color.FromArgb(220, 20, 60);
			AccountWarningHover = Color.Gray;

			AccountWizardBoxHeaderExpanded = Color.Transparent;
			AccountWizardBoxHeaderCollapsed = Color.Transparent;
			// Both wizard box borders copy LightLine, which is the accent by this point.
			AccountWizardBoxBorderCollapsed = LightLine;
			AccountWizardBoxBorderExpanded = LightLine;
			AccountWizardBoxSpacing = 8;
			AccountWizardBoxBackground = Color.Transparent;

			// Both radii receive 100 through one chained assignment.
			AttachmentCornerRadius = MessageDetailAttachmentCornerRadius = 100;

            CategoryCornerRadius = 4;

            AttachmentBackground = Color.Transparent;
            AttachmentsInactiveArrows = Color.FromArgb(160, 160, 160);
            // Each chained line gives the attachment list and the message detail attachments the
            // same border, selected border, selected background and selected text.
            AttachmentBorder = MessageDetailAttachmentBorder = Color.FromArgb(205, 205, 205);
            AttachmentSelectedBorder = MessageDetailAttachmentSelectedBorder = Color.FromArgb(153, 153, 153);
            AttachmentSelectedBackground = MessageDetailAttachmentSelectedBackground = systemAccent;
            AttachmentSelectedText = MessageDetailAttachmentSelectedText = Color.White;

			NotificationWindowHeaderIconColor = Color.FromArgb(108, 151, 204);
			NotificationWindowHeaderIconOverColor = Color.FromArgb(92,128, 174);

			NotificationWindowHeaderForeground = Color.FromArgb(0, 0, 0);
			NotificationWindowForeground = Color.FromArgb(0, 0, 0);
			NotificationWindowBackgroundStart = Color.FromArgb(255,255,255);
			NotificationWindowBackgroundEnd = Color.FromArgb(255, 255, 255);

			// Notification window header uses the pale blue fill with a (132, 172, 221) border,
			// the same border as the date selector selection.
			NotificationWindowHeaderStart = Color.FromArgb(234, 244, 255);
			NotificationWindowHeaderEnd = Color.FromArgb(234, 244, 255);
			NotificationWindowHeaderBorder = Color.FromArgb(132, 172, 221);
			NotificationWindowBorder = Color.FromArgb(160, 160, 160);
			NotificationWindowBackgroundGradientAngle = 90;
			NotificationWindowUseRoundedCorners = true;


			// Calendar headers use (120, 156, 193), with the today header in the darker (90, 117,
			// 145).
			calendarColors.MainNavigationBackground = Color.FromArgb(255,255,255);
			calendarColors.AllDayBackground = Color.FromArgb(255,255,255);
			calendarColors.HeaderBackgroundStart = Color.FromArgb(120,156,193);
			calendarColors.HeaderBackgroundEnd = Color.FromArgb(120,156,193);
			calendarColors.HoursBackground = Color.FromArgb(255,255,255);
			calendarColors.TodayHeaderBackgroundStart = Color.FromArgb(90,117,145);
			calendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(90,117,145);
			// Reads TodayHeaderBackgroundEnd set on the line above, so the month view today border
			// is (90, 117, 145); the two must stay in this order.
			calendarColors.MonthViewTodayBorder = calendarColors.TodayHeaderBackgroundEnd;
			calendarColors.HeaderFontColor = Color.FromArgb(255,255,255);
			calendarColors.TodayHeaderFontColor = Color.FromArgb(255,255,255);
			calendarColors.SubheaderBackground = Color.FromArgb(255,255,255);
			calendarColors.Background = Color.White;
			// Working hours get a faint blue (242, 248, 255) against white non-working hours.
			calendarColors.WorkingHoursBackground = Color.FromArgb(242,248,255);
			calendarColors.NonWorkingHoursBackground = Color.FromArgb(255,255,255);
			calendarColors.HoursFontColor = Color.FromArgb(120,120,120);
			calendarColors.AllDayFontColor = Color.FromArgb(120,120,120);
			calendarColors.SelectedDayBackground = systemAccent;
			calendarColors.GridStrongLine = Color.FromArgb(200, 200, 200);
			calendarColors.GridLightLine = Color.FromArgb(235, 235, 235);
			// Strong, very light and dark grid lines all share (200, 200, 200); only GridLightLine
			// differs at (235, 235, 235).
			calendarColors.GridVeryLightLine = Color.FromArgb(200, 200, 200);
			calendarColors.GridDarkLine = Color.FromArgb(200, 200, 200);
			calendarColors.MonthViewDayHeaderFontColor = Color.FromArgb(50,50,50);
			calendarColors.MonthViewDayHeaderStart = Color.White;
			calendarColors.MonthViewDayHeaderEnd = Color.White;
			calendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(120,120,120);
			calendarColors.HeaderBorder = Color.FromArgb(90,117,145);
			calendarColors.CurrentTimeLine = Color.FromArgb(255, 69, 0);
			calendarColors.EvenMonthBackground = Color.FromArgb(255, 255, 255);
			calendarColors.RenderEventInvitationsBorders = true;
			calendarColors.RenderEventBorders = true;
			calendarColors.HeaderTodayCircleFontColor = Color.White;
			// The today circle in the header uses the accent with white text.
			calendarColors.HeaderTodayCircleColor = systemAccent;
			calendarColors.TodayLinkColor = Color.FromArgb(86,151,255);
			calendarColors.MoreEventsLinkColor = Color.FromArgb(86,151,255);
			calendarColors.UseTransparencyForUnselectedEvents = false;
			calendarColors.UseLinearGradientsForEvents = false;
			calendarColors.AllAttendeesFreebusyBackground = Color.LightGray;
			

			// The sidebar calendar is copied from calendarColors after every calendar assignment
			// above, then four backgrounds are replaced with the pale blue.
			CalendarColors.CustomCalendarColors sidebarCalendarColors = new CalendarColors.CustomCalendarColors();
            sidebarCalendarColors.ReadFrom(calendarColors);//copy default values
            //redefine some values
            sidebarCalendarColors.Background = sidebarCalendarColors.HoursBackground = sidebarCalendarColors.SubheaderBackground = sidebarCalendarColors.AllDayBackground = Color.FromArgb(234, 244, 255);
            SidebarCalendarColors = sidebarCalendarColors;
			// Copies FormBackground, (234, 244, 255).
			CalendarTasksHeaderBackground = FormBackground;
			CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);

			DateSelectorForeground = Color.FromArgb(0, 0, 0);
			DateSelectorInactiveForeground = Color.FromArgb(109, 109, 109);
			DateSelectorSelectionBorder = Color.FromArgb(132, 172, 221);
			DateSelectorSelectionBackgroundStart = Color.FromArgb(249, 252, 255);
			DateSelectorSelectionBackgroundEnd = Color.FromArgb(249, 252, 255);
			UseRoundedCornersForDateSelector = false;


			// Business card colors are set before wizardCardsColors copies them below, so this
			// block must stay above that copy.
			businessCardsColors.CardsBorder = Color.FromArgb(231, 232, 233);
			businessCardsColors.CardsForeground = Color.FromArgb(50, 50, 50);
			businessCardsColors.CardsSelectedBorder = Color.FromArgb(191, 218, 232);
			businessCardsColors.CardsSelectedBackground = Color.FromArgb(198, 226, 255);
			businessCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(204, 218, 234);
			businessCardsColors.Background = Color.FromArgb(255, 255, 255);
			businessCardsColors.CardsBackground = Color.FromArgb(255, 255, 255);
			businessCardsColors.CardsHorizontalLine = Color.Transparent;


			WidgetHeaderStart = Color.FromArgb(248, 248, 248);
			WidgetHeaderEnd = Color.FromArgb(248, 248, 248);
			WidgetHeaderFontColorDark = Color.FromArgb(0,0,0);
			WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);
			WidgetBackgroundStart = Color.FromArgb(255, 255, 255);
			WidgetBackgroundEnd = Color.FromArgb(255, 255, 255);
			WidgetBorder = Color.FromArgb(204, 207, 207);

			// The infinite progress animation draws (211, 211, 211) over the accent background;
			// determinate progress uses orange (255, 148, 0).
			ProgressBarInfiniteProgress = Color.FromArgb(211, 211, 211);
			ProgressBarInfiniteProgressBackground = systemAccent;
			ProgressBarProgress = Color.FromArgb(255, 148, 0);

			ScrollbarThumb = Color.FromArgb(211, 211, 211);
			ScrollbarThumbHover = Color.FromArgb(128, 128, 128);


			// Starts from the business card colors, then clears the card border and background;
			// Background copies AccountWizardBoxHeaderExpanded, which is Transparent.
			wizardCardsColors.ReadFrom(businessCardsColors);
			wizardCardsColors.CardsBorder = Color.Transparent;
			wizardCardsColors.Background = AccountWizardBoxHeaderExpanded;
			wizardCardsColors.CardsBackground = Color.Transparent;

			// Tabs are transparent in every state and show an accent underline.
			TabPageBackColor = Color.FromArgb(234, 244, 255);
			tabColors.TabInactiveBackColor = Color.Transparent;
			tabColors.TabHoverForeColor = Color.Black;
			tabColors.TabHoverBackColor = Color.Transparent;
			tabColors.TabBackColor = Color.Transparent;
			tabColors.TabForeColor = Color.Black;
			tabColors.TabUnderlineColor = systemAccent;

			// Default buttons are transparent with no borders in any state; hover, checked and
			// pressed fill with blues of increasing depth, (155, 203, 255), (130, 190, 255) and
			// (105, 177, 255), with white text.
			buttonColors.ButtonBackColor = Color.Transparent;
			buttonColors.ButtonTextColor = Color.FromArgb(0, 0, 0);
			buttonColors.ButtonHoverBackColor = systemAccent;
			buttonColors.ButtonHoverTextColor = Color.White;
			buttonColors.ButtonBorderColor = Color.Transparent;
			buttonColors.ButtonBorderHoverColor = Color.Transparent;
			buttonColors.ButtonBorderCheckedColor = Color.Transparent;
			buttonColors.ButtonBorderPressedColor = Color.Transparent;
			buttonColors.ButtonBorderDisabledColor = Color.Transparent;
			buttonColors.ButtonCheckedBackColor = Color.FromArgb(130, 190, 255);
			buttonColors.ButtonCheckedTextColor = Color.White;
			buttonColors.ButtonPressedBackColor = Color.FromArgb(105,177,255);
			buttonColors.ButtonPressedTextColor = Color.White;
			buttonColors.ButtonDisabledBackColor = Color.Transparent;
			buttonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
			// Only the resting state leaves the image uninverted; every state inverts the
			// drop-down arrow.
			buttonColors.ButtonInvertImage = false;
			buttonColors.ButtonCheckedInvertImage = true;
			buttonColors.ButtonPressedInvertImage = true;
			buttonColors.ButtonHoverInvertImage = true;
			buttonColors.ButtonInvertDropDownArrow = true;
			buttonColors.ButtonCheckedInvertDropDownArrow = true;
			buttonColors.ButtonPressedInvertDropDownArrow = true;
			buttonColors.ButtonHoverInvertDropDownArrow = true;


			// Highlighted buttons rest on the accent with white text and keep the accent when
			// disabled, only graying the text.
			highlightedButtonColors.ButtonBackColor = systemAccent;
			highlightedButtonColors.ButtonTextColor = Color.FromArgb(255,255,255);
			highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(130, 190, 255);
			highlightedButtonColors.ButtonHoverTextColor = Color.White;
			highlightedButtonColors.ButtonBorderColor = Color.Transparent;
			highlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
			highlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
			highlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
			highlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
			highlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(130, 190, 255);
			highlightedButtonColors.ButtonCheckedTextColor = Color.White;
			highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(105,177,255);
			highlightedButtonColors.ButtonPressedTextColor = Color.White;
			highlightedButtonColors.ButtonDisabledBackColor = systemAccent;
			highlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
			// All four split-line states are set to white in one chained assignment.
			highlightedButtonColors.ButtonDropDownSplitLineColor = highlightedButtonColors.ButtonDropDownSplitLineCheckedColor = highlightedButtonColors.ButtonDropDownSplitLineHoverColor = highlightedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(255, 255, 255);
			highlightedButtonColors.ButtonInvertImage = true;
			highlightedButtonColors.ButtonCheckedInvertImage = true;
			highlightedButtonColors.ButtonPressedInvertImage = true;
			highlightedButtonColors.ButtonHoverInvertImage = true;
			highlightedButtonColors.ButtonInvertDropDownArrow = true;
			highlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
			highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
			highlightedButtonColors.ButtonHoverInvertDropDownArrow = true;

			toolStripColors.SeparatorColor = Color.FromArgb(189, 189, 189);

			// Buttons outside tool strips use warm grays, (176, 173, 169) at rest and (124, 122,
			// 118) when pressed, the same as the conversation count badge.
			nonToolStripButtonColors.ButtonBackColor = Color.FromArgb(176, 173, 169) ;
			nonToolStripButtonColors.ButtonTextColor = Color.Black;
			nonToolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(150, 148, 143);
			nonToolStripButtonColors.ButtonHoverTextColor = Color.FromArgb(0, 0, 0);
			nonToolStripButtonColors.ButtonBorderColor = Color.Transparent;
			nonToolStripButtonColors.ButtonBorderHoverColor = Color.Transparent;
			nonToolStripButtonColors.ButtonBorderCheckedColor = Color.Transparent;
			nonToolStripButtonColors.ButtonBorderPressedColor = Color.Transparent;
			nonToolStripButtonColors.ButtonBorderDisabledColor = Color.Transparent;
			nonToolStripButtonColors.ButtonCheckedBackColor = Color.FromArgb(150, 148, 143);
			nonToolStripButtonColors.ButtonCheckedTextColor = Color.FromArgb(0, 0, 0);
			nonToolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(124, 122, 118);
			nonToolStripButtonColors.ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
			nonToolStripButtonColors.ButtonDisabledBackColor = Color.FromArgb(225, 225, 225);
			nonToolStripButtonColors.ButtonDisabledTextColor = Color.FromArgb(255, 255, 255);
			// Unlike the tool strip buttons, only the resting state inverts here; checked, pressed
			// and hover inversions are all off.
			nonToolStripButtonColors.ButtonInvertImage = true;
			nonToolStripButtonColors.ButtonCheckedInvertImage = false;
			nonToolStripButtonColors.ButtonPressedInvertImage = false;
			nonToolStripButtonColors.ButtonHoverInvertImage = false;
			nonToolStripButtonColors.ButtonInvertDropDownArrow = true;
			nonToolStripButtonColors.ButtonCheckedInvertDropDownArrow = false;
			nonToolStripButtonColors.ButtonPressedInvertDropDownArrow = false;
			nonToolStripButtonColors.ButtonHoverInvertDropDownArrow = false;



			// Same values as highlightedButtonColors above, set separately for buttons outside
			// tool strips, without split-line colors.
			nonToolStripHighlightedButtonColors.ButtonBackColor = systemAccent;
			nonToolStripHighlightedButtonColors.ButtonTextColor = Color.FromArgb(255, 255, 255);
			nonToolStripHighlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(130, 190, 255);
			nonToolStripHighlightedButtonColors.ButtonHoverTextColor = Color.White;
			nonToolStripHighlightedButtonColors.ButtonBorderColor = Color.Transparent;
			nonToolStripHighlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
			nonToolStripHighlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
			nonToolStripHighlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
			nonToolStripHighlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
			nonToolStripHighlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(130, 190, 255);
			nonToolStripHighlightedButtonColors.ButtonCheckedTextColor = Color.White;
			nonToolStripHighlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(105, 177, 255);
			nonToolStripHighlightedButtonColors.ButtonPressedTextColor = Color.White;
			nonToolStripHighlightedButtonColors.ButtonDisabledBackColor = systemAccent;
			nonToolStripHighlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
			nonToolStripHighlightedButtonColors.ButtonInvertImage = true;
			nonToolStripHighlightedButtonColors.ButtonCheckedInvertImage = true;
			nonToolStripHighlightedButtonColors.ButtonPressedInvertImage = true;
			nonToolStripHighlightedButtonColors.ButtonHoverInvertImage = true;
			nonToolStripHighlightedButtonColors.ButtonInvertDropDownArrow = true;
			nonToolStripHighlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
			nonToolStripHighlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
			nonToolStripHighlightedButtonColors.ButtonHoverInvertDropDownArrow = true;


			// Sidebar buttons show an accent underline when checked, pressed or hovered and none
			// at rest.
			sidebarButtonColors.ButtonBackColor = Color.Transparent;
			sidebarButtonColors.ButtonTextColor = Color.FromArgb(105, 105, 107);
			sidebarButtonColors.ButtonHoverBackColor = Color.FromArgb(236,245,255);
			sidebarButtonColors.ButtonHoverTextColor = systemAccent;
			sidebarButtonColors.ButtonBorderColor = sidebarButtonColors.ButtonBorderHoverColor = sidebarButtonColors.ButtonBorderCheckedColor = sidebarButtonColors.ButtonBorderPressedColor = sidebarButtonColors.ButtonBorderDisabledColor = Color.Transparent;
			sidebarButtonColors.ButtonCheckedBackColor = systemAccent;
			sidebarButtonColors.ButtonCheckedTextColor = Color.White;
			sidebarButtonColors.ButtonPressedBackColor = systemAccent;
			sidebarButtonColors.ButtonPressedTextColor = Color.FromArgb(105, 105, 107);
			sidebarButtonColors.ButtonDisabledBackColor = Color.Transparent;
			sidebarButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
			sidebarButtonColors.ButtonInvertImage = true;
			sidebarButtonColors.ButtonCheckedInvertImage = true;
			sidebarButtonColors.ButtonPressedInvertImage = true;
			sidebarButtonColors.ButtonHoverInvertImage = true;
			sidebarButtonColors.ButtonInvertDropDownArrow = true;
			sidebarButtonColors.ButtonCheckedInvertDropDownArrow = true;
			sidebarButtonColors.ButtonPressedInvertDropDownArrow = true;
			// The only sidebar invert flag set to false; hover leaves the drop-down arrow as
			// drawn.
			sidebarButtonColors.ButtonHoverInvertDropDownArrow = false;
			sidebarButtonColors.ButtonUnderline = Color.Transparent;
			sidebarButtonColors.ButtonCheckedUnderline = sidebarButtonColors.ButtonPressedUnderline = sidebarButtonColors.ButtonHoverUnderline = systemAccent;


			// Menus use the accent for border, item border and both selected and pressed
			// backgrounds, with white text in those states and no image or arrow inversion.
			MenuColors.MenuBackColor = Color.FromArgb(255, 255, 255);
            MenuColors.MenuBorder = systemAccent;
            MenuColors.MenuItemBorder = systemAccent;
            MenuColors.MenuItemPressedBackColor = systemAccent;
            MenuColors.MenuItemSelectedBackColor = systemAccent;
            MenuColors.MenuItemTextColor = Color.FromArgb(0, 0, 0);
            MenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);
            MenuColors.MenuItemPressedTextColor = Color.FromArgb(255, 255, 255);
            MenuColors.MenuItemSelectedTextColor = Color.FromArgb(255, 255, 255);
            MenuColors.MenuItemInvertImage = false;
            MenuColors.MenuItemPressedInvertImage = false;
            MenuColors.MenuItemSelectedInvertImage = false;
            MenuColors.MenuItemInvertExpandArrow = false;
            MenuColors.MenuItemPressedInvertExpandArrow = false;
            MenuColors.MenuItemSelectedInvertExpandArrow = false;
            MenuColors.SeparatorColor = Color.FromArgb(235, 235, 235);


			((ToolStripColors.CustomButtonColors)underlinedButtonColors).ReadFrom(buttonColors);
			// After the preceding line copies buttonColors into underlinedButtonColors, these
			// lines make every background and split line transparent and keep black text, so state
			// is shown only by the accent underline.
			underlinedButtonColors.ButtonBackColor = underlinedButtonColors.ButtonCheckedBackColor = underlinedButtonColors.ButtonDisabledBackColor = underlinedButtonColors.ButtonHoverBackColor = underlinedButtonColors.ButtonPressedBackColor = Color.Transparent;
			underlinedButtonColors.ButtonDropDownSplitLineHoverColor = underlinedButtonColors.ButtonDropDownSplitLineCheckedColor = underlinedButtonColors.ButtonDropDownSplitLinePressedColor = underlinedButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;
			underlinedButtonColors.ButtonCheckedTextColor = underlinedButtonColors.ButtonPressedTextColor = underlinedButtonColors.ButtonHoverTextColor = Color.Black;
			underlinedButtonColors.ButtonUnderline = Color.Transparent;
			underlinedButtonColors.ButtonCheckedUnderline = underlinedButtonColors.ButtonPressedUnderline = underlinedButtonColors.ButtonHoverUnderline = systemAccent;

			// The option-selector lines below run after this call, so whatever it gives those
			// members, their borders end up (191, 218, 232) and their backgrounds (198, 226, 255).
			InheritColors();

			optionSelectorButtonColors.ButtonBorderHoverColor = optionSelectorButtonColors.ButtonBorderCheckedColor = optionSelectorButtonColors.ButtonBorderPressedColor = Color.FromArgb(191, 218, 232);
			optionSelectorButtonColors.ButtonHoverBackColor = optionSelectorButtonColors.ButtonCheckedBackColor = optionSelectorButtonColors.ButtonPressedBackColor = Color.FromArgb(198, 226, 255);

			CategoryTabUnreadCountBadgeForeground = Color.FromArgb(86, 151, 255);

			// Created only after all menu colors above have been assigned.
			renderer = new ContextMenuStripColors.ThemeToolStripRenderer(menuColors);
			AIChatSuggestionBackground = Color.FromArgb(255, 255, 255);
			// Copies ToolStripColors.ButtonColors.ButtonHoverBackColor as it stands when this line
			// runs.
			AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // Runs last; any new assignment belongs above this call so it is in place when the
            // call runs.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);
        }
    }
}
