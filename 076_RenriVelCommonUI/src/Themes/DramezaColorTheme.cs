/*
 * Builds a light color theme by filling in, in one parameterless constructor, the state inherited
 * from SerializableColorThemeBase: plain properties and the members of inherited groups such as
 * dataGridColors, treeViewColors, calendarColors, the card groups, the button groups and
 * menuColors. Nearly every value is a fixed opaque RGB color, Color.Transparent, a flag or a small
 * integer. Some values are derived from ones already assigned: a few properties copy an earlier
 * property, and several groups are made by calling ReadFrom on a base group and then changing a
 * few members. Because of this, the statements must keep their top-to-bottom order. The
 * constructor ends by building the context menu renderer from menuColors and then calling
 * CheckAllColorsAssigned with a new DefaultColorTheme.
 */
using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Declares no members of its own; everything it contributes is written by the constructor onto
    /// state declared in SerializableColorThemeBase.
    /// </summary>
    public class DramezaColorTheme : SerializableColorThemeBase
    {
        /// <summary>
        /// base() runs before this body, so each value assigned here replaces whatever the base
        /// constructor left in that property or group member. The body has no branches, so every
        /// instance ends up with identical values.
        /// </summary>
        public DramezaColorTheme()
                    : base()
        {

				// Color.White and the three-argument Color.FromArgb both give fully opaque colors
				// (alpha 255). Color.Transparent, used further down, has alpha 0. The gray (51,
				// 51, 51) set here is reused below for most primary text.
				FormBackground = Color.White;
				FormForeground = Color.FromArgb(51, 51, 51);
				 
				
				
				// The pressed state gets a blue-tinted (232, 245, 255), while the hover and
				// checked states share the gray (235, 235, 235). Hover and checked therefore look
				// the same.
				FormCaptionButtonBackgroundPressed = Color.FromArgb(232, 245, 255);
				FormCaptionButtonBackgroundOver = Color.FromArgb(235, 235, 235);
				FormCaptionButtonBackgroundChecked = Color.FromArgb(235, 235, 235);
				 
				// Both header states are transparent and both foregrounds are (85, 85, 85), so
				// activating the form changes none of the header colors set here.
				FormHeader = Color.Transparent;
				FormHeaderActive = Color.Transparent;
				FormHeaderForeground = Color.FromArgb(85, 85, 85);
				FormHeaderActiveForeground = Color.FromArgb(85, 85, 85);

				 
				
				ReadMailFormBackground = Color.White;
				SendMailFormBackground = Color.White;
				
				// Start and End get the same white, so this pair describes a uniform fill. Equal
				// Start/End (and Middle) values recur through the rest of this constructor.
				MainFormBackgroundStart = Color.White;
				MainFormBackgroundEnd = Color.White;
				MainFormHeader = Color.Transparent;
				MainFormHeaderActive = Color.Transparent;

				
				PlaceholderText = Color.FromArgb(202, 202, 202);
				// (35, 108, 255) is the accent blue. It is reused below for the focused input
				// border, unread counts, tabs, progress, links in headers and selected attachment
				// borders.
				Link = Color.FromArgb(35, 108, 255);

				 
				 
				BorderLine = Color.FromArgb(120, 120, 120);
				BorderLineActive = Color.Transparent;
				DarkLine = Color.FromArgb(219, 219, 219);
				LightLine = Color.FromArgb(235, 235, 235);
				 
				FocusedInputControlBorder = Color.FromArgb(35, 108, 255);
				UnfocusedInputControlBorder = DarkLine;

				
				// The general information bar gets a pale yellow background, while the main form's
				// own bar below stays white. Both use black text.
				InformationBarBackground = Color.FromArgb(255, 255, 225);
				InformationBarForeground = Color.FromArgb(0, 0, 0);

				MainFormInformationBarBackground = Color.White;
				MainFormInformationBarForeground = Color.FromArgb(0, 0, 0);

				
				// The two boolean switches sit among the colors but hold no color values.
				ShowMainFormVerticalSplitterLines = true;
				ShowMainFormHorizontalTopLine = true;

				GroupHeaderBackground = Color.FromArgb(244, 244, 244);
				GroupHeaderForeground = Color.FromArgb(139, 139, 139);
				
				WizardHeaderBackground = Color.White;
				WizardHeaderForeground = Color.FromArgb(0, 0, 0);
				// Conversation counts are white text on a slate (116, 127, 140) background.
				MainFormGridConversationCountBackground = Color.FromArgb(116, 127, 140);
				MainFormGridConversationCountForeground = Color.White;

				MainFormGridSnoozeFontColor = Color.FromArgb(76, 115, 213);

				// Chained assignment evaluates right to left, so both tint properties receive the
				// same (150, 150, 150). The same idiom is used for many of the groups below.
				MainFormGridImageTintColor =
				MainFormGridHeaderImageTintColor =
					Color.FromArgb(150, 150, 150);

				// The three text lines of a message row step from dark to light: 51, then 139,
				// then 145. The time shares the second line's 139.
				MessagesMultilineFirstLineColor = Color.FromArgb(51, 51, 51);
				MessagesMultilineSecondLineColor = Color.FromArgb(139, 139, 139);
				MessagesMultilineThirdLineColor = Color.FromArgb(145, 145, 145);
				MessagesMultilineTimeColor = Color.FromArgb(139, 139, 139);
				// The unread marker uses the same (76, 115, 213) as the snooze font color above.
				MessagesUnreadMarkerColor = Color.FromArgb(76, 115, 213);
				MessagesHoverFlagUnreadColor = Color.Transparent;
				MailSubject = Color.FromArgb(30, 30, 30);

				MessagePanelBackground = Color.White;
				MailBackground = Color.White;
				MailForeground = Color.FromArgb(0, 0, 0);
				
				// Mail body links use their own blues, distinct from the Link accent, plus a
				// purple for visited links.
				MailLink = Color.FromArgb(29, 119, 255);
				MailLinkVisited = Color.FromArgb(85, 26, 139);
				AntiphishingBarBackground = Color.White;

				SearchBoxActiveBorderColor = Color.FromArgb(30, 105, 255);

				MailHeaderBackground = Color.FromArgb(248, 248, 248);
				MailHeaderLink = Color.FromArgb(35, 108, 255);
				MailHeaderForeground = Color.FromArgb(109, 109, 109);
				MailHeaderConversationLine = Color.FromArgb(240, 240, 240);

				MailHeaderConversationCountForeground = Color.FromArgb(109, 109, 109);
				MailHeaderConversationCountBackground = Color.White;

				// Hovering over the conversation count turns its text black and its background a
				// light gray. The resting state is gray text on white.
				MailHeaderConversationCountForegroundHover = Color.FromArgb(0, 0, 0);
				MailHeaderConversationCountBackgroundHover = Color.FromArgb(238, 238, 238);

				dataGridColors.GroupsBackgroundStart =
				dataGridColors.GroupsBackgroundEnd = Color.White;

				dataGridColors.GroupsForeground = Color.FromArgb(139, 139, 139);
				dataGridColors.GroupsBorder = Color.FromArgb(231, 232, 233);
				dataGridColors.GroupsItemsCount = Color.FromArgb(160, 160, 160);

				// (237, 245, 255) is the selection tint used for selected and focused states
				// across grids, trees, cards, tabs and the calendar in this theme.
				dataGridColors.GroupsSelectedBackgroundStart =
				dataGridColors.GroupsSelectedBackgroundEnd =
					Color.FromArgb(237, 245, 255);

				dataGridColors.GroupsSelectedForeground = Color.FromArgb(51, 51, 51);
				dataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(237, 245, 255);
				dataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(237, 245, 255);
				
				dataGridColors.Background = Color.White;
				dataGridColors.FontColor = Color.FromArgb(51, 51, 51);
				dataGridColors.OddItemBackground = Color.FromArgb(248, 248, 248);

				dataGridColors.SelectedItemBackgroundEnd =
				dataGridColors.SelectedItemBackgroundStart =
					Color.FromArgb(237, 245, 255);

				// Selection that has lost focus falls back to the neutral gray (235, 235, 235)
				// instead of the blue tint.
				dataGridColors.SelectedItemBackgroundInactiveEnd =
				dataGridColors.SelectedItemBackgroundInactiveStart =
					Color.FromArgb(235, 235, 235);

				dataGridColors.FocusedItemBackgroundEnd =
				dataGridColors.FocusedItemBackgroundStart =
					Color.FromArgb(237, 245, 255);
				
				// The selected item border equals the selection background, so the border is not
				// visible against the row.
				dataGridColors.SelectedItemBorder = Color.FromArgb(237, 245, 255);
				dataGridColors.DisabledItemBorder = Color.Transparent;
				dataGridColors.SelectedItemFontColor = Color.FromArgb(51, 51, 51);

				dataGridColors.GridColor = Color.White;
				dataGridColors.AddItemLineColor = Color.FromArgb(255, 128, 1);
				dataGridColors.AddItemLineForeColor = Color.FromArgb(139, 139, 139);

				dataGridColors.UseRoundedCornersForDatagridSelection = false;

				// Header start, middle and end are all white, and the header border matches
				// GroupsBorder (231, 232, 233).
				dataGridHeaderColors.GridHeaderBorder = Color.FromArgb(231, 232, 233);
				dataGridHeaderColors.GridHeaderStart =
				dataGridHeaderColors.GridHeaderMiddle =
				dataGridHeaderColors.GridHeaderEnd = Color.White;

				// In this group, hovered and pressed headers get blue tints. The main form header
				// copy below replaces both with grays.
				dataGridHeaderColors.GridHeaderHoveredStart =
				dataGridHeaderColors.GridHeaderHoveredMiddle =
				dataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(237, 245, 255);

				dataGridHeaderColors.GridHeaderPressedStart =
				dataGridHeaderColors.GridHeaderPressedMiddle =
				dataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(208, 230, 254);

				dataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(139, 139, 139);
				// The sort and select header labels, in both their normal and hovered states, all
				// use the accent blue, so hovering does not change them.
				dataGridHeaderColors.GridMultilineHeaderSortFontColor =
				dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(35, 108, 255);
				
				dataGridHeaderColors.GridMultilineHeaderSelectFontColor =
				dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(35, 108, 255);

				dataGridColors.SubItemsBackgroundEnd =
				dataGridColors.SubItemsBackgroundStart =
					Color.FromArgb(243, 249, 255);

				dataGridColors.SubItemsSelectedBackgroundEnd =
				dataGridColors.SubItemsSelectedBackgroundStart =
					Color.FromArgb(237, 245, 255);

				dataGridColors.SubItemsFocusedBackgroundEnd =
				dataGridColors.SubItemsFocusedBackgroundStart =
					Color.FromArgb(237, 245, 255);

				dataGridColors.SubItemsBackgroundInactiveEnd =
				dataGridColors.SubItemsBackgroundInactiveStart =
					Color.FromArgb(235, 235, 235);

				// Copy-then-override: ReadFrom is handed dataGridColors only after every member
				// above is assigned. OddItemBackground is changed afterwards, so its white
				// replaces the (248, 248, 248) held by dataGridColors. With the last two
				// statements swapped, the override would be exposed to whatever ReadFrom copies.
				var mainFormDataGridColors = new DataGridColors.CustomDataGridColors();
				mainFormDataGridColors.ReadFrom(dataGridColors);
				mainFormDataGridColors.OddItemBackground = Color.White;

				// Both properties are assigned from the same local variable. The sidebar grid
				// therefore gets exactly the main form's grid colors, including the white odd
				// rows.
				MainFormDataGridColors = mainFormDataGridColors;
				SidebarDataGridColors = mainFormDataGridColors;

				// Same pattern for headers: ReadFrom copies dataGridHeaderColors as completed
				// above. The hovered (234) and pressed (204) grays then replace the blue tints,
				// giving the main form grid neutral header feedback.
				var mainFormDataGridHeaderColors = new DataGridColors.CustomDataGridHeaderColors();
				mainFormDataGridHeaderColors.ReadFrom(dataGridHeaderColors);
				mainFormDataGridHeaderColors.GridHeaderHoveredStart =
				mainFormDataGridHeaderColors.GridHeaderHoveredMiddle =
				mainFormDataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(234, 234, 234);

				mainFormDataGridHeaderColors.GridHeaderPressedStart =
				mainFormDataGridHeaderColors.GridHeaderPressedMiddle =
				mainFormDataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(204, 204, 204);

				MainFormDataGridHeaderColors = mainFormDataGridHeaderColors;
				
				// The minimized sidebar is a flat (250, 250, 250), while the maximized sidebar is
				// transparent at both ends.
				SidebarMinimizedBackgroundStart = Color.FromArgb(250, 250, 250);
				SidebarMinimizedBackgroundEnd = Color.FromArgb(250, 250, 250);

				SidebarMaximizedBackgroundStart = Color.Transparent;
				SidebarMaximizedBackgroundEnd = Color.Transparent;
				
				SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(35, 107, 255);

				SidebarContactDetailsCaptionForeground = Color.FromArgb(51, 51, 51);
				SidebarBoxHeaderFontColor = Color.FromArgb(51, 51, 51);
				SidebarBoxExpandedHeaderStart = Color.Transparent;
				SidebarBoxExpandedHeaderEnd = Color.Transparent;
				SidebarBoxSettingsIconOverColor = Color.FromArgb(115, 149, 192);
				SidebarBoxSettingsIconColor = Color.FromArgb(144, 144, 144);
				// This is the only font size set in the constructor. It is an integer, not a
				// color.
				SidebarBoxHeaderFontSize = 15;

				// These three copy the Messages* values assigned above, so they must stay below
				// them. Color is a struct, so changing a Messages* property later on the instance
				// leaves these sidebar values as they were copied here.
				SidebarGridFirstLineColor = MessagesMultilineFirstLineColor;
				SidebarGridSecondLineColor = MessagesMultilineSecondLineColor;
				SidebarGridTimeColor = MessagesMultilineTimeColor;

				
				PopupFormBackgroundStart = Color.White;
				PopupFormBackgroundEnd = Color.White;
				// The popup border (160, 160, 160) is darker than the white popup fill, which
				// keeps the popup's edge visible.
				PopupFormBorder = Color.FromArgb(160, 160, 160);

				PopupFormForeground = Color.FromArgb(41, 41, 41);
				
				// Top-level tree nodes use the same (139, 139, 139) as group headers, and deeper
				// nodes use the primary (51, 51, 51). Selection is the blue tint when active and
				// gray 235 when inactive, with transparent borders in both cases.
				treeViewColors.FirstLevelForeground = Color.FromArgb(139, 139, 139);
				treeViewColors.Foreground = Color.FromArgb(51, 51, 51);
				treeViewColors.Background = Color.White;
				treeViewColors.SelectedInactiveItemForeground = Color.FromArgb(51, 51, 51);
				treeViewColors.SelectedItemForeground = Color.FromArgb(51, 51, 51);
				treeViewColors.SelectedItemBackgroundStart = Color.FromArgb(237, 245, 255);
				treeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(237, 245, 255);
				treeViewColors.SelectedItemBorder = Color.Transparent;
				treeViewColors.SelectedInactiveItemBackgroundStart = Color.FromArgb(235, 235, 235);
				treeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(235, 235, 235);
				treeViewColors.SelectedInactiveItemBorder = Color.Transparent;
				treeViewColors.UseRoundedCornersForSelection = false;
				treeViewColors.NodeShowMoreForeground = Color.FromArgb(51, 51, 51);
				// The item image color is the same in the normal, selected and inactive-selected
				// states, so selection does not recolor images.
				treeViewColors.ItemImageColor = Color.FromArgb(139, 139, 139);
				treeViewColors.SelectedItemImageColor = Color.FromArgb(139, 139, 139);
				treeViewColors.SelectedInactiveItemImageColor = Color.FromArgb(139, 139, 139);

				TextBoxBackground = Color.White;
				TextBoxForeground = Color.FromArgb(51, 51, 51);
				// Disabled and read-only text boxes share the (240, 240, 240) background. Only
				// their foregrounds differ: 109 for disabled and 80 for read-only.
				TextBoxDisabledBackground = Color.FromArgb(240, 240, 240);
				TextBoxDisabledForeground = Color.FromArgb(109, 109, 109);
				TextBoxReadOnlyBackground = Color.FromArgb(240, 240, 240);
				TextBoxReadOnlyForeground = Color.FromArgb(80, 80, 80);

				// Contact entries in a text box are black on a pale blue with a blue border.
				// Selecting one deepens the background to (196, 227, 255) and keeps the same
				// border.
				TextBoxContactForeground = Color.FromArgb(0, 0, 0);
				TextBoxContactBackground = Color.FromArgb(235, 245, 255);
				TextBoxContactBorder = Color.FromArgb(142, 182, 231);
				TextBoxSelectedContactForeground = Color.FromArgb(0, 0, 0);
				TextBoxSelectedContactBackground = Color.FromArgb(196, 227, 255);
				TextBoxSelectedContactBorder = Color.FromArgb(142, 182, 231);
				TextBoxHighlight = Color.FromArgb(30, 103, 255);
				TextBoxHighlightText = Color.White;

				
				// Both count backgrounds are transparent, so only the foreground distinguishes a
				// warning count from a normal one. The warning red (220, 20, 60) is shared with
				// AccountWarning.
				UnreadCountBackground = Color.Transparent;
				UnreadCountWarningBackground = Color.Transparent;
				UnreadCountForeground = Color.FromArgb(35, 108, 255);
				UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);

				AccountWarning = Color.FromArgb(220, 20, 60);
				AccountWarningHover = Color.FromArgb(128, 128, 128);

				// The attachment values and the message detail attachment values below are
				// identical: radius 100, border (219, 219, 219) (the same as DarkLine),
				// accent-blue selected border, and the selection tint as the selected background.
				AttachmentCornerRadius = 100;
				AttachmentBackground = Color.Transparent;
				AttachmentBorder = Color.FromArgb(219, 219, 219);
				AttachmentSelectedBorder = Color.FromArgb(35, 108, 255);
				AttachmentSelectedBackground = Color.FromArgb(237, 245, 255);

				AttachmentsInactiveArrows = Color.FromArgb(151, 151, 151);
				AttachmentText = Color.FromArgb(85, 85, 85);
				AttachmentSelectedText = Color.FromArgb(51, 51, 51);

				MessageDetailAttachmentCornerRadius = 100;
				MessageDetailAttachmentBorder = Color.FromArgb(219, 219, 219);
				MessageDetailAttachmentBackground = Color.Transparent;
				MessageDetailAttachmentSelectedBorder = Color.FromArgb(35, 108, 255);
				MessageDetailAttachmentSelectedBackground = Color.FromArgb(237, 245, 255);
				MessageDetailAttachmentText = Color.FromArgb(85, 85, 85);
				MessageDetailAttachmentSelectedText = Color.FromArgb(51, 51, 51);

				 
				// The category add control changes only its border, from light gray to the primary
				// text gray, when it becomes active.
				CategoryCornerRadius = 100;
				CategoryAddBorder = Color.FromArgb(219, 219, 219);
				CategoryAddBorderActive = Color.FromArgb(51, 51, 51);
				
				// The icon hover color is a darker variant of the resting icon blue.
				NotificationWindowHeaderIconColor = Color.FromArgb(70, 120, 213);
				NotificationWindowHeaderIconOverColor = Color.FromArgb(58, 101, 187);

				NotificationWindowHeaderForeground = Color.FromArgb(51, 51, 51);
				NotificationWindowForeground = Color.FromArgb(51, 51, 51);
				NotificationWindowGrayText = Color.FromArgb(100, 100, 100);

				NotificationWindowBackgroundStart = Color.White;
				NotificationWindowBackgroundEnd = Color.White;
				// The notification header uses the selection tint at both ends, over a white body
				// with a gray (153, 153, 153) border.
				NotificationWindowHeaderStart =
				NotificationWindowHeaderEnd = Color.FromArgb(237, 245, 255);
				
				NotificationWindowHeaderBorder = Color.Transparent;
				NotificationWindowBorder = Color.FromArgb(153, 153, 153);
				// Start and End above are both white, so whatever direction this angle selects,
				// the two colors it runs between are the same.
				NotificationWindowBackgroundGradientAngle = 90;
				NotificationWindowUseRoundedCorners = false;

				// Almost every calendar surface is white, including both working and non-working
				// hours. Background color therefore does not separate the two.
				calendarColors.AllDayBackground = Color.White;
				calendarColors.HeaderBackgroundStart =
				calendarColors.HeaderBackgroundEnd = Color.White;

				calendarColors.TodayHeaderBackgroundStart =
				calendarColors.TodayHeaderBackgroundEnd = Color.White;

				calendarColors.HoursBackground = Color.White;
				calendarColors.MainNavigationBackground = Color.White;
				calendarColors.MainNavigationForeground = Color.FromArgb(90, 90, 90);

				calendarColors.HeaderFontColor = Color.FromArgb(51, 51, 51);  
				calendarColors.TodayHeaderFontColor = Color.FromArgb(51, 51, 51);
				calendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(181, 181, 181);

				calendarColors.SubheaderBackground = Color.White;
				calendarColors.Background = Color.White;
				calendarColors.WorkingHoursBackground = Color.White;
				calendarColors.NonWorkingHoursBackground = Color.White;
				calendarColors.AllDayFontColor = Color.FromArgb(148, 148, 148);
				calendarColors.HoursFontColor = Color.FromArgb(148, 148, 148);
				calendarColors.SelectedDayBackground = Color.FromArgb(237, 245, 255);

				// All four grid line strengths share (238, 238, 238), so strong, light, very light
				// and dark lines look the same in this theme.
				calendarColors.GridStrongLine = Color.FromArgb(238, 238, 238);
				calendarColors.GridLightLine = Color.FromArgb(238, 238, 238);
				calendarColors.GridVeryLightLine = Color.FromArgb(238, 238, 238);
				calendarColors.GridDarkLine = Color.FromArgb(238, 238, 238);

				calendarColors.MonthViewTodayBorder = Color.White;
				calendarColors.MonthViewDayHeaderFontColor = Color.FromArgb(51, 51, 51);
				calendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(181, 181, 181);

				calendarColors.MonthViewDayHeaderStart
					= calendarColors.MonthViewDayHeaderEnd
					= Color.White;

				calendarColors.EvenMonthBackground
					= Color.White;

				calendarColors.HeaderBorder = Color.FromArgb(238, 238, 238);
				// The current time line uses a red-orange (255, 69, 0), the only warm color in the
				// calendar group apart from none.
				calendarColors.CurrentTimeLine = Color.FromArgb(255, 69, 0);
				// Borders are drawn for event invitations but not for ordinary events.
				calendarColors.RenderEventInvitationsBorders = true;
				calendarColors.RenderEventBorders = false;
				calendarColors.HeaderTodayCircleFontColor = Color.White;
				calendarColors.HeaderTodayCircleColor = Color.FromArgb(35, 107, 255);
				calendarColors.TodayLinkColor = Color.FromArgb(35, 108, 255);
				calendarColors.MoreEventsLinkColor = Color.FromArgb(35, 108, 255);
				calendarColors.UseTransparencyForUnselectedEvents = false;
				calendarColors.UseLinearGradientsForEvents = false;

				// Color.LightGray is the only named color in this constructor other than White and
				// Transparent.
				calendarColors.AllAttendeesFreebusyBackground = Color.LightGray;

				CalendarTasksHeaderBackground = Color.White;
				CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);

				DateSelectorForeground = Color.FromArgb(51, 51, 51);
				DateSelectorVerticalDelimeterLineBetweenWeekNumbers = Color.FromArgb(237, 237, 237);
				DateSelectorWeekNumbers = Color.FromArgb(151, 151, 151);
				DateSelectorInactiveForeground = Color.FromArgb(105, 105, 107);
				// The selection border is a mid blue, and the selection fill at both ends is the
				// shared selection tint.
				DateSelectorSelectionBorder = Color.FromArgb(132, 172, 221);
				DateSelectorSelectionBackgroundStart =
				DateSelectorSelectionBackgroundEnd = Color.FromArgb(237, 245, 255);
				UseRoundedCornersForDateSelector = false;

				businessCardsColors.CardsForeground = Color.FromArgb(50, 50, 50);
				businessCardsColors.CardsBorder = Color.FromArgb(240, 240, 240);
				businessCardsColors.CardsSelectedBorder = Color.FromArgb(35, 107, 255);
				businessCardsColors.CardsSelectedBackground = Color.FromArgb(237, 245, 255);
				businessCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(235, 235, 235);
				businessCardsColors.Background = Color.White;
				businessCardsColors.CardsBackground = Color.White;
				businessCardsColors.CardsHorizontalLine = Color.Transparent;

				ContactsSelectorItemBackground = Color.FromArgb(235, 235, 235);
				ContactsSelectorItemForeground = Color.FromArgb(169, 169, 169);
				ContactsSelectorForeground = Color.FromArgb(169, 169, 169);
				ContactsSelectorBackground = Color.Transparent;

				// This copy changes only the selected border, to (10, 131, 255). Every other
				// member keeps what ReadFrom takes from businessCardsColors.
				var attachmentCardsColors = new ItemCardsColors.CustomItemCardsColors();
				attachmentCardsColors.ReadFrom(businessCardsColors);
				attachmentCardsColors.CardsSelectedBorder = Color.FromArgb(10, 131, 255);
				AttachmentCardsColors = attachmentCardsColors;
				
				// This is a second, separate copy from the same source. Besides the same selected
				// border, it also makes the resting card border transparent, and that change stays
				// local to this variable.
				var cardsColors = new ItemCardsColors.CustomItemCardsColors();
				cardsColors.ReadFrom(businessCardsColors);
				cardsColors.CardsBorder = Color.Transparent;
				cardsColors.CardsSelectedBorder = Color.FromArgb(10, 131, 255);
				CardsColors = cardsColors;

				// The wizard cards are set directly rather than copied. Their selected-inactive
				// background equals the selected background, so losing focus does not change a
				// selected wizard card.
				wizardCardsColors.CardsForeground = Color.FromArgb(50, 50, 50);
				wizardCardsColors.CardsBorder = Color.Transparent;
				wizardCardsColors.CardsSelectedBorder = Color.FromArgb(166, 207, 252);
				wizardCardsColors.CardsSelectedBackground = Color.FromArgb(237, 245, 255);
				wizardCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(237, 245, 255);
				wizardCardsColors.Background = Color.White;
				wizardCardsColors.CardsBackground = Color.White;
				wizardCardsColors.CardsHorizontalLine = Color.Transparent;

				WidgetHeaderStart =
				WidgetHeaderEnd = Color.FromArgb(248, 248, 248);
				WidgetHeaderFontColorDark = Color.FromArgb(51, 51, 51);
				// The widget header has two font colors, one dark and one light, set side by side.
				// Which one is used is not decided in this constructor.
				WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);
				 
				
				WidgetBackgroundStart =
				WidgetBackgroundEnd = Color.White;
				WidgetBorder = Color.FromArgb(204, 207, 207);

				// The indeterminate progress pair is gray on gray, while determinate progress is
				// the accent blue on gray 235.
				ProgressBarInfiniteProgress = Color.FromArgb(211, 211, 211);
				ProgressBarInfiniteProgressBackground = Color.FromArgb(231, 232, 233);
				ProgressBarProgress = Color.FromArgb(35, 108, 255);
				ProgressBarBackground = Color.FromArgb(235, 235, 235);

				SpinningWheelForeground = Color.FromArgb(76, 115, 213);

				// The system scrollbar is turned off, so the thumb colors below are the ones this
				// theme provides.
				UseSystemScrollbar = false;

				ScrollbarThumb = Color.FromArgb(211, 211, 211);
				ScrollbarThumbHover = Color.FromArgb(128, 128, 128);

				// Every tab background is white. The active and hovered tab text is the accent
				// blue, and inactive tab text is the primary gray. The accent underline and
				// transparent border complete the tab look.
				TabPageForeColor = Color.FromArgb(51, 51, 51);
				TabPageBackColor = Color.White;

				TabForeColor = Color.FromArgb(35, 108, 255);
				TabBackColor = Color.White;
				
				TabInactiveForeColor = Color.FromArgb(51, 51, 51);
				TabInactiveBackColor = Color.White;
				
				TabHoverForeColor = Color.FromArgb(35, 108, 255);
				TabHoverBackColor = Color.White;

				TabUnderlineColor = Color.FromArgb(35, 108, 255);
				TabBorderColor = Color.Transparent;

				TabSpace = 6;

				AccountWizardBoxHeaderCollapsed = Color.White;
				AccountWizardBoxHeaderExpanded = Color.FromArgb(237, 245, 255);
				AccountWizardBoxBorderCollapsed = Color.FromArgb(235, 235, 235);
				AccountWizardBoxBorderExpanded = Color.Transparent;
				AccountWizardBoxBackground = Color.White;
				// Like TabSpace, this is an integer spacing value among the color assignments.
				AccountWizardBoxSpacing = 8;

				// Tool strip buttons have no fill or border at rest. The same (51, 51, 51) text is
				// used in all states, and hover, pressed and checked share the gray 235 fill.
				buttonColors.ButtonBackColor =
				buttonColors.ButtonBorderColor =
					Color.Transparent;

				buttonColors.ButtonTextColor =
				buttonColors.ButtonHoverTextColor =
				buttonColors.ButtonCheckedTextColor =
				buttonColors.ButtonPressedTextColor =
					Color.FromArgb(51, 51, 51);

				buttonColors.ButtonHoverBackColor =
				buttonColors.ButtonPressedBackColor =
					Color.FromArgb(235, 235, 235);

				buttonColors.ButtonBorderHoverColor =
				buttonColors.ButtonBorderCheckedColor =
				buttonColors.ButtonBorderPressedColor =
				buttonColors.ButtonBorderDisabledColor =
					Color.Transparent;

				buttonColors.ButtonDropDownSplitLineHoverColor =
				buttonColors.ButtonDropDownSplitLineCheckedColor =
				buttonColors.ButtonDropDownSplitLinePressedColor =
					Color.FromArgb(220, 220, 220);

				buttonColors.ButtonCheckedBackColor = Color.FromArgb(235, 235, 235);

				buttonColors.ButtonDisabledBackColor = Color.Transparent;
				buttonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);

				// All eight invert flags are chained to false, so images and dropdown arrows are
				// never inverted for these buttons.
				buttonColors.ButtonInvertImage =
				buttonColors.ButtonCheckedInvertImage =
				buttonColors.ButtonPressedInvertImage =
				buttonColors.ButtonHoverInvertImage =
				buttonColors.ButtonInvertDropDownArrow =
				buttonColors.ButtonCheckedInvertDropDownArrow =
				buttonColors.ButtonPressedInvertDropDownArrow =
				buttonColors.ButtonHoverInvertDropDownArrow =
					false;

				// Every member of this group is assigned explicitly, without ReadFrom. Image and
				// dropdown arrow inversion are on only in the normal state. The pressed fill 204
				// is darker than hover 223, which is darker than rest 235.
				nonToolStripButtonColors.ButtonBackColor = Color.FromArgb(235, 235, 235);
				nonToolStripButtonColors.ButtonTextColor = Color.FromArgb(51, 51, 51);
				nonToolStripButtonColors.ButtonBorderColor = Color.Transparent;
				nonToolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(223, 223, 223);
				nonToolStripButtonColors.ButtonHoverTextColor = Color.FromArgb(51, 51, 51);
				nonToolStripButtonColors.ButtonBorderHoverColor = Color.Transparent;
				nonToolStripButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(220, 220, 220);
				nonToolStripButtonColors.ButtonCheckedBackColor = Color.FromArgb(235, 235, 235);
				nonToolStripButtonColors.ButtonCheckedTextColor = Color.FromArgb(51, 51, 51);
				nonToolStripButtonColors.ButtonBorderCheckedColor = Color.Transparent;
				nonToolStripButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(220, 220, 220);
				nonToolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(204, 204, 204);
				nonToolStripButtonColors.ButtonPressedTextColor = Color.FromArgb(51, 51, 51);
				nonToolStripButtonColors.ButtonBorderPressedColor = Color.Transparent;
				nonToolStripButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(220, 220, 220);
				nonToolStripButtonColors.ButtonDisabledBackColor = Color.FromArgb(235, 235, 235);
				nonToolStripButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
				nonToolStripButtonColors.ButtonBorderDisabledColor = Color.Transparent;
				nonToolStripButtonColors.ButtonInvertImage = true;
				nonToolStripButtonColors.ButtonCheckedInvertImage = false;
				nonToolStripButtonColors.ButtonPressedInvertImage = false;
				nonToolStripButtonColors.ButtonHoverInvertImage = false;
				nonToolStripButtonColors.ButtonInvertDropDownArrow = true;
				nonToolStripButtonColors.ButtonCheckedInvertDropDownArrow = false;
				nonToolStripButtonColors.ButtonPressedInvertDropDownArrow = false;
				nonToolStripButtonColors.ButtonHoverInvertDropDownArrow = false;

			 
				// Highlighted buttons are white text on blue, getting darker from rest (88, 115,
				// 213) to hover to pressed. The checked state breaks the pattern with a gray fill
				// and dark text.
				highlightedButtonColors.ButtonBackColor = Color.FromArgb(88, 115, 213);
				highlightedButtonColors.ButtonTextColor = Color.White;
				highlightedButtonColors.ButtonBorderColor = Color.Transparent;
				highlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(60, 100, 187);

				highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(74, 98, 187);
				highlightedButtonColors.ButtonHoverTextColor = Color.White;
				highlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
				highlightedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(52, 81, 149);

				highlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(235, 235, 235);
				highlightedButtonColors.ButtonCheckedTextColor = Color.FromArgb(51, 51, 51);
				highlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
				highlightedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(52, 81, 149);

				highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(59, 80, 149);
				highlightedButtonColors.ButtonPressedTextColor = Color.White;
				highlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
				highlightedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(60, 100, 187);

				highlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(235, 235, 235);
				highlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
				highlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;

				// Inversion follows the fills: it is on for the blue states (normal, hover,
				// pressed) and off for the gray checked state.
				highlightedButtonColors.ButtonInvertImage = true;
				highlightedButtonColors.ButtonCheckedInvertImage = false;
				highlightedButtonColors.ButtonPressedInvertImage = true;
				highlightedButtonColors.ButtonHoverInvertImage = true;
				highlightedButtonColors.ButtonInvertDropDownArrow = true;
				highlightedButtonColors.ButtonCheckedInvertDropDownArrow = false;
				highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
				highlightedButtonColors.ButtonHoverInvertDropDownArrow = true;

				// Runs after every highlightedButtonColors member is assigned, so the
				// non-tool-strip variant starts from those values. No member is overridden
				// afterwards.
				nonToolStripHighlightedButtonColors.ReadFrom(highlightedButtonColors);

				// Underlined buttons keep every fill and border transparent. State is shown only
				// by the (0, 118, 247) underline and text color in the hover, checked and pressed
				// states.
				underlinedButtonColors.ButtonHoverUnderline =
				underlinedButtonColors.ButtonCheckedUnderline =
				underlinedButtonColors.ButtonPressedUnderline =
					Color.FromArgb(0, 118, 247);

				underlinedButtonColors.ButtonBackColor =
				underlinedButtonColors.ButtonBorderColor =
				underlinedButtonColors.ButtonDropDownSplitLineColor =
				underlinedButtonColors.ButtonHoverBackColor =
				underlinedButtonColors.ButtonBorderHoverColor =
				underlinedButtonColors.ButtonDropDownSplitLineHoverColor =
				underlinedButtonColors.ButtonCheckedBackColor =
				underlinedButtonColors.ButtonBorderCheckedColor =
				underlinedButtonColors.ButtonDropDownSplitLineCheckedColor =
				underlinedButtonColors.ButtonPressedBackColor =
				underlinedButtonColors.ButtonBorderPressedColor =
				underlinedButtonColors.ButtonDropDownSplitLinePressedColor =
				underlinedButtonColors.ButtonDisabledBackColor =
				underlinedButtonColors.ButtonBorderDisabledColor =
					Color.Transparent;

				underlinedButtonColors.ButtonTextColor = Color.FromArgb(40, 40, 40);
				underlinedButtonColors.ButtonHoverTextColor =
				underlinedButtonColors.ButtonCheckedTextColor =
				underlinedButtonColors.ButtonPressedTextColor =
					Color.FromArgb(0, 118, 247);

				underlinedButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);

				// Image inversion is the reverse of the non-tool-strip group: off at rest and on
				// for checked, pressed and hover. Dropdown arrows are never inverted.
				underlinedButtonColors.ButtonInvertImage = false;
				underlinedButtonColors.ButtonCheckedInvertImage = true;
				underlinedButtonColors.ButtonPressedInvertImage = true;
				underlinedButtonColors.ButtonHoverInvertImage = true;

				underlinedButtonColors.ButtonInvertDropDownArrow =
				underlinedButtonColors.ButtonCheckedInvertDropDownArrow =
				underlinedButtonColors.ButtonPressedInvertDropDownArrow =
				underlinedButtonColors.ButtonHoverInvertDropDownArrow =
					false;

				toolStripColors.SeparatorColor = Color.FromArgb(231, 232, 233);
							 
				// Sidebar buttons have a white fill and border at rest and a white checked border.
				// Hover, pressed and disabled borders are transparent.
				sidebarButtonColors.ButtonBackColor =
				sidebarButtonColors.ButtonBorderColor =
				sidebarButtonColors.ButtonBorderCheckedColor
					= Color.White;

				sidebarButtonColors.ButtonBorderHoverColor =
				sidebarButtonColors.ButtonBorderPressedColor =
				sidebarButtonColors.ButtonDisabledBackColor =
				sidebarButtonColors.ButtonBorderDisabledColor
					= Color.Transparent;

				sidebarButtonColors.ButtonTextColor = Color.FromArgb(105, 105, 107);
				// Hover and checked share the blue tint with accent text, while pressed returns to
				// gray 235 with the resting text color.
				sidebarButtonColors.ButtonHoverBackColor = Color.FromArgb(237, 245, 255);
				sidebarButtonColors.ButtonHoverTextColor = Color.FromArgb(35, 108, 255);
				 
				 
				sidebarButtonColors.ButtonCheckedBackColor = Color.FromArgb(237, 245, 255);
				sidebarButtonColors.ButtonCheckedTextColor = Color.FromArgb(35, 108, 255);
				 
				sidebarButtonColors.ButtonPressedBackColor = Color.FromArgb(235, 235, 235);
				sidebarButtonColors.ButtonPressedTextColor = Color.FromArgb(105, 105, 107);
				 
				sidebarButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
				 
				// Seven of the eight invert flags are chained to true. The hover dropdown arrow,
				// set just below, is the only one left off.
				sidebarButtonColors.ButtonInvertImage =
				sidebarButtonColors.ButtonCheckedInvertImage =
				sidebarButtonColors.ButtonPressedInvertImage =
				sidebarButtonColors.ButtonHoverInvertImage =
				sidebarButtonColors.ButtonInvertDropDownArrow =
				sidebarButtonColors.ButtonCheckedInvertDropDownArrow =
				sidebarButtonColors.ButtonPressedInvertDropDownArrow =
					true;

				sidebarButtonColors.ButtonHoverInvertDropDownArrow = false;

				// Menus are white with a light border. The selected item turns gray 235 and the
				// pressed item gray 204, and no menu image or expand arrow is inverted.
				menuColors.MenuBackColor = Color.White;
				menuColors.MenuBorder = Color.FromArgb(221, 221, 221);
				menuColors.MenuItemBorder = Color.White;
				menuColors.MenuItemPressedBackColor = Color.FromArgb(204, 204, 204);
				menuColors.MenuItemSelectedBackColor = Color.FromArgb(235, 235, 235);
				menuColors.MenuItemTextColor = Color.FromArgb(40, 40, 40);
				menuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);
				menuColors.MenuItemPressedTextColor = Color.FromArgb(51, 51, 51);
				menuColors.MenuItemSelectedTextColor = Color.FromArgb(51, 51, 51);
				menuColors.MenuItemInvertImage = false;
				menuColors.MenuItemPressedInvertImage = false;
				menuColors.MenuItemSelectedInvertImage = false;
				menuColors.MenuItemInvertExpandArrow = false;
				menuColors.MenuItemPressedInvertExpandArrow = false;
				menuColors.MenuItemSelectedInvertExpandArrow = false;
				menuColors.SeparatorColor = Color.FromArgb(235, 235, 235);

				// Marked as not dark, in line with the white surfaces assigned throughout.
				IsDarkTheme = false;

				Label = Color.FromArgb(151, 151, 151);
				LabelDisabled = Color.FromArgb(109, 109, 109);

				// The popup uses the accent blue as its fill with white text, the reverse of most
				// surfaces here.
				PopupBackground = Color.FromArgb(35, 108, 255);
				PopupText = Color.White;

				// This integer radius is separate from the three corner radii of 100 assigned
				// earlier.
				RoundedCornersRadius = 4;

				// Placed after every menuColors member is assigned, so the renderer is constructed
				// only once menuColors holds this theme's values, whether the renderer reads them
				// at construction or later.
				renderer = new ContextMenuStripColors.ThemeToolStripRenderer(menuColors);

				// Placed last so that the state it inspects includes every value assigned in this
				// constructor. A new DefaultColorTheme is created for this call each time a
				// DramezaColorTheme is built.
				CheckAllColorsAssigned(new DefaultColorTheme());
        }
    }
}
