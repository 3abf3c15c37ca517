/*
 * Builds the dark "Obsidian" color theme in one constructor of a SerializableColorTheme subclass.
 * The constructor marks the theme as dark and names it, then fills the inherited color properties
 * and color group objects with fixed RGB values. Most groups are created, stored in their theme
 * property at once, and then filled through a local variable. A few nested state objects are
 * instead read from a group and cast before they are filled. Some lines read values set earlier in
 * the constructor, so their order matters. The constructor ends by calling CheckAllColorsAssigned
 * with the default theme instance and then building the menu renderer from the finished menu
 * colors.
 */
using System.Drawing;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.ContextualRepliesColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.TreeViewColors;

namespace RenriVel.Common.UI.Themes;

/// <summary>
/// A theme whose every value is fixed in its constructor. It declares no members of its own besides
/// that constructor, so each setting goes through a property or the renderer field that comes from
/// the base type.
/// </summary>
public class ObsidianColorTheme: SerializableColorTheme
{
	/// <summary>
	/// Takes no input. Order matters only where a line reads a value set above it: the sidebar box
	/// header copies, the toggle colors, the AI chat hover color, the final check call and the
	/// renderer.
	/// </summary>
	public ObsidianColorTheme()
	{
		// Set before anything else, but no later line in this constructor reads the flag, so its
		// place in the sequence is free.
		this.IsDarkTheme = true;
		Name = "Obsidian";

		// This is the pattern for most groups below: create the object, store it in the theme
		// property at once, then set its members through the local. Those later assignments reach
		// the theme only while the property and the local refer to the same object, so keep the
		// store and the settings working on one instance.
		CustomDataGridHeaderColors gridHeaders = new CustomDataGridHeaderColors();
		DataGridHeaderColors = gridHeaders;

		// Color.FromArgb with three arguments builds an opaque color from red, green and blue
		// values of 0 to 255, with alpha fixed at 255. Start, Middle and End get one value per
		// state, so any blend between them is flat. The states step darker: normal (35, 36, 37),
		// hovered (25, 25, 26), pressed (18, 19, 20).
		gridHeaders.GridHeaderBorder = Color.FromArgb(25, 25, 26);
		gridHeaders.GridHeaderStart = Color.FromArgb(35, 36, 37);
		gridHeaders.GridHeaderMiddle = Color.FromArgb(35, 36, 37);
		gridHeaders.GridHeaderEnd = Color.FromArgb(35, 36, 37);
		gridHeaders.GridHeaderHoveredStart = Color.FromArgb(25, 25, 26);
		gridHeaders.GridHeaderHoveredMiddle = Color.FromArgb(25, 25, 26);
		gridHeaders.GridHeaderHoveredEnd = Color.FromArgb(25, 25, 26);
		gridHeaders.GridHeaderPressedStart = Color.FromArgb(18, 19, 20);
		gridHeaders.GridHeaderPressedMiddle = Color.FromArgb(18, 19, 20);
		gridHeaders.GridHeaderPressedEnd = Color.FromArgb(18, 19, 20);
		// Plain header text is (164, 165, 167). The four multiline entries pair Sort and Select,
		// each with a hovered variant one step darker: (211, 217, 227) plain, (183, 192, 207)
		// hovered.
		gridHeaders.GridHeaderFontColor = Color.FromArgb(164, 165, 167);
		gridHeaders.GridMultilineHeaderSortFontColor = Color.FromArgb(211, 217, 227);
		gridHeaders.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(183, 192, 207);
		gridHeaders.GridMultilineHeaderSelectFontColor = Color.FromArgb(211, 217, 227);
		gridHeaders.GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(183, 192, 207);
		// Colors for the general data grid. MainFormDataGridColors and SidebarDataGridColors below
		// are separate objects filled with mostly the same values, so a change meant for every
		// grid must be made in all three blocks.
		CustomDataGridColors dataGridColors = new CustomDataGridColors();
		DataGridColors = dataGridColors;

		// Group rows use equal start and end values (25, 25, 26), so the group band is one color.
		// The item count text (136, 138, 141) has lower components than the group text (164, 165,
		// 167).
		dataGridColors.GroupsBackgroundStart = Color.FromArgb(25, 25, 26);
		dataGridColors.GroupsBackgroundEnd = Color.FromArgb(25, 25, 26);
		dataGridColors.GroupsForeground = Color.FromArgb(164, 165, 167);
		dataGridColors.GroupsBorder = Color.FromArgb(52, 53, 56);
		dataGridColors.GroupsItemsCount = Color.FromArgb(136, 138, 141);
		// Selected and focused groups use (95, 101, 112). The same value serves for selected and
		// focused items, sub-items, the checked check box, calendar selection and several
		// highlighted buttons further down.
		dataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(95, 101, 112);
		dataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(95, 101, 112);
		dataGridColors.GroupsSelectedForeground = Color.FromArgb(242, 244, 248);
		dataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(95, 101, 112);
		dataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(95, 101, 112);
		// Background is (25, 25, 26), and OddItemBackground sets alternate rows to a lighter (40,
		// 41, 43). The main form grid below uses (29, 30, 32) and (34, 35, 36) instead.
		dataGridColors.Background = Color.FromArgb(25, 25, 26);
		dataGridColors.FontColor = Color.FromArgb(242, 244, 248);
		dataGridColors.OddItemBackground = Color.FromArgb(40, 41, 43);
		dataGridColors.SelectedItemBackgroundStart = Color.FromArgb(95, 101, 112);
		dataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(95, 101, 112);
		// Inactive selection (50, 51, 53) lies between the background and the active selection
		// (95, 101, 112). The same pair is used for items and for sub-items.
		dataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(50, 51, 53);
		dataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(50, 51, 53);
		// Sub-item rows get (43, 44, 46). That value also serves as the main form conversation
		// count background and the mail header background below.
		dataGridColors.SubItemsBackgroundStart = Color.FromArgb(43, 44, 46);
		dataGridColors.SubItemsBackgroundEnd = Color.FromArgb(43, 44, 46);
		dataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(95, 101, 112);
		dataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(95, 101, 112);
		dataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(50, 51, 53);
		dataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(50, 51, 53);
		dataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(95, 101, 112);
		dataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(95, 101, 112);
		dataGridColors.FocusedItemBackgroundStart = Color.FromArgb(95, 101, 112);
		dataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(95, 101, 112);
		// In this grid the selected and disabled item borders match GridColor at (35, 36, 37). The
		// main form grid below gives its selected border (183, 192, 207) and its grid lines (18,
		// 19, 20).
		dataGridColors.SelectedItemBorder = Color.FromArgb(35, 36, 37);
		dataGridColors.DisabledItemBorder = Color.FromArgb(35, 36, 37);
		dataGridColors.SelectedItemFontColor = Color.FromArgb(242, 244, 248);
		dataGridColors.GridColor = Color.FromArgb(35, 36, 37);
		dataGridColors.AddItemLineColor = Color.FromArgb(183, 192, 207);
		dataGridColors.AddItemLineForeColor = Color.FromArgb(164, 165, 167);
		// A flag, not a color. It is set true in all three data grid groups.
		dataGridColors.UseRoundedCornersForDatagridSelection = true;
		// (92, 77, 30) is also the theme-wide HighlightColor set near the end. These are separate
		// assignments, so the two stay equal only if both are edited.
		dataGridColors.SelectedItemHighlightColor = Color.FromArgb(92, 77, 30);
		dataGridColors.FolderNameRSVPBorderColor = Color.FromArgb(66, 68, 71);
		// Header colors for the main form grid. They match the DataGridHeaderColors block above
		// value for value but live in a separate object, so the two can be changed apart.
		CustomDataGridHeaderColors mainFormGridHeaders = new CustomDataGridHeaderColors();
		MainFormDataGridHeaderColors = mainFormGridHeaders;

		mainFormGridHeaders.GridHeaderBorder = Color.FromArgb(25, 25, 26);
		mainFormGridHeaders.GridHeaderStart = Color.FromArgb(35, 36, 37);
		mainFormGridHeaders.GridHeaderMiddle = Color.FromArgb(35, 36, 37);
		mainFormGridHeaders.GridHeaderEnd = Color.FromArgb(35, 36, 37);
		mainFormGridHeaders.GridHeaderHoveredStart = Color.FromArgb(25, 25, 26);
		mainFormGridHeaders.GridHeaderHoveredMiddle = Color.FromArgb(25, 25, 26);
		mainFormGridHeaders.GridHeaderHoveredEnd = Color.FromArgb(25, 25, 26);
		mainFormGridHeaders.GridHeaderPressedStart = Color.FromArgb(18, 19, 20);
		mainFormGridHeaders.GridHeaderPressedMiddle = Color.FromArgb(18, 19, 20);
		mainFormGridHeaders.GridHeaderPressedEnd = Color.FromArgb(18, 19, 20);
		mainFormGridHeaders.GridHeaderFontColor = Color.FromArgb(164, 165, 167);
		mainFormGridHeaders.GridMultilineHeaderSortFontColor = Color.FromArgb(211, 217, 227);
		mainFormGridHeaders.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(183, 192, 207);
		mainFormGridHeaders.GridMultilineHeaderSelectFontColor = Color.FromArgb(211, 217, 227);
		mainFormGridHeaders.GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(183, 192, 207);
		// Differs from DataGridColors in six members: GroupsForeground (189, 190, 191), Background
		// (29, 30, 32), OddItemBackground (34, 35, 36), SelectedItemBorder (183, 192, 207),
		// GridColor (18, 19, 20) and a transparent FolderNameRSVPBorderColor. Every other member
		// repeats the general grid.
		CustomDataGridColors mainFormDataGridColors = new CustomDataGridColors();
		MainFormDataGridColors = mainFormDataGridColors;

		mainFormDataGridColors.GroupsBackgroundStart = Color.FromArgb(25, 25, 26);
		mainFormDataGridColors.GroupsBackgroundEnd = Color.FromArgb(25, 25, 26);
		mainFormDataGridColors.GroupsForeground = Color.FromArgb(189, 190, 191);
		mainFormDataGridColors.GroupsBorder = Color.FromArgb(52, 53, 56);
		mainFormDataGridColors.GroupsItemsCount = Color.FromArgb(136, 138, 141);
		mainFormDataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(95, 101, 112);
		mainFormDataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(95, 101, 112);
		mainFormDataGridColors.GroupsSelectedForeground = Color.FromArgb(242, 244, 248);
		mainFormDataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(95, 101, 112);
		mainFormDataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(95, 101, 112);
		mainFormDataGridColors.Background = Color.FromArgb(29, 30, 32);
		mainFormDataGridColors.FontColor = Color.FromArgb(242, 244, 248);
		mainFormDataGridColors.OddItemBackground = Color.FromArgb(34, 35, 36);
		mainFormDataGridColors.SelectedItemBackgroundStart = Color.FromArgb(95, 101, 112);
		mainFormDataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(95, 101, 112);
		mainFormDataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(50, 51, 53);
		mainFormDataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(50, 51, 53);
		mainFormDataGridColors.SubItemsBackgroundStart = Color.FromArgb(43, 44, 46);
		mainFormDataGridColors.SubItemsBackgroundEnd = Color.FromArgb(43, 44, 46);
		mainFormDataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(95, 101, 112);
		mainFormDataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(95, 101, 112);
		mainFormDataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(50, 51, 53);
		mainFormDataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(50, 51, 53);
		mainFormDataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(95, 101, 112);
		mainFormDataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(95, 101, 112);
		mainFormDataGridColors.FocusedItemBackgroundStart = Color.FromArgb(95, 101, 112);
		mainFormDataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(95, 101, 112);
		// This grid's selected row border is (183, 192, 207), the same value used for focused
		// input borders and selected card borders elsewhere in the theme.
		mainFormDataGridColors.SelectedItemBorder = Color.FromArgb(183, 192, 207);
		mainFormDataGridColors.DisabledItemBorder = Color.FromArgb(35, 36, 37);
		mainFormDataGridColors.SelectedItemFontColor = Color.FromArgb(242, 244, 248);
		mainFormDataGridColors.GridColor = Color.FromArgb(18, 19, 20);
		mainFormDataGridColors.AddItemLineColor = Color.FromArgb(183, 192, 207);
		mainFormDataGridColors.AddItemLineForeColor = Color.FromArgb(164, 165, 167);
		mainFormDataGridColors.UseRoundedCornersForDatagridSelection = true;
		mainFormDataGridColors.SelectedItemHighlightColor = Color.FromArgb(92, 77, 30);
		// Color.Transparent has alpha 0. It is the only transparent member of this grid group; the
		// other two grids use (66, 68, 71) here.
		mainFormDataGridColors.FolderNameRSVPBorderColor = Color.Transparent;
		// Sidebar grid colors differ from the general DataGridColors only in
		// GroupsBackgroundStart, GroupsBackgroundEnd and Background, which are (35, 36, 37)
		// instead of (25, 25, 26).
		CustomDataGridColors sidebarDataGridColors = new CustomDataGridColors();
		SidebarDataGridColors = sidebarDataGridColors;

		sidebarDataGridColors.GroupsBackgroundStart = Color.FromArgb(35, 36, 37);
		sidebarDataGridColors.GroupsBackgroundEnd = Color.FromArgb(35, 36, 37);
		sidebarDataGridColors.GroupsForeground = Color.FromArgb(164, 165, 167);
		sidebarDataGridColors.GroupsBorder = Color.FromArgb(52, 53, 56);
		sidebarDataGridColors.GroupsItemsCount = Color.FromArgb(136, 138, 141);
		sidebarDataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(95, 101, 112);
		sidebarDataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(95, 101, 112);
		sidebarDataGridColors.GroupsSelectedForeground = Color.FromArgb(242, 244, 248);
		sidebarDataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(95, 101, 112);
		sidebarDataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(95, 101, 112);
		sidebarDataGridColors.Background = Color.FromArgb(35, 36, 37);
		sidebarDataGridColors.FontColor = Color.FromArgb(242, 244, 248);
		sidebarDataGridColors.OddItemBackground = Color.FromArgb(40, 41, 43);
		sidebarDataGridColors.SelectedItemBackgroundStart = Color.FromArgb(95, 101, 112);
		sidebarDataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(95, 101, 112);
		sidebarDataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(50, 51, 53);
		sidebarDataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(50, 51, 53);
		sidebarDataGridColors.SubItemsBackgroundStart = Color.FromArgb(43, 44, 46);
		sidebarDataGridColors.SubItemsBackgroundEnd = Color.FromArgb(43, 44, 46);
		sidebarDataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(95, 101, 112);
		sidebarDataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(95, 101, 112);
		sidebarDataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(50, 51, 53);
		sidebarDataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(50, 51, 53);
		sidebarDataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(95, 101, 112);
		sidebarDataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(95, 101, 112);
		sidebarDataGridColors.FocusedItemBackgroundStart = Color.FromArgb(95, 101, 112);
		sidebarDataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(95, 101, 112);
		sidebarDataGridColors.SelectedItemBorder = Color.FromArgb(35, 36, 37);
		sidebarDataGridColors.DisabledItemBorder = Color.FromArgb(35, 36, 37);
		sidebarDataGridColors.SelectedItemFontColor = Color.FromArgb(242, 244, 248);
		sidebarDataGridColors.GridColor = Color.FromArgb(35, 36, 37);
		sidebarDataGridColors.AddItemLineColor = Color.FromArgb(183, 192, 207);
		sidebarDataGridColors.AddItemLineForeColor = Color.FromArgb(164, 165, 167);
		sidebarDataGridColors.UseRoundedCornersForDatagridSelection = true;
		sidebarDataGridColors.SelectedItemHighlightColor = Color.FromArgb(92, 77, 30);
		sidebarDataGridColors.FolderNameRSVPBorderColor = Color.FromArgb(66, 68, 71);
		// From here on, values that belong to no group object are set straight on inherited
		// properties. NoItemsImageTintColor is a grey with three equal components, (90, 90, 90).
		NoItemsImageTintColor = Color.FromArgb(90, 90, 90);
		// Snooze text uses the slate accent (183, 192, 207), which recurs below for markers,
		// borders and underlines.
		MainFormGridSnoozeFontColor = Color.FromArgb(183, 192, 207);
		// The conversation count badge draws (242, 244, 248) on (43, 44, 46).
		MainFormGridConversationCountBackground = Color.FromArgb(43, 44, 46);
		MainFormGridConversationCountForeground = Color.FromArgb(242, 244, 248);
		// The two image tints differ: grid images (206, 207, 208) and header images (149, 150,
		// 152).
		MainFormGridImageTintColor = Color.FromArgb(206, 207, 208);
		MainFormGridHeaderImageTintColor = Color.FromArgb(149, 150, 152);
		MainFormGridFolderHeader = Color.FromArgb(29, 30, 32);
		// The minimized and maximized sidebar backgrounds, start and end, are all (25, 25, 26),
		// the same as FormBackground below.
		SidebarMinimizedBackgroundStart = Color.FromArgb(25, 25, 26);
		SidebarMinimizedBackgroundEnd = Color.FromArgb(25, 25, 26);
		SidebarMaximizedBackgroundStart = Color.FromArgb(25, 25, 26);
		SidebarMaximizedBackgroundEnd = Color.FromArgb(25, 25, 26);
		// The sidebar "add new event" text uses the slate accent. Both settings icon colors are
		// (242, 244, 248), so hovering gives no color change.
		SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(183, 192, 207);
		SidebarContactDetailsCaptionForeground = Color.FromArgb(242, 244, 248);
		SidebarBoxSettingsIconOverColor = Color.FromArgb(242, 244, 248);
		SidebarBoxSettingsIconColor = Color.FromArgb(242, 244, 248);
		// A numeric factor, not a color. It is set to 0, as is ItemHeaderFontSizeFactor further
		// down.
		SidebarBoxHeaderFontSizeFactor = 0;
		SidebarBoxHeaderFontColor = Color.FromArgb(242, 244, 248);
		SidebarBoxSubtitleFontColor = Color.FromArgb(136, 138, 141);
		// Copies the maximized sidebar background into the expanded box header.
		// System.Drawing.Color is a struct, so this copies the current value, (25, 25, 26), and a
		// later change to SidebarMaximizedBackgroundStart does not carry over. Moving these two
		// lines above that assignment would copy whatever the properties held before.
		SidebarBoxExpandedHeaderStart = SidebarMaximizedBackgroundStart;
		SidebarBoxExpandedHeaderEnd = SidebarMaximizedBackgroundEnd;
		// The sidebar grid text steps down: first line (242, 244, 248), second line (176, 177,
		// 179), time (164, 165, 167). The message list below uses the same first-line, second-line
		// and time values.
		SidebarGridFirstLineColor = Color.FromArgb(242, 244, 248);
		SidebarGridSecondLineColor = Color.FromArgb(176, 177, 179);
		SidebarGridTimeColor = Color.FromArgb(164, 165, 167);
		// Popup start and end are equal at (35, 36, 37), so the popup fill is flat. Its border
		// (52, 53, 56) matches the menu and notification window borders.
		PopupFormBackgroundStart = Color.FromArgb(35, 36, 37);
		PopupFormBackgroundEnd = Color.FromArgb(35, 36, 37);
		PopupFormBorder = Color.FromArgb(52, 53, 56);
		PopupFormForeground = Color.FromArgb(242, 244, 248);
		// The active search box border equals FocusedInputControlBorder, (183, 192, 207).
		SearchBoxActiveBorderColor = Color.FromArgb(183, 192, 207);
		// The three multiline message rows step down from (242, 244, 248) to (176, 177, 179) to
		// (149, 150, 152).
		MessagesMultilineFirstLineColor = Color.FromArgb(242, 244, 248);
		MessagesMultilineSecondLineColor = Color.FromArgb(176, 177, 179);
		MessagesMultilineThirdLineColor = Color.FromArgb(149, 150, 152);
		MessagesMultilineTimeColor = Color.FromArgb(164, 165, 167);
		// The unread marker is the slate accent. The hover flag and unread foreground are
		// transparent, UseMessagesUnreadColorsByDefault is false, and the unread background still
		// gets a value, (34, 37, 42), at both ends.
		MessagesUnreadMarkerColor = Color.FromArgb(183, 192, 207);
		MessagesHoverFlagUnreadColor = Color.Transparent;
		MessagesUnreadBackgroundStart = Color.FromArgb(34, 37, 42);
		MessagesUnreadBackgroundEnd = Color.FromArgb(34, 37, 42);
		MessagesUnreadForeground = Color.Transparent;
		UseMessagesUnreadColorsByDefault = false;
		// Mail body colors. Background matches the message panel at (35, 36, 37), links match the
		// theme Link (211, 217, 227), and visited links are (184, 173, 212).
		MailSubject = Color.FromArgb(242, 244, 248);
		MessagePanelBackground = Color.FromArgb(35, 36, 37);
		MailBackground = Color.FromArgb(35, 36, 37);
		MailForeground = Color.FromArgb(228, 228, 229);
		MailLink = Color.FromArgb(211, 217, 227);
		MailLinkVisited = Color.FromArgb(184, 173, 212);
		// The anti-phishing bar uses the same (35, 36, 37) as the mail background it sits next to.
		AntiphishingBarBackground = Color.FromArgb(35, 36, 37);
		// The type is written with its namespace because the theme property on the next line has
		// the same name. Unlike most groups, its button colors and their Normal and Hover states
		// are not created here: they are read from the new object through ButtonColors and
		// DarkButtonColors, and then filled.
		ContextualRepliesColors.ContextualRepliesColors contextualRepliesColors = new ContextualRepliesColors.ContextualRepliesColors();
		ContextualRepliesColors = contextualRepliesColors;
		ContextualReplyButtonColors contextualRepliesButtonColors = contextualRepliesColors.ButtonColors;
		ContextualReplyButtonState contextualRepliesNormalState = contextualRepliesButtonColors.Normal;
		// The first button set uses light values (white background, (18, 19, 22) text) even in
		// this dark theme, while the Dark set below uses dark backgrounds. Both sets are filled
		// here.
		contextualRepliesNormalState.Background = Color.FromArgb(255, 255, 255);
		contextualRepliesNormalState.Foreground = Color.FromArgb(18, 19, 22);
		contextualRepliesNormalState.Border = Color.FromArgb(200, 200, 200);
		ContextualReplyButtonState contextualRepliesHoverState = contextualRepliesButtonColors.Hover;
		// Hover darkens the light button slightly, to (240, 240, 240), and its border to (173,
		// 173, 173). The text color stays the same as in the normal state.
		contextualRepliesHoverState.Background = Color.FromArgb(240, 240, 240);
		contextualRepliesHoverState.Foreground = Color.FromArgb(18, 19, 22);
		contextualRepliesHoverState.Border = Color.FromArgb(173, 173, 173);
		ContextualReplyButtonColors contextualRepliesDarkButtonColors = contextualRepliesColors.DarkButtonColors;
		ContextualReplyButtonState contextualRepliesDarkNormalState = contextualRepliesDarkButtonColors.Normal;
		// The dark normal state keeps the same border (200, 200, 200) as the light normal state,
		// with a dark fill (35, 37, 35) and light text (210, 210, 210).
		contextualRepliesDarkNormalState.Background = Color.FromArgb(35, 37, 35);
		contextualRepliesDarkNormalState.Foreground = Color.FromArgb(210, 210, 210);
		contextualRepliesDarkNormalState.Border = Color.FromArgb(200, 200, 200);
		ContextualReplyButtonState contextualRepliesDarkHoverState = contextualRepliesDarkButtonColors.Hover;
		// On dark hover the fill rises to (82, 82, 82), and the text and border share (227, 227,
		// 227).
		contextualRepliesDarkHoverState.Background = Color.FromArgb(82, 82, 82);
		contextualRepliesDarkHoverState.Foreground = Color.FromArgb(227, 227, 227);
		contextualRepliesDarkHoverState.Border = Color.FromArgb(227, 227, 227);
		// Set on the group itself after both button sets are filled.
		contextualRepliesColors.RoundedCorners = true;
		// Mail header colors. The conversation count keeps its text (176, 177, 179) on hover and
		// changes only its background, from (50, 51, 53) to (58, 59, 62).
		MailHeaderBackground = Color.FromArgb(43, 44, 46);
		MailHeaderLink = Color.FromArgb(211, 217, 227);
		MailHeaderForeground = Color.FromArgb(164, 165, 167);
		MailHeaderConversationLine = Color.FromArgb(66, 68, 71);
		MailHeaderConversationCountForeground = Color.FromArgb(176, 177, 179);
		MailHeaderConversationCountBackground = Color.FromArgb(50, 51, 53);
		MailHeaderConversationCountForegroundHover = Color.FromArgb(176, 177, 179);
		MailHeaderConversationCountBackgroundHover = Color.FromArgb(58, 59, 62);
		// The active and inactive form headers are both transparent with the same foreground (164,
		// 165, 167), so the header colors do not change with activation.
		FormHeader = Color.Transparent;
		FormHeaderActive = Color.Transparent;
		FormHeaderForeground = Color.FromArgb(164, 165, 167);
		FormHeaderActiveForeground = Color.FromArgb(164, 165, 167);
		// The form background (25, 25, 26) is also the value of the sidebar, notification header,
		// attachment background and non-working calendar hours.
		FormBackground = Color.FromArgb(25, 25, 26);
		FormForeground = Color.FromArgb(242, 244, 248);
		// The caption buttons are transparent in the normal and disabled states and in every
		// border. They take a fill only on hover (100, 105, 114), check (83, 88, 98) or press (18,
		// 19, 20).
		CustomButtonColors formCaptionButtonColors = new CustomButtonColors();
		FormCaptionButtonColors = formCaptionButtonColors;

		formCaptionButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;
		formCaptionButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
		formCaptionButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(86, 88, 93);
		formCaptionButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
		formCaptionButtonColors.ButtonDropDownSplitLineDisabledColor = Color.Transparent;
		// Most button sets in this theme use the same five invert flags for arrows and for images:
		// true for normal, checked, pressed and hover, and false for disabled. The exceptions are
		// the tool strip's highlighted set, which also inverts the disabled arrow, the option
		// selector, which also inverts the disabled image, and the summarize set, which inverts
		// nothing.
		formCaptionButtonColors.ButtonInvertDropDownArrow = true;
		formCaptionButtonColors.ButtonCheckedInvertDropDownArrow = true;
		formCaptionButtonColors.ButtonPressedInvertDropDownArrow = true;
		formCaptionButtonColors.ButtonHoverInvertDropDownArrow = true;
		formCaptionButtonColors.ButtonDisabledInvertDropDownArrow = false;
		formCaptionButtonColors.ButtonBackColor = Color.Transparent;
		formCaptionButtonColors.ButtonTextColor = Color.FromArgb(164, 165, 167);
		formCaptionButtonColors.ButtonHoverBackColor = Color.FromArgb(100, 105, 114);
		formCaptionButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
		formCaptionButtonColors.ButtonBorderColor = Color.Transparent;
		formCaptionButtonColors.ButtonBorderHoverColor = Color.Transparent;
		formCaptionButtonColors.ButtonBorderPressedColor = Color.Transparent;
		formCaptionButtonColors.ButtonBorderCheckedColor = Color.Transparent;
		formCaptionButtonColors.ButtonBorderDisabledColor = Color.Transparent;
		formCaptionButtonColors.ButtonCheckedBackColor = Color.FromArgb(83, 88, 98);
		formCaptionButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
		formCaptionButtonColors.ButtonPressedBackColor = Color.FromArgb(18, 19, 20);
		formCaptionButtonColors.ButtonPressedTextColor = Color.FromArgb(164, 165, 167);
		formCaptionButtonColors.ButtonDisabledBackColor = Color.Transparent;
		formCaptionButtonColors.ButtonDisabledTextColor = Color.FromArgb(104, 105, 108);
		formCaptionButtonColors.ButtonInvertImage = true;
		formCaptionButtonColors.ButtonCheckedInvertImage = true;
		formCaptionButtonColors.ButtonPressedInvertImage = true;
		formCaptionButtonColors.ButtonHoverInvertImage = true;
		formCaptionButtonColors.ButtonDisabledInvertImage = false;
		// Theme-level caption backgrounds, separate from the FormCaptionButtonColors group.
		// Pressed (18, 19, 20) matches that group's pressed fill, while over and checked are (25,
		// 25, 26), the FormBackground value.
		FormCaptionButtonBackgroundPressed = Color.FromArgb(18, 19, 20);
		FormCaptionButtonBackgroundOver = Color.FromArgb(25, 25, 26);
		FormCaptionButtonBackgroundChecked = Color.FromArgb(25, 25, 26);
		// The send form, read form, main form background and main form header all use (35, 36,
		// 37). The active main form header is transparent.
		SendMailFormBackground = Color.FromArgb(35, 36, 37);
		ReadMailFormBackground = Color.FromArgb(35, 36, 37);
		MainFormBackgroundStart = Color.FromArgb(35, 36, 37);
		MainFormBackgroundEnd = Color.FromArgb(35, 36, 37);
		MainFormHeader = Color.FromArgb(35, 36, 37);
		MainFormHeaderActive = Color.Transparent;
		// Line colors. BorderLine (75, 77, 80) also borders unfocused inputs and plain buttons,
		// and the active border line is transparent.
		BorderLine = Color.FromArgb(75, 77, 80);
		BorderLineActive = Color.Transparent;
		DarkLine = Color.FromArgb(66, 68, 71);
		LightLine = Color.FromArgb(52, 53, 56);
		// The information bar background (51, 46, 28) is reused for starred chat messages. The
		// main form has its own information bar pair in neutral tones.
		InformationBarBackground = Color.FromArgb(51, 46, 28);
		InformationBarForeground = Color.FromArgb(237, 223, 163);
		MainFormInformationBarBackground = Color.FromArgb(35, 36, 37);
		MainFormInformationBarForeground = Color.FromArgb(242, 244, 248);
		// Placeholder text is dimmer than labels: (115, 117, 120) against (164, 165, 167). Link
		// repeats the mail link color.
		PlaceholderText = Color.FromArgb(115, 117, 120);
		Link = Color.FromArgb(211, 217, 227);
		// Focused input borders use the slate accent and other focused controls use white.
		// Unfocused inputs fall back to the BorderLine value (75, 77, 80).
		FocusedInputControlBorder = Color.FromArgb(183, 192, 207);
		FocusedControlBorder = Color.FromArgb(255, 255, 255);
		UnfocusedInputControlBorder = Color.FromArgb(75, 77, 80);
		// Numeric, like SidebarBoxHeaderFontSizeFactor, and set to 0.
		ItemHeaderFontSizeFactor = 0;
		Label = Color.FromArgb(164, 165, 167);
		// The disabled label color (104, 105, 108) is the disabled text color in every button set
		// and the menu.
		LabelDisabled = Color.FromArgb(104, 105, 108);
		// Text box colors. The disabled and read-only states get identical background (50, 51, 53)
		// and foreground (164, 165, 167), so the two look alike.
		TextBoxBackground = Color.FromArgb(35, 36, 37);
		TextBoxForeground = Color.FromArgb(242, 244, 248);
		TextBoxDisabledBackground = Color.FromArgb(50, 51, 53);
		TextBoxDisabledForeground = Color.FromArgb(164, 165, 167);
		TextBoxReadOnlyBackground = Color.FromArgb(50, 51, 53);
		TextBoxReadOnlyForeground = Color.FromArgb(164, 165, 167);
		// Contact tokens inside text boxes. The selected token background (102, 108, 119) matches
		// the selected attachment background, and both token states share the border (183, 192,
		// 207).
		TextBoxContactForeground = Color.FromArgb(242, 244, 248);
		TextBoxContactBackground = Color.FromArgb(43, 46, 51);
		TextBoxContactBorder = Color.FromArgb(183, 192, 207);
		TextBoxSelectedContactForeground = Color.FromArgb(242, 244, 248);
		TextBoxSelectedContactBackground = Color.FromArgb(102, 108, 119);
		TextBoxSelectedContactBorder = Color.FromArgb(183, 192, 207);
		// The text selection highlight uses the main selection slate (95, 101, 112) with (242,
		// 244, 248) text.
		TextBoxHighlight = Color.FromArgb(95, 101, 112);
		TextBoxHighlightText = Color.FromArgb(242, 244, 248);
		// Each of the six radio states below is read from this group and cast to
		// CustomRadioButtonStateColors. An explicit cast throws InvalidCastException at run time
		// if the stored object is of another type. Every radio state has a white or light grey
		// background, unlike the dark surfaces around it.
		CustomRadioButtonColors radioButtonColors = new CustomRadioButtonColors();
		RadioButtonColors = radioButtonColors;

		CustomRadioButtonStateColors checkedColors = (CustomRadioButtonStateColors)radioButtonColors.CheckedColors;
		checkedColors.Background = Color.FromArgb(255, 255, 255);
		checkedColors.Border = Color.Transparent;
		checkedColors.BorderShadow = Color.Transparent;
		checkedColors.InnerBorder = Color.FromArgb(183, 192, 207);

		// Checked hover differs from checked only in InnerBorder: (72, 78, 88) in place of (183,
		// 192, 207).
		CustomRadioButtonStateColors checkedHoverColors = (CustomRadioButtonStateColors)radioButtonColors.CheckedHoverColors;
		checkedHoverColors.Background = Color.FromArgb(255, 255, 255);
		checkedHoverColors.Border = Color.Transparent;
		checkedHoverColors.BorderShadow = Color.Transparent;
		checkedHoverColors.InnerBorder = Color.FromArgb(72, 78, 88);

		CustomRadioButtonStateColors uncheckedColors = (CustomRadioButtonStateColors)radioButtonColors.UncheckedColors;
		uncheckedColors.Background = Color.FromArgb(255, 255, 255);
		uncheckedColors.Border = Color.FromArgb(219, 219, 219);
		uncheckedColors.BorderShadow = Color.FromArgb(229, 229, 229);
		uncheckedColors.InnerBorder = Color.Transparent;

		// Unchecked hover differs from unchecked only in Border: (72, 78, 88) in place of (219,
		// 219, 219).
		CustomRadioButtonStateColors uncheckedHoverColors = (CustomRadioButtonStateColors)radioButtonColors.UncheckedHoverColors;
		uncheckedHoverColors.Background = Color.FromArgb(255, 255, 255);
		uncheckedHoverColors.Border = Color.FromArgb(72, 78, 88);
		uncheckedHoverColors.BorderShadow = Color.FromArgb(229, 229, 229);
		uncheckedHoverColors.InnerBorder = Color.Transparent;

		// The two disabled states use light greys: the checked one fills (188, 188, 188) inside a
		// (237, 237, 237) inner border, and the unchecked one is (237, 237, 237) throughout except
		// its border.
		CustomRadioButtonStateColors disabledCheckedColors = (CustomRadioButtonStateColors)radioButtonColors.DisabledCheckedColors;
		disabledCheckedColors.Background = Color.FromArgb(188, 188, 188);
		disabledCheckedColors.Border = Color.FromArgb(214, 214, 214);
		disabledCheckedColors.BorderShadow = Color.Transparent;
		disabledCheckedColors.InnerBorder = Color.FromArgb(237, 237, 237);

		CustomRadioButtonStateColors disabledUncheckedColors = (CustomRadioButtonStateColors)radioButtonColors.DisabledUncheckedColors;
		disabledUncheckedColors.Background = Color.FromArgb(237, 237, 237);
		disabledUncheckedColors.Border = Color.FromArgb(219, 219, 219);
		disabledUncheckedColors.BorderShadow = Color.FromArgb(237, 237, 237);
		disabledUncheckedColors.InnerBorder = Color.Transparent;

		// Twenty-four check box states follow, each cast the same way as the radio states. The
		// first twelve cover checked, unchecked and indeterminate, each with pressed, hover and
		// disabled variants. The other twelve repeat the same states with an Override suffix.
		CustomCheckBoxColors checkBoxColors = new CustomCheckBoxColors();
		CheckBoxColors = checkBoxColors;

		CustomCheckBoxStateColors checkBoxColorsCheckedColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedColors;
		// Checked and checked-pressed get identical values, so pressing a checked box shows no
		// color change.
		checkBoxColorsCheckedColors.Background = Color.FromArgb(95, 101, 112);
		checkBoxColorsCheckedColors.Border = Color.Transparent;
		checkBoxColorsCheckedColors.Checkmark = Color.FromArgb(255, 255, 255);

		CustomCheckBoxStateColors checkBoxColorsCheckedPressedColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedPressedColors;
		checkBoxColorsCheckedPressedColors.Background = Color.FromArgb(95, 101, 112);
		checkBoxColorsCheckedPressedColors.Border = Color.Transparent;
		checkBoxColorsCheckedPressedColors.Checkmark = Color.FromArgb(255, 255, 255);

		// Checked hover lightens the fill from (95, 101, 112) to (105, 110, 121) and keeps the
		// white checkmark.
		CustomCheckBoxStateColors checkBoxColorsCheckedHoverColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedHoverColors;
		checkBoxColorsCheckedHoverColors.Background = Color.FromArgb(105, 110, 121);
		checkBoxColorsCheckedHoverColors.Border = Color.Transparent;
		checkBoxColorsCheckedHoverColors.Checkmark = Color.FromArgb(255, 255, 255);

		// Disabled checked uses light greys: a (237, 237, 237) fill, a (219, 219, 219) border and
		// a (188, 188, 188) checkmark.
		CustomCheckBoxStateColors checkBoxColorsCheckedDisabledColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledColors;
		checkBoxColorsCheckedDisabledColors.Background = Color.FromArgb(237, 237, 237);
		checkBoxColorsCheckedDisabledColors.Border = Color.FromArgb(219, 219, 219);
		checkBoxColorsCheckedDisabledColors.Checkmark = Color.FromArgb(188, 188, 188);

		// Unchecked and unchecked-pressed are identical: white fill, (219, 219, 219) border and a
		// transparent checkmark. Hover changes only the border, to (72, 78, 88).
		CustomCheckBoxStateColors checkBoxColorsUncheckedColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedColors;
		checkBoxColorsUncheckedColors.Background = Color.FromArgb(255, 255, 255);
		checkBoxColorsUncheckedColors.Border = Color.FromArgb(219, 219, 219);
		checkBoxColorsUncheckedColors.Checkmark = Color.Transparent;

		CustomCheckBoxStateColors checkBoxColorsUncheckedPressedColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedColors;
		checkBoxColorsUncheckedPressedColors.Background = Color.FromArgb(255, 255, 255);
		checkBoxColorsUncheckedPressedColors.Border = Color.FromArgb(219, 219, 219);
		checkBoxColorsUncheckedPressedColors.Checkmark = Color.Transparent;

		CustomCheckBoxStateColors checkBoxColorsUncheckedHoverColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverColors;
		checkBoxColorsUncheckedHoverColors.Background = Color.FromArgb(255, 255, 255);
		checkBoxColorsUncheckedHoverColors.Border = Color.FromArgb(72, 78, 88);
		checkBoxColorsUncheckedHoverColors.Checkmark = Color.Transparent;

		CustomCheckBoxStateColors checkBoxColorsUncheckedDisabledColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledColors;
		checkBoxColorsUncheckedDisabledColors.Background = Color.FromArgb(237, 237, 237);
		checkBoxColorsUncheckedDisabledColors.Border = Color.FromArgb(219, 219, 219);
		checkBoxColorsUncheckedDisabledColors.Checkmark = Color.Transparent;

		// Indeterminate repeats the checked values in every state except hover, whose fill is (72,
		// 78, 88) rather than (105, 110, 121).
		CustomCheckBoxStateColors checkBoxColorsIndeterminateColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateColors;
		checkBoxColorsIndeterminateColors.Background = Color.FromArgb(95, 101, 112);
		checkBoxColorsIndeterminateColors.Border = Color.Transparent;
		checkBoxColorsIndeterminateColors.Checkmark = Color.FromArgb(255, 255, 255);

		CustomCheckBoxStateColors checkBoxColorsIndeterminatePressedColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedColors;
		checkBoxColorsIndeterminatePressedColors.Background = Color.FromArgb(95, 101, 112);
		checkBoxColorsIndeterminatePressedColors.Border = Color.Transparent;
		checkBoxColorsIndeterminatePressedColors.Checkmark = Color.FromArgb(255, 255, 255);

		CustomCheckBoxStateColors checkBoxColorsIndeterminateHoverColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverColors;
		checkBoxColorsIndeterminateHoverColors.Background = Color.FromArgb(72, 78, 88);
		checkBoxColorsIndeterminateHoverColors.Border = Color.Transparent;
		checkBoxColorsIndeterminateHoverColors.Checkmark = Color.FromArgb(255, 255, 255);

		CustomCheckBoxStateColors checkBoxColorsIndeterminateDisabledColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledColors;
		checkBoxColorsIndeterminateDisabledColors.Background = Color.FromArgb(237, 237, 237);
		checkBoxColorsIndeterminateDisabledColors.Border = Color.FromArgb(219, 219, 219);
		checkBoxColorsIndeterminateDisabledColors.Checkmark = Color.FromArgb(188, 188, 188);

		// The override states mirror the twelve above one for one, using (156, 6, 220) as the main
		// fill and (105, 1, 149) on hover. The three disabled override states match their
		// non-override counterparts value for value.
		CustomCheckBoxStateColors checkBoxColorsCheckedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedOverrideColors;
		checkBoxColorsCheckedOverrideColors.Background = Color.FromArgb(156, 6, 220);
		checkBoxColorsCheckedOverrideColors.Border = Color.Transparent;
		checkBoxColorsCheckedOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

		CustomCheckBoxStateColors checkBoxColorsCheckedPressedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedPressedOverrideColors;
		checkBoxColorsCheckedPressedOverrideColors.Background = Color.FromArgb(156, 6, 220);
		checkBoxColorsCheckedPressedOverrideColors.Border = Color.Transparent;
		checkBoxColorsCheckedPressedOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

		CustomCheckBoxStateColors checkBoxColorsCheckedHoverOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedHoverOverrideColors;
		checkBoxColorsCheckedHoverOverrideColors.Background = Color.FromArgb(105, 1, 149);
		checkBoxColorsCheckedHoverOverrideColors.Border = Color.Transparent;
		checkBoxColorsCheckedHoverOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

		CustomCheckBoxStateColors checkBoxColorsCheckedDisabledOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledOverrideColors;
		checkBoxColorsCheckedDisabledOverrideColors.Background = Color.FromArgb(237, 237, 237);
		checkBoxColorsCheckedDisabledOverrideColors.Border = Color.FromArgb(219, 219, 219);
		checkBoxColorsCheckedDisabledOverrideColors.Checkmark = Color.FromArgb(188, 188, 188);

		// The unchecked override states fill with (239, 199, 255) and draw their border in the
		// main override color. Only hover moves the border to (105, 1, 149).
		CustomCheckBoxStateColors checkBoxColorsUncheckedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedOverrideColors;
		checkBoxColorsUncheckedOverrideColors.Background = Color.FromArgb(239, 199, 255);
		checkBoxColorsUncheckedOverrideColors.Border = Color.FromArgb(156, 6, 220);
		checkBoxColorsUncheckedOverrideColors.Checkmark = Color.Transparent;

		CustomCheckBoxStateColors checkBoxColorsUncheckedPressedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedOverrideColors;
		checkBoxColorsUncheckedPressedOverrideColors.Background = Color.FromArgb(239, 199, 255);
		checkBoxColorsUncheckedPressedOverrideColors.Border = Color.FromArgb(156, 6, 220);
		checkBoxColorsUncheckedPressedOverrideColors.Checkmark = Color.Transparent;

		CustomCheckBoxStateColors checkBoxColorsUncheckedHoverOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverOverrideColors;
		checkBoxColorsUncheckedHoverOverrideColors.Background = Color.FromArgb(239, 199, 255);
		checkBoxColorsUncheckedHoverOverrideColors.Border = Color.FromArgb(105, 1, 149);
		checkBoxColorsUncheckedHoverOverrideColors.Checkmark = Color.Transparent;

		CustomCheckBoxStateColors checkBoxColorsUncheckedDisabledOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledOverrideColors;
		checkBoxColorsUncheckedDisabledOverrideColors.Background = Color.FromArgb(237, 237, 237);
		checkBoxColorsUncheckedDisabledOverrideColors.Border = Color.FromArgb(219, 219, 219);
		checkBoxColorsUncheckedDisabledOverrideColors.Checkmark = Color.Transparent;

		CustomCheckBoxStateColors checkBoxColorsIndeterminateOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateOverrideColors;
		checkBoxColorsIndeterminateOverrideColors.Background = Color.FromArgb(156, 6, 220);
		checkBoxColorsIndeterminateOverrideColors.Border = Color.Transparent;
		checkBoxColorsIndeterminateOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

		CustomCheckBoxStateColors checkBoxColorsIndeterminatePressedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedOverrideColors;
		checkBoxColorsIndeterminatePressedOverrideColors.Background = Color.FromArgb(156, 6, 220);
		checkBoxColorsIndeterminatePressedOverrideColors.Border = Color.Transparent;
		checkBoxColorsIndeterminatePressedOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

		CustomCheckBoxStateColors checkBoxColorsIndeterminateHoverOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverOverrideColors;
		checkBoxColorsIndeterminateHoverOverrideColors.Background = Color.FromArgb(105, 1, 149);
		checkBoxColorsIndeterminateHoverOverrideColors.Border = Color.Transparent;
		checkBoxColorsIndeterminateHoverOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

		CustomCheckBoxStateColors checkBoxColorsIndeterminateDisabledOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledOverrideColors;
		checkBoxColorsIndeterminateDisabledOverrideColors.Background = Color.FromArgb(237, 237, 237);
		checkBoxColorsIndeterminateDisabledOverrideColors.Border = Color.FromArgb(219, 219, 219);
		checkBoxColorsIndeterminateDisabledOverrideColors.Checkmark = Color.FromArgb(188, 188, 188);

		// A new toggle group that takes its values from the check box group rather than having
		// them set one by one.
		CustomToggleColors toggleColors = new CustomToggleColors();
		ToggleColors = toggleColors;
		// Runs only after all twenty-four check box states are filled, so whatever it reads from
		// checkBoxColors carries the values set above. Moving it earlier would give it the values
		// the state objects held before this constructor filled them.
		toggleColors.ReadFromCheckBoxColors(checkBoxColors);

		// Two layout flags, both on.
		ShowMainFormVerticalSplitterLines = true;
		ShowMainFormHorizontalTopLine = true;
		// The group header uses the sub-item gray (43, 44, 46). The wizard header uses the form
		// background (25, 25, 26), and both use (242, 244, 248) text.
		GroupHeaderBackground = Color.FromArgb(43, 44, 46);
		GroupHeaderForeground = Color.FromArgb(242, 244, 248);
		WizardHeaderBackground = Color.FromArgb(25, 25, 26);
		WizardHeaderForeground = Color.FromArgb(242, 244, 248);
		// TreeViewColors and MainFormTreeViewColors below are separate objects that differ only in
		// Background: (35, 36, 37) here and (25, 25, 26) for the main form.
		CustomTreeViewColors treeViewColors = new CustomTreeViewColors();
		TreeViewColors = treeViewColors;

		// First-level nodes are drawn in (211, 217, 227), and other nodes in (242, 244, 248).
		treeViewColors.FirstLevelForeground = Color.FromArgb(211, 217, 227);
		treeViewColors.Foreground = Color.FromArgb(242, 244, 248);
		treeViewColors.Background = Color.FromArgb(35, 36, 37);
		treeViewColors.SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248);
		treeViewColors.SelectedItemForeground = Color.FromArgb(242, 244, 248);
		// An active selection gets the slate fill and the (183, 192, 207) border. An inactive
		// selection gets (50, 51, 53) with a transparent border.
		treeViewColors.SelectedItemBackgroundStart = Color.FromArgb(95, 101, 112);
		treeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(95, 101, 112);
		treeViewColors.SelectedItemBorder = Color.FromArgb(183, 192, 207);
		treeViewColors.SelectedInactiveItemBackgroundStart = Color.FromArgb(50, 51, 53);
		treeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(50, 51, 53);
		treeViewColors.SelectedInactiveItemBorder = Color.Transparent;
		treeViewColors.UseRoundedCornersForSelection = true;
		treeViewColors.NodeShowMoreForeground = Color.FromArgb(211, 217, 227);
		// Unselectable nodes are grey (109, 109, 109). Item images step from (154, 164, 180)
		// normally, to (232, 236, 243) when selected, to (149, 150, 152) when selected but
		// inactive.
		treeViewColors.UnselectableNodeForeground = Color.FromArgb(109, 109, 109);
		treeViewColors.ItemImageColor = Color.FromArgb(154, 164, 180);
		treeViewColors.SelectedItemImageColor = Color.FromArgb(232, 236, 243);
		treeViewColors.SelectedInactiveItemImageColor = Color.FromArgb(149, 150, 152);
		CustomTreeViewColors mainFormTreeViewColors = new CustomTreeViewColors();
		MainFormTreeViewColors = mainFormTreeViewColors;

		mainFormTreeViewColors.FirstLevelForeground = Color.FromArgb(211, 217, 227);
		mainFormTreeViewColors.Foreground = Color.FromArgb(242, 244, 248);
		mainFormTreeViewColors.Background = Color.FromArgb(25, 25, 26);
		mainFormTreeViewColors.SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248);
		mainFormTreeViewColors.SelectedItemForeground = Color.FromArgb(242, 244, 248);
		mainFormTreeViewColors.SelectedItemBackgroundStart = Color.FromArgb(95, 101, 112);
		mainFormTreeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(95, 101, 112);
		mainFormTreeViewColors.SelectedItemBorder = Color.FromArgb(183, 192, 207);
		mainFormTreeViewColors.SelectedInactiveItemBackgroundStart = Color.FromArgb(50, 51, 53);
		mainFormTreeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(50, 51, 53);
		mainFormTreeViewColors.SelectedInactiveItemBorder = Color.Transparent;
		mainFormTreeViewColors.UseRoundedCornersForSelection = true;
		mainFormTreeViewColors.NodeShowMoreForeground = Color.FromArgb(211, 217, 227);
		mainFormTreeViewColors.UnselectableNodeForeground = Color.FromArgb(109, 109, 109);
		mainFormTreeViewColors.ItemImageColor = Color.FromArgb(154, 164, 180);
		mainFormTreeViewColors.SelectedItemImageColor = Color.FromArgb(232, 236, 243);
		mainFormTreeViewColors.SelectedInactiveItemImageColor = Color.FromArgb(149, 150, 152);
		// The attachment corner radius is 100. Message detail attachments, categories, the recent
		// dot and the category tab dots use the same number.
		AttachmentCornerRadius = 100;
		AttachmentBackground = Color.FromArgb(25, 25, 26);
		AttachmentBorder = Color.FromArgb(66, 68, 71);
		AttachmentSelectedBorder = Color.FromArgb(164, 165, 167);
		AttachmentSelectedBackground = Color.FromArgb(102, 108, 119);
		AttachmentsInactiveArrows = Color.FromArgb(136, 138, 141);
		AttachmentText = Color.FromArgb(242, 244, 248);
		AttachmentSelectedText = Color.FromArgb(242, 244, 248);
		// Message detail attachments repeat the attachment values member for member. They have no
		// inactive arrows entry.
		MessageDetailAttachmentCornerRadius = 100;
		MessageDetailAttachmentBorder = Color.FromArgb(66, 68, 71);
		MessageDetailAttachmentSelectedBorder = Color.FromArgb(164, 165, 167);
		MessageDetailAttachmentSelectedBackground = Color.FromArgb(102, 108, 119);
		MessageDetailAttachmentText = Color.FromArgb(242, 244, 248);
		MessageDetailAttachmentSelectedText = Color.FromArgb(242, 244, 248);
		MessageDetailAttachmentBackground = Color.FromArgb(25, 25, 26);
		CategoryCornerRadius = 100;
		// The notification header icon brightens on hover, from (164, 165, 167) to (242, 244,
		// 248). The gray text is (176, 177, 179).
		NotificationWindowHeaderIconColor = Color.FromArgb(164, 165, 167);
		NotificationWindowHeaderIconOverColor = Color.FromArgb(242, 244, 248);
		NotificationWindowHeaderForeground = Color.FromArgb(242, 244, 248);
		NotificationWindowForeground = Color.FromArgb(242, 244, 248);
		NotificationWindowGrayText = Color.FromArgb(176, 177, 179);
		// The background and header start and end pairs are each equal, so both are flat fills.
		// The header has a transparent border, and the window has a (52, 53, 56) border.
		NotificationWindowBackgroundStart = Color.FromArgb(35, 36, 37);
		NotificationWindowBackgroundEnd = Color.FromArgb(35, 36, 37);
		NotificationWindowHeaderStart = Color.FromArgb(25, 25, 26);
		NotificationWindowHeaderEnd = Color.FromArgb(25, 25, 26);
		NotificationWindowHeaderBorder = Color.Transparent;
		NotificationWindowBorder = Color.FromArgb(52, 53, 56);
		// The gradient angle is 0, but start and end are both (35, 36, 37), so any blend between
		// them at any angle is one flat color.
		NotificationWindowBackgroundGradientAngle = 0;
		NotificationWindowUseRoundedCorners = true;
		// Unread count backgrounds and outlines are all transparent, so only the text color
		// separates a normal count (211, 217, 227) from a warning count (240, 85, 93).
		UnreadCountBackground = Color.Transparent;
		UnreadCountWarningBackground = Color.Transparent;
		UnreadCountForeground = Color.FromArgb(211, 217, 227);
		UnreadCountWarningForeground = Color.FromArgb(240, 85, 93);
		UnreadCountOutline = Color.Transparent;
		UnreadCountWarningOutline = Color.Transparent;
		// The account warning hover raises the components from (245, 166, 35) to (247, 184, 74).
		AccountWarning = Color.FromArgb(245, 166, 35);
		AccountWarningHover = Color.FromArgb(247, 184, 74);
		// Recent counts reuse the warning red (240, 85, 93) for text and dot, with transparent
		// background and outlines. The same red marks the calendar time line, the dragged task
		// pointer and the chat new-message separator.
		RecentCountForeground = Color.FromArgb(240, 85, 93);
		RecentCountBackground = Color.Transparent;
		RecentCountOutline = Color.Transparent;
		RecentDotBackground = Color.FromArgb(240, 85, 93);
		RecentDotOutline = Color.Transparent;
		RecentDotCornerRadius = 100;
		// The recent and unread category tab badges share their background (58, 59, 62), corner
		// radius 4, vertical offset 50 and font size percentage 80. They differ only in text
		// color: red for recent, light for unread.
		CategoryTabRecentCountBadgeForeground = Color.FromArgb(240, 85, 93);
		CategoryTabUnreadCountBadgeForeground = Color.FromArgb(242, 244, 248);
		CategoryTabRecentCountBadgeBackground = Color.FromArgb(58, 59, 62);
		CategoryTabUnreadCountBadgeBackground = Color.FromArgb(58, 59, 62);
		CategoryTabRecentCountBadgeOutline = Color.Transparent;
		CategoryTabUnreadCountBadgeOutline = Color.Transparent;
		CategoryTabRecentCountBadgeCornerRadius = 4;
		CategoryTabUnreadCountBadgeCornerRadius = 4;
		CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
		CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
		CategoryTabCountBadgeFontSizePercentage = 80;
		// The category tab dots are red for recent and slate for unread, with no outline, a radius
		// of 100 and a diameter of 5.
		CategoryTabRecentDotBackground = Color.FromArgb(240, 85, 93);
		CategoryTabUnreadDotBackground = Color.FromArgb(95, 101, 112);
		CategoryTabRecentDotOutline = Color.Transparent;
		CategoryTabUnreadDotOutline = Color.Transparent;
		CategoryTabRecentDotCornerRadius = 100;
		CategoryTabUnreadDotCornerRadius = 100;
		CategoryTabDotDiameter = 5;
		CategoryTabRecentDotVerticalOffsetPercentage = 50;
		CategoryTabUnreadDotVerticalOffsetPercentage = 50;
		// Widget header, background and border are all (18, 19, 20). The header has separate dark
		// (220, 221, 222) and light (18, 19, 20) font colors.
		WidgetHeaderStart = Color.FromArgb(18, 19, 20);
		WidgetHeaderEnd = Color.FromArgb(18, 19, 20);
		WidgetHeaderFontColorDark = Color.FromArgb(220, 221, 222);
		WidgetHeaderFontColorLight = Color.FromArgb(18, 19, 20);
		WidgetBackgroundStart = Color.FromArgb(18, 19, 20);
		WidgetBackgroundEnd = Color.FromArgb(18, 19, 20);
		WidgetBorder = Color.FromArgb(18, 19, 20);
		// CalendarColors and SidebarCalendarColors below are filled with the same values member
		// for member, yet they stay two objects, so an edit to one does not reach the other.
		CustomCalendarColors calendarColors = new CustomCalendarColors();
		CalendarColors = calendarColors;

		// Headers are (25, 25, 26) and today's header is lighter at (50, 51, 53). The all-day row,
		// hours column and navigation use (35, 36, 37).
		calendarColors.AllDayBackground = Color.FromArgb(35, 36, 37);
		calendarColors.HeaderBackgroundStart = Color.FromArgb(25, 25, 26);
		calendarColors.HeaderBackgroundEnd = Color.FromArgb(25, 25, 26);
		calendarColors.TodayHeaderBackgroundStart = Color.FromArgb(50, 51, 53);
		calendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(50, 51, 53);
		calendarColors.HoursBackground = Color.FromArgb(35, 36, 37);
		calendarColors.MainNavigationBackground = Color.FromArgb(35, 36, 37);
		calendarColors.MainNavigationForeground = Color.FromArgb(242, 244, 248);
		calendarColors.HeaderFontColor = Color.FromArgb(242, 244, 248);
		calendarColors.TodayHeaderFontColor = Color.FromArgb(242, 244, 248);
		// The subheader, background and working hours share (29, 30, 32). Non-working hours are
		// darker at (25, 25, 26).
		calendarColors.SubheaderBackground = Color.FromArgb(29, 30, 32);
		calendarColors.Background = Color.FromArgb(29, 30, 32);
		calendarColors.WorkingHoursBackground = Color.FromArgb(29, 30, 32);
		calendarColors.NonWorkingHoursBackground = Color.FromArgb(25, 25, 26);
		calendarColors.AllDayFontColor = Color.FromArgb(242, 244, 248);
		calendarColors.HoursFontColor = Color.FromArgb(242, 244, 248);
		calendarColors.SelectedDayBackground = Color.FromArgb(95, 101, 112);
		// The strong, very light and dark grid lines all use (52, 53, 56). Only the light line
		// differs, at (43, 44, 46).
		calendarColors.GridStrongLine = Color.FromArgb(52, 53, 56);
		calendarColors.GridLightLine = Color.FromArgb(43, 44, 46);
		calendarColors.GridVeryLightLine = Color.FromArgb(52, 53, 56);
		calendarColors.GridDarkLine = Color.FromArgb(52, 53, 56);
		calendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(115, 117, 120);
		calendarColors.MonthViewTodayBorder = Color.FromArgb(183, 192, 207);
		calendarColors.MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248);
		calendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248);
		// The month view day header has a transparent start and end, and its odd and even font
		// colors are the same.
		calendarColors.MonthViewDayHeaderStart = Color.Transparent;
		calendarColors.MonthViewDayHeaderEnd = Color.Transparent;
		calendarColors.EvenMonthBackground = Color.FromArgb(35, 36, 37);
		calendarColors.HeaderBorder = Color.FromArgb(75, 77, 80);
		// The current time line uses the warning red (240, 85, 93).
		calendarColors.CurrentTimeLine = Color.FromArgb(240, 85, 93);
		// The selected event border is near-white. Invitation borders are (18, 19, 20), and both
		// border flags are on.
		calendarColors.SelectedEventBorder = Color.FromArgb(242, 244, 248);
		calendarColors.InvitationBorder = Color.FromArgb(18, 19, 20);
		calendarColors.RenderEventInvitationsBorders = true;
		calendarColors.RenderEventBorders = true;
		// Today's circle is the slate (95, 101, 112) with white text. The today and "more events"
		// links use the link color (211, 217, 227).
		calendarColors.HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255);
		calendarColors.HeaderTodayCircleColor = Color.FromArgb(95, 101, 112);
		calendarColors.TodayLinkColor = Color.FromArgb(211, 217, 227);
		calendarColors.MoreEventsLinkColor = Color.FromArgb(211, 217, 227);
		// Both event drawing flags are off.
		calendarColors.UseTransparencyForUnselectedEvents = false;
		calendarColors.UseLinearGradientsForEvents = false;
		// The free/busy row for all attendees (23, 23, 24) shares its value with the chat message
		// menu tooltip background.
		calendarColors.AllAttendeesFreebusyBackground = Color.FromArgb(23, 23, 24);
		calendarColors.AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248);
		CustomCalendarColors sidebarCalendarColors = new CustomCalendarColors();
		SidebarCalendarColors = sidebarCalendarColors;

		sidebarCalendarColors.AllDayBackground = Color.FromArgb(35, 36, 37);
		sidebarCalendarColors.HeaderBackgroundStart = Color.FromArgb(25, 25, 26);
		sidebarCalendarColors.HeaderBackgroundEnd = Color.FromArgb(25, 25, 26);
		sidebarCalendarColors.TodayHeaderBackgroundStart = Color.FromArgb(50, 51, 53);
		sidebarCalendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(50, 51, 53);
		sidebarCalendarColors.HoursBackground = Color.FromArgb(35, 36, 37);
		sidebarCalendarColors.MainNavigationBackground = Color.FromArgb(35, 36, 37);
		sidebarCalendarColors.MainNavigationForeground = Color.FromArgb(242, 244, 248);
		sidebarCalendarColors.HeaderFontColor = Color.FromArgb(242, 244, 248);
		sidebarCalendarColors.TodayHeaderFontColor = Color.FromArgb(242, 244, 248);
		sidebarCalendarColors.SubheaderBackground = Color.FromArgb(29, 30, 32);
		sidebarCalendarColors.Background = Color.FromArgb(29, 30, 32);
		sidebarCalendarColors.WorkingHoursBackground = Color.FromArgb(29, 30, 32);
		sidebarCalendarColors.NonWorkingHoursBackground = Color.FromArgb(25, 25, 26);
		sidebarCalendarColors.AllDayFontColor = Color.FromArgb(242, 244, 248);
		sidebarCalendarColors.HoursFontColor = Color.FromArgb(242, 244, 248);
		sidebarCalendarColors.SelectedDayBackground = Color.FromArgb(95, 101, 112);
		sidebarCalendarColors.GridStrongLine = Color.FromArgb(52, 53, 56);
		sidebarCalendarColors.GridLightLine = Color.FromArgb(43, 44, 46);
		sidebarCalendarColors.GridVeryLightLine = Color.FromArgb(52, 53, 56);
		sidebarCalendarColors.GridDarkLine = Color.FromArgb(52, 53, 56);
		sidebarCalendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(115, 117, 120);
		sidebarCalendarColors.MonthViewTodayBorder = Color.FromArgb(183, 192, 207);
		sidebarCalendarColors.MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248);
		sidebarCalendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248);
		sidebarCalendarColors.MonthViewDayHeaderStart = Color.Transparent;
		sidebarCalendarColors.MonthViewDayHeaderEnd = Color.Transparent;
		sidebarCalendarColors.EvenMonthBackground = Color.FromArgb(35, 36, 37);
		sidebarCalendarColors.HeaderBorder = Color.FromArgb(75, 77, 80);
		sidebarCalendarColors.CurrentTimeLine = Color.FromArgb(240, 85, 93);
		sidebarCalendarColors.SelectedEventBorder = Color.FromArgb(242, 244, 248);
		sidebarCalendarColors.InvitationBorder = Color.FromArgb(18, 19, 20);
		sidebarCalendarColors.RenderEventInvitationsBorders = true;
		sidebarCalendarColors.RenderEventBorders = true;
		sidebarCalendarColors.HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255);
		sidebarCalendarColors.HeaderTodayCircleColor = Color.FromArgb(95, 101, 112);
		sidebarCalendarColors.TodayLinkColor = Color.FromArgb(211, 217, 227);
		sidebarCalendarColors.MoreEventsLinkColor = Color.FromArgb(211, 217, 227);
		sidebarCalendarColors.UseTransparencyForUnselectedEvents = false;
		sidebarCalendarColors.UseLinearGradientsForEvents = false;
		sidebarCalendarColors.AllAttendeesFreebusyBackground = Color.FromArgb(23, 23, 24);
		sidebarCalendarColors.AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248);
		// DateTimePickerCalendarColors and SidebarDateSelectorColors differ only in Background,
		// (35, 36, 37) against (25, 25, 26), and in HeaderForeground, (242, 244, 248) against
		// (189, 190, 191).
		CustomMonthCalendarColors dateTimePickerCalendarColors = new CustomMonthCalendarColors();
		DateTimePickerCalendarColors = dateTimePickerCalendarColors;

		dateTimePickerCalendarColors.Arrow = Color.FromArgb(189, 190, 191);
		dateTimePickerCalendarColors.Background = Color.FromArgb(35, 36, 37);
		dateTimePickerCalendarColors.Foreground = Color.FromArgb(242, 244, 248);
		dateTimePickerCalendarColors.HeaderForeground = Color.FromArgb(242, 244, 248);
		dateTimePickerCalendarColors.HigherViewHeaderForeground = Color.FromArgb(211, 217, 227);
		// Hover and today use the slate (95, 101, 112), while the selection is a darker (52, 53,
		// 56) with a matching border.
		dateTimePickerCalendarColors.HoverBackground = Color.FromArgb(95, 101, 112);
		dateTimePickerCalendarColors.InactiveForeground = Color.FromArgb(189, 190, 191);
		dateTimePickerCalendarColors.SelectionBackground = Color.FromArgb(52, 53, 56);
		dateTimePickerCalendarColors.SelectionBorder = Color.FromArgb(52, 53, 56);
		dateTimePickerCalendarColors.SelectionForeground = Color.FromArgb(242, 244, 248);
		dateTimePickerCalendarColors.TodayBackground = Color.FromArgb(95, 101, 112);
		dateTimePickerCalendarColors.TodayForeground = Color.FromArgb(255, 255, 255);
		dateTimePickerCalendarColors.TodayLinkForeground = Color.FromArgb(211, 217, 227);
		CustomMonthCalendarColors sidebarDateSelectorColors = new CustomMonthCalendarColors();
		SidebarDateSelectorColors = sidebarDateSelectorColors;

		sidebarDateSelectorColors.Arrow = Color.FromArgb(189, 190, 191);
		sidebarDateSelectorColors.Background = Color.FromArgb(25, 25, 26);
		sidebarDateSelectorColors.Foreground = Color.FromArgb(242, 244, 248);
		sidebarDateSelectorColors.HeaderForeground = Color.FromArgb(189, 190, 191);
		sidebarDateSelectorColors.HigherViewHeaderForeground = Color.FromArgb(211, 217, 227);
		sidebarDateSelectorColors.HoverBackground = Color.FromArgb(95, 101, 112);
		sidebarDateSelectorColors.InactiveForeground = Color.FromArgb(189, 190, 191);
		sidebarDateSelectorColors.SelectionBackground = Color.FromArgb(52, 53, 56);
		sidebarDateSelectorColors.SelectionBorder = Color.FromArgb(52, 53, 56);
		sidebarDateSelectorColors.SelectionForeground = Color.FromArgb(242, 244, 248);
		sidebarDateSelectorColors.TodayBackground = Color.FromArgb(95, 101, 112);
		sidebarDateSelectorColors.TodayForeground = Color.FromArgb(255, 255, 255);
		sidebarDateSelectorColors.TodayLinkForeground = Color.FromArgb(211, 217, 227);
		// Theme-level date selector values. The selection border, start and end all use (52, 53,
		// 56), the same selection value as the two month calendar groups.
		CalendarTasksHeaderBackground = Color.FromArgb(25, 25, 26);
		CalendarTasksDraggedTaskPointer = Color.FromArgb(240, 85, 93);
		DateSelectorForeground = Color.FromArgb(242, 244, 248);
		DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(66, 68, 71);
		DateSelectorWeekNumbers = Color.FromArgb(164, 165, 167);
		DateSelectorInactiveForeground = Color.FromArgb(189, 190, 191);
		DateSelectorSelectionBorder = Color.FromArgb(52, 53, 56);
		DateSelectorSelectionBackgroundStart = Color.FromArgb(52, 53, 56);
		DateSelectorSelectionBackgroundEnd = Color.FromArgb(52, 53, 56);
		// A flag for rounded date selector corners. It is set on.
		UseRoundedCornersForDateSelector = true;
		// There are four card groups. Business and attachment cards are identical. CardsColors
		// differs from them only by a transparent CardsBorder. WizardCardsColors also has a
		// transparent card background and a (50, 51, 53) outer background.
		CustomItemCardsColors businessCardsColors = new CustomItemCardsColors();
		BusinessCardsColors = businessCardsColors;

		businessCardsColors.CardsForeground = Color.FromArgb(242, 244, 248);
		businessCardsColors.CardsBorder = Color.FromArgb(66, 68, 71);
		businessCardsColors.CardsSelectedBorder = Color.FromArgb(183, 192, 207);
		businessCardsColors.CardsSelectedBackground = Color.FromArgb(95, 101, 112);
		businessCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(50, 51, 53);
		businessCardsColors.Background = Color.FromArgb(35, 36, 37);
		businessCardsColors.CardsBackground = Color.FromArgb(35, 36, 37);
		// All four card groups leave the horizontal line transparent.
		businessCardsColors.CardsHorizontalLine = Color.Transparent;
		CustomItemCardsColors attachmentCardsColors = new CustomItemCardsColors();
		AttachmentCardsColors = attachmentCardsColors;

		attachmentCardsColors.CardsForeground = Color.FromArgb(242, 244, 248);
		attachmentCardsColors.CardsBorder = Color.FromArgb(66, 68, 71);
		attachmentCardsColors.CardsSelectedBorder = Color.FromArgb(183, 192, 207);
		attachmentCardsColors.CardsSelectedBackground = Color.FromArgb(95, 101, 112);
		attachmentCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(50, 51, 53);
		attachmentCardsColors.Background = Color.FromArgb(35, 36, 37);
		attachmentCardsColors.CardsBackground = Color.FromArgb(35, 36, 37);
		attachmentCardsColors.CardsHorizontalLine = Color.Transparent;
		CustomItemCardsColors cardsColors = new CustomItemCardsColors();
		CardsColors = cardsColors;

		cardsColors.CardsForeground = Color.FromArgb(242, 244, 248);
		cardsColors.CardsBorder = Color.Transparent;
		cardsColors.CardsSelectedBorder = Color.FromArgb(183, 192, 207);
		cardsColors.CardsSelectedBackground = Color.FromArgb(95, 101, 112);
		cardsColors.CardsSelectedInactiveBackground = Color.FromArgb(50, 51, 53);
		cardsColors.Background = Color.FromArgb(35, 36, 37);
		cardsColors.CardsBackground = Color.FromArgb(35, 36, 37);
		cardsColors.CardsHorizontalLine = Color.Transparent;
		CustomItemCardsColors wizardCardsColors = new CustomItemCardsColors();
		WizardCardsColors = wizardCardsColors;

		wizardCardsColors.CardsForeground = Color.FromArgb(242, 244, 248);
		wizardCardsColors.CardsBorder = Color.Transparent;
		wizardCardsColors.CardsSelectedBorder = Color.FromArgb(183, 192, 207);
		wizardCardsColors.CardsSelectedBackground = Color.FromArgb(95, 101, 112);
		wizardCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(50, 51, 53);
		wizardCardsColors.Background = Color.FromArgb(50, 51, 53);
		wizardCardsColors.CardsBackground = Color.Transparent;
		wizardCardsColors.CardsHorizontalLine = Color.Transparent;
		// Contact selector items are drawn as (149, 150, 152) text on (18, 19, 20), inside a
		// transparent selector background.
		ContactsSelectorItemBackground = Color.FromArgb(18, 19, 20);
		ContactsSelectorItemForeground = Color.FromArgb(149, 150, 152);
		ContactsSelectorForeground = Color.FromArgb(149, 150, 152);
		ContactsSelectorBackground = Color.Transparent;
		// Both the indeterminate and the normal progress bars fill with the slate accent. Their
		// tracks differ: (18, 19, 20) for the indeterminate bar and (50, 51, 53) for the normal
		// one.
		ProgressBarInfiniteProgress = Color.FromArgb(183, 192, 207);
		ProgressBarInfiniteProgressBackground = Color.FromArgb(18, 19, 20);
		ProgressBarProgress = Color.FromArgb(183, 192, 207);
		ProgressBarBackground = Color.FromArgb(50, 51, 53);
		SpinningWheelForeground = Color.FromArgb(183, 192, 207);
		// The system scrollbar is off and custom thumb colors are given, lightening on hover from
		// (75, 77, 80) to (104, 105, 108).
		UseSystemScrollbar = false;
		ScrollbarThumb = Color.FromArgb(75, 77, 80);
		ScrollbarThumbHover = Color.FromArgb(104, 105, 108);
		// The slider thumb is near-white on a (104, 105, 108) track, and the bar itself is the
		// slate accent.
		SliderThumb = Color.FromArgb(242, 244, 248);
		SliderBarBackground = Color.FromArgb(104, 105, 108);
		SliderBar = Color.FromArgb(183, 192, 207);
		TabPageForeColor = Color.FromArgb(242, 244, 248);
		TabPageBackColor = Color.FromArgb(35, 36, 37);
		// TabColors and SidebarTabColors are the same value for value: white text in the normal,
		// inactive and hover states, transparent fills and borders, and a (183, 192, 207)
		// underline. TabSpace 6 is a number, not a color.
		CustomTabColors tabColors = new CustomTabColors();
		TabColors = tabColors;

		tabColors.TabForeColor = Color.FromArgb(255, 255, 255);
		tabColors.TabBackColor = Color.Transparent;
		tabColors.TabInactiveForeColor = Color.FromArgb(255, 255, 255);
		tabColors.TabInactiveBackColor = Color.Transparent;
		tabColors.TabHoverForeColor = Color.FromArgb(255, 255, 255);
		tabColors.TabHoverBackColor = Color.Transparent;
		tabColors.TabUnderlineColor = Color.FromArgb(183, 192, 207);
		tabColors.TabBorderColor = Color.Transparent;
		tabColors.TabSpace = 6;
		CustomTabColors sidebarTabColors = new CustomTabColors();
		SidebarTabColors = sidebarTabColors;

		sidebarTabColors.TabForeColor = Color.FromArgb(255, 255, 255);
		sidebarTabColors.TabBackColor = Color.Transparent;
		sidebarTabColors.TabInactiveForeColor = Color.FromArgb(255, 255, 255);
		sidebarTabColors.TabInactiveBackColor = Color.Transparent;
		sidebarTabColors.TabHoverForeColor = Color.FromArgb(255, 255, 255);
		sidebarTabColors.TabHoverBackColor = Color.Transparent;
		sidebarTabColors.TabUnderlineColor = Color.FromArgb(183, 192, 207);
		sidebarTabColors.TabBorderColor = Color.Transparent;
		sidebarTabColors.TabSpace = 6;
		// The collapsed and expanded wizard box headers and borders, and the box background, are
		// all (50, 51, 53), so these colors show no difference between the two states. Spacing is
		// a number, 8.
		AccountWizardBoxHeaderCollapsed = Color.FromArgb(50, 51, 53);
		AccountWizardBoxHeaderExpanded = Color.FromArgb(50, 51, 53);
		AccountWizardBoxBorderCollapsed = Color.FromArgb(50, 51, 53);
		AccountWizardBoxBorderExpanded = Color.FromArgb(50, 51, 53);
		AccountWizardBoxBackground = Color.FromArgb(50, 51, 53);
		AccountWizardBoxHeaderIconColor = Color.FromArgb(149, 150, 152);
		AccountWizardBoxSpacing = 8;
		// Popups draw (242, 244, 248) text on (58, 59, 62). RoundedCornersRadius 8 is the same
		// number given to the chat send button below.
		PopupBackground = Color.FromArgb(58, 59, 62);
		PopupText = Color.FromArgb(242, 244, 248);
		RoundedCornersRadius = 8;
		// The tool strip group already holds its button color objects. They are read back through
		// ButtonColors, HighlightedButtonColors and UnderlinedButtonColors and cast, which throws
		// InvalidCastException if a stored object is of another type.
		CustomToolStripColors toolStripColors = new CustomToolStripColors();
		ToolStripColors = toolStripColors;

		CustomButtonColors buttonColors = (CustomButtonColors)toolStripColors.ButtonColors;
		buttonColors.ButtonDropDownSplitLineColor = Color.FromArgb(66, 68, 71);
		buttonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
		buttonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(211, 217, 227);
		buttonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
		buttonColors.ButtonDropDownSplitLineDisabledColor = Color.Transparent;
		buttonColors.ButtonInvertDropDownArrow = true;
		buttonColors.ButtonCheckedInvertDropDownArrow = true;
		buttonColors.ButtonPressedInvertDropDownArrow = true;
		buttonColors.ButtonHoverInvertDropDownArrow = true;
		buttonColors.ButtonDisabledInvertDropDownArrow = false;
		// The plain tool strip button is filled (43, 44, 46) with a (66, 68, 71) border. On hover
		// it moves to (90, 96, 105) with a slate border.
		buttonColors.ButtonBackColor = Color.FromArgb(43, 44, 46);
		buttonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
		buttonColors.ButtonHoverBackColor = Color.FromArgb(90, 96, 105);
		buttonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
		buttonColors.ButtonBorderColor = Color.FromArgb(66, 68, 71);
		buttonColors.ButtonBorderHoverColor = Color.FromArgb(183, 192, 207);
		buttonColors.ButtonBorderPressedColor = Color.FromArgb(183, 192, 207);
		buttonColors.ButtonBorderCheckedColor = Color.FromArgb(183, 192, 207);
		// This set is the only one here that gives the disabled border a visible color, (104, 105,
		// 108). The other button sets leave it transparent.
		buttonColors.ButtonBorderDisabledColor = Color.FromArgb(104, 105, 108);
		// Checked and pressed share the fill (72, 78, 88) and differ only in text: white when
		// checked, (242, 244, 248) when pressed.
		buttonColors.ButtonCheckedBackColor = Color.FromArgb(72, 78, 88);
		buttonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
		buttonColors.ButtonPressedBackColor = Color.FromArgb(72, 78, 88);
		buttonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
		buttonColors.ButtonDisabledBackColor = Color.Transparent;
		buttonColors.ButtonDisabledTextColor = Color.FromArgb(104, 105, 108);
		buttonColors.ButtonInvertImage = true;
		buttonColors.ButtonCheckedInvertImage = true;
		buttonColors.ButtonPressedInvertImage = true;
		buttonColors.ButtonHoverInvertImage = true;
		buttonColors.ButtonDisabledInvertImage = false;

		// Matches the theme-level HighlightedButtonColors below in every member except
		// ButtonDisabledInvertDropDownArrow, which is true here and false there.
		CustomButtonColors toolButtonColors = (CustomButtonColors)toolStripColors.HighlightedButtonColors;
		toolButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(72, 78, 88);
		toolButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
		toolButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(72, 78, 88);
		toolButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
		toolButtonColors.ButtonDropDownSplitLineDisabledColor = Color.Transparent;
		toolButtonColors.ButtonInvertDropDownArrow = true;
		toolButtonColors.ButtonCheckedInvertDropDownArrow = true;
		toolButtonColors.ButtonPressedInvertDropDownArrow = true;
		toolButtonColors.ButtonHoverInvertDropDownArrow = true;
		toolButtonColors.ButtonDisabledInvertDropDownArrow = true;
		toolButtonColors.ButtonBackColor = Color.FromArgb(95, 101, 112);
		toolButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
		toolButtonColors.ButtonHoverBackColor = Color.FromArgb(90, 96, 105);
		toolButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
		toolButtonColors.ButtonBorderColor = Color.Transparent;
		toolButtonColors.ButtonBorderHoverColor = Color.Transparent;
		toolButtonColors.ButtonBorderPressedColor = Color.Transparent;
		toolButtonColors.ButtonBorderCheckedColor = Color.Transparent;
		toolButtonColors.ButtonBorderDisabledColor = Color.Transparent;
		toolButtonColors.ButtonCheckedBackColor = Color.FromArgb(72, 78, 88);
		toolButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
		toolButtonColors.ButtonPressedBackColor = Color.FromArgb(72, 78, 88);
		toolButtonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
		// The disabled highlighted button keeps a fill, (56, 60, 67), where most other sets go
		// transparent.
		toolButtonColors.ButtonDisabledBackColor = Color.FromArgb(56, 60, 67);
		toolButtonColors.ButtonDisabledTextColor = Color.FromArgb(104, 105, 108);
		toolButtonColors.ButtonInvertImage = true;
		toolButtonColors.ButtonCheckedInvertImage = true;
		toolButtonColors.ButtonPressedInvertImage = true;
		toolButtonColors.ButtonHoverInvertImage = true;
		toolButtonColors.ButtonDisabledInvertImage = false;

		// The underlined buttons have no fill or border in any state. Only the underline changes:
		// transparent normally, and (183, 192, 207) on hover, checked and pressed.
		CustomUnderlinedButtonColors underlinedButtonColors = (CustomUnderlinedButtonColors)toolStripColors.UnderlinedButtonColors;
		underlinedButtonColors.ButtonUnderline = Color.Transparent;
		underlinedButtonColors.ButtonHoverUnderline = Color.FromArgb(183, 192, 207);
		underlinedButtonColors.ButtonCheckedUnderline = Color.FromArgb(183, 192, 207);
		underlinedButtonColors.ButtonPressedUnderline = Color.FromArgb(183, 192, 207);
		underlinedButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;
		underlinedButtonColors.ButtonDropDownSplitLineHoverColor = Color.Transparent;
		underlinedButtonColors.ButtonDropDownSplitLinePressedColor = Color.Transparent;
		underlinedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.Transparent;
		underlinedButtonColors.ButtonDropDownSplitLineDisabledColor = Color.Transparent;
		underlinedButtonColors.ButtonInvertDropDownArrow = true;
		underlinedButtonColors.ButtonCheckedInvertDropDownArrow = true;
		underlinedButtonColors.ButtonPressedInvertDropDownArrow = true;
		underlinedButtonColors.ButtonHoverInvertDropDownArrow = true;
		underlinedButtonColors.ButtonDisabledInvertDropDownArrow = false;
		underlinedButtonColors.ButtonBackColor = Color.Transparent;
		underlinedButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
		underlinedButtonColors.ButtonHoverBackColor = Color.Transparent;
		underlinedButtonColors.ButtonHoverTextColor = Color.FromArgb(242, 244, 248);
		underlinedButtonColors.ButtonBorderColor = Color.Transparent;
		underlinedButtonColors.ButtonBorderHoverColor = Color.Transparent;
		underlinedButtonColors.ButtonBorderPressedColor = Color.Transparent;
		underlinedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
		underlinedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
		underlinedButtonColors.ButtonCheckedBackColor = Color.Transparent;
		underlinedButtonColors.ButtonCheckedTextColor = Color.FromArgb(242, 244, 248);
		underlinedButtonColors.ButtonPressedBackColor = Color.Transparent;
		underlinedButtonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
		underlinedButtonColors.ButtonDisabledBackColor = Color.Transparent;
		underlinedButtonColors.ButtonDisabledTextColor = Color.FromArgb(104, 105, 108);
		underlinedButtonColors.ButtonInvertImage = true;
		underlinedButtonColors.ButtonCheckedInvertImage = true;
		underlinedButtonColors.ButtonPressedInvertImage = true;
		underlinedButtonColors.ButtonHoverInvertImage = true;
		underlinedButtonColors.ButtonDisabledInvertImage = false;

		// Set on the tool strip group after its three button sets, using the same (66, 68, 71) as
		// the plain button border.
		toolStripColors.SeparatorColor = Color.FromArgb(66, 68, 71);
		// A new object, not one read from the tool strip. It has the same underline and split line
		// settings as the tool strip's underlined set, but it fills hover (42, 43, 44) and checked
		// or pressed (18, 19, 20), and its pressed text is (183, 192, 207).
		CustomUnderlinedButtonColors sidebarSelectorButtonColors = new CustomUnderlinedButtonColors();
		SidebarSelectorButtonColors = sidebarSelectorButtonColors;

		sidebarSelectorButtonColors.ButtonUnderline = Color.Transparent;
		sidebarSelectorButtonColors.ButtonHoverUnderline = Color.FromArgb(183, 192, 207);
		sidebarSelectorButtonColors.ButtonCheckedUnderline = Color.FromArgb(183, 192, 207);
		sidebarSelectorButtonColors.ButtonPressedUnderline = Color.FromArgb(183, 192, 207);
		sidebarSelectorButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;
		sidebarSelectorButtonColors.ButtonDropDownSplitLineHoverColor = Color.Transparent;
		sidebarSelectorButtonColors.ButtonDropDownSplitLinePressedColor = Color.Transparent;
		sidebarSelectorButtonColors.ButtonDropDownSplitLineCheckedColor = Color.Transparent;
		sidebarSelectorButtonColors.ButtonDropDownSplitLineDisabledColor = Color.Transparent;
		sidebarSelectorButtonColors.ButtonInvertDropDownArrow = true;
		sidebarSelectorButtonColors.ButtonCheckedInvertDropDownArrow = true;
		sidebarSelectorButtonColors.ButtonPressedInvertDropDownArrow = true;
		sidebarSelectorButtonColors.ButtonHoverInvertDropDownArrow = true;
		sidebarSelectorButtonColors.ButtonDisabledInvertDropDownArrow = false;
		sidebarSelectorButtonColors.ButtonBackColor = Color.Transparent;
		sidebarSelectorButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
		sidebarSelectorButtonColors.ButtonHoverBackColor = Color.FromArgb(42, 43, 44);
		sidebarSelectorButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
		sidebarSelectorButtonColors.ButtonBorderColor = Color.Transparent;
		sidebarSelectorButtonColors.ButtonBorderHoverColor = Color.Transparent;
		sidebarSelectorButtonColors.ButtonBorderPressedColor = Color.Transparent;
		sidebarSelectorButtonColors.ButtonBorderCheckedColor = Color.Transparent;
		sidebarSelectorButtonColors.ButtonBorderDisabledColor = Color.Transparent;
		sidebarSelectorButtonColors.ButtonCheckedBackColor = Color.FromArgb(18, 19, 20);
		sidebarSelectorButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
		sidebarSelectorButtonColors.ButtonPressedBackColor = Color.FromArgb(18, 19, 20);
		sidebarSelectorButtonColors.ButtonPressedTextColor = Color.FromArgb(183, 192, 207);
		sidebarSelectorButtonColors.ButtonDisabledBackColor = Color.Transparent;
		sidebarSelectorButtonColors.ButtonDisabledTextColor = Color.FromArgb(104, 105, 108);
		sidebarSelectorButtonColors.ButtonInvertImage = true;
		sidebarSelectorButtonColors.ButtonCheckedInvertImage = true;
		sidebarSelectorButtonColors.ButtonPressedInvertImage = true;
		sidebarSelectorButtonColors.ButtonHoverInvertImage = true;
		sidebarSelectorButtonColors.ButtonDisabledInvertImage = false;
		// A local named buttonColors already exists in this constructor for the tool strip set, so
		// this one needs another name. Its split line values match the caption buttons, but its
		// normal state is filled (58, 59, 62) and bordered (75, 77, 80).
		CustomButtonColors buttonColorsField = new CustomButtonColors();
		ButtonColors = buttonColorsField;

		buttonColorsField.ButtonDropDownSplitLineColor = Color.Transparent;
		buttonColorsField.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
		buttonColorsField.ButtonDropDownSplitLinePressedColor = Color.FromArgb(86, 88, 93);
		buttonColorsField.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
		buttonColorsField.ButtonDropDownSplitLineDisabledColor = Color.Transparent;
		buttonColorsField.ButtonInvertDropDownArrow = true;
		buttonColorsField.ButtonCheckedInvertDropDownArrow = true;
		buttonColorsField.ButtonPressedInvertDropDownArrow = true;
		buttonColorsField.ButtonHoverInvertDropDownArrow = true;
		buttonColorsField.ButtonDisabledInvertDropDownArrow = false;
		buttonColorsField.ButtonBackColor = Color.FromArgb(58, 59, 62);
		buttonColorsField.ButtonTextColor = Color.FromArgb(242, 244, 248);
		buttonColorsField.ButtonHoverBackColor = Color.FromArgb(90, 96, 105);
		buttonColorsField.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
		buttonColorsField.ButtonBorderColor = Color.FromArgb(75, 77, 80);
		buttonColorsField.ButtonBorderHoverColor = Color.Transparent;
		buttonColorsField.ButtonBorderPressedColor = Color.Transparent;
		buttonColorsField.ButtonBorderCheckedColor = Color.Transparent;
		buttonColorsField.ButtonBorderDisabledColor = Color.Transparent;
		// Checked (72, 78, 88), pressed (48, 49, 52) and disabled (43, 44, 46) each get their own
		// fill. The hover, pressed, checked and disabled borders are transparent.
		buttonColorsField.ButtonCheckedBackColor = Color.FromArgb(72, 78, 88);
		buttonColorsField.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
		buttonColorsField.ButtonPressedBackColor = Color.FromArgb(48, 49, 52);
		buttonColorsField.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
		buttonColorsField.ButtonDisabledBackColor = Color.FromArgb(43, 44, 46);
		buttonColorsField.ButtonDisabledTextColor = Color.FromArgb(104, 105, 108);
		buttonColorsField.ButtonInvertImage = true;
		buttonColorsField.ButtonCheckedInvertImage = true;
		buttonColorsField.ButtonPressedInvertImage = true;
		buttonColorsField.ButtonHoverInvertImage = true;
		buttonColorsField.ButtonDisabledInvertImage = false;
		// The theme-level highlighted buttons use the slate (95, 101, 112) as their normal fill.
		// Hover, checked and pressed change the fill but keep transparent borders.
		CustomButtonColors highlightedButtonColors = new CustomButtonColors();
		HighlightedButtonColors = highlightedButtonColors;

		highlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(72, 78, 88);
		highlightedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
		highlightedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(72, 78, 88);
		highlightedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
		highlightedButtonColors.ButtonDropDownSplitLineDisabledColor = Color.Transparent;
		highlightedButtonColors.ButtonInvertDropDownArrow = true;
		highlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
		highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
		highlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
		highlightedButtonColors.ButtonDisabledInvertDropDownArrow = false;
		highlightedButtonColors.ButtonBackColor = Color.FromArgb(95, 101, 112);
		highlightedButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
		highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(90, 96, 105);
		highlightedButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
		highlightedButtonColors.ButtonBorderColor = Color.Transparent;
		highlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
		highlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
		highlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
		highlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
		highlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(72, 78, 88);
		highlightedButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
		highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(72, 78, 88);
		highlightedButtonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
		highlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(56, 60, 67);
		highlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(104, 105, 108);
		highlightedButtonColors.ButtonInvertImage = true;
		highlightedButtonColors.ButtonCheckedInvertImage = true;
		highlightedButtonColors.ButtonPressedInvertImage = true;
		highlightedButtonColors.ButtonHoverInvertImage = true;
		highlightedButtonColors.ButtonDisabledInvertImage = false;
		// A base colors type; no split line or drop-down arrow members are set on it here. It is
		// the one set that inverts the disabled image.
		CustomButtonBaseColors optionSelectorButtonColors = new CustomButtonBaseColors();
		OptionSelectorButtonColors = optionSelectorButtonColors;

		optionSelectorButtonColors.ButtonBackColor = Color.Transparent;
		optionSelectorButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);
		optionSelectorButtonColors.ButtonHoverBackColor = Color.FromArgb(100, 105, 114);
		optionSelectorButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
		optionSelectorButtonColors.ButtonBorderColor = Color.FromArgb(75, 77, 80);
		optionSelectorButtonColors.ButtonBorderHoverColor = Color.FromArgb(183, 192, 207);
		optionSelectorButtonColors.ButtonBorderPressedColor = Color.FromArgb(183, 192, 207);
		optionSelectorButtonColors.ButtonBorderCheckedColor = Color.FromArgb(183, 192, 207);
		optionSelectorButtonColors.ButtonBorderDisabledColor = Color.Transparent;
		optionSelectorButtonColors.ButtonCheckedBackColor = Color.FromArgb(83, 88, 98);
		optionSelectorButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
		optionSelectorButtonColors.ButtonPressedBackColor = Color.FromArgb(95, 101, 112);
		optionSelectorButtonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);
		optionSelectorButtonColors.ButtonDisabledBackColor = Color.Transparent;
		optionSelectorButtonColors.ButtonDisabledTextColor = Color.FromArgb(104, 105, 108);
		optionSelectorButtonColors.ButtonInvertImage = true;
		optionSelectorButtonColors.ButtonCheckedInvertImage = true;
		optionSelectorButtonColors.ButtonPressedInvertImage = true;
		optionSelectorButtonColors.ButtonHoverInvertImage = true;
		optionSelectorButtonColors.ButtonDisabledInvertImage = true;

		// The type is written with its namespace because it shares its name with the MenuColors
		// property. This object is stored in MenuColors and later handed to the renderer on the
		// constructor's last line.
		ContextMenuStripColors.MenuColors menuColors = new ContextMenuStripColors.MenuColors();
		MenuColors = menuColors;

		menuColors.MenuBackColor = Color.FromArgb(35, 36, 37);
		menuColors.MenuBorder = Color.FromArgb(52, 53, 56);
		menuColors.MenuItemBorder = Color.Transparent;
		// Pressed and selected menu items share the slate fill and near-white text. Disabled items
		// use (104, 105, 108).
		menuColors.MenuItemPressedBackColor = Color.FromArgb(95, 101, 112);
		menuColors.MenuItemSelectedBackColor = Color.FromArgb(95, 101, 112);
		menuColors.MenuItemTextColor = Color.FromArgb(242, 244, 248);
		menuColors.MenuItemDisabledTextColor = Color.FromArgb(104, 105, 108);
		menuColors.MenuItemPressedTextColor = Color.FromArgb(242, 244, 248);
		menuColors.MenuItemSelectedTextColor = Color.FromArgb(242, 244, 248);
		// The checked menu item background is a light (235, 235, 235), and CheckedInvertImage is
		// false. The other image and expand-arrow invert flags are true.
		menuColors.MenuItemCheckedBackColor = Color.FromArgb(235, 235, 235);
		menuColors.MenuItemCheckedInvertImage = false;
		menuColors.MenuItemInvertImage = true;
		menuColors.MenuItemPressedInvertImage = true;
		menuColors.MenuItemSelectedInvertImage = true;
		menuColors.MenuItemInvertExpandArrow = true;
		menuColors.MenuItemPressedInvertExpandArrow = true;
		menuColors.MenuItemSelectedInvertExpandArrow = true;
		menuColors.SeparatorColor = Color.FromArgb(52, 53, 56);
		// The corner style is the RoundedCorners.Default enum value rather than a bool.
		menuColors.RoundedCorners = RoundedCorners.Default;
		// The same value as the three data grid SelectedItemHighlightColor entries.
		HighlightColor = Color.FromArgb(92, 77, 30);
		// Chat mentions draw (211, 217, 227) on (43, 46, 51). The Me variants use (240, 198, 116)
		// on (58, 50, 32).
		ChatMentionForeColor = Color.FromArgb(211, 217, 227);
		ChatMentionBackColor = Color.FromArgb(43, 46, 51);
		ChatMentionMeForeColor = Color.FromArgb(240, 198, 116);
		ChatMentionMeBackColor = Color.FromArgb(58, 50, 32);
		// Reactions draw (220, 221, 222) on (58, 59, 62). The Me reaction repeats the mention pair
		// (211, 217, 227) on (43, 46, 51).
		ChatReactionForeColor = Color.FromArgb(220, 221, 222);
		ChatReactionBackColor = Color.FromArgb(58, 59, 62);
		ChatReactionMeForeColor = Color.FromArgb(211, 217, 227);
		ChatReactionMeBackColor = Color.FromArgb(43, 46, 51);
		ChatThreadReplyForeColor = Color.FromArgb(211, 217, 227);
		ChatAddMemberIconColor = Color.FromArgb(183, 192, 207);
		// The new-message separator shares the warning red with the recent counts and the calendar
		// time line.
		ChatNewMessageSeparatorColor = Color.FromArgb(240, 85, 93);
		// Selected messages use the inactive selection gray (50, 51, 53). Starred messages reuse
		// the information bar background (51, 46, 28).
		ChatSelectedMessageBackColor = Color.FromArgb(50, 51, 53);
		ChatSelectedMessageForeColor = Color.FromArgb(242, 244, 248);
		ChatStarredMessageBackColor = Color.FromArgb(51, 46, 28);
		ChatDateSeparatorLine = Color.FromArgb(50, 51, 53);
		ChatMessageMenuTooltipBackColor = Color.FromArgb(23, 23, 24);
		ChatMessageMenuTooltipForeColor = Color.FromArgb(242, 244, 248);
		ChatMessageMenuItemHoverBackColor = Color.FromArgb(43, 44, 46);
		// Two radii: 8 for the send button and 16 for the thread box, whose fill (35, 36, 37) and
		// border (52, 53, 56) follow the popup values.
		ChatMessageSendButtonCornerRadius = 8;
		ChatThreadBoxBackColor = Color.FromArgb(35, 36, 37);
		ChatThreadBoxCornerRadius = 16;
		ChatThreadBoxBorderColor = Color.FromArgb(52, 53, 56);
		// The message menu and its date separator sit on (43, 44, 46) and (50, 51, 53), both with
		// (176, 177, 179) text.
		ChatMessageMenuBorderColor = Color.FromArgb(52, 53, 56);
		ChatMessageMenuBackground = Color.FromArgb(43, 44, 46);
		ChatMessageMenuForeground = Color.FromArgb(176, 177, 179);
		ChatDateSeparatorBackground = Color.FromArgb(50, 51, 53);
		ChatDateSeparatorForeground = Color.FromArgb(176, 177, 179);
		// The summary border (194, 198, 206) is the same value the summarize button uses for its
		// border in all five states.
		ConversationSummaryBorderColor = Color.FromArgb(194, 198, 206);
		ConversationSummarySubjectColor = Color.FromArgb(242, 244, 248);
		ConversationSummaryErrorColor = Color.FromArgb(141, 146, 164);
		// This button set turns all ten invert flags off. Normal text is white on transparent,
		// while hover, checked and pressed switch to dark text (18, 19, 22), and only hover gets a
		// fill, (235, 235, 235).
		CustomButtonColors summarizeButtonColors = new CustomButtonColors();
		SummarizeButtonColors = summarizeButtonColors;

		summarizeButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;
		summarizeButtonColors.ButtonDropDownSplitLineHoverColor = Color.Transparent;
		summarizeButtonColors.ButtonDropDownSplitLinePressedColor = Color.Transparent;
		summarizeButtonColors.ButtonDropDownSplitLineCheckedColor = Color.Transparent;
		summarizeButtonColors.ButtonDropDownSplitLineDisabledColor = Color.Transparent;
		summarizeButtonColors.ButtonInvertDropDownArrow = false;
		summarizeButtonColors.ButtonCheckedInvertDropDownArrow = false;
		summarizeButtonColors.ButtonPressedInvertDropDownArrow = false;
		summarizeButtonColors.ButtonHoverInvertDropDownArrow = false;
		summarizeButtonColors.ButtonDisabledInvertDropDownArrow = false;
		summarizeButtonColors.ButtonBackColor = Color.Transparent;
		summarizeButtonColors.ButtonTextColor = Color.FromArgb(255, 255, 255);
		summarizeButtonColors.ButtonHoverBackColor = Color.FromArgb(235, 235, 235);
		summarizeButtonColors.ButtonHoverTextColor = Color.FromArgb(18, 19, 22);
		summarizeButtonColors.ButtonBorderColor = Color.FromArgb(194, 198, 206);
		summarizeButtonColors.ButtonBorderHoverColor = Color.FromArgb(194, 198, 206);
		summarizeButtonColors.ButtonBorderPressedColor = Color.FromArgb(194, 198, 206);
		summarizeButtonColors.ButtonBorderCheckedColor = Color.FromArgb(194, 198, 206);
		summarizeButtonColors.ButtonBorderDisabledColor = Color.FromArgb(194, 198, 206);
		summarizeButtonColors.ButtonCheckedBackColor = Color.Transparent;
		summarizeButtonColors.ButtonCheckedTextColor = Color.FromArgb(18, 19, 22);
		summarizeButtonColors.ButtonPressedBackColor = Color.Transparent;
		summarizeButtonColors.ButtonPressedTextColor = Color.FromArgb(18, 19, 22);
		summarizeButtonColors.ButtonDisabledBackColor = Color.Transparent;
		summarizeButtonColors.ButtonDisabledTextColor = Color.FromArgb(130, 131, 134);
		summarizeButtonColors.ButtonInvertImage = false;
		summarizeButtonColors.ButtonCheckedInvertImage = false;
		summarizeButtonColors.ButtonPressedInvertImage = false;
		summarizeButtonColors.ButtonHoverInvertImage = false;
		summarizeButtonColors.ButtonDisabledInvertImage = false;
		// The suggestion background (35, 36, 37) matches the general popup and panel background.
		AIChatSuggestionBackground = Color.FromArgb(35, 36, 37);
		// Reads back the tool strip's plain button hover color, set above to (90, 96, 105). Color
		// is a struct, so the value is copied now. This line must stay after the tool strip block,
		// or it would read the color that object held before being filled.
		AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;
		// Called once every property above is set, with DefaultColorTheme.Instance as its
		// argument. Any setting placed after this line happens after the call, so add new
		// assignments above it.
		CheckAllColorsAssigned(DefaultColorTheme.Instance);
		// Built last, from MenuColors, which by now refers to the menu object filled above. It is
		// stored in the renderer field from the base type.
		renderer = new ContextMenuStripColors.ThemeToolStripRenderer(MenuColors);
	}
}
