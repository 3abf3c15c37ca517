/*
 * Builds one complete colour theme inside a single constructor by assigning fixed Color values,
 * radii and rendering flags to members inherited from StandardSerializableColorTheme and to its
 * nested colour groups (grid, tree view, calendar, cards, buttons, menus and more). The order of
 * assignments matters: several members are copied from ones set earlier, and whole groups are
 * seeded with ReadFrom from groups configured above before their own differences are applied.
 * Three local colours are reused across sections. After the main block it calls InheritColors(),
 * overrides the option selector buttons, creates the menu renderer from menuColors, and finally
 * calls CheckAllColorsAssigned with DefaultColorTheme.Instance.
 */
using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
	/// <summary>
	/// Adds no members of its own; all of its content is the state left by the constructor.
	/// </summary>
	public class MysticColorTheme : StandardSerializableColorTheme
	{
		/// <summary>
		/// Runs strictly top to bottom, with later lines reading values written by earlier ones, so
		/// moving a block can silently change a copied colour.
		/// </summary>
		public MysticColorTheme()
		{
			// Derived colour helpers for composite elements below
			Color lightBg    = Color.FromArgb(235, 235, 235);
			// Used for the resting, hover, checked and pressed text of the standard buttons and
			// for non-toolstrip button text.
			Color textDark   = Color.FromArgb(40, 40, 40);
			// Feeds the pressed grid header and the highlighted button background;
			// SearchBoxActiveBorderColor and ProgressBarProgress repeat the same literal rather
			// than this local, so editing only the local leaves those two unchanged.
			Color accentDark = Color.FromArgb(255, 148, 0);

			#region Colors

			#region Form

			// Must stay ahead of ChatMessageSendButtonCornerRadius further down, which copies this
			// value (8) rather than restating it.
			RoundedCornersRadius = 8;
			
			FormBackground          = Color.FromArgb(220, 231, 236);
			FormForeground          = Color.FromArgb(0, 0, 0);
			// Hands over the buttonColors object at this point; its individual members are only
			// filled in under Standard Buttons.
			FormCaptionButtonColors = buttonColors;
			FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);
			FormCaptionButtonBackgroundOver = Color.FromArgb(225, 225, 225);
			FormCaptionButtonBackgroundChecked = Color.FromArgb(225, 225, 225);
			// Transparent lets the header show the form background underneath.
			FormHeader              = Color.Transparent;

			SendMailFormBackground = Color.FromArgb(220, 231, 236);
			ReadMailFormBackground = Color.FromArgb(220, 231, 236);

			MainFormBackgroundStart = Color.FromArgb(220, 231, 236);
			MainFormBackgroundEnd   = Color.FromArgb(220, 231, 236);
			MainFormHeader          = Color.Transparent;

			Link = Color.FromArgb(0, 59, 107);

			BorderLine = Color.FromArgb(180, 180, 180);
			DarkLine   = Color.FromArgb(204, 204, 204);
			LightLine  = Color.FromArgb(190, 190, 190);

			MainFormInformationBarBackground = Color.FromArgb(220, 231, 236);
			AntiphishingBarBackground        = Color.FromArgb(255, 255, 255);

			ShowMainFormVerticalSplitterLines = true;
			ShowMainFormHorizontalTopLine     = true;

			MessagesMultilineFirstLineColor  = Color.FromArgb(0, 0, 0);
			MessagesMultilineSecondLineColor = Color.FromArgb(72, 72, 72);
			MessagesMultilineThirdLineColor  = Color.FromArgb(93, 93, 93);
			MessagesMultilineTimeColor       = Color.FromArgb(130, 130, 130);

			// Chained assignment runs right to left, so End is set first and Start receives the
			// same value, giving both ends of the unread background one colour.
			MessagesUnreadBackgroundStart = MessagesUnreadBackgroundEnd = Color.FromArgb(237, 229, 222);

			UseMessagesUnreadColorsByDefault = true;

			// Same ARGB as accentDark, but written as a literal.
			SearchBoxActiveBorderColor = Color.FromArgb(255, 148, 0);

			MailHeaderBackground     = Color.FromArgb(220, 231, 236);
			MailHeaderLink           = Color.FromArgb(0, 59, 107);
			MailSubject              = Color.FromArgb(0, 0, 0);
			MailHeaderForeground     = Color.FromArgb(109, 109, 109);
			MailBackground           = Color.FromArgb(253, 248, 243);
			MessagePanelBackground   = Color.FromArgb(253, 248, 243);
			// Reads LightLine set above, so it becomes (190, 190, 190); this line must stay after
			// the line block.
			MailHeaderConversationLine = LightLine;

			FocusedInputControlBorder   = Color.FromArgb(0, 59, 107);
			// Takes DarkLine from above, (204, 204, 204), so unfocused inputs share the divider
			// colour.
			UnfocusedInputControlBorder = DarkLine;

			SpinningWheelForeground = Color.FromArgb(0, 59, 107);

			TextBoxContactForeground = Color.Black;
			TextBoxContactBackground = Color.FromArgb(220, 231, 236);
			TextBoxContactBorder     = Color.FromArgb(0, 59, 107);

			// Copies RoundedCornersRadius, giving 8 here.
			ChatMessageSendButtonCornerRadius = RoundedCornersRadius;
			ChatDateSeparatorLine = LightLine;
			// MailHeaderConversationCountBackground and MailHeaderConversationCountForeground are
			// not assigned anywhere in this constructor, so these two lines pick up whatever
			// values those members hold on entry.
			ChatDateSeparatorBackground = MailHeaderConversationCountBackground;
			ChatDateSeparatorForeground = MailHeaderConversationCountForeground;
			ChatSelectedMessageBackColor = lightBg;
			// Copies FormBackground, (220, 231, 236), already set at the top of the Form region.
			ChatMessageMenuBackground = FormBackground;

			#region Headers

			// Start, middle and end of each header state are given one value, so each header state
			// fills with a single colour.
			dataGridHeaderColors.GridHeaderStart   = Color.FromArgb(220, 231, 236);
			dataGridHeaderColors.GridHeaderMiddle  = Color.FromArgb(220, 231, 236);
			dataGridHeaderColors.GridHeaderEnd     = Color.FromArgb(220, 231, 236);
			dataGridHeaderColors.GridHeaderHoveredStart  = Color.FromArgb(247, 184, 110);
			dataGridHeaderColors.GridHeaderHoveredMiddle = Color.FromArgb(247, 184, 110);
			dataGridHeaderColors.GridHeaderHoveredEnd    = Color.FromArgb(247, 184, 110);
			// Pressed headers use the shared accent local, (255, 148, 0).
			dataGridHeaderColors.GridHeaderPressedStart  = accentDark;
			dataGridHeaderColors.GridHeaderPressedMiddle = accentDark;
			dataGridHeaderColors.GridHeaderPressedEnd    = accentDark;
			dataGridHeaderColors.GridHeaderFontColor = Color.Black;

			dataGridHeaderColors.GridHeaderBorder = Color.FromArgb(190, 190, 190);

			// Chained assignment gives select and sort the same font colour; the hovered pair on
			// the next line does the same with a lighter blue.
			dataGridHeaderColors.GridMultilineHeaderSelectFontColor = dataGridHeaderColors.GridMultilineHeaderSortFontColor = Color.FromArgb(0, 59, 107);
			dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(0, 87, 158);

			#endregion

			#region Grid

			// Later lines read this value back (group backgrounds), so it has to be set before
			// them.
			dataGridColors.Background        = Color.FromArgb(253, 248, 243);
			dataGridColors.OddItemBackground = Color.FromArgb(248, 248, 248);
			// Each chained pair sets Start and End to one value, so selection, inactive selection
			// and focus each render as one flat colour.
			dataGridColors.SelectedItemBackgroundStart   = dataGridColors.SelectedItemBackgroundEnd   = Color.FromArgb(247, 201, 146);
			dataGridColors.SelectedItemBackgroundInactiveStart = dataGridColors.SelectedItemBackgroundInactiveEnd = lightBg;
			dataGridColors.FocusedItemBackgroundStart    = dataGridColors.FocusedItemBackgroundEnd    = Color.FromArgb(247, 184, 110);

			dataGridColors.SelectedItemFontColor = Color.FromArgb(0, 0, 0);

			dataGridColors.GridColor         = Color.FromArgb(253, 248, 243);

			dataGridColors.SelectedItemBorder         = Color.FromArgb(227, 239, 252);
			dataGridColors.DisabledItemBorder = Color.Transparent;

			dataGridColors.UseRoundedCornersForDatagridSelection = false;

			dataGridColors.SubItemsBackgroundStart         = dataGridColors.SubItemsBackgroundEnd         = Color.FromArgb(255, 233, 205);
			dataGridColors.SubItemsSelectedBackgroundStart = dataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(247, 201, 146);
			dataGridColors.SubItemsFocusedBackgroundStart  = dataGridColors.SubItemsFocusedBackgroundEnd  = Color.FromArgb(247, 184, 110);
			dataGridColors.SubItemsBackgroundInactiveStart = dataGridColors.SubItemsBackgroundInactiveEnd = lightBg;

			MainFormGridConversationCountBackground = Color.FromArgb(124, 122, 118);
			MainFormGridConversationCountForeground = Color.FromArgb(255, 255, 255);
			MainFormGridHeaderImageTintColor = Color.FromArgb(150, 150, 150);

			// Reads dataGridColors.Background set at the start of this region, so group rows
			// become (253, 248, 243) like the grid body.
			dataGridColors.GroupsBackgroundStart    = dataGridColors.GroupsBackgroundEnd     = dataGridColors.Background;
			dataGridColors.GroupsForeground         = Color.FromArgb(0, 59, 107);
			dataGridColors.GroupsBorder             = Color.FromArgb(190, 190, 190);
			dataGridColors.GroupsItemsCount         = Color.FromArgb(160, 160, 160);
			dataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(247, 201, 146);
			dataGridColors.GroupsSelectedBackgroundEnd   = Color.FromArgb(247, 201, 146);
			dataGridColors.GroupsSelectedForeground      = Color.FromArgb(0, 0, 0);
			dataGridColors.GroupsFocusedBackgroundStart  = Color.FromArgb(247, 184, 110);
			dataGridColors.GroupsFocusedBackgroundEnd    = Color.FromArgb(247, 184, 110);

			// A separate colour set for sidebar grids, seeded from the main grid colours and then
			// changed only where the sidebar differs.
			DataGridColors.CustomDataGridColors sidebarDataGridColors = new DataGridColors.CustomDataGridColors();
			// Called only after every dataGridColors member above is assigned, so the sidebar copy
			// starts from the finished main grid values; moving it higher would seed it from
			// unfinished values.
			sidebarDataGridColors.ReadFrom(dataGridColors);
			// Chained assignment sets all three members to (220, 231, 236), matching the form
			// background so sidebar grids blend into it.
			sidebarDataGridColors.Background = sidebarDataGridColors.GroupsBackgroundStart =
				sidebarDataGridColors.GroupsBackgroundEnd = Color.FromArgb(220, 231, 236);
			sidebarDataGridColors.OddItemBackground = Color.FromArgb(248, 248, 248);
			// Publishes the finished sidebar set only after its overrides are applied.
			SidebarDataGridColors = sidebarDataGridColors;

			#endregion

			#endregion

			#region Boxes
			// Chained assignment makes all four sidebar background ends transparent.
			SidebarMinimizedBackgroundStart =
				SidebarMinimizedBackgroundEnd =
					SidebarMaximizedBackgroundStart =
						SidebarMaximizedBackgroundEnd = Color.Transparent;

			SidebarContactDetailsCaptionForeground = Color.FromArgb(0, 0, 0);

			SidebarBoxHeaderFontColor = Color.FromArgb(47, 47, 47);
			SidebarBoxExpandedHeaderStart =
				SidebarBoxExpandedHeaderEnd = Color.Transparent;
			SidebarBoxSettingsIconOverColor = Color.FromArgb(115, 149, 192);
			SidebarBoxSettingsIconColor = Color.FromArgb(144, 144, 144);
			SidebarBoxHeaderFontSizeFactor = 0;

			// Copies the multiline message colours set earlier so sidebar grid text matches the
			// message list; these lines depend on those being assigned first.
			SidebarGridFirstLineColor = MessagesMultilineFirstLineColor;
			SidebarGridSecondLineColor = MessagesMultilineSecondLineColor;
			SidebarGridTimeColor = MessagesMultilineTimeColor;
			#endregion

			#region Popups
			PopupFormBackgroundStart = Color.FromArgb(255, 255, 255);
			PopupFormBackgroundEnd = Color.FromArgb(255, 255, 255);

			PopupFormBorder = Color.FromArgb(160, 160, 160);

			PopupFormForeground = Color.FromArgb(41, 41, 41);
			#endregion

			#region TreeViews
			treeViewColors.FirstLevelForeground = Color.FromArgb(0, 59, 107);

			treeViewColors.Foreground = Color.FromArgb(0, 0, 0);
			treeViewColors.SelectedInactiveItemForeground = Color.FromArgb(0, 0, 0);
			treeViewColors.SelectedItemForeground = Color.FromArgb(0, 0, 0);
			treeViewColors.SelectedItemBackgroundStart = Color.FromArgb(247, 184, 110);
			treeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(247, 184, 110);
			treeViewColors.SelectedItemBorder = Color.Transparent;
			treeViewColors.SelectedInactiveItemBackgroundStart = Color.FromArgb(235, 235, 235);
			treeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(235, 235, 235);
			treeViewColors.SelectedInactiveItemBorder = Color.Transparent;

			treeViewColors.NodeShowMoreForeground = Color.FromArgb(0, 59, 107);

			treeViewColors.UseRoundedCornersForSelection = false;

			// Both unread count backgrounds are transparent, so only the foreground colours below
			// tell normal and warning counts apart.
			UnreadCountBackground = Color.Transparent;
			UnreadCountWarningBackground = Color.Transparent;

			UnreadCountForeground = Color.FromArgb(0, 59, 107);
			UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);

			AccountWarning = Color.FromArgb(220, 20, 60);
			AccountWarningHover = Color.Gray;
			#endregion

			#region Account Wizard
			// AccountWizardBoxHeaderExpanded is read again under Wizard Cards, so it must be set
			// before that region.
			AccountWizardBoxHeaderExpanded = Color.Transparent;
			AccountWizardBoxHeaderCollapsed = Color.Transparent;

			// Both wizard box borders reuse LightLine, (190, 190, 190).
			AccountWizardBoxBorderCollapsed = LightLine;
			AccountWizardBoxBorderExpanded = LightLine;
			AccountWizardBoxSpacing = 8;
			AccountWizardBoxBackground = Color.Transparent;
			#endregion

			#region Attachments

			// Chained assignment gives the list attachment and the message detail attachment the
			// same radius; the three pairs below are set together the same way.
			AttachmentCornerRadius = MessageDetailAttachmentCornerRadius = 100;
			CategoryCornerRadius = 4;

			AttachmentBackground = Color.FromArgb(253, 248, 243);

			AttachmentsInactiveArrows = Color.FromArgb(160, 160, 160);

			AttachmentBorder = MessageDetailAttachmentBorder = Color.FromArgb(190, 190, 190);

			AttachmentSelectedBorder = MessageDetailAttachmentSelectedBorder = Color.FromArgb(153, 153, 153);

			// Selected attachments use the same orange (247, 184, 110) as focused grid rows and
			// hovered headers.
			AttachmentSelectedBackground = MessageDetailAttachmentSelectedBackground = Color.FromArgb(247, 184, 110);

			#endregion

			#region Notification Window

			NotificationWindowHeaderIconColor  = Color.FromArgb(108, 151, 204);
			NotificationWindowHeaderIconOverColor = Color.FromArgb(92, 128, 174);

			NotificationWindowHeaderForeground = Color.FromArgb(0, 0, 0);
			NotificationWindowForeground = Color.FromArgb(0, 0, 0);
			NotificationWindowBackgroundStart  = Color.FromArgb(220, 231, 236);
			NotificationWindowBackgroundEnd = Color.FromArgb(220, 231, 236);
			NotificationWindowHeaderStart     = Color.FromArgb(234, 245, 255);
			NotificationWindowHeaderEnd       = Color.FromArgb(220, 231, 236);
			NotificationWindowHeaderBorder    = Color.FromArgb(132, 172, 221);

			NotificationWindowBorder = Color.FromArgb(160, 160, 160);

			// Start and end of the window background are set equal above, so the body fill is one
			// colour whatever this angle is.
			NotificationWindowBackgroundGradientAngle = 90;

			NotificationWindowUseRoundedCorners = true;

			#endregion

			#region Calendar

			calendarColors.MainNavigationBackground = Color.FromArgb(220, 231, 236);

			calendarColors.HeaderBackgroundStart    = Color.FromArgb(220, 231, 236);
			calendarColors.HeaderBackgroundEnd      = Color.FromArgb(220, 231, 236);
			calendarColors.HoursBackground          = Color.FromArgb(253, 248, 243);
			calendarColors.AllDayBackground         = Color.FromArgb(253, 248, 243);
			calendarColors.TodayHeaderBackgroundStart = Color.FromArgb(179, 206, 220);
			calendarColors.TodayHeaderBackgroundEnd   = Color.FromArgb(179, 206, 220);
			// Reads TodayHeaderBackgroundEnd just assigned, so the month view today border becomes
			// (179, 206, 220); it must follow that line.
			calendarColors.MonthViewTodayBorder     = calendarColors.TodayHeaderBackgroundEnd;
			calendarColors.HeaderFontColor          = Color.FromArgb(34, 34, 34);
			calendarColors.TodayHeaderFontColor     = Color.FromArgb(255, 255, 255);
			calendarColors.SubheaderBackground      = Color.FromArgb(253, 248, 243);
			calendarColors.Background               = Color.FromArgb(253, 248, 243);
			// Copies calendarColors.Background from the line before, (253, 248, 243), so working
			// hours match the calendar body while non-working hours are white.
			calendarColors.WorkingHoursBackground     = calendarColors.Background;
			calendarColors.NonWorkingHoursBackground  = Color.FromArgb(255, 255, 255);
			calendarColors.AllDayFontColor = Color.FromArgb(120, 120, 120);
			calendarColors.HoursFontColor  = Color.FromArgb(120, 120, 120);

			calendarColors.SelectedDayBackground   = Color.FromArgb(247, 184, 110);
			calendarColors.GridStrongLine          = Color.FromArgb(200, 200, 200);
			calendarColors.GridLightLine           = Color.FromArgb(235, 235, 235);
			calendarColors.GridVeryLightLine       = Color.FromArgb(200, 200, 200);
			calendarColors.GridDarkLine            = Color.FromArgb(200, 200, 200);
			calendarColors.MonthViewDayHeaderFontColor = Color.FromArgb(50, 50, 50);
			calendarColors.MonthViewDayHeaderStart     = Color.FromArgb(253, 248, 243);
			calendarColors.MonthViewDayHeaderEnd       = Color.FromArgb(253, 248, 243);
			calendarColors.HeaderBorder             = Color.FromArgb(180, 180, 180);
			calendarColors.CurrentTimeLine          = Color.FromArgb(255, 69, 0);
			calendarColors.EvenMonthBackground      = Color.FromArgb(253, 248, 243);

			calendarColors.RenderEventBorders              = true;
			calendarColors.RenderEventInvitationsBorders   = true;
			calendarColors.HeaderTodayCircleFontColor      = Color.White;
			calendarColors.HeaderTodayCircleColor          = Color.FromArgb(0, 59, 107);
			calendarColors.TodayLinkColor                  = Color.FromArgb(0, 59, 107);
			calendarColors.MoreEventsLinkColor             = Color.FromArgb(0, 59, 107);
			calendarColors.UseTransparencyForUnselectedEvents = false;
			calendarColors.UseLinearGradientsForEvents        = false;
			calendarColors.AllAttendeesFreebusyBackground   = Color.LightGray;

			// Copies FormBackground, (220, 231, 236).
			CalendarTasksHeaderBackground   = FormBackground;
			CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);
			#endregion

			#region Date Selector

			DateSelectorForeground         = Color.FromArgb(0, 0, 0);
			DateSelectorInactiveForeground = Color.FromArgb(109, 109, 109);

			DateSelectorSelectionBorder = Color.FromArgb(132, 172, 221);
			DateSelectorSelectionBackgroundStart = Color.FromArgb(247, 184, 110);
			DateSelectorSelectionBackgroundEnd   = Color.FromArgb(247, 184, 110);

			UseRoundedCornersForDateSelector = false;

			#endregion

			#region Business Cards

			// Selected cards share the orange used for grid focus, while inactive selection uses
			// the same grey value as lightBg.
			businessCardsColors.CardsBorder = Color.FromArgb(231, 232, 233);
			businessCardsColors.CardsForeground = Color.FromArgb(50, 50, 50);

			businessCardsColors.CardsSelectedBorder = Color.FromArgb(191, 218, 232);
			businessCardsColors.CardsSelectedBackground = Color.FromArgb(247, 184, 110);
			businessCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(235, 235, 235);

			// Card and area backgrounds are both (255, 248, 243).
			businessCardsColors.Background = Color.FromArgb(255, 248, 243);
			businessCardsColors.CardsBackground = Color.FromArgb(255, 248, 243);
			businessCardsColors.CardsHorizontalLine = Color.Transparent;
			#endregion

			#region Widgets

			WidgetHeaderStart = Color.FromArgb(248, 248, 248);
			WidgetHeaderEnd = Color.FromArgb(248, 248, 248);
			WidgetHeaderFontColorDark = Color.FromArgb(0, 0, 0);
			WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);

			WidgetBackgroundStart = Color.FromArgb(255, 255, 255);
			WidgetBackgroundEnd = Color.FromArgb(255, 255, 255);
			WidgetBorder = Color.FromArgb(204, 207, 207);
			#endregion

			#region Progress bars

			ProgressBarInfiniteProgress = Color.FromArgb(211, 211, 211);
			ProgressBarInfiniteProgressBackground = Color.FromArgb(231, 232, 233);

			// Same ARGB as accentDark, written as a literal.
			ProgressBarProgress = Color.FromArgb(255, 148, 0);
			#endregion

			#region Scrollbars

			ScrollbarThumb          = Color.FromArgb(211, 211, 211);
			ScrollbarThumbHover     = Color.FromArgb(128, 128, 128);
			#endregion

			#region Tabs

			TabPageBackColor = Color.FromArgb(253, 248, 243);

			tabColors.TabInactiveBackColor = Color.Transparent;

			tabColors.TabHoverForeColor = Color.Black;
			tabColors.TabHoverBackColor = Color.Transparent;

			tabColors.TabBackColor = Color.Transparent;
			tabColors.TabForeColor = Color.Black;

			tabColors.TabUnderlineColor = Color.Black;
			#endregion

			#region Standard Buttons

			// Only the members set in this region exist for buttonColors at the point where the
			// ReadFrom calls below copy them, so all standard button changes belong here, above
			// those calls.
			buttonColors.ButtonBackColor      = Color.Transparent;
			buttonColors.ButtonTextColor      = textDark;
			buttonColors.ButtonHoverBackColor = Color.FromArgb(253, 248, 243);
			buttonColors.ButtonHoverTextColor = textDark;
			buttonColors.ButtonBorderColor    = Color.Transparent;
			buttonColors.ButtonBorderHoverColor = Color.Transparent;
			buttonColors.ButtonBorderCheckedColor = Color.Transparent;
			buttonColors.ButtonBorderPressedColor = Color.Transparent;
			buttonColors.ButtonBorderDisabledColor = Color.Transparent;
			// Chained assignment sets hover, checked and pressed split lines together to (220,
			// 220, 220).
			buttonColors.ButtonDropDownSplitLineHoverColor = buttonColors.ButtonDropDownSplitLineCheckedColor =
				buttonColors.ButtonDropDownSplitLinePressedColor =
					Color.FromArgb(220, 220, 220);
			buttonColors.ButtonCheckedBackColor   = Color.FromArgb(253, 248, 243);
			buttonColors.ButtonCheckedTextColor   = textDark;
			buttonColors.ButtonPressedBackColor   = Color.FromArgb(253, 248, 243);
			buttonColors.ButtonPressedTextColor   = textDark;
			buttonColors.ButtonDisabledBackColor  = Color.Transparent;
			buttonColors.ButtonDisabledTextColor  = Color.FromArgb(128, 128, 128);
			buttonColors.ButtonInvertImage            = false;
			buttonColors.ButtonCheckedInvertImage     = false;
			buttonColors.ButtonPressedInvertImage     = false;
			buttonColors.ButtonHoverInvertImage       = false;
			buttonColors.ButtonInvertDropDownArrow        = false;
			buttonColors.ButtonCheckedInvertDropDownArrow = false;
			buttonColors.ButtonPressedInvertDropDownArrow = false;
			buttonColors.ButtonHoverInvertDropDownArrow   = false;
			#endregion

			#region Highlighted Buttons

			// Seeds the highlighted buttons from the finished standard set, so only the members
			// assigned below differ from it.
			highlightedButtonColors.ReadFrom(buttonColors);

			// Background steps from the accent (255, 148, 0) at rest to (255, 122, 2) on hover and
			// (230, 109, 0) when pressed, with white text in all three states.
			highlightedButtonColors.ButtonBackColor      = accentDark;
			highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(255, 122, 2);
			highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(230, 109, 0);
			highlightedButtonColors.ButtonTextColor      = Color.White;
			highlightedButtonColors.ButtonHoverTextColor = Color.White;
			highlightedButtonColors.ButtonPressedTextColor = Color.White;
			highlightedButtonColors.ButtonDropDownSplitLineHoverColor = highlightedButtonColors.ButtonDropDownSplitLineCheckedColor =
				highlightedButtonColors.ButtonDropDownSplitLinePressedColor =
					highlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(223, 130, 0);
			highlightedButtonColors.ButtonDisabledBackColor = lightBg;
			// The checked-state invert flags are not set here, so they stay as they were after
			// ReadFrom from buttonColors.
			highlightedButtonColors.ButtonInvertImage         = true;
			highlightedButtonColors.ButtonInvertDropDownArrow = true;
			highlightedButtonColors.ButtonPressedInvertImage  = true;
			highlightedButtonColors.ButtonHoverInvertImage    = true;
			highlightedButtonColors.ButtonHoverInvertDropDownArrow   = true;
			highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
			#endregion

			#region Standard ToolStrips

			toolStripColors.SeparatorColor   = Color.FromArgb(231, 232, 233);
			#endregion

			#region Standard ToolStrip Buttons

			// Seeds from the standard buttons, then gives non-toolstrip buttons the lightBg fill
			// with darker grey hover (223, 223, 223) and pressed (197, 197, 197) fills.
			nonToolStripButtonColors.ReadFrom(buttonColors);
			nonToolStripButtonColors.ButtonHoverBackColor   = Color.FromArgb(223, 223, 223);
			nonToolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(197, 197, 197);
			nonToolStripButtonColors.ButtonHoverTextColor   = textDark;
			nonToolStripButtonColors.ButtonBackColor        = lightBg;
			nonToolStripButtonColors.ButtonTextColor        = textDark;
			nonToolStripButtonColors.ButtonDisabledBackColor = lightBg;
			nonToolStripButtonColors.ButtonInvertImage           = true;
			nonToolStripButtonColors.ButtonInvertDropDownArrow   = true;

			// Must run after every highlighted button override above so the copy carries them;
			// only the disabled background is then set, to lightBg.
			nonToolStripHighlightedButtonColors.ReadFrom(highlightedButtonColors);
			nonToolStripHighlightedButtonColors.ButtonDisabledBackColor = lightBg;
			#endregion

			#region Sidebar and Underlined Buttons

			// Assigned member by member with no ReadFrom, so this set gets only what this region
			// assigns.
			sidebarButtonColors.ButtonBackColor      = Color.FromArgb(220, 231, 236);
			sidebarButtonColors.ButtonTextColor      = Color.Black;
			sidebarButtonColors.ButtonHoverBackColor = Color.FromArgb(247, 184, 110);
			sidebarButtonColors.ButtonHoverTextColor = Color.FromArgb(0, 0, 0);

			sidebarButtonColors.ButtonBorderColor        = Color.Transparent;
			sidebarButtonColors.ButtonBorderHoverColor   = Color.Transparent;
			sidebarButtonColors.ButtonBorderCheckedColor = Color.Transparent;
			sidebarButtonColors.ButtonBorderPressedColor = Color.Transparent;
			sidebarButtonColors.ButtonBorderDisabledColor = Color.Transparent;

			sidebarButtonColors.ButtonCheckedBackColor   = Color.FromArgb(247, 184, 110);
			sidebarButtonColors.ButtonCheckedTextColor   = Color.FromArgb(0, 0, 0);
			sidebarButtonColors.ButtonPressedBackColor   = Color.FromArgb(247, 184, 110);
			sidebarButtonColors.ButtonPressedTextColor   = Color.FromArgb(0, 0, 0);
			sidebarButtonColors.ButtonDisabledBackColor  = Color.FromArgb(220, 231, 236);
			sidebarButtonColors.ButtonDisabledTextColor  = Color.FromArgb(255, 255, 255);

			// Images invert in every state, but the drop-down arrow inverts only at rest; the
			// checked, pressed and hover arrow flags are false.
			sidebarButtonColors.ButtonInvertImage            = true;
			sidebarButtonColors.ButtonCheckedInvertImage     = true;
			sidebarButtonColors.ButtonPressedInvertImage     = true;
			sidebarButtonColors.ButtonHoverInvertImage       = true;
			sidebarButtonColors.ButtonInvertDropDownArrow        = true;
			sidebarButtonColors.ButtonCheckedInvertDropDownArrow = false;
			sidebarButtonColors.ButtonPressedInvertDropDownArrow = false;
			sidebarButtonColors.ButtonHoverInvertDropDownArrow   = false;

			sidebarButtonColors.ButtonUnderline = Color.Transparent;

			// Chained assignment draws a black underline for checked, pressed and hover, while the
			// resting underline above is transparent.
			sidebarButtonColors.ButtonCheckedUnderline = sidebarButtonColors.ButtonPressedUnderline =
				sidebarButtonColors.ButtonHoverUnderline = Color.FromArgb(0, 0, 0);

			((ToolStripColors.CustomButtonColors)underlinedButtonColors).ReadFrom(buttonColors);
			// After copying from buttonColors, every background state and every split line is made
			// transparent, so these buttons show state only through text and underline.
			underlinedButtonColors.ButtonBackColor = underlinedButtonColors.ButtonCheckedBackColor =
				underlinedButtonColors.ButtonDisabledBackColor = underlinedButtonColors.ButtonHoverBackColor =
					underlinedButtonColors.ButtonPressedBackColor = Color.Transparent;
			underlinedButtonColors.ButtonDropDownSplitLineHoverColor = underlinedButtonColors.ButtonDropDownSplitLineCheckedColor =
				underlinedButtonColors.ButtonDropDownSplitLinePressedColor =
					underlinedButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;
			underlinedButtonColors.ButtonCheckedTextColor = underlinedButtonColors.ButtonPressedTextColor =
				underlinedButtonColors.ButtonHoverTextColor = Color.Black;

			// The resting underline is transparent; the chained line below draws black for
			// checked, pressed and hover.
			underlinedButtonColors.ButtonUnderline = Color.Transparent;
			underlinedButtonColors.ButtonCheckedUnderline = underlinedButtonColors.ButtonPressedUnderline =
				underlinedButtonColors.ButtonHoverUnderline = Color.Black;
			#endregion

			#region Wizard Cards
			// Seeds wizard cards from the business card colours already set above, so selected
			// colours and foreground carry over.
			wizardCardsColors.ReadFrom(businessCardsColors);

			wizardCardsColors.CardsBorder = Color.Transparent;
			// Reads AccountWizardBoxHeaderExpanded, set to Transparent in the Account Wizard
			// region, so the wizard card area is transparent.
			wizardCardsColors.Background = AccountWizardBoxHeaderExpanded;
			wizardCardsColors.CardsBackground = Color.Transparent;
			#endregion

			#region Menus

			// Menu items use the orange (247, 184, 110) for pressed and selected backgrounds, with
			// white text in those states and black otherwise.
			MenuColors.MenuBackColor = Color.FromArgb(220, 231, 236);
			MenuColors.MenuBorder    = Color.FromArgb(221, 221, 221);

			MenuColors.MenuItemBorder          = Color.Transparent;
			MenuColors.MenuItemPressedBackColor = Color.FromArgb(247, 184, 110);
			MenuColors.MenuItemSelectedBackColor = Color.FromArgb(247, 184, 110);

			MenuColors.MenuItemTextColor         = Color.FromArgb(0, 0, 0);
			MenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);
			MenuColors.MenuItemPressedTextColor  = Color.FromArgb(255, 255, 255);
			MenuColors.MenuItemSelectedTextColor = Color.FromArgb(255, 255, 255);

			MenuColors.MenuItemInvertImage            = false;
			MenuColors.MenuItemPressedInvertImage     = false;
			MenuColors.MenuItemSelectedInvertImage    = false;
			MenuColors.MenuItemInvertExpandArrow         = false;
			MenuColors.MenuItemPressedInvertExpandArrow  = false;
			MenuColors.MenuItemSelectedInvertExpandArrow = false;

			// Separator uses lightBg, (235, 235, 235).
			MenuColors.SeparatorColor = lightBg;
			#endregion

			#endregion

			// Runs after every colour in the main region is set, so anything it derives sees the
			// final values above.
			InheritColors();

			#region Option Selector Buttons
			// Placed after InheritColors(), so these hover, checked and pressed values are the
			// last assigned to these members whatever that call sets.
			optionSelectorButtonColors.ButtonBorderHoverColor = optionSelectorButtonColors.ButtonBorderCheckedColor =
				optionSelectorButtonColors.ButtonBorderPressedColor = Color.FromArgb(191, 218, 232);
			optionSelectorButtonColors.ButtonHoverBackColor = optionSelectorButtonColors.ButtonCheckedBackColor =
				optionSelectorButtonColors.ButtonPressedBackColor = Color.FromArgb(247, 184, 110);
			#endregion

			CategoryTabUnreadCountBadgeForeground = Color.FromArgb(0, 59, 107);

			// Created after all menu colours are assigned, from menuColors.
			renderer = new ContextMenuStripColors.ThemeToolStripRenderer(menuColors);

			AIChatSuggestionBackground = Color.White;
			// Copies a value from ToolStripColors.ButtonColors rather than a literal.
			AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

			// Called last, so it sees every member as the constructor leaves it, with
			// DefaultColorTheme.Instance passed in.
			CheckAllColorsAssigned(DefaultColorTheme.Instance);
		}
	}
}
