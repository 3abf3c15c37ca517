/*
 * Builds one complete colour theme inside a single constructor. The constructor writes a wine-red
 * accent on a pale pink background into properties and colour-group fields inherited from
 * StandardSerializableColorTheme. Most values are literal Color.FromArgb triples, but one local
 * accent and several values set earlier are read again further down, so those readers depend on
 * running after the lines they read. Two groups are seeded with ReadFrom from another group and
 * then partly overridden. After all explicit values, InheritColors runs, then a few final values
 * are set, the tool-strip renderer is built from menuColors, and CheckAllColorsAssigned is called
 * last against DefaultColorTheme.Instance.
 */
using System;
using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// The class declares no members besides its constructor. Everything it defines is written into
    /// inherited state, so its whole effect happens while an instance is being constructed.
    /// </summary>
    public class BordeauxColorTheme : StandardSerializableColorTheme
    {
        /// <summary>
        /// Order matters in several places. Some assignments read properties or group fields set
        /// earlier in this constructor, such as LightLine, DarkLine, FormBackground,
        /// MailHeaderConversationCountBackground and the calendar and grid Background values.
        /// Moving a reading line above the line that sets its source would make it pick up whatever
        /// value was there before.
        /// </summary>
        public BordeauxColorTheme()
        {
			// The same number 8 also appears in ChatMessageSendButtonCornerRadius and
			// AccountWizardBoxSpacing, but each is a separate literal. Changing one of them leaves
			// the others as they are.
			RoundedCornersRadius = 8;

            // This is the shared accent for links, focus borders, unread markers, header fonts,
            // selections, the scrollbar thumb and checked or hovered buttons, so editing it
            // recolours all of them at once. A few places below use the literal (119, 21, 30)
            // instead, one lower in blue, and those do not follow changes to this local.
            var colorTintPrimary = Color.FromArgb(119, 21, 31);

			// Background #ffeaec
			// Red #77151f
			FormBackground = Color.FromArgb(255, 234, 236);
			FormForeground = Color.FromArgb(0, 0, 0);
			// Assigns the buttonColors group here, while that group's own fields are only filled
			// further down in the Buttons region.
			FormCaptionButtonColors = buttonColors;
			// The caption-button states use a light blue for pressed and a neutral grey for hover
			// and checked rather than anything derived from the accent.
			FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);
			FormCaptionButtonBackgroundOver = Color.FromArgb(225, 225, 225);
			FormCaptionButtonBackgroundChecked = Color.FromArgb(225, 225, 225);
			FormHeader = Color.Transparent;
            SendMailFormBackground = Color.FromArgb(255, 234, 236);
            ReadMailFormBackground = Color.FromArgb(255, 234, 236);
			MainFormBackgroundStart = Color.FromArgb(255, 234, 236);
			MainFormBackgroundEnd = Color.FromArgb(255, 234, 236);
			MainFormHeader = Color.Transparent;
            Link = colorTintPrimary;
			// BorderLine and DarkLine are neutral greys. LightLine is the rose (198, 131, 139)
			// that is used for most divider lines in this theme.
			BorderLine = Color.FromArgb(180, 180, 180);
			DarkLine = Color.FromArgb(204, 204, 204);
			// MailHeaderConversationLine, ChatDateSeparatorLine, AddItemLineColor and both
			// account-wizard box borders read this property. Many other places write the same
			// triple as a literal, so changing it here moves only the readers.
			LightLine = Color.FromArgb(198, 131, 139);
			MainFormInformationBarBackground = Color.FromArgb(255, 234, 236);
			AntiphishingBarBackground = Color.White;
			ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;
            GroupHeaderBackground = Color.FromArgb(198, 131, 139);
			GroupHeaderForeground = Color.White;
			WizardHeaderBackground = Color.White;
			WizardHeaderForeground = Color.FromArgb(0, 0, 0);
            MessagesMultilineFirstLineColor = colorTintPrimary;
            MessagesMultilineSecondLineColor = Color.FromArgb(50, 50, 50);
            MessagesMultilineThirdLineColor = Color.FromArgb(93, 93, 93);
            MessagesMultilineTimeColor = colorTintPrimary;
            // A chained assignment evaluates right to left, so start and end both receive (255,
            // 217, 222). Many Start/End pairs further down are made equal the same way.
            MessagesUnreadBackgroundStart = MessagesUnreadBackgroundEnd = Color.FromArgb(255, 217, 222);
            SearchBoxActiveBorderColor = Color.FromArgb(208, 230, 254);
            MailHeaderBackground = Color.FromArgb(255, 224, 227);
            MailHeaderLink = colorTintPrimary;
            MailSubject = Color.FromArgb(0, 0, 0);
            MailHeaderForeground = Color.FromArgb(109, 109, 109);
            MailBackground = Color.FromArgb(255, 234, 236);
			MessagePanelBackground = Color.FromArgb(255, 234, 236);
			// Reads LightLine, so this line has to stay after the LightLine assignment above.
			MailHeaderConversationLine = LightLine;
			MailHeaderConversationCountBackground = Color.FromArgb(255, 234, 236);
			MailHeaderConversationCountBackgroundHover = colorTintPrimary;
			MailHeaderConversationCountForeground = Color.Black;
			MailHeaderConversationCountForegroundHover = Color.White;
			FocusedInputControlBorder = colorTintPrimary;
			// Reads DarkLine, which is (204, 204, 204) from the assignment above.
			UnfocusedInputControlBorder = DarkLine;
			SpinningWheelForeground = colorTintPrimary;
			MessagesUnreadMarkerColor = colorTintPrimary;
            MainFormGridSnoozeFontColor = colorTintPrimary;
			TextBoxContactForeground = Color.Black;
			TextBoxContactBackground = Color.FromArgb(255, 234, 236);
			TextBoxContactBorder = colorTintPrimary;
			ChatMessageSendButtonCornerRadius = 8;
			ChatDateSeparatorLine = LightLine;
			// These two lines copy the conversation-count background and foreground set just
			// above, so they must stay after those assignments. Changing either source also
			// changes the chat date separator.
			ChatDateSeparatorBackground = MailHeaderConversationCountBackground;
			ChatDateSeparatorForeground = MailHeaderConversationCountForeground;
            ChatSelectedMessageBackColor = Color.FromArgb(222, 212, 213);
            // Reads FormBackground from the top of the constructor, giving the same pink (255,
            // 234, 236).
            ChatMessageMenuBackground = FormBackground;

			// All three normal header stages are the background pink, the hovered stages a deeper
			// rose (220, 179, 184) and the pressed stages the LightLine rose. Within each state
			// every stage is the same colour.
			dataGridHeaderColors.GridHeaderStart = Color.FromArgb(255, 234, 236);
			dataGridHeaderColors.GridHeaderMiddle = Color.FromArgb(255, 234, 236);
			dataGridHeaderColors.GridHeaderEnd = Color.FromArgb(255, 234, 236);
			dataGridHeaderColors.GridHeaderHoveredStart = Color.FromArgb(220, 179, 184);
			dataGridHeaderColors.GridHeaderHoveredMiddle = Color.FromArgb(220, 179, 184);
			dataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(220, 179, 184);
			dataGridHeaderColors.GridHeaderPressedStart = Color.FromArgb(198, 131, 139);
			dataGridHeaderColors.GridHeaderPressedMiddle = Color.FromArgb(198, 131, 139);
			dataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(198, 131, 139);
            dataGridHeaderColors.GridHeaderFontColor = colorTintPrimary;
            // Each chained line gives both named members the value on its right: the accent for
            // the select and sort fonts, and the rose (198, 131, 139) for their hovered fonts.
            dataGridHeaderColors.GridMultilineHeaderSelectFontColor = dataGridHeaderColors.GridMultilineHeaderSortFontColor = colorTintPrimary;
            dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(198, 131, 139);
            dataGridHeaderColors.GridHeaderBorder = Color.FromArgb(198, 131, 139);

            dataGridColors.Background = Color.FromArgb(255, 234, 236);
            // Differs from the grid Background (255, 234, 236) by -3, -14 and -13 per channel,
            // making a slightly deeper pink.
            dataGridColors.OddItemBackground = Color.FromArgb(252, 220, 223);
            dataGridColors.SelectedItemBackgroundStart = dataGridColors.SelectedItemBackgroundEnd = colorTintPrimary;
            // (222, 212, 213) is the greyish pink used for every inactive selection in this theme:
            // grid rows, sub-items, tree items and the chat selected message.
            dataGridColors.SelectedItemBackgroundInactiveStart = dataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(222, 212, 213);
			dataGridColors.FocusedItemBackgroundStart = dataGridColors.FocusedItemBackgroundEnd = colorTintPrimary;
            dataGridColors.SelectedItemFontColor = Color.White;
            dataGridColors.GridColor = Color.FromArgb(255, 234, 236);
            dataGridColors.SelectedItemBorder = colorTintPrimary;
            dataGridColors.DisabledItemBorder = Color.Transparent;

            // Uses the same grey (124, 122, 118) as the normal background of
            // nonToolStripButtonColors further down.
            MainFormGridConversationCountBackground = Color.FromArgb(124, 122, 118);
            MainFormGridConversationCountForeground = Color.White;
            MainFormGridHeaderImageTintColor = colorTintPrimary;
            MainFormGridImageTintColor = Color.FromArgb(150, 150, 150);

            #region DataGrid

            dataGridColors.UseRoundedCornersForDatagridSelection = false;
            // Sub-items get their own rose (227, 195, 198). Selected and focused sub-items reuse
            // the accent and inactive ones the shared inactive pink.
            dataGridColors.SubItemsBackgroundStart = dataGridColors.SubItemsBackgroundEnd = Color.FromArgb(227, 195, 198);
            dataGridColors.SubItemsSelectedBackgroundStart = dataGridColors.SubItemsSelectedBackgroundEnd = colorTintPrimary;
            dataGridColors.SubItemsFocusedBackgroundStart = dataGridColors.SubItemsFocusedBackgroundEnd = colorTintPrimary;
            dataGridColors.SubItemsBackgroundInactiveStart = dataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(222, 212, 213);
            // Reads dataGridColors.Background, set to the page pink above, so group rows match the
            // grid until that value changes.
            dataGridColors.GroupsBackgroundStart = dataGridColors.GroupsBackgroundEnd = dataGridColors.Background;
            dataGridColors.GroupsForeground = colorTintPrimary;
            dataGridColors.GroupsBorder = Color.FromArgb(198, 131, 139);
            dataGridColors.GroupsItemsCount = colorTintPrimary;
            dataGridColors.GroupsSelectedBackgroundStart = dataGridColors.GroupsSelectedBackgroundEnd = colorTintPrimary;
            dataGridColors.GroupsSelectedForeground = Color.White;
            dataGridColors.GroupsFocusedBackgroundStart = dataGridColors.GroupsFocusedBackgroundEnd = colorTintPrimary;
            // This yellow-olive triple is the only colour of its kind in the grid group and is not
            // tied to the accent.
            dataGridColors.SelectedItemHighlightColor = Color.FromArgb(162, 162, 10);
            dataGridColors.AddItemLineColor = LightLine;
            dataGridColors.AddItemLineForeColor = colorTintPrimary;

            #endregion

            #region Main Form Sidebar

            SidebarMinimizedBackgroundStart = Color.Transparent;
            SidebarMinimizedBackgroundEnd = Color.Transparent;
            SidebarMaximizedBackgroundStart = Color.Transparent;
            SidebarMaximizedBackgroundEnd = Color.Transparent;
            SidebarContactDetailsCaptionForeground = Color.FromArgb(0, 0, 0);
            // Uses (119, 21, 30), not colorTintPrimary, so edits to the accent local do not reach
            // it.
            SidebarBoxHeaderFontColor = Color.FromArgb(119, 21, 30);
            SidebarBoxExpandedHeaderStart = Color.Transparent;
            SidebarBoxExpandedHeaderEnd = Color.Transparent;
            SidebarBoxSettingsIconOverColor = colorTintPrimary;
            SidebarBoxSettingsIconColor = Color.FromArgb(220, 83, 126);
            SidebarBoxHeaderFontSizeFactor = 0;

            // Copies the message-list line and time colours set earlier, so sidebar grid text
            // matches the message list. These lines must stay below the Messages assignments.
            SidebarGridFirstLineColor = MessagesMultilineFirstLineColor;
            SidebarGridSecondLineColor = MessagesMultilineSecondLineColor;
            SidebarGridTimeColor = MessagesMultilineTimeColor;
            #endregion

            #region Popup form colors

            // Background start, end and border are all white, so the popup border has the same
            // colour as its fill.
            PopupFormBackgroundStart = Color.White;
            PopupFormBackgroundEnd = Color.White;
            PopupFormBorder = Color.White;
            PopupFormForeground = Color.FromArgb(41, 41, 41);

            #endregion

            #region Tree colors

            // First-level nodes and the "show more" link use the accent. Active selection is
            // accent with white text, and inactive selection is the shared greyish pink with black
            // text.
            treeViewColors.FirstLevelForeground = colorTintPrimary;
            treeViewColors.Foreground = Color.Black;
            treeViewColors.SelectedInactiveItemForeground =  Color.Black;
            treeViewColors.SelectedItemForeground = Color.White;
            treeViewColors.SelectedItemBackgroundStart = colorTintPrimary;
            treeViewColors.SelectedItemBackgroundEnd = colorTintPrimary;
            treeViewColors.SelectedItemBorder = Color.Transparent;
            treeViewColors.SelectedInactiveItemBackgroundStart = Color.FromArgb(222, 212, 213);
            treeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(222, 212, 213);
            treeViewColors.SelectedInactiveItemBorder = Color.Transparent;
            treeViewColors.NodeShowMoreForeground = colorTintPrimary;
            treeViewColors.UseRoundedCornersForSelection = false;

            #endregion

            #region Email client menu

            // Unread counts draw no background. Normal counts use the accent, while the warning
            // count and AccountWarning share (220, 20, 60), and the account-warning hover turns
            // grey.
            UnreadCountBackground = Color.Transparent;
            UnreadCountWarningBackground = Color.Transparent;
            UnreadCountForeground = colorTintPrimary;
            UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);
            AccountWarning = Color.FromArgb(220, 20, 60);
            AccountWarningHover = Color.Gray;
            #endregion

            #region Account Wizard

            AccountWizardBoxBackground = Color.Transparent;
            // AccountWizardBoxHeaderExpanded is Transparent. wizardCardsColors.Background reads it
            // later, so a change here also reaches the wizard cards.
            AccountWizardBoxHeaderExpanded = Color.Transparent;
            AccountWizardBoxHeaderCollapsed = Color.Transparent;
            AccountWizardBoxBorderCollapsed = LightLine;
            AccountWizardBoxBorderExpanded = LightLine;
            AccountWizardBoxSpacing = 8;
            #endregion

            #region Message Attachment control

            // The chained assignment gives both attachment kinds a radius of 100, while categories
            // get 4.
            AttachmentCornerRadius = MessageDetailAttachmentCornerRadius = 100;
            CategoryCornerRadius = 4;
            AttachmentText = Color.Black;
            AttachmentBackground = MessageDetailAttachmentBackground = Color.FromArgb(255, 234, 236);
            AttachmentsInactiveArrows= colorTintPrimary;
            AttachmentBorder = MessageDetailAttachmentBorder= Color.FromArgb(205, 205, 205);
            AttachmentSelectedBorder = MessageDetailAttachmentSelectedBorder = Color.FromArgb(153, 153, 153);
            AttachmentSelectedBackground = MessageDetailAttachmentSelectedBackground = colorTintPrimary;
            AttachmentSelectedText = MessageDetailAttachmentSelectedText = Color.White;
            #endregion

            #region Notification window

            // Normal and over icon colours are both the accent, so hovering does not change the
            // icon colour.
            NotificationWindowHeaderIconColor = colorTintPrimary;
            NotificationWindowHeaderIconOverColor = colorTintPrimary;
            NotificationWindowHeaderForeground = Color.FromArgb(0, 0, 0);
            NotificationWindowForeground = Color.FromArgb(0, 0, 0);

            NotificationWindowBackgroundStart = Color.White;
            NotificationWindowBackgroundEnd = Color.White;
            NotificationWindowHeaderStart = Color.FromArgb(255, 234, 236);
            NotificationWindowHeaderEnd = Color.FromArgb(255, 234, 236);
            // Both borders use the (119, 21, 30) literal rather than the accent local.
            NotificationWindowHeaderBorder = Color.FromArgb(119, 21, 30);
            NotificationWindowBorder = Color.FromArgb(119, 21, 30);
            NotificationWindowBackgroundGradientAngle = 90;
            NotificationWindowUseRoundedCorners = true;
            #endregion

            #region CalendarColors

            calendarColors.MainNavigationBackground = Color.FromArgb(255, 234, 236);
            calendarColors.HeaderBackgroundStart = Color.FromArgb(255, 234, 236);
            calendarColors.HeaderBackgroundEnd = Color.FromArgb(255, 234, 236);
            calendarColors.HoursBackground = Color.FromArgb(255, 234, 236);
            calendarColors.AllDayBackground = Color.FromArgb(255, 234, 236);
            // Today's header uses the rose (198, 131, 139) with white text. The next line makes
            // the month-view today border read TodayHeaderBackgroundEnd.
            calendarColors.TodayHeaderBackgroundStart = Color.FromArgb(198, 131, 139);
            calendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(198, 131, 139);
            calendarColors.MonthViewTodayBorder = calendarColors.TodayHeaderBackgroundEnd;
            calendarColors.HeaderFontColor = colorTintPrimary;
            calendarColors.TodayHeaderFontColor = Color.White;
            calendarColors.SubheaderBackground = Color.FromArgb(255, 234, 236);
            calendarColors.Background = Color.FromArgb(255, 234, 236);
            // Reads calendarColors.Background from the line above. Non-working hours get a lighter
            // pink (255, 245, 246).
            calendarColors.WorkingHoursBackground = calendarColors.Background;
            calendarColors.NonWorkingHoursBackground = Color.FromArgb(255, 245, 246);
            calendarColors.HoursFontColor = Color.FromArgb(120, 120, 120);
            calendarColors.AllDayFontColor = Color.FromArgb(120, 120, 120);
            calendarColors.SelectedDayBackground = Color.FromArgb(198, 131, 139);
            // Strong and dark grid lines share (229, 185, 184), while light and very light share
            // (229, 212, 211).
            calendarColors.GridStrongLine = Color.FromArgb(229, 185, 184);
            calendarColors.GridLightLine = Color.FromArgb(229, 212, 211);
            calendarColors.GridVeryLightLine = Color.FromArgb(229, 212, 211);
            calendarColors.GridDarkLine = Color.FromArgb(229, 185, 184);
            calendarColors.MonthViewDayHeaderFontColor = colorTintPrimary;
            calendarColors.MonthViewDayHeaderStart = Color.FromArgb(255, 234, 236);
            calendarColors.MonthViewDayHeaderEnd = Color.FromArgb(255, 234, 236);
            calendarColors.HeaderBorder = Color.FromArgb(198, 131, 139);
            calendarColors.CurrentTimeLine = Color.FromArgb(255, 69, 0);
            calendarColors.EvenMonthBackground = Color.FromArgb(255, 234, 236);
            calendarColors.RenderEventInvitationsBorders = true;
            calendarColors.RenderEventBorders = true;
            calendarColors.HeaderTodayCircleFontColor = Color.White;
            calendarColors.HeaderTodayCircleColor = colorTintPrimary;
            calendarColors.TodayLinkColor = colorTintPrimary;
            calendarColors.MoreEventsLinkColor = colorTintPrimary;
            calendarColors.UseTransparencyForUnselectedEvents = false;
            calendarColors.UseLinearGradientsForEvents = false;
            calendarColors.AllAttendeesFreebusyBackground = Color.LightGray;

            // Reads FormBackground, giving the pink (255, 234, 236).
            CalendarTasksHeaderBackground = FormBackground;
            CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);
			#endregion

			#region Date selector colors

			DateSelectorForeground = Color.FromArgb(0, 0, 0);
			DateSelectorInactiveForeground = Color.FromArgb(109, 109, 109);
			DateSelectorSelectionBorder = colorTintPrimary;
			// Selection has a white fill with an accent border, and inactive dates use the same
			// grey (109, 109, 109) as the mail header foreground.
			DateSelectorSelectionBackgroundStart = Color.White;
			DateSelectorSelectionBackgroundEnd = Color.White;
			UseRoundedCornersForDateSelector = false;

			#endregion

			#region Business cards colors

			// These business-card values are in place before wizardCardsColors.ReadFrom is called
			// with this group below.
			businessCardsColors.CardsBorder = Color.FromArgb(229, 185, 184);
			businessCardsColors.CardsForeground = Color.Black;
			businessCardsColors.CardsSelectedBorder = colorTintPrimary;
			businessCardsColors.CardsSelectedBackground = Color.FromArgb(198, 131, 139);
			businessCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(240, 208, 211);
			businessCardsColors.Background = Color.FromArgb(255, 234, 236);
			businessCardsColors.CardsBackground = Color.FromArgb(255, 234, 236);
			businessCardsColors.CardsHorizontalLine = Color.Transparent;

			#endregion

			#region Contacts selector

			ContactsSelectorItemBackground = colorTintPrimary;
			ContactsSelectorItemForeground = Color.White;

			#endregion

			#region Widget colors

			WidgetHeaderStart = Color.FromArgb(248, 248, 248);
			WidgetHeaderEnd = Color.FromArgb(248, 248, 248);
			WidgetHeaderFontColorDark = Color.FromArgb(0, 0, 0);
			WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);
			WidgetBackgroundStart = Color.White;
			WidgetBackgroundEnd = Color.White;
			WidgetBorder = Color.FromArgb(204, 207, 207);

			#endregion

			#region Progress bar and scrollbar

			ProgressBarInfiniteProgress = Color.FromArgb(211, 211, 211);
			ProgressBarInfiniteProgressBackground = colorTintPrimary;
			ProgressBarProgress = Color.FromArgb(255, 148, 0);
			ScrollbarThumb = colorTintPrimary;
			ScrollbarThumbHover = Color.FromArgb(198, 131, 139);

			#endregion

			#region Tab pages & tabs

			TabPageForeColor = Color.Black;
			TabPageBackColor = Color.FromArgb(255, 234, 236);
			tabColors.TabInactiveForeColor = Color.Black;
			tabColors.TabInactiveBackColor = Color.Transparent;
			tabColors.TabHoverForeColor = Color.Black;
			tabColors.TabHoverBackColor = Color.Transparent;
			tabColors.TabBackColor = Color.Transparent;
			tabColors.TabForeColor = Color.Black;
			tabColors.TabUnderlineColor = colorTintPrimary;
			#endregion

			#region Wizard card colors
			// Called once the business-card block above is filled. The three overrides after it
			// come later so the call does not replace them.
			wizardCardsColors.ReadFrom(businessCardsColors);
			wizardCardsColors.CardsBorder = Color.Transparent;
			// Reads AccountWizardBoxHeaderExpanded, which is Color.Transparent, so the wizard card
			// background is transparent too.
			wizardCardsColors.Background = AccountWizardBoxHeaderExpanded;
			wizardCardsColors.CardsBackground = Color.Transparent;
			#endregion

			#region Buttons

			// Plain buttons are transparent with black text at rest and become accent with white
			// text when hovered or checked. Every border state is transparent.
			buttonColors.ButtonBackColor = Color.Transparent;
			buttonColors.ButtonTextColor = Color.FromArgb(0, 0, 0);
			buttonColors.ButtonHoverBackColor = colorTintPrimary;
			buttonColors.ButtonHoverTextColor = Color.White;
			buttonColors.ButtonBorderColor = Color.Transparent;
			buttonColors.ButtonBorderHoverColor = Color.Transparent;
			buttonColors.ButtonBorderCheckedColor = Color.Transparent;
			buttonColors.ButtonBorderPressedColor = Color.Transparent;
			buttonColors.ButtonBorderDisabledColor = Color.Transparent;
			buttonColors.ButtonCheckedBackColor = colorTintPrimary;
			buttonColors.ButtonCheckedTextColor = Color.White;
			// (94, 9, 18) is darker than the accent (119, 21, 31) in each channel. Both
			// highlighted groups reuse it for their pressed state.
			buttonColors.ButtonPressedBackColor = Color.FromArgb(94, 9, 18);
			buttonColors.ButtonPressedTextColor = Color.White;
			buttonColors.ButtonDisabledBackColor = Color.Transparent;
			buttonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
			// Every invert flag in this group is true, for all states and for both the image and
			// the drop-down arrow.
			buttonColors.ButtonInvertImage = true;
			buttonColors.ButtonCheckedInvertImage = true;
			buttonColors.ButtonPressedInvertImage = true;
			buttonColors.ButtonHoverInvertImage = true;
			buttonColors.ButtonInvertDropDownArrow = true;
			buttonColors.ButtonCheckedInvertDropDownArrow = true;
			buttonColors.ButtonPressedInvertDropDownArrow = true;
			buttonColors.ButtonHoverInvertDropDownArrow = true;

			// Highlighted buttons start in the accent with white text, the reverse of the plain
			// group's resting state.
			highlightedButtonColors.ButtonBackColor = colorTintPrimary;
			highlightedButtonColors.ButtonTextColor = Color.White;
			// The hover shade (102, 18, 27) lies between pressed and the accent in every channel:
			// 94 < 102 < 119, 9 < 18 < 21 and 18 < 27 < 31.
			highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(102, 18, 27);
			highlightedButtonColors.ButtonHoverTextColor = Color.White;
			highlightedButtonColors.ButtonBorderColor = Color.Transparent;
			highlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
			highlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
			highlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
			highlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
			highlightedButtonColors.ButtonCheckedBackColor = colorTintPrimary;
			highlightedButtonColors.ButtonCheckedTextColor = Color.White;
			highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(94, 9, 18);
			highlightedButtonColors.ButtonPressedTextColor = Color.White;
			// The disabled state keeps the accent background, and only the text turns grey (128,
			// 128, 128).
			highlightedButtonColors.ButtonDisabledBackColor = colorTintPrimary;
			highlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
			highlightedButtonColors.ButtonInvertImage = true;
			highlightedButtonColors.ButtonCheckedInvertImage = true;
			highlightedButtonColors.ButtonPressedInvertImage = true;
			highlightedButtonColors.ButtonHoverInvertImage = true;
			highlightedButtonColors.ButtonInvertDropDownArrow = true;
			highlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
			highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
			highlightedButtonColors.ButtonHoverInvertDropDownArrow = true;

			#endregion

			#region ToolStrip Colors

			#region Common

			toolStripColors.SeparatorColor = Color.FromArgb(189, 189, 189);
            #endregion

            #region Non ToolStrip buttons

            // This is a neutral grey ladder: resting (124, 122, 118), hover and checked (99, 98,
            // 94), pressed (74, 73, 70). Each step is about 25 darker per channel.
            nonToolStripButtonColors.ButtonBackColor = Color.FromArgb(124, 122, 118);
            nonToolStripButtonColors.ButtonTextColor = Color.White;
            nonToolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(99, 98, 94);
            nonToolStripButtonColors.ButtonHoverTextColor = Color.White;
            nonToolStripButtonColors.ButtonBorderColor = Color.Transparent;
            nonToolStripButtonColors.ButtonBorderHoverColor = Color.Transparent;
            nonToolStripButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            nonToolStripButtonColors.ButtonBorderPressedColor = Color.Transparent;
            nonToolStripButtonColors.ButtonBorderDisabledColor = Color.Transparent;
            nonToolStripButtonColors.ButtonCheckedBackColor = Color.FromArgb(99, 98, 94);
            nonToolStripButtonColors.ButtonCheckedTextColor = Color.White;
            nonToolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(74, 73, 70);
            nonToolStripButtonColors.ButtonPressedTextColor = Color.White;
            nonToolStripButtonColors.ButtonDisabledBackColor = Color.FromArgb(225, 225, 225);
            nonToolStripButtonColors.ButtonDisabledTextColor = Color.FromArgb(70, 70, 70);
            nonToolStripButtonColors.ButtonInvertImage = true;
            nonToolStripButtonColors.ButtonCheckedInvertImage = true;
            nonToolStripButtonColors.ButtonPressedInvertImage = true;
            nonToolStripButtonColors.ButtonHoverInvertImage = true;
            nonToolStripButtonColors.ButtonInvertDropDownArrow = true;
            nonToolStripButtonColors.ButtonCheckedInvertDropDownArrow = true;
            nonToolStripButtonColors.ButtonPressedInvertDropDownArrow = true;
            nonToolStripButtonColors.ButtonHoverInvertDropDownArrow = true;

            nonToolStripHighlightedButtonColors.ButtonBackColor = colorTintPrimary;
            nonToolStripHighlightedButtonColors.ButtonTextColor = Color.White;
            nonToolStripHighlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(102, 18, 27);
            nonToolStripHighlightedButtonColors.ButtonHoverTextColor = Color.White;
            nonToolStripHighlightedButtonColors.ButtonBorderColor = Color.Transparent;
            nonToolStripHighlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
            nonToolStripHighlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            nonToolStripHighlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
            nonToolStripHighlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
            // Checked uses the hover shade (102, 18, 27) here, whereas highlightedButtonColors
            // sets its checked state to the accent.
            nonToolStripHighlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(102, 18, 27);
            nonToolStripHighlightedButtonColors.ButtonCheckedTextColor = Color.White;
            nonToolStripHighlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(94, 9, 18);
            nonToolStripHighlightedButtonColors.ButtonPressedTextColor = Color.White;
            nonToolStripHighlightedButtonColors.ButtonDisabledBackColor = colorTintPrimary;
            nonToolStripHighlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
            nonToolStripHighlightedButtonColors.ButtonInvertImage = true;
            nonToolStripHighlightedButtonColors.ButtonCheckedInvertImage = true;
            nonToolStripHighlightedButtonColors.ButtonPressedInvertImage = true;
            nonToolStripHighlightedButtonColors.ButtonHoverInvertImage = true;
            nonToolStripHighlightedButtonColors.ButtonInvertDropDownArrow = true;
            nonToolStripHighlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
            nonToolStripHighlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
            nonToolStripHighlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
            #endregion

            #region Sidebar

            // At rest, sidebar buttons show rose text on the pink page. On hover, the background
            // becomes that rose and the text turns to the accent.
            sidebarButtonColors.ButtonBackColor = Color.FromArgb(255, 234, 236);
            sidebarButtonColors.ButtonTextColor = Color.FromArgb(198, 131, 139);
            sidebarButtonColors.ButtonHoverBackColor = Color.FromArgb(198, 131, 139);
            sidebarButtonColors.ButtonHoverTextColor = colorTintPrimary;
            // These locals are taken from sidebarButtonColors just before the chained statement
            // below, which uses them as assignment targets.
            var colors = sidebarButtonColors;
            var colors2 = sidebarButtonColors;
            var colors3 = sidebarButtonColors;
			// The chain evaluates right to left and assigns Color.Transparent to each of the five
			// border-colour targets named in it.
			sidebarButtonColors.ButtonBorderPressedColor = sidebarButtonColors.ButtonBorderDisabledColor = 
                colors3.ButtonBorderCheckedColor = colors.ButtonBorderColor = colors2.ButtonBorderHoverColor = Color.Transparent;
            sidebarButtonColors.ButtonCheckedBackColor = Color.FromArgb(198, 131, 139);
            sidebarButtonColors.ButtonCheckedTextColor = colorTintPrimary;
            sidebarButtonColors.ButtonPressedBackColor = Color.FromArgb(225, 225, 225);
            sidebarButtonColors.ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            sidebarButtonColors.ButtonDisabledBackColor = Color.FromArgb(255, 234, 236);
            sidebarButtonColors.ButtonDisabledTextColor = Color.White;
            sidebarButtonColors.ButtonInvertImage = true;
            sidebarButtonColors.ButtonCheckedInvertImage = true;
            sidebarButtonColors.ButtonPressedInvertImage = true;
            sidebarButtonColors.ButtonHoverInvertImage = true;
            sidebarButtonColors.ButtonInvertDropDownArrow = true;
            sidebarButtonColors.ButtonCheckedInvertDropDownArrow = true;
            sidebarButtonColors.ButtonPressedInvertDropDownArrow = true;
            // This is the only invert flag in the sidebar group set to false.
            sidebarButtonColors.ButtonHoverInvertDropDownArrow = false;
            sidebarButtonColors.ButtonUnderline = Color.Transparent;
            var colors4 = sidebarButtonColors;
            var colors5 = sidebarButtonColors;
            // The resting underline is transparent, while hover, checked and pressed underlines
            // take the accent, assigned through the locals and the field in one chain.
            sidebarButtonColors.ButtonHoverUnderline = colors4.ButtonCheckedUnderline = colors5.ButtonPressedUnderline = colorTintPrimary;

            #endregion

            #region Menu

            // The menu is white with a light grey border. Pressed and selected items use the rose
            // (198, 131, 139) with white text, and the separator uses that same rose.
            MenuColors.MenuBackColor = Color.White;
            MenuColors.MenuBorder = Color.FromArgb(221, 221, 221);
            MenuColors.MenuItemBorder = Color.Transparent;
            MenuColors.MenuItemPressedBackColor = Color.FromArgb(198, 131, 139);
            MenuColors.MenuItemSelectedBackColor = Color.FromArgb(198, 131, 139);
            MenuColors.MenuItemTextColor = Color.FromArgb(0, 0, 0);
            MenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);
            MenuColors.MenuItemPressedTextColor = Color.White;
            MenuColors.MenuItemSelectedTextColor = Color.White;
            // Only the selected state inverts the item image. The expand arrow is inverted for
            // both pressed and selected items, and resting items invert nothing.
            MenuColors.MenuItemInvertImage = false;
            MenuColors.MenuItemPressedInvertImage = false;
            MenuColors.MenuItemSelectedInvertImage = true;
            MenuColors.MenuItemInvertExpandArrow = false;
            MenuColors.MenuItemPressedInvertExpandArrow = true;
            MenuColors.MenuItemSelectedInvertExpandArrow = true;
            MenuColors.SeparatorColor = Color.FromArgb(198, 131, 139);
            #endregion 
            #endregion

            #region Underlined buttons

            ((RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors)underlinedButtonColors).ReadFrom(buttonColors);

            // The locals are reassigned from underlinedButtonColors after the ReadFrom call with
            // buttonColors above. Each statement below overrides selected values of that group
            // afterwards.
            colors4 = underlinedButtonColors;
            colors = underlinedButtonColors;
            colors2 = underlinedButtonColors;
            // Hover, pressed and disabled backgrounds become Transparent first.
            underlinedButtonColors.ButtonHoverBackColor = underlinedButtonColors.ButtonPressedBackColor = underlinedButtonColors.ButtonDisabledBackColor = Color.Transparent; 
            // Reads ButtonDisabledBackColor, which is now Transparent, so the resting and checked
            // backgrounds also become Transparent. All five background states end up transparent.
            colors2.ButtonBackColor = colors.ButtonCheckedBackColor = colors4.ButtonCheckedBackColor = underlinedButtonColors.ButtonDisabledBackColor;

            colors3 = underlinedButtonColors;
            colors4 = underlinedButtonColors;
            colors = underlinedButtonColors;
            colors2 = underlinedButtonColors;
            // Resting and pressed split lines are set to Transparent first. The next line then
            // copies the resting one into hover and checked, so all four split-line colours are
            // transparent.
            colors2.ButtonDropDownSplitLineColor = colors.ButtonDropDownSplitLinePressedColor = Color.Transparent;
            colors3.ButtonDropDownSplitLineHoverColor = colors4.ButtonDropDownSplitLineCheckedColor = colors2.ButtonDropDownSplitLineColor;

            colors2 = underlinedButtonColors;
            colors = underlinedButtonColors;
            // The hover, checked and pressed text colours all become black through a single
            // right-to-left chain.
            colors2.ButtonHoverTextColor = colors.ButtonCheckedTextColor = colors.ButtonPressedTextColor = Color.Black;
            // With the resting underline transparent and the three active underlines set to the
            // accent next, only the active states show an underline.
            underlinedButtonColors.ButtonUnderline = Color.Transparent;

            colors4 = underlinedButtonColors;
            colors = underlinedButtonColors;
            underlinedButtonColors.ButtonHoverUnderline = colors4.ButtonCheckedUnderline = colors.ButtonPressedUnderline = colorTintPrimary;

            #endregion

            #region Inherit

            // Called once every explicit group assignment above is done and before the last few
            // values below are set.
            InheritColors();

            #endregion

            // This value and the grid RSVP border are set after InheritColors. The border reads
            // MessagesMultilineThirdLineColor, which is (93, 93, 93).
            CategoryTabUnreadCountBadgeForeground = colorTintPrimary;
            dataGridColors.FolderNameRSVPBorderColor = MessagesMultilineThirdLineColor;

            // Built from menuColors only after the Menu region above has filled the menu values.
            renderer = new ContextMenuStripColors.ThemeToolStripRenderer(menuColors);

            AIChatSuggestionBackground = System.Drawing.Color.White;
            // Reads the hover back colour through ToolStripColors.ButtonColors at this point,
            // after InheritColors and every group above have run.
            AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // This is the last statement, so every value written above, including those from the
            // ReadFrom and InheritColors calls, is already in place when it runs.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);
        }
    }
}
